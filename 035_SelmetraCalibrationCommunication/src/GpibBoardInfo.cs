namespace Selmetra.Calibration.Communications
{
    using Selmetra.Calibration.Communications;
    using Selmetra;
    using NationalInstruments.NI4882;
    using Metcal.i18n;
    using Selmetra.Calibration.Communications.Helpers;
    using Logger4Net;
    using Selmetra.Calibration.Communications.Interfaces;
    using Selmetra.Communications.Interfaces;
    using Selmetra.Calibration.Metcal.Communications.Definitions;

    /// <summary>
    /// Pairs a GPIB board with a flag recording whether it has been set up yet.
    /// </summary>
    internal class GpibBoardInfo
    {
        public Board Board { get; set; }
        public bool Configured { get; set; }
    }
}
