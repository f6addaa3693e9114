using System;
using System.Text.RegularExpressions;

namespace GuidHelper
{
    /// <summary>
    /// common GUID handling routines
    /// implemented as a static class for ease of use
    /// </summary>
	public static class GuidHandler
    {

        /// <summary>
        /// Regular expression that identifies a valid GUID.
        /// </summary>
        private static readonly Regex GuidChecker = new Regex(@"^[{(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[)}]?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Check whether a string is a GUID.  Permits certain formats, with or without
        /// braces, parentheses and hyphens.
        /// </summary>
        /// <param name="value">The string to be checked.</param>
        /// <returns><code>true</code> if the string is a GUID, <code>false</code> otherwise.</returns>
        public static bool IsGuid(string value)
        {
            // A null value is not a GUID; the check stops here so Trim is never called on null.
            if (value == null)
            {
                return false;
            }

            // Surrounding whitespace is ignored, so " {guid} " passes. The pattern allows braces
            // or parentheses on either end independently and hyphens per group, so "{...)" and
            // partly hyphenated forms also match.
            return GuidChecker.IsMatch(value.Trim());
        }

		/// <summary>
		/// Accepts a GUID that might be null, returns a string quoted GUID for inclusion
		/// in SQL statements or null if the guid is also null.
		/// </summary>
		/// <param name="guid">The GUID that should be quoted.  Might be null.</param>
		/// <returns>Either the GUID wrapped in single quotes or null.</returns>
		public static string QuoteGuid(Guid? guid)
		{
			// A missing GUID gives null rather than a quoted empty string, so callers can tell "no
			// value" apart from a value.
			if (!guid.HasValue)
			{
				return null;
			}

			// Formats with the default "D" layout, for example
			// '4ca22a04-0079-4033-84a5-e5968c7f3f17', in lowercase.
			return string.Format("'{0}'", guid.Value);
		}

        /// <summary>
        /// Checks whether the supplied string is a known value indicating
        /// the record should be stored as a new record rather than an edit
        /// to an existing record.
        /// 
        /// Uses IsNewRecord(GUID) for the actual work of checking.
        /// </summary>
        /// <param name="uid">The string that should checked for NEW_RECORD values.</param>
        /// <returns>True if a known value is encountered.</returns>
        public static bool IsNewRecord(string uid)
        {
            // Null, unparseable text, Guid.Empty and the known new-record GUID all count as new,
            // so only a parseable, non-reserved GUID is treated as an existing record.
            if (uid == null)
            {
                return true;
            }

            Guid guid;
            // Guid.TryParse is stricter than IsGuid in places (it rejects mixed brackets), so a
            // string IsGuid accepts may still be treated here as new.
            if (!Guid.TryParse(uid, out guid))
            {
                return true;
            }

            return IsNewRecord(guid);
        }

        /// <summary>
        /// Checks whether the supplied GUID is a known value indicating the record
        /// should be stored as a new record rather than an edit to an existing record.
        /// </summary>
        /// <param name="guid">The GUID that should checked for NEW_RECORD GUIDs.</param>
        /// <returns>True if a known GUID is encountered.</returns>
        public static bool IsNewRecord(Guid guid)
        {
            // Both the all-zero GUID and the reserved new-record GUID mean "insert"; the reserved
            // one lets a form post a non-empty value that still means new.
            return (guid == Guid.Empty) || (guid == KnownGuids.GuidNewRecord);
        }

        /// <summary>
        /// Checks whether the supplied Nullable&lt;GUID&gt; is a known value indicating
        /// the record should be stored as a new record rather than an edit
        /// to an existing record.
        /// 
        /// Uses IsNewRecord(GUID) for the actual work of checking.
        /// </summary>
        /// <param name="guid">
        /// The GUID that should be checked for NEW_RECORD values.  Might be null.
        /// </param>
        /// <returns>True if a known value is encountered.</returns>
        public static bool IsNewRecord(Guid? guid)
        {
            // No value counts as a new record, matching the null case for strings.
            if (!guid.HasValue)
            {
                return true;
            }

            return IsNewRecord(guid.Value);
        }

        /// <summary>
        /// a check for existing records as defined by the non existence of a new record guid
        /// </summary>
        /// <param name="uid">The string that should be checked.</param>
        /// <returns>True if the value does not indicate a new record.</returns>
        public static bool IsExistingRecord(string uid)
        {
            // Always the exact opposite of IsNewRecord, so any change to what counts as new also
            // changes what counts as existing.
            return !IsNewRecord(uid);
        }

        public static bool IsExistingRecord(Guid guid)
        {
            return !IsNewRecord(guid);
        }


        public static bool IsExistingRecord(Guid? guid)
        {
            return !IsNewRecord(guid);
        }
    }
}
