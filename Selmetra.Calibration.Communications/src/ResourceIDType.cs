using System;

namespace Selmetra.Calibration.Communications
{
    /// <summary>
    /// Kinds of VISA resource ids, combinable as flags.
    /// </summary>
    [Flags]
    public enum ResourceIDType
    {
        None = 0,
        Gpib = 1,
        Usbtmc = 2,
        Serial = 4,
        Tcpip = 8,
        All = Gpib | Usbtmc | Serial | Tcpip
    }
}
