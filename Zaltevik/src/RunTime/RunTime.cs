using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Constants;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Exceptions;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;

namespace Zaltevik
{
    /// <summary>
    /// The runtime engine behind MetcalClassic (mcr32lib) and the editor's McEditor: the database
    /// session (logon, users, licences, workstation configuration files), the selected asset and
    /// procedure, and the run of a procedure. It publishes its GUI events through the
    /// CommandRunner it is given (also kept by GUI).
    /// This file: construction, the database session and the workstation configuration.
    /// </summary>
    public partial class RunTime : IDisposable
    {
        #region Return codes of the engine calls

        public const int Success = 0;
        /// <summary>Persist/RetrieveConfigFiles: the workstation's configuration was stored / read (the editor and the options' workstation page test for 1).</summary>
        public const int Stored = 1;
        /// <summary>Select... calls: something was selected. Start: the procedure ran to its end.</summary>
        public const int Selected = 1;
        public const int ScriptFinished = 1;
        public const int ScriptAborted = 2;
        public const int ScriptInvalid = 3;
        public const int BadFileFormat = 4;
        public const int DatabaseFailure = 5;
        public const int Failure = -1;

        /// <summary>GetOrSetConfigFilesFromDB: the workstation had no files in the database and sent its own.</summary>
        public const int FirstTimeUse = 0;
        /// <summary>GetOrSetConfigFilesFromDB: the workstation's files were read from the database.</summary>
        public const int ConfigOkay = 2;

        #endregion

        private static MetcalConfigurationManager Mcm => MetcalConfigurationManager.Instance;

        private readonly CommandRunner _runner;
        private IntPtr _activeWindow = IntPtr.Zero;
        private static bool? _demoMode;

        /// <summary>
        /// Starts the engine. metcal.ini must exist (MetcalINIException otherwise), because every
        /// setting the engine reads comes from it.
        /// </summary>
        public RunTime(CommandRunner runner)
        {
            MCLogger.Log("RunTime()");
            if (!File.Exists(MetcalPath.MetcalIni))
            {
                throw new MetcalINIException("metcal.ini not found: " + MetcalPath.MetcalIni);
            }
            _runner = runner;
            GUI.SetCommandRunner(runner);
            // The prompts' beeps follow metcal.ini's beep groups.
            Beeper.Instance.Settings = Mcm.RuntimePromptBeepGroups;
        }

        #region Back end and session (static, shared with the editor)

        /// <summary>The MetConnect back end is used when metcal.ini names its server.</summary>
        public static bool UseMetConnect => !string.IsNullOrWhiteSpace(Mcm.MetConnectServerUrl);

        /// <summary>Otherwise the database is VellaVan at metcal.ini's VellaVan server.</summary>
        public static bool UseVellaVan => !UseMetConnect;

        /// <summary>The storage of the session, or null while there is none.</summary>
        private static IMetcalStorage Storage => McRegistry.MetcalStorage;

        /// <summary>The user, group and licence side of the storage (MetConnect only).</summary>
        private static ISecurityStorage Security => McRegistry.MetcalStorage as ISecurityStorage;

        /// <summary>
        /// The back ends are assemblies of their own that the program ships beside the engine;
        /// the engine loads the configured one by name, as it does not build against them.
        /// </summary>
        public const string MetConnectStorageType = "MetConnect.Storage.ConMetcalStorage, MetConnect.Storage";
        public const string VellaVanStorageType = "Vellavan.Storage.MtsMetcalStorage, Vellavan.Storage";

        /// <summary>Creates a back end: (server url, browser language, chunk size, editor or runtime).</summary>
        private static IMetcalStorage CreateStorage(string typeName, string url, string browserLanguage)
        {
            Type type = Type.GetType(typeName, true);
            return (IMetcalStorage)Activator.CreateInstance(type, url, browserLanguage, 100, CommonTools.IsEditor());
        }

        /// <summary>
        /// Calls a member that only some back ends have (by name, the overload the arguments fit); null when the
        /// back end lacks it.
        /// </summary>
        internal static object InvokeBackEnd(string method, params object[] args)
        {
            var storage = Storage;
            var info = storage?.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(fits => fits));
            return info?.Invoke(storage, args);
        }

        /// <summary>
        /// Creates the storage of the configured back end and registers it in McRegistry (once);
        /// false when it cannot be created.
        /// </summary>
        public static bool DbOn()
        {
            if (Storage != null)
            {
                return true;
            }
            try
            {
                IMetcalStorage storage = UseMetConnect
                    ? CreateStorage(MetConnectStorageType, Mcm.MetConnectServerUrl, "en-US")
                    : CreateStorage(VellaVanStorageType, Mcm.VellaVanServerUrl, "en");
                McRegistry.MetcalStorage = storage;
                McRegistry.PromptStorage = storage as IPromptStorage;
                McRegistry.ExportStorage = storage as IExportStorage;
                return true;
            }
            catch (Exception ex)
            {
                MCLogger.Log("RunTime.DbOn() Exception", LogVerbosity.Brief);
                MCLogger.Log(ex, true);
                return false;
            }
        }

        /// <summary>Signs out, gives the licence back and drops the session's storage.</summary>
        public static void DbDisconnect()
        {
            var storage = Storage;
            if (storage == null)
            {
                return;
            }
            try
            {
                Security?.ReleaseLicense();
                storage.SignOut();
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
            }
            finally
            {
                McRegistry.MetcalStorage = null;
                McRegistry.PromptStorage = null;
                McRegistry.ExportStorage = null;
                CommonTools.SetIsMetConnectAdminAccount(false);
                storage.Dispose();
            }
        }

        /// <summary>
        /// Signs in to the database's service and logs on with the credentials of the command line
        /// ("/@LA&lt;user&gt;:&lt;encrypted password&gt;"). The storage allocates a licence for this
        /// workstation as part of the logon and refuses it when none can be had.
        /// </summary>
        public bool DbOn(string commandLineArgs)
        {
            MCLogger.Log("RunTime.DbOn()");
            if (!DbOn())
            {
                return false;
            }
            var storage = Storage;
            // Sign-in first: it checks the service and, for VellaVan, is the logon itself, with the
            // credentials the command line hands over ("auth=<credentials>"; the storage strips the prefix).
            var auth = Regex.Match(commandLineArgs ?? string.Empty, @"auth=\S+");
            if (!storage.SignIn(auth.Success ? auth.Value : null, null))
            {
                MCLogger.Log("RunTime.DbOn() sign-in failed", LogVerbosity.Brief);
                DbDisconnect();
                return false;
            }

            var match = Regex.Match(commandLineArgs ?? string.Empty, @"/@LA(?<user>[^:\s]+):(?<password>\S+)");
            string user = match.Success ? match.Groups["user"].Value : string.Empty;
            string password = match.Success ? match.Groups["password"].Value : string.Empty;

            if (!storage.Connect(user, password, Environment.MachineName, CommonTools.IsEditor(), _activeWindow, out string errorMsg))
            {
                MCLogger.Log("RunTime.DbOn() logon failed: " + errorMsg, LogVerbosity.Brief);
                DbDisconnect();
                return false;
            }

            CommonTools.SetIsMetConnectAdminAccount(Guid.TryParse(storage.UserId, out Guid userId) && MetConnectAdminPermissions.IsCoreAdminUser(userId));
            _runner?.TriggerEvent(new EventStatusBarInfo(StatusBarItemType.User, storage.UserFullName));
            return true;
        }

        /// <summary>Logs off the database.</summary>
        public void DbOff()
        {
            MCLogger.Log("RunTime.DbOff()");
            DbDisconnect();
        }

        /// <summary>The name the signed-in user logged on with (the Windows user without a database).</summary>
        public string GetCurrentUserName()
        {
            return Storage != null ? Storage.UserName : Environment.UserName;
        }

        /// <summary>Demo (simulation) mode: procedures run without instruments. Starts from metcal.ini's SimulationMode.</summary>
        public static bool DemoMode
        {
            get
            {
                if (_demoMode == null)
                {
                    _demoMode = string.Equals(Mcm.SimulationMode, "demo", StringComparison.OrdinalIgnoreCase);
                }
                return _demoMode.Value;
            }
        }

        /// <summary>Switches demo mode to its other state.</summary>
        public static void ToggleDemoMode()
        {
            _demoMode = !DemoMode;
            MCLogger.Log("RunTime.ToggleDemoMode(): " + _demoMode, LogVerbosity.Detail);
        }

        public bool SimulationMode => DemoMode;

        #endregion

        #region Workstation configuration files in the database

        /// <summary>The configuration files each workstation keeps in the database, by key.</summary>
        public static IDictionary<string, ConfigFileItem> GetWorkstationConfigfilesList()
        {
            return Storage?.GetWorkstationConfigFileList() ?? new Dictionary<string, ConfigFileItem>();
        }

        /// <summary>Sends this workstation's metcal.ini to the database; Stored (1) when stored, negative otherwise.</summary>
        public static int PersistConfigFiles(string computerName, string friendlyName, string notes)
        {
            MCLogger.Log("RunTime.PersistConfigFiles()");
            var storage = Storage;
            return storage != null && storage.UploadConfigFile(MetcalPath.MetcalIni, computerName, friendlyName, notes) ? Stored : Failure;
        }

        /// <summary>
        /// Reads the metcal.ini a workstation keeps in the database into this workstation's and
        /// loads it; Stored (1) when done, negative otherwise. When imitating another workstation its file
        /// is used as it is.
        /// </summary>
        public static int RetrieveConfigFiles(string computerName, string friendlyName, bool imitating)
        {
            MCLogger.Log("RunTime.RetrieveConfigFiles()");
            try
            {
                string dest = MetcalPath.MetcalIni;
                // MetConnect's download also takes "notes only" (false: the files themselves).
                object result = UseMetConnect
                    ? InvokeBackEnd("DownloadConfigFile", dest, computerName, friendlyName, false)
                    : InvokeBackEnd("DownloadConfigFile", dest, computerName, friendlyName);
                if (result == null || !File.Exists(dest))
                {
                    return Failure;
                }
                return Mcm.LoadSettings(dest, false) ? Stored : Failure;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                return Failure;
            }
        }

        /// <summary>Removes a workstation's configuration files from the database; 0 when done.</summary>
        public static int DeleteConfigurationFiles(string computerName, string workstationName)
        {
            var storage = Storage;
            return storage != null && storage.DeleteConfigFiles(computerName, workstationName) ? Success : Failure;
        }

        /// <summary>
        /// At logon: reads this workstation's configuration from the database (ConfigOkay), or
        /// stores it there when the database has none yet (FirstTimeUse); negative on failure.
        /// </summary>
        public static int GetOrSetConfigFilesFromDB()
        {
            MCLogger.Log("RunTime.GetOrSetConfigFilesFromDB()");
            string computer = Environment.MachineName;
            bool known = GetWorkstationConfigfilesList().Values.Any(c => string.Equals(c.ComputerName, computer, StringComparison.OrdinalIgnoreCase));
            if (known)
            {
                return RetrieveConfigFiles(computer, Mcm.WorkstationId, false) == Stored ? ConfigOkay : Failure;
            }
            return PersistConfigFiles(computer, Mcm.WorkstationId, CommonTools.WorkstationNotes) == Stored ? FirstTimeUse : Failure;
        }

        #endregion

        #region Instruments and logging

        /// <summary>Loads the instrument configuration file that metcal.ini names.</summary>
        public static bool InitInstrumentConfiguration()
        {
            try
            {
                return InstrumentConfigurationManager.Instance.LoadConfiguration(Mcm.InstrumentConfigurationFile);
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                return false;
            }
        }

        public static void OnInstrumentUpdateEvent(object sender, EventArgs e)
        {
            MCLogger.Log("RunTime: instrument configuration changed", LogVerbosity.Detail);
        }

        public static void OnGpibBoardEnumerationUpdateEvent(object sender, EventArgs e)
        {
            MCLogger.Log("RunTime: GPIB boards enumerated", LogVerbosity.Detail);
        }

        /// <summary>The interface drivers are the communication library's (stubs/NationalInstruments.*): nothing to install.</summary>
        public static void VerifyRequiredCommDriversInstalled()
        {
            MCLogger.Log("RunTime.VerifyRequiredCommDriversInstalled()", LogVerbosity.Detail);
        }

        /// <summary>Seconds between two writes of the log to its file.</summary>
        public const int LogFlushIntervalSeconds = 5;

        /// <summary>Sets how often the log is written out.</summary>
        public static void SetLoggingFlushInterval()
        {
            MCLogger.FlushInterval = LogFlushIntervalSeconds;
        }

        /// <summary>Zips the log files into the downloads folder for support.</summary>
        public static void CreateLogFileArchiveForSupport()
        {
            if (!ArchiveHelper.ArchiveLogFiles(MetcalPath.GetDownloadsPath(), null, "*.log", 50 * 1024 * 1024, out string message))
            {
                MCLogger.Log("CreateLogFileArchiveForSupport: " + message, LogVerbosity.Brief);
            }
        }

        #endregion

        public void setActiveWindowHandle(IntPtr hwnd)
        {
            _activeWindow = hwnd;
        }

        /// <summary>Ends a run still going and forgets the selection.</summary>
        public void CleanUp()
        {
            MCLogger.Log("RunTime.CleanUp()");
            Terminate();
            _selectedAsset = null;
            _procedure = string.Empty;
        }

        public void Dispose()
        {
            CleanUp();
        }
    }
}
