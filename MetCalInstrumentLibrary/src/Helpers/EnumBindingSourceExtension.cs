using System;
using System.Windows.Markup;

namespace MetCalInstrumentLibrary.Helpers
{
    /// <summary>
    /// Binding enumerations to WPF is not as easy as it should be, especially
    /// if you work with localized applications. A common method is to use
    /// static resources and the ObjectDataProvider, but this becomes unwieldy
    /// if you have to do this in multiple places throughout the application.
    /// Instead, a markup extension can produce the same results in a single
    /// location and then it can be re-used throughout the application.
    /// </summary>
    /// <seealso cref="MarkupExtension" />
    public class EnumBindingSourceExtension : MarkupExtension
    {
        #region Local Variables

        private Type _enumType;

        #endregion Local Variables

        #region Properties

        /// <summary>
        ///     The EnumBindingSourceExtension takes a single parameter, which is the CLR type, so define a property to hold that
        ///     value.
        /// </summary>
        public Type EnumType
        {
            get => _enumType;
            set
            {
                // Setting the same type again skips validation. A Nullable enum type is accepted
                // and kept as the Nullable type.
                if (value != _enumType)
                {
                    if (null != value)
                    {
                        var enumType = Nullable.GetUnderlyingType(value) ?? value;

                        if (!enumType.IsEnum)
                        {
                            // Rejected when set, not when the value is requested, so a bad type
                            // fails as soon as the markup is parsed.
                            throw new ArgumentException("Type must be for an Enum.");
                        }
                    }

                    _enumType = value;
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumBindingSourceExtension"/> class.
        /// </summary>
        public EnumBindingSourceExtension()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumBindingSourceExtension"/> class.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        public EnumBindingSourceExtension(Type enumType)
        {
            EnumType = enumType;
        }


        /// <summary>
        ///     The ProvideValue method does the real work.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="System.InvalidOperationException">The EnumType must be specified.</exception>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (null == _enumType)
            {
                throw new InvalidOperationException("The EnumType must be specified.");
            }

            // For a Nullable enum, the values are listed for the underlying enum.
            var actualEnumType = Nullable.GetUnderlyingType(_enumType) ?? _enumType;
            var enumValues = Enum.GetValues(actualEnumType);

            if (actualEnumType == _enumType)
            {
                return enumValues;
            }

            // For Nullable enums, one extra leading slot is left empty; it holds the default of
            // the enum, not null. For example, three values give an array of four, with the values
            // at indexes 1 to 3.
            var tempArray = Array.CreateInstance(actualEnumType, enumValues.Length + 1);
            enumValues.CopyTo(tempArray, 1);
            return tempArray;
        }
    }
}
