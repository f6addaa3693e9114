/*
 * Turns an enum type into an XML description kept in a definition file, and reads that description
 * back. The System.Type constructor reads member names and numbers by reflection, and the XmlNode
 * constructor reads the same shape from a loaded file. Write emits one enumeration element.
 * WriteEnumeration merges that element into a file on disk. BuildKey and FormPath give the
 * lowercase key used both when writing and when looking an entry up, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// An enum type used by a COM component, stored at library level as
    /// &lt;enumeration key="lowercased type" name="Name" type="Full.Type"&gt; with one
    /// &lt;item key name value/&gt; per member. The key is built from the full type name, which is
    /// the name the arguments and properties refer to. Instances sort by TypeName.
    /// </summary>
    public class Enumeration : IComparable<Enumeration>
    {
        public string Name { get; set; }
        public string TypeName { get; set; }

        /// <summary>Member names with their numeric values, in declaration order.</summary>
        public List<KeyValuePair<string, string>> Items { get { return _items; } }
        private List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

        public Enumeration(System.Type enumType)
        {
            Name = enumType.Name;
            // Type.ToString gives the namespace-qualified name, e.g. "Lib.Range", which becomes
            // the key, while Name keeps only "Range".
            TypeName = enumType.ToString();

            // Each value is stored as a number in the enum's underlying type, so a member worth 3
            // in an int enum stores "3"; calling ToString on the boxed enum value would give the
            // member name instead.
            foreach (object value in Enum.GetValues(enumType))
                _items.Add(new KeyValuePair<string, string>(Enum.GetName(enumType, value),
                    Convert.ChangeType(value, Enum.GetUnderlyingType(enumType)).ToString()));
        }

        public Enumeration(XmlNode enumerationNode)
        {
            // Only name and type are read; the key attribute is ignored and rebuilt from TypeName
            // on write, and a missing attribute leaves its property null.
            foreach (XmlAttribute attribute in enumerationNode.Attributes)
            {
                if (attribute.Name.Equals(DefinitionFile.NAME))
                    Name = attribute.Value;
                else if (attribute.Name.Equals(DefinitionFile.TYPE))
                    TypeName = attribute.Value;
            }

            foreach (XmlNode itemNode in enumerationNode.ChildNodes)
            {
                // Children that are not item elements, such as comments, are skipped; an item
                // without a name or value attribute throws.
                if (itemNode.Name.Equals(DefinitionFile.ITEM))
                    _items.Add(new KeyValuePair<string, string>(itemNode.Attributes[DefinitionFile.NAME].Value, itemNode.Attributes[DefinitionFile.VALUE].Value));
            }
        }

        public override string ToString()
        {
            return TypeName;
        }

        public static string BuildKey(string typeName)
        {
            return typeName.ToLower();
        }

        /// <summary>For example FormPath("Lib.Range") gives "enumeration[@key='lib.range']".</summary>
        public static string FormPath(string typeName)
        {
            return string.Format("{0}[@{1}='{2}']", DefinitionFile.ENUMERATION, DefinitionFile.KEY, BuildKey(typeName));
        }

        public bool Write(XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement(DefinitionFile.ENUMERATION);
            // The key comes from BuildKey so that FormPath finds this element again in
            // WriteEnumeration.
            textWriter.WriteAttributeString(DefinitionFile.KEY, BuildKey(TypeName));
            textWriter.WriteAttributeString(DefinitionFile.NAME, Name);
            textWriter.WriteAttributeString(DefinitionFile.TYPE, TypeName);

            foreach (KeyValuePair<string, string> item in _items)
            {
                textWriter.WriteStartElement(DefinitionFile.ITEM);
                textWriter.WriteAttributeString(DefinitionFile.KEY, item.Key.ToLower());
                textWriter.WriteAttributeString(DefinitionFile.NAME, item.Key);
                textWriter.WriteAttributeString(DefinitionFile.VALUE, item.Value);
                textWriter.WriteEndElement();
            }

            textWriter.WriteEndElement();
            // Returns true whenever it returns; a failed write surfaces as an exception.
            return true;
        }

        /// <summary>
        /// A missing file is created with a "libraryfsc" root holding this enumeration; in an
        /// existing file an enumeration with the same key is replaced.
        /// </summary>
        public bool WriteEnumeration(string xmlDefinitionFile)
        {
            XmlDocument doc = new XmlDocument();

            if (File.Exists(xmlDefinitionFile))
                doc.Load(xmlDefinitionFile);
            else
            {
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement(DefinitionFile.ROOT));
            }

            // The writer produces text, so the element is parsed into its own document and then
            // copied with ImportNode, since a node from another document cannot be appended
            // directly.
            StringBuilder xml = new StringBuilder();
            using (XmlTextWriter textWriter = new XmlTextWriter(new StringWriter(xml)))
                Write(textWriter);
            XmlDocument enumerationDoc = new XmlDocument();
            enumerationDoc.LoadXml(xml.ToString());

            // Only direct children of the root are searched, by lowercase key, so two type names
            // that differ only in case replace each other.
            XmlNode existing = doc.DocumentElement.SelectSingleNode(FormPath(TypeName));
            if (existing != null)
                doc.DocumentElement.RemoveChild(existing);
            doc.DocumentElement.AppendChild(doc.ImportNode(enumerationDoc.DocumentElement, true));

            using (XmlTextWriter textWriter = new XmlTextWriter(xmlDefinitionFile, Encoding.UTF8) { Formatting = Formatting.Indented, IndentChar = ' ', Indentation = 4 })
                doc.Save(textWriter);
            return true;
        }

        public int CompareTo(Enumeration other)
        {
            // A null TypeName on this instance throws here.
            return TypeName.CompareTo(other.TypeName);
        }
    }
}
