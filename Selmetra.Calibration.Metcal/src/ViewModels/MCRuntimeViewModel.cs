/*
 * Hosts the main window's view model: it starts the runtime, logs the user on and decides which
 * tab to show first, then keeps tab visibility and access flags in step with permissions and run
 * state. The constructor runs the startup chain in a fixed order: it wires a CommandRunner to this
 * instance, creates the runtime on that runner, and logs on from the cleaned command line. It then
 * loads the configuration, creates the child view models and applies any procedure, asset or PXE
 * given on the command line. Later events arriving through the runner only re-raise property
 * notifications or move the selected tab. Static flags record whether the host must shut down
 * after construction.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Exceptions;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using static Selmetra.Calibration.Metcal.McRegistry;
using MetCalOptions.ViewModels;
using MetConnect.Export.Views;
using MetConnect.Storage;
using Zaltevik;
using Metcal.i18n;
using Metcal.Storage;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    [Export(typeof(MCRuntimeViewModel))]
    public class MCRuntimeViewModel : PropertyChangedBase
        , IHandle<EventTabChange>
        , IHandle<EventUpdateRunState>
        , IHandle<EventLogInAsNewUser>
        , IHandle<EventEditResults>
    {
        /// <summary>
        /// Passed to every child view model and dialog set up here, so they all share the same
        /// window manager.
        /// </summary>
        IWindowManager _windowManager;
        IEventAggregator _events;
        MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;
        /// <summary>
        /// Shared event channel for the child view models; this instance subscribes to it for the
        /// four events it handles.
        /// </summary>
        CommandRunner _runner;
        /// <summary>
        /// Static, so the value outlives this instance and MustShutdown can read it after a
        /// constructor that returned early or threw.
        /// </summary>
        static bool _shutdown = false;
        /// <summary>
        /// Set when the configuration reload fails; it hides the Setup and Run tabs and makes the
        /// constructor stop before any command-line handling.
        /// </summary>
        static bool _showConfigTabOnly = false;
        /// <summary>
        /// Set only in the catch around runtime creation, just before the exception is rethrown.
        /// </summary>
        static bool _metcalIniExceptionThrown = false;
        private MetCalConfigurationLib.MetCalConfiguration _metcalConfig;
        private IUserInfoLogger _usageLogger;
        private bool _showSimulationImage;

        // Defines the visible tabs.  Must align with the mcrt.mainwindow.xaml tab order
        private enum Tabs
        {
            /// <summary>
            /// SelectedTabIndex holds these values cast to int, so Setup is 0, Run 1, Results 2,
            /// Configure 3 and None 4.
            /// </summary>
            Setup, Run, Results, Configure, None
        };

        #region Constructor

        [ImportingConstructor]
        public MCRuntimeViewModel(IWindowManager windowManager, IEventAggregator events)
        {
            MCLogger.Log("MCRuntimeViewModel");

            // Any change to the configuration manager's dirty flag re-evaluates the three tab
            // access properties that check IsUiDirty.
            _mcm.IsUiDirtyChanged += (s, e) =>
            {
                this.NotifyOfPropertyChange(() => CanAccessRunTab);
                this.NotifyOfPropertyChange(() => CanAccessSetupTab);
                this.NotifyOfPropertyChange(() => CanAccessResultsTab);
            };
            MCLogger.Log("Starting UserInteractionLogger...", LogVerbosity.Debug);
            _usageLogger = new UserInteractionLogger();
            _usageLogger.Start();

            _windowManager = windowManager;
            _events = events;

            MCLogger.Log("Getting MetCalConfiguration instance...", LogVerbosity.Debug);
            _metcalConfig = MetCalConfigurationLib.MetCalConfiguration.GetInstance();

            MCLogger.Log("Setting up CommandRunner...", LogVerbosity.Debug);
            // The runner must exist before MetcalClassic is built because that constructor already
            // raises status bar events through it.
            _runner = new CommandRunner(events);
            _runner.Subscribe<EventTabChange>(this);
            _runner.Subscribe<EventUpdateRunState>(this);
            _runner.Subscribe<EventLogInAsNewUser>(this);
            _runner.Subscribe<EventEditResults>(this);

            try
            {
                // NOTE: call to construct(_runner) triggers events for the status bar - hence we needed to instantiate it above.
                MCLogger.Log("Creating MetcalClassic instance...", LogVerbosity.Debug);
                // A MetcalINIException here is logged, both static flags are set and the exception
                // is rethrown, so the instance is never finished.
                App.RunTime = new MetcalClassic(_runner, _windowManager);
            }
            catch (MetcalINIException)
            {
                MCLogger.Log("MCRuntimeViewModel - MetcalINIException occurred", LogVerbosity.Warning);
                _shutdown = true;
                _metcalIniExceptionThrown = true;
                throw;
            }

            MCLogger.Log("Performing logon...", LogVerbosity.Debug);
            // A failed logon only sets _shutdown; no configuration is loaded and no child view
            // models are created, so the tab properties that read them must not be used
            // afterwards.
            if (!App.RunTime.LogOn(getCommandLineArgs()))
            {
                MCLogger.Log("Logon failed - shutting down...", LogVerbosity.Debug);
                _shutdown = true;
            }
            else
            {
                // Download configuration files from database, unless keeping local configuration files
                if (global::Zaltevik.RunTime.UseVellaVan && !MetcalConfigurationManager.Instance.KeepLocalConfigurationFiles)
                {
                    MCLogger.Log("Downloading configuration files from database...", LogVerbosity.Debug);
                    // Results 0, 1 and 2 are accepted without a message; any other value shows the
                    // save-failure error, and startup goes on either way.
                    switch (global::Zaltevik.RunTime.GetOrSetConfigFilesFromDB())
                    {
                        // FIRST_TIME_USE
                        case 0:
                            break;

                        // CLEAR
                        case 1:
                            break;

                        // OKAY
                        case 2:
                            break;

                        //  FAILED_TOSAVE_CONFIG
                        default:
                            MCMessageBox.ShowErrorDialog("FAILED_TOSAVE_CONFIG");
                            break;
                    }
                }

                MCLogger.Log("Re-load/re-process configuration settings...", LogVerbosity.Debug);
                // The reload runs whether or not the download above took place.
                if (!MetCalOptionsMC.ReloadMetcalConfiguration(false))
                {
                    // resource not found in database when using handheld instrument; show config-only tab and exit
                    _showConfigTabOnly = true;
                }

                MCLogger.Log("Loading/processing instrument configuration...", LogVerbosity.Debug);

                // A failed instrument configuration only shows an error; startup still continues.
                if (!global::Zaltevik.RunTime.InitInstrumentConfiguration())
                {
                    MCMessageBox.ShowErrorDialog("ERROR_LOADING_INSTRUMENT_CONFIGURATION");
                }

                MCLogger.Log("Initializing runtime engine...", LogVerbosity.Debug);
                // Engine must be assigned first, since RunTimeEngineViewModel returns null while
                // App.RunTime.Engine is null.
                App.RunTime.Engine = App.RunTime;
                // Hooks the engine's view model to button-state events; the cast assumes that view
                // model implements the handler interface.
                _runner.Subscribe<EventUpdateButtonStates>((IHandle<EventUpdateButtonStates>)RunTimeEngineViewModel);


                MCLogger.Log("Setting up main window ViewModels...", LogVerbosity.Debug);
                // Goes through the ShowSimulationImage setter, so its side effects also run once
                // at startup.
                SetSimulationStatus();
                SetupStepViewModel();
                SetupStatusBarViewModel();
                SetupOptionViewModel();
                // The results view model must exist before SetSelectedTab runs, because the access
                // properties dereference CurrentResultsTabViewModel without a null check.
                SetupResultsTabViewModel();

                // The first accessible tab is the default; the branches below may override it.
                SelectedTabIndex = SetSelectedTab();

                if (_showConfigTabOnly)
                {
                    // need to show configuration tab
                    MCLogger.Log("Logon process complete - set to show configuration tab only", LogVerbosity.Debug);
                    if (CanAccessConfigureTab == false)
                    {
                        MCMessageBox.ShowDialog("CONFIG_ONLY_BUT_NO_ACCESS");
                    }
                    // Returning here skips all asset, procedure and PXE handling and the final log
                    // line.
                    return;
                }
                if (global::Zaltevik.RunTime.UseMetConnect)
                {
                    /**
		            * FY23 UIE - Cmms
		            */
                    if (!CommonTools.IsMetConnectAdminAccount())
                    {
                        // Auto-run is switched on only when both an asset and a PXE were supplied,
                        // and is then recomputed after the lookups.
                        bool query_asset = !string.IsNullOrWhiteSpace(global::Zaltevik.Cmd.Asset);
                        bool query_pxe = !string.IsNullOrWhiteSpace(global::Zaltevik.Cmd.Pxe);
                        CommonTools.SetAutoRun_CmmsSystem(query_asset && query_pxe);
                        bool asset_found = query_asset ? RunTimeStepSetupViewModel.SelectAsset(false) : false;
                        bool pxe_found = query_pxe ? RunTimeStepSetupViewModel.SelectPXEByFileName() : false;
                        // A single message is shown even if both lookups failed; the asset message
                        // takes priority over the procedure message.
                        if ((query_asset && !asset_found) || (query_pxe && !pxe_found))
                        {
                            MCMessageBox.ShowDialog(query_asset && !asset_found ? "Asset_Not_Found" : "Procedure_Not_Found", "Attention", MBImage.Warning);
                            // If both values were given but one could not be found, the host is
                            // asked to shut down instead of staying open.
                            if (CommonTools.AutoRun_CmmsSystem)
                            {
                                _shutdown = true;
                            }
                        }
                        // Example: with an asset and no PXE, query_pxe is false and auto-run ends
                        // false. The window then opens on Setup when that tab is visible,
                        // otherwise on Configure.
                        CommonTools.SetAutoRun_CmmsSystem(asset_found && pxe_found);
                        SelectedTabIndex = CommonTools.AutoRun_CmmsSystem ? (int)Tabs.Run : (ShowSetupTab ? (int)Tabs.Setup : (int)Tabs.Configure);
                    }
                }
                // handle command-line parameters:  -n <asset id>  -p <pxe filename>
                else if (!string.IsNullOrWhiteSpace(global::Zaltevik.Cmd.TypeProcedureDefaultUID))
                {
                    MCLogger.Log("Procedure was specified on the command-line - checking permissions...", LogVerbosity.Debug);
                    // Without Play permission the id is ignored and no message is shown, so the
                    // tab picked by SetSelectedTab stays selected.
                    if (HavePermissionToPlay())
                    {
                        CommonTools.SetAutoRun_CmmsSystem(true);
                        SelectedTabIndex = (int)Tabs.Run;
                    }
                }
                else if (!String.IsNullOrWhiteSpace(global::Zaltevik.Cmd.Pxe))
                {
                    MCLogger.Log("PXE file was specified on the command-line - checking permissions...", LogVerbosity.Debug);

                    // Each later step runs only if the previous one succeeded. Only a missing PXE
                    // module or a missing PXE permission shows a message; the other failures leave
                    // the tab unchanged without notice.
                    if (HavePermissionToRunPXE())
                    {
                        MCLogger.Log("Selecting PXE file...", LogVerbosity.Debug);
                        if (RunTimeStepSetupViewModel.SelectPXEByFileName())
                        {
                            MCLogger.Log("Checking permissions to select DUT...", LogVerbosity.Debug);
                            if (HavePermissionToSelectUUT())
                            {
                                MCLogger.Log("Selecting DUT...", LogVerbosity.Debug);
                                if (RunTimeStepSetupViewModel.SelectAsset(false))
                                {
                                    MCLogger.Log("Checking permissions to run procedure...", LogVerbosity.Debug);
                                    if (HavePermissionToPlay())
                                    {
                                        MCLogger.Log("Running procedure...", LogVerbosity.Debug);
                                        SelectedTabIndex = (int)Tabs.Run;
                                        // This path sets the local auto-run flag, not the Cmms
                                        // one, so CanAccessRunTab still applies its full set of
                                        // checks.
                                        CommonTools.SetAutoRun_Local(true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            MCMessageBox.ShowDialog("PXE_MODULE_NOT_FOUND", "Attention", MBImage.Warning);
                        }
                    }
                    else
                    {
                        MCMessageBox.ShowDialog("NOT_AUTHORIZED_RUN_PXE", "Attention", MBImage.Warning);
                    }
                }
            }
            MCLogger.Log("Logon process complete!", LogVerbosity.Debug);
        }

        ~MCRuntimeViewModel()
        {
            // Runs only when the object is finalized; the null check covers a constructor that
            // threw before the logger was assigned.
            _usageLogger?.Stop();
        }
        #endregion

        #region permission checks
        /// <summary>
        /// A securable item counts only when it is both enabled and visible in the current
        /// configuration.
        /// </summary>
        private bool HavePermissionToRunPXE()
        {
            return _metcalConfig.IsEnabled(SecurableItem.OpenPXEFile)
                    && _metcalConfig.IsVisible(SecurableItem.OpenPXEFile);
        }
        /// <summary>
        /// Running needs both Play and PreRunSetup to be visible and enabled.
        /// </summary>
        private bool HavePermissionToPlay()
        {
            return _metcalConfig.IsVisible(SecurableItem.Play)
                    && _metcalConfig.IsEnabled(SecurableItem.Play)
                    && _metcalConfig.IsVisible(SecurableItem.PreRunSetup)
                    && _metcalConfig.IsEnabled(SecurableItem.PreRunSetup);

        }
        private bool HavePermissionToSelectUUT()
        {
            return _metcalConfig.IsVisible(SecurableItem.OpenAsset)
                    && _metcalConfig.IsEnabled(SecurableItem.OpenAsset);

        }
        #endregion

        #region view model setup
        private void SetupStepViewModel()
        {
            // The step setup view model gets the event aggregator as well as the runner; the other
            // three children get only the runner.
            RunTimeStepSetupViewModel = new RunTimeStepSetupViewModel(_runner, _windowManager, _events);
        }
        private void SetupStatusBarViewModel()
        {
            CurrentStatusBarViewModel = new RunTimeStatusBarViewModel(_runner);
        }
        private void SetupOptionViewModel()
        {
            // The second argument is false here; its meaning depends on the options view model,
            // which defines it.
            CurrentConfigurationViewModel = new OptionsDialogViewModel(_runner, false);
        }
        private void SetupResultsTabViewModel()
        {
            CurrentResultsTabViewModel = new RunTimeResultsTabViewModel(_runner);
        }
        #endregion

        #region Command Logon is State dependent
        /// <summary>
        /// Turns the raw process command line into the argument string passed to LogOn. Example: a
        /// raw line of a quoted path ending in mcrt.exe, followed by a space and "-n 42", first has
        /// its percent escapes decoded. The start index then moves past "mcrt.exe" plus one more
        /// character, which is the closing quote. The rest, " -n 42", is trimmed to "-n 42".
        /// </summary>
        private string getCommandLineArgs()
        {
            string args = Environment.CommandLine;
            MCLogger.Log($"Command line: {args}", LogVerbosity.Debug);

            // we need to unescape any percent-sign escape sequences such as %20 for the space character:
            args = Uri.UnescapeDataString(args);
            MCLogger.Log($"Command line (unescaped): {args}", LogVerbosity.Debug);

            // Contains is case-sensitive, while the IndexOf below ignores case.
            if (args.Contains("mcrt.exe"))
            {
                int start = args.IndexOf(@"mcrt.exe", System.StringComparison.InvariantCultureIgnoreCase) + @"mcrt.exe".Length + 1;
                int length = args.Length - start;
                // If nothing follows the executable name, args is left as it was.
                if (length > 0)
                {
                    args = args.Substring(start, length).Trim();
                }
                MCLogger.Log($"Command line (stripped mcrt.exe): {args}", LogVerbosity.Debug);
            }
            // Handles an argument string that is still wrapped in quotes after the executable name
            // has been removed.
            if (args.StartsWith("\"") && args.EndsWith("\""))
            {
                // need to strip quote characters:
                args = args.Substring(1, args.Length - 2).Trim();
                MCLogger.Log($"Command line (stripped quotes): {args}", LogVerbosity.Debug);
            }
            if (args.StartsWith("mcruntime:"))
            {
                // need to strip the mcruntime: prefix characters
                int start = "mcruntime:".Length + 1;
                int length = args.Length - start;
                args = args.Substring(start, length).Trim();
                MCLogger.Log($"Command line (stripped mcruntime): {args}", LogVerbosity.Debug);
            }

            MCLogger.Log($"Command line args (final): {args}", LogVerbosity.Debug);
            return args;
        }
        #endregion

        #region command line interface methods
        private void SetSimulationStatus()
        {
            // Only a simulation mode equal to "demo", ignoring case, turns the simulation image
            // on; any other value turns it off.
            ShowSimulationImage = MetcalConfigurationManager.Instance.SimulationMode.Equals("demo", StringComparison.OrdinalIgnoreCase);
        }
        private void showHelp(uint topicID)
        {
            App.RunTime.ShowHelp(IntPtr.Zero, topicID);
        }

        // this is the next available tab to show in the order of preference
        private int SetSelectedTab()
        {
            // Order of preference is Setup, Configure, Results, then Run; a tab must be both shown
            // and accessible to be chosen.
            if (ShowSetupTab && CanAccessSetupTab)
                return (int)Tabs.Setup;
            else if (ShowConfigureTab && CanAccessConfigureTab)
                return (int)Tabs.Configure;
            else if (ShowResultsTab && CanAccessResultsTab)
                return (int)Tabs.Results;
            else if (ShowRunTab && CanAccessRunTab)
                return (int)Tabs.Run;
            else
                return (int)Tabs.None;
        }

        private void EditUserPassword(UserAccount userAccount)
        {
            // The message is only a warning; the change-password dialog below still opens
            // afterwards.
            if (CommonTools.IsMetConnectSamlAuthenticationEnabled)
            {
                // NOTE:  this case should not be allowed by the UI, but show this message, just in case
                MCMessageBox.ShowDialog("CHANGE_PWD_SAML_AUTH_ENABLED_MSG", "WARNING", MBImage.Warning);
            }

            Window changePasswordWindow = new ChangePasswordDialog(App.RunTime, userAccount, PasswordDialogMode.ManageUsers);

            // Owning the dialog by the main window keeps it modal over that window.
            changePasswordWindow.Owner = WindowHelper.MainWindow;
            changePasswordWindow.ShowDialog();
        }
        public void ShowHelp(uint topicID)
        {
            showHelp(topicID);
        }

        public void ShowHelp()
        {
            showHelp(0);
        }

        /// <summary>
        /// Logs off, clears the command-line values so the new session does not reuse them, and
        /// logs on again with empty arguments. On success it resets permissions, updates the user
        /// shown in the status bar and raises EventLogInAsNewUser, which the handler below receives
        /// through the runner. Any exception is caught and ignored.
        /// </summary>
        public void DoLogInAsNewUser()
        {
            try
            {
                App.RunTime.LogOff();
                global::Zaltevik.Cmd.Clear();
                if (!App.RunTime.LogOn(String.Empty))
                {
                    // A failed logon cleans up the runtime and asks WPF to shut down the
                    // application with exit code 0.
                    App.RunTime.CleanUp();
                    Application.Current.Shutdown(0);
                }
                _metcalConfig.ResetPermissions();
                _runner.TriggerEvent(new EventStatusBarInfo(StatusBarItemType.User, MetcalStorage.UserFullName));
                _runner.TriggerEvent(new EventLogInAsNewUser());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Edit mode on the results tab changes the results view model's EditModeDisabled, which
        /// feeds every property refreshed here.
        /// </summary>
        public void Handle(EventEditResults message)
        {
            NotifyOfPropertyChange(() => CanAccessConfigureTab);
            NotifyOfPropertyChange(() => CanAccessRunTab);
            NotifyOfPropertyChange(() => CanAccessSetupTab);
            NotifyOfPropertyChange(() => CanAccessResultsTab);
            NotifyOfPropertyChange(() => CanAccessHamburgerMenu);
            NotifyOfPropertyChange(() => IsSimulationSwitchEnabled);
        }

        /// <summary>
        /// A new user can have different permissions, so every permission-driven visibility and
        /// access flag is re-read here.
        /// </summary>
        public void Handle(EventLogInAsNewUser payload)
        {
            NotifyOfPropertyChange(() => ShowConfigureTab);
            NotifyOfPropertyChange(() => ShowRunTab);
            NotifyOfPropertyChange(() => ShowSetupTab);
            NotifyOfPropertyChange(() => ShowResultsTab);
            NotifyOfPropertyChange(() => ShowNoTabs);
            NotifyOfPropertyChange(() => IsSimulationSwitchVisible);
            NotifyOfPropertyChange(() => CanAccessConfigureTab);
            NotifyOfPropertyChange(() => CanAccessRunTab);
            NotifyOfPropertyChange(() => CanAccessSetupTab);
            NotifyOfPropertyChange(() => CanAccessResultsTab);
            NotifyOfPropertyChange(() => CanSelectPxe);
            NotifyOfPropertyChange(() => CanSelectUut);
            NotifyOfPropertyChange(() => ExportSettingsVisibility);
            NotifyOfPropertyChange(() => ExportSeparatorVisibility);
            // logged in as a new user - must recalculate the index of the selected tab
            SelectedTabIndex = SetSelectedTab();
            NotifyOfPropertyChange(() => SelectedTabIndex);
        }

        public void ShowManageSecurityGroups()
        {
            Window manageSecurityGroupsWindow = new ManageSecurityGroupsDialog(
                App.RunTime
                )
            {
                Owner = WindowHelper.MainWindow,
            };

            manageSecurityGroupsWindow.ShowDialog();
        }

        public void ShowChangePassword()
        {
            IMetcalStorage currentStorage = MetcalStorage;
            // Guid.Parse throws if UserId is not a valid GUID string; when no account matches,
            // nothing is shown.
            UserAccount userAccount = App.RunTime.GetUserAccount(Guid.Parse(currentStorage.UserId));
            
            if (userAccount != null)
            {
                EditUserPassword(userAccount);
            }
        }

        public void ShowExportSettings()
        {
            MCLogger.Log("ShowExportSettings");
            try
            {
                // Current settings are read from storage and deserialized, then used to fill the
                // dialog.
                ExportSettingsDialog exportSettingsDialog = new ExportSettingsDialog(App.RunTime, ExportHelper.DeserializeExportSettings(ExportStorage.ReadExportSettingsJson()));
                // Settings are written only when the dialog returns true; a write that reports
                // failure shows an error. Any exception from reading, parsing or writing is logged
                // and its message is shown.
                if (exportSettingsDialog.ShowDialog().Value
                    && !ExportStorage.WriteExportSettingsJson(ExportHelper.SerializeExportSettings(exportSettingsDialog.GetSettings())))
                {
                    MCMessageBox.ShowErrorDialog("ERROR_WRITING_SETTINGS");
                }
            }
            catch (Exception e)
            {
                MCLogger.Log(e, true);
                MCMessageBox.ShowErrorDialog(e.Message);
            }
        }

        public void ShowUsers()
        {
            Window manageUsersWindow = new ManageUsersDialog(
                App.RunTime,
                false
                )
            {
                Owner = WindowHelper.MainWindow,
            };

            manageUsersWindow.ShowDialog();
        }

        public void ShowLicensing()
        {
            Window licensesWindow = new LicensesDialog(
                App.RunTime)
            {
                Owner = WindowHelper.MainWindow,
            };

            licensesWindow.ShowDialog();
        }

        public void CreateLogFileArchive()
        {
            global::Zaltevik.RunTime.CreateLogFileArchiveForSupport();
        }

        public void ShowAbout()
        {
            App.RunTime.ShowAboutDialog(IntPtr.Zero);
        }

        public void MobileCheckOut()
        {
            // The confirmation defaults to No; answering No cancels before the runtime is called.
            if (MCMessageBox.ShowDialog(L.Instance.__("MOBILE_CHECK_OUT_CONFIRM"), string.Empty, MBImage.Caution, MBButton.YesNo, MBButton.No) == MBButton.No)
            {
                return;
            }
            // Only a successful check-out shuts the application down; a failure leaves it running
            // without a message here.
            if (App.RunTime.MobileCheckOut())
            {
                MCLogger.Log("Shutting down...", LogVerbosity.Warning);
                Application.Current.Shutdown(0);
            }
        }

        public void MobileCheckIn()
        {
            if (MCMessageBox.ShowDialog(L.Instance.__("MOBILE_CHECK_IN_CONFIRM"), string.Empty, MBImage.Caution, MBButton.YesNo, MBButton.No) == MBButton.No)
            {
                return;
            }
            // Only a successful check-in closes the application, as with check-out.
            if (App.RunTime.MobileCheckIn())
            {
                MCLogger.Log("Shutting down...", LogVerbosity.Warning);
                Application.Current.Shutdown(0);
            }
        }

        public void ToggleSimulationMode()
        {
            // Flipping the property runs all of its setter side effects, including persistence and
            // the simulation-mode event.
            ShowSimulationImage = !ShowSimulationImage;
        }

        /// <summary>
        /// Lets the host check, after construction failed, whether the cause was the INI exception.
        /// </summary>
        public static bool MetcalINIExceptionThrown()
        {
            return _metcalIniExceptionThrown;
        }
        /// <summary>
        /// True after a failed logon, the INI exception, or an auto-run whose asset or procedure
        /// was not found.
        /// </summary>
        public static bool MustShutdown()
        {
            return _shutdown;
        }

        /// <summary>
        /// Static so it can run at window close without an instance; it does nothing if the runtime
        /// was never created.
        /// </summary>
        public static void Closing()
        {
            if (App.RunTime != null)
            {
                App.RunTime.Dispose();
            }
        }

        public void Handle(EventTabChange message)
        {
            // The index arrives from the event unchecked; no notification is raised by the
            // assignment, so it is raised on the next line.
            SelectedTabIndex = message.TabIndex;
            NotifyOfPropertyChange(() => SelectedTabIndex);
        }

        /// <summary>
        /// Starting or stopping a run changes IsProcedureRunning, which the access flags and the
        /// simulation switch depend on.
        /// </summary>
        public void Handle(EventUpdateRunState payload)
        {
            NotifyOfPropertyChange(() => CanAccessRunTab);
            NotifyOfPropertyChange(() => CanAccessSetupTab);
            NotifyOfPropertyChange(() => CanAccessConfigureTab);
            NotifyOfPropertyChange(() => CanAccessResultsTab);
            NotifyOfPropertyChange(() => IsSimulationSwitchEnabled);
            NotifyOfPropertyChange(() => IsProcedureRunning);
            NotifyOfPropertyChange(() => IsProcedureNotRunning);
        }
        #endregion

        #region Export fields

        /// <summary>
        /// The separator follows the export settings entry, so both appear or hide together.
        /// </summary>
        public Visibility ExportSeparatorVisibility => ExportSettingsVisibility;
        public Visibility ExportSettingsVisibility
        {
            get
            {
                if (_metcalConfig.IsVisible(SecurableItem.ExportSettings) == false)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        #endregion

        #region Mobile fields

        /// <summary>
        /// Shown only with MetConnect, on a workstation that is not mobile, when MobileEnable is
        /// visible.
        /// </summary>
        public Visibility MobileCheckOutVisibility
        {
            get
            {
                if (!global::Zaltevik.RunTime.UseMetConnect)
                    return Visibility.Collapsed;

                if (!global::Zaltevik.RunTime.IsMobileWorkstation && _metcalConfig.IsVisible(SecurableItem.MobileEnable))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Needs the mobile workstation state that check-out rules out, so for one value of
        /// IsMobileWorkstation at most one of the two entries is visible.
        /// </summary>
        public Visibility MobileCheckInVisibility
        {
            get
            {
                if (!global::Zaltevik.RunTime.UseMetConnect)
                    return Visibility.Collapsed;

                if (global::Zaltevik.RunTime.IsMobileWorkstation)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Visibility ChangePasswordVisible
        {
            get
            {
                // With VellaVan, password, licence, user and security group management are always
                // hidden, whatever the permissions say.
                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                else if (CommonTools.IsMetConnectAdminAccount() || _metcalConfig.IsVisible(SecurableItem.ChangePassword))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility MobileMenuSeparatorVisibility
        {
            get
            {
                if (!global::Zaltevik.RunTime.UseMetConnect)
                    return Visibility.Collapsed;

                // The separator is hidden whenever neither mobile entry would show.
                if (MobileCheckInVisibility == Visibility.Collapsed && MobileCheckOutVisibility == Visibility.Collapsed)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        #endregion

        #region Exposed Properties
        public bool ShowSimulationImage
        {
            get { return _showSimulationImage; }
            // The setter does not compare with the old value, so every assignment runs the full
            // sequence. It stores and announces the value, calls the runtime's demo toggle, marks
            // the configuration file as changed, and then persists it under VellaVan. Finally it
            // updates the stored simulation mode and broadcasts EventUpdateSimulationMode.
            set
            {
                _showSimulationImage = value;
                NotifyOfPropertyChange(() => ShowSimulationImage);

                global::Zaltevik.RunTime.ToggleDemoMode();
                var mcm = MetcalConfigurationManager.Instance;
                mcm.SetConfigurationFileChanged(CommonTools.CurrentAppName);

                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    try
                    {
                        // biz rule (#22) - persist config files after resource change
                        if (global::Zaltevik.RunTime.PersistConfigFiles(Environment.MachineName, mcm.WorkstationId, CommonTools.WorkstationNotes) < 0)
                        {
                            MCMessageBox.ShowErrorDialog("FAILED_TOSAVE_CONFIG");
                        }
                    }
                    catch (Exception e)
                    {
                        MCLogger.Log(e, true);
                        MCMessageBox.ShowErrorDialog("FAILED_TOSAVE_CONFIG");
                    }
                }

                // The stored value is the inverse of the image flag: true gives 0 and false gives
                // 1.
                MetCalOptionsMC.SetSimulationMode((short)((!ShowSimulationImage) ? 1 : 0));
                _runner.TriggerEvent(new EventUpdateSimulationMode(value));
            }
        }

        /// <summary>
        /// Setup is hidden for a MetConnect admin account and in config-only mode. Otherwise it
        /// shows when Setup is visible, or under MetConnect when Play is visible.
        /// </summary>
        public bool ShowSetupTab { get { return (CommonTools.IsMetConnectAdminAccount() || _showConfigTabOnly) ? false :
                (_metcalConfig.IsVisible(SecurableItem.Setup) || (global::Zaltevik.RunTime.UseMetConnect && _metcalConfig.IsVisible(SecurableItem.Play))); } }
        /// <summary>
        /// Same rule as Setup, but it checks PreRunSetup instead of Setup.
        /// </summary>
        public bool ShowRunTab { get { return (CommonTools.IsMetConnectAdminAccount() || _showConfigTabOnly) ? false :
                (_metcalConfig.IsVisible(SecurableItem.PreRunSetup) || (global::Zaltevik.RunTime.UseMetConnect && _metcalConfig.IsVisible(SecurableItem.Play))); } }
        public bool ShowConfigureTab { get { return _metcalConfig.IsVisible(SecurableItem.ConfigureTab); } }
        public bool ShowResultsTab { get { return _metcalConfig.IsVisible(SecurableItem.ResultsViewer); } }
        /// <summary>
        /// True only when all four tab rules come out false.
        /// </summary>
        public bool ShowNoTabs { get { return !(ShowSetupTab || ShowRunTab || ShowConfigureTab || ShowResultsTab); } }
        public IRunTimeEngineViewModel RunTimeEngineViewModel
        {

            get
            {
                if (App.RunTime == null)
                {
                    return null;
                }

                if (App.RunTime.Engine == null)
                {
                    return null;
                }

                // Null is returned until both the runtime and its engine exist.
                return App.RunTime.Engine.RunTimeEngineViewModel;
            }
        }

        public RunTimeStepSetupViewModel RunTimeStepSetupViewModel { get; private set; }
        public RunTimeStatusBarViewModel CurrentStatusBarViewModel { get; private set; }

        public OptionsDialogViewModel CurrentConfigurationViewModel { get; private set; }
        public RunTimeResultsTabViewModel CurrentResultsTabViewModel { get; private set; }
        /// <summary>
        /// Stays true until the results view model is created; after that, it is false while
        /// results are being edited.
        /// </summary>
        public bool CanAccessHamburgerMenu => (CurrentResultsTabViewModel == null) ? true : CurrentResultsTabViewModel.EditModeDisabled;

        public bool CanAccessRunTab
        {
            get
            {
                bool result = _metcalConfig.IsEnabled(SecurableItem.PreRunSetup) || (global::Zaltevik.RunTime.UseMetConnect && _metcalConfig.IsEnabled(SecurableItem.Play));
                // With Cmms auto-run on, only the permission check applies, so the Run tab stays
                // reachable without the setup, dirty-state and edit-mode checks.
                if (CommonTools.AutoRun_CmmsSystem)
                {
                    return result;
                }
                else
                {
                    // Needs a procedure ready to execute, no unsaved UI changes and no results
                    // being edited; it is false before the step view model exists.
                    return (RunTimeStepSetupViewModel == null) ? false : result && RunTimeStepSetupViewModel.CanExecuteProcedure && _mcm.IsUiDirty == false && CurrentResultsTabViewModel.EditModeDisabled;
                }
            }
        }

        /// <summary>
        /// Blocked during a run, while the UI has unsaved changes, and while results are being
        /// edited.
        /// </summary>
        public bool CanAccessSetupTab => ((_metcalConfig.IsEnabled(SecurableItem.Setup) || (global::Zaltevik.RunTime.UseMetConnect && _metcalConfig.IsEnabled(SecurableItem.Play)))
                                            && IsProcedureNotRunning && _mcm.IsUiDirty == false && CurrentResultsTabViewModel.EditModeDisabled);

        /// <summary>
        /// Unsaved UI changes do not block the Configure tab, unlike Setup, Run and Results.
        /// </summary>
        public bool CanAccessConfigureTab => (_metcalConfig.IsEnabled(SecurableItem.ConfigureTab) && IsProcedureNotRunning && CurrentResultsTabViewModel.EditModeDisabled);

        /// <summary>
        /// Results editing does not block this tab, only a running procedure or unsaved UI changes.
        /// </summary>
        public bool CanAccessResultsTab => (_metcalConfig.IsEnabled(SecurableItem.ResultsViewer) && IsProcedureNotRunning && _mcm.IsUiDirty == false);

        /// <summary>
        /// Selection is locked while a procedure runs and whenever Cmms auto-run has picked the
        /// asset and procedure.
        /// </summary>
        public bool CanSelectUut => IsProcedureNotRunning && CommonTools.AutoRun_CmmsSystem == false;

        public bool CanSelectPxe => IsProcedureNotRunning && CommonTools.AutoRun_CmmsSystem == false;

        public bool IsSimulationSwitchEnabled
        {
            get
            {
                // The permission is checked first; the switch then also needs an existing step
                // view model with no procedure running, and no results being edited.
                var result = _metcalConfig.IsEnabled(SecurableItem.SimulationSwitch);
                if (result)
                {
                    result = (RunTimeStepSetupViewModel == null) ? false : (!RunTimeStepSetupViewModel.IsProcedureRunning);
                }
                return result && CurrentResultsTabViewModel.EditModeDisabled;
            }
        }

        public bool IsSimulationSwitchVisible
        { get { return _metcalConfig.IsVisible(SecurableItem.SimulationSwitch); } }

        /// <summary>
        /// Raises no change notification by itself; callers announce changes with
        /// NotifyOfPropertyChange.
        /// </summary>
        public int SelectedTabIndex { get; set; }

        public bool IsProcedureNotRunning => !IsProcedureRunning;
        public Visibility ManageLicensesVisible
        {
            get
            {
                // Under VellaVan this entry is hidden whatever the permission says, like
                // ChangePasswordVisible.
                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                if (_metcalConfig.IsVisible(SecurableItem.ManageLicenses))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility ManageSecurityGroupsVisible
        {
            get
            {
                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                if (_metcalConfig.IsVisible(SecurableItem.ManageSecurityGroups))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility ManageUsersVisible
        {
            get
            {
                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                if (_metcalConfig.IsVisible(SecurableItem.ManageUsers))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility ManageSeparatorVisible
        {
            get
            {
                if (global::Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                // A MetConnect admin account shows the separator even when none of the three
                // management entries is visible.
                if (CommonTools.IsMetConnectAdminAccount() || ManageUsersVisible == Visibility.Visible || ManageSecurityGroupsVisible == Visibility.Visible || ManageLicensesVisible == Visibility.Visible)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility IsMetconnect => (global::Zaltevik.RunTime.UseMetConnect) ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// Collapsed without MetConnect or when SAML authentication is enabled; visible only with
        /// MetConnect and no SAML.
        /// </summary>
        public Visibility CanSwitchUsers => (global::Zaltevik.RunTime.UseMetConnect == false || CommonTools.IsMetConnectSamlAuthenticationEnabled ? Visibility.Collapsed : Visibility.Visible);

        public bool IsProcedureRunning
        {
            // Reports false until the step setup view model has been created.
            get { return (RunTimeStepSetupViewModel == null) ? false : RunTimeStepSetupViewModel.IsProcedureRunning; }
        }

        #endregion
    }
}
