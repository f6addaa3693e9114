/*
 * Wraps elements of the library description and type mapping XML as small objects. Each
 * constructor walks the element's attributes, matching exact names from ConfKWord; unknown
 * attributes are ignored and missing ones keep their defaults. Recognised direct child elements
 * are collected as nested objects. The static GetNode methods rewind the given stream, parse the
 * whole document and select a direct child of the root whose key attribute equals the lowercased
 * name, using the XPath that FormPath builds. ConfigRead calls these on every lookup, so nothing
 * is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// One argument entry. Position decides where ConfigRead places it and defaults to 0 when the
    /// attribute is absent.
    /// </summary>
    public class NodeArg
    {
        public string Name { get; set; }
        public string DataTypeName { get; set; }
        public bool ByRef { get; set; }
        public bool IsOptional { get; set; }
        public int Position { get; set; }
        public bool IsEnum { get; set; }
        public bool IsArray { get; set; }

        //===============2.6.7
        public bool IsPtr2Ptr { get; set; }


        public NodeArg(XmlNode argNode)
        {
            foreach (XmlAttribute att in argNode.Attributes)
            {
                // Convert.ToBoolean accepts True or False in any letter case, and Convert.ToInt32
                // needs decimal digits. Other text throws, which the ConfigRead lookups catch and
                // turn into null.
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.TYPE))
                    DataTypeName = att.Value;
                else if (att.Name.Equals(ConfKWord.POSITION))
                    Position = Convert.ToInt32((string)att.Value);
                else if (att.Name.Equals(ConfKWord.IS_OPTIONAL))
                    IsOptional = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.BYREF))
                    ByRef = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.IS_ENUM))
                    IsEnum = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.IS_ARRAY))
                    IsArray = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.ISPTR2PTR))
                    IsPtr2Ptr = Convert.ToBoolean((string)att.Value);
            }
        }
    }

    /// <summary>
    /// A method entry. Only direct children named argument become Arguments, kept in document
    /// order.
    /// </summary>
    public class NodeMeth
    {
        public string Name { get; set; }
        public string RetType { get; set; }
        public bool IsEnum { get; set; }

        private List<NodeArg> _arguments = new List<NodeArg>();
        public List<NodeArg> Arguments { get { return _arguments; } }

        /// <summary>
        /// Attributes are read before children. Child nodes with other names, including comments
        /// and text, are skipped by the name check.
        /// </summary>
        public NodeMeth(XmlNode methodNode)
        {
            foreach (XmlAttribute att in methodNode.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.RETURN_TYPE))
                    RetType = att.Value;
                else if (att.Name.Equals(ConfKWord.IS_ENUM))
                    IsEnum = Convert.ToBoolean((string)att.Value);
            }

            foreach (XmlNode node in methodNode.ChildNodes)
            {
                if (node.Name.Equals(ConfKWord.ARGUMENT))
                    _arguments.Add(new NodeArg(node));
            }

        }

        #region Instant Functions

        public static string FormPath(string methName)
        {
            return string.Format("{0}[@{1}='{2}']", 
                ConfKWord.METHOD, ConfKWord.KEY, methName.ToLower());
        }

        #endregion
    }

    /// <summary>
    /// A property entry, with the same argument handling as NodeMeth plus read and write flags.
    /// </summary>
    public class NodeProp
    {
        public string Name { get; set; }
        public string DataTypeName { get; set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }
        public bool IsEnum { get; set; }


        private List<NodeArg> _arguments = new List<NodeArg>();
        public List<NodeArg> Arguments { get { return _arguments; } }

        public NodeProp(XmlNode propNode)
        {
            foreach (XmlAttribute att in propNode.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.TYPE))
                    DataTypeName = att.Value.ToString();
                else if (att.Name.Equals(ConfKWord.CAN_READ))
                    CanRead = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.CAN_WRITE))
                    CanWrite = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.IS_ENUM))
                    IsEnum = Convert.ToBoolean((string)att.Value);
            }

            foreach (XmlNode node in propNode.ChildNodes)
            {
                if (node.Name.Equals(ConfKWord.ARGUMENT))
                    _arguments.Add(new NodeArg(node));
            }

        }

        #region Instant Functions

        public static string FormPath(string propName)
        {
            return string.Format("{0}[@{1}='{2}']",
                ConfKWord.PROPERTY, ConfKWord.KEY, propName.ToLower());
        }

        #endregion
    }

    public class NodeComp
    {
        public LibFsc.ELibType Type { get; set; }
        public string Name { get; set; }
        public string Class { get; set; }

        private List<NodeProp> _properties = new List<NodeProp>();
        public List<NodeProp> Properties { get { return _properties; } }

        private List<NodeMeth> _methods = new List<NodeMeth>();
        public List<NodeMeth> Methods { get { return _methods;  } }

        /// <summary>
        /// The stream is parsed in every case, but a type other than LIB_COM or LIB_DLL leaves the
        /// query unrun and returns null. Clearing XmlResolver stops external resources named in the
        /// document from being fetched during parsing.
        /// </summary>
        public static XmlNode GetNode(Stream file, LibFsc.ELibType type,
            string name)
        {
            XmlNode node = null;
            
            // Rewinding is required because every lookup reads the same stream. A non-seekable
            // stream throws here.
            file.Position = 0;
            XmlTextReader reader = new XmlTextReader(file);
            reader.XmlResolver = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                XmlNode rootNode = doc.DocumentElement;

                string typeStr = string.Empty;
                switch (type)
                {
                    case LibFsc.ELibType.LIB_COM:
                        typeStr = ConfKWord.COM; break;
                    case LibFsc.ELibType.LIB_DLL:
                        typeStr = ConfKWord.DLL; break;
                }

                if (!string.IsNullOrEmpty(typeStr))
                    node = rootNode.SelectSingleNode(
                        FormPath(name, typeStr));
            }
            catch { throw; }

            return node;
        }

        /// <summary>
        /// The key is the lowercased type tag, a colon, then the lowercased name. For example, COM
        /// with Meter gives com:meter.
        /// </summary>
        private static string FormPath(string compName, string compType)
        {
            string key = string.Format("{0}:{1}", compType.ToString().ToLower(),
                 compName.ToLower());

            return string.Format("{0}[@{1}='{2}']", ConfKWord.COMPONENT,
                ConfKWord.KEY, key);
        }
    }

    /// <summary>
    /// An enumeration item. Value must be an integer and is 0 when the attribute is absent.
    /// </summary>
    public class NodeItem
    {
        public string Name { get; set; }
        public int Value { get; set; }

        public NodeItem(XmlNode itemNode)
        {
            foreach (XmlAttribute att in itemNode.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.VALUE))
                    Value = Convert.ToInt32((string)att.Value);
            }
        }

        #region Instant Functions

        /// <summary>
        /// Item queries on the key or the value attribute. The value form is not lowercased.
        /// </summary>
        public static string FormPathByName(string itemName)
        {
            return string.Format("{0}[@{1}='{2}']", 
                ConfKWord.ITEM, ConfKWord.KEY, itemName.ToLower());
        }

        public static string FormPathByVal(string itemVal)
        {
            return string.Format("{0}[@{1}='{2}']",
                ConfKWord.ITEM, ConfKWord.VALUE, itemVal);
        }
        #endregion
    }

    public class NodeEnum
    {
        public string Name { get; set; }
        public string TypeName { get; set; }

        private List<NodeItem> _items = new List<NodeItem>();
        public List<NodeItem> Items { get { return _items; } }

        public NodeEnum()
        { ; }

        public NodeEnum(XmlNode enumNode)
        {
            foreach (XmlAttribute att in enumNode.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.TYPE))
                    TypeName = att.Value;
            }

            // Only direct item children are collected, in document order. That order decides which
            // item wins when the enumeration lookups meet duplicates.
            foreach (XmlNode itemNode in enumNode.ChildNodes)
            {
                if (itemNode.Name.Equals(ConfKWord.ITEM))
                    _items.Add(new NodeItem(itemNode));
            }
        }

        /// <summary>
        /// Same rewind, parse and key lookup as NodeComp.GetNode, but under enumeration elements.
        /// Parse errors propagate to the caller.
        /// </summary>
        public static XmlNode GetNode(Stream file, string name)
        {
            XmlNode node = null;

            file.Position = 0;
            XmlTextReader reader = new XmlTextReader(file);
            reader.XmlResolver = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                XmlNode rootNode = doc.DocumentElement;
                node = rootNode.SelectSingleNode(FormPath(name));
            }
            catch { throw; }

            return node;
        }

        #region Instant Functions

        private static string FormPath(string enumName)
        {
            return string.Format(@"{0}[@{1}='{2}']", ConfKWord.ENUMERATION,
                ConfKWord.KEY, enumName.ToLower());
        }

        #endregion
    }

    /// <summary>
    /// A structure member. Like NodeArg, it has a Position used for ordering, but it has no
    /// enumeration or array flags.
    /// </summary>
    public class NodeMember
    {
        public string Name { get; set; }
        public bool ByRef { get; set; }
        public Type DataType { get; set; }
        public string DataTypeName { get; set; }
        public int Position { get; set; }
        public string Value { get; set; }
        public bool IsOptional { get; set; }

        //===============2.6.7
        public bool IsPtr2Ptr { get; set; }

        public NodeMember()
        {
            Name = "";
            DataTypeName = "";
        }

        public NodeMember(XmlNode node)
        {
            foreach (XmlAttribute att in node.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
                else if (att.Name.Equals(ConfKWord.TYPE))
                    DataTypeName = att.Value;
                else if (att.Name.Equals(ConfKWord.BYREF))
                    ByRef = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.POSITION))
                    Position = Convert.ToInt32((string)att.Value);
                else if (att.Name.Equals(ConfKWord.IS_OPTIONAL))
                    IsOptional = Convert.ToBoolean((string)att.Value);
                else if (att.Name.Equals(ConfKWord.ISPTR2PTR))
                    IsPtr2Ptr = Convert.ToBoolean((string)att.Value);
            }
        }
    }

    public class NodeStruct
    {
        public string Name { get; set; }

        private List<NodeMember> _members = new List<NodeMember>();
        public List<NodeMember> Members { get { return _members; } }

        public NodeStruct()
        {
            Name = "";
        }

        /// <summary>
        /// Only the name attribute is read; members keep document order here, and ConfigRead
        /// reorders them by Position.
        /// </summary>
        public NodeStruct(XmlNode node)
        {
            foreach (XmlAttribute att in node.Attributes)
            {
                if (att.Name.Equals(ConfKWord.NAME))
                    Name = att.Value;
            }

            foreach (XmlNode memNode in node.ChildNodes)
            {
                if (memNode.Name.Equals(ConfKWord.MEMBER))
                    _members.Add(new NodeMember(memNode));
            }
        }

        public static XmlNode GetNode(Stream file, string name)
        {
            XmlNode node = null;
            
            file.Position = 0;
            XmlTextReader reader = new XmlTextReader(file);
            reader.XmlResolver = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                XmlNode rootNode = doc.DocumentElement;
                node = rootNode.SelectSingleNode(FormPath(name));
            }
            catch { throw; }

            return node;
        }

        #region Instant Functions

        private static string FormPath(string name)
        {
            return string.Format(@"{0}[@{1}='{2}']", ConfKWord.STRUCT,
                ConfKWord.KEY, name.ToLower());
        }

        #endregion
    }

    public class NodeDataType
    {
        public string Source { get; set; }
        public string Target { get; set; }
        public string TargetByRef { get; set; }

        public NodeDataType()
        {
            Source = "";
            Target = "";
            // Takes the empty Target value at construction time, so later assignments to Target do
            // not change TargetByRef.
            TargetByRef = Target;
        }

        /// <summary>
        /// Attributes that are not present stay null. A missing targetbyref makes GetTargetType
        /// fall back to Target.
        /// </summary>
        public NodeDataType(XmlNode node)
        {
            foreach (XmlAttribute att in node.Attributes)
            {
                if (att.Name.Equals(ConfKWord.SOURCE))
                    Source = att.Value;
                else if (att.Name.Equals(ConfKWord.TARGET))
                    Target = att.Value;
                else if (att.Name.Equals(ConfKWord.TARGETBYREF))
                    TargetByRef = att.Value;
            }
        }

        /// <summary>
        /// Unlike the other GetNode methods, parse and query errors are reported together with the
        /// type name and turned into null. A bad mapping therefore makes the caller keep the
        /// declared type name instead of failing the lookup.
        /// </summary>
        public static XmlNode GetNode(Stream file, string typeName)
        {
            XmlNode node = null;

            file.Position = 0;
            XmlTextReader reader = new XmlTextReader(file);
            reader.XmlResolver = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                XmlNode rootNode = doc.DocumentElement;
                node = rootNode.SelectSingleNode(FormPath(typeName));
            }
            catch (Exception ex) 
            {
                node = null;
                LibMsg.ShowException(ex, typeName);
            }

            return node;
        }

        #region Instant Functions

        private static string FormPath(string name)
        {
            return string.Format(@"{0}[@{1}='{2}']", ConfKWord.DATATYPE,
                ConfKWord.KEY, name.ToLower());
        }

        #endregion

    }
}
