namespace Selmetra.Metcal.Editor.Project
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Shell;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;
    using Microsoft.Win32;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Text.Editor;
    using SharpHook;
    using Selmetra.Metcal.Editor.TestRunResults;
    using global::Zaltevik;
    using Selmetra.Metcal.Editor.Project.Helpers;
    using Selmetra.Calibration.Metcal;
    using Selmetra.Calibration.Metcal.Helpers;
    using Task = System.Threading.Tasks.Task;
    using Selmetra.Calibration.Metcal.Configuration;

    internal partial class TestRunManager : IDisposable
    {
        #region Fields

        private bool _debugMessageShown;
        private TaskPoolGlobalHook _hook;
        private bool isShiftPressed;
        private bool isControlPressed;
        private bool isAltPressed;
        private global::Zaltevik.TestRun currentTestRun;
        private string procUnderTest;
        private string initialProc;                     // the proc that was first loaded in the TestRun
        private string fileUnderTest;                   // this might be a temporary file in the case where no project is involved
        private int currentLine;
        private bool stepMode;
        private bool demoMode;
        private bool tagUIShowWasSet;
        private bool origTagUIShowValue;
        private Brush originalBackground;
        private Dictionary<string, EnvDTE.ProjectItem> procMap;
        private Dictionary<string, EnvDTE.Window> tempProcs;            // used internally to keep track of windows used to show procs referenced from another proc (not in any project)
        private Dictionary<string, EnvDTE.Window> procWindows;          // used to tell VS to jump from one "proc" window to another while stepping through the procedures
        private HashSet<EnvDTE.Window> procWindowsChanged;              // used to determine, which, if any changes were made to referenced procedures (which are opened read-only)
        private HashSet<EnvDTE.Window> procWindowsAlreadyOpen;          // used to determine which read-only procedures were already opened (so they should stay opened)
        private List<IWpfTextView> textViews;                           // text views that were disabled... for disabling and restoring

        /// <summary>
        /// Stores the file list before a debug session so it can be restored afterwards.
        /// </summary>
        private Dictionary<string, string> fileMRUList;

        #endregion

        #region Events

        public event TestRunStoppedEvent TestRunStopped;
        public event BreakpointsChangedEvent BreakpointsChanged;
        public event TestRunBreakEvent TestRunBreak;

        #endregion

        #region Private Properties
        private METCALProjectPackage Package { get; }

        private METCAL Metcal
        {
            get { return Package.Metcal; }
        }
        #endregion

        #region Public Properties

        public ObservableCollection<RegisterData> NRegData { get; }
        public ObservableCollection<RegisterData> SRegData { get; }
        public ObservableCollection<RegisterData> ORegData { get; }
        public ObservableCollection<RegisterData> AskData { get; }
        public ObservableCollection<RegisterData> StatusData { get; }

        public Dictionary<string, List<int>> BreakPoints { get; }
        public TestRunResultsBootstrapper TestRunResults { get; set; }

        /// <summary>
        /// Gets a value indicating whether a test run is running.
        /// </summary>
        public bool IsTestRunRunning { get; private set; }

        public IWpfTextView TextViewUnderTest { get; set; }

        /// <summary>
        /// Gets or sets the name of the file under test
        /// </summary>
        /// <remarks>
        /// Will be saved as the example file for the procedure in
        /// project mode;  the temporary file path in non-project mode
        /// </remarks>
        public string TempFilePath { get; set; }

        /// <summary>
        /// A file name (not including path) for the file that's under test.
        /// </summary>
        public string FileUnderTest
        {
            get
            {
                return Path.GetFileName(fileUnderTest);
            }
        }

        #endregion

        /// <summary>
        /// Sets up the proc for showing tag sections.  Saves the current procedure section selection dialog setting
        /// and turns off the dialog if there aren't any procedure tags in the file.
        /// </summary>
        /// <remarks>
        /// required for showing tagged sections
        /// </remarks>
        internal void SetProcedureSectionUI()
        {
            try
            {
                // Avoid a sitiuation where showing the list dialog is needed but user has
                // disabled it - we need to save the setting and restore it when the Test Run is done
                tagUIShowWasSet = false;

                string[] code = TextViewUnderTest.TextBuffer.CurrentSnapshot.GetText().Split(new[] { "\r\n" }, StringSplitOptions.None);

                if (!HasProcedureTags(code))
                {
                    // Always need to save UI Tag Show setting, if there are no tags in
                    // the project - we need to temporarily turn off the UI Tag Show property.
                    tagUIShowWasSet = true;
                    origTagUIShowValue = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.ShowProcedureSectionSelectionDialog;
                    Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.ShowProcedureSectionSelectionDialog = false;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "MET/CAL Editor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Checks the current file (array of lines) to see if it contains procedure tags
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool HasProcedureTags(string[] code)
        {
            return code.Where(t => t.Trim().StartsWith("#") && t.ToLower().Contains("tag.name")).Any();
        }

        /// <summary>
        /// Starts or restarts a run of a file. With a project, the compiled proc is taken from the
        /// project map and the PXE configuration is loaded; otherwise the file is read and fully
        /// compiled. A failed compile returns early, and the finally block still closes temp proc
        /// windows, restores the MRU list and restores proc windows.
        /// </summary>
        public void StartTestRun(McProjectNode project, string file, bool restart)
        {
            // Views dimmed by an earlier run are forgotten here. originalBackground is only
            // captured while it is null, so the first saved brush wins until QuitTestRun resets
            // it.
            textViews.Clear();
            if (TextViewUnderTest != null)
            {
                if (originalBackground == null)
                    originalBackground = TextViewUnderTest.Background;
                TextViewUnderTest.Background = ThemeHelper.ActiveColorScheme.DisabledWindowBackground;
                textViews.Add(TextViewUnderTest);
            }

            stepMode = true;
            fileUnderTest = file; // Temporary file when there is no project

            // Back up file MRU list
            BackupFileMRUList();

            // Clear the Metcal exception in case it's still set.
            Package.ClearMetcalOutput();

            IntPtr mainWindowHandle;

            // The dialog owner handle lets the runtime parent its windows to the main window.
            Package.UIShell.GetDialogOwnerHwnd(out mainWindowHandle);
            global::Zaltevik.RunTimeWindow.Set(mainWindowHandle);

            string traceFile = string.Empty;

            try
            {
                McRegistry.McByteLoader = new global::Zaltevik.McByteLoader();
                // This handler is paired with the removal in QuitTestRun, which clears
                // McByteLoader when the run stops.
                TestRunStopped += TestRunManager_TestRunStopped_McByteLoader;

                global::Zaltevik.Proc proc = null;

                if (project != null)
                {
                    traceFile = project.PathPxe;

                    // Load configuration and traces
                    Pxe pxe = new Pxe(project.PathPxe);
                    global::Zaltevik.McEditor.LibSetDefinition(pxe);
                    // McRegistry reads from the PXE file only while IsTestRun is false, so the
                    // flag is turned off just for the loader construction and then put back.
                    bool swTr = Package.IsTestRun;
                    Package.IsTestRun = false; // Just because McRegistry class always read from PXE file
                    McRegistry.PxeByteLoader = new global::Zaltevik.PxeByteLoader(pxe);
                    Package.IsTestRun = swTr;

                    TestRunStopped += TestRunManager_TestRunStopped_PxeByteLoader;

                    // Load procedure trace
                    Dictionary<string, global::Zaltevik.Proc> map = project.GetCompiledMapFullPath();
                    // The map is keyed by full path, so file must be a full path for the project
                    // lookup to hit; on a miss the code falls through to compiling the file
                    // directly.
                    if (map.ContainsKey(file))
                    {
                        proc = map[file];
                    }
                }

                if (proc == null)
                {
                    // File is not found in the project, so read and compile it
                    traceFile = file;

                    proc = new global::Zaltevik.Proc();
                    global::Zaltevik.ProcExt.ReadFile(proc, file);
                    if (!Package.DoFullCompile(proc, file, project))
                    {
                        // A failed full compile returns with no run started; IsTestRunRunning
                        // stays false and no hooks are installed.
                        return;
                    }
                }
                else
                {
                    // File is found in the project, just compile it
                    if (!Metcal.CompileProcedure(proc))
                    {
                        return;
                    }
                }

                currentTestRun.Proc = proc;

                // Names[0] is the proc's primary name. It is used as the key for procWindows and
                // as the INSTRUMENT status value.
                procUnderTest = proc.Names[0];
                initialProc = procUnderTest;
                Package.UpdateTextView(TextViewUnderTest, proc);

                procWindows.Clear();

                if (project != null)
                {
                    traceFile = Path.GetFileName(file);
                    // The window is looked up by file name alone, so it must already be open in
                    // the DTE; otherwise the catch reports a start error.
                    EnvDTE.Window win = Package.DTE.Windows.Item(Path.GetFileName(file));
                    win.Document.ReadOnly = true;
                    procWindows.Add(initialProc, win);
                    // It is added to both sets, so RestoreProcWindows keeps the window open but
                    // always undoes it back to its saved state.
                    procWindowsAlreadyOpen.Add(win);    // keep track of this, so it can be closed, if not changed - see RestoreProcWindows()
                    procWindowsChanged.Add(win);    // always close procedure under test
                }

                // i08057 7/31/2018
                // starting a test run, so clear register values
                // i08107 9/4/2018: if restarting, everything already precompiled so just make
                // sure registers are in sync
                if (restart)
                {
                    // Restart and Go both return 1 on a successful start; any other value quits
                    // the run at once and returns.
                    int nStart = currentTestRun.Restart();
                    if (nStart != 1)
                    {
                        QuitTestRun();
                        return;
                    }

                    // On restart the registers are cleared and seeded with INSTRUMENT and
                    // REVISION, so the panes match a fresh start.
                    NRegData.Clear();
                    SRegData.Clear();
                    ORegData.Clear();
                    StatusData.Clear();

                    UpdateRegData(StatusData, new RegisterData("INSTRUMENT", proc.Names[0]));
                    UpdateRegData(StatusData, new RegisterData("REVISION", proc.Revision));
                }
                else
                {
                    if (TextViewUnderTest != null)
                    {
                        // Show the text view as disabled
                        if (originalBackground == null)
                            originalBackground = TextViewUnderTest.Background;
                        TextViewUnderTest.Background = ThemeHelper.ActiveColorScheme.DisabledWindowBackground;
                        textViews.Add(TextViewUnderTest);

                        // Go begins at the caret line, as a zero-based line number taken from the
                        // snapshot.
                        currentLine = TextViewUnderTest.Caret.ContainingTextViewLine.Start.GetContainingLine().LineNumber;
                        currentTestRun.CurrentLine = currentLine;
                    }

                    int nStart = currentTestRun.Go();
                    if (nStart != 1)
                    {
                        QuitTestRun();
                        return;
                    }
                }

                IsTestRunRunning = true;

                currentTestRun.DemoMode = demoMode;

                // Rebuilt each run so project names map to the current project items; AddToProcMap
                // throws on a duplicate proc name.
                procMap.Clear();

                // store in Dictionary for opening procedure - makes it easier to determine if it's in the currently loaded project
                // and find it, if so.
                if (project != null)
                {
                    AddToProcMap(project);
                }

                // This sends the first LineChanged before stepping. stepMode is true here, so it
                // raises TestRunBreak instead of stepping.
                LineChanged(new LineMessage(procUnderTest, currentLine));

                if (TestRunResults == null)
                    ShowTestResultsWindow();
                else
                    TestRunResults.Clear();

                // Hooks are installed only after a successful start; ClearTestRunHooks in
                // QuitTestRun detaches them.
                SetUpTestRunHooks();

                TestRunStep();
            }
            catch (Exception e)
            {
                EditorLogger.Log("Exception working with file: " + traceFile, LogVerbosity.Normal);
                EditorLogger.Log(e, true);
                Package.OutputPaneMetcal.Error($"An error occurred starting the test run: {e.Message}. Try rebuilding the project or solution before attempting to debug the procedure.");
            }
            finally
            {
                // Close all temporary proc text editors
                foreach (KeyValuePair<string, EnvDTE.Window> item in tempProcs)
                {
                    // The window is closed unsaved and then its temp file deleted. Failures are
                    // ignored so one bad entry does not stop cleanup of the rest.
                    try
                    {
                        item.Value.Close(EnvDTE.vsSaveChanges.vsSaveChangesNo);
                        File.Delete(item.Key);
                    }
                    catch { }
                }
                tempProcs.Clear();

                // Restore file MRU list
                RestoreFileMRUList();

                // Restore Windows
                RestoreProcWindows();
            }
        }

        /// <summary>
        /// The dispose-and-null block runs twice, but the second pass always sees null, so it only
        /// repeats the clear.
        /// </summary>
        private void TestRunManager_TestRunStopped_PxeByteLoader(object sender, EventArgs e)
        {
            IDisposable dispose = McRegistry.PxeByteLoader as IDisposable;
            if (dispose != null)
                dispose.Dispose();
            McRegistry.PxeByteLoader = null;

            IDisposable dispose1 = McRegistry.PxeByteLoader as IDisposable;
            if (dispose1 != null)
                dispose1.Dispose();
            McRegistry.PxeByteLoader = null;
            global::Zaltevik.McEditor.LibClearDefinition();
        }

        private void TestRunManager_TestRunStopped_McByteLoader(object sender, EventArgs e)
        {
            McRegistry.McByteLoader = null;
        }

        /// <summary>
        /// The results window follows the main window: it minimizes when the main window is
        /// minimized and is restored otherwise.
        /// </summary>
        private void WindowEvents_WindowMoved(EnvDTE.Window Window, int Top, int Left, int Width, int Height)
        {
            if (TestRunResults == null || Package == null || Package.DTE == null || Package.DTE.MainWindow == null)
            {
                return;
            }

            if (Package.DTE.MainWindow.WindowState == EnvDTE.vsWindowState.vsWindowStateMinimize)
            {
                TestRunResults.Minimize();
            }
            else
            {
                TestRunResults.RestoreWindow();
            }
        }

        public void StopTestRun()
        {
            currentTestRun.Stop();
        }

        public void TestRunCleanup()
        {
            currentTestRun.Cleanup();
        }

        private void RestoreProcWindows()
        {
            // Read-only is cleared first because Undo may be unavailable on a read-only document,
            // and the undo loop below needs it.
            foreach (KeyValuePair<string, EnvDTE.Window> pair in procWindows)
            {
                pair.Value.Document.ReadOnly = false;   // Undo may not be available if the file is read-only

                // The proc under test and windows that were open before the run stay open; only
                // windows this run opened are closed, unsaved.
                if (pair.Key.Equals(initialProc) || procWindowsAlreadyOpen.Contains(pair.Value))
                {
                    // never close the procedure under test or procedures that were already open
                    if (procWindowsChanged.Contains(pair.Value))
                    {
                        EnvDTE.Document doc = pair.Value.Document;
                        // Undo runs until the document is back at its saved state, which removes
                        // the markup that UpdateTextView added while stepping. This only ends if
                        // the undo history reaches the saved point.
                        while (!doc.Saved)
                        {
                            doc.Undo(); // Restore to original
                        }
                    }
                }
                else
                {
                    try
                    {
                        pair.Value.Close(EnvDTE.vsSaveChanges.vsSaveChangesNo);
                    }
                    catch { }
                }
            }
            procWindows.Clear();
            procWindowsChanged.Clear();
            procWindowsAlreadyOpen.Clear();

            // Cleared so a later lookup by initialProc cannot match a window from a finished run.
            initialProc = string.Empty;
        }

        public void QuitTestRun()
        {
            ClearTestRunHooks();

            try
            {
                if (tagUIShowWasSet)
                {
                    Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.ShowProcedureSectionSelectionDialog = origTagUIShowValue;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "MET/CAL Editor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            tagUIShowWasSet = false;

            IsTestRunRunning = false;

            // Subscribers run before the views are restored and the run is quit, so the
            // byte-loader handlers hooked up in StartTestRun release their loaders while the test
            // run still exists.
            if (TestRunStopped != null)
                TestRunStopped(this, EventArgs.Empty);

            // originalBackground is nulled after its first use, so only the first non-null view in
            // the list gets the saved brush back; the other views keep the disabled background.
            foreach (IWpfTextView textView in textViews)
            {
                if (textView != null && originalBackground != null)
                {
                    textView.Background = originalBackground;
                    originalBackground = null;
                }
            }
            textViews.Clear();
            TextViewUnderTest = null;

            // Windows are restored only after the run is quit, so the undo loop in
            // RestoreProcWindows works on documents the run is no longer stepping through.
            currentTestRun.Quit();
            RestoreProcWindows();

            // Both handlers are added on every StartTestRun, so they must be removed here;
            // otherwise a second run would fire them twice and dispose the next run's loaders
            // early.
            TestRunStopped -= TestRunManager_TestRunStopped_McByteLoader;
            TestRunStopped -= TestRunManager_TestRunStopped_PxeByteLoader;
        }

        /// <summary>
        /// Turning off step mode makes LineChanged keep stepping until a breakpoint or a null file.
        /// </summary>
        public void TestRunRun()
        {
            if (currentTestRun != null)
            {
                stepMode = false;
                currentTestRun.Step();
            }
        }

        /// <summary>
        /// Step mode makes the next LineChanged raise TestRunBreak instead of auto-stepping.
        /// </summary>
        public void TestRunStep()
        {
            if (currentTestRun != null)
            {
                // Bring the window of the proc under test to the front
                if (procWindows.ContainsKey(procUnderTest))
                {
                    procWindows[procUnderTest].Activate();
                }

                stepMode = true;
                currentTestRun.Step();
            }
        }
        #region Delegate methods

        #region UpdateNRegData
        /// <summary>
        /// Update the register data for the NRegData
        /// </summary>
        private void UpdateNRegData(RegisterData regData)
        {
            UpdateRegData(NRegData, regData);
        }
        #endregion

        #region UpdateSRegData
        /// <summary>
        /// Update the register data for the SRegData
        /// </summary>
        private void UpdateSRegData(RegisterData regData)
        {
            UpdateRegData(SRegData, regData);
        }
        #endregion

        #region UpdateORegData
        /// <summary>
        /// Update the register data for the ORegData
        /// </summary>
        private void UpdateORegData(RegisterData regData)
        {
            UpdateRegData(ORegData, regData);
        }
        #endregion

        #region UpdateAskData
        /// <summary>
        /// Update the register data for the AskData
        /// </summary>
        private void UpdateAskData(RegisterData regData)
        {
            UpdateRegData(AskData, regData);
        }
        #endregion

        #region UpdateStatusData
        /// <summary>
        /// Update the register data for the StatusData
        /// </summary>
        private void UpdateStatusData(RegisterData regData)
        {
            UpdateRegData(StatusData, regData);
        }
        #endregion

        #region OnProcChanged
        /// <summary>
        /// Update proc under test
        /// </summary>
        private void OnProcChanged(object proc)
        {
            UpdateProcUnderTest(proc as global::Zaltevik.Proc);
        }
        #endregion

        #region OnLineChanged
        /// <summary>
        /// Line has changed
        /// </summary>
        private void OnLineChanged(LineMessage lineMessage)
        {
            LineChanged(lineMessage);
        }
        #endregion

        #region OnTraceMessage
        /// <summary>
        /// Update trace window
        /// </summary>
        private void OnTraceMessage(TraceMessage traceMessage)
        {
            UpdateTraceWindow(traceMessage);
        }
        #endregion

        /// <summary>
        /// The INSTRUMENT status is updated with the previous proc name before procUnderTest is
        /// reassigned. In run mode this calls Step again for each line, so the run continues
        /// through this callback.
        /// </summary>
        private void LineChanged(LineMessage lineMessage)
        {
            UpdateRegData(StatusData, new RegisterData("INSTRUMENT", procUnderTest));
            procUnderTest = lineMessage.File;
            if (procUnderTest == null || stepMode || IsBreakpoint(lineMessage))
            {
                if (TestRunBreak != null)
                {
                    TestRunBreak(this, EventArgs.Empty);
                }
            }
            else
            {
                currentTestRun.Step();
            }
        }

        /// <summary>
        /// Breakpoint keys are lower-cased proc names, to match AddRemoveBreakpoint; the file name
        /// is lowered here too. A null File never gets here because LineChanged checks for null
        /// first.
        /// </summary>
        private bool IsBreakpoint(LineMessage lineMessage)
        {
            if (BreakPoints.ContainsKey(lineMessage.File.ToLower()) && BreakPoints[lineMessage.File.ToLower()].Contains(lineMessage.Number))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every name a compiled proc has maps to its project item. Dictionary.Add throws if two
        /// files define the same name.
        /// </summary>
        private void AddToProcMap(McProjectNode mcProject)
        {
            Dictionary<string, global::Zaltevik.Proc> map = mcProject.GetCompiledMapFullPath();

            // The map of full filenames to procs.

            foreach (McFileNode f in mcProject.FileNodes)
            {
                string fullPath = f.FullPath;
                if (map.ContainsKey(fullPath))
                {
                    foreach (string n in map[fullPath].Names)
                    {
                        procMap.Add(n, f.DteProjectItem);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the editor to a newly entered proc. A project proc uses its project window. Any
        /// other proc is written to a temp .mc file under the user data folder, and that file is
        /// deleted when StartTestRun's finally block runs.
        /// </summary>
        private void UpdateProcUnderTest(global::Zaltevik.Proc proc)
        {
            string strName = proc.Names[0];

            // Re-entering the same proc changes nothing, which avoids reopening or re-dimming its
            // window.
            if (strName == procUnderTest)
                return;

            // Try to find the proc file in the project
            if (procMap.ContainsKey(strName))
            {
                EnvDTE.ProjectItem item = procMap[strName];
                EnvDTE.Window win;

                if (!procWindows.ContainsKey(strName))
                {
                    if (item.get_IsOpen(EnvDTE.Constants.vsViewKindAny))
                    {
                        item.Document.Activate();
                        win = item.Document.ActiveWindow;
                        procWindows.Add(strName, win);
                        // Already-open windows are kept open by RestoreProcWindows; adding them to
                        // procWindowsChanged below means they are undone instead.
                        procWindowsAlreadyOpen.Add(win);    // keep track of this, so it can be closed, if not changed - see RestoreProcWindows()
                    }
                    else
                    {
                        // Open and make read-only
                        EnvDTE.Window temp = item.Open(EnvDTE.Constants.vsViewKindTextView);
                        temp.Activate();
                        temp.Document.ReadOnly = true;
                        procWindows.Add(strName, temp);
                        win = temp;
                    }
                }
                else
                {
                    procWindows[strName].Activate();
                    win = procWindows[strName];
                }

                if (win != null)
                {
                    // The document is made writable so UpdateTextView can edit it.
                    // RestoreProcWindows later undoes those edits because the window is added to
                    // procWindowsChanged.
                    win.Document.ReadOnly = false;
                    METCALProjectPackage.Instance.UpdateTextView(Package.ActiveTextView, proc);
                    procWindowsChanged.Add(win);    // Remember to close this proc on test run end
                }

                procUnderTest = strName;
                TextViewUnderTest = Package.ActiveTextView;
            }

            // Proc not found, maybe because it's in another project
            else
            {
                // Not in a project...open the  proc as a text file.  The CallStack component will not be fully functional in this case.
                // When you show the call stack for the proc the line numbers will not match up and when you double-click
                // the line number the line that is actually clicked on will appear in the Read-only temporary file.

                // Dump Proc in a temporary file
                StringBuilder sb = new StringBuilder();
                foreach (string s in proc.Lines())
                {
                    sb.AppendLine(s);
                }

                string dir = Path.Combine(METCALProjectPackage.Instance.UserLocalDataPath, "temp");
                string file = Path.Combine(dir, METCALProjectPackage.ToUseableFileName(strName, ".mc"));

                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                if (tempProcs.ContainsKey(file))
                {
                    tempProcs[file].Activate();
                }
                else
                {
                    EnvDTE.Window temp = METCALProjectPackage.Instance.OpenTempProc(file, sb.ToString());
                    temp.Activate();
                    // This repeats the outer check; Add would throw on a duplicate key.
                    if (!tempProcs.ContainsKey(file))
                    {
                        tempProcs.Add(file, temp);
                    }
                }

                procUnderTest = strName;
                TextViewUnderTest = METCALProjectPackage.Instance.ActiveTextView;
            }

            // Show the text view as disabled
            if (TextViewUnderTest != null)
            {
                if (originalBackground == null)
                    originalBackground = TextViewUnderTest.Background;
                TextViewUnderTest.Background = ThemeHelper.ActiveColorScheme.DisabledWindowBackground;
                if (!textViews.Contains(TextViewUnderTest))
                    textViews.Add(TextViewUnderTest);
            }
            UpdateRegData(StatusData, new RegisterData("REVISION", proc.Revision));
            UpdateRegData(StatusData, new RegisterData("INSTRUMENT", strName));
        }

        /// <summary>
        /// Replaces, adds or removes an entry by name, searching from the end so the last match
        /// wins. When removing, a name such as "X : NAME" is matched by its third space-separated
        /// token; for "N : R1" that is "R1". A HEAD entry whose value is blank is treated as a
        /// removal.
        /// </summary>
        private void UpdateRegData(ObservableCollection<RegisterData> container, RegisterData regData)
        {
            int indexOfRegisterData = -1;
            foreach (RegisterData data in container.Reverse())
            {
                string name = data.Name;
                if (regData.Remove && name.Contains(" : "))
                {
                    name = name.Split(' ')[2];
                }
                if (name == regData.Name)
                {
                    indexOfRegisterData = container.IndexOf(data);
                    break;
                }
            }
            Delay(regData.DelayBefore);
            if (regData.Value != null && regData.Name.Contains("HEAD") && string.IsNullOrWhiteSpace(regData.Value.ToString()))
            {
                regData.Remove = true;
            }
            if (regData.Remove)
            {
                if (indexOfRegisterData >= 0)
                {
                    container.RemoveAt(indexOfRegisterData);
                }
            }
            else
            {
                if (indexOfRegisterData < 0)
                {
                    container.Add(regData);
                }
                else
                {
                    // The entry is replaced in place so its position in the observable list does
                    // not change.
                    container.RemoveAt(indexOfRegisterData);
                    container.Insert(indexOfRegisterData, regData);
                }
                // A STATUS value in any case is mirrored to the status bar, and a blank value
                // clears it.
                if (regData.Name.Equals("status", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!string.IsNullOrWhiteSpace(regData.Value?.ToString()))
                        METCALProjectPackage.Instance.SetStatusBarText(string.Format("STATUS - {0}", regData.Value));
                    else
                        METCALProjectPackage.Instance.SetStatusBarText(string.Empty);
                }
            }
            Delay(regData.DelayAfter);
        }

        /// <summary>
        /// This is a busy wait that keeps pumping WPF events so the UI stays live. It blocks the
        /// calling thread for the full delay, and zero or negative delays return at once.
        /// </summary>
        private void Delay(int milliseconds)
        {
            if (milliseconds > 0)
            {
                // Keep processing UI events while waiting
                DateTime now = DateTime.Now;
                while ((DateTime.Now - now).TotalMilliseconds < milliseconds)
                {
                    EventProcessing.WpfDoEvents();
                }
            }
        }

        private void UpdateTraceWindow(TraceMessage message)
        {
            Package.OutputPaneTrace.WriteLine(message.Text);
        }

        /// <summary>
        /// Add or remove a line to/from the dictionary for a particular file.
        /// </summary>
        /// <param name="textView">The text view of the current proc</param>
        /// <param name="lineNum">The line number</param>
        public void AddRemoveBreakpoint(ITextView textView, int lineNum)
        {
            // Breakpoints are keyed by the lower-cased proc name, so the lookup ignores case; a
            // buffer with no proc name is ignored.
            string procName = METCALProjectPackage.Instance.GetProcNameFromTextBuffer(textView.TextBuffer);
            if (string.IsNullOrWhiteSpace(procName))
            {
                return;
            }
            if (!BreakPoints.ContainsKey(procName.ToLower()))
            {
                // First time for this file.
                BreakPoints.Add(procName.ToLower(), new List<int>() { lineNum });
            }
            else
            {
                List<int> lines = BreakPoints[procName.ToLower()];
                if (lines.Contains(lineNum))
                {
                    // Found, so delete it.
                    lines.Remove(lineNum);
                }
                else
                {
                    // Not found, so add it.
                    lines.Add(lineNum);
                }
            }
            if (BreakpointsChanged != null)
            {
                BreakpointsChanged(this, EventArgs.Empty);
            }
        }

        public void DeleteAllBreakpoints()
        {
            BreakPoints.Clear();
            if (BreakpointsChanged != null)
            {
                BreakpointsChanged(this, EventArgs.Empty);
            }
        }

        public void UpdateBreakpoints()
        {
            if (BreakpointsChanged != null)
            {
                BreakpointsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Always returns true. The mode is kept even with no run active and is applied when the
        /// next run starts.
        /// </summary>
        public bool ToggleDemoMode()
        {
            demoMode = !demoMode;
            if (currentTestRun != null)
            {
                currentTestRun.DemoMode = demoMode;
            }
            return true;
        }

        public bool IsDemoMode()
        {
            return demoMode;
        }

        public void ShowTestResultsWindow()
        {
            if (TestRunResults == null)
                TestRunResults = new TestRunResultsBootstrapper(Package.Runner);
            else
                TestRunResults.BringToTop();
        }

        /// <summary>
        /// Backup file MRU list before a debug session
        /// </summary>
        private void BackupFileMRUList()
        {
            // The list is replaced before reading, so if the key is missing or the read fails the
            // restore writes back an empty list.
            fileMRUList = new Dictionary<string, string>();
            try
            {
                string version = VersionHelper.GetShortVersion();
                RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Selmetra\\mce32\\" + version + "\\FileMRUList", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (RegKey != null)
                {
                    foreach (string name in RegKey.GetValueNames())
                    {
                        // DoNotExpandEnvironmentNames keeps raw %VAR% paths, and the restore
                        // writes them back as ExpandString.
                        string path = RegKey.GetValue(name, "", RegistryValueOptions.DoNotExpandEnvironmentNames) as string;
                        fileMRUList.Add(name, path);
                    }
                    RegKey.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Restore file MRU list after a debug session
        /// </summary>
        private void RestoreFileMRUList()
        {
            try
            {
                string version = VersionHelper.GetShortVersion();
                RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Selmetra\\mce32\\" + version + "\\FileMRUList", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (RegKey != null)
                {
                    // Erase remaining MRU information.
                    foreach (string name in RegKey.GetValueNames())
                    {
                        RegKey.DeleteValue(name);
                    }

                    // Restore
                    foreach (KeyValuePair<string, string> kvp in fileMRUList)
                    {
                        RegKey.SetValue(kvp.Key, kvp.Value, RegistryValueKind.ExpandString);
                    }
                    RegKey.Close();
                }
            }
            catch { }
        }

        #region Key processing (from Sharphook)
        /// <summary>
        /// Sets up the global keyboard hooks and event handlers for the test run.
        /// </summary>
        private void SetUpTestRunHooks()
        {
            EditorLogger.Log(nameof(SetUpTestRunHooks));

            try
            {
                // Modifier state is reset because releases that happened while no handler was
                // attached were never seen.
                isShiftPressed = false;
                isControlPressed = false;
                isAltPressed = false;

                // The hook is created once and reused. Only the handlers are attached here and
                // detached in ClearTestRunHooks.
                if (_hook == null)
                {
                    _hook = new TaskPoolGlobalHook();
                }
                _hook.KeyPressed += HookOnKeyPressed;
                _hook.KeyReleased += HookOnKeyReleased;
                _hook.RunAsync();
            }
            catch (Exception x)
            {
                EditorLogger.Log(x, true);
            }
        }

        /// <summary>
        /// Filter sharphook when MetCal Editor or Test Run Results are the active windows
        /// </summary>
        private bool IsKeypressFromSupportedWindow()
        {
            // The active window title plus ";" must appear inside the main caption plus ";Test
            // Results;". This matches the editor's main window or the Test Results window, and
            // also a window whose title is a trailing part of the caption.
            string mainWindowCaption = Package.DTE.MainWindow.Caption + ";Test Results;";
            string windowText = WindowUtilities.GetActiveWindowText() + ";";
            return mainWindowCaption.Contains(windowText);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread. Stop is marshalled to the UI
        /// dispatcher; the other commands call the package directly. Each shortcut fires only when
        /// no other modifier is held.
        /// </summary>
        private void HookOnKeyPressed(object sender, KeyboardHookEventArgs e)
        {
            if (!IsKeypressFromSupportedWindow())
            {
                return;
            }

            EditorLogger.Log(string.Format("Test Run KeyPressed Before - keycode: {0} SHIFT: {1} CONTROL: {2} ALT: {3}", e.Data.KeyCode, isShiftPressed, isControlPressed, isAltPressed), LogVerbosity.Diagnostic);
            try
            {
                switch (e.Data.KeyCode)
                {
                    case SharpHook.Native.KeyCode.VcLeftAlt:
                    case SharpHook.Native.KeyCode.VcRightAlt:
                        // user has pressed an alt key
                        isAltPressed = true;
                        break;
                    case SharpHook.Native.KeyCode.VcLeftControl:
                    case SharpHook.Native.KeyCode.VcRightControl:
                        // user has pressed a control key
                        isControlPressed = true;
                        break;
                    case SharpHook.Native.KeyCode.VcLeftShift:
                    case SharpHook.Native.KeyCode.VcRightShift:
                        // user has pressed a shift key
                        isShiftPressed = true;
                        break;
                    case SharpHook.Native.KeyCode.VcF5:
                        if (isShiftPressed && !isControlPressed && !isAltPressed)
                        {
                            // User has pressed Shift-F5 (stop)
                            WindowHelper.MainWindow.Dispatcher.Invoke(() => Package.TerminateTestRun(false));
                        }
                        else if (isControlPressed && !isShiftPressed && !isAltPressed)
                        {
                            // User has pressed Ctrl-F5 (run)
                            Package.TestRunRun();
                        }
                        break;
                    case SharpHook.Native.KeyCode.VcF11:
                        if (!isShiftPressed && !isControlPressed && !isAltPressed)
                        {
                            // User has pressed F11 (step into)
                            Package.TestRunStep();
                        }
                        break;
                    case SharpHook.Native.KeyCode.VcB:
                        if (isControlPressed && !isShiftPressed && !isAltPressed)
                        {
                            // User has pressed Ctrl-B (breakpoint)
                            Package.BreakpointToggle();
                        }
                        break;
                }
            }
            catch (Exception x)
            {
                EditorLogger.Log(x, true);
            }
            EditorLogger.Log(string.Format("Test Run KeyPressed After - keycode: {0} SHIFT: {1} CONTROL: {2} ALT: {3}", e.Data.KeyCode, isShiftPressed, isControlPressed, isAltPressed), LogVerbosity.Diagnostic);
        }

        /// <summary>
        /// Releases are also filtered by window, so a modifier released in another window stays
        /// marked as pressed until it is released in a supported window.
        /// </summary>
        private void HookOnKeyReleased(object sender, KeyboardHookEventArgs e)
        {
            if (!IsKeypressFromSupportedWindow())
            {
                return;
            }
            EditorLogger.Log(string.Format("Test Run KeyReleased Before - keycode: {0} SHIFT: {1} CONTROL: {2} ALT: {3}", e.Data.KeyCode, isShiftPressed, isControlPressed, isAltPressed), LogVerbosity.Diagnostic);
            switch (e.Data.KeyCode)
            {
                case SharpHook.Native.KeyCode.VcLeftAlt:
                case SharpHook.Native.KeyCode.VcRightAlt:
                    // user has released an alt key
                    isAltPressed = false;
                    break;
                case SharpHook.Native.KeyCode.VcLeftControl:
                case SharpHook.Native.KeyCode.VcRightControl:
                    // user has released a control key
                    isControlPressed = false;
                    break;
                case SharpHook.Native.KeyCode.VcLeftShift:
                case SharpHook.Native.KeyCode.VcRightShift:
                    // user has released a shift key
                    isShiftPressed = false;
                    break;
            }
            EditorLogger.Log(string.Format("Test Run KeyReleased After - keycode: {0} SHIFT: {1} CONTROL: {2} ALT: {3}", e.Data.KeyCode, isShiftPressed, isControlPressed, isAltPressed), LogVerbosity.Diagnostic);
        }

        /// <summary>
        /// Clears the custom hotkeys when the test run is terminated.
        /// </summary>
        private void ClearTestRunHooks()
        {
            EditorLogger.Log(nameof(ClearTestRunHooks));
            if (_hook != null)
            {
                _hook.KeyPressed -= HookOnKeyPressed;
                _hook.KeyReleased -= HookOnKeyReleased;
            }
        }
        #endregion
        #endregion

    }
}
