using System;

namespace Selmetra.Calibration.Metcal.Instruments.Enums
{
    /// <summary>
    /// Options of the Agilent PSA/ESA spectrum analyzers: the Psa* members are bits stored in the
    /// device's AttributeFlags (frequency range model and fitted options); the Agilent_E44xxB
    /// members name the ESA models, stored by name in the instrument options.
    /// </summary>
    [Flags]
    public enum DeviceOptions
    {
        None = 0,
        Psa26G = 1 << 0,
        Psa6G = 1 << 1,
        Psa14G = 1 << 2,
        Psa44G = 1 << 3,
        Psa43G = 1 << 4,
        Psa50G = 1 << 5,
        Psa107 = 1 << 6,
        Psa110 = 1 << 7,
        Psa123 = 1 << 8,
        Psa226 = 1 << 9,
        Psa233 = 1 << 10,
        Psa1ds = 1 << 11,

        Agilent_E4401B = 1 << 12,
        Agilent_E4402B = 1 << 13,
        Agilent_E4403B = 1 << 14,
        Agilent_E4404B = 1 << 15,
        Agilent_E4405B = 1 << 16,
        Agilent_E4407B = 1 << 17,
        Agilent_E4408B = 1 << 18,
        Agilent_E4411B = 1 << 19
    }
}
