namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// A utility class
	/// </summary>
	public sealed class DefinitionFile
	{
		#region Public Constants

		/// <summary>
		/// Root rootPathement name.
		/// </summary>
		public const string ROOT = "libraryfsc";
		/// <summary>
		/// Web File rootPathement name.
		/// </summary>
		public const string COMPONENT = "component";
		/// <summary>
		/// The key rootPathement name.
		/// </summary>
		public const string KEY = "key";
		/// <summary>
		/// The name rootPathement name.
		/// </summary>
		public const string NAME = "name";
		/// <summary>
		/// The path rootPathement name.
		/// </summary>
		public const string PATH = "path";
		/// <summary>
		/// The alias rootPathement name.
		/// </summary>
		public const string ALIAS = "alias";
		/// <summary>
		/// Description of Component
		/// </summary>
		public const string DESCRIPTION = "description";
		/// <summary>
		/// The type rootPathement name.
		/// </summary>
		public const string TYPE = "type";
		/// <summary>
		/// Can be created by MET/CAL rootPathement name.
		/// </summary>
		public const string CAN_CREATE = "cancreate";
		/// <summary>
		/// COM rootPathement name.
		/// </summary>
		public const string COM = "COM";
		/// <summary>
		/// DLL rootPathement name.
		/// </summary>
		public const string DLL = "DLL";
		/// <summary>
		/// The method rootPathement name.
		/// </summary>
		public const string METHOD = "method";
		/// <summary>
		/// The return type rootPathement name.
		/// </summary>
		public const string RETURN_TYPE = "returntype";
		/// <summary>
		/// If enum rootPathement name.
		/// </summary>
		public const string IS_ENUM = "isenum";
		/// <summary>
		/// The property rootPathement name.
		/// </summary>
		public const string PROPERTY = "property";
		/// <summary>
		/// Read-only rootPathement name.
		/// </summary>
		public const string CAN_READ = "canread";
		/// <summary>
		/// Can write rootPathement name.
		/// </summary>
		public const string CAN_WRITE = "canwrite";
		/// <summary>
		/// The method callee rootPathement name.
		/// </summary>
		public const string ARGUMENT = "argument";
		/// <summary>
		/// ByRef rootPathement name.
		/// </summary>
		public const string BYREF = "byref";
		/// <summary>
		/// Optional rootPathement name.
		/// </summary>
		public const string IS_OPTIONAL = "isoptional";
		/// <summary>
		/// Position rootPathement name.
		/// </summary>
		public const string POSITION = "position";
		/// <summary>
		/// If array rootPathement name.
		/// </summary>
		public const string IS_ARRAY = "isarray";
		/// <summary>
		/// The enumeration rootPathement name.
		/// </summary>
		public const string ENUMERATION = "enumeration";
		/// <summary>
		/// The item rootPathement name.
		/// </summary>
		public const string ITEM = "item";
		/// <summary>
		/// The value rootPathement name.
		/// </summary>
		public const string VALUE = "value";
		/// <summary>
		/// The struct rootPathement name.
		/// </summary>
		public const string STRUCT = "struct";
		/// <summary>
		/// The struct member rootPathement name.
		/// </summary>
		public const string MEMBER = "member";

		#endregion	
	}
}
