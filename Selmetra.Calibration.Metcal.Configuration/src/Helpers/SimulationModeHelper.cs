/*
 * Pairs the numeric codes for the demo and real simulation modes with their lowercase text names.
 */
using Selmetra.Calibration.Metcal.Configuration.Enums;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    public class SimulationModeHelper
    {
        public const short SIMULATION_MODE_DEMO = 0;
        public const short SIMULATION_MODE_REAL = 1;
        public const string SIMULATION_MODE_DEMO_STR = "demo";
        public const string SIMULATION_MODE_REAL_STR = "real";
    }
}
