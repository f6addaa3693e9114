/*
 * Pairs an NI-488.2 Board with a Configured flag; both are plain settable properties with no
 * logic.
 */
namespace Selmetra.Calibration.Communications
{
    using Selmetra.Calibration.Communications;
    using Selmetra;
    using NationalInstruments.NI4882;
    using Selmetra.Calibration.Communications.Helpers;
    using Selmetra.Communications.Interfaces;

    internal class GpibBoardInfo
    {
        public Board Board { get; set; }
        public bool Configured { get; set; }
    }
}
