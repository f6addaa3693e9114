using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Converts between enum values and their [Description] text.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Falls back to the member name when there is no DescriptionAttribute. GetField returns
        /// null for a value that is not a named member, such as a combined flags value, so that
        /// case throws.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (attributes != null && attributes.Any())
            {
                return attributes.First().Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Gets an enum value from a description.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="description">Description.</param>
        /// <exception cref="ArgumentException"><paramref name="description" /> is not found.</exception>
        /// <returns>Enum value.</returns>
        public static T GetValueFromDescription<T>(this string description) where T : Enum
        {
            // Loop through each enum field (constant).
            foreach (var field in typeof(T).GetFields())
            {
                // Get the description attribute
                DescriptionAttribute DescriptionAttribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                // If we have a description, compare that.
                if (DescriptionAttribute != null)
                {
                    // A member that has a description can only be matched by its description,
                    // never by its name.
                    if (DescriptionAttribute.Description == description)
                        return (T)field.GetValue(null);
                }

                // No description, so compare the enum constant name.
                else
                {
                    // The comparison is case-sensitive and exact.
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            // No enum constant with the specified description or field name can be found.
            throw new ArgumentException("Not found.", "description");

        }
    }
}
