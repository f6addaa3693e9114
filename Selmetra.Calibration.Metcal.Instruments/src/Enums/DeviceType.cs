namespace Selmetra.Calibration.Metcal.Instruments.Enums
{
    /// <summary>How a configured device is worked: remotely through its interface, or by hand.</summary>
    public enum DeviceType
    {
        Remote = 0,
        Manual = 1
    }
}
