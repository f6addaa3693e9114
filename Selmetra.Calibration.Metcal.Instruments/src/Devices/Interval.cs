using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Devices
{
    /// <summary>
    /// A recalibration interval: a count of units, for example 12 Months.
    /// </summary>
    public class Interval
    {
        public int Value { get; set; }
        public IntervalUOM Unit { get; set; }

        public override string ToString() => $"{Value} {Unit}";
    }
}
