using System;
using System.Collections;
using System.Reflection;

namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// Reads the StringValue attributes of an enum's members: gives a member's string, lists all
    /// strings, and finds the member that carries a given string.
    /// </summary>
    public class StringEnum
    {
        private readonly Type _enumType;

        public StringEnum(Type enumType)
        {
            if (!enumType.IsEnum)
                throw new ArgumentException(string.Format("Supplied type must be an Enum.  Type was {0}", enumType));
            _enumType = enumType;
        }

        /// <summary>The strings of all members that carry a StringValue attribute, in declaration order.</summary>
        public Array GetStringValues()
        {
            ArrayList values = new ArrayList();
            foreach (FieldInfo fi in _enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                StringValueAttribute[] attrs = (StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false);
                if (attrs.Length > 0)
                    values.Add(attrs[0].Value);
            }
            return values.ToArray(typeof(string));
        }

        /// <summary>The StringValue of an enum member, or null when it has none.</summary>
        public static string GetStringValue(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
                return null;
            StringValueAttribute[] attrs = (StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false);
            return attrs.Length > 0 ? attrs[0].Value : null;
        }

        /// <summary>
        /// The member whose StringValue equals stringValue (case-sensitive), or null when none does.
        /// </summary>
        public static object Parse(Type type, string stringValue)
        {
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                StringValueAttribute[] attrs = (StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false);
                if (attrs.Length > 0 && attrs[0].Value.Equals(stringValue))
                    return Enum.Parse(type, fi.Name);
            }
            return null;
        }
    }
}
