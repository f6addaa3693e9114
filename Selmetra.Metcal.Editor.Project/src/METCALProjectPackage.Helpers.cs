/*
 * Adjusts Visual Studio command and menu state for the METCAL package, edits procedure text
 * buffers, and reacts to save, new-file and add-item events. Command helpers look up commands by
 * set GUID and ID and change their Visible, Enabled or Checked state, and some then call
 * UIShell.UpdateCommandUI so the change shows at once. Text helpers read the caret and snapshot of
 * the active view and write back through the text buffer, relying on fixed column positions in
 * procedure lines. Save handlers lead into UpdateInstrumentLineDetails, which copies the
 * instrument lines of a single main procedure into the InstrumentLine properties of every project
 * sharing that procedure. The handlingFileNewCommand and manualFileNewCommand flags are shared
 * between HandleFileNew and the NewFile methods so that commands the package issues itself pass
 * through the handler unchanged.
 */
namespace Selmetra.Metcal.Editor.Project
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Web;
    using System.Windows.Forms;

    using EnvDTE;
    using EnvDTE80;

    using Selmetra.Calibration.Metcal;
    using Selmetra.Calibration.Metcal.Configuration;
    using Selmetra.Calibration.Metcal.Events;
    using Selmetra.Metcal.Editor.PackageUtilities;
    using Selmetra.Metcal.Editor.Project.UI;

    using Microsoft.VisualStudio.Editor;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Text;
    using Microsoft.VisualStudio.Text.Editor;
    using Microsoft.VisualStudio.TextManager.Interop;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.Win32;
    using Microsoft.VisualStudio;

    using Caliburn.Micro;
    
    #endregion Using Directives

    public sealed partial class METCALProjectPackage
        : ProjectPackage,
          IHandle<EventDisplayMessage>,
          IHandle<EventDraw>,
          IHandle<EventDrawCreate>,
          IHandle<EventDrawErase>
    {
        /// <summary>
        /// Status handler for a dynamic command. The sender must be an OleMenuCommand, otherwise
        /// nothing changes. The command is hidden while TestRunManager reports a running test run
        /// and shown otherwise.
        /// </summary>
        internal void ProcessDynamicAddFromProc(object sender, EventArgs e)
        {
            EditorLogger.Log("ProcessDynamicAddFromProc");

            var cmd = sender as OleMenuCommand;
            if (cmd == null)
            {
                EditorLogger.Log("No command!", LogVerbosity.Normal);

                return;
            }

            EditorLogger.Log(string.Format("  Command: {0}  Set Visible: {1}", cmd.CommandID, !this.TestRunManager.IsTestRunRunning), LogVerbosity.Normal);

            cmd.Visible = !this.TestRunManager.IsTestRunRunning;
        }

        /// <summary>
        /// Sets the Checked state of the command identified by cmdSet and cmdID through
        /// OleMenuCommandService. Returns true only if the command was found; a missing command is
        /// logged and nothing changes.
        /// </summary>
        internal bool CheckCommand(Guid cmdSet, int cmdID, bool checkCmd)
        {
            EditorLogger.Log(string.Format("CheckCommand (Set: {0}  ID: {1}  Check: {2})", cmdSet, cmdID, checkCmd), LogVerbosity.Normal);

            bool ok = false;
            var cmdDebug = new CommandID(cmdSet, cmdID);
            var menuCommand = OleMenuCommandService.FindCommand(cmdDebug);
            if (menuCommand != null)
            {
                menuCommand.Checked = checkCmd;
                ok = true;
            }
            else
            {
                EditorLogger.Log("Unable to find command!", LogVerbosity.Normal);
            }

            return ok;
        }

        /// <summary>
        /// Enables or disables the two library FSC commands, IDs 276 and 277 in METCALCmdSet,
        /// together through EnableCommand.
        /// </summary>
        internal void EnableLibraryFscCommands(bool enable)
        {
            EditorLogger.Log("EnableLibraryFscCommands");

            EnableCommand(McCommands.METCALCmdSet, 276, enable);
            EnableCommand(McCommands.METCALCmdSet, 277, enable);
        }

        #region private methods

        /// <summary>
        /// Passing disable=true turns every listed entry off and disable=false turns them back on.
        /// The top-level menus are passed visible false, while the Solution context entries keep
        /// visible true.
        /// </summary>
        private void DisableMenusDuringDebug(bool disable)
        {
            EditorLogger.Log("DisableMenusDuringDebug");

            this.EnableMenuItem("Menu Bar|File", !disable, visible: false);
            this.EnableMenuItem("Menu Bar|Project", !disable, visible: false);
            this.EnableMenuItem("Menu Bar|Build", !disable, visible: false);
            this.EnableMenuItem("Menu Bar|Tools", !disable, visible: false);

            this.EnableMenuItem("Solution|Add", !disable, visible: true);
            this.EnableMenuItem("Solution|Build Solution", !disable, visible: true);
            this.EnableMenuItem("Solution|Batch Build...", !disable, visible: true);
        }

        /// <summary>
        /// Skipped entirely during mass conversion. The enable flag drives the commands meant for
        /// debugging, while IDs 256 and 278 get the opposite state and also need at least one
        /// project in the solution, so with an empty solution they stay disabled either way.
        /// UpdateCommandUI with fImmediateUpdate 1 refreshes menus and toolbars right away instead
        /// of on the next idle pass.
        /// </summary>
        private void EnableDebugCommands(bool enable)
        {
            EditorLogger.Log("EnableDebugCommands");
            EditorLogger.Log(string.Format("  Enable: {0}", enable), LogVerbosity.Normal);

            if (!McRegistry.IsMassConversion)
            {
                bool solutionIsLoaded = DTE.Solution.Projects.Count > 0;

                EnableCommand(McCommands.METCALTestRunCmdSet, 256, solutionIsLoaded && !enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 278, solutionIsLoaded && !enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 257, enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 262, enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 263, enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 272, enable);
                EnableCommand(McCommands.METCALTestRunCmdSet, 279, enable);

                UIShell.UpdateCommandUI(fImmediateUpdate: 1);
            }
        }

        /// <summary>
        /// Shows or hides three METCALCmdSet commands together. Unlike EnableDebugCommands, it
        /// requests no UI refresh.
        /// </summary>
        internal void ShowMetcalCommands(bool visible)
        {
            EditorLogger.Log("ShowMetcalCommands");
            EditorLogger.Log(string.Format("  Visible: {0}", visible), LogVerbosity.Normal);

            ShowCommand(McCommands.METCALCmdSet, 265, visible);
            ShowCommand(McCommands.METCALCmdSet, 291, visible);
            ShowCommand(McCommands.METCALCmdSet, 274, visible);
        }

        /// <summary>
        /// Display a simple message box with the given message.
        /// </summary>
        /// <param name="message">Message text</param>
        private void ShowMessageBox(string message)
        {
            EditorLogger.Log("ShowMessageBox");
            EditorLogger.Log("  Message: " + message, LogVerbosity.Normal);

            Guid clsid = Guid.Empty;
            int result;
            // message is used as a composite format string with this.ToString() as argument {0}. A
            // literal brace in it must therefore be doubled, or string.Format throws a
            // FormatException.
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(this.UIShell.ShowMessageBox(
                       0,
                       ref clsid,
                       AppTitle,
                       string.Format(
                           CultureInfo.CurrentCulture, message, this.ToString()),
                       string.Empty,
                       0,
                       OLEMSGBUTTON.OLEMSGBUTTON_OK,
                       OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST,
                       OLEMSGICON.OLEMSGICON_INFO,
                       0,
                       out result));
        }

        /// <summary>
        ///     Wrapper to ShowMessageBoxForm(string message).
        /// </summary>
        /// <param name="message">Message string with or without format parameters.</param>
        /// <param name="args">Parameters</param>
        private void ShowMessageBox(string message, params object[] args)
        {
            // The text is formatted here and then used as a format string again by the
            // one-argument overload, so any braces that args bring in are interpreted a second
            // time.
            this.ShowMessageBox(string.Format(message, args));
        }

        /// <summary>
        /// Builds a file name from an instrument line. Every character from
        /// CommonUtils.additionalInvalidFileNameChars or Path.GetInvalidFileNameChars becomes an
        /// underscore, leading and trailing periods are removed, and ext is appended unless the
        /// name already ends with it. For example, " ab:c. " is trimmed to "ab:c.", becomes "ab_c."
        /// and then "ab_c", and the method returns "ab_c.pro".
        /// </summary>
        internal static string ToUseableFileName(string instrumentLine, string ext = @".pro")
        {
            EditorLogger.Log("ToUseableFileName");
            EditorLogger.Log("  Line: " + instrumentLine, LogVerbosity.Normal);
            EditorLogger.Log("  Ext: " + ext, LogVerbosity.Normal);

            EditorLogger.Log("Replacing invalid filename characters...", LogVerbosity.Normal);

            string invalid = new string(CommonUtils.additionalInvalidFileNameChars) + new string(Path.GetInvalidFileNameChars());

            instrumentLine = instrumentLine.Trim();

            foreach (char c in invalid)
            {
                if (instrumentLine.Contains(c))
                {
                    instrumentLine = instrumentLine.Replace(c.ToString(), "_");
                    instrumentLine = instrumentLine.Trim();
                }
            }

            // Trim leading/trailing periods
            while (instrumentLine.StartsWith(".") || instrumentLine.EndsWith("."))
            {
                // An input made only of periods and spaces ends up empty here. For example, " . "
                // becomes "" and the method returns just ext, ".pro".
                instrumentLine = instrumentLine.Trim('.');
            }

            EditorLogger.Log("Result: " + instrumentLine, LogVerbosity.Normal);

            // The comparison is ordinal, so "A.PRO" does not match ".pro" and gets the extension
            // appended, giving "A.PRO.pro".
            if (Path.GetExtension(instrumentLine) != ext)
            {
                return instrumentLine.Trim() + ext;
            }

            return instrumentLine.Trim();
        }

        internal static string FromUriFormat(string uri)
        {
            EditorLogger.Log("FromUriFormat");
            EditorLogger.Log("  URI: " + uri, LogVerbosity.Normal);

            // Decodes percent escapes and plus signs, so "Cal%20Proc+1.mc" becomes "Cal Proc
            // 1.mc".
            return HttpUtility.UrlDecode(uri);
        }

        /// <summary>
        ///     Set <see cref="FileType" /> value based on file path.
        /// </summary>
        /// <param name="fileName"></param>
        internal static void SetFileType(string fileName)
        {
            // Sets the static FileType shared by the class instead of returning a value. The
            // extension test ignores case, so "A.MC" or "notes.TXT" count as Procedure, and every
            // other name, including one without an extension, counts as Misc.
            EditorLogger.Log("SetFileType");
            EditorLogger.Log("  File: " + fileName, LogVerbosity.Normal);

            // Get corresponding node type from file path.
            if (fileName.EndsWith(".mc", StringComparison.CurrentCultureIgnoreCase)
                || fileName.EndsWith(".txt", StringComparison.CurrentCultureIgnoreCase))
            {
                FileType = FileNodeType.Procedure;
            }
            else
            {
                FileType = FileNodeType.Misc;
            }

            EditorLogger.Log(string.Format("FileType: {0}", FileType), LogVerbosity.Normal);
        }

        internal string GetProcNameFromTextBuffer(ITextBuffer textBuffer)
        {
            EditorLogger.Log("GetProcNameFromTextBuffer");

            // Scans the current snapshot top to bottom. It returns the text after the first colon
            // of the first line that contains "instrument:" in any case. The line is lowercased
            // before splitting, so "Instrument: AB 12" yields "ab 12". A line with no characters
            // after the colon splits into one part and is skipped. Null means no line supplied a
            // name.
            foreach (ITextSnapshotLine l in textBuffer.CurrentSnapshot.Lines)
            {
                string lineText = l.GetText().ToLower();
                if (lineText.Contains("instrument:"))
                {
                    EditorLogger.Log("Found: " + lineText, LogVerbosity.Normal);

                    var parts = lineText.Split(new[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2)
                    {
                        EditorLogger.Log("Name: " + parts[1].Trim(), LogVerbosity.Normal);
                        return parts[1].Trim();
                    }
                }
            }

            EditorLogger.Log("Unable to find instrument lines with names!", LogVerbosity.Normal);

            return null;
        }

        internal void ToggleDemoMode()
        {
            EditorLogger.Log("ToggleDemoMode");

            // The toggle runs first so that IsDemoMode already reports the new state. That state
            // becomes the checkmark of command 277 in METCALTestRunCmdSet, and the immediate UI
            // update shows it at once.
            TestRunManager.ToggleDemoMode();
            CheckCommand(McCommands.METCALTestRunCmdSet, 277, TestRunManager.IsDemoMode());
            UIShell.UpdateCommandUI(fImmediateUpdate: 1);
        }

        /// <summary>
        /// Turns the line at the caret into a continuation of the FSC on the previous line by
        /// copying the previous step number and FSC in front of the current line's arguments. Lines
        /// are split on spaces. A first token counts as a step number only if it contains a period
        /// and parses with the invariant culture. The FSC must be a key of METCALTokenList.TokenMap
        /// in lowercase.
        /// </summary>
        internal void ContinueLine(ITextView textView)
        {
            EditorLogger.Log("ContinueLine");

            ITextSnapshot snapshot = textView.TextSnapshot;

            CaretPosition caret = textView.Caret.Position;
            int position = caret.BufferPosition.Position;
            int currentLineNumber = snapshot.GetLineNumberFromPosition(position);

            int headerLastLine = EditorHelper.GetLastHeaderLine(snapshot);
            // Lines up to the last header line reported by EditorHelper.GetLastHeaderLine have no
            // procedure line above them to continue from, so the method stops there.
            if (currentLineNumber <= headerLastLine)
            {
                EditorLogger.Log("No line to continue from!", LogVerbosity.Normal);

                return;
            }

            ITextSnapshotLine currentLine = snapshot.GetLineFromLineNumber(currentLineNumber);
            ITextSnapshotLine prevLine = snapshot.GetLineFromLineNumber(currentLineNumber - 1);

            string[] prevLineTokens = prevLine.GetText().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (prevLineTokens.Length < 1)
            {
                EditorLogger.Log("Line is empty!", LogVerbosity.Normal);

                return;
            }

            double step = 0;
            string prevFsc;
            // Example: a previous line "1.002 MATH M[1] = 2" gives step 1.002 and FSC "MATH",
            // while "MATH M[1] = 2" leaves step at 0 and also gives FSC "MATH".
            if (prevLineTokens[0].Contains(".")
                && double.TryParse(prevLineTokens[0], NumberStyles.Number, CultureInfo.InvariantCulture, out step))
            {
                // Step line
                prevFsc = prevLineTokens[1];
            }
            else
            {
                // Not a step line
                prevFsc = prevLineTokens[0];
            }

            EditorLogger.Log(string.Format("Step: {0}", step), LogVerbosity.Normal);
            EditorLogger.Log("FSC: " + prevFsc, LogVerbosity.Normal);

            if (string.IsNullOrWhiteSpace(prevFsc) || !METCALTokenList.TokenMap.ContainsKey(prevFsc.ToLower()))
            {
                EditorLogger.Log("Not a known FSC!", LogVerbosity.Normal);

                return;
            }

            // Grab the text after the FSC on the previous line (if it exists)
            string continueText = string.Empty;
            string currentLine_text = currentLine.GetText();
            string[] currentLineTokens = currentLine_text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // remainIdx counts the leading tokens of the current line to drop: one for a numeric
            // step, then one more for a known FSC. For "2.001 MATH x = 1" it reaches 2, and the
            // split limited to 3 parts leaves "x = 1" with its inner spaces intact. A line holding
            // only a step and an FSC leaves continueText empty.
            int remainIdx = 0;
            if (currentLineTokens.Length > 0)
            {
                try
                {
                    // A first token that is not a number makes Parse throw. The exception is
                    // caught, remainIdx stays 0, and the token is kept as argument text.
                    double.Parse(currentLineTokens[0]);
                    remainIdx++;
                }
                catch
                {
                }

                if (currentLineTokens.Length > remainIdx && METCALTokenList.TokenMap.ContainsKey(currentLineTokens[remainIdx].ToLower()))
                {
                    remainIdx++;
                }

                if (currentLineTokens.Length > remainIdx)
                {
                    continueText = currentLine_text.Split(new[] { ' ' }, remainIdx + 1, StringSplitOptions.RemoveEmptyEntries)[remainIdx];
                }
            }


            // A step of 0 means the previous line had none, or parsed as zero, so both lines get
            // "1.001". The previous line "MATH M[1] = 2" becomes "1.001 MATH M[1] = 2", and the
            // current line becomes "1.001 MATH " followed by its own arguments.
            if (step == 0)
            {
                // No step.
                string prevNoStep = "1.001 " + prevLine.GetText().Trim();
                EditorLogger.Log("Source ine: " + prevNoStep, LogVerbosity.Normal);

                prevLine.Snapshot.TextBuffer.Replace(prevLine.Extent.Span, prevNoStep);

                // Reload line in case it got changed
                currentLine = textView.TextSnapshot.GetLineFromLineNumber(currentLineNumber);

                string prevContinueNoStep = "1.001 " + prevFsc + " " + continueText;
                EditorLogger.Log("Continuation line: " + prevContinueNoStep, LogVerbosity.Normal);

                currentLine.Snapshot.TextBuffer.Replace(currentLine.Extent.Span, prevContinueNoStep);
            }
            else
            {
                // "#.000" keeps three decimals and drops a zero integer part, so 1.002 stays
                // "1.002" and 0.5 becomes ".500". The previous line is left untouched in this
                // branch.
                string prevContinue = step.ToString("#.000", CultureInfo.InvariantCulture) + " " + prevFsc + " " + continueText;
                EditorLogger.Log("Continuation line: " + prevContinue, LogVerbosity.Normal);

                currentLine.Snapshot.TextBuffer.Replace(currentLine.Extent.Span, prevContinue);
            }

        }

        private bool QueryTerminateTestRun()
        {
            // Returns true only when no test run is running. With no TestRunManager it returns
            // false. While a run is active it asks the user, terminates without forced cleanup on
            // Yes, and returns false whatever the answer.
            EditorLogger.Log("QueryTerminateTestRun");

            if (this.TestRunManager == null)
            {
                return false;
            }

            if (!this.TestRunManager.IsTestRunRunning)
            {
                return true;
            }

            if (MessageBox.Show("Stop Debugging?", Application.ProductName, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                this.TerminateTestRun(forceToCleanup: false);
            }

            return false;
        }

        #endregion private methods

        #region protected overrides

        protected override int QueryClose(out bool canClose)
        {
            // While a test run is active, closing is refused for this call (canClose false,
            // S_FALSE); answering Yes stops the run and sets readyToCloseEditor. Only when no run
            // is active is TestRunManager disposed before the base class decides.
            EditorLogger.Log("QueryClose");

            if (this.TestRunManager != null)
            {
                if (this.TestRunManager.IsTestRunRunning)
                {
                    if (MessageBox.Show("Stop Debugging?", Application.ProductName, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        this.StopTestRun();
                        this.readyToCloseEditor = true;
                    }

                    canClose = false;

                    return VSConstants.S_FALSE;
                }

                this.TestRunManager.Dispose();
            }

            return base.QueryClose(out canClose);
        }
        #endregion protected overrides

        #region event handlers
        private void HandleSaveProjectItem(object sender, VSCommandEventArgs eventArgs)
        {
            // The error list is cleared before every save of a project item. Setting CancelDefault
            // when the active document's item is not dirty stops Visual Studio from writing an
            // unchanged file.
            EditorLogger.Log("HandleSaveProjectItem");

            this.ClearErrorList();

            // If the file wasn't changed, cancel the save.
            if (!this.ActiveDocument.ProjectItem.IsDirty)
            {
                eventArgs.CancelDefault = true;
            }
        }

        private void HandleAfterSaveProjectItem(object sender, EventArgs eventArgs)
        {
            EditorLogger.Log("HandleAfterSaveProjectItem");

            // Only a save of the file node flagged IsMain refreshes the instrument line
            // properties; any other item, or an object that is not an McFileNode, compares as not
            // true. The project file is then marked dirty so that the changed properties count as
            // unsaved project state.
            if ((this.ActiveDocument.ProjectItem.Object as McFileNode)?.IsMain == true)
            {
                this.UpdateInstrumentLineDetails(this);

                ActiveMetcalProject.SetProjectFileDirty(true);
            }
        }

        private void HandleBeforeSaveAll(object sender, VSCommandEventArgs eventArgs)
        {
            EditorLogger.Log("HandleBeforeSaveAll");

            // Runs before the Save All command proceeds, so the instrument line properties are
            // updated ahead of the save.
            this.UpdateInstrumentLineDetails(this);
        }

        private void CreateLogFileArchive()
        {
            // Delegates to a static helper that builds an archive of log files for support;
            // nothing here uses a result from it.
            global::Zaltevik.McEditor.CreateLogFileArchiveForSupport();
        }

        private void UpdateInstrumentLineDetails(METCALProjectPackage metCalProjectPackage)
        {
            // With an active project, only that project is checked; otherwise every project in
            // MetcalProjects is. Each checked project must have exactly one file node marked main,
            // and zero or several produce an error in the METCAL output pane. An excluded main
            // file is reported but still counted.
            EditorLogger.Log("UpdateInstrumentLineDetails");

            // Update instrument line detail for all eminant projects
            var eminentMainProcs = new List<McProjectNode>();
            if (metCalProjectPackage.ActiveMetcalProject != null)
            {
                // Active project
                eminentMainProcs.Add(metCalProjectPackage.ActiveMetcalProject);
            }
            else
            {
                // All projects
                eminentMainProcs.AddRange(metCalProjectPackage.MetcalProjects);
            }

            foreach (var p in eminentMainProcs)
            {
                EditorLogger.Log("Analyzing project: " + p.Name, LogVerbosity.Normal);

                // Find projects with this main procedure
                int numMain = 0;
                IVsOutputWindowPane outputPane = this.OutputPaneMetcal;
                string mainPath = string.Empty;
                var linkedProjects = new List<McProjectNode>();

                foreach (McFileNode fileNode in p.FileNodes)
                {
                    if (fileNode.IsMain)
                    {
                        numMain++;
                        mainPath = fileNode.FullPath;

                        EditorLogger.Log("Main procedure path: " + mainPath, LogVerbosity.Normal);

                        // Procedure marked as main can never be excluded
                        if (fileNode.IsExcluded())
                        {
                            EditorLogger.Log("Main procedure may not be excluded: " + p.GetRelativePath(fileNode.FullPath), LogVerbosity.Normal);

                            outputPane.Error("A main procedure may not be excluded: " + p.GetRelativePath(fileNode.FullPath));
                        }
                    }
                }

                // The instrument lines are read from the main file through McFileInfo. They are
                // written to every project in the package that has a main file node whose full
                // path equals mainPath under ordinal string comparison.
                if (numMain == 1)
                {
                    EditorLogger.Log("Finding all projects that the main procedure is linked to...", LogVerbosity.Normal);

                    // Infer InstrumentLine nodes from main procedure
                    var m = new McFileInfo(mainPath);

                    // Finds project that contain this same main procedure
                    foreach (var mp in metCalProjectPackage.MetcalProjects)
                    {
                        foreach (McFileNode fileNode in mp.FileNodes)
                        {
                            // Main proc links together projects
                            if (fileNode.IsMain && fileNode.FullPath == mainPath)
                            {
                                EditorLogger.Log("Link to main procedure found in project: " + mp.Name, LogVerbosity.Normal);

                                linkedProjects.Add(mp);
                            }
                        }
                    }

                    // Update instrument lines for all linked projects
                    foreach (var lp in linkedProjects)
                    {
                        EditorLogger.Log("Updating InstrumentLine nodes in project: " + lp.Name, LogVerbosity.Normal);

                        // Only the first ten instrument lines are stored, as InstrumentLine1 to
                        // InstrumentLine10, and later ones are skipped. With three lines,
                        // properties 1 to 3 are set and i ends at 4, so the loop below clears 4 to
                        // 10. With twelve lines, i ends at 11 and nothing is cleared.
                        int i = 1;
                        foreach (var l in m.InstrumentLines)
                        {
                            if (i <= 10)
                            {
                                // Update lines
                                EditorLogger.Log($"Adding/Updating InstrumentLine{i}: {l}", LogVerbosity.Normal);

                                lp.SetProjectProperty($"InstrumentLine{i}", l);
                                i++;
                            }
                        }

                        // Remove stale lines
                        for (int j = i; j <= 10; j++)
                        {
                            EditorLogger.Log($"Clearing InstrumentLine{j}...", LogVerbosity.Normal);

                            lp.SetProjectProperty($"InstrumentLine{j}", null);
                        }
                    }
                }
                else if (numMain < 1)
                {
                    EditorLogger.Log("No Main procedure found in project " + p.Name, LogVerbosity.Normal);

                    outputPane.Error("There are no procedures marked as \"main\" in the project.");
                }
                else if (numMain > 1)
                {
                    EditorLogger.Log("More than one Main procedure found in project " + p.Name, LogVerbosity.Normal);

                    outputPane.Error($"There are too many procedures ({numMain}) marked as \"main\" in the project.");
                }
            }
        }

        private void HandleFileNew(object sender, VSCommandEventArgs eventArgs)
        {
            // This event handler part of workaround to deal with the default behavior of File - New - File when
            // an existing project is active. Instead of the correct behavior, MPF uses a the "Project.AddNewItem"
            // and "File.NewFile" commands. The former can't be canceled, and the latter opens the "Add New Item"
            // dialog, which was confusing in our case because the "Visual Studio installed templates" categories
            // are not very relevant to METCAL and we have our own way for the user to add new items (via Solution
            // explorer context menu or Project menu). This code works better when the File - New - File menu item
            // is renamed to "New Procedure", for example, so that it's intention is more clear.
            EditorLogger.Log("HandleFileNew");

            // Clear error list
            this.ClearErrorList();

            // handlingFileNewCommand is true while this handler runs its own replacement, and
            // manualFileNewCommand is true while a NewFile method issues a command itself. A
            // File.NewFile event raised during either one therefore goes to the default behavior
            // instead of being redirected again.
            if (this.handlingFileNewCommand || this.manualFileNewCommand)
            {
                // Allow MPF default behavior.
                return;
            }

            this.handlingFileNewCommand = true;

            // Prevent MPF default behavior.
            eventArgs.CancelDefault = true;

            // Add a procedure based on situation.
            if (this.ActiveMetcalProject == null)
            {
                this.NewFileProcedure();
            }
            else
            {
                this.ActiveProjectAddNewProcedure();
            }

            this.handlingFileNewCommand = false;
        }

        private void ClearErrorList()
        {
            EditorLogger.Log("ClearErrorList");

            // Does nothing while errorList is null; otherwise it removes every task from it.
            if (this.errorList == null)
            {
                return;
            }

            this.errorList.Tasks.Clear();
        }

        public void ClearMetcalOutput()
        {
            EditorLogger.Log("ClearMetcalOutput");

            // Clears both the text and the errors of the METCAL output pane, and does nothing when
            // the pane is unavailable.
            IVsOutputWindowPane outPane = this.OutputPaneMetcal;
            if (outPane != null)
            {
                outPane.Clear();

                outPane.ClearErrors();
            }
        }

        private void NewFileBitmap()
        {
            EditorLogger.Log("NewFileBitmap");

            this.ClearErrorList();

            // manualFileNewCommand is set only around ExecuteCommand, so the File.NewFile event it
            // raises is not redirected by HandleFileNew. The /t: argument selects the template by
            // category and name.
            this.manualFileNewCommand = true;
            DTE.ExecuteCommand("File.NewFile", "/t:\"General\\Bitmap File\"");
            this.manualFileNewCommand = false;
        }

        private void NewFileText()
        {
            EditorLogger.Log("NewFileText");

            this.ClearErrorList();

            // Same pattern as NewFileBitmap, using the General text file template.
            this.manualFileNewCommand = true;
            DTE.ExecuteCommand("File.NewFile", "/t:\"General\\Text File\"");
            this.manualFileNewCommand = false;
        }

        private void NewFileProcedure()
        {
            EditorLogger.Log("NewFileProcedure");

            this.ClearErrorList();

            this.manualFileNewCommand = true;

            // Creates MCFiles under the configured procedure directory when it is absent. It then
            // tries Procedure1.mc, Procedure2.mc and so on and takes the first name not on disk:
            // with Procedure1.mc and Procedure2.mc present, it writes Procedure3.mc.
            string basepath = Path.Combine(MetcalConfigurationManager.Instance.ProcedureDirectory, "MCFiles");
            if (!Directory.Exists(basepath))
            {
                Directory.CreateDirectory(basepath);
            }

            // Search for a file name that doesn't exist, starting off at "Procedure1.mc".
            string filename;
            int i = 1;
            while (true)
            {
                filename = Path.Combine(basepath, $"Procedure{i}.mc");
                if (!File.Exists(filename))
                {
                    break;
                }

                i++;
            }

            // Copies the embedded Procedure.mc template into the new file. The write stream is
            // disposed before InsertAuthorIntoProcedure receives the path, so the data is flushed
            // and the file, which File.OpenWrite opens without sharing, is closed by then.
            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Selmetra.Metcal.Editor.Project.Resources.Procedure.mc");
            var fileStream = File.OpenWrite(filename);
            resourceStream.CopyTo(fileStream);
            fileStream.Dispose();
            resourceStream.Dispose();
            InsertAuthorIntoProcedure(filename);

            // The path is quoted because ExecuteCommand takes it inside an argument string, where
            // a space would otherwise split it.
            DTE.ExecuteCommand("File.OpenFile", $"\"{filename}\"");
            this.manualFileNewCommand = false;
        }

        /// <summary>
        ///     Activates the Test Run Window if there is a running tests
        /// </summary>
        private void ActivateTestRunWindow()
        {
            EditorLogger.Log("ActivateTestRunWindow");

            // Only when a run is active and its text view is still open is the window for
            // FileUnderTest looked up in DTE.Windows and brought to the front.
            if (this.TestRunManager.IsTestRunRunning
                && !this.TestRunManager.TextViewUnderTest.IsClosed)
            {
                this.DTE.Windows.Item(this.TestRunManager.FileUnderTest).Activate();
            }
        }


        private void InsertTag()
        {
            EditorLogger.Log("InsertTag");

            // The checks run in order, and each failure shows a message and stops: active project,
            // publish type pxe or multi, active document, active text view, the document being the
            // procedure flagged SectionedProcedure, and the caret line being a Label statement.
            // Any exception, including one thrown by IsSectionedProcedure, is shown in a message
            // box.
            try
            {
                if (this.ActiveMetcalProject == null)
                {
                    MessageBox.Show("Internal error: No active project.", "MET/CAL Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (this.ActiveMetcalProject.PublishType != PublishType.pxe
                    && this.ActiveMetcalProject.PublishType != PublishType.multi)
                {
                    MessageBox.Show("This menu option is available only for projects of publish file type: pxe.", "MET/CAL Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (this.ActiveDocument == null)
                {
                    MessageBox.Show("Internal error: No active document.", "MET/CAL Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                IWpfTextView active = this.ActiveTextView;
                if (active == null)
                {
                    MessageBox.Show("Internal error: No active text view.", "MET/CAL Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Cursor must be in document flagged to support sectioning
                if (!this.IsSectionedProcedure(this.ActiveDocument))
                {
                    MessageBox.Show("Please select the procedure flagged for sectioning support when inserting tags.", "Insert Procedure Section Tag", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Cursor must be in line containing a Label FSC statement
                int position = active.Caret.ContainingTextViewLine.Start.Position;
                int currentLineNumber = active.TextBuffer.CurrentSnapshot.GetLineNumberFromPosition(position);
                var currentLine = active.TextBuffer.CurrentSnapshot.GetLineFromLineNumber(currentLineNumber);
                var currentLineStatement = currentLine.GetText();
                if (!this.IsLabelStatement(currentLineStatement))
                {
                    MessageBox.Show("Please insert the tag at the starting label.", "Insert Procedure Section Tag", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Find the matching end label, expected: if start is "START_<something>", end is "END_<something>"
                var label = this.GetLabel(currentLineStatement);
                string match = string.Empty;
                // "START_CAL" yields "END_CAL", and "CAL_START" yields "CAL_END". Replace changes
                // every occurrence, and a label that matches neither pattern leaves Tag.End empty.
                if (label.StartsWith("START_"))
                {
                    match = label.Replace("START_", "END_");
                }
                else if (label.EndsWith("_START"))
                {
                    match = label.Replace("_START", "_END");
                }

                // Compose the tag shell
                string shell = $"# Tag.Name = \r\n" +
                    $"# Tag.Start = {label} \r\n" +
                    $"# Tag.End = {match} \r\n" +
                    "# Tag.Prerequisites =\r\n" +
                    "# Tag.Description = \r\n" +
                    "# Tag.ExecutionTimeInMinutes = \r\n" +
                    "# Tag.Notes =\r\n" +
                    "# Tag.HasOperatorPrompts = \r\n" +
                    "# Tag.IsRequired = 1\r\n";

                // Insert the tag shell into the procedure
                var editor = active.TextBuffer.CreateEdit();
                // The edit is made against the buffer's current snapshot, and Apply commits the
                // insertion.
                editor.Insert(position, shell);
                editor.Apply();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Insert Procedure Section Tag", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private bool IsLabelStatement(string s)
        {
            EditorLogger.Log("IsLabelStatement");
            EditorLogger.Log("  Statement: " + s, LogVerbosity.Normal);

            // Procedure lines use fixed columns and the FSC starts at index 9, so "1.001    LABEL
            // START_CAL" matches, ignoring case. A line of nine characters or fewer never matches.
            return s.Length > 9 && s.Substring(9).ToLower().StartsWith("label");
        }

        private string GetLabel(string s)
        {
            EditorLogger.Log("GetLabel");

            // Returns everything from index 22 on, where the label name starts in that layout; for
            // the line above that is "START_CAL". A line of 22 characters or fewer gives an empty
            // string.
            if (s.Length <= 22)
            {
                return string.Empty;
            }

            return s.Substring(22);
        }

        private bool IsMainProcedure(Document document)
        {
            EditorLogger.Log("IsMainProcedure");
            EditorLogger.Log("  Document: " + document?.FullName, LogVerbosity.Normal);

            // Only project files with the exact extension ".mc" count. The result is false when
            // there are none or when none is flagged MainProcedure. With one flagged file, the
            // document's full name must equal its full path. Single throws an
            // InvalidOperationException if more than one file is flagged.
            var allProcs = ActiveMetcalProject.FileNodes.Where(fn => Path.GetExtension(fn.FileName) == ".mc");
            if (allProcs.Count() == 0)
            {
                return false;
            }

            var prcMains = allProcs.Where(prc => ((MetcalSingleFileGeneratorNodeProperties)prc.NodeProperties).MainProcedure);
            if (prcMains.Count() == 0)
            {
                return false;
            }

            return document.FullName == prcMains.Single().FullPath;
        }

        private bool IsSectionedProcedure(Document document)
        {
            EditorLogger.Log("IsSectionedProcedure");
            EditorLogger.Log("  Document: " + document?.FullName, LogVerbosity.Normal);

            // Same lookup as IsMainProcedure but with the SectionedProcedure flag. Single throws
            // if more than one procedure is flagged as sectioned.
            var allProcs = ActiveMetcalProject.FileNodes.Where(fn => Path.GetExtension(fn.FileName) == ".mc");
            if (allProcs.Count() == 0)
            {
                return false;
            }

            var prcSectioned = allProcs.Where(prc => ((MetcalSingleFileGeneratorNodeProperties)prc.NodeProperties).SectionedProcedure);
            if (prcSectioned.Count() == 0)
            {
                return false;
            }

            return document.FullName == prcSectioned.Single().FullPath;
        }

        private void ActiveProjectAddNewProcedure()
        {
            EditorLogger.Log("ActiveProjectAddNewProcedure");

            // Opens the active project's Add New Item dialog by command. HandleFileNew calls this
            // while handlingFileNewCommand is set, so the handler lets through a File.NewFile
            // event raised during it.
            DTE.ExecuteCommand("Project.AddNewItem");
        }

        private void HandleGenerateTurReport(object sender, VSCommandEventArgs eventArgs)
        {
            EditorLogger.Log("HandleGenerateTurReport");

            // Stop MPF default behavior.
            eventArgs.CancelDefault = true;

            this.GenerateTurReport();
        }

        private void AfterProjectAddNewItem(object sender, EventArgs e)
        {
            EditorLogger.Log("AfterProjectAddNewItem");

            //Set the first one added as the main procedure by default.
            var allProcs = ActiveMetcalProject.FileNodes.Where(fn => Path.GetExtension(fn.FileName) == ".mc");

            if (allProcs.Count() == 1)
            {
                ((MetcalSingleFileGeneratorNodeProperties)allProcs.First().NodeProperties).MainProcedure = true;
                this.ClearErrorList();
            }
        }

        #endregion event handlers
    }
}
