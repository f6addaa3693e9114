/*
 * Models a named struct with an ordered member list and persists it in an XML definition file
 * whose root holds struct elements keyed by the lower-cased name. Every lookup reopens and parses
 * the file: GetStruct, GetAllStructs and StructExists find elements through BuildKey and FormPath.
 * The XmlNode constructor turns one element into a Struct with Member objects. WriteStruct creates
 * the file when it is absent; otherwise Update writes this struct to a temporary file and swaps it
 * into the existing document. CreateType emits a runtime type from a stored definition, and
 * GenerateMETCALProcedureCode renders a declaration text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Reflection.Emit;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class Struct: IComparable<Struct>
    {
        #region Constructors

        public Struct()
        {
            this.Name = string.Empty;
        }

        /// <summary>
        /// Reads only the name attribute and member children. Name stays null when there is no name
        /// attribute, unlike the parameterless constructor's empty string.
        /// </summary>
        public Struct(XmlNode structNode)
        {
            // Set the attibutes
            foreach (XmlAttribute attribute in structNode.Attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    this.Name = attribute.Value;
                }
            }

            foreach (XmlNode childNode in structNode.ChildNodes)
            {
                if (childNode.Name.Equals("member"))
                {
                    _members.Add(new Member(childNode));
                }
            }
        }

        #endregion

        #region Public Properties

        public string Name { get; set; }

        private List<Member> _members = new List<Member>();
        /// <summary>
        /// Returns the live list, so callers change members in place. Write and the code generator
        /// follow its order.
        /// </summary>
        public List<Member> Members { get { return _members; } }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return this.Name; ;
        }

        public static Type CreateType(string xmlDefinitionFile, string structName, ModuleBuilder module)
        {
            // Removes every "*" and every "struct" substring, then trims, so "struct POINT *"
            // looks up "POINT". A name that merely contains "struct" loses it too.
            string structNameOnly = structName.Replace("*", string.Empty).Trim();
            structNameOnly = structNameOnly.Replace("struct", string.Empty).Trim();

            Struct definedStruct = GetStruct(xmlDefinitionFile, structNameOnly);

            if(definedStruct != null)
            {
                // The emitted type keeps the full name passed in, not the stripped one. Sequential
                // layout keeps the fields in member order.
                TypeBuilder tb = module.DefineType(structName,
                            TypeAttributes.Public |
                            TypeAttributes.SequentialLayout |
                            TypeAttributes.Sealed |
                            TypeAttributes.Serializable);

                foreach (Member member in definedStruct.Members)
                {
                    // Type.GetType receives the type name string from the conversion and yields
                    // null for any name it cannot resolve.
                    tb.DefineField(member.Name, Type.GetType(DllUtilities.ConvertUnmamagedTypeToNetType(member.DataTypeName, false, Path.GetDirectoryName(xmlDefinitionFile))), FieldAttributes.Public);
                }

                return tb.CreateType();
            }

            // Null both when the file is missing and when no struct has the stripped key.
            return null;
        }

        public static bool StructExists(string xmlDefinitionFile, string structName)
        {
            XmlNode structNode = GetStructNode(xmlDefinitionFile, structName);
            if (structNode != null)
                return true;
            else
                return false;
        }

        public string GenerateMETCALProcedureCode()
        {
            return GenerateMETCALProcedureCode(this);
        }

        /// <summary>
        /// Uses the same name stripping as CreateType and ignores this instance. Returns an empty
        /// string when the struct is not found.
        /// </summary>
        public string GenerateMETCALProcedureCode(string xmlDefinitionFile, string structName)
        {
            string structNameOnly = structName.Replace("*", string.Empty).Trim();
            structNameOnly = structNameOnly.Replace("struct", string.Empty).Trim();
            Struct structNode = GetStruct(xmlDefinitionFile, structNameOnly);

            if (structNode != null)
            {
                return GenerateMETCALProcedureCode(structNode);
            }

            return string.Empty;
        }

        public int CompareTo(Struct str)
        {
            return this.Name.CompareTo(str.Name);
        }

        #endregion

        #region Statics

        /// <summary>
        /// Null when the file is missing, but an empty list when the file has no struct elements.
        /// Only direct children of the root named struct are read, and the list is sorted by
        /// culture-sensitive Name comparison.
        /// </summary>
        public static List<Struct> GetAllStructs(string xmlDefinitionFile)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xmlReader = new XmlTextReader(xmlDefinitionFile);
                // A null resolver stops the reader from fetching external resources such as a
                // referenced DTD.
                xmlReader.XmlResolver = null;

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);
                xmlReader.Close();

                XmlElement xmlRoot = xmlDocument.DocumentElement;
                List<Struct> structs = new List<Struct>();

                XmlNodeList structNodes = xmlRoot.SelectNodes("struct");
                if ((structNodes != null) && (structNodes.Count > 0))
                {
                    foreach (XmlNode node in structNodes)
                    {
                        structs.Add(new Struct(node));
                    }
                }

                structs.Sort();
                return structs;
            }

            return null;
        }

        public static Struct GetStruct(string xmlDefinitionFile, string structName)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xmlReader = new XmlTextReader(xmlDefinitionFile);
                xmlReader.XmlResolver = null;

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);
                xmlReader.Close();

                XmlNode structNode = xmlDocument.DocumentElement.SelectSingleNode(Struct.FormPath(structName));
                if (structNode != null)
                {
                    return new Struct(structNode);
                }
            }

            return null;
        }

        public bool WriteStruct(string xmlDefinitionFile)
        {
            return WriteStruct(xmlDefinitionFile, true);
        }
        #endregion

        #region Constants
        public static string BuildKey(string name)
        {
            // Lower-cases the name, e.g. "MyPoint" gives "mypoint". A null name throws.
            return string.Format("{0}", name.ToLower());
        }

        /// <summary>
        /// Emits one struct element with key before name, then each member in list order. It always
        /// reports true.
        /// </summary>
        public bool Write(XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("struct");
            textWriter.WriteAttributeString("key", BuildKey(this.Name));

            textWriter.WriteAttributeString("name", this.Name);

            foreach (Member member in Members)
            {
                member.Write(textWriter);
            }

            textWriter.WriteEndElement();
            
            return true;
        }

        public static string FormPath(string keyValue)
        {
            // Builds an XPath relative to the root, e.g. "Point" gives struct[@key='point'], so
            // lookups ignore the case of the name.
            return string.Format("{0}[@{1}='{2}']", "struct", "key", BuildKey(keyValue));
        }
        #endregion

        #region Private Members

        private static XmlNode GetStructNode(string xmlDefinitionFile, string structName)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xmlReader = new XmlTextReader(xmlDefinitionFile);
                xmlReader.XmlResolver = null;

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);
                xmlReader.Close();

                // The node belongs to a document discarded here, and StructExists only tests it
                // for null.
                return xmlDocument.DocumentElement.SelectSingleNode(Struct.FormPath(structName));                
            }

            return null;
        }

        private string GenerateMETCALProcedureCode(Struct str)
        {
            // Trace for Name "PT" with members x and y: "LIB STRUCT PT {", then "\r\nLIB x," and
            // "\r\nLIB y,", then the final comma is cut and " };\r\n" appended.
            string code = string.Format("LIB STRUCT {0}", str.Name) + " {";

            foreach (Member member in str.Members)
            {
                code += string.Format("\r\nLIB {0},", member.Name);
            }
            // With no members this cuts the "{" instead, giving "LIB STRUCT PT  };\r\n".
            code = code.Substring(0, code.Length - 1);

            code += " };\r\n";

            return code;
        }

        /// <summary>
        /// raiseEvents governs only the new-file branch. After Update, the success event fires
        /// whatever Update returned.
        /// </summary>
        private bool WriteStruct(string xmlDefinitionFile, bool raiseEvents)
        {
            if (!File.Exists(xmlDefinitionFile))
            {
                // A new file holds the libraryfsc root with this struct as its only child,
                // indented by four spaces.
                string rootElement = "libraryfsc";

                XmlTextWriter textWriter = new XmlTextWriter(xmlDefinitionFile, Encoding.UTF8)
                {
                    Formatting = Formatting.Indented,
                    IndentChar = Convert.ToChar(' '),
                    Indentation = 4
                };

                textWriter.WriteStartDocument();
                textWriter.WriteStartElement(rootElement);

                Write(textWriter);

                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
                textWriter.Close();

                if (raiseEvents)
                    if (WriteStructSuccess != null)
                        WriteStructSuccess(this, null);

                return true;
            }
            else
            {
                bool ok = Update(xmlDefinitionFile);
                if (WriteStructSuccess != null)
                    WriteStructSuccess(this, null);
                return ok;
            }


        }

        protected bool Update(string xmlDefinitionFile)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                // GetTempFileName creates an empty file, which is deleted so only its name is
                // reused with an .xml extension. WriteStruct then finds no file and takes the
                // create branch, writing this struct alone without raising events.
                string tempFile = Path.GetTempFileName();
                File.Delete(tempFile);
                string tempXmlFile = Path.ChangeExtension(tempFile, "xml");

                if (!WriteStruct(tempXmlFile, false))
                    return false;

                XmlDocument definitionDocument = new XmlDocument();
                definitionDocument.Load(xmlDefinitionFile);

                XmlDocument structDocument = new XmlDocument();
                structDocument.Load(tempXmlFile);

                // Because whitespace is not preserved on load, the temporary root's only child is
                // this struct element.
                foreach (XmlNode structNode in structDocument.DocumentElement.ChildNodes)
                {
                    for (int i = 0; i < definitionDocument.DocumentElement.ChildNodes.Count; i++)
                    {
                        XmlNode existingNode = definitionDocument.DocumentElement.ChildNodes[i];
                        // Non-struct children are skipped before their attributes are read, but
                        // every struct child must carry a key attribute or this throws.
                        if (existingNode.Name.ToLower().Equals("struct") &&
                            existingNode.Attributes["key"].Value.ToLower().Equals(structNode.Attributes["key"].Value.ToLower()))
                        {
                            // Only the first match is removed, and the replacement is then
                            // appended, so an updated struct moves to the end of the root.
                            definitionDocument.DocumentElement.RemoveChild(existingNode);
                            break;
                        }
                    }

                    // A node from another document must be imported before it can be appended
                    // here.
                    XmlNode importedNode = definitionDocument.ImportNode(structNode, true);
                    definitionDocument.DocumentElement.AppendChild(importedNode);
                }

                definitionDocument.Save(xmlDefinitionFile);
                File.Delete(tempXmlFile);
                return true;
            }

            return false;
        }

        #endregion

        #region Events

        public delegate void WriteStructSuccessEventHandler(object sender, EventArgs e);
        public delegate void WriteStructFailedEventHandler(object sender, EventArgs e);
        public delegate void ProcessStructEventHandler(object sender, ProcessStructEventArgs e);

        /// <summary>
        /// Each event starts with a do-nothing handler, so the null checks before raising normally
        /// pass even with no subscriber.
        /// </summary>
        public event WriteStructSuccessEventHandler WriteStructSuccess = delegate(object sender, EventArgs e)
        {
            // do-nothing default
        };

        public event WriteStructFailedEventHandler WriteStructFailed = delegate(object sender, EventArgs e)
        {
            // do-nothing default
        };

        public event ProcessStructEventHandler ProcessStruct = delegate(object sender, ProcessStructEventArgs e)
        {
            // do-nothing default
        };

        #endregion
    }
}
