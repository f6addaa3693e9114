using System;

namespace Selmetra.Calibration.Metcal.Configuration.Enums
{
    /// <summary>
    /// Represents the frequency range status.
    /// </summary>
    [Flags]
    public enum FrequencyRangeStatus
    {
        /// <summary>Undefined status.</summary>
        Undefined = 0,

        /// <summary>Frequency range is OK.</summary>
        OK = 1,

        /// <summary>Lower frequency is out of range.</summary>
        LowerOutOfRange = 2,

        /// <summary>Upper frequency is out of range.</summary>
        UpperOutOfRange = 4,

        /// <summary>Invalid frequency range.</summary>
        InvalidRange = 8,

        /// <summary>Invalid units for the lower frequency.</summary>
        LowerInvalidUnits = 16,

        /// <summary>Invalid units for the upper frequency.</summary>
        UpperInvalidUnits = 32
    }
}
