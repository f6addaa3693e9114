using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// This class represents a data type that has a data type mapping to an unmanaged data type.
	/// </summary>
	public class DataType
	{
		#region Constructors

		public DataType()
		{
			Source = string.Empty;
			Target = string.Empty;
			IncludeConst = false;
            TargetByRef = string.Empty;
		}
		
		/// <summary>
		/// Constructor of the class
		/// </summary>
		/// <param name="dataTypeNode"></param>
		public DataType(XmlNode dataTypeNode)
		{
			// Unrecognised attributes, including key, are ignored; properties whose attribute is
			// absent stay null, or false for IncludeConst.
			foreach (XmlAttribute attr in dataTypeNode.Attributes)
			{
				if (attr.Name.Equals(DataTypeMapFile.SOURCE))
				{
					Source = attr.Value;
				}
				else if (attr.Name.Equals(DataTypeMapFile.TARGET))
				{
					Target = attr.Value;
				}
				else if (attr.Name.Equals(DataTypeMapFile.INCLUDECONST))
				{
					IncludeConst = Convert.ToBoolean(attr.Value);
				}
                else if (attr.Name.Equals(DataTypeMapFile.TARGETBYREF))
                {
                    TargetByRef = attr.Value;
                }
			}
		}

		#endregion

		#region Public Properties

		public string Source { get; set; }
		public string Target { get; set; }
		public bool IncludeConst { get; set; }
        public string TargetByRef { get; set; }

		#endregion
		
		#region Public Methods

		/// <summary>
		/// Add a data type to the file with the given name.
		/// </summary>
		/// <param name="xmlDefinitionFile">The name of the file to add the data type to.</param>
		/// <returns>True if successful, False if not.</returns>
		public bool WriteDataType(string xmlDefinitionFile)
		{
			return WriteDataType(xmlDefinitionFile, true);
		}

		/// <summary>
		/// Build the key of a Data Type based on the given name.
		/// </summary>
		/// <param name="name">The Data Type source to base the key on.</param>
		/// <returns>The key.</returns>
		public static string BuildKey(string name)
		{
			// The key is the lower-cased source, so lookups by key ignore case; "Int32" and
			// "int32" share the key "int32". A null name throws.
			return string.Format("{0}", name.ToLower());
		}

		/// <summary>
		/// Write the Data Type to the given XML Text Writer.
		/// </summary>
		/// <param name="textWriter">The XML Text Writer to write to.</param>
		/// <returns>True if successful, False if not.</returns>
		public bool Write(XmlTextWriter textWriter)
		{
			textWriter.WriteStartElement(DataTypeMapFile.DATATYPE);
			textWriter.WriteAttributeString(DataTypeMapFile.KEY, DataType.BuildKey(Source));
			textWriter.WriteAttributeString(DataTypeMapFile.SOURCE, Source);
			textWriter.WriteAttributeString(DataTypeMapFile.TARGET, Target);
			// Booleans are written in lower case so the file reads "true"/"false";
			// Convert.ToBoolean accepts either case when reading back.
			textWriter.WriteAttributeString(DataTypeMapFile.INCLUDECONST, IncludeConst.ToString().ToLower());
            // The targetbyref attribute is omitted when empty, so the XML constructor leaves
            // TargetByRef null rather than empty for such nodes.
            if (TargetByRef != null && !TargetByRef.Equals(string.Empty)) 
            {
                textWriter.WriteAttributeString(DataTypeMapFile.TARGETBYREF, TargetByRef);
            }
			textWriter.WriteEndElement();
			return true;
		}

		public static string FormPath(string keyValue)
		{
			return string.Format("{0}[@{1}='{2}']", DataTypeMapFile.DATATYPE, DataTypeMapFile.KEY, BuildKey(keyValue));
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Add a data type to the file with the given name.
		/// </summary>
		/// <param name="xmlDefinitionFile">The path to the file to add the data type to.</param>
		/// <param name="raiseEvents">True to raise change, False not so.</param>
		/// <returns>True if successful, False if not.</returns>
		private bool WriteDataType(string xmlDefinitionFile, bool raiseEvents)
		{
			// A missing file is created holding only this data type under the root element; an
			// existing file is merged instead.
			if (!File.Exists(xmlDefinitionFile))
			{
				string rootName = DataTypeMapFile.ROOT;
				XmlTextWriter l_text = new XmlTextWriter(xmlDefinitionFile, Encoding.UTF8);
				l_text.Formatting = Formatting.Indented;
				l_text.IndentChar = ' ';
				l_text.Indentation = 4;
				l_text.WriteStartDocument();
				l_text.WriteStartElement(rootName);
				Write(l_text);
				l_text.WriteEndElement();
				l_text.WriteEndDocument();
				l_text.Close();
				return true;
			}
			return Update(xmlDefinitionFile);
		}

		/// <summary>
		/// Merge this data type into the given XML file
		/// </summary>
		/// <param name="xmlDefinitionFile">Path of the file to update</param>
		/// <returns>True if successful, false if not so.</returns>
		protected bool Update(string xmlDefinitionFile)
		{
			if (File.Exists(xmlDefinitionFile) == true)
			{
				// save the new component to a temp Xml file
				string folder = Path.GetTempFileName();
				File.Delete(folder);
				string l_FileNameTemp = Path.ChangeExtension(folder, "xml");
				if (!WriteDataType(l_FileNameTemp, false))
				{
					return false;
				}
				// compare the newly writtent component file to the old component file and replace values in current 
				// Xml cache file with new component data.
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(xmlDefinitionFile);

				XmlDocument xmlDocTemp = new XmlDocument();
				xmlDocTemp.Load(l_FileNameTemp);

				// For each written node, the first existing datatype with the same key, compared
				// without case, is removed and the new node appended, so an updated entry moves to
				// the end of the file.
				foreach (XmlNode node in xmlDocTemp.DocumentElement.ChildNodes)
				{
					for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++)
					{
						// An existing datatype element without a key attribute makes this
						// comparison throw.
						if (xmlDoc.DocumentElement.ChildNodes[i].Name.ToLower().Equals(DataTypeMapFile.DATATYPE) &&
							xmlDoc.DocumentElement.ChildNodes[i].Attributes[DataTypeMapFile.KEY].Value.ToLower().Equals(node.Attributes[DataTypeMapFile.KEY].Value.ToLower()))
						{
							xmlDoc.DocumentElement.RemoveChild(xmlDoc.DocumentElement.ChildNodes[i]);
							break;
						}
					}
					XmlNode importedNode = xmlDoc.ImportNode(node, true);
					xmlDoc.DocumentElement.AppendChild(importedNode);
				}
				xmlDoc.Save(xmlDefinitionFile);

				xmlDoc = null;
				File.Delete(l_FileNameTemp);
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion
	}
}
