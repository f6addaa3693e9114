using Selmetra.Calibration.Metcal.Configuration.Enums;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    /// <summary>
    /// Represents a helper class for working with the power sensor.
    /// </summary>
    public class PowerSensorHelper
    {
        /// <summary>
        /// Represents the lower limit in Hz for the AgilentN5532A_504 power sensor.
        /// </summary>
        public const double AgilentN5532A_504_LowerLimitHz = 100_000;

        /// <summary>
        /// Represents the upper limit in Hz for the AgilentN5532A_504 power sensor.
        /// </summary>
        public const double AgilentN5532A_504_UppperLimitHz = 4.2e9;

        /// <summary>
        /// Represents the lower limit in Hz for the AgilentN5532A_518 power sensor.
        /// </summary>
        public const double AgilentN5532A_518_LowerLimitHz = 10_000_000;

        /// <summary>
        /// Represents the upper limit in Hz for the AgilentN5532A_518 power sensor.
        /// </summary>
        public const double AgilentN5532A_518_UppperLimitHz = 1.8e10;

        /// <summary>
        /// Represents the lower limit in Hz for the AgilentN5532A_526 power sensor.
        /// </summary>
        public const double AgilentN5532A_526_LowerLimitHz = 30_000_000;

        /// <summary>
        /// Represents the upper limit in Hz for the AgilentN5532A_526 power sensor.
        /// </summary>
        public const double AgilentN5532A_526_UppperLimitHz = 2.65e10;

        /// <summary>
        /// Represents the lower limit in Hz for the AgilentN5532A_550 power sensor.
        /// </summary>
        public const double AgilentN5532A_550_LowerLimitHz = 50_000_000;

        /// <summary>
        /// Represents the upper limit in Hz for the AgilentN5532A_550 power sensor.
        /// </summary>
        public const double AgilentN5532A_550_UppperLimitHz = 5e10;
    }
}
