using System;

using System.Xml;

using System.ComponentModel;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Helpers for reading and writing properties of a procedure project file.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Update ProcSelectorConfiguration.xml property.
        /// </summary>
        /// <param name="xmlDoc">ProcedureProject xmlDocument</param>
        /// <param name="key">The property name</param>
        /// <param name="value">The property value</param>
        public static void ApplyProperty(XmlDocument xmlDoc, string key, string value)
        {
            // Only the first PropertyGroup is searched, so properties kept in later groups are
            // neither updated nor detected.
            XmlNode root = xmlDoc.SelectSingleNode("/Project/PropertyGroup");

            if (root == null)
            {// empty root means it searched for nodes in the default URI instead of the one we've used; use the namespace
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("na", "http://schemas.microsoft.com/developer/msbuild/2003");
                // If neither path finds a PropertyGroup, root stays null and the loop below throws
                // NullReferenceException.
                root = xmlDoc.SelectSingleNode("/na:Project/na:PropertyGroup", nsmgr);
            }

            bool keyExisting = false;
            foreach (XmlNode node in root.ChildNodes)
            {
                // Name is the qualified name and the comparison is case-sensitive, so a prefixed
                // element or one with different casing does not match.
                if (node.Name == key)
                {
                    // delete if desired value is empty instead of changing it
                    if (value == string.Empty)  
                    {
                        // The loop breaks right after the removal, so the child list is not walked
                        // after it has changed. Only the first matching element is removed or
                        // updated; later duplicates stay.
                        node.ParentNode.RemoveChild(node);
                    }
                    else
                    {
                        node.InnerText = value;
                    }
                    keyExisting = true;
                    break;
                }
            }

            // An empty value never creates an element. A key that is missing and empty leaves the
            // file as it was.
            if (value != string.Empty)
            {
                if (!keyExisting) {
                    
                    XmlElement newElement;
                    if (root.NamespaceURI != string.Empty)
                    { // since we want to follow the name space URI that the root node had
                        // Creating the element without the root's namespace would make it
                        // serialize with xmlns="", which puts it outside the build namespace.
                        newElement = xmlDoc.CreateElement(key, "http://schemas.microsoft.com/developer/msbuild/2003");
                    }
                    else
                    { // else if namespace read is empty, it means no NameSpace name was present in the root node
                        newElement = xmlDoc.CreateElement(key);
                    }
                        
                    newElement.InnerText = value;
                    // New properties go at the end of the first PropertyGroup.
                    root.AppendChild(newElement);
                }
            }
        }

        /// <summary>
        /// Get the value of a specified property
        /// </summary>
        /// <param name="xmlDoc">ProcedureProject xmlDocument</param>
        /// <param name="key">The property name</param>
        /// <returns>The property value</returns>
        public static string GetProperty(XmlDocument xmlDoc, string key)
        {
            // Uses the same lookup as ApplyProperty: plain path first, then the build namespace. A
            // file with neither throws NullReferenceException.
            XmlNode root = xmlDoc.SelectSingleNode("/Project/PropertyGroup");
            if (root == null)
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("ns", "http://schemas.microsoft.com/developer/msbuild/2003");
                root = xmlDoc.SelectSingleNode("/ns:Project/ns:PropertyGroup", nsmgr);
            }

            string value = string.Empty;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == key)
                {
                    value = node.InnerText;
                    break;
                }
            }

            // A missing key and a key with empty text both throw the same exception. Call
            // FindProperty first to tell them apart. Whitespace-only text counts as a value and is
            // returned.
            if (value == string.Empty)
            {
                throw new Exception(string.Format("Property[{0}] Value is empty!", key));
            }

            return value;
        }

        /// <summary>
        /// Check if the specified property exists
        /// </summary>
        /// <param name="xmlDoc">ProcedureProject xmlDocument</param>
        /// <param name="key">The property name</param>
        /// <returns>whether or not it exists</returns>
        public static bool FindProperty(XmlDocument xmlDoc, string key)
        {
            XmlNode root = xmlDoc.SelectSingleNode("/Project/PropertyGroup");
            if (root == null)
            {// empty root means it searched for nodes in the default URI instead of the one we've used; use the namespace
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("ns", "http://schemas.microsoft.com/developer/msbuild/2003");
                root = xmlDoc.SelectSingleNode("/ns:Project/ns:PropertyGroup", nsmgr);
            }

            // True even when the element's text is empty, so this can return true while
            // GetProperty throws for the same key.
            bool hasKey = false;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == key)
                {
                    hasKey = true;
                    break;
                }
            }

            return hasKey;
        }
    }
}
