using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// A helper class for DLL functions.
	/// </summary>
	public class DllUtilities
	{
		#region Public Constants

		/// <summary>
		/// This value should be included in most all lists that require a data type
		/// parameter.  It will be shown in lists and dialogs in the FSC Wizard indicating
		/// that a data type has not been determined yet.
		/// </summary>
		public const string DataTypeMissing = "!<undefined>";
		#endregion

		#region Static Methods

		/// <summary>
		/// Get all the unmanaged/native data types
		/// </summary>
		/// <returns>List of all unmanaged/native data types</returns>
		public static List<string> GetUnmanagedDataTypes(bool includeStructs, string xmlDefinitionFile)
		{
			List<string> dataTypes = new List<string>();
			// The placeholder is added first and sorted with the rest, so it appears as a
			// selectable entry even when the map file is absent.
			dataTypes.Add(DataTypeMissing);
			// The map file is looked up in the same folder as the definition file.
			string fileName = GetDataTypeMapFileName(Path.GetDirectoryName(xmlDefinitionFile));
			if (File.Exists(fileName))
			{
				XmlTextReader textReader = new XmlTextReader(fileName);
				// No external entities or DTDs are resolved while loading the map.
				textReader.XmlResolver = null;
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(textReader);
				textReader.Close();
				XmlNodeList nodes = xmlDoc.DocumentElement.SelectNodes(DataTypeMapFile.DATATYPE);
				if (nodes != null && nodes.Count > 0)
				{
					foreach (XmlNode node in nodes)
					{
						string source = string.Empty;
						bool includeConst = false;
						foreach (XmlAttribute attr in node.Attributes)
						{
							if (attr.Name.Equals(DataTypeMapFile.SOURCE))
							{
								source = attr.Value;
							}
							if (attr.Name.Equals(DataTypeMapFile.INCLUDECONST))
							{
								includeConst = Convert.ToBoolean(attr.Value);
							}
						}
						if (!source.Equals(string.Empty))
						{
							dataTypes.Add(source);
							if (includeConst)
							{
								// Each type marked includeconst also yields a "const " variant,
								// e.g. "char*" adds "const char*".
								dataTypes.Add("const " + source);
							}
						}
					}
				}
			}
			// Structs are appended after sorting, so they stay grouped at the end.
			dataTypes.Sort();
			if (includeStructs)
			{
				GetWin32Structs(dataTypes, xmlDefinitionFile);
			}
			return dataTypes;
		}

		/// <summary>
		/// Determine whether the given unmanaged/native data type is passed by reference
		/// </summary>
		/// <returns>True if the data type is mapped as by reference</returns>
		public static bool IsUnmanagedDataTypeByRef(string xmlDefinitionFile, string dataType)
		{
			bool isByRef = false;
			string fileName = GetDataTypeMapFileName(Path.GetDirectoryName(xmlDefinitionFile));
			if (File.Exists(fileName))
			{
				XmlTextReader textReader = new XmlTextReader(fileName);
				textReader.XmlResolver = null;
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(textReader);
				textReader.Close();
				XmlElement rootElement = xmlDoc.DocumentElement;
				string lowerSource = dataType.ToLower();
				// Lookup is by the lower-cased key, matching BuildKey, so the given type's case
				// does not matter.
				XmlNode itemNode = FindDataTypeNode(rootElement, DataTypeMapFile.KEY, lowerSource);
				if (itemNode != null)
				{
					foreach (XmlAttribute attr in itemNode.Attributes)
					{
						if (attr.Name.Equals(DataTypeMapFile.BYREF))
						{
							isByRef = Convert.ToBoolean(attr.Value);
							break;
						}
					}
				}
			}
			return isByRef;
		}

		/// <summary>
		/// Get the full path and filename of the xml define file for the unmanaged/native data types mapping
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string GetDataTypeMapFileName(string path)
		{
			return Path.Combine(path, "datatypemap.xml");
		}

		/// <summary>
		/// Converts a unmanaged/native data type to the appropriate .NET data type
		/// </summary>
		/// <param name="unmanagedType"></param>
		/// <returns></returns>
		public static string ConvertUnmamagedTypeToNetType(string unmanagedType, bool isArray, string path)
		{
			string fileName = GetDataTypeMapFileName(path);
			if (File.Exists(fileName))
			{
				XmlTextReader textReader = new XmlTextReader(fileName);
				textReader.XmlResolver = null;
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(textReader);
				textReader.Close();
				// Unlike the by-ref lookup this matches the source attribute exactly, so case must
				// agree; an unmatched type returns an empty string.
				XmlNode itemNode = FindDataTypeNode(xmlDoc.DocumentElement, DataTypeMapFile.SOURCE, unmanagedType);
				if (itemNode != null)
				{
					foreach (XmlAttribute attr in itemNode.Attributes)
					{
						if (attr.Name.Equals(DataTypeMapFile.TARGET))
						{
							return attr.Value;
						}
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Creates an array of structs using the given type.  This array is needed because incoming structs
		/// passed by reference are passed to MET/CAL as arrays.
		/// </summary>
		/// <param name="arrayType">The array type of the structs in the array.</param>
		/// <param name="size">The size of the array.</param>
		/// <returns>An unmanaged pointer as integer to the array created</returns>
		public static IntPtr CreateStructArrayAsIntPtr(Type arrayType, int size)
		{
			Object o = Activator.CreateInstance(arrayType);
			// Size comes from a default instance, so arrayType must have a parameterless
			// constructor and a marshalable layout; the caller owns the memory and must free it
			// with FreeHGlobal.
			int typeSize = Marshal.SizeOf(o);
			// E.g. a 12-byte struct with size 5 allocates 60 bytes; the memory is not zeroed.
			return Marshal.AllocHGlobal(typeSize * size);
		}

		/// <summary>
		/// Converts an unmanaged pointer to a .NET array of a given array type.
		/// </summary>
		/// <param name="structArray">The unmanaged pointer to return as an array.</param>
		/// <param name="arrayType">The array type used to allocate array of struct or other type.</param>
		/// <param name="size">The size of the array.</param>
		/// <returns>An array containing the data pointed at by the unmananged pointer</returns>
		public static Array ConvertIntPtrToStructArray(IntPtr structArray, Type arrayType, int size)
		{
			Array array = Array.CreateInstance(arrayType, size);
			int typeSize = Marshal.SizeOf(arrayType);
			for (int i = 0; i < size; i++)
			{
				IntPtr ip = structArray;
				// Offsets are computed in 64-bit to avoid overflow on large arrays; element i sits
				// at base plus typeSize times i.
				IntPtr ipos = new IntPtr(ip.ToInt64() + (long)typeSize * i);
				array.SetValue(Marshal.PtrToStructure(ipos, arrayType), i);
			}
			return array;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Finds the data type node whose given attribute equals the given value.
		/// </summary>
		private static XmlNode FindDataTypeNode(XmlElement rootElement, string attributeName, string value)
		{
			foreach (XmlNode node in rootElement.SelectNodes(DataTypeMapFile.DATATYPE))
			{
				XmlAttribute attr = node.Attributes[attributeName];
				if (attr != null && attr.Value.Equals(value))
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the new Win32 structs supported by FSC to the production list.
		/// </summary>
		/// <param name="dataTypes"></param>
		private static void GetWin32Structs(List<string> dataTypes, string xmlDefinitionFile)
		{
			List<Struct> strut = Struct.GetAllStructs(xmlDefinitionFile);
			if (strut != null)
			{
				foreach (Struct str in strut)
				{
					dataTypes.Add(string.Format("struct {0}", str.Name));
					// Each struct is offered both by value and as a pointer.
					dataTypes.Add(string.Format("struct {0}*", str.Name));
				}
			}
		}
		#endregion
	}
}
