using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selmetra.Calibration.Metcal.Configuration.Attributes;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    /// <summary>
    /// Provides helper methods for working with enumerations.
    /// </summary>
    public static class EnumerationHelper
    {
        /// <summary>
        /// Tries to get the Metcal ini key by the key name.
        /// </summary>
        /// <param name="keyName">The name of the key.</param>
        /// <param name="enumKey">The enum metcal ini keys List</param>
        /// <returns><c>true</c> if the key is found; otherwise, <c>false</c>.</returns>
        public static bool TryGetMetcalIniKey(this string keyName, out List<MetcalIniKey> enumKey)
        {
            // Key names are compared case-insensitively, and the same key name can appear in
            // several sections, so every match is returned. The list is empty, not null, when
            // nothing matches.
            enumKey = Enum.GetValues(typeof(MetcalIniKey))
                .OfType<MetcalIniKey>()
                .Where(x => x.GetKey().Equals(keyName, StringComparison.CurrentCultureIgnoreCase)).ToList();

            return enumKey.Any();
        }

        /// <summary>
        /// Tries to get the Metcal ini key by the section and key name.
        /// </summary>
        /// <param name="sectionName">The name of the section.</param>
        /// <param name="keyName">The name of the key.</param>
        /// <param name="enumKey">The enum metcal ini key </param>
        /// <returns><c>true</c> if the key is found; otherwise, <c>false</c>.</returns>
        public static bool TryGetMetcalIniKey(this string sectionName, string keyName, out MetcalIniKey enumKey)
        {
            // Both the section and the key must match, ignoring case. Only the first match is
            // returned, so a duplicate section and key pair on two enum members would hide the
            // second one.
            var query =
                Enum.GetValues(typeof(MetcalIniKey))
                    .OfType<MetcalIniKey>()
                    .Where(
                        x => x.GetKey().Equals(keyName, StringComparison.CurrentCultureIgnoreCase)
                             && x.GetSection().Equals(sectionName, StringComparison.CurrentCultureIgnoreCase))
                    .ToList();
            // When nothing matches, FirstOrDefault gives the enum's zero value, so callers must
            // check the return value before using enumKey.
            enumKey = query.FirstOrDefault();

            return query.Any();
        }

        /// <summary>
        /// Gets the key associated with the specified Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The key associated with the Metcal ini key.</returns>
        public static string GetKey(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            // A member without a ConfigurationAttribute falls back to its enum name, so lookups by
            // name still work for undecorated members.
            return attributes != null && attributes.Any() ? attributes.FirstOrDefault()?.Key : value.ToString();
        }

        /// <summary>
        /// Gets the section associated with the specified Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The section associated with the Metcal ini key.</returns>
        public static string GetSection(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            if (attributes != null && attributes.Any())
            {
                // The section name comes from the MetcalIniSection description, not from its enum
                // name. Members without an attribute fall back to their own enum name as a
                // section, which will rarely match a real section.
                return attributes.FirstOrDefault()?.Section.GetEnumDescription();
            }
            return value.ToString();
        }

        /// <summary>
        /// Gets the default value of the Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The default value of the Metcal ini key.</returns>
        public static string GetDefaultValue(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            if (attributes != null && attributes.Any())
            {
                var defaultValue = attributes.FirstOrDefault()?.DefaultValue;

                // The "DBL_MAX" marker becomes double.MaxValue written with round-trip precision.
                // Other double defaults are stored with a dot and are rewritten to the current
                // culture's decimal separator, so a stored "2.5" reads as "2,5" under a comma
                // culture. Non-double defaults are returned exactly as stored.
                return attributes.FirstOrDefault()?.DataType == typeof(double)
                    ? defaultValue == "DBL_MAX"
                        ? string.Format("{0:r}", double.MaxValue) // { 0:r } .Net specific format string to maintain exact number of decimals.
                        : LocalizationHelper.ReplaceDotWithDecimalSeparator(defaultValue)
                    : defaultValue;
            }
            // A member without an attribute has no default and yields an empty string, never null.
            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether the Metcal ini key allows blank or none values.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns><c>true</c> if the Metcal ini key allows blank or none values; otherwise, <c>false</c>.</returns>
        public static bool GetAllowBlankOrNone(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() && (attributes.FirstOrDefault()?.AllowBlankOrNone ?? false);
        }

        /// <summary>
        /// Gets a value indicating whether the Metcal ini key is shown on the user interface.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns><c>true</c> if the Metcal ini key is shown on the user interface; otherwise, <c>false</c>.</returns>
        public static bool GetShownOnUi(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() && (attributes.FirstOrDefault()?.ShownOnUi ?? false);
        }

        /// <summary>
        /// Gets a value indicating whether the Metcal ini key is optional.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns><c>true</c> if the Metcal ini key is optional; otherwise, <c>false</c>.</returns>
        public static bool GetOptional(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() && (attributes.FirstOrDefault()?.Optional ?? false);
        }

        /// <summary>
        /// Gets a value indicating whether the file or folder associated with the Metcal ini key must exist.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns><c>true</c> if the file or folder associated with the Metcal ini key must exist; otherwise, <c>false</c>.</returns>
        public static bool GetFileOrFolderMustExist(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() && (attributes.FirstOrDefault()?.FileOrFolderMustExist ?? false);
        }

        /// <summary>
        /// Gets a value indicating whether the Metcal ini key allows indirect directory references.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns><c>true</c> if the Metcal ini key allows indirect directory references; otherwise, <c>false</c>.</returns>
        public static bool GetAllowIndirectDirReference(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() && (attributes.FirstOrDefault()?.AllowIndirectDirReference ?? false);
        }

        /// <summary>
        /// Gets the data type associated with the Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The data type associated with the Metcal ini key.</returns>
        public static Type GetValueDataType(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            // Members without an attribute, or with a null DataType, report object as their type.
            return attributes != null && attributes.Any() ? attributes.FirstOrDefault()?.DataType ?? typeof(object) : typeof(object);
        }

        /// <summary>
        /// Gets the maximum string length associated with the Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The maximum string length associated with the Metcal ini key.</returns>
        public static int GetMaxStringLength(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            // Zero means no attribute. The attribute's own default of -1 passes through unchanged
            // when it is set.
            return attributes != null && attributes.Any() ? attributes.FirstOrDefault()?.MaxStringLength ?? 0 : 0;
        }

        /// <summary>
        /// Gets the validation function associated with the Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The validation function associated with the Metcal ini key.</returns>
        public static string GetValidationFunction(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            // This is null when the attribute leaves the validation function unset, and empty only
            // when there is no attribute at all.
            return attributes != null && attributes.Any() ? attributes.FirstOrDefault()?.ValidationFunction : string.Empty;
        }

        /// <summary>
        /// Gets the validation constraints associated with the Metcal ini key.
        /// </summary>
        /// <param name="value">The Metcal ini key.</param>
        /// <returns>The validation constraints associated with the Metcal ini key.</returns>
        public static string GetValidationConstraints(this MetcalIniKey value)
        {
            var attributes = GetAttributes(value);
            return attributes != null && attributes.Any() ? attributes.FirstOrDefault()?.ValidationConstraints : string.Empty;
        }

        /// <summary>
        /// Gets all required keys.
        /// </summary>
        /// <returns>A list of all required Metcal ini keys.</returns>
        public static List<MetcalIniKey> GetAllRequiredKeys()
        {
            // This reads the attribute directly from the public static enum fields. Members
            // without a ConfigurationAttribute are never counted as required, even though the
            // attribute's optional flag defaults to true only when it is present.
            return typeof(MetcalIniKey).GetFields()
                .Select(x => new
                {
                    att = x.GetCustomAttributes(false).OfType<ConfigurationAttribute>().FirstOrDefault(),
                    member = x
                })
                .Where(x => x.att != null && x.att.Optional == false)
                .Select(x => (MetcalIniKey)x.member.GetValue(null)).ToList();
        }


        /// <summary>
        /// The field is looked up by the value's name. A value with no named member, such as a
        /// combined or out-of-range number, finds no field and yields null, which every caller
        /// checks for.
        /// </summary>
        private static ConfigurationAttribute[] GetAttributes(Enum key)
        {
            var attribute = key.GetType().GetField(key.ToString())?.GetCustomAttributes(typeof(ConfigurationAttribute), false);
            return attribute as ConfigurationAttribute[];
        }
    }
}
