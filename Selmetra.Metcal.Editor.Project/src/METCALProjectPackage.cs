using EnvDTE;
using EnvDTE80;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Exceptions;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.DrawLib;
using Selmetra.Calibration.Metcal.ViewModels;
using Selmetra.Metcal.Editor.Project.Helpers;
using Selmetra.Metcal.Editor.Project.UI;
using Zaltevik;
using MetCalConfigurationLib;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using Caliburn.Micro;
using Selmetra.Metcal.Editor.METCALOptions;
using Process = System.Diagnostics.Process;
using Selmetra.Calibration.ProcedureSelector;

namespace Selmetra.Metcal.Editor.Project
{
    [ProvideAutoLoad("{ADFC4E64-0397-11D1-9F4E-00A0C911004F}")]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    // For help in registering packages: https://msdn.microsoft.com/en-us/library/bb166141.aspx
    /*
	 * This attribute is used to register the informations needed to show the form in Help + About dialog.
	 */
    [InstalledProductRegistration("#110" /*110*/, "#112"/*112*/, "1.0", IconResourceID = 400)]
    [ProvideProjectFactory(typeof(McProjectFactory), "MET/CAL Project", "Project Files (*.mcproj);*.mcproj", "mcproj", "mcproj", @".\NullPath", LanguageVsTemplate = "METCALProjectType")]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideToolWindow(typeof(NRegWatchWindow), Style = VsDockStyle.Tabbed)]
    [ProvideToolWindow(typeof(SRegWatchWindow), Style = VsDockStyle.Tabbed)]
    [ProvideToolWindow(typeof(ORegWatchWindow), Style = VsDockStyle.Tabbed)]
    [ProvideToolWindow(typeof(AskFlagWatchWindow), Style = VsDockStyle.Tabbed)]
    [ProvideToolWindow(typeof(TestRunStatusWindow), Style = VsDockStyle.Tabbed)]
    [ProvideObject(typeof(PackagePropertyPage))]
    [ProvideObject(typeof(InstrumentsPropertyPage))]
    [ProvideObject(typeof(ReferencesPropertyPage))]
    [ProvideObject(typeof(ValidationPropertyPage))]
    [ProvideObject(typeof(TestedWithPropertyPage))]
    [Guid("d223bb4c-90a7-498a-ad92-00104e857a5f")]
    public sealed partial class METCALProjectPackage : ProjectPackage, IHandle<EventDisplayMessage>,
        IHandle<EventDraw>,
        IHandle<EventDrawCreate>,
        IHandle<EventDrawErase>
    {
        #region constants
        private const string AppTitle = "MET/CAL Editor";

        private const string VsStd14CommandsGuid = "{4C7763BF-5FAF-4264-A366-B7E1F27BA958}";
        private const string VsStd2KCommandsGuid = "{1496A755-94DE-11D0-8C3F-00C04FC2AAE2}";
        private const string VsStd97CommandsGuid = "{5EFC7975-14BC-11CF-9B2B-00AA00573819}";
        #endregion //constants

        #region Purge Event
        /// <summary>
        /// Allows a listener to be added to the purge event.
        /// </summary>
        public event ProjectPurgeEventHandler ProjectPurge;

        #endregion

        #region Package Members
        /// <summary>
        /// The singelton instance of this class
        /// </summary>
        private static METCALProjectPackage instance;

        internal static METCALProjectPackage Instance
        {
            get
            {
                if (instance == null)
                {
                    // Access before the constructor has run throws, rather than returning null.
                    throw new NullReferenceException("instance == null");
                }
                return instance;
            }
            set
            {
                // Setting it a second time throws, so only one package instance can exist per
                // process.
                if (instance != null)
                {
                    throw new InvalidOperationException("instance != null");
                }
                instance = value;
            }
        }

        public static FormProcedureOpen ProcSelectorOpen => procSelectorOpen.Value;

        /// <summary>
        /// The DTE events handler.
        /// </summary>
        private SolutionEvents solutionEvents;

        /// <summary>
        /// Event handler for document events.
        /// </summary>
        private DocumentEvents documentEvents;

        /// <summary>
        /// Event handler for command events.
        /// </summary>
        private CommandEvents commandEvents;

        /// <summary>
        /// Event handler for generic DTE events.
        /// </summary>
        private DTEEvents dteEvents;

        /// <summary>
        /// Event handler for ProjectItems events.
        /// </summary>
        private ProjectItemsEvents projectItemsEvents;

        /// <summary>
        /// Event handler for build events.
        /// </summary>
        private BuildEvents buildEvents;

        /// <summary>
        /// Event handler for window events.
        /// </summary>
        private WindowEvents windowEvents;

        #endregion

        #region Properties

        internal METCAL Metcal { get; private set; }
        internal TestRunManager TestRunManager { get; private set; }

        private bool manualFileNewCommand;

        private EnvDTE.Document ActiveDocument
        {
            get
            {
                return DTE.ActiveDocument;
            }
        }

        static internal FileNodeType FileType
        {
            get; private set;
        }

        /// <summary>
        /// The breakpoints of the debugger.
        /// </summary>
        public EnvDTE.Breakpoints Breakpoints
        {
            get
            {
                return DTE?.Debugger?.Breakpoints;
            }
        }

        /// <summary>
        /// Whether a test run is active.
        /// </summary>
        internal bool IsTestRun
        {
            get
            {
                return isTestRun;
            }
            set
            {
                isTestRun = value;
                // The flag is mirrored into the runtime command layer so that both sides agree on
                // test run mode.
                global::Zaltevik.Cmd.TestRunMode = value;
            }
        }

        /// <summary>
        /// The text view of the most recently created rich text box controller.
        /// It is used if a new MC project is created via the File | New menu.
        /// </summary>
        internal IWpfTextView ActiveTextView { get; set; }

        private bool handlingFileNewCommand;

        internal IVsOutputWindowPane OutputPaneMetcal
        {
            get
            {
                // The pane is created on first use. paneGuid is reset because both calls take it
                // by ref.
                if (outputPaneMetcal == null)
                {
                    Guid paneGuid = McCommands.OutputWindow;
                    OutputWindow.CreatePane(ref paneGuid, "MET/CAL", 1, 1);
                    paneGuid = McCommands.OutputWindow;
                    OutputWindow.GetPane(ref paneGuid, out outputPaneMetcal);
                }

                // Every access brings the MET/CAL pane to the front. The Trace pane below is not
                // activated.
                outputPaneMetcal.Activate();

                return outputPaneMetcal;
            }
        }

        internal IVsOutputWindowPane OutputPaneTrace
        {
            get
            {
                if (outputPaneTrace == null)
                {
                    Guid paneGuid = McCommands.TraceWindow;
                    OutputWindow.CreatePane(ref paneGuid, "Trace", 1, 1);
                    paneGuid = McCommands.TraceWindow;
                    OutputWindow.GetPane(ref paneGuid, out outputPaneTrace);
                }

                return outputPaneTrace;
            }
        }

        internal IVsOutputWindowPane BuildOutputPane { get; set; }

        internal CommandRunner Runner
        {
            get
            {
                return metcalConfigDialog.GetCommandRunner();
            }
        }

        internal IWindowManager WindowManager
        {
            get
            {
                return metcalConfigDialog.GetWindowManager();
            }
        }


        /// <summary>
        /// The Project in which the currently active document is contained.
        /// </summary>
        private EnvDTE.Project ActiveDocProject
        {
            get
            {
                EnvDTE.Document curDoc = ActiveDocument;

                return curDoc == null ? null : curDoc.ProjectItem.ContainingProject;
            }
        }

        /// <summary>
        /// The Project Node in which the currently active document is contained.
        /// </summary>
        private McProjectNode ActiveDocMetcalProject
        {
            get
            {
                EnvDTE.Project Project = ActiveDocProject;
                return Project == null ? null : Project.Object as McProjectNode;
            }
        }

        /// <summary>
        /// Gets the editors' active project.
        /// </summary>
        internal EnvDTE.Project ActiveDteProject
        {
            get
            {
                try
                {
                    // Only the first selected project is used. A null or empty selection gives
                    // null.
                    System.Array activeSolutionProjects = DTE.ActiveSolutionProjects as System.Array;
                    if (activeSolutionProjects == null)
                    {
                        return null;
                    }

                    if (activeSolutionProjects.Length == 0)
                    {
                        return null;
                    }

                    return activeSolutionProjects.GetValue(0) as EnvDTE.Project;
                }
                catch (COMException e)
                {
                    // A COMException here is logged and treated as "no active project".
                    EditorLogger.Log(e, "Get ActiveDteProject", true);
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the editors' active project node.
        /// </summary>
        internal McProjectNode ActiveMetcalProject
        {
            get
            {
                EnvDTE.Project Project = ActiveDteProject;

                if (Project == null)
                {
                    return null;
                }

                object obj = Project.Object;

                // Projects that are not MET/CAL project nodes give null.
                return obj == null ? null : obj as McProjectNode;
            }
        }

        /// <summary>
        /// Gets the user's editor settings dialogs page.
        /// </summary>
        internal METCALOptionsPage MetcalSettings
        {
            get
            {
                // This is null if the page is not of type METCALOptionsPage.
                return GetDialogPage(typeof(METCALOptionsPage)) as METCALOptionsPage;
            }
        }

        #endregion

        private METCALOptionsBootstrapper metcalConfigDialog = new METCALOptionsBootstrapper();
        private DrawLine _drawLine;
        private bool dbLogonFailed;
        private bool readyToCloseEditor;
        private bool isTestRun;
        private IVsOutputWindowPane outputPaneMetcal;
        private IVsOutputWindowPane outputPaneTrace;
        private McProjectFactory projectFactory;
        private ErrorListProvider errorList;
        private uint statusbarCookie;
        private object animation;
        private bool isRemoteLibFscDef;

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        /// not sited yet inside Visual Studio environment. The place to do all the other 
        /// initialization is the Initialize method.
        /// </summary>
        public METCALProjectPackage() : base()
        {
            // Instance must be set before anything else runs, because its setter throws if a
            // second package is ever created and later code reaches the package through Instance.
            Instance = this;

            // Any failure here is logged and swallowed inside the method, so a locked or missing
            // cache folder never stops the package from loading.
            ClearComponentModelCacheFolder();
            this.Metcal = new METCAL();

            // This must not be commented out! It ensures the correct configuration the has been loaded.
            MetcalConfigurationManager Config = MetcalConfigurationManager.Instance;

            EditorLogger.SetLogName("editor");
            EditorLogger.SetLogDirectory(MetcalPath.LogFilesPath());

            EditorLogger.Verbosity = Config.LoggingLevel.ToLogMessageVerbosity().ToLogVerbosity();
            EditorLogger.MaximumDays = Config.LoggingAge;	// Zero means it will be set to default value
            EditorLogger.LogFileSizeLimitBytes = Config.LogFileSizeLimitBytes;
            EditorLogger.Enabled = true;

            EditorLogger.Log("************************************", LogVerbosity.Verbose);
            EditorLogger.Log(AppTitle, LogVerbosity.Verbose);
            string verStr = String.Format("EXE Version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            EditorLogger.Log(verStr, LogVerbosity.Verbose);

            EditorLogger.Log(String.Format("  Verbosity: {0}", EditorLogger.Verbosity), LogVerbosity.Verbose);
            EditorLogger.Log(String.Format("  MaxDays: {0}", EditorLogger.MaximumDays), LogVerbosity.Verbose);
            EditorLogger.Log(String.Format("  SizeLimit: {0}", EditorLogger.LogFileSizeLimitBytes), LogVerbosity.Verbose);
            EditorLogger.Log("************************************", LogVerbosity.Verbose);
            EditorLogger.Log("Configuring MET/CAL Editor...", LogVerbosity.Detailed);

            // Both switch names are set to true. They are switches read by the WPF mouse input
            // code.
            AppContext.SetSwitch("Switch.System.Windows.Interop.MouseInput.OptOutOfMoveToChromedWindowFix", true);
            AppContext.SetSwitch("Switch.System.Windows.Interop.MouseInput.DoNotOptOutOfMoveToChromedWindowFix", true);
            FileType = FileNodeType.Procedure;

            // The metcalConfigDialog field initializer has already run, so Runner is available
            // here even though the package is not yet sited.
            McEditor.SetCommandRunner(Runner);

            // These subscriptions route the runtime's message and drawing events to the Handle
            // overloads of this class.
            metcalConfigDialog.GetCommandRunner().Subscribe<EventDisplayMessage>(this);
            metcalConfigDialog.GetCommandRunner().Subscribe<EventDraw>(this);
            metcalConfigDialog.GetCommandRunner().Subscribe<EventDrawCreate>(this);
            metcalConfigDialog.GetCommandRunner().Subscribe<EventDrawErase>(this);

            // Subscribe ThemeChanged to VS theme change event
            VSColorTheme.ThemeChanged += new ThemeChangedEventHandler(this.VSColorTheme_ThemeChanged);

            // Initialize the theme helper
            ThemeHelper.ActiveTheme = GetCurrentTheme();
        }

        private void ClearComponentModelCacheFolder()
        {
            EditorLogger.Log("ClearComponentModelCache");

            // Try to clear cache folder
            try
            {
                // Get filename
                string AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString(2); // Major.Minor only
                string BaseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string Path = System.IO.Path.Combine(BaseFolder, "Selmetra", "mce32", AssemblyVersion, "ComponentModelCache");

                EditorLogger.Log("ClearComponentModelCache() : Path = " + Path);

                // Check if the folder exists
                if (Directory.Exists(Path))
                {
                    EditorLogger.Log("ClearComponentModelCache() : Cache folder exists, deleting...");

                    // Delete the folder and all its contents
                    Directory.Delete(Path, true);
                }
                else
                {
                    EditorLogger.Log("ClearComponentModelCache() : Cache folder does not exist.");
                }
            }
            catch (Exception ex)
            {
                EditorLogger.Log("ClearComponentModelCache() Exception: " + ex.Message);
            }
        }

        private static Themes GetCurrentTheme()
        {
            // GUID of themes stored in the Windows registry
            IDictionary<string, Themes> themes = new Dictionary<string, Themes>
            {
                { "de3dbbcd-f642-433c-8353-8f1df4370aba", Themes.Light },
                { "1ded0138-47ce-435e-84ef-9ec1f439b749", Themes.Dark },
                { "a4d6a176-b948-4b29-8c66-53c97a1ed7d0", Themes.Blue }
            };
            // Blue is the result whenever the key, the value, or a third '*'-separated field is
            // missing.
            Themes active = Themes.Blue;

            // This key stores the currently-active theme. This key/location is undocumented
            // and thus subject to change.
            string shortVersion = VersionHelper.GetShortVersion();
            string regKey = $@"Software\Selmetra\mce32\{shortVersion}\ApplicationPrivateSettings\Microsoft\VisualStudio";

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey))
            {
                if (key != null)
                {
                    // The ColorTheme key stores the GUID of the current theme.
                    // The GUID is between '*' characters in the 3rd entry.
                    string activeTheme = (string)key.GetValue("ColorTheme", string.Empty);
                    if (!string.IsNullOrEmpty(activeTheme))
                    {
                        // With a value of the form "a*b*guid*...", Split gives at least three
                        // entries and values[2] holds the GUID that is looked up.
                        string[] values = activeTheme.Split('*');
                        if (values.Length > 2)
                        {
                            // If we have a GUID for a theme, return the corresponding enum
                            themes.TryGetValue(values[2], out active);
                        }
                    }
                }
            }

            return active;
        }

        private bool _requireRestart = false;
        /// <summary>
        /// event handler for theme changed event. 
        /// </summary> 
        private void VSColorTheme_ThemeChanged(ThemeChangedEventArgs e)
        { 
            // Save current theme
            ThemeHelper.ActiveTheme = GetCurrentTheme();
            // The restart prompt is shown only once per session, however many times the theme
            // changes.
            if (!this._requireRestart)
            {
                this._requireRestart = true;
                System.Windows.Forms.MessageBox.Show("MET/CAL Editor needs to be restarted to finish applying changes for the selected theme.", "Restart Required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Purges a project. This function is called by McProjectFactory when a new project is created.
        /// </summary>
        public void PurgeProjects()
        {
            // ProjectPurge is raised only when at least one listener is attached.
            EditorLogger.Log(nameof(PurgeProjects));

            if (this.ProjectPurge != null)
            {
                this.ProjectPurge();
            }
        }

        private void SetupMainWindowReference()
        {
            // The main window is looked up only once and then cached in WindowHelper for every
            // later dialog owner.
            if (WindowHelper.MainWindow == null)
            {
                EditorLogger.Log(nameof(SetupMainWindowReference));

                IntPtr hwnd;
                UIShell.GetDialogOwnerHwnd(out hwnd);
                WindowHelper.MainWindow = HwndSource.FromHwnd(hwnd).RootVisual as System.Windows.Window;
            }
        }

        /// <summary>
        /// <para>Do a delayed display of the message.  This will performed ONLY if a MessageEx is sent to DisplayMessage and
        /// the modified MessageEx has been set that allows the generic message box to override. </para>
        /// </summary>
        private void PerformDelay(EventDisplayMessage msgPayLoad)
        {
            // This runs on the caller's thread, and Sleep blocks it. DoEvents pumps pending
            // messages once after each sleep.
            EditorLogger.Log(nameof(PerformDelay));
            EditorLogger.Log("  Title: " + msgPayLoad?.Title, LogVerbosity.Detailed);
            EditorLogger.Log(string.Format("  First Line: {0}", msgPayLoad?.MessageEx.MessageLines.FirstOrDefault()), LogVerbosity.Detailed);

            foreach (MessageLine msgLine in msgPayLoad.MessageEx.MessageLines)
            {
                // The two delays of a line are added and slept in one step. For example,
                // DelayBefore 200 and DelayAfter 300 give one 500 ms sleep.
                if (msgLine.DelayAfter > 0 || msgLine.DelayBefore > 0)
                {
                    System.Threading.Thread.Sleep(msgLine.DelayAfter + msgLine.DelayBefore);
                    System.Windows.Forms.Application.DoEvents();
                }
            }

        }

        /// <summary>
        /// <para>Handle the display of the message</para>
        /// <para>Simple messages will be displayed using a simple message box rather than a full popup message</para>
        /// </summary>
        /// <param name="msgPayLoad">The message with data relevent to the response.</param>
        public void Handle(EventDisplayMessage msgPayLoad)
        {
            EditorLogger.Log(nameof(Handle) + " (EventDisplayMessage)");
            EditorLogger.Log("  Title: " + msgPayLoad?.Title, LogVerbosity.Detailed);
            EditorLogger.Log("  First Line: " + msgPayLoad?.MessageEx.MessageLines.FirstOrDefault()?.Message, LogVerbosity.Detailed);

            // A null payload only gets logged. No window is shown and no response is set.
            if (msgPayLoad != null)
            {
                EditorLogger.Log("Creating message box view...", LogVerbosity.Detailed);

                dynamic settings = new ExpandoObject();
                settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                settings.Owner = WindowHelper.MainWindow;

                SimpleMessageViewModel model = new SimpleMessageViewModel(msgPayLoad);

                // The beeper starts before the window is shown and is stopped after it closes, so
                // a warning beeps for as long as it is on screen.
                if (msgPayLoad.Type == MessageDisplayType.Warning)
                {
                    EditorLogger.Log("Starting beeper...", LogVerbosity.Detailed);
                    Beeper.Instance.Beep();
                }

                if (model.HasSpecialConstructs)
                {
                    EditorLogger.Log("Handling special constructs...", LogVerbosity.Detailed);

                    // If the message is not shown line by line, all line delays are served before
                    // the window opens.
                    if (!msgPayLoad.MessageEx.LineByLine)
                    {
                        this.PerformDelay(msgPayLoad);
                    }

                    EditorLogger.Log("Showing message...", LogVerbosity.Detailed);
                    // ShowWindow is non-modal, so the loop below keeps the UI pumping until the
                    // model reports that it has closed.
                    WindowManager.ShowWindow(model, null, settings);

                    model.TriggerMessageEx(this.Runner);

                    while (model.IsDisplayed)
                    {
                        EventProcessing.WpfDoEvents();
                    }

                    EditorLogger.Log("Closing message...", LogVerbosity.Detailed);

                    // Drawings made while the message was open are erased once it closes.
                    this.Runner.TriggerEvent(new EventDrawErase());
                }
                else
                {
                    EditorLogger.Log("Showing simple message...", LogVerbosity.Detailed);

                    // A simple message uses a modal dialog, so it returns only after the user has
                    // answered.
                    WindowManager.ShowDialog(model, null, settings);
                }

                if (msgPayLoad.Type == MessageDisplayType.Warning)
                {
                    EditorLogger.Log("Stopping beeper...", LogVerbosity.Detailed);
                    Beeper.Instance.Stop(false);
                }

                // The response is written back into the payload, which is how the sender of the
                // event reads the user's answer.
                msgPayLoad.Response = model.Response;
                EditorLogger.Log(string.Format("Response: {0}", msgPayLoad.Response), LogVerbosity.Detailed);
            }
        }

        public void Handle(EventDraw eventDraw)
        {
            EditorLogger.Log(nameof(Handle) + " (EventDraw)");
            // This uses the line stored by the most recent EventDrawCreate, which is null if no
            // create event has arrived yet.
            McEditor.Draw(eventDraw.Draw, this._drawLine);
        }

        public void Handle(EventDrawCreate eventDrawCreate)
        {
            EditorLogger.Log(nameof(Handle) + " (EventDrawCreate)");
            // Only the most recent line is kept. A new create replaces the previous one.
            this._drawLine = eventDrawCreate.Line;
        }

        public void Handle(EventDrawErase none)
        {
            EditorLogger.Log(nameof(Handle) + " (EventDrawErase)");
            McEditor.DestroyDraw();
        }

        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            EditorLogger.Log(nameof(Initialize));

            SetStatusBarText("Initializing...");

            // This stays true unless the whole database and configuration sequence below finishes.
            // Every early return leaves it set.
            dbLogonFailed = true;

            try
            {
                EditorLogger.Log("Initializing base...", LogVerbosity.Detailed);

                // Initialize methods of the base class.
                base.Initialize();


                EditorLogger.Log("Registering project factory...", LogVerbosity.Detailed);

                // Register project factory
                projectFactory = new McProjectFactory(this);
                // The factory must be registered before solution events are hooked up, so that
                // .mcproj files found while loading can be created.
                RegisterProjectFactory(projectFactory);

                EditorLogger.Log("Creating TestRunManager...", LogVerbosity.Detailed);

                // Create test run manager
                TestRunManager = new TestRunManager(this);

                // Register our commands
                RegisterCommands();

                // Register our Quick Info ETS
                LoadQuickInfo();

                // Configure tracing
                SetTraceSettings();

                EditorLogger.Log("Setting up event handlers...", LogVerbosity.Detailed);

                //Setup DTE event handlers
                SetupSolutionEventHandlers();

                //Setup DTE document event handlers
                SetupDocumentEventHandlers();

                //Setup DTE command event handlers
                SetupCommandEventHandlers();

                // General DTE Event Handling
                SetupDteEventHandlers();

                // ProjectItems Event Handling
                this.SetupProjectItemEventHandlers();

                // Build event handling
                SetupBuildEventHandlers();

                // Window event handling
                SetupWindowEventHandlers();
            }
            catch (MetcalINIException ex)
            {
                // An invalid metcal.ini is fatal. The editor is shut down rather than left running
                // without configuration.
                EditorLogger.Log(ex, "Initializing (metcal.ini)", true);
                SetStatusBarText(ex.Message);

                // Quit MET/CAL Editor. An unhandled exception in Initialize does this anyway.
                DTE.Quit();
                return;
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex, "Initializing", true);

                // Other failures show the message and stack trace, then return, leaving the
                // remaining setup steps and the database logon undone.
                System.Windows.MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace,
                    "MET/CAL Project Package Initialization Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            bool dbInitializationFailed = false;

            try
            {
                EditorLogger.Log("Hiding splash screen...", LogVerbosity.Detailed);

                WindowHelper.ShowWindow("VSSplash", "", false);

                EditorLogger.Log("Logging in...", LogVerbosity.Detailed);

                // If login fails, the method stops here with no permission check and no instrument
                // configuration loaded.
                if (!McEditor.DbOn())
                {
                    EditorLogger.Log("Login was unsuccessful", LogVerbosity.Detailed);
                    dbInitializationFailed = true;
                    return;
                }
                else
                {
                    EditorLogger.Log("Login was successful", LogVerbosity.Detailed);
                }

                dbInitializationFailed = true;

                EditorLogger.Log("Checking if running in demo mode...", LogVerbosity.Detailed);

                // Ensure project and environment are in sync re Test Run (demo) mode
                if (TestRunManager.IsDemoMode() != RunningInDemoMode())
                {
                    TestRunManager.ToggleDemoMode();
                }

                // Set up the test run mode command to reflect our current mode (DB check overrides environment var).
                CheckCommand(McCommands.METCALTestRunCmdSet, 277, TestRunManager.IsDemoMode());

                // Set up the trace options commands to any persisted values
                CheckCommand(McCommands.METCALTraceCmdSet, 258, TraceIeee);
                CheckCommand(McCommands.METCALTraceCmdSet, 259, TraceSerial);
                CheckCommand(McCommands.METCALTraceCmdSet, 261, TraceAccuracy);
                CheckCommand(McCommands.METCALTraceCmdSet, 260, TraceVisa);

                // With MET/CONNECT, this command is disabled and neither the config download nor
                // the edit-permission check is done.
                if (McEditor.UseMetConnect)
                {
                    EditorLogger.Log("Using MET/CONNECT", LogVerbosity.Detailed);
                    EnableCommand(new Guid("16568d73-a1b8-4920-85fa-99980f1eb41d"), 295, false);
                }
                else
                {
                    EditorLogger.Log("Using MET/TEAM", LogVerbosity.Detailed);

                    // When local configuration files are kept, the download is skipped and the
                    // local copies are used as they are.
                    if (!MetcalConfigurationManager.Instance.KeepLocalConfigurationFiles)
                    {
                        // Always download config files first. If the user does not have permission to edit, it does not matter because the
                        // local files are going to be overwritten with the ones from the database.
                        EditorLogger.Log("Downloading configuration files from MET/TEAM...", LogVerbosity.Detailed);
                        // A negative return value means the transfer failed. Startup continues
                        // anyway after the message.
                        if (McEditor.GetOrSetConfigFilesFromDB() < 0)
                        {
                            ShowMessageBox("Failed to save config files to database.");
                        }
                    }

                    EditorLogger.Log("Getting permissions from MET/TEAM...", LogVerbosity.Detailed);

                    // Without edit permission, startup stops here and dbLogonFailed stays true.
                    if (!MetCalConfiguration.GetInstance().IsEnabled(Selmetra.Calibration.Metcal.Enums.SecurableItem.EditDelete_Edit_Procedure))
                    {
                        EditorLogger.Log("User does not have 'Edit' permissions!", LogVerbosity.Detailed);

                        dbInitializationFailed = true;
                        ShowMessageBox("User does not have permissions to edit procedures");
                        return;
                    }
                }

                EditorLogger.Log("Loading instrument configuration file...", LogVerbosity.Detailed);

                // A failed instrument configuration load is reported, but it does not block the
                // logon from being marked successful.
                if (!McEditor.InitInstrumentConfiguration())
                {
                    ShowMessageBox("There was an error loading the instrument configuration file. The file may be corrupt.");
                }

                // This is reached only after login, the permission check and the instrument load
                // have all been attempted without an early return.
                dbLogonFailed = false;
            }
            finally
            {
                if (!dbInitializationFailed)
                {
                    EditorLogger.Log("Failure initializing database interface", LogVerbosity.Detailed);
                    ShowMessageBox("Failure initializing database interface.");
                }
            }
        }

        /// <summary>
        /// Handling of the shut down by releasing resources.
        /// </summary>
        private void dteEvents_OnBeginShutdown()
        {
            EditorLogger.Log("OnBeginShutdown");

            SetStatusBarText("Logging off...");

            // Logoff the database.
            McEditor.DbOff();

            EditorLogger.Log("Terminating command runner...", LogVerbosity.Detailed);

            // Destroy communication interface callbacks and clean up
            // the handle to the interface.
            McEditor.SetCommandRunner(null);

            EditorLogger.Log("Command runner terminated", LogVerbosity.Detailed);

            // Clean up.
            this.metcalConfigDialog = null;
        }

        #endregion
    }
}
