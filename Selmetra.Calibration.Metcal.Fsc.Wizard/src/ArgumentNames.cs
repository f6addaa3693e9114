namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Container class providing named constants for the Argument class.
    /// </summary>
    public sealed class ArgumentNames
    {
        /// <summary>
        /// Name of the property or method argument.
        /// </summary>
        public const string NAME = "Name";
        /// <summary>
        /// given if the argument is passed by reference.
        /// </summary>
        public const string BYREF = "ByRef";
        /// <summary>
        /// The type of the argument.
        /// </summary>
        public const string DATATYPE = "DataType";
        /// <summary>
        /// The name of the data type.
        /// </summary>
        public const string DATATYPENAME = "DataTypeName";
        /// <summary>
        /// The position of the argument.
        /// </summary>
        public const string POSITION = "Position";
        /// <summary>
        /// The value of the argument.
        /// </summary>
        public const string VALUE = "Value";
        /// <summary>
        /// Set if the argument is optional.
        /// </summary>
        public const string IS_OPTIONAL = "IsOptional";
        /// <summary>
        /// Set if the argument is an enumerated type.
        /// </summary>
        public const string IS_ENUM = "IsEnum";
        /// <summary>
        /// Set if the argument is an array.
        /// </summary>
        public const string IS_ARRAY = "IsArray";
    }
}
