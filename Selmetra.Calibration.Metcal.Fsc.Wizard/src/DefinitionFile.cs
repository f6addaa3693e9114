namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// A utility class
	/// </summary>
	public sealed class DefinitionFile
	{
		#region Public Constants

		/// <summary>
		/// Root element name.
		/// </summary>
		public const string ROOT = "libraryfsc";
		/// <summary>
		/// Web File element name.
		/// </summary>
		public const string COMPONENT = "component";
		/// <summary>
		/// The key element name.
		/// </summary>
		public const string KEY = "key";
		/// <summary>
		/// The name element name.
		/// </summary>
		public const string NAME = "name";
		/// <summary>
		/// The path element name.
		/// </summary>
		public const string PATH = "path";
		/// <summary>
		/// The alias element name.
		/// </summary>
		public const string ALIAS = "alias";
		/// <summary>
		/// Description of Component
		/// </summary>
		public const string DESCRIPTION = "description";
		/// <summary>
		/// The type element name.
		/// </summary>
		public const string TYPE = "type";
		/// <summary>
		/// Can be created by MET/CAL element name.
		/// </summary>
		public const string CAN_CREATE = "cancreate";
		/// <summary>
		/// COM element name.
		/// </summary>
		public const string COM = "COM";
		/// <summary>
		/// DLL element name.
		/// </summary>
		public const string DLL = "DLL";
		/// <summary>
		/// The method element name.
		/// </summary>
		public const string METHOD = "method";
		/// <summary>
		/// The return type element name.
		/// </summary>
		public const string RETURN_TYPE = "returntype";
		/// <summary>
		/// If enum element name.
		/// </summary>
		public const string IS_ENUM = "isenum";
		/// <summary>
		/// The property element name.
		/// </summary>
		public const string PROPERTY = "property";
		/// <summary>
		/// Read-only element name.
		/// </summary>
		public const string CAN_READ = "canread";
		/// <summary>
		/// Can write element name.
		/// </summary>
		public const string CAN_WRITE = "canwrite";
		/// <summary>
		/// The method callee element name.
		/// </summary>
		public const string ARGUMENT = "argument";
		/// <summary>
		/// ByRef element name.
		/// </summary>
		public const string BYREF = "byref";
		/// <summary>
		/// Optional element name.
		/// </summary>
		public const string IS_OPTIONAL = "isoptional";
		/// <summary>
		/// Position element name.
		/// </summary>
		public const string POSITION = "position";
		/// <summary>
		/// If array element name.
		/// </summary>
		public const string IS_ARRAY = "isarray";
		/// <summary>
		/// The enumeration element name.
		/// </summary>
		public const string ENUMERATION = "enumeration";
		/// <summary>
		/// The item element name.
		/// </summary>
		public const string ITEM = "item";
		/// <summary>
		/// The value element name.
		/// </summary>
		public const string VALUE = "value";
		/// <summary>
		/// The struct element name.
		/// </summary>
		public const string STRUCT = "struct";
		/// <summary>
		/// The struct member element name.
		/// </summary>
		public const string MEMBER = "member";

		#endregion	
	}
}
