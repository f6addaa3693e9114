using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>The runtime's side of the configuration: reloading metcal.ini and the instrument simulation switch.</summary>
    public static class MetCalOptionsMC
    {
        /// <summary>
        /// Reads metcal.ini again (it may have come from the database at logon) and then the
        /// instrument configuration it names. False when either cannot be loaded; the runtime then
        /// offers only its configuration tab.
        /// </summary>
        public static bool ReloadMetcalConfiguration(bool showErrors)
        {
            var mcm = MetcalConfigurationManager.Instance;
            bool loaded = mcm.ReloadSettings();
            if (!loaded)
            {
                MCLogger.Log("ReloadMetcalConfiguration: " + mcm.MessageQueue, LogVerbosity.Brief);
                return false;
            }
            return InstrumentConfigurationManager.Instance.LoadConfiguration(mcm.InstrumentConfigurationFile);
        }

        /// <summary>Switches instrument simulation: 0 simulates the instruments, any other value uses the real ones.</summary>
        public static void SetSimulationMode(short mode)
        {
            CommunicationManager.Instance.SimulationMode = mode == 0;
        }
    }
}
