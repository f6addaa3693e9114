/*
 * String constants for the element and attribute names used in the library description XML and the
 * type mapping XML. The Node classes compare XML names against them exactly, and the FormPath
 * helpers build XPath queries from them.
 */
namespace Selmetra.Calibration.Metcal.Fsc
{
    public class ConfKWord
    {
        //=============================
        public const string ROOT = "libraryfsc";
        //=============================
        public const string COMPONENT = "component";

        public const string NAME = "name";
        public const string TYPE = "type";
        public const string CAN_CREATE = "cancreate";

        /// <summary>
        /// Component type tags. NodeComp lowercases them to prefix component keys, so a DLL
        /// component named Meter is looked up under key dll:meter.
        /// </summary>
        public const string COM = "COM";
        public const string DLL = "DLL";
        //=============================
        public const string METHOD = "method";

        public const string RETURN_TYPE = "returntype";
        public const string IS_ENUM = "isenum";
        public const string IS_ARRAY = "isarray";
        //=============================
        public const string PROPERTY = "property";

        public const string CAN_READ = "canread";
        public const string CAN_WRITE = "canwrite";
        //=============================
        public const string ARGUMENT = "argument";

        public const string BYREF = "byref";
        public const string IS_OPTIONAL = "isoptional";
        public const string POSITION = "position";
        //============================
        public const string ENUMERATION = "enumeration";
        public const string ITEM = "item";
        public const string VALUE = "value";
        //============================
        public const string STRUCT = "struct";
        public const string MEMBER = "member";
        //============================

        public const string DATATYPE = "datatype";
        /// <summary>
        /// Attributes of a datatype entry in the mapping XML: the declared source type, the .NET
        /// target name, and an optional target used instead when the value is passed by reference.
        /// </summary>
        public const string SOURCE = "source";
        public const string TARGET = "target";
        public const string TARGETBYREF = "targetbyref";

        //============================2.6.7
        public const string KEY = "key";
        public const string ISPTR2PTR = "isptr2ptr";
    }
}
