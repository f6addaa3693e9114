namespace Selmetra.Calibration.Metcal.Instruments.Enums
{
    /// <summary>
    /// Units of a recalibration interval, named as the asset dialog and the storage write them.
    /// </summary>
    public enum IntervalUOM
    {
        None,
        Days,
        Weeks,
        Months,
        Uses
    }
}
