/*
 * File names of the library FSC and data type map XML files.
 */
using System;

namespace Selmetra.Metcal.Editor.Project
{
    public class LibFscConstants
    {
        public const String LibraryFscXmlFile = "libraryfsc.xml";
        public const String DataTypeMapXmlFile = "datatypemap.xml";        
    }
}
