    /*
     * Starts and tears down the editor process and forwards most editor operations to native
     * routines or to the RunTime class. The constructor runs the whole startup in a fixed order.
     * It sets command-line mode, configures logging with defaults, and loads configuration,
     * exiting the process if that fails. It then reapplies logging settings from the loaded
     * configuration, sets the UI language, and calls Init, which needs the help and shared
     * directories from configuration. Disposal undoes the startup settings and frees native tables
     * and GPIB resources. The remaining static members mostly pass native results straight
     * through, some adding a diagnostic log line.
     */
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;

    using Zaltevik;

    namespace Zaltevik 
    {
      public partial class McEditor : IDisposable
      {
         /// <summary>
         /// Field initializers run before the constructor body, so this singleton is already
         /// assigned when startupMcEditor reads logging and language settings from it after the
         /// configuration load.
         /// </summary>
         private Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager mcm = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance;

         /// <summary>
         /// All startup work happens inside the constructor. If loading configuration throws, the
         /// process exits with code 1, so in that case the constructor never returns.
         /// </summary>
         public McEditor()
         {
            startupMcEditor();
         }

         #region IDisposable Members

            #region Managed

               /// <summary>
               /// The managed path only delegates to the unmanaged cleanup, so Dispose(true) and
               /// Dispose(false) end up doing the same work.
               /// </summary>
               private void exuf()
               {
                  this.exue();
               }
            #endregion

                        #region Unmanaged

                           /// <summary>
                           /// Startup settings are uninitialized before the native tables are
                           /// freed. GC.KeepAlive keeps this instance reachable until both calls
                           /// have finished.
                           /// </summary>
                           private void exue()
                           {
                              UninitializeStartupSettings();
                              Free();
                              GC.KeepAlive(this);
                           }
                        #endregion

         [HandleProcessCorruptedStateExceptions]
         protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
         {
            // The argument is true when called from the public Dispose(), but either branch
            // reaches exue, so the flag does not change what gets released.
            if(A_0)
            {
               exuf();
            }
            else
            {
               exue();
            }
         }

         public void Dispose()
         {
            Dispose(true);
            // SuppressFinalize follows the explicit cleanup so the runtime does not run
            // finalization for an object that has already been released.
            System.GC.SuppressFinalize(this);
         }
         #endregion

         //
         // Starts the editor: sets up logging, loads the configuration settings,
         // initializes the language and completes the application initialization.
         //
         private void startupMcEditor()
         {
            Exception ex = null;
            cmd_setExe(1);    // 1==Editor
            // SetHasGui inverts its argument, so passing false switches command-line mode on.
            SetHasGui(false);

            // init logging and output startup messages
            Selmetra.Calibration.Metcal.Helpers.MCLogger.SetLogDirectory(Selmetra.Calibration.Metcal.MetcalPath.LogFilesPath());
            // These defaults are only in effect until the configuration is loaded; they are
            // replaced from mcm further down.
            Selmetra.Calibration.Metcal.Helpers.MCLogger.SetLogName("metcal_editor");
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Verbosity = Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Normal;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Enabled = true;

            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("************************************", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("MET/CAL Editor startup", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("MET/CAL Version: " + Selmetra.Calibration.Metcal.VersionUtilites.MetcalVersionFormattedFull,
               Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("************************************", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            
            bool haveSettings;
            try
            {
               // haveSettings is true when the configuration manager already holds at least one
               // entry, and that tells the loader whether settings are present.
               haveSettings = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.Count > 0;
               LoadMetcalConfigurationSettings(haveSettings);
            }
            catch (Exception exc)
            {
               // A failed load is fatal. The exception and the manager's MessageQueue are logged,
               // a sound plays, and a modal box shows the queue. Environment.Exit(1) then ends the
               // process, so the code after the catch only runs after a successful load.
               ex = exc;

               Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
               Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("McEditor startupMcEditor(), Error loading configuration settings." + Environment.NewLine +
                  Environment.NewLine + Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.MessageQueue, Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);

               System.Media.SystemSounds.Asterisk.Play();
               System.Windows.Forms.MessageBox.Show("Fatal error loading configuration settings. Application terminated." + Environment.NewLine +
                  Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.MessageQueue,
                  "MET/CAL Editor Startup Error",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Hand);
               Environment.Exit(1);
            }
            
            // With configuration available, the default logging settings are replaced by the
            // configured level, age limit and file size limit before the flush interval is set.
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Verbosity = mcm.LoggingLevel;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.MaximumDays = mcm.LoggingAge;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.LogFileSizeLimitBytes = mcm.LogFileSizeLimitBytes;
            SetLoggingFlushInterval();
 
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("************************************", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("MET/CAL Editor", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("MET/CAL Version: " + Selmetra.Calibration.Metcal.VersionUtilites.MetcalVersionFormattedFull,
               Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("  Verbosity: " + Selmetra.Calibration.Metcal.Helpers.MCLogger.Verbosity.ToString(), Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            // Days and Limit are read back from the logger rather than from mcm, so the banner
            // records the values the logger actually holds.
            int Days = Selmetra.Calibration.Metcal.Helpers.MCLogger.MaximumDays;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("  MaxDays: " + Days.ToString(), Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            int Limit = Selmetra.Calibration.Metcal.Helpers.MCLogger.LogFileSizeLimitBytes;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("  SizeLimit: " + Limit.ToString() + " bytes", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("************************************", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            
            // translation/localization initialization
            Zaltevik.i18n.L.Instance.InitLang(mcm.UiLanguage, mcm.ShowLanguageTags);

            // complete the start-up
            Init();
            // Keeps the instance reachable until the last startup call has returned.
            GC.KeepAlive(this);
         }

         /// <summary>
         /// The flag is inverted: SetHasGui(true) turns command-line mode off. SetModeCommandLine
         /// below passes its flag through unchanged.
         /// </summary>
         public static void SetHasGui([MarshalAs(UnmanagedType.U1)] bool on)
         {
            setModeCommandLine(!on);
         }

         /// <summary>
         /// The help path is set and comm drivers are verified first. Loading communication
         /// settings from the shared directory is then attempted. Unlike the configuration load, a
         /// failure here only logs and shows an error dialog, and fonts, buttons and captions are
         /// initialized either way.
         /// </summary>
         public static void Init()
         {
            Exception ex = null;
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("Initializing Editor application...", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Verbose);
            HHInterop.HtmlHelp_SetHelpFilePath(Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.HelpDirectory, string.Empty);
            VerifyRequiredCommDriversInstalled();
            try
            {
               Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("Loading default communication settings...", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Normal);
               Selmetra.Calibration.Communications.CommunicationManager.Instance.LoadDefaultCommSettingsConfigurationFile(Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.SharedDirectory);
               // The interfaces dialog is shown only when the "show_interfaces_dialog"
               // developer-support key is enabled.
               Selmetra.Calibration.Communications.CommunicationManager.Instance.ShowInterfacesDialog = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.IsDevSupportEnabledForKey("show_interfaces_dialog");
            }
            catch (Exception exc)
            {
               ex = exc;

               Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
               Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(ex.Message, Selmetra.Calibration.Metcal.Helpers.WindowHelper.MainWindow);
            }
            w_initFonts();
            init_buttons();
            init_captions();
         }

         public static void SetModeCommandLine([MarshalAs(UnmanagedType.U1)] bool on)
         {
            setModeCommandLine(on);
         }

         // DB I/O Methods, interfaces to the Metcal.Storage C# code
         public static int GetOrSetConfigFilesFromDB()
         {
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("GetOrSetConfigFilesFromDB", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Diagnostic);
            // The native integer result is returned unchanged; this method only adds a diagnostic
            // log entry.
            return db_getOrSetConfigFilesFromDB();
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public static bool InitInstrumentConfiguration() 
         {
            Exception exc = default(Exception);
            String workstationId = null;
            exc = null;
            // The editor's handlers below forward both events to RunTime. The += operator attaches
            // them again on every call of this method.
            Selmetra.Calibration.Communications.CommunicationManager.Instance.GpibBoardEnumerationUpdateEvent += OnGpibBoardEnumerationUpdateEvent;
            Selmetra.Calibration.Metcal.Instruments.InstrumentConfigurationManager.Instance.InstrumentUpdateEvent += OnInstrumentUpdateEvent;
            // The revert is attempted only when the first read fails, because && short-circuits.
            // If the revert succeeds, the user is told and the result of a second read is
            // returned. If both the read and the revert fail, execution falls through and the
            // method still returns true.
            if(!ConfigReadFile() && Selmetra.Calibration.Metcal.Instruments.InstrumentConfigurationManager.Instance.RevertToEmptyFile(true))
            {
               Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog("CREATED_EMPTY_INSTR_CONFIG_FILE", Selmetra.Calibration.Metcal.Helpers.WindowHelper.MainWindow);
               return ConfigReadFile();
            }
            // The config files are persisted only when the VellaVan flag is set and the instrument
            // configuration reports it was converted. The machine name is sent as the computer
            // name, the workstation id as the friendly name, and the notes are empty.
            if(UseVellaVan && Selmetra.Calibration.Metcal.Instruments.InstrumentConfigurationManager.Instance.ConfigurationConverted)
            {
               try
               {
                  workstationId = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.WorkstationId;
                  PersistConfigFiles(Environment.MachineName, workstationId, "");
               }
               catch (Exception legacyExc)
               {
                  // A persist failure is only logged. The method still returns true, and
                  // PersistConfigFiles' integer result is not checked.
                  exc = legacyExc;

                  Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(exc, true);
               }
            }
            return true;
         }
         
         [return: MarshalAs(UnmanagedType.U1)]
         public static bool ConfigReadFile()
         {
             return dev_readFile();
         }

         public static void Free()
         {
            // The native tables are freed first, then GPIB cleanup runs on the communication
            // manager.
            mc_free();
            ce_free();
            gb_FreeTable();

            Selmetra.Calibration.Communications.CommunicationManager.Instance.GpibCleanup();
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public static bool DbOn()
         {
            // db_on runs only if db_configureBackend returns nonzero. The result is true only when
            // both calls return nonzero.
            return db_configureBackend() != 0 && db_on() != 0;
         }

         public static bool UseVellaVan
         {
               [return: MarshalAs(UnmanagedType.U1)]
            get
            {
               // Nothing is cached; every read of the property queries the native flag again.
               return useVellaVan();
            }

         }
      
         public static bool UseMetConnect
         {
               [return: MarshalAs(UnmanagedType.U1)]
            get
            {
               return useMetConnect();
            }

         }

         public static bool IsMobileWorkstation
         {
               [return: MarshalAs(UnmanagedType.U1)]
            get
            {
               // mobile_db() is consulted only when UseMetConnect is true; otherwise the result is
               // false without calling it.
               return (UseMetConnect ) ? mobile_db().IsMobileWorkstation : false;
            }

         }

         public static void DbOff()
         {
            db_off();
            return ;
         }

         // experimental TUR reporting interface code
         public static unsafe Proc TurReport(Proc p)
         {
            Proc rep = null;
            System.Diagnostics.Stopwatch stopwatch = null;

            // The stopwatch covers both report generation and compilation. The elapsed time is
            // logged only when generation succeeds.
            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();


            rep = new Proc();
            // A zero from ed_rep_gen means generation failed. The freshly created Proc is disposed
            // and null is returned, so callers must check for null.
            if(ed_rep_gen(p.ptr,rep.ptr)==0)
            {
                if(rep!=null)
                rep.Dispose();
                return null;
            }

            rep.Compile(false);  

            stopwatch.Stop();
            Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("TurReport generation: "  +
            stopwatch.ElapsedMilliseconds + "msec", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Normal);

            return rep;
         }

         // To launch & run metcal runtime from within metcal editor, call tm_exec for
         // the MET/CAL Engine execution file, mcrt.exe.
         public static int LaunchMetcalRuntime()
         {
            // tm_exec's integer result goes back to the caller unchanged.
            return tm_exec("mcrt.exe");
         }

         // Interfaces for downloading the PXE into the instrument library
         // without actually persisting to the database
         public static void LibSetDefinition(Selmetra.Calibration.Metcal.Pxe pxe)
         {
            // The definition goes into the instrument library only; nothing is written to the
            // database here.
            lib_pxe_definition(pxe);
         }
         public static void LibClearDefinition()
         {
            lib_clear_definition();
         }

         // Interface to launching Runtime of MC Editor:
         public static bool ModeExecuting
         {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
               // The getter and setter forward to the native executing flag, which DestroyDraw
               // also checks.
               return isExecuting();
            }
            
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
               setModeExecuting(value);
            }

         }

         public static DateTime ConfigFileTimestamp() 
         {
            String path = null;
            path = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.InstrumentConfigurationFile;

            // File.GetLastWriteTime returns local time. For a missing file it returns a fixed
            // sentinel time instead of throwing.
            return File.GetLastWriteTime(path);
         }

         public static void SetCommandRunner(Selmetra.Calibration.Metcal.CommandRunner runner)
         {
            GUI.SetCommandRunner(runner);
         }

         public static void DestroyDraw()
         {
            // d_destroy is called only while the executing flag is set; otherwise this method does
            // nothing.
            if(isExecuting())
            {
               d_destroy();
            }
         }

         public static bool DemoMode
         {
               [return: MarshalAs(UnmanagedType.U1)]
            get
            {
               // Every read calls set_mode before demo_mode, and any nonzero result from demo_mode
               // maps to true.
               set_mode();
               bool b_ret = demo_mode() != 0;
               return b_ret;
            }

         }

         public static int PersistConfigFiles(string computerName,string friendlyName,string notes)
         {
             Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("PersistConfigFiles", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Diagnostic);
             // Logs at Diagnostic level, then returns the native integer result unchanged.
             return db_persistConfigFiles(computerName,friendlyName,notes);
         }

         public static int RetrieveConfigFiles(string computerName,string friendlyName,[MarshalAs(UnmanagedType.U1)] bool imitating)
         {
             Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("RetrieveConfigFiles", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Diagnostic);
             // The imitating flag is marshaled as a single byte, like the other boolean parameters
             // in this class.
             return db_retrieveConfigFiles(computerName,friendlyName,imitating);
         }

         public static DateTime GetLicenseExpirationDate()
         {
            return  mcs().GetLicenseExpirationDate();
         }

         public static void OnInstrumentUpdateEvent(object sender, EventArgs e)
         {
            // Both event handlers subscribed in InitInstrumentConfiguration delegate to RunTime,
            // so the editor and the runtime handle these events the same way.
            RunTime.OnInstrumentUpdateEvent(sender, e);
         }

         public static void OnGpibBoardEnumerationUpdateEvent(object sender, EventArgs e)
         {
            RunTime.OnGpibBoardEnumerationUpdateEvent(sender, e);
         }

         public static void VerifyRequiredCommDriversInstalled()
         {
            // Init calls this before loading communication settings, and the check itself is done
            // by RunTime.
            RunTime.VerifyRequiredCommDriversInstalled();
         }

         public static void SetLoggingFlushInterval()
         {
            // startupMcEditor calls this after the configured logging values have been applied.
            RunTime.SetLoggingFlushInterval();
         }

         public static void CreateLogFileArchiveForSupport()
         {
            RunTime.CreateLogFileArchiveForSupport();
         }

      }
    }
