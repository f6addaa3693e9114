/*
 * Registers the package's menu commands and hooks standard Visual Studio commands so the editor
 * can react to saves, builds, item and project additions, and solution open and close.
 * RegisterCommands maps each command set and ID to a handler, sets the starting visibility of
 * command groups, and attaches before- and after-execute handlers, most of which only log and
 * clear the Error List or the Metcal output. The remaining methods report build messages to an
 * output pane and the Error List, flash the Error List caption, and build projects from
 * procedures. The pkm flow briefly points the shared configuration's procedure directory at an
 * unpacked temporary folder and then restores it.
 */
using Caliburn.Micro;
using EnvDTE;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using System;
using System.IO;
using System.Windows.Forms;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    /// </para>
    /// <para>
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </para>
    /// </remarks>
    public sealed partial class METCALProjectPackage : ProjectPackage, IHandle<EventDisplayMessage>, IHandle<EventDrawErase>, IHandle<EventDraw>, IHandle<EventDrawCreate>
    {
        #region Methods

        /// <summary>
        /// Registers the commands for the package
        /// </summary>
        private void RegisterCommands()
        {
            // Wiring runs in three stages: menu commands are bound to handlers, command groups get
            // their starting visibility, then interceptors attach handlers to built-in shell
            // commands. The closing calls redirect recent-file entries and log the current key
            // bindings.
            EditorLogger.Log("RegisterCommands");

            // With no menu command service, no menu commands are bound, but the visibility calls
            // and all interceptors below still run.
            if (OleMenuCommandService != null)
            {
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 265, PublishPackage);

                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 264, NewProjFromProc);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 278, NewProjFromPkm);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 291, CopyCurrentProj);

                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 260, ConfigEditor);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 289, ShowEditorHelp);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 274, ShowFscHelp);

                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 296, FromFolder);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 297, FromSolution);

                // Add event handler for logfile upload button
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 304, CreateLogFileArchive);

                // The File New entries use a command set taken from McCommands rather than a
                // literal GUID string, with their own range of IDs.
                OleMenuCommandService.AddCommand(McCommands.guidFileNewFileGroup, 561, NewFileProcedure);
                OleMenuCommandService.AddCommand(McCommands.guidFileNewFileGroup, 562, NewFileBitmap);
                OleMenuCommandService.AddCommand(McCommands.guidFileNewFileGroup, 563, NewFileText);

                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 262, ShowLibFscWizard);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 263, InsertStructCode);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 275, RectifyLibraryFscXmlFiles);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 276, MergeLibraryFscXmlFiles);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 277, AddDefinitionFilesToSolution);

                // AddOleCommand returns the command object, so a BeforeQueryStatus handler can be
                // attached. ProcessDynamicCommands then runs each time the shell queries this
                // entry, letting its state change with context instead of being fixed here.
                OleMenuCommandService.AddOleCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 290, InsertTag).BeforeQueryStatus += ProcessDynamicCommands;

                // A second command set holds the test-run, register-window, breakpoint and
                // demo-mode commands. IDs such as 260 and 265 also appear in the first set, so a
                // handler is identified by the set and ID together.
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 256, StartTestRun);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 257, StopTestRun);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 258, ShowNRegWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 259, ShowSRegWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 260, ShowORegWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 261, ShowAskFlagWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 276, ShowStatusWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 265, ShowBreakpoints);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 262, TestRunRun);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 263, TestRunStep);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 272, TestRunStepOver);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 273, BreakpointToggle);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 275, BreakpointDelete);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 277, ToggleDemoMode);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 278, ResumeTestRun);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 279, ActivateTestRunWindow);
                OleMenuCommandService.AddCommand("90045376-102A-4F6A-B9A4-54D6CE67CC7B", 280, ShowTestResultsWindow);

                OleMenuCommandService.AddCommand(McCommands.guidMETCALTraceCmdSet, 258, ToggleTraceIeee);
                OleMenuCommandService.AddCommand(McCommands.guidMETCALTraceCmdSet, 259, ToggleTraceSerial);
                OleMenuCommandService.AddCommand(McCommands.guidMETCALTraceCmdSet, 260, ToggleTraceVisa);
                OleMenuCommandService.AddCommand(McCommands.guidMETCALTraceCmdSet, 261, ToggleTraceAccuracy);

                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 272, LaunchMetcalRuntime);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 294, ExtractProjectsFromPxes);
                // Runs straight after ID 294 is bound, so the configuration setting decides
                // whether the command appears from the start.
                this.SetExtractProjectsFromPxesMenuState();
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 288, GenerateTurReport);

                // Add event handler for converting procedures to .pxe files
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 292, RunConsolidator);
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 293, ConvertProcPXE);

                // Add event handler uploading existing pxes to the DB
                OleMenuCommandService.AddCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 295, UploadExistingPXE);

                // Add event handler for New Item from proc
                OleMenuCommandService.AddOleCommand("16568d73-a1b8-4920-85fa-99980f1eb41d", 280, AddNewItemFromProcedure).BeforeQueryStatus += ProcessDynamicAddFromProc;
            }
            else
            {
                // Nothing is thrown here; the package goes on to set up visibility and
                // interceptors without menu commands.
                EditorLogger.Log("Unable to locate menu command service!", LogVerbosity.Light);
            }

            // Initialize command visibility.
            EnableDebugCommands(false);
            // Debug, Metcal and library FSC commands all start disabled or hidden whether or not
            // the service was found, so other code must turn them on when they apply.
            ShowMetcalCommands(false);
            EnableLibraryFscCommands(false);

            EditorLogger.Log("Setting up interceptors...", LogVerbosity.Light);

            // Command to intercept when files are saved.
            VSCommandInterceptor fileSaveInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.VSConstants.GUID_VSStandardCommandSet97, 331);
            // Save gets handlers both before and after it executes, so the package can act on the
            // item before it is written and again once the write is done.
            fileSaveInterceptor.BeforeExecute += HandleSaveProjectItem;
            fileSaveInterceptor.AfterExecute += HandleAfterSaveProjectItem;

            // Command to intercept the save all command .
            VSCommandInterceptor fileSaveAllInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.VSConstants.GUID_VSStandardCommandSet97, 224);
            fileSaveAllInterceptor.BeforeExecute += HandleBeforeSaveAll;

            // Command to intercept the File.NewFile command.
            VSCommandInterceptor fileNewFileInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.VSConstants.GUID_VSStandardCommandSet97, 221);
            fileNewFileInterceptor.BeforeExecute += HandleFileNew;

            // Command to intercept the Project properties command.
            VSCommandInterceptor projectPropertiesInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.VSConstants.GUID_VSStandardCommandSet97, 396);
            projectPropertiesInterceptor.BeforeExecute += HandleProjectProperties;

            // Command to intercept when TUR report is run so we can clear out report folder first
            VSCommandInterceptor projectGenerateTurReportInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet2K, 87);
            projectGenerateTurReportInterceptor.BeforeExecute += HandleGenerateTurReport;

            // Event hanlders for when adding/removing items
            VSCommandInterceptor projectNewItemInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 220);
            // The same ID 220 is also used for addItemFromFileInterceptor below. This one reacts
            // after execution, and the other runs AddAnItem before it.
            projectNewItemInterceptor.AfterExecute += AfterProjectAddNewItem;
            VSCommandInterceptor projectDeleteFileInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 17);
            projectDeleteFileInterceptor.AfterExecute += AfterProjectRemoveProcedure;

            //Includes New Project Fool Proofing
            VSCommandInterceptor addProjectFromFileInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 772);
            // Three command IDs share the AddAProject handler, so each route into adding a project
            // clears the Error List the same way.
            addProjectFromFileInterceptor.BeforeExecute += AddAProject;
            VSCommandInterceptor addProjectMenuInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 216);
            addProjectMenuInterceptor.BeforeExecute += AddAProject;
            VSCommandInterceptor addProjectMenu2Interceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 773);
            addProjectMenu2Interceptor.BeforeExecute += AddAProject;

            //Includes New Item Fool Proofing
            VSCommandInterceptor addItemFromFileInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 220);
            // AddAnItem is attached to three IDs, so each of these add-item routes clears the
            // Error List before it runs.
            addItemFromFileInterceptor.BeforeExecute += AddAnItem;
            VSCommandInterceptor addItemMenuInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 244);
            addItemMenuInterceptor.BeforeExecute += AddAnItem;
            VSCommandInterceptor addItemMenu2Interceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 222);
            addItemMenu2Interceptor.BeforeExecute += AddAnItem;

            // Event hanlders for when opening projects
            VSCommandInterceptor openProjectInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 217);
            openProjectInterceptor.BeforeExecute += OpenProject;
            VSCommandInterceptor openSolutionInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 218);
            openSolutionInterceptor.BeforeExecute += OpenSolution;
            VSCommandInterceptor closeSolutionInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 219);
            // Close runs its cleanup after execution, so test-run state and projects are purged
            // only once the shell has handled the close.
            closeSolutionInterceptor.AfterExecute += CloseSolution;

            // Event hanlders for when building projects/solutions.
            VSCommandInterceptor batchBuildInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 891);
            // Batch, solution and project builds each clear the Metcal output pane before the
            // build starts, so output from an earlier build does not mix with the new one.
            batchBuildInterceptor.BeforeExecute += BeforeBatchBuild;
            VSCommandInterceptor solutionBuildInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 882);
            solutionBuildInterceptor.BeforeExecute += BeforeSolutionBuild;
            VSCommandInterceptor projectBuildInterceptor = new VSCommandInterceptor(this, Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97, 886);
            projectBuildInterceptor.BeforeExecute += BeforeProjectBuild;

            // Event handlers for regular expressions help
            VSCommandInterceptor regularExpressionHelpInterceptor =
                new VSCommandInterceptor(
                    this,
                    Microsoft.VisualStudio.Project.VsMenus.guidStandardCommandSet97,
                    746);
            // The help page opens after the built-in command has run, not in its place.
            regularExpressionHelpInterceptor.AfterExecute += RegularExpressionHelp;

            // The recent-file entries are intercepted and the shortcut mappings logged only after
            // all command wiring above is done.
            this.InterceptMRUs();
            this.OutputCurrentShortcuts();
        }

        /// <summary>
        /// Reads ShowExtractProjectsFromPxesMenu from the MCAppGui section to decide whether
        /// command 294 is shown. A missing key becomes "false". A value that bool.TryParse cannot
        /// read also gives false. For example "True" or " true " shows the command, while "yes" or
        /// "1" hides it.
        /// </summary>
        private void SetExtractProjectsFromPxesMenuState()
        {
            if (!MetcalConfigurationManager.Instance.TryGetValue(
                    EnumHelper.GetEnumDescription(MetcalIniSection.MCAppGui),
                    "ShowExtractProjectsFromPxesMenu",
                    out string showExtractProjectsFromPxesMenu))
            {
                showExtractProjectsFromPxesMenu = "false";
            }

            ShowCommand(
                McCommands.METCALCmdSet,
                294,
                bool.TryParse(showExtractProjectsFromPxesMenu, out var showExtractProjectsFromPxesMenuBool)
                    ? showExtractProjectsFromPxesMenuBool
                    : false);
        }

        /// <summary>
        /// Writes one log line for each command that has a non-empty name, containing its name, ID,
        /// command set GUID and every key binding appended in turn. Commands with an empty name are
        /// skipped.
        /// </summary>
        private void OutputCurrentShortcuts()
        {
            EditorLogger.Log("== Shortcut Mappings ==", LogVerbosity.Light);
            foreach (Command c in DTE.Commands)
            {
                // Bindings is read as an object array for every command, including unnamed ones
                // that are then skipped.
                var bindings = (object[])c.Bindings;
                if (!string.IsNullOrEmpty(c.Name))
                {
                    string cmdListing = string.Format("\tName: {0} ID: {1} Guid: {2}", c.Name, c.ID, c.Guid);
                    foreach (var key in bindings)
                    {
                        cmdListing += "\tBinding: " + key;
                    }

                    EditorLogger.Log(cmdListing, LogVerbosity.Light);
                }
            }

            EditorLogger.Log("== End Shortcut Mappings ==", LogVerbosity.Light);
        }

        /// <summary>
        /// Only logs and clears the Error List, so stale errors from earlier work are gone before a
        /// project is added.
        /// </summary>
        private void AddAProject(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("AddAProject");
            ClearErrorList();
        }

        private void AddAnItem(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("AddAnItem");
            ClearErrorList();
        }

        private void OpenProject(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("OpenProject");
            ClearErrorList();
        }

        private void OpenSolution(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("OpenSolution");
            ClearErrorList();
        }

        /// <summary>
        /// The three build handlers differ only in the name they log. Each empties the Metcal
        /// output pane.
        /// </summary>
        private void BeforeBatchBuild(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("BeforeBatchBuild");
            ClearMetcalOutput();
        }

        private void BeforeSolutionBuild(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("BeforeSolutionBuild");
            ClearMetcalOutput();
        }

        private void BeforeProjectBuild(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("BeforeProjectBuild");
            ClearMetcalOutput();
        }

        private void RegularExpressionHelp(object sender, EventArgs e)
        {
            EditorLogger.Log("RegularExpressionHelp");
            OpenWebPageInDefaultBrowser("http://msdn.microsoft.com/en-us/library/vstudio/2k3te2cs(v=vs.110).aspx");
        }

        private void OpenWebPageInDefaultBrowser(string url)
        {
            EditorLogger.Log("OpenWebPageInDefaultBrowser");
            // The URL is handed straight to Process.Start, which leaves it to the system to choose
            // the program that opens it.
            System.Diagnostics.Process.Start(url);
        }

        private void CloseSolution(object sender, EventArgs e)
        {
            // Steps run in a fixed order: stop any test run, clear the Error List, purge the
            // projects held by the package instance, then clear the Metcal output.
            EditorLogger.Log("CloseSolution");
            TestRunCleanup();
            ClearErrorList();
            METCALProjectPackage.Instance.PurgeProjects();
            METCALProjectPackage.Instance.ClearMetcalOutput();
        }

        private bool RunningInDemoMode()
        {
            EditorLogger.Log("RunningInDemoMode");
            // Reads a static flag from Zaltevik.McEditor. Nothing is cached here, so each call
            // sees the flag's current value.
            return global::Zaltevik.McEditor.DemoMode;
        }

        internal void ReportError(Microsoft.VisualStudio.Shell.Interop.IVsOutputWindowPane output, string project, string file, string error)
        {
            // Sends one message to the Metcal build pane when that pane exists, then to the given
            // output pane. The first letter of the message, compared case-insensitively, sets the
            // severity. For example "E101 bad tag" becomes an Error List error, "w12 unused" a
            // warning, and "Info" a plain line. output must be non-null because it is used without
            // a check.
            EditorLogger.Log("ReportError");

            EditorLogger.Log("  Project: " + project, LogVerbosity.Light);
            EditorLogger.Log("  File: " + file, LogVerbosity.Light);
            EditorLogger.Log("  Error: " + error, LogVerbosity.Light);

            // Write to MetcalOutputWindow pane
            if (BuildOutputPane != null)
            {
                // Without a build pane, the message still reaches the caller's pane and the Error
                // List.
                BuildOutputPane.WriteLine(error);
            }

            // Write to Build Output and Error List windows
            output.Activate();
            // The error test passes the current culture and the warning test passes the invariant
            // culture. Both ignore case.
            if (error.StartsWith("E", true, System.Globalization.CultureInfo.CurrentCulture))
            {
                EditorLogger.Log("Output error...", LogVerbosity.Light);
                // WriteCompileError ties the entry to the project and file, so the Error List
                // entry refers to them.
                output.WriteCompileError(error, project, file, TaskErrorCategory.Error);
                // Don't activate error window during mass conversion so that it doesn't interrupt it's progress.
                if (!McRegistry.IsMassConversion)
                {
                    // Activate error list window (if docked, it will be hovered and shown, if not it will be brought to the foreground)
                    DTE.ToolWindows.ErrorList.Parent.Activate();
                }
            }
            else if (error.StartsWith("W", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                EditorLogger.Log("Output warning...", LogVerbosity.Light);
                output.WriteCompileError(error, project, file, TaskErrorCategory.Warning);
                // Don't activate error window during mass conversion so that it doesn't interrupt it's progress.
                if (!McRegistry.IsMassConversion)
                {
                    // Activate error list window (if docked, it will be hovered and shown, if not it will be brought to the foreground)
                    DTE.ToolWindows.ErrorList.Parent.Activate();
                }
            }
            else
            {
                EditorLogger.Log("Output other...", LogVerbosity.Light);
                // Messages that start with neither letter only go to the pane as text, and the
                // Error List window is not activated.
                output.WriteLine(error);
            }

            // Flash title bar if auto-hidden
            if (DTE.ToolWindows.ErrorList.Parent.AutoHides)
            {
                // Flashing happens only when the Error List is set to auto-hide, where a new entry
                // would otherwise go unseen. It runs for every message type.
                FlashErrorWindow();
            }
        }

        internal void FlashErrorWindow()
        {
            // Stores the current caption, then switches between its upper-case form and the
            // original every 500 ms for five seconds. On the first tick counter is 0 and the
            // caption becomes upper case, on the second it is 1 and the caption goes back, and so
            // on. The first tick at or after the end time stops the timer and puts back the stored
            // caption, so the window keeps its original caption.
            EditorLogger.Log("FlashErrorWindow");
            string caption = DTE.ToolWindows.ErrorList.Parent.Caption;

            // The end time is fixed when flashing starts, so a slow tick shortens the flashing
            // rather than extending it.
            DateTime endTime = DateTime.Now.AddSeconds(5);
            int counter = 0;
            System.Timers.Timer flashTimer = new System.Timers.Timer(500);
            flashTimer.Elapsed += (s, e) =>
            {
                // See if we've reached the end time yet...
                if (DateTime.Now >= endTime)
                {
                    flashTimer.Stop();
                    DTE.ToolWindows.ErrorList.Parent.Caption = caption;
                }
                else
                {
                    // The post-increment tests the old value, so even counts (0, 2, 4 …) show
                    // upper case and odd counts show the original caption.
                    if ((counter++ % 2) == 0)
                    {
                        DTE.ToolWindows.ErrorList.Parent.Caption = caption.ToUpper();
                    }
                    else
                    {
                        DTE.ToolWindows.ErrorList.Parent.Caption = caption;
                    }
                }
            };

            flashTimer.Start();
        }

        private void OpenProcedureAddItem()
        {
            EditorLogger.Log("OpenProcedureAddItem");
            // Passes the package itself to OpenProcedure.Run.
            OpenProcedure.Run(this);
        }

        private void NewProjFromProc()
        {
            EditorLogger.Log("NewProjFromProc");

            // Passes an empty path and false, whereas the pkm flow passes the unpacked short path
            // and true. Cleanup follows every project creation in this file.
            ProjFromProc.CreateProjFromProc(string.Empty, false);
            ProjFromProc.Cleanup();
        }

        private void NewProjFromPkm()
        {
            EditorLogger.Log("NewProjFromPkm");

            // The current procedure directory is saved before anything changes, because the flow
            // below points the shared configuration at a temporary folder and the finally block
            // must restore it.
            string currentProcDir = MetcalConfigurationManager.Instance.ProcedureDirectory;
            try
            {
                EditorLogger.Log("Showing Open File Dialog...", LogVerbosity.Light);
                using (OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    CheckFileExists = true,
                    CheckPathExists = true,
                    DefaultExt = "pkm",
                    Filter = "Pkm Files (*.pkm)|*.pkm",
                    FilterIndex = 0,
                    Multiselect = false,
                    Title = "Select Pkm File",
                    ValidateNames = true
                })
                {
                    // Cancelling returns, but the return still passes through finally. If the
                    // saved directory exists, the settings are saved again, the config files are
                    // uploaded and the selector is reloaded, even though nothing was unpacked.
                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    EditorLogger.Log("Selected: " + openFileDialog.FileName, LogVerbosity.Light);

                    string tempPath = this.MakeTempPath();

                    string tempFilePath = Path.Combine(tempPath, "proc.dir");

                    // An empty proc.dir is created in the temporary folder before unpacking, and
                    // its path is given to PkmUnpack as the target.
                    File.WriteAllText(tempFilePath, string.Empty);

                    EditorLogger.Log("Unpacking pkm file...", LogVerbosity.Light);
                    // When unpacking fails the method only logs and returns. It raises no error,
                    // and finally still restores the settings.
                    if (!global::Zaltevik.McEditor.PkmUnpack(openFileDialog.FileName, tempFilePath))
                    {
                        EditorLogger.Log("Failed to unpack pkm file.", LogVerbosity.Light);
                        return;
                    }

                    // The short form of the temporary path is stored as the procedure directory
                    // and saved at once. The selector reload and project creation below both read
                    // from this path.
                    string shortPath = ShortPath.GetShortPath(tempPath);
                    MetcalConfigurationManager.Instance.ProcedureDirectory = shortPath;
                    MetcalConfigurationManager.Instance.SaveSettings();

                    EditorLogger.Log("Reloading procedure selector...", LogVerbosity.Light);
                    ProcSelectorOpen.Reload(MetcalConfigurationManager.Instance.ProcedureDirectory);

                    EditorLogger.Log("Creating project from procedure...", LogVerbosity.Light);
                    // Passes the short path and true, so the project is built from the unpacked
                    // procedure instead of the configured one.
                    ProjFromProc.CreateProjFromProc(shortPath, true);

                    EditorLogger.Log("Cleaning up...", LogVerbosity.Light);
                    ProjFromProc.Cleanup();

                    // Lets pending window messages be processed before finally reloads the
                    // selector with the restored directory.
                    Application.DoEvents();
                }
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);
                // The exception is logged and rethrown unchanged. finally still runs first, so the
                // configuration is restored before the caller sees the error.
                throw;
            }
            finally
            {
                EditorLogger.Log("Finishing up...", LogVerbosity.Light);
                // Restoring depends on the saved directory still existing. If it does not, the
                // configuration keeps whatever this method last set: the temporary short path if
                // that step was reached, otherwise the original value. No upload or reload happens
                // in that case.
                if (Directory.Exists(currentProcDir))
                {
                    MetcalConfigurationManager.Instance.ProcedureDirectory = currentProcDir;
                    MetcalConfigurationManager.Instance.SaveSettings();
                    EditorLogger.Log("Uploading configuration files to server...", LogVerbosity.Light);
                    // The upload runs only after the restored directory has been saved, so the
                    // uploaded config files hold the original directory and not the temporary one.
                    CommonUtils.UploadConfigFilesToDB();
                    EditorLogger.Log("Reloading procedure selector...", LogVerbosity.Light);
                    ProcSelectorOpen.Reload(MetcalConfigurationManager.Instance.ProcedureDirectory);
                }
            }
        }

        #endregion
    }
}
