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
		GpibMccKeithley = 5
	}
}
