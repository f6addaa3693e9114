/*
 * Models a COM or DLL component definition and converts it between three forms: an XML definition
 * library, a live COM object inspected through IDispatch type information, and written XML. Each
 * static lookup reloads the definition file and finds a component node by key, then by alias, then
 * by alias plus "Class". It builds sorted Property and Method lists from that node's children.
 * Process fills an instance from a live COM object, and WriteComponent then creates a new library
 * file or merges into an existing one through Update. MergeXmlFiles combines two library files and
 * asks the user through a dialog when entries with the same search path differ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class Component : IComparable<Component>
    {
        /// <summary>
        /// Data type names with this case-sensitive prefix count as built-in and are not recorded
        /// as referenced types; "System.Int32" is skipped, and so is any name such as "SystemX".
        /// </summary>
        private const string SYSTEM = "System";
        /// <summary>
        /// Compared with the lowercased runtime type name, so a COM object seen only through the
        /// generic runtime wrapper type gets no alias.
        /// </summary>
        private const string SYSTEM_COMOBJECT = "system.__comobject";

        public ComponentType CompType { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string Alias { get; set; }
        public string Description { get; set; }
        public string Class { get; set; }
        /// <summary>
        /// Written as a "true"/"false" attribute; Update reads it to keep a creatable library entry
        /// from being replaced by a non-creatable one.
        /// </summary>
        public bool CanCreate { get; set; }

        public List<Property> Properties
        {
            get { return _properties; }
        }

        public List<Method> Methods
        {
            get { return _methods; }
        }

        public List<Enumeration> Enumerations
        {
            get { return _enumerations; }
        }

        /// <summary>
        /// Filled only by ParseMembers from non-enum referenced types; the XML constructor leaves
        /// it empty.
        /// </summary>
        public List<ReferenceType> DependentComponents
        {
            get { return _dependentComponents; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Each event starts with a no-op handler, so Invoke works with no subscribers and the
        /// delegate stays non-null when outside code only adds or removes its own handlers.
        /// </summary>
        public event WriteComponentSuccessEventHandler WriteComponentSuccess = (e, m) => { };
        public event WriteComponentFailedEventHandler WriteComponentFailed = (e, m) => { };
        public event ProcessComponentEventHandler ProcessComponent = (e, m) => { };

        private List<Property> _properties = new List<Property>();
        private List<Method> _methods = new List<Method>();
        private List<Enumeration> _enumerations = new List<Enumeration>();
        private List<ReferenceType> _dependentComponents = new List<ReferenceType>();
        /// <summary>
        /// Working set for ParseMembers, deduplicated by case-insensitive name; it is later split
        /// into Enumerations and DependentComponents.
        /// </summary>
        private List<ReferenceType> referencedTypes = new List<ReferenceType>();

        /// <summary>
        /// Strings start empty rather than null because Write and CreateComponent call Equals on
        /// Name, Path and Alias, which would throw on null.
        /// </summary>
        public Component()
        {
            Name = String.Empty;
            Path = String.Empty;
            Alias = String.Empty;
            Description = String.Empty;
            Class = String.Empty;
        }

        /// <summary>
        /// Events raised during construction reach only the no-op handlers, since no subscriber can
        /// be attached before the constructor returns.
        /// </summary>
        public Component(XmlNode componentNode) : this()
        {
            ProcessComponent.Invoke(this, new ProcessComponentEventArgs("Creating new component..."));

            // Attribute names match case-sensitively; others, including "key", are ignored, and
            // Write rebuilds the key from type and name.
            foreach (XmlAttribute attribute in componentNode.Attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    Name = attribute.Value;
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Creating '{0}' component...", Name)));
                }
                else if (attribute.Name.Equals("path"))
                {
                    Path = attribute.Value;
                }
                else if (attribute.Name.Equals("alias"))
                {
                    Alias = attribute.Value;
                }
                else if (attribute.Name.Equals("description"))
                {
                    Description = attribute.Value;
                }
                else if (attribute.Name.Equals("cancreate"))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException for other text.
                    CanCreate = Convert.ToBoolean(attribute.Value);
                }
                else if (attribute.Name.Equals("type"))
                {
                    string typeName = attribute.Value;

                    // A value other than exactly "COM" or "DLL" leaves CompType at its default.
                    if (typeName.Equals("COM"))
                        CompType = ComponentType.COM;
                    else if (typeName.Equals("DLL"))
                        CompType = ComponentType.DLL;
                }
            }

            // Only property and method children are read; Write puts enumerations after the
            // component element as siblings, so they never come back here and Enumerations stays
            // empty.
            foreach (XmlNode childNode in componentNode.ChildNodes)
            {
                if (childNode.Name.Equals("property"))
                {
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs("Creating new property..."));
                    _properties.Add(new Property(childNode));
                }
                else if (childNode.Name.Equals("method"))
                {
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs("Creating new method..."));
                    _methods.Add(new Method(childNode));
                }
            }

            // Sorting here gives Write a stable order, using the default comparers of Property and
            // Method.
            _properties.Sort();
            _methods.Sort();
        }

        /// <summary>
        /// Overload that marks the component as creatable.
        /// </summary>
        public void Process(ComponentType componentType, string componentName, object component, string description)
        {
            CreateComponent(componentType, componentName, component, description, true);
        }

        public void Process(ComponentType componentType, string componentName, object component, string description, bool canCreate)
        {
            CreateComponent(componentType, componentName, component, description, canCreate);
        }

        /// <summary>
        /// Returns null when the file is missing and an empty list when the root has no direct
        /// enumeration children.
        /// </summary>
        public static List<Enumeration> GetAllEnumerations(string xmlDefinitionFile)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xtr = new XmlTextReader(xmlDefinitionFile);
                // With no resolver, the reader does not fetch external DTDs or entities while
                // loading.
                xtr.XmlResolver = null;
                XmlDocument xdoc = new XmlDocument();

                xdoc.Load(xtr);
                // The reader can be closed right away because XmlDocument keeps the whole tree in
                // memory.
                xtr.Close();

                XmlElement root = xdoc.DocumentElement;
                List<Enumeration> enumerations = new List<Enumeration>();
                XmlNodeList nodes = root.SelectNodes("enumeration");

                if (nodes != null && nodes.Count > 0)
                {
                    foreach (XmlNode node in nodes)
                        enumerations.Add(new Enumeration(node));
                }

                enumerations.Sort();
                return enumerations;
            }

            return null;
        }

        /// <summary>
        /// Returns only the first matching node under the root, or null when the file or the
        /// enumeration is missing.
        /// </summary>
        public static Enumeration GetEnumeration(string xmlDefinitionFile, string enumerationName)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xtr = new XmlTextReader(xmlDefinitionFile);
                xtr.XmlResolver = null;
                XmlDocument xdoc = new XmlDocument();

                xdoc.Load(xtr);
                xtr.Close();

                XmlElement root = xdoc.DocumentElement;
                string path = Enumeration.FormPath(enumerationName);
                XmlNode nodes = root.SelectSingleNode(path);

                if (nodes != null)
                    return new Enumeration(nodes);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the file or component cannot be found; otherwise it returns a sorted
        /// list of the component's direct property children, which may be empty.
        /// </summary>
        public static List<Property> GetAllProperties(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                XmlNodeList propertyNodes = node.SelectNodes("property");

                if (propertyNodes != null)
                {
                    List<Property> properties = new List<Property>();

                    foreach (XmlNode propertyNode in propertyNodes)
                        properties.Add(new Property(propertyNode));

                    properties.Sort();
                    return properties;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the component the same three ways as GetComponentNode, then its first property
        /// matching Property.FormPath.
        /// </summary>
        public static Property GetProperty(string xmlDefinitionFile, ComponentType componentType, string componentName, string propertyName)
        {
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                string path = Property.FormPath(propertyName);
                XmlNode propertyNode = node.SelectSingleNode(path);

                if (propertyNode != null)
                    return new Property(propertyNode);
            }

            return null;
        }

        public static List<Method> GetAllMethods(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                XmlNodeList methodNodes = node.SelectNodes("method");

                if (methodNodes != null)
                {
                    List<Method> methods = new List<Method>();

                    foreach (XmlNode methodNode in methodNodes)
                        methods.Add(new Method(methodNode));

                    methods.Sort();
                    return methods;
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetProperty, for the first method matching Method.FormPath.
        /// </summary>
        public static Method GetMethod(string xmlDefinitionFile, ComponentType componentType, string componentName, string methodName)
        {
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                string path = Method.FormPath(methodName);
                XmlNode methodNode = node.SelectSingleNode(path);

                if (methodNode != null)
                    return new Method(methodNode);
            }

            return null;
        }

        /// <summary>
        /// Loads and searches the file twice: once in ComponentExists and again for the node that
        /// is parsed.
        /// </summary>
        public static Component GetComponent(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            if (ComponentExists(xmlDefinitionFile, componentType, componentName))
                return new Component(GetComponentNode(xmlDefinitionFile, componentType, componentName));

            return null;
        }

        /// <summary>
        /// Matches root children named "component" in any case whose type attribute equals the enum
        /// name in any case; a component element without a type attribute throws
        /// NullReferenceException.
        /// </summary>
        public static List<Component> GetAllComponents(string xmlDefinitionFile, ComponentType componentType)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xtr = new XmlTextReader(xmlDefinitionFile);
                xtr.XmlResolver = null;
                XmlDocument xdoc = new XmlDocument();

                xdoc.Load(xtr);
                xtr.Close();

                XmlElement root = xdoc.DocumentElement;
                string name = componentType.ToString();
                List<Component> components = new List<Component>();

                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name.ToLower().Equals("component") && node.Attributes["type"].Value.ToLower() == name.ToLower())
                        components.Add(new Component(node));
                }

                components.Sort();
                return components;
            }

            return null;
        }

        public static bool ComponentExists(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            return GetComponentNode(xmlDefinitionFile, componentType, componentName) != null;
        }

        /// <summary>
        /// True only when the node exists and its cancreate attribute converts to true; a found
        /// node without that attribute throws.
        /// </summary>
        public static bool IsDefined(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            return node != null && (bool)Convert.ChangeType(node.Attributes["cancreate"].Value, typeof(bool));
        }

        public bool WriteComponent(string xmlDefinitionFile)
        {
            return WriteComponent(xmlDefinitionFile, true);
        }

        /// <summary>
        /// Rebuilds the component from its node and changes the first method whose name matches
        /// exactly and case-sensitively. Update then writes it back under the same key. Because the
        /// rebuilt cancreate value equals the stored one, the library entry is replaced, not kept.
        /// </summary>
        public static bool ReplaceMethodReturnDataType(string xmlDefinitionFile, ComponentType componentType, string componentName, string methodName, string dataTypeName)
        {
            bool result = false;
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                Component component = new Component(node);
                string name = methodName;

                foreach (Method m in component.Methods)
                {
                    if (m.Name.Equals(name))
                    {
                        m.ReturnDataTypeName = dataTypeName;
                        result = true;
                        break;
                    }
                }

                if (result)
                    component.Update(xmlDefinitionFile);
            }

            return result;
        }

        /// <summary>
        /// Same rebuild-and-Update flow as ReplaceMethodReturnDataType, applied to the first
        /// property with an exactly matching name.
        /// </summary>
        public static bool ReplacePropertyDataType(string xmlDefinitionFile, ComponentType componentType, string componentName, string propertyName, string dataTypeName)
        {
            bool result = false;
            XmlNode node = GetComponentNode(xmlDefinitionFile, componentType, componentName);

            if (node != null)
            {
                Component component = new Component(node);
                string name = propertyName;

                foreach (Property p in component.Properties)
                {
                    if (p.Name.Equals(name))
                    {
                        p.DataTypeName = dataTypeName;
                        result = true;
                        break;
                    }
                }

                if (result)
                    component.Update(xmlDefinitionFile);
            }

            return result;
        }

        public static bool RectifyXmlFile(string xmlFile)
        {
            if (!File.Exists(xmlFile))
                return false;

            // First, create a new file in the official format for the definition
            // files since the specified xml file might not be correct.
            string tempFilePath = System.IO.Path.GetTempFileName();
            // GetTempFileName creates an empty .tmp file; deleting it and changing the extension
            // gives an unused .xml path.
            File.Delete(tempFilePath);
            string tempXmlFilePath = System.IO.Path.ChangeExtension(tempFilePath, "xml");

            // Copy the specified file to its new temp location so we don't change
            // the original one.
            FileInfo fi = new FileInfo(xmlFile);
            // Strips the extension, so "cal.xml" gives "cal".
            string name = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);
            // Prefixes the temp file name with the original base name, so "cal" and "tmp1A.xml"
            // become "cal-tmp1A.xml" in the temp directory.
            tempXmlFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(tempXmlFilePath), name + "-" + System.IO.Path.GetFileName(tempXmlFilePath));
            File.Copy(xmlFile, tempXmlFilePath);

            // Open the xml document.
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(tempXmlFilePath);

            // The second temp path does not exist yet, so the first component written through
            // WriteComponent creates it with a libraryfsc root, and later components go through
            // Update.
            string tempFilePath2 = System.IO.Path.GetTempFileName();
            File.Delete(tempFilePath2);
            string tempXmlFilePath2 = System.IO.Path.ChangeExtension(tempFilePath2, "xml");

            // Go through every item in the xml; write it to the new file in the
            // new format.
            foreach (XmlNode childNode in xdoc.DocumentElement.ChildNodes)
            {
                // Element names match in any case; any other top-level node, such as a comment, is
                // not carried into the rewritten file.
                if (childNode.Name.ToLower().Equals("component"))
                {
                    Component component = new Component(childNode);

                    component.WriteComponent(tempXmlFilePath2, false);
                }
                else if (childNode.Name.ToLower().Equals("enumeration"))
                {
                    Enumeration enumeration = new Enumeration(childNode);

                    enumeration.WriteEnumeration(tempXmlFilePath2);
                }
                else if (childNode.Name.ToLower().Equals("struct"))
                {
                    Struct structure = new Struct(childNode);

                    structure.WriteStruct(tempXmlFilePath2);
                }
                else if (childNode.Name.ToLower().Equals("datatype"))
                {
                    DataType dataType = new DataType(childNode);

                    dataType.WriteDataType(tempXmlFilePath2);
                }
            }

            // Once we've written all the data to the new file, overwrite the original
            // one with it.
            if (File.Exists(tempXmlFilePath2))
            {
                File.Delete(xmlFile);
                File.Copy(tempXmlFilePath2, xmlFile);

                // Delete the temporary file.
                File.Delete(tempXmlFilePath2);
            }

            return true;
        }

        /// <summary>
        /// customActionData has the form "primary;secondary". The method returns 1 when merged, 0
        /// when MergeXmlFiles reports false, and -1 after any exception. An exception includes
        /// input with no ';', which makes files[1] throw IndexOutOfRangeException.
        /// </summary>
        public static int MergeXmlFiles2(string customActionData)
        {
            string primaryFile = "";
            string secondaryFile = "";
            int returnValue = 0;

            try
            {
                string[] files = customActionData.Split(new char[] { ';' });

                primaryFile = files[0];
                secondaryFile = files[1];

                bool merged = MergeXmlFiles(primaryFile, secondaryFile);

                if (!merged)
                {
                    MessageBox.Show(String.Format("Unable to merge the XML files indicated below.\n\n File 1: {0}\n\n File 2: {1}",
                                                  primaryFile,
                                                  secondaryFile),
                                    "Merge XML File Failed",
                                    MessageBoxButtons.OK);
                }

                returnValue = merged ? 1 : 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("There was an error merging the XML files indicated below - {0}\n\n File 1: {1}\n\n File 2: {2}",
                                              ex.Message,
                                              primaryFile,
                                              secondaryFile),
                                "Merge XML File Error",
                                MessageBoxButtons.OK);
                returnValue = -1;
            }

            return returnValue;
        }

        /// <summary>
        /// When primary is missing, the secondary file (if present) is copied to it. When secondary
        /// is missing, nothing changes. Both cases return true.
        /// </summary>
        public static bool MergeXmlFiles(string primaryFile, string secondaryFile)
        {
            if (!File.Exists(primaryFile))
            {
                if (File.Exists(secondaryFile))
                    File.Copy(secondaryFile, primaryFile);

                return true;
            }

            if (!File.Exists(secondaryFile))
                return true;

            XmlDocument primaryDoc = new XmlDocument();
            primaryDoc.Load(primaryFile);

            XmlDocument secondaryDoc = new XmlDocument();
            secondaryDoc.Load(secondaryFile);

            // Root element names must match in any case; otherwise the merge throws before either
            // file changes.
            if (!primaryDoc.DocumentElement.Name.ToLower().Equals(secondaryDoc.DocumentElement.Name.ToLower()))
                throw new ApplicationException(String.Format("Cannot merge two XML documents of different types.\n\nFirst: {0}\nSecond: {1}", primaryFile, secondaryFile));

            XmlDocument resultDoc = new XmlDocument();
            XmlDeclaration xdec = resultDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            resultDoc.AppendChild(xdec);

            XmlElement newRoot = resultDoc.CreateElement(primaryDoc.DocumentElement.Name);
            resultDoc.AppendChild(newRoot);

            // The first pass follows the secondary file's order. Each entry missing from primary
            // is imported as is. An entry present in both is taken from the primary copy when
            // identical; otherwise it comes from whichever node the user picks.
            foreach (XmlNode secondaryChild in secondaryDoc.DocumentElement.ChildNodes)
            {
                string path = BuildSearchPath(secondaryChild);

                // Nodes without a known search path, such as comments or unrecognised elements,
                // are left out of the result.
                if (!path.Equals(String.Empty))
                {
                    XmlNode primaryChild = primaryDoc.DocumentElement.SelectSingleNode(path);

                    if (primaryChild == null)
                    {
                        XmlNode newChild = resultDoc.ImportNode(secondaryChild, true);
                        resultDoc.DocumentElement.AppendChild(newChild);
                    }
                    else
                    {
                        XmlNode selectedChild = SelectChildNodeToImport(primaryChild, secondaryChild);

                        if (selectedChild != null)
                        {
                            XmlNode newChild = resultDoc.ImportNode(selectedChild, true);
                            resultDoc.DocumentElement.AppendChild(newChild);
                        }
                    }
                }
            }

            // The second pass appends primary-only entries. It also appends a primary entry whose
            // dialog choice was null, because that path is still absent from the result, so
            // declining keeps the primary version.
            foreach (XmlNode primaryChild in primaryDoc.DocumentElement.ChildNodes)
            {
                string path = BuildSearchPath(primaryChild);

                if (!path.Equals(String.Empty) && resultDoc.DocumentElement.SelectSingleNode(path) == null)
                {
                    XmlNode newChild = resultDoc.ImportNode(primaryChild, true);
                    resultDoc.DocumentElement.AppendChild(newChild);
                }
            }

            // Both files are overwritten with the same merged document.
            resultDoc.Save(primaryFile);
            resultDoc.Save(secondaryFile);
            return true;
        }

        /// <summary>
        /// Components are keyed by the key built from name and type, enumerations by the "type"
        /// attribute, structs by name and data types by source. A recognised element missing its
        /// keying attribute throws NullReferenceException.
        /// </summary>
        private static string BuildSearchPath(XmlNode node)
        {
            string path = String.Empty;

            if (node.Name.ToLower().Equals("component"))
                path = FormPathByKey(node.Attributes["name"].Value, node.Attributes["type"].Value);
            else if (node.Name.ToLower().Equals("enumeration"))
                path = Enumeration.FormPath(node.Attributes["type"].Value);
            else if (node.Name.ToLower().Equals("struct"))
                path = Struct.FormPath(node.Attributes["name"].Value);
            else if (node.Name.ToLower().Equals("datatype"))
                path = DataType.FormPath(node.Attributes["source"].Value);

            return path;
        }

        /// <summary>
        /// Identical outer XML skips the dialog; otherwise a modal dialog shows both nodes and the
        /// result is whatever its SelectedNode holds after it closes.
        /// </summary>
        private static XmlNode SelectChildNodeToImport(XmlNode primaryChild, XmlNode secondaryChild)
        {
            if (primaryChild.OuterXml.Equals(secondaryChild.OuterXml))
                return primaryChild;

            SelectNode selectNodeDlg = new SelectNode(primaryChild, secondaryChild);

            selectNodeDlg.ShowDialog();
            return selectNodeDlg.SelectedNode;
        }

        /// <summary>
        /// Sets the identity fields first, so a DLL component ends here with no properties or
        /// methods; only COM components need a live object to inspect.
        /// </summary>
        private void CreateComponent(ComponentType componentType, string componentName, object comp, string description, bool canCreate)
        {
            ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Creating '{0}' component...", componentName)));

            CompType = componentType;
            Name = componentName;
            Path = String.Empty;
            Description = description;
            CanCreate = canCreate;
            Alias = String.Empty;

            if (componentType != ComponentType.COM)
                return;

            if (comp == null)
                throw new Exception(String.Format("COM component '{0}' was not successfully created yet.", componentName));

            // Example: Name "Lib.Meter" with runtime type "Lib.MeterClass" sets Alias to
            // "Lib.MeterClass", which GetComponentNode's alias lookups can later find.
            if (!Name.Equals(comp.GetType().ToString()) && !comp.GetType().ToString().ToLower().Equals(SYSTEM_COMOBJECT))
                Alias = comp.GetType().ToString();

            IDispatch idsp;
            System.Type comType;

            try
            {
                ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Getting IDispatch for '{0}' component...", componentName)));
                // The as cast yields null instead of throwing when the object lacks the interface,
                // and the next check turns that null into a descriptive exception.
                idsp = comp as IDispatch;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("An exception occurred while attempting to get COM interface information for the '{0}' component.", componentName), ex);
            }

            if (idsp == null)
                throw new Exception(String.Format("The Wizard is unable to get COM interface information for the '{0}' component. This component may not be properly registered or it may not be a creatable component.", componentName));

            try
            {
                if (ProcessComponent != null)
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Getting type information for '{0}' component...", componentName)));
                // Asks for the first type information entry (index 0) with locale 0, which is
                // marshalled to a System.Type whose members ParseMembers reads.
                idsp.GetTypeInfo(0u, 0, out comType);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("An exception occurred while attempting to get type information for the '{0}' component.", componentName), ex);
            }

            if (comType != null)
            {
                ParseMembers(comType);
                return;
            }

            throw new Exception(String.Format("The Wizard is unable to get type information for the '{0}' component.", componentName));
        }

        /// <summary>
        /// Adds every property, and every method that is not a special-name accessor such as get_X
        /// or set_X. It collects each non-System type used by property types, return types and
        /// argument types. Enum types become Enumerations, and the other types become
        /// DependentComponents. Unlike the XML constructor, this does not sort the lists.
        /// </summary>
        private void ParseMembers(System.Type comType)
        {
            foreach (PropertyInfo pi in comType.GetProperties())
            {
                if (ProcessComponent != null)
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing '{0}' property...", pi.Name)));
                Property p = new Property(pi);

                _properties.Add(p);

                if (!p.DataTypeName.StartsWith(SYSTEM))
                {
                    if (ProcessComponent != null)
                        ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Adding referenced type '{0}'...", p.DataTypeName)));
                    AddReferencedType(new ReferenceType(p.DataType));
                }

                foreach (Argument arg in p.Arguments)
                {
                    if (ProcessComponent != null)
                        ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing arguments for '{0}' property...", p.Name)));
                    if (!arg.DataTypeName.StartsWith(SYSTEM))
                    {
                        if (ProcessComponent != null)
                            ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Adding referenced type '{0}'...", arg.DataTypeName)));
                        AddReferencedType(new ReferenceType(arg.DataType));
                    }
                }
            }

            foreach (MethodInfo mi in comType.GetMethods())
            {
                if (ProcessComponent != null)
                    ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing '{0}' method...", mi.Name)));
                // Property accessors and event methods are special names, so they are not recorded
                // twice as plain methods.
                if (!mi.IsSpecialName)
                {
                    Method m = new Method(mi);

                    _methods.Add(m);

                    if (!m.ReturnDataTypeName.StartsWith(SYSTEM))
                    {
                        if (ProcessComponent != null)
                            ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Adding referenced type '{0}'...", m.ReturnDataTypeName)));
                        AddReferencedType(new ReferenceType(m.ReturnDataType));
                    }

                    foreach (Argument arg in m.Arguments)
                    {
                        if (ProcessComponent != null)
                            ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing arguments for '{0}' method...", m.Name)));
                        if (!arg.DataTypeName.StartsWith(SYSTEM))
                        {
                            if (ProcessComponent != null)
                                ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Adding referenced type '{0}'...", arg.DataTypeName)));
                            AddReferencedType(new ReferenceType(arg.DataType));
                        }
                    }
                }
            }

            // referencedTypes does not change inside this loop, so indexing by Count is stable.
            for (int i = 0; i < referencedTypes.Count; i++)
            {
                if (referencedTypes[i].DataType.IsEnum)
                {
                    if (ProcessComponent != null)
                        ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing '{0}' enumeration...", referencedTypes[i].DataType.ToString())));
                    Enumeration e = new Enumeration(referencedTypes[i].DataType);

                    _enumerations.Add(e);
                }
                else
                {
                    if (ProcessComponent != null)
                        ProcessComponent.Invoke(this, new ProcessComponentEventArgs(String.Format("Parsing '{0}' component...", referencedTypes[i].Name)));
                    // Excludes the component itself by exact or suffix match and skips duplicates.
                    // With Name "Meter", "Lib.Meter" is excluded and "Lib.Probe" is added once.
                    if (!referencedTypes[i].Name.Equals(Name) && !referencedTypes[i].Name.EndsWith(Name) && !DependentComponentExists(referencedTypes[i].Name))
                        _dependentComponents.Add(referencedTypes[i]);
                }
            }
        }

        /// <summary>
        /// Compares names case-insensitively, so "Lib.Probe" and "lib.probe" count as the same
        /// dependency.
        /// </summary>
        private bool DependentComponentExists(string name)
        {
            foreach (ReferenceType c in _dependentComponents)
            {
                if (c.Name.ToLower().Equals(name.ToLower()))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The first type seen under a case-insensitive name wins; later ones with the same name
        /// are dropped.
        /// </summary>
        private void AddReferencedType(ReferenceType type)
        {
            if (referencedTypes.Find(refType => refType.Name.ToLower().Equals(type.Name.ToLower())) == null)
                referencedTypes.Add(type);
        }

        /// <summary>
        /// Tries three XPath queries on root children in order: by key, by alias, and by alias with
        /// "Class" appended. The result is null if the file is missing or none of them match. A
        /// name containing a single quote makes the XPath invalid, so the select call throws.
        /// </summary>
        private static XmlNode GetComponentNode(string xmlDefinitionFile, ComponentType componentType, string componentName)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                XmlTextReader xtr = new XmlTextReader(xmlDefinitionFile);
                xtr.XmlResolver = null;
                XmlDocument xdoc = new XmlDocument();

                xdoc.Load(xtr);
                xtr.Close();

                XmlNode root = xdoc.DocumentElement;
                string name = componentType.ToString();
                // Example: COM and "Meter" search component[@key='com:meter'], which matches
                // regardless of the name's original case.
                XmlNode node = root.SelectSingleNode(FormPathByKey(componentName, name));

                if (node == null)
                {
                    // The alias lookups compare the given name and the type attribute exactly, so
                    // case matters here, unlike the key lookup.
                    node = root.SelectSingleNode(FormPathByAlias(componentName, name));

                    if (node == null)
                        node = root.SelectSingleNode(FormPathByAliasClass(componentName, name));
                }

                return node;
            }

            return null;
        }

        /// <summary>
        /// A missing file is created with a libraryfsc root holding this component and its
        /// enumerations. An existing file is merged through Update. Update calls back here with a
        /// fresh temp path, so the recursion stops after one level.
        /// </summary>
        private bool WriteComponent(string xmlDefinitionFile, bool raiseEvents)
        {
            if (!File.Exists(xmlDefinitionFile))
            {
                string root = "libraryfsc";
                XmlTextWriter textWriter = new XmlTextWriter(xmlDefinitionFile, System.Text.Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                textWriter.IndentChar = ' ';
                textWriter.Indentation = 4;
                textWriter.WriteStartDocument();
                textWriter.WriteStartElement(root);

                Write(textWriter);

                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
                textWriter.Close();

                if (raiseEvents)
                    WriteComponentSuccess.Invoke(this, null);
                return true;
            }

            bool returnValue = Update(xmlDefinitionFile);

            WriteComponentSuccess.Invoke(this, null);
            return returnValue;
        }

        private static string FormPathByKey(string compName, string compType)
        {
            return String.Format("{0}[@{1}='{2}']", "component", "key", BuildKey(compType, compName));
        }

        private static string FormPathByAlias(string compAlias, string compType)
        {
            return String.Format("{0}[@{1}='{2}'][@{3}='{4}']", "component", "type", compType, "alias", compAlias);
        }

        private static string FormPathByAliasClass(string compAlias, string compType)
        {
            return String.Format("{0}[@{1}='{2}'][@{3}='{4}Class']", "component", "type", compType, "alias", compAlias);
        }

        /// <summary>
        /// Lowercases both parts, so ("COM", "Meter") gives "com:meter"; Write and every key lookup
        /// must build keys here for matches to work.
        /// </summary>
        public static string BuildKey(string compType, string name)
        {
            return String.Format("{0}:{1}", compType.ToString().ToLower(), name.ToLower());
        }

        /// <summary>
        /// Path and Alias are omitted when empty, and description is always written. Enumerations
        /// go after the component's end tag as siblings under the same root, which lets Update and
        /// MergeXmlFiles handle them as separate keyed entries.
        /// </summary>
        protected bool Write(XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("component");
            textWriter.WriteAttributeString("key", BuildKey(CompType.ToString(), Name));
            textWriter.WriteAttributeString("type", CompType.ToString());
            textWriter.WriteAttributeString("name", Name);

            if (!Path.Equals(String.Empty))
                textWriter.WriteAttributeString("path", Path);

            textWriter.WriteAttributeString("description", Description);

            if (!Alias.Equals(String.Empty))
                textWriter.WriteAttributeString("alias", Alias);

            textWriter.WriteAttributeString("cancreate", CanCreate ? "true" : "false");

            foreach (Property p in this.Properties)
                p.Write(textWriter);

            foreach (Method m in Methods)
                m.Write(textWriter);

            textWriter.WriteEndElement();

            foreach (Enumeration e in Enumerations)
                e.Write(textWriter);

            return true;
        }

        /// <summary>
        /// Writes this component to a temp file and then merges each of its top-level elements into
        /// the library by case-insensitive key. A matching component is removed and re-appended at
        /// the end, unless the library copy has cancreate true and the new one has false. A
        /// matching non-component is kept and the new one dropped. Unmatched elements are appended.
        /// Every library root child needs a key attribute, or the comparison throws. Returns false
        /// when the library file is missing.
        /// </summary>
        protected bool Update(string xmlDefinitionFile)
        {
            if (File.Exists(xmlDefinitionFile))
            {
                string tempFilePath = System.IO.Path.GetTempFileName();
                File.Delete(tempFilePath);
                string tempXmlFilePath = System.IO.Path.ChangeExtension(tempFilePath, "xml");

                if (!WriteComponent(tempXmlFilePath, false))
                    return false;

                XmlDocument libraryDoc = new XmlDocument();
                libraryDoc.Load(xmlDefinitionFile);

                XmlDocument componentDoc = new XmlDocument();
                componentDoc.Load(tempXmlFilePath);

                foreach (XmlNode componentChildNode in componentDoc.DocumentElement.ChildNodes)
                {
                    bool exists = false;

                    for (int i = 0; i < libraryDoc.DocumentElement.ChildNodes.Count; i++)
                    {
                        if (libraryDoc.DocumentElement.ChildNodes[i].Attributes["key"].Value.ToLower().Equals(componentChildNode.Attributes["key"].Value.ToLower()))
                        {
                            if (libraryDoc.DocumentElement.ChildNodes[i].Name.ToLower().Equals("component"))
                            {
                                if (libraryDoc.DocumentElement.ChildNodes[i].Attributes["cancreate"].Value.ToLower().Equals("true") && componentChildNode.Attributes["cancreate"].Value.ToLower().Equals("false"))
                                {
                                    exists = true;
                                    break;
                                }

                                libraryDoc.DocumentElement.RemoveChild(libraryDoc.DocumentElement.ChildNodes[i]);
                                break;
                            }

                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        XmlNode newComponentChildNode = libraryDoc.ImportNode(componentChildNode, true);
                        libraryDoc.DocumentElement.AppendChild(newComponentChildNode);
                    }
                }

                libraryDoc.Save(xmlDefinitionFile);
                File.Delete(tempXmlFilePath);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders by Name with culture-sensitive comparison, which the Sort calls in this class
        /// rely on; a null argument throws.
        /// </summary>
        public int CompareTo(Component c)
        {
            return Name.CompareTo(c.Name);
        }
    }
}
