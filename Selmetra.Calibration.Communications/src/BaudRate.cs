/*
 * Serial baud rates whose integer values equal the rates themselves, so casting a member to int
 * gives the rate; each name has a leading underscore because C# identifiers cannot start with a
 * digit.
 */
namespace Selmetra.Calibration.Communications
{
	public enum BaudRate
	{
		_50      = 50,
		_75      = 75,
		_110     = 110,
		_134     = 134,
		_150     = 150,
		_200     = 200,
		_300     = 300,
		_600     = 600,
		_1200    = 1200,
		_1800    = 1800,
		_2000    = 2000,
		_2400    = 2400,
		_3600    = 3600,
		_4800    = 4800,
		_7200    = 7200,
		_9600    = 9600,
		_19200   = 19200,
		_28800   = 28800,
		_38400   = 38400,
		_56000   = 56000,
		_57600   = 57600,
		_115200  = 115200,
		_128000  = 128000,
		_230400  = 230400,
		_256000  = 256000,
	}
}
