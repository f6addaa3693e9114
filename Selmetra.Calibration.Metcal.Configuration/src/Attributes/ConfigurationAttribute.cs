using System;
using Selmetra.Calibration.Metcal.Configuration.Enums;

namespace Selmetra.Calibration.Metcal.Configuration.Attributes
{
    /// <summary>
    /// Represents an attribute used to configure properties.
    /// </summary>
    public class ConfigurationAttribute : Attribute
    {
        /// <summary>
        /// These values come from the attribute arguments on each MetcalIniKey member and are read
        /// through EnumerationHelper. They never change after construction.
        /// </summary>
        internal readonly string Key;
        internal readonly MetcalIniSection Section;
        internal readonly Type DataType;
        internal readonly bool AllowBlankOrNone;
        internal readonly bool AllowIndirectDirReference;
        internal readonly bool Optional;

        internal readonly bool FileOrFolderMustExist;
        internal readonly bool Deprecated;
        internal readonly string ValidationFunction;
        internal readonly string ValidationConstraints;
        internal readonly string DefaultValue;
        /// <summary>
        /// A value of -1, the constructor default, means no length was given. EnumerationHelper
        /// returns 0 only when the attribute is missing.
        /// </summary>
        internal readonly int MaxStringLength;
        internal readonly bool ShownOnUi;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationAttribute"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="section">The section.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="optional">Indicates whether the configuration is optional.</param>
        /// <param name="allowBlankOrNone">Indicates whether blank or none values are allowed.</param>
        /// <param name="validationFunction">The validation function.</param>
        /// <param name="validationConstraints">The validation constraints.</param>
        /// <param name="deprecated">Indicates whether the configuration is deprecated.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="maxStringLength">The maximum string length.</param>
        /// <param name="fileOrFolderMustExist">Indicates whether the file or folder must exist.</param>
        /// <param name="shownOnUi">Indicates whether the configuration is shown on the user interface.</param>
        /// <param name="allowIndirectDirReference">Indicates whether indirect directory references are allowed.</param>
        internal ConfigurationAttribute(string key, MetcalIniSection section, Type dataType, bool optional = true,
            bool allowBlankOrNone = default, string validationFunction = null, string validationConstraints = null, bool deprecated = default,
            string defaultValue = "", int maxStringLength = -1, bool fileOrFolderMustExist = default,
            bool shownOnUi = true, bool allowIndirectDirReference = default)
        {
            // The optional flag defaults to true and shownOnUi defaults to true, so a key is
            // treated as required only when it explicitly passes false for optional.
            Key = key;
            Section = section;
            DataType = dataType;
            Optional = optional;
            AllowBlankOrNone = allowBlankOrNone;
            Deprecated = deprecated;
            FileOrFolderMustExist = fileOrFolderMustExist;
            ValidationFunction = validationFunction;
            ValidationConstraints = validationConstraints;
            DefaultValue = defaultValue;
            MaxStringLength = maxStringLength;
            ShownOnUi = shownOnUi;
            AllowIndirectDirReference = allowIndirectDirReference;
        }
    }
}
