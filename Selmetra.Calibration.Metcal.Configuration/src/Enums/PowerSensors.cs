using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Configuration.Enums
{
    /// <summary>
    /// Power sensors used as primary standards whose frequency range is set in metcal.ini; the
    /// description is the setting's key. The PS_ names are the short names some parts use.
    /// </summary>
    public enum PowerSensors
    {
        [Description("N5532A-504")] AgilentN5532A_504,
        [Description("N5532A-518")] AgilentN5532A_518,
        [Description("N5532A-526")] AgilentN5532A_526,
        [Description("N5532A-550")] AgilentN5532A_550,

        [Description("N5532A-504")] PS_504 = AgilentN5532A_504,
        [Description("N5532A-518")] PS_518 = AgilentN5532A_518,
        [Description("N5532A-526")] PS_526 = AgilentN5532A_526,
        [Description("N5532A-550")] PS_550 = AgilentN5532A_550
    }
}
