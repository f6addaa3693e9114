using System;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace MetCalInstrumentLibrary.Helpers
{
    /// <summary>Takes an asset's recall interval (as the asset information control reports it) into a device's interval.</summary>
    public static class IntervalExtensions
    {
        public static void ConvertFromAssetIntervalInfo(this Interval interval, AssetIntervalInfo info)
        {
            if (int.TryParse(info?.Interval, out int value))
            {
                interval.Value = value;
            }
            if (Enum.TryParse(info?.IntervalUnits, true, out IntervalUOM unit))
            {
                interval.Unit = unit;
            }
        }
    }
}
