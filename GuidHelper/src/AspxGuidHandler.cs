/*
 * Turns GuidHandler's boolean record and GUID checks into the strings "true" or "false": each
 * overload forwards its argument unchanged and lowercases the "True" or "False" that bool.ToString
 * gives.
 */
using System;

namespace GuidHelper
{
	public static class AspxGuidHandler
	{
		public static string IsGuid(string value)
		{
			return GuidHandler.IsGuid(value).ToString().ToLower();
		}
		
		/// <summary>
		/// A null or unparsable uid gives "true", because GuidHandler treats it as a new record.
		/// </summary>
		public static string IsNewRecord(string uid)
		{
			return GuidHandler.IsNewRecord(uid).ToString().ToLower();
		}

		public static string IsNewRecord(Guid guid)
		{
			return GuidHandler.IsNewRecord(guid).ToString().ToLower();
		}

		public static string IsNewRecord(Guid? guid)
		{
			return GuidHandler.IsNewRecord(guid).ToString().ToLower();
		}

		public static string IsExistingRecord(string uid)
		{
			return GuidHandler.IsExistingRecord(uid).ToString().ToLower();
		}

		public static string IsExistingRecord(Guid guid)
		{
			return GuidHandler.IsExistingRecord(guid).ToString().ToLower();
		}

		public static string IsExistingRecord(Guid? guid)
		{
			return GuidHandler.IsExistingRecord(guid).ToString().ToLower();
		}
}
}
