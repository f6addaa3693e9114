using System.Collections.Generic;

using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace Selmetra.Calibration.Metcal.Instruments
{
    /// <summary>
    /// Plain holder for a device list and lookup mode; either property may be null until assigned.
    /// </summary>
    class ConfiguredDevices
    {
        // List of devices
        public List<Device> Devices { get; set; }

        // The lookup mode for the frequency reference accuracy
        public string FrequencyReferenceAccuracyLookupMode { get; set; }
    }
}
