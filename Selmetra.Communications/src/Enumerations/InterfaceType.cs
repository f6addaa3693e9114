namespace Selmetra.Communications.Enumerations
{
	/// <summary>
	/// Numeric values are set explicitly so that stored values keep their meaning.
	/// </summary>
	public enum InterfaceType
	{
		Manual = 0,
		GPIB = 1,
		Serial = 2,
		VISA = 3,
		GpibADLink = 4,
		GpibMccKeithley = 5,
		TCPIP = 6,
		UserConfigured = 7,
		/// <summary>
		/// No interface at all (for example a device with no default settings), unlike Manual.
		/// </summary>
		None = -1,

		// Other names callers use for the same kinds.
		NONE = None,
		Undefined = None,
		Gpib = GPIB,
		Ieee488 = GPIB,
		Rs232 = Serial,
		RS232 = Serial,
		Visa = VISA,
		Usbtmc = VISA
	}
}
