using System.ComponentModel;

namespace Selmetra.Calibration.Communications
{
    /// <summary>
    /// The remote interface an instrument is driven over. Callers name the same interface in more
    /// than one way, so the other names are kept as aliases with the same description.
    /// </summary>
    public enum RemoteInterface
    {
        [Description("None")] None = 0,
        [Description("IEEE-488")] _IEEE488 = 1,
        [Description("RS-232")] _Serial = 2,
        [Description("USBTMC")] _USBTMC = 3,
        [Description("VXI-11")] _VXI11 = 4,
        [Description("E3300")] E3300 = 5,
        [Description("E3600")] E3600 = 6,
        [Description("IEEE-488 over USB")] IEEE488_OverUsb = 7,
        [Description("USB")] Usb = 8,
        [Description("Virtual COM port")] VirtualComPort = 9,

        [Description("None")] NONE = None,
        [Description("IEEE-488")] GPIB = _IEEE488,
        [Description("IEEE-488")] IEEE488 = _IEEE488,
        [Description("RS-232")] Serial = _Serial,
        [Description("RS-232")] RS232 = _Serial,
        [Description("USBTMC")] USBTMC = _USBTMC,
        [Description("VXI-11")] VXI11 = _VXI11
    }
}
