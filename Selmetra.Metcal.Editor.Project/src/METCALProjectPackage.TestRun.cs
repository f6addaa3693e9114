/*
 * Implements the package's Test Run commands and the helpers around them. A run starts, pauses,
 * steps or continues, and is torn down by driving TestRunManager and switching shell commands
 * through EnableCommand. TestRun takes the procedure from the active project's selected file or,
 * without a project, from the active editor document. It builds or compiles it and calls
 * TestRunManager.StartTestRun, and a finally block then forces cleanup through TerminateTestRun.
 * The remaining members show register and status tool windows, toggle breakpoints, and keep trace
 * flags on the external Cmd type in step. They also generate a T.U.R. report, convert procedures,
 * restart the editor, open help files and compile a procedure for publishing. Each trace Toggle
 * method must be followed by the Update methods for every derived flag that reads the toggled
 * category, because those flags are ORs of several categories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using EnvDTE;
using EnvDTE80;
using Window = System.Windows.Window;
using MessageBox = System.Windows.MessageBox;
using Process = System.Diagnostics.Process;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Metcal.Editor.Project.UI;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Diagnostics;
using Caliburn.Micro;
using PackageUtilities = Microsoft.VisualStudio.Project.Utilities;

namespace Selmetra.Metcal.Editor.Project
{
    public sealed partial class METCALProjectPackage : Microsoft.VisualStudio.Project.ProjectPackage,
                                               IHandle<EventDisplayMessage>,
                                               IHandle<EventDraw>,
                                               IHandle<EventDrawCreate>,
                                               IHandle<EventDrawErase>
    {
        #region Test Run

        /// <summary>
        /// Starts a test run of the active, open, procedure.
        /// </summary>
        /// <param name="restart">True to quit and restart the engine; otherwise false.</param>
        private void TestRun(bool restart)
        {
            EditorLogger.Log("TestRun");
            EditorLogger.Log(string.Format("  Restart: {0}", restart), LogVerbosity.Normal);

            // The shell title is set from the solution file name without its extension, before the
            // already-running check, so it is refreshed even when the run is refused.
            string solutionName = Path.GetFileNameWithoutExtension(Solution.FileName);
            SetVSTitle(solutionName);

            //if we are already running then we will throw error
            if (this.TestRunManager.IsTestRunRunning == true)
            {
                // A second start while TestRunManager reports an active run is refused with a
                // message in the output pane; no start state has been changed yet, so nothing
                // needs undoing.
                EditorLogger.Log("Test Run is already running!", LogVerbosity.Normal);
                IVsOutputWindowPaneExt.WriteLine(OutputPaneMetcal, "Unable to start. Already running.");
                OutputPaneMetcal.Activate();
                return;
            }

            // From here on, every early return that does not reach StartTestRun calls
            // AbortStartTestRun, pairing it with this call.
            InitiateStartTestRun();

            EditorLogger.Log("Getting active project...", LogVerbosity.Normal);
            // The active project is preferred; failing that, the project containing the active
            // document is tried, and the 'as' cast yields null when it is not a McProjectNode,
            // which sends control to the single-document branch below.
            McProjectNode mcProjectForDoc = this.ActiveMetcalProject;
            if (mcProjectForDoc == null)
            {
                Document activeDoc = this.ActiveDocument;
                if (activeDoc != null)
                {
                    EditorLogger.Log("Getting active project from active document...", LogVerbosity.Normal);
                    mcProjectForDoc = activeDoc.ProjectItem.ContainingProject.Object as McProjectNode;
                }
            }

            IWpfTextView textView;
            string openDocPath;
            if (mcProjectForDoc != null)
            {
                //get the currently selected file
                IList<McFileNode> selectedFiles = mcProjectForDoc.SelectedFiles;
                // Exactly one selected file is required; zero or several selected files both abort
                // the start with the same message.
                if (selectedFiles.Count != 1)
                {
                    EditorLogger.Log("No procedure file selected!", LogVerbosity.Normal);
                    ShowMessageBox("No procedure selected, please select the procedure to debug.");
                    AbortStartTestRun();
                    return;
                }

                McFileNode mcFile  = selectedFiles[0];
                openDocPath = mcFile.FullPath;
                EditorLogger.Log("Selected file: " + openDocPath, LogVerbosity.Normal);

                // The selected file must be open, or else we cannot determine where it is within the project
                if (!mcFile.IsOpen)
                {
                    // Declining the offer to open the window aborts the start; accepting opens the
                    // file and execution continues with the same mcFile.
                    EditorLogger.Log("Selected file is not open!", LogVerbosity.Normal);
                    DialogResult result = System.Windows.Forms.MessageBox.Show("You cannot start a Test Run if the window for the procedure to test is not open. " +
                                                    "Would you like the '" + mcFile.FileName + "' procedure window to be opened now?", "Open Procedure Window",
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.No)
                    {
                        AbortStartTestRun();
                        return;
                    }

                    EditorLogger.Log("Opening file: " + openDocPath, LogVerbosity.Normal);
                    OpenProcedureFile(mcProjectForDoc, mcFile);
                }

                //is this a valid item?
                if (mcFile.ItemNode.Item.ItemType != "Compile")
                {
                    // Only items whose build action is Compile can run; this check comes after the
                    // optional open, so a user who agreed to open a non-Compile file is still
                    // refused here.
                    EditorLogger.Log("Selected file is not marked as 'Compile'!", LogVerbosity.Normal);
                    ShowMessageBox("Unable to start. File is not a procedure file or not flagged to run.");
                    AbortStartTestRun();
                    return;
                }

                EditorLogger.Log("Activating window...", LogVerbosity.Normal);
                // The editor window is looked up in DTE.Windows by the file's name, so this
                // depends on the window caption matching mcFile.FileName.
                DTE.Windows.Item(mcFile.FileName).Activate();

                // IsTestRun is already true while the project builds; the build-failure branch
                // sets it back to false.
                this.IsTestRun = true;

                //should we build?
                EditorLogger.Log("Building project...", LogVerbosity.Normal);
                // On success the output pane is cleared before the start line is written, so
                // earlier output is lost; on failure the pane keeps the build output.
                if (mcProjectForDoc.Build())
                {
                    //write in the MET/CAL output window
                    String displayPath = mcProjectForDoc.GetRelativePath(openDocPath);
                    OutputPaneMetcal.Clear();
                    IVsOutputWindowPaneExt.WriteLine(OutputPaneMetcal, "Starting: " + displayPath);
                }
                else
                {
                    //show info on the build output
                    EditorLogger.Log("Project did not build successfully!", LogVerbosity.Normal);
                    AbortStartTestRun();
                    this.IsTestRun = false;
                    return;
                }

                //activate the MET/CAL output window and pane
                EditorLogger.Log("Activating MET/CAL Output window...", LogVerbosity.Normal);
                // The output tool window is activated first and then the pane looked up by its
                // display name.
                DTE.ToolWindows.OutputWindow.Parent.Activate();
                DTE.ToolWindows.OutputWindow.OutputWindowPanes.Item("MET/CAL").Activate();

                //get the text editor window
                textView = mcProjectForDoc.GetTextView(mcFile.FullPath);


                //get the temp path
                this.TestRunManager.TempFilePath = mcProjectForDoc.PathOutput;
            }
            else
            {
                // Without a project, both the active document and the active text view must exist;
                // either one missing ends the start.
                EditorLogger.Log("Getting active document...", LogVerbosity.Normal);
                Document activeDoc = this.ActiveDocument;
                textView = this.ActiveTextView;
                if (activeDoc == null || textView == null)
                {
                    EditorLogger.Log("No active document!", LogVerbosity.Normal);
                    IVsOutputWindowPaneExt.WriteLine(OutputPaneMetcal, "Unable to start. No active document.");
                    OutputPaneMetcal.Activate();
                    AbortStartTestRun();
                    this.IsTestRun = false;
                    return;
                }

                // Here the document's full path is shown, whereas the project branch shows a path
                // relative to the project.
                openDocPath = activeDoc.FullName;
                IVsOutputWindowPaneExt.WriteLine(OutputPaneMetcal, "Starting: " + openDocPath);

                EditorLogger.Log("Compiling procedure: " + openDocPath, LogVerbosity.Normal);
                //compile the file open in the editor window
                global::Zaltevik.Proc compiledProc = DoFullCompile(this.ActiveTextView);
                // DoFullCompile yields a Proc on success or null on failure; the Proc itself is
                // not used further and is disposed at once, and the document is saved only when it
                // is not read-only.
                if (compiledProc != null)
                {
                    compiledProc.Dispose();
                    if (!activeDoc.ReadOnly)
                    {
                        EditorLogger.Log("Saving document...", LogVerbosity.Normal);
                        activeDoc.Save();
                    }
                }
                else
                {
                    EditorLogger.Log("Procedure did not compile!", LogVerbosity.Normal);
                    AbortStartTestRun();
                    this.IsTestRun = false;
                    return;
                }
            }

            EditorLogger.Log("Configuring for Test Run...", LogVerbosity.Normal);
            // The view under test comes from the project's GetTextView or from ActiveTextView,
            // depending on which branch ran.
            this.TestRunManager.TextViewUnderTest = textView;

            // Debug commands are enabled and other menus disabled for the run; TerminateTestRun
            // reverses both by passing false.
            EnableDebugCommands(true);
            DisableMenusDuringDebug(true);


            // The break handler is attached just before StartTestRun and detached in the finally
            // block; without the removal, each run would add another subscription and later breaks
            // would call the handler several times.
            this.TestRunManager.TestRunBreak += TestRunManager_TestRunBreak;
            this.TestRunManager.SetProcedureSectionUI();
            SetStatusBarText("Test Run in progress...");
            // However StartTestRun returns or throws, the finally block then forces cleanup with
            // TerminateTestRun(true), detaches the handler, restores the default cursor and clears
            // IsTestRun.
            try
            {
                EditorLogger.Log("Starting Test Run...", LogVerbosity.Normal);
                this.TestRunManager.StartTestRun(mcProjectForDoc, openDocPath, restart);
            }
            catch (Exception ex)
            {
                // The failure is logged, written in full to the output pane and rethrown wrapped
                // in ApplicationException; the finally block runs before the exception leaves this
                // method.
                EditorLogger.Log(ex, string.Empty, true);
                IVsOutputWindowPaneExt.WriteLine(OutputPaneMetcal, ex.ToString());
                throw new System.ApplicationException("Error Debugging", ex);
            }
            finally
            {
                EditorLogger.Log("Terminating Test Run...", LogVerbosity.Normal);
                TerminateTestRun(true);

                this.TestRunManager.TestRunBreak -= TestRunManager_TestRunBreak;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                METCALProjectPackage.Instance.IsTestRun = false;
            }
        }

        /// <summary>
        /// Raised by TestRunManager when a run pauses: it re-enables commands 262 and 263 of the
        /// Test Run set, which TestRunRun and TestRunStep switch off, and UpdateCommandUI with a
        /// nonzero argument asks the shell to refresh command state immediately.
        /// </summary>
        private void TestRunManager_TestRunBreak(object sender, EventArgs e)
        {
            EditorLogger.Log("TestRunBreak");
            //Enable continue and step
            EnableCommand(McCommands.METCALTestRunCmdSet, 262, true);
            EnableCommand(McCommands.METCALTestRunCmdSet, 263, true);
            UIShell.UpdateCommandUI(1);
        }

        /// <summary>
        /// Only forwards the stop request; command and menu state are restored through
        /// TerminateTestRun, not here.
        /// </summary>
        private void StopTestRun()
        {
            EditorLogger.Log("StopTestRun");
            this.TestRunManager.StopTestRun();
        }

        private void TestRunCleanup()
        {
            EditorLogger.Log("TestRunCleanup");
            this.TestRunManager.TestRunCleanup();
        }

        /// <summary>
        /// Returns true at once when no run is active and cleanup is not forced. Otherwise it
        /// restores commands and menus, quits the engine only if a run is still active, resets the
        /// status bar and refreshes the main window. Any exception is logged and turned into false
        /// instead of propagating, which matters because TestRun calls this from a finally block,
        /// where a throw would replace the original exception.
        /// </summary>
        internal bool TerminateTestRun(bool forceToCleanup)
        {
            EditorLogger.Log("TerminateTestRun");
            try
            {
                if (this.TestRunManager.IsTestRunRunning == false && forceToCleanup != true)
                {
                    return true;
                }

                SetStatusBarText("Test Run finishing up...");

                // return to normal status
                EnableDebugCommands(false);
                DisableMenusDuringDebug(false);

                // Checked again because forced cleanup reaches this point even when no run is
                // active, and QuitTestRun is only called for an active run.
                if (this.TestRunManager.IsTestRunRunning == true)
                {
                    this.TestRunManager.QuitTestRun();
                }

                SetStatusBarText("Ready");
                RefreshMainWindow();
                //force the completion of the editor close process
                if (readyToCloseEditor == true)
                {
                    readyToCloseEditor = false;
                }
                //back to normal
                return true;
            }
            catch (Exception e)
            {
                EditorLogger.Log(e, "TerminateTestRun", true);
                return false;
            }
        }

        /// <summary>
        /// Resumes a paused run; with no active run nothing happens. Commands 262 and 263 are
        /// disabled before resuming and stay off until TestRunBreak turns them back on.
        /// </summary>
        internal void TestRunRun()
        {
            EditorLogger.Log("TestRunRun");
            // check if we are already running
            if (this.TestRunManager.IsTestRunRunning == false)
            {
                return;
            }

            // disable buttons and commands we don't want to get used by the users
            EnableCommand(McCommands.METCALTestRunCmdSet, 262, false);
            EnableCommand(McCommands.METCALTestRunCmdSet, 263, false);
            UIShell.UpdateCommandUI(1);

            this.TestRunManager.TestRunRun();
        }

        /// <summary>
        /// Same sequence as TestRunRun, but TestRunManager advances one step; the two commands come
        /// back on the next TestRunBreak.
        /// </summary>
        internal void TestRunStep()
        {
            EditorLogger.Log("TestRunStep");
            // check if we are already running
            if (this.TestRunManager.IsTestRunRunning == false)
            {
                return;
            }

            // disable buttons and commands we don't want to get used by the users
            EnableCommand(McCommands.METCALTestRunCmdSet, 262, false);
            EnableCommand(McCommands.METCALTestRunCmdSet, 263, false);
            UIShell.UpdateCommandUI(1);

            this.TestRunManager.TestRunStep();
        }

        private void TestRunStepOver()
        {
            EditorLogger.Log("TestRunStepOver");
            ShowMessageBox("TestRunStepOver() not implemented");
        }

        #endregion Test Run

        #region Tool Windows

        /// <summary>
        /// FindToolWindow with create set to true returns instance 0 of the pane, creating it on
        /// first use; a null pane or frame becomes NotSupportedException, and a failing HRESULT
        /// from Show is thrown by ErrorHandler.ThrowOnFailure. The other Show...Window methods
        /// below repeat this for their own pane types.
        /// </summary>
        private void ShowNRegWindow()
        {
            EditorLogger.Log("ShowNRegWindow");
            ToolWindowPane toolWin = FindToolWindow(typeof(NRegWatchWindow), 0, true);
            if (toolWin == null || toolWin.Frame == null)
            {
                throw new NotSupportedException("Create Numeric Registers Window Failed");
            }
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)toolWin.Frame).Show());
        }

        private void ShowSRegWindow()
        {
            EditorLogger.Log("ShowSRegWindow");
            // Same pattern as ShowNRegWindow, for the string register pane.
            ToolWindowPane toolWin = FindToolWindow(typeof(SRegWatchWindow), 0, true);
            if (toolWin == null || toolWin.Frame == null)
            {
                throw new NotSupportedException("Create String Registers Window Failed");
            }
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)toolWin.Frame).Show());
        }

        private void ShowORegWindow()
        {
            EditorLogger.Log("ShowORegWindow");
            // Same pattern, for the object register pane.
            ToolWindowPane toolWin = FindToolWindow(typeof(ORegWatchWindow), 0, true);
            if (toolWin == null || toolWin.Frame == null)
            {
                throw new NotSupportedException("Create Object Registers Window Failed");
            }
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)toolWin.Frame).Show());
        }

        private void ShowAskFlagWindow()
        {
            EditorLogger.Log("ShowAskFlagWindow");
            // Same pattern, for the ask flag pane.
            ToolWindowPane toolWin = FindToolWindow(typeof(AskFlagWatchWindow), 0, true);
            if (toolWin == null || toolWin.Frame == null)
            {
                throw new NotSupportedException("Create Ask Flag Window Failed");
            }
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)toolWin.Frame).Show());
        }

        private void ShowStatusWindow()
        {
            EditorLogger.Log("ShowStatusWindow");
            // Same pattern, for the Test Run status pane.
            ToolWindowPane toolWin = FindToolWindow(typeof(TestRunStatusWindow), 0, true);
            if (toolWin == null || toolWin.Frame == null)
            {
                throw new NotSupportedException("Create Test Run Status Window Failed");
            }
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)toolWin.Frame).Show());
        }

        #endregion Tool Windows

        #region Breakpoints

        private void ShowBreakpoints()
        {
            EditorLogger.Log("ShowBreakpoints");
            ShowMessageBox("ShowBreakpoints() not implemented");
        }

        /// <summary>
        /// Toggles a breakpoint on the caret's line of the active view, refusing blank lines, lines
        /// starting with '#', and lines above the last header line. The line number handed to
        /// TestRunManager is zero-based, as GetLineNumberFromPosition returns it: a caret on the
        /// fifth line gives 4.
        /// </summary>
        internal void BreakpointToggle()
        {
            EditorLogger.Log("BreakpointToggle");
            IWpfTextView textView = this.ActiveTextView;
            if (textView == null)
                return;

            //get the current cursor line
            int startPos = textView.Caret.ContainingTextViewLine.Start.Position;
            int curLineNo = textView.TextBuffer.CurrentSnapshot.GetLineNumberFromPosition(startPos);
            EditorLogger.Log(string.Format("Line: {0}", curLineNo), LogVerbosity.Normal);

            //get the current line's text
            ITextSnapshotLine curLine = textView.TextBuffer.CurrentSnapshot.GetLineFromLineNumber(curLineNo);
            if (curLine == null)
            {
                EditorLogger.Log("No line!", LogVerbosity.Normal);
                return;
            }

            string curLineStr = textView.TextSnapshot.GetText(curLine.Start, curLine.Length);
            if (string.IsNullOrEmpty(curLineStr) || curLineStr.Trim().StartsWith("#"))
            {
                EditorLogger.Log("Breakpoint not allowed on blank or comment lines!", LogVerbosity.Normal);
                return;
            }

            int headerLineNum = EditorHelper.GetLastHeaderLine(textView.TextSnapshot);   // Header line must exist, to get this far;

            // Check for header line
            if (curLineNo < headerLineNum)
            {
                EditorLogger.Log("Breakpoint not allowed on header lines!", LogVerbosity.Normal);
                return;        // The line with cursor is part of the header
            }

            //call test engine to toggle an existing breakpoint or create a new one
            this.TestRunManager.AddRemoveBreakpoint(textView, curLineNo);
        }

        private void BreakpointDelete()
        {
            EditorLogger.Log("BreakpointDelete");
            // Clears every breakpoint through TestRunManager, regardless of which document is
            // active.
            this.TestRunManager.DeleteAllBreakpoints();
        }

        #endregion Breakpoints

        #region IEEE 488 / Trace

        /// <summary>
        /// Each Update method sets one derived flag on the external Cmd type as the OR of the
        /// selected trace categories: SRQ follows IEEE and VISA; Clear, Reset and PostTest also
        /// follow Serial; Run also follows Accuracy. With only TraceSerial on, TraceSrq is false
        /// while TraceClear, TraceReset, TracePostTest and TraceRun are true.
        /// </summary>
        private void UpdateTraceSRQ()
        {
            global::Zaltevik.Cmd.TraceSrq = (TraceIeee || TraceVisa);
        }

        private void UpdateTraceClear()
        {
            global::Zaltevik.Cmd.TraceClear = (TraceIeee || TraceSerial || TraceVisa);
        }

        private void UpdateTraceReset()
        {
            global::Zaltevik.Cmd.TraceReset = (TraceIeee || TraceSerial || TraceVisa);
        }

        private void UpdateTracePostTest()
        {
            global::Zaltevik.Cmd.TracePostTest = (TraceIeee || TraceSerial || TraceVisa);
        }

        private void UpdateTraceRun()
        {
            global::Zaltevik.Cmd.TraceRun = (TraceIeee || TraceSerial || TraceVisa || TraceAccuracy);
        }

        /// <summary>
        /// Flips the package flag, copies it to Cmd, recomputes every derived flag that reads IEEE,
        /// then sets the check mark of command 258 in the trace set to match.
        /// </summary>
        private void ToggleTraceIeee()
        {
            EditorLogger.Log("ToggleTraceIEEE");
            this.TraceIeee = !this.TraceIeee;
            global::Zaltevik.Cmd.TraceIeee = this.TraceIeee;
            this.UpdateTraceClear();
            this.UpdateTracePostTest();
            this.UpdateTraceReset();
            this.UpdateTraceRun();
            this.UpdateTraceSRQ();
            CheckCommand(McCommands.METCALTraceCmdSet, 258, TraceIeee);
        }

        /// <summary>
        /// Same sequence for VISA, which feeds the same five derived flags as IEEE.
        /// </summary>
        private void ToggleTraceVisa()
        {
            EditorLogger.Log("ToggleTraceVisa");
            this.TraceVisa = !this.TraceVisa;
            global::Zaltevik.Cmd.TraceVisa = this.TraceVisa;
            this.UpdateTraceClear();
            this.UpdateTracePostTest();
            this.UpdateTraceReset();
            this.UpdateTraceRun();
            this.UpdateTraceSRQ();
            CheckCommand(McCommands.METCALTraceCmdSet, 260, TraceVisa);
        }

        /// <summary>
        /// Serial does not feed TraceSrq, so UpdateTraceSRQ is not called here.
        /// </summary>
        private void ToggleTraceSerial()
        {
            EditorLogger.Log("ToggleTraceSerial");
            this.TraceSerial = !this.TraceSerial;
            global::Zaltevik.Cmd.TraceSerial = this.TraceSerial;
            this.UpdateTraceClear();
            this.UpdateTracePostTest();
            this.UpdateTraceReset();
            this.UpdateTraceRun();
            CheckCommand(McCommands.METCALTraceCmdSet, 259, TraceSerial);
        }

        /// <summary>
        /// Accuracy feeds only TraceRun, so that is the only derived flag recomputed; the Cmd
        /// property it sets is named TraceAcc.
        /// </summary>
        private void ToggleTraceAccuracy()
        {
            EditorLogger.Log("ToggleTraceAccuracy");
            this.TraceAccuracy = !this.TraceAccuracy;
            global::Zaltevik.Cmd.TraceAcc = this.TraceAccuracy;
            this.UpdateTraceRun();
            CheckCommand(McCommands.METCALTraceCmdSet, 261, TraceAccuracy);
        }

        #endregion IEEE 488 / Trace

        #region Misc

        private void ShowTestResultsWindow()
        {
            EditorLogger.Log("ShowTestResultsWindow");
            this.TestRunManager.ShowTestResultsWindow();
        }

        /// <summary>
        /// Menus and toolbars are disabled before the external runtime is launched through
        /// McEditor.
        /// </summary>
        private void LaunchMetcalRuntime()
        {
            EditorLogger.Log("LaunchMetcalRuntime");
            DisableUnusedMenusAndToolbars();
            global::Zaltevik.McEditor.LaunchMetcalRuntime();
        }

        /// <summary>
        /// Picks the file from the active document, else from the active project's selected file,
        /// and saves a writable active document. It then reads the procedure from disk, compiles
        /// it, and writes the report Proc from McEditor.TurReport to a temporary file that is
        /// opened in the shell and then deleted. The save must come before ReadFile, which reads
        /// the file on disk, or unsaved edits would be missing from the report.
        /// </summary>
        private void GenerateTurReport()
        {
            EditorLogger.Log("GenerateTurReport");

            SetStatusBarText("Generating T.U.R. Report...");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string docPath = string.Empty;

            try
            {
                EditorLogger.Log("Getting active document...", LogVerbosity.Normal);
                Document activeDoc = this.ActiveDocument;
                if (activeDoc != null)
                {
                    docPath = activeDoc.FullName;
                }
                else
                {
                    EditorLogger.Log("Getting active project...", LogVerbosity.Normal);
                    McProjectNode activeProj = this.ActiveMetcalProject;
                    if (activeProj != null)
                    {
                        McFileNode openFile = activeProj.SelectedFile;
                        if (openFile != null)
                        {
                            docPath = openFile.FullPath;
                        }
                    }
                }

                // Null, empty or whitespace paths all mean nothing was found, and the user is told
                // to open or select a procedure.
                if (string.IsNullOrWhiteSpace(docPath))
                {
                    EditorLogger.Log("No file selected!", LogVerbosity.Normal);
                    ShowMessageBox("You must first open or select a procedure file to generate the T.U.R. report for.");
                    return;
                }

                EditorLogger.Log("File: " + docPath, LogVerbosity.Normal);
                //save document? - first check if document is read-only
                if (activeDoc != null && activeDoc.ReadOnly != true)
                {
                    EditorLogger.Log("Saving document...", LogVerbosity.Normal);
                    activeDoc.Save();
                }

                // Both Proc objects sit in using blocks, so they are disposed on the early returns
                // as well as on the normal path.
                using (global::Zaltevik.Proc mcProc = new global::Zaltevik.Proc())
                {
                    EditorLogger.Log("Reading procedure from file...", LogVerbosity.Normal);
                    ClearMetcalOutput();
                    global::Zaltevik.ProcExt.ReadFile(mcProc, docPath);
                    Metcal.ResetLicenseCheckFlag();
                    EditorLogger.Log("Compiling procedure...", LogVerbosity.Normal);
                    // The name passed to the compile is the document's name when there is one,
                    // otherwise the file name taken from the path.
                    if (!DoFullCompile(mcProc, activeDoc != null ? activeDoc.Name : Path.GetFileName(docPath), this.ActiveMetcalProject))
                    {
                        EditorLogger.Log("Unable to compile procedure!", LogVerbosity.Normal);
                        return;
                    }

                    EditorLogger.Log("Generating TUR report...", LogVerbosity.Normal);
                    using (global::Zaltevik.Proc turProc = global::Zaltevik.McEditor.TurReport(mcProc))
                    {
                        // A using block accepts a null resource, so returning here disposes
                        // nothing and raises no error.
                        if (turProc == null)
                        {
                            EditorLogger.Log("Failed to generate TUR report!", LogVerbosity.Normal);
                            return;
                        }

                        string tempPath = MakeTempPath();
                        string procFileName = Path.GetFileName(docPath);
                        // For a procedure file named P, the report file is named 'T.U.R. report
                        // for P' inside the folder from MakeTempPath.
                        string reportFilePath = Path.Combine(tempPath, "T.U.R. report for " + procFileName);

                        EditorLogger.Log("Writing TUR report to file: " + reportFilePath, LogVerbosity.Normal);
                        global::Zaltevik.ProcExt.WriteFile(turProc, reportFilePath);

                        EditorLogger.Log("Opening TUR report file...", LogVerbosity.Normal);
                        // The file is opened with an explicit view-kind GUID and deleted as soon
                        // as OpenFile returns, so no report file is left in the temporary folder.
                        DTE.ItemOperations.OpenFile(reportFilePath, "{7651A703-06E5-11D1-8EBD-00A0C90F26EA}");

                        EditorLogger.Log("Deleting TUR report file...", LogVerbosity.Normal);
                        File.Delete(reportFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and rethrown as ApplicationException with the original as
                // inner exception.
                EditorLogger.Log(ex, string.Empty, true);
                throw new ApplicationException("Unable to generate T.U.R. report.", ex);
            }
            finally
            {
                // Runs on every exit, including the early returns inside try, so the status bar
                // and cursor are always restored.
                SetStatusBarText("Ready");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void RunConsolidator()
        {
            EditorLogger.Log("RunConsolidator");
            Consolidator.ConsolidateFolder(null, true, null);
            Consolidator.Cleanup();
        }

        /// <summary>
        /// toolWindowGuids and toolWindowStates are indexed together by i, which advances for every
        /// GUID, including those with no frame, so state i always belongs to GUID i. Hiding
        /// records, for each found window, whether it was visible and then closes it; showing
        /// reopens only windows recorded as visible. A call with true relies on states recorded by
        /// an earlier call with false, the order ConvertProcPXE uses.
        /// </summary>
        internal void ToggleToolWindows(bool showWindows) //close to avoid conflicts with PXE Converter (open file locks)
        {
            EditorLogger.Log("ToggleToolWindows");
            EditorLogger.Log(string.Format("  Show: {0}", showWindows), LogVerbosity.Normal);
            IVsWindowFrame windowFrame = null;
            int i = 0;
            foreach (string guidStr in toolWindowGuids)
            {
                Guid toolWindowGuid = new Guid(guidStr);
                // FTW_fFindFirst only finds an existing frame and does not create one, so windows
                // never opened leave windowFrame null and are skipped.
                UIShell.FindToolWindowEx((uint)__VSFINDTOOLWIN.FTW_fFindFirst, ref toolWindowGuid, 0, out windowFrame);
                if (windowFrame != null)
                {
                    EditorLogger.Log("Found tool window: " + guidStr, LogVerbosity.Normal);
                    //window is active
                    if (showWindows)    //show window if it was active before
                    {
                        if (toolWindowStates[i])
                        {
                            EditorLogger.Log("Showing tool window...", LogVerbosity.Normal);
                            windowFrame.Show();
                        }
                    }
                    else    //close window if it's visible, only set active state if visible
                    {
                        EditorLogger.Log("Closing tool window...", LogVerbosity.Normal);
                        // IsVisible returns S_OK only for a visible frame, so true is stored only
                        // for windows visible when they were hidden.
                        toolWindowStates[i] = (windowFrame.IsVisible() == VSConstants.S_OK);
                        windowFrame.CloseFrame(0x00010100u);
                    }
                }
                i++;
            }
        }
        /// <summary>
        /// Runs only when the dialog returns true. Tool windows are closed and IsMassConversion is
        /// set for the conversion. The finally block clears the flag, reopens the windows, informs
        /// the user and restarts the editor, so a restart follows both success and a caught
        /// failure.
        /// </summary>
        private void ConvertProcPXE()
        {
            EditorLogger.Log("ConvertProcPxe");
            ProcDirConvert.MainConversionDialog proceduredirwind = new ProcDirConvert.MainConversionDialog();
            var dialogResult = proceduredirwind.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                List<string> procDirs = proceduredirwind.SelectedProcDirs;
                string destDir = proceduredirwind.OutputDir;
                string destDirPXE = proceduredirwind.OutputDirPXE; // pxe encrypted output dir
                try
                {
                    this.ToggleToolWindows(false);
                    Selmetra.Calibration.Metcal.McRegistry.IsMassConversion = true; //translate all access
                    ConvertProctoPXE.ConvertproctoPXE(procDirs, true, true, destDir,destDirPXE);
                    ConvertProctoPXE.Cleanup();
                }
                catch (Exception ex)
                {
                    EditorLogger.Log(ex, "ConvertProcPXE", true);
                    ShowMessageBox("Unable to convert procedures: " + ex.Message);
                }
                finally
                {
                    Selmetra.Calibration.Metcal.McRegistry.IsMassConversion = false;
                    this.ToggleToolWindows(true);
                    MessageBox.Show("The application needs to restart. Click OK to continue.", "Restart Required", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    RestartEditor(true);
                }
            }
        }

        private void UploadExistingPXE()
        {
            EditorLogger.Log("UploadExistingPXE");
            UploadExistingPxe.Run();
        }

        /// <summary>
        /// With shutdown true, File.Exit is issued first; a new instance of the current executable
        /// is then started and this process is killed. Kill ends the process at once, so the exit
        /// begun by File.Exit may not run to completion and no code after it runs.
        /// </summary>
        private void RestartEditor(bool shutdown)
        {
            EditorLogger.Log("RestartEditor");
            EditorLogger.Log(string.Format("  Shutdown: {0}", shutdown), LogVerbosity.Normal);

            SetStatusBarText("Restarting...");
            string editorPath = System.Windows.Forms.Application.ExecutablePath;
            if (shutdown)
            {
                EditorLogger.Log("Executing File.Exit...", LogVerbosity.Normal);
                DTE.ExecuteCommand("File.Exit"); //seems to be a hard-coded command in visual studio that shuts down the current environment
            }

            //virtually no chance that we're trying to exit before this runs, but the Exec code happens asynchronously
            EditorLogger.Log("Re-launching Editor: " + editorPath, LogVerbosity.Normal);
            SetStatusBarText("Launching Editor...");
            Process.Start(editorPath);

            //bye bye - will kill this out of memory
            EditorLogger.Log("Killing current process...", LogVerbosity.Normal);
            SetStatusBarText("Bye bye!");
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// The main window is found for refreshing by its caption as DTE reports it.
        /// </summary>
        internal void RefreshMainWindow()
        {
            EditorLogger.Log("RefreshMainWindow");

            WindowUtilities.RefreshWindow(this.DTE.MainWindow.Caption);
        }

        /// <summary>
        /// Set elsewhere to suppress the next default help request; ShowFscHelp() clears it after
        /// checking, so one setting suppresses exactly one call.
        /// </summary>
        public bool FscHelpHandled { get; set; }
        internal void ShowFscHelp()
        {
            EditorLogger.Log("ShowFscHelp");

            if (!FscHelpHandled)
            {
                this.ShowFscHelp(null);
            }

            FscHelpHandled = false;
        }

        /// <summary>
        /// A null or non-numeric ID makes uint.Parse throw, and the catch opens the Reference
        /// Guide's table of contents instead of a topic: "123" opens context 123, while "abc",
        /// null, a negative number or one above uint.MaxValue opens the contents. ShowFscHelp()
        /// passes null, so it always reaches the contents.
        /// </summary>
        internal void ShowFscHelp(string helpIdStr)
        {
            EditorLogger.Log("ShowFscHelp");
            EditorLogger.Log("  ID: " + helpIdStr, LogVerbosity.Normal);

            //implement with other non-OS specific help handling used by attributes
            string helpDir = MetcalConfigurationManager.Instance.HelpDirectory;
            string refGuide = Path.Combine(helpDir, "METCAL_Reference_Guide.chm");

            EditorLogger.Log("  Dir: " + helpDir, LogVerbosity.Normal);
            EditorLogger.Log("  Ref Guide: " + refGuide, LogVerbosity.Normal);

            uint helpContextID;

            try
            {
                helpContextID = uint.Parse(helpIdStr);
            }
            catch
            {
                EditorLogger.Log("Help topic ID is not numeric! Opening TOC", LogVerbosity.Normal);
                var retVal = HHInterop.HtmlHelp_DisplayTOC(refGuide);
                return;
            }

            // The existence check guards only the topic lookup; the table-of-contents path above
            // returns before reaching it.
            if (File.Exists(refGuide))
            {
                EditorLogger.Log("Opening help topic...", LogVerbosity.Normal);
                var retVal = HHInterop.HtmlHelp_HelpContext(refGuide, helpContextID);
            }
            else
            {
                EditorLogger.Log("Reference Guide not found!", LogVerbosity.Normal);
                ShowMessageBox("Cannot find " + refGuide);
            }
        }

        internal void ShowEditorHelp()
        {
            EditorLogger.Log("ShowEditorHelp");

            this.ShowEditorHelpTopic(4432u); //default to the "Introduction to METCAL Editor" topic
        }

        /// <summary>
        /// Opens the given context ID in the User Guide file from the configured help directory, or
        /// shows the missing path when the file does not exist.
        /// </summary>
        internal void ShowEditorHelpTopic(uint topicID)
        {
            EditorLogger.Log("ShowEditorHelpTopic");
            EditorLogger.Log(string.Format("  ID: {0}", topicID), LogVerbosity.Normal);

            //implement with other non-OS specific help handling used by attributes
            string helpDir = MetcalConfigurationManager.Instance.HelpDirectory;
            string userGuide = Path.Combine(helpDir, "METCAL_User_Guide.chm");

            EditorLogger.Log("  Dir: " + helpDir, LogVerbosity.Normal);
            EditorLogger.Log("  User Guide: " + userGuide, LogVerbosity.Normal);

            if (File.Exists(userGuide))
            {
                EditorLogger.Log("Opening help topic...", LogVerbosity.Normal);
                var retVal = HHInterop.HtmlHelp_HelpContext(userGuide, topicID);
            }
            else
            {
                EditorLogger.Log("User Guide not found!", LogVerbosity.Normal);
                ShowMessageBox("Cannot find " + userGuide);
            }
        }

        /// <summary>
        /// Reads the procedure file from disk and compiles it, writing only a heading and, on
        /// failure, an error to the output pane. A null project is allowed, in which case the full
        /// path is shown instead of a relative one.
        /// </summary>
        internal void PublishProcedure(McProjectNode project, string path)
        {
            EditorLogger.Log("PublishProcedure");
            EditorLogger.Log("  Project: " + project?.Name, LogVerbosity.Normal);
            EditorLogger.Log("  Path: " + path, LogVerbosity.Normal);

            IVsOutputWindowPane panelMetcalOutput = this.OutputPaneMetcal;

            global::Zaltevik.Proc proc = new global::Zaltevik.Proc();
            bool compiled = false;

            String displayPath;
            if (project != null)
            {
                displayPath = project.GetRelativePath(path);
            }
            else
            {
                displayPath = path;
            }
            EditorLogger.Log("Relative path: " + displayPath, LogVerbosity.Normal);

            ClearMetcalOutput();
            IVsOutputWindowPaneExt.WriteLine(panelMetcalOutput, "Publishing procedure: " + displayPath);

            string procFilename = Path.GetFileName(path);

            EditorLogger.Log("Reading procedure file: " + path, LogVerbosity.Normal);
            // A false result from ReadFile skips compiling and leaves compiled false, so read
            // failures and compile failures produce the same error line.
            if (global::Zaltevik.ProcExt.ReadFile(proc, path))
            {
                EditorLogger.Log("Compiling procedure...", LogVerbosity.Normal);
                if (DoFullCompile(proc, procFilename, project))
                {
                    compiled = true; //success
                }
            }

            if (!compiled)
            {
                EditorLogger.Log("Unable to compile procedure!", LogVerbosity.Normal);
                IVsOutputWindowPaneExt.Error(panelMetcalOutput, "Unable to compile: " + displayPath);
            }

            proc.Dispose();  //clean up COM pointers
        }

        #endregion Misc

        #region Command Utility

        /// <summary>
        /// Looks the command up by set GUID and ID in OleMenuCommandService. When it is not
        /// registered, it logs, changes nothing and returns false; otherwise it sets Enabled and
        /// returns true. Callers in this file ignore the result.
        /// </summary>
        internal bool EnableCommand(Guid cmdSet, int cmdID, bool enableCmd)
        {
            EditorLogger.Log(string.Format("EnableCommand (Set: {0}  ID: {1}  Enable: {2}", cmdSet, cmdID, enableCmd), LogVerbosity.Normal);
            bool toReturn = false;
            CommandID cmdSetID = new CommandID(cmdSet, cmdID);
            MenuCommand cmd = this.OleMenuCommandService.FindCommand(cmdSetID);
            if (cmd != null)
            {
                cmd.Enabled = enableCmd;
                toReturn = true;
            }
            else
            {
                EditorLogger.Log("Unable to find command!", LogVerbosity.Normal);
            }
            return toReturn;
        }

        /// <summary>
        /// Sets Visible and Enabled to the same value, so a hidden command is also disabled and a
        /// shown one is also enabled.
        /// </summary>
        internal bool ShowCommand(Guid cmdSet, int cmdID, bool showCmd)
        {
            EditorLogger.Log(string.Format("ShowCommand (Set: {0}  ID: {1}  Show/Enable: {2}", cmdSet, cmdID, showCmd), LogVerbosity.Normal);
            bool toReturn = false;
            CommandID cmdSetID = new CommandID(cmdSet, cmdID);
            MenuCommand cmd = this.OleMenuCommandService.FindCommand(cmdSetID);
            if (cmd != null)
            {
                cmd.Visible = showCmd;
                cmd.Enabled = showCmd;
                toReturn = true;
            }
            else
            {
                EditorLogger.Log("Unable to find command!", LogVerbosity.Normal);
            }
            return toReturn;
        }

        /// <summary>
        /// Handler for menu command events: when the sender is an OleMenuCommand, its visibility
        /// follows whether a solution is open; any other sender is ignored.
        /// </summary>
        internal void ProcessDynamicCommands(object sender, System.EventArgs e)
        {
            EditorLogger.Log("ProcessDynamicCommands");
            if (sender is OleMenuCommand command)
            {
                EditorLogger.Log(string.Format("  Command: {0}  Set Visible: {1}", command?.CommandID, DTE.Solution.IsOpen), LogVerbosity.Normal);
                //Shouldn't show if there isn't a solution open
                command.Visible = DTE.Solution.IsOpen;
            }
        }

        #endregion Command Utility
    }
}
