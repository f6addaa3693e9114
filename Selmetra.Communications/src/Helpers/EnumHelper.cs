/*
 * Reflection helpers that map enum values to and from the text of their DescriptionAttribute,
 * using the member name when there is no attribute.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Selmetra.Communications.Helpers
{
    #region EnumHelper

    internal static class EnumHelper
    {
        internal static string GetEnumDescription(this Enum value)
        {
            var type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());
            var atts = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

            return atts != null && atts.Any() ? atts.First().Description : value.ToString();
        }

        /// <summary>
        /// Checks each public field of T. A member that carries a Description matches only on that
        /// text, never on its own name. A member without one matches on its name. Throws
        /// ArgumentException when nothing matches.
        /// </summary>
        internal static T GetValueFromDescription<T>(string description) where T : Enum
        {
            var type = typeof(T);
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description) return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description) return (T)field.GetValue(null);
                }
            }
            throw new ArgumentException(@"Not found.", nameof(description));
        }
    }
    #endregion
}
