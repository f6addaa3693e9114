using System;
using System.Collections.Generic;
using System.Reflection;

namespace MetConnect.Storage
{
	/// <summary>
	/// This class can be used to analyze object types where the the underlying
	/// type definition may not be available. It isn't pretty, but it can be used
	/// to lookup the underlying type and the property info based on a string name
	/// of the type. 
	/// </summary>
	public class ReflectionHelper
	{
		Dictionary<string, Type> typeCache;
		Dictionary<string, PropertyInfo[]> propertyCache;

		public ReflectionHelper()
		{
			typeCache = new Dictionary<string, Type>();
			propertyCache = new Dictionary<string, PropertyInfo[]>();
		}

		/// <summary>
		/// Caches the type and its public properties on first sight and returns the name used as
		/// the key. parmObject must not be null. This class is not synchronised, so concurrent
		/// calls can corrupt the dictionaries.
		/// </summary>
		public string AnalyzeObject(object parmObject)
		{
			Type objType = parmObject.GetType();
			string typeName = objType.Name;

			if (typeCache.ContainsKey(typeName))
			{
				return typeName;
			}

			typeCache.Add(typeName, objType);
			propertyCache.Add(typeName, objType.GetProperties());

			return typeName;
		}

		/// <summary>
		/// Returns null for names that AnalyzeObject has not seen, not an empty array.
		/// </summary>
		public PropertyInfo[] GetProperties(string type)
		{
			if (propertyCache.ContainsKey(type))
			{
				return propertyCache[type];
			}

			return null;
		}

		/// <summary>
		/// Returns a Type by name of Type. If type does not exist in type
		/// cache, returns null.
		/// </summary>
		/// <param name="type">name of Type to return</param>
		public Type GetTypeFromName(string type)
		{
			if (typeCache.ContainsKey(type))
			{
				return typeCache[type];
			}

			return null;
		}
	}
}
