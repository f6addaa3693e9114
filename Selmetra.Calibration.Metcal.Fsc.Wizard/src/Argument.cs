using System;
using System.Reflection;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Container for an argument used by a method.
    /// </summary>
    public class Argument
    {
        /// <summary>
        /// Name of argument
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// True if argument passed by reference.
        /// </summary>
        public bool ByRef { get; set; }
        /// <summary>
        /// Type of argument
        /// </summary>
        public Type DataType { get; set; }
        /// <summary>
        /// Argument type name
        /// </summary>
        public string DataTypeName { get; set; }
        /// <summary>
        /// True if argument is optional.
        /// </summary>
        public bool IsOptional { get; set; }
        /// <summary>
        /// Position of argument in method.
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// Value of the argument to be passed in call to method.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// True if argument is an enumerated type.
        /// </summary>
        public bool IsEnum {get;set;}
        /// <summary>
        /// True if argument is an array.
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public Argument()
        {
            Name = string.Empty;
            DataTypeName = string.Empty;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="argument">stock argument information.
        /// </param>
        public Argument(ParameterInfo argument)
        {
            Name = argument.Name;
            DataType = argument.ParameterType;
            // ParameterType.ToString() ends in "&" for a by-reference parameter, so it is stripped
            // to leave the bare type name, for example "System.Int32&" becomes "System.Int32".
            DataTypeName = DataType.ToString().Replace("&", string.Empty);
            // Both out and plain ref parameters have a by-reference ParameterType, so both
            // are recorded with ByRef true.
            ByRef = argument.ParameterType.IsByRef || argument.IsOut;
            IsOptional = argument.IsOptional;
            Position = argument.Position;
            IsEnum = argument.ParameterType.IsEnum;
            // Reflection-built arguments never mark themselves as arrays; only the XML constructor
            // can set IsArray.
            IsArray = false;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="argumentNode">XML node containing the properties of the argument.</param>
        public Argument(XmlNode argumentNode)
        {
            // The pointer list holds lower-cased type names in square brackets; a by-reference
            // type found in it keeps its name without a trailing "*".
            string pointer = DataTypeMapFile.ExcludePointerDataTypes;

            // Attribute names are matched exactly and case-sensitively; unknown attributes are
            // ignored, and a missing attribute leaves the property at its default. The Convert
            // calls throw on values that are not valid booleans or integers.
            foreach (XmlAttribute attribute in argumentNode.Attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    Name = attribute.Value;
                }
                else if (attribute.Name.Equals("type"))
                {
                    DataTypeName = attribute.Value;
                    // Type.GetType returns null for names it cannot resolve, such as unmanaged
                    // type names, and the checks below depend on that null.
                    DataType = Type.GetType(DataTypeName);
                }
                else if (attribute.Name.Equals("byref"))
                {
                    ByRef = Convert.ToBoolean(attribute.Value);
                }
                else if (attribute.Name.Equals("isoptional"))
                {
                    IsOptional = Convert.ToBoolean(attribute.Value);
                }
                else if (attribute.Name.Equals("position"))
                {
                    Position = Convert.ToInt32(attribute.Value);
                }
                else if (attribute.Name.Equals("isenum"))
                {
                    IsEnum = Convert.ToBoolean(attribute.Value);
                }
                else if (attribute.Name.Equals("isarray"))
                {
                    IsArray = Convert.ToBoolean(attribute.Value);
                }
            }

            // These checks run after every attribute is read, because ByRef and the type can
            // appear in any order.
            if (ByRef)
            {
                // A by-reference type that does not resolve, has no namespace dot and is not in
                // the pointer list gets a "*", for example "long" becomes "long*". A resolved .NET
                // type or a dotted name is left unchanged.
                if (DataType == null && !DataTypeName.Contains(".") && !pointer.Contains(string.Format("[{0}]", DataTypeName.ToLower())))
                {
                    DataTypeName += "*";
                }
            } else if (DataTypeName.Trim().EndsWith("*"))
            {
                DataTypeName = "const " + DataTypeName;
            }

        }

        /// <summary>
        /// Builds the unique key value for the argsument.
        /// </summary>
        /// <param name="name">name of the argument.</param>
        /// <returns> unique key value.</returns>
        public string BuildKey(string name)
        {
            // The key is the lower-cased name, so two arguments whose names differ only in case
            // get the same key. A null name throws here.
            return string.Format("{0}", name.ToLower());
        }

        /// <summary>
        /// Writes the argument information to the XML text writer.
        /// </summary>
        /// <param name="textWriter">XML Text Writer.</param>
        /// <returns>True on success.</returns>
        public bool Write(XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("argument");

            textWriter.WriteAttributeString("key", BuildKey(Name));
            textWriter.WriteAttributeString("name", Name);

            // Write reverses the XML constructor: "const char*" is written as type "char*" with
            // byref false, so reading it back gives "const char*" again.
            if (DataTypeName.Trim().StartsWith("const") && DataTypeName.Trim().EndsWith("*"))
            {
                // Remove "const" - this causes problems with the to/from XML conversion.
                textWriter.WriteAttributeString("type", DataTypeName.Replace("const", string.Empty).Trim());
                textWriter.WriteAttributeString("byref", "false");
            }
            else
            {
                // Any "*" is dropped from the type, and its presence is recorded as byref true
                // instead, so "long*" is written as type "long" with byref true and becomes
                // "long*" again on reading.
                textWriter.WriteAttributeString("type", DataTypeName.Replace("*", string.Empty));
                textWriter.WriteAttributeString("byref", ByRef || DataTypeName.EndsWith("*") ? "true" : "false");
            }
            textWriter.WriteAttributeString("isoptional", IsOptional ? "true" : "false");
            textWriter.WriteAttributeString("position", Position.ToString());
            textWriter.WriteAttributeString("isenum", IsEnum ? "true" : "false");
            textWriter.WriteAttributeString("isarray", IsArray ? "true" : "false");

            textWriter.WriteEndElement();
            return true;
        }
    }
}
