/*
 * Answers lookups against the library description in the static libXml stream and turns each
 * method, property, enumeration item or structure entry into a ConfigInfo. Each lookup goes
 * through the Node classes, which rewind and re-parse the stream. Per-argument data is then copied
 * into parallel lists ordered by position, and by-reference arguments are marked in a
 * ParameterModifier. UpdDataType rewrites each declared type name through the mapXml stream, so
 * both libXml and mapXml must be assigned before any lookup. Failures are reported through LibMsg,
 * and the public methods then return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// Result of one lookup. TypeListName, IsEnumList, IsArrayList, IsPtr2PtrList and TypeList are
    /// parallel lists with one entry per argument or member, and Modifier index i belongs to list
    /// entry i.
    /// </summary>
    public class ConfigInfo
    {
        public string Name;
        public string RetType;
        public bool IsEnum;

        public bool IsRead;
        public bool IsWrite;

        /// <summary>
        /// Stays at its default value when the constructor gets no positive count. ConfigRead never
        /// adds list entries to such an instance, so UpdDataType never indexes it.
        /// </summary>
        public ParameterModifier Modifier;
        public List<string> TypeListName;

        //---------------------
        public List<bool> IsEnumList;
        public List<bool> IsArrayList;
        public List<bool> IsPtr2PtrList;

        public List<Type> TypeList;

        //Enumeration
        public string ItemName;
        /// <summary>
        /// Set together with ItemName, and only by the enumeration lookups; it stays 0 when no item
        /// matches.
        /// </summary>
        public int ItemVal;

        public ConfigInfo()
        {
            TypeListName = new List<string>();
            IsEnumList = new List<bool>();
            IsArrayList = new List<bool>();
            IsPtr2PtrList = new List<bool>();
            TypeList = new List<Type>();
        }

        /// <summary>
        /// A ParameterModifier needs a size, so Modifier is created only for a positive count.
        /// </summary>
        public ConfigInfo(int count)
        {
            TypeListName = new List<string>();
            IsEnumList = new List<bool>();
            IsArrayList = new List<bool>();
            IsPtr2PtrList = new List<bool>();
            TypeList = new List<Type>();

            if (count > 0)
                Modifier = new ParameterModifier(count);
        }
    }

    public class ConfigRead
    {
        /// <summary>
        /// GetXmlFile searches this directory first. libXml and mapXml must be readable, seekable
        /// XML streams, since every lookup sets their Position to 0.
        /// </summary>
        public static string ConfigFilePath = string.Empty;
        public static Stream libXml = null;
        public static Stream mapXml = null;

        public static bool IsCompExist(LibFsc.ELibType libType,
            string libName)
        {
            try
            {
                return NodeComp.GetNode(libXml, libType, libName) == null ? 
                    false : true;
            }
            catch { return false; }
        }

        /// <summary>
        /// paramCount is the number of arguments the caller actually supplies, and only positions 0
        /// to paramCount-1 are copied. For a method that declares 3 arguments, paramCount 2 yields
        /// two entries, while paramCount 4 yields null.
        /// </summary>
        public static ConfigInfo GetMethInfo(LibFsc.ELibType libType,
            string libName, string methName, int paramCount)
        {
            try
            {
                NodeMeth node = GetMethNode(libType, libName, methName);
                if (node == null)
                    return null;

                if (node.Arguments.Count < paramCount)
                {
                    // A missing argument definition is always reported for DLL methods, but for
                    // COM methods only when the REQ_DEF setting is true. Null is returned either
                    // way.
                    if (libType == LibFsc.ELibType.LIB_DLL || LibSettings.GetValue("REQ_DEF").Equals(true))
                        LibMsg.ShowErr(14150, methName);
                    
                    return null;
                }

                ConfigInfo info = new ConfigInfo(paramCount);

                info.Name = node.Name;
                info.RetType = node.RetType;
                info.IsEnum = node.IsEnum;

                // For each position, the first argument whose Position matches is used. A position
                // with no match adds no entry, so list index and position agree only when
                // positions run contiguously from 0.
                for (int i = 0; i < paramCount; i++)
                {
                    foreach (NodeArg arg in node.Arguments)
                    {
                        if (arg.Position == i)
                        {
                            if (arg.ByRef)
                                info.Modifier[i] = true;

                            info.TypeListName.Add(arg.DataTypeName);
                            info.IsEnumList.Add(arg.IsEnum);
                            info.IsArrayList.Add(arg.IsArray);
                            info.IsPtr2PtrList.Add(arg.IsPtr2Ptr);
                            info.TypeList.Add(Type.GetType("System.Object"));
                            break;
                        }
                    }
                }

                // Replaces the declared type names and the return type with mapped .NET names, and
                // may clear by-reference flags for const types.
                UpdDataType(ref info);

                return info;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike GetMethInfo, this copies every declared argument. The property's type attribute
        /// becomes RetType, and CanRead and CanWrite carry over.
        /// </summary>
        public static ConfigInfo GetPropInfo(LibFsc.ELibType libType,
            string libName, string propName)
        {
            try
            {
                NodeProp node = GetPropNode(libType, libName, propName);
                if (node == null)
                    return null;

                ConfigInfo info;
                int count = node.Arguments.Count;
                if (count == 0)
                {
                    info = new ConfigInfo();
                }
                else
                {
                    info = new ConfigInfo(count);
                    for (int i = 0; i < count; i++)
                    {
                        foreach (NodeArg arg in node.Arguments)
                        {
                            if (arg.Position == i)
                            {
                                if (arg.ByRef)
                                    info.Modifier[i] = true;

                                info.TypeListName.Add(arg.DataTypeName);
                                info.IsEnumList.Add(arg.IsEnum);
                                info.IsArrayList.Add(arg.IsArray);
                                info.IsPtr2PtrList.Add(arg.IsPtr2Ptr);
                                info.TypeList.Add(Type.GetType("System.Object"));
                                break;
                            }
                        }
                    }
                }

                info.Name = node.Name;
                info.RetType = node.DataTypeName;
                info.IsRead = node.CanRead;
                info.IsWrite = node.CanWrite;
                info.IsEnum = node.IsEnum;

                UpdDataType(ref info);

                return info;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
                return null;
            }
        }

        // Gets: Enum
        public static ConfigInfo GetEnumItemByName(string enumName,
            string itemName)
        {
            // The enumeration is found by its lowercased key, but the item name comparison is
            // exact and case-sensitive. With no match, the result carries only Name, with ItemName
            // null and ItemVal 0. Any exception yields null without a message.
            try
            {
                NodeEnum enumNode = GetEnumNode(enumName);
                if (enumNode == null)
                    return null;

                if (enumNode.Items.Count == 0)
                    return null;

                ConfigInfo info = new ConfigInfo();
                info.Name = enumNode.Name;

                foreach (NodeItem item in enumNode.Items)
                {
                    if (item.Name == itemName)
                    {
                        info.ItemName = itemName;
                        info.ItemVal = item.Value;
                        break;
                    }
                }

                return info;
            }
            catch { return null; }
        }

        /// <summary>
        /// itemVal is parsed with Convert.ToInt32 once per item, so non-numeric text throws a
        /// FormatException that ends as null. For itemVal "3", the first item whose Value is 3
        /// supplies ItemName and ItemVal.
        /// </summary>
        public static ConfigInfo GetEnumItemByVal(string enumName, 
            string itemVal)
        {
            try
            {
                NodeEnum enumNode = GetEnumNode(enumName);
                if (enumNode == null)
                    return null;

                if (enumNode.Items.Count == 0)
                    return null;

                ConfigInfo info = new ConfigInfo();
                info.Name = enumNode.Name;

                foreach (NodeItem item in enumNode.Items)
                {
                    if (item.Value == Convert.ToInt32(itemVal))
                    {
                        info.ItemName = item.Name;
                        info.ItemVal = item.Value;
                        break;
                    }
                }

                return info;
            }
            catch { return null; }
        }

        // Gets: Struct
        public static ConfigInfo GetStructInfo(string structName)
        {
            try
            {
                NodeStruct node = GetStructNode(structName);
                // A structure with no members is handled the same way as a missing one.
                if (node == null || node.Members.Count == 0)
                {
                    LibMsg.ShowErr(14122, structName);
                    return null;
                }

                ConfigInfo structInfo = new ConfigInfo(node.Members.Count);
                structInfo.Name = node.Name;

                // Keeps the declared member type names, because UpdDataType overwrites
                // TypeListName and the error message below needs the original name.
                List<string> dtList = new List<string>();

                for (int i = 0; i < node.Members.Count; i++)
                {
                    foreach (NodeMember member in node.Members)
                    {
                        if (member.Position == i)
                        {
                            if (member.ByRef)
                                structInfo.Modifier[i] = true;

                            structInfo.TypeListName.Add(member.DataTypeName);
                            // Structure members never carry enumeration or array flags, so these
                            // entries are fixed to false.
                            structInfo.IsEnumList.Add(false);
                            structInfo.IsArrayList.Add(false);
                            structInfo.IsPtr2PtrList.Add(member.IsPtr2Ptr);
                            structInfo.TypeList.Add(Type.GetType("System.Object"));
                            dtList.Add(member.DataTypeName);
                            break;
                        }
                    }
                }

                UpdDataType(ref structInfo);

                // After mapping, a StringBuilder member type is listed as String. A member whose
                // mapped name is System.Void or System.Object rejects the whole structure, with a
                // message naming its declared type.
                for (int i = 0; i < structInfo.TypeListName.Count; i++)
                {
                    if (structInfo.TypeListName[i].Equals("System.Text.StringBuilder"))
                        structInfo.TypeListName[i] = "System.String";

                    if (structInfo.TypeListName[i].Equals("System.Void") || structInfo.TypeListName[i].Equals("System.Object"))
                    {
                        LibMsg.ShowPostTestErrMsg(14147, structName, dtList[i]);
                        structInfo = null;
                        break;
                    }
                }

                return structInfo;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
                return null;
            }
        }

        #region Helper Misc Functions

        /// <summary>
        /// Finds the component element first, then its direct method child by lowercased key. The
        /// catch rethrows, so the public caller's handler reports the exception.
        /// </summary>
        private static NodeMeth GetMethNode(LibFsc.ELibType libType,
            string compName, string methName)
        {
            try
            {
                XmlNode compNode = NodeComp.GetNode(libXml,
                        libType, compName);

                if (compNode != null)
                {
                    XmlNode node = compNode.SelectSingleNode(
                    NodeMeth.FormPath(methName));

                    if (node != null)
                        return new NodeMeth(node);
                }

                return null;
            }
            catch { throw; }
        }

        private static NodeProp GetPropNode(LibFsc.ELibType libType,
            string compName, string propName)
        {
            try
            {
                XmlNode compNode = NodeComp.GetNode(libXml,
                        libType, compName);

                if (compNode != null)
                {
                    XmlNode node = compNode.SelectSingleNode(
                    NodeProp.FormPath(propName));

                    if (node != null)
                        return new NodeProp(node);
                }

                return null;
            }
            catch { throw; }
        }

        private static NodeEnum GetEnumNode(string enumName)
        {
            try
            {
                XmlNode node = NodeEnum.GetNode(
                    libXml, enumName);

                if (node != null)
                    return new NodeEnum(node);

                return null;
            }
            catch { throw; }
        }

        private static NodeStruct GetStructNode(string structName)
        {
            try
            {
                XmlNode node = NodeStruct.GetNode(
                    libXml, structName);

                if (node != null)
                    return new NodeStruct(node);

                return null;
            }
            catch { throw; }
        }

        /// <summary>
        /// Passes each entry's by-reference flag into ConvertToNetType and stores the flag it
        /// returns, so a const by-reference argument ends up passed by value. RetType is mapped as
        /// by-value and skipped when null, as it is for structures. The method always returns true.
        /// </summary>
        private static bool UpdDataType(ref ConfigInfo config)
        {
            for (int i = 0; i < config.TypeListName.Count; i++)
            {
                bool byRef = config.Modifier[i];

                string dataType = ConvertToNetType(ref byRef,
                    config.TypeListName[i], config.IsArrayList[i]);

                config.Modifier[i] = byRef;
                config.TypeListName[i] = dataType;
            }

            if (config.RetType != null)
            {
                bool byRef = false;

                string dataType = ConvertToNetType(ref byRef,
                    config.RetType, false);

                config.RetType = dataType;
            }

            return true;
        }

        /// <summary>
        /// Only when the trimmed lowercase name starts with const and byRef is set does this remove
        /// the first five characters and clear byRef; the mapping lookup still uses the original
        /// flag. For const char* by reference, char* is looked up with byRef true, so its
        /// targetbyref entry applies, and the argument is then marked by value. Without a mapping,
        /// the possibly stripped name is returned unchanged.
        /// </summary>
        private static string ConvertToNetType(ref bool byRef,
            string type, bool isArray)
        {
            // Const
            string subStr = type.ToLower().Trim();
            bool oldByRef = byRef;
            if (subStr.StartsWith("const") && byRef)
            {
                byRef = false;
                string constRoot = "const";

                type = type.Substring(constRoot.Length);
            }

            string netType = ConfigRead.GetTargetType(type.Trim(), oldByRef);
            if (string.IsNullOrEmpty(netType))
                return type;

            return netType;
        }

        /// <summary>
        /// Returns an empty string when the map has no entry, which makes ConvertToNetType keep the
        /// declared name. A by-reference value uses TargetByRef only when that attribute is present
        /// and non-empty.
        /// </summary>
        private static string GetTargetType(string typeName, bool byRef)
        {
            string target = "";
            XmlNode node = NodeDataType.GetNode(mapXml, typeName);
            if (node != null)
            {
                NodeDataType ndType = new NodeDataType(node);
                if (byRef && !string.IsNullOrEmpty(ndType.TargetByRef))
                    target = ndType.TargetByRef;
                else
                    target = ndType.Target;
            }

            return target;
        }

        /// <summary>
        /// The file under ConfigFilePath is used only if it exists; otherwise the path beside the
        /// executable is returned without an existence check. With ConfigFilePath empty, the first
        /// check looks for fileName relative to the current directory.
        /// </summary>
        public static string GetXmlFile(string fileName)
        {
            string result;
            result = Path.Combine(ConfigFilePath, fileName);
            if (File.Exists(result))
            {
                return result;
            }

            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), fileName);
        }

        #endregion
    }
}
