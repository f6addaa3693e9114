using Selmetra.Calibration.Metcal.Fsc.Wizard.Properties;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	/// <summary>
	/// A utility class
	/// </summary>
	public class DataTypeMapFile
	{
		#region Public Constants

		/// <summary>
		/// Root element name.
		/// </summary>
		public const string ROOT = "datatypemap";
		/// <summary>
		/// Web File element name.
		/// </summary>
		public const string DATATYPE = "datatype";
		/// <summary>
		/// The key element name.
		/// </summary>
		public const string KEY = "key";
		/// <summary>
		/// The source element name.
		/// </summary>
		public const string SOURCE = "source";
		/// <summary>
		/// The target element name.
		/// </summary>
		public const string TARGET = "target";
        /// <summary>
        /// The by-reference target element name.
        /// </summary>
        public const string TARGETBYREF = "targetbyref";
        /// <summary>
		/// Include a const variation of the source element name.
		/// </summary>
		public const string INCLUDECONST = "includeconst";
        /// <summary>
        /// The by-reference element name.
        /// </summary>
        public const string BYREF = "byref";

		#endregion

		#region Public Properties

		/// <summary>
		/// The ExcludePointerDataTypes string constant from the application settings.
		/// </summary>
		public static string ExcludePointerDataTypes
		{
			// Lower-cased so comparisons against lower-cased type names need no further case
			// handling.
			get
			{
				return Settings.Default.ExcludePointerDataTypes.ToLower();
			}
		}

		#endregion
	}
}
