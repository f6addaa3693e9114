using System;
using System.Xml;

namespace Selmetra.Metcal.Editor.Project
{
    public class ProjectVersionBuild
    {
        /// <summary>
        /// Raises the minor version in the project file: "2" becomes "2.1", "1.4" becomes "1.5"; a
        /// file without the property gets StartVersion.
        /// </summary>
        public static void VersionBuild(string mcproj)
        {
            //load the xml document in memory
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(mcproj);

            try
            {
                if (Util.FindProperty(xmldoc, CommonDefine.VersionProperty))
                {
                    //find and update the propery
                    string version = "1.0";

                    // If reading fails, version stays "1.0" and the bump writes "1.1".
                    try
                    {
                        //Get current procedure version property
                        version = Util.GetProperty(xmldoc, CommonDefine.VersionProperty);
                    }
                    catch
                    {
                        //Do nothing
                    }

                    string[] sSegments = version.Split(new char[] { '.' });
                    if (sSegments.Length == 1)
                    {
                        //Test
                        try
                        {
                            // A single segment must parse as an integer before ".1" is appended.
                            int.Parse(sSegments[0]);
                        }
                        catch
                        {
                            throw new Exception("The property Version must be set as number type.");
                        }
                        version = sSegments[0] + ".1";
                        Util.ApplyProperty(xmldoc, CommonDefine.VersionProperty, version);

                    }
                    else if (sSegments.Length == 2)
                    {
                        //Test
                        try
                        {
                            int.Parse(sSegments[0]);
                        }
                        catch
                        {
                            throw new Exception("The property Version must be set as number type.");
                        }

                        try
                        {
                            // The minor part is parsed and raised by one, so "1.9" becomes "1.10",
                            // not "2.0".
                            version = sSegments[0] + "." + (int.Parse(sSegments[1]) + 1).ToString();
                            Util.ApplyProperty(xmldoc, CommonDefine.VersionProperty, version);

                        }
                        catch (Exception searchException)
                        {
                            throw (searchException);
                        }
                    }
                    else
                    {
                        // Three or more segments, such as "1.2.3", are rejected and the file is
                        // not saved.
                        throw new Exception("The property Version must be in format x.y .");
                    }
                }
                else
                {
                    //not found property VersionPropery, build a default one.
                    Util.ApplyProperty(xmldoc, CommonDefine.VersionProperty, CommonDefine.StartVersion);
                }

                //save the modified xml to hard disk
                xmldoc.Save(mcproj);
            }
            catch (Exception buildException)
            {
                throw buildException;
            }

        }
    }

    public class CommonDefine
    {
        //key constants in xml
        public const string ProjectNamespace = "http://schemas.microsoft.com/developer/msbuild/2003";
        public const string Namespace = "ns";
        /// <summary>
        /// Uses the prefix "ns" for the MSBuild namespace, giving "/ns:Project/ns:PropertyGroup"
        /// for queries with namespaces.
        /// </summary>
        public const string ProjectPrimaryNodeNS = "/" + Namespace + ":" + "Project" + "/" + Namespace + ":" + "PropertyGroup";
        /// <summary>
        /// The same path without a namespace prefix, for documents that declare none.
        /// </summary>
        public const string ProjectPrimaryNode = "/" + "Project" + "/" + "PropertyGroup";

        //custom  property
        //Caution: because of case sensitive, in some case do you really care if the property 
        //          name is you write the same case as the xml element name.
        public const string VersionProperty = "Version";

        //version number defination
        public const string DefaultVersion = "1.0";
        /// <summary>
        /// Written when the Version property is missing; it is one step past DefaultVersion.
        /// </summary>
        public const string StartVersion = "1.1";
    }


}
