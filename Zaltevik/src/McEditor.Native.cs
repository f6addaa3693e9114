// Plain stand-in for the engine's native half (the procedure engine is not part of the build): see README.
using System;
using System.Diagnostics;
using System.IO;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Instruments;

namespace Zaltevik
{
    /// <summary>
    /// The native half of the editor bridge: the engine functions McEditor calls. Settings, the
    /// instrument configuration and the database go to the managed parts that hold them (the
    /// database through RunTime); the engine's own display and its tables have no state here.
    /// </summary>
    public partial class McEditor
    {
        private static int exeKind;
        private static bool modeCommandLine;
        private static bool modeExecuting;
        private static Pxe libraryDefinition;

        internal static int ExeKind => exeKind;

        internal static bool IsModeCommandLine => modeCommandLine;

        internal static Pxe LibraryDefinition => libraryDefinition;

        private static void cmd_setExe(int exe) => exeKind = exe;

        private static void setModeCommandLine(bool on) => modeCommandLine = on;

        private static bool isExecuting() => modeExecuting;

        private static void setModeExecuting(bool on) => modeExecuting = on;

        /// <summary>
        /// Loads metcal.ini unless settings are already held; a failed load throws, which stops
        /// the start-up.
        /// </summary>
        private void LoadMetcalConfigurationSettings(bool haveSettings)
        {
            if (!haveSettings && !MetcalConfigurationManager.Instance.LoadSettings(MetcalPath.MetcalIni))
            {
                throw new ApplicationException("Unable to load " + MetcalPath.MetcalIni);
            }
        }

        private void UninitializeStartupSettings() => modeCommandLine = false;

        private static void w_initFonts() { }

        private static void init_buttons() { }

        private static void init_captions() { }

        private static void mc_free() { }

        private static void ce_free() { }

        private static void gb_FreeTable() { }

        private static void d_destroy() { }

        private static void set_mode() { }

        private static bool dev_readFile()
        {
            return InstrumentConfigurationManager.Instance.LoadConfiguration(MetcalConfigurationManager.Instance.InstrumentConfigurationFile);
        }

        /// <summary>
        /// The T.U.R. report generator of the engine is not part of this build: no report is made.
        /// </summary>
        private static int ed_rep_gen(IntPtr proc, IntPtr report) => 0;

        /// <summary>
        /// Starts a program of the installation folder; 0 when it started, -1 when not.
        /// </summary>
        private static int tm_exec(string program)
        {
            try
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program));
                return 0;
            }
            catch (Exception ex)
            {
                Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
                return -1;
            }
        }

        private static void lib_pxe_definition(Pxe pxe) => libraryDefinition = pxe;

        private static void lib_clear_definition() => libraryDefinition = null;

        private static int demo_mode() => RunTime.DemoMode ? 1 : 0;

        private static bool useVellaVan() => RunTime.UseVellaVan;

        private static bool useMetConnect() => RunTime.UseMetConnect;

        private static Metcal.Storage.IMobileStorage mobile_db() => RunTime.MobileStorage;

        private static int db_configureBackend() => 1;

        private static int db_on() => RunTime.DbOn() ? 1 : 0;

        private static void db_off() => RunTime.DbDisconnect();

        private static int db_getOrSetConfigFilesFromDB() => RunTime.GetOrSetConfigFilesFromDB();

        private static int db_persistConfigFiles(string computerName, string friendlyName, string notes) =>
            RunTime.PersistConfigFiles(computerName, friendlyName, notes);

        private static int db_retrieveConfigFiles(string computerName, string friendlyName, bool imitating) =>
            RunTime.RetrieveConfigFiles(computerName, friendlyName, imitating);

        private static LicenseSource mcs() => new LicenseSource();

        private class LicenseSource
        {
            internal DateTime GetLicenseExpirationDate() => RunTime.GetLicenseExpirationDate();
        }
    }
}
