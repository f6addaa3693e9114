/*
 * Serial handshake choices, each with a Description text equal to its member name; CommEnumHelper
 * maps them to single letters and to System.IO.Ports.Handshake.
 */
using System.ComponentModel;

namespace Selmetra.Calibration.Communications
{
    public enum HandshakeOptions
    {
        [Description("None")]
        None,
        [Description("DtrDsr")]
        DtrDsr,
        [Description("RtsCts")]
        RtsCts,
        [Description("XOnXOff")]
        XOnXOff,
        [Description("RtsOnOff")]
        RtsOnOff
    }
}
