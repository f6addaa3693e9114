/*
 * Handles the editor side of the MET/CAL package: it rewrites a procedure text view from a list of
 * lines, runs menu commands for publishing, configuration and batch builds, and manages the
 * Library FSC definition (libraryfsc.xml) and data type map (datatypemap.xml) files. Path helpers
 * choose between the workstation's shared directory, the solution folder and a project item.
 * Merge, rectify, wizard and add-to-solution commands consume those paths, and copying into the
 * solution folder feeds adding items to each MET/CAL project. GetLibFscDefinitionFilePath sets the
 * shared isRemoteLibFscDef flag that ShowLibFscWizard reads afterwards, so that call must come
 * first. Failures are logged and rethrown wrapped in ApplicationException with a user-facing
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Fsc.Wizard;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;

namespace Selmetra.Metcal.Editor.Project
{
    public sealed partial class METCALProjectPackage : ProjectPackage,
         IHandle<EventDisplayMessage>, IHandle<EventDraw>, IHandle<EventDrawCreate>, IHandle<EventDrawErase>
    {
        #region Update Procedure
        internal void UpdateTextView(IWpfTextView textView, List<string> procTextLines)
        {
            EditorLogger.Log("UpdateTextView (lines)");

            // origLineCount counts the desired lines from procTextLines, while newLineCount counts
            // the lines currently in the view before any edit.
            int origLineCount = procTextLines.Count;

            int newLineCount = textView.TextSnapshot.LineCount;

            // update text body (lines that already exist)
            int lineCounter = 0;
            // All replacements and the deletion share one edit, so their positions are all taken
            // from the same pre-edit snapshot; the edit maps them when applied.
            using (ITextEdit edit = textView.TextBuffer.CreateEdit())
            {
                try
                {
                    // Walks every buffer line but compares only the first origLineCount of them,
                    // so lineCounter ends at the smaller of the buffer's line count and the
                    // desired count.
                    foreach (ITextSnapshotLine line in textView.TextSnapshot.Lines)
                    {
                        if (lineCounter < origLineCount)
                        {
                            string replacementText = procTextLines[lineCounter];

                            // Identical lines are left out of the edit, so unchanged text is not
                            // rewritten.
                            if (replacementText != line.GetText())
                            {
                                edit.Replace(line.Start.Position, line.Length, replacementText);
                            }

                            lineCounter++;
                        }
                    }

                    // remove the extra lines, if the new file has less
                    if (newLineCount > origLineCount)
                    {
                        int startAtLine = textView.TextSnapshot.GetLineFromLineNumber(lineCounter - 1).End;
                        int endAtLine = textView.TextSnapshot.GetLineFromLineNumber(newLineCount - 1).EndIncludingLineBreak;

                        edit.Delete(startAtLine, endAtLine - startAtLine);
                    }
                }
                catch (Exception exc)
                {
                    // Logs the line being processed, cancels the pending edit so none of its
                    // changes reach the buffer, then rethrows the original exception.
                    EditorLogger.Log(exc, string.Format("(Current line: {0}", lineCounter), true);

                    edit.Cancel();  // undo
                    throw;
                }

                // Applying creates a new snapshot; the code below reads textView.TextSnapshot
                // again so it sees the replacements and deletion.
                edit.Apply();
            }

            // now append any additional lines
            EditorLogger.Log("Appending additional lines...", LogVerbosity.Debug);

            // Appending starts at the end of the updated snapshot; lastPosition is then advanced
            // by each inserted length instead of re-reading the snapshot.
            int lastPosition = textView.TextSnapshot.Length;

            // Runs only when the list has more lines than the buffer had; lineCounter resumes
            // where the replacement loop stopped.
            while (origLineCount > lineCounter)
            {
                string insertText = procTextLines[lineCounter];

                // Each appended line is its own edit and Apply, so lines appended before a failure
                // stay in the buffer.
                using (ITextEdit edit = textView.TextBuffer.CreateEdit())
                {
                    try
                    {
                        // insert a carriage-return, since we are at the end
                        insertText = Environment.NewLine + insertText;

                        edit.Insert(lastPosition, insertText);

                        edit.Apply();

                        lastPosition += insertText.Length;

                        lineCounter++;
                    }
                    catch (Exception exc)
                    {
                        EditorLogger.Log(exc, string.Format("(Current line: {0}", lineCounter), true);

                        edit.Cancel();  // undo
                        throw;
                    }
                }
            }

            // append a blank line at the end
            if (textView.TextSnapshot.Lines.Last().GetText() != string.Empty)
            {
                EditorLogger.Log("Appending blank line at end...");

                using (ITextEdit edit = textView.TextBuffer.CreateEdit())
                {
                    try
                    {
                        edit.Insert(textView.TextSnapshot.Length, Environment.NewLine);

                        edit.Apply();
                    }
                    catch (Exception exc)
                    {
                        EditorLogger.Log(exc, "(blank line)", true);

                        edit.Cancel();  // undo
                        throw;
                    }
                }
            }
        }

        #endregion //Update Procedure

        #region Custom Tool Menu Event Handlers

        /// <summary>
        /// Menu entry point that delegates directly to OpenProcedureAddItem.
        /// </summary>
        private void AddNewItemFromProcedure()
        {
            EditorLogger.Log("AddNewItemFromProcedure");

            OpenProcedureAddItem();
        }

        /// <summary>
        /// Publishing needs an active MET/CAL project; without one the user gets an information box
        /// and Publisher is not called.
        /// </summary>
        private void PublishPackage()
        {
            EditorLogger.Log("PublishPackage");

            var mp = ActiveMetcalProject;

            if (mp == null)
            {
                EditorLogger.Log("No active project!", LogVerbosity.Debug);

                MessageBox.Show("You must select a MET/CAL project.", AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Publisher.Publish(mp);
        }

        private void ConfigEditor()
        {
            EditorLogger.Log("ConfigEditor");

            SetStatusBarText("Configuring MET/CAL...");

            // The flag is raised only while the modal configuration dialog is open and lowered
            // once it closes.
            global::Zaltevik.McEditor.ModeExecuting = true;

            EditorLogger.Log("Showing configuration dialog...", LogVerbosity.Debug);

            metcalConfigDialog.ShowDialog();

            global::Zaltevik.McEditor.ModeExecuting = false;

            SetStatusBarText("Ready");
        }

        /// <summary>
        /// Batch build with PublishType.multi; it differs from FromSolution only by passing false
        /// as the fourth argument.
        /// </summary>
        private void FromFolder()
        {
            EditorLogger.Log("FromFolder");

            EditorLogger.Log("Doing batch build...", LogVerbosity.Debug);

            BatchBuild.Build(null, PublishType.multi, null, false, null);
        }

        /// <summary>
        /// Same batch build as FromFolder but with true as the fourth argument.
        /// </summary>
        private void FromSolution()
        {
            EditorLogger.Log("FromSolution");

            EditorLogger.Log("Doing batch build...", LogVerbosity.Debug);

            BatchBuild.Build(null, PublishType.multi, null, true, null);
        }

        #endregion //Custom Tool Menu

        #region LibFsc Tool Menu Event Handlers

        /// <summary>
        /// Returns the shared workstation definition path unless the active project holds a misc
        /// item named libraryfsc.xml (any case) whose Url differs from the solution-folder copy; in
        /// that case it returns that Url and sets isRemoteLibFscDef. The flag is reset to false on
        /// every call, so it reflects only the latest lookup.
        /// </summary>
        private string GetLibFscDefinitionFilePath()
        {
            EditorLogger.Log("GetLibFscDefinitionFilePath");

            string definitionFile = GetSharedLibFscDefinitionFilePath();

            EditorLogger.Log("Path: " + definitionFile, LogVerbosity.Debug);

            // Reset before the early return, so a call with no active project also clears the
            // flag.
            isRemoteLibFscDef = false;

            if (ActiveMetcalProject == null)
            {
                EditorLogger.Log("No active project!", LogVerbosity.Debug);

                return definitionFile;
            }

            EditorLogger.Log("Finding LIB FSC definition file for current project...", LogVerbosity.Debug);

            // Stops at the first misc item with the matching name; later items with the same name
            // are ignored.
            foreach (object o in ActiveMetcalProject.ItemIdMap)
            {
                if (o is McMiscFileNode)
                {
                    McMiscFileNode misc = (McMiscFileNode)o;

                    // Both sides are upper-cased, making the name match case-insensitive.
                    if (misc.FileName.ToUpper().Equals("libraryfsc.xml".ToUpper()))
                    {
                        EditorLogger.Log("Found LIB FSC definition file", LogVerbosity.Debug);

                        // A project item pointing at the solution folder's copy counts as not
                        // remote, so the shared path is returned and the flag stays false.
                        if (misc.Url.Equals(GetSolutionLibFscDefinitionFilePath()))
                            break;  // same as the solution's definition

                        definitionFile = misc.Url;

                        isRemoteLibFscDef = true;

                        EditorLogger.Log("LIB FSC definition file was found in a remote location: " + definitionFile, LogVerbosity.Debug);

                        break;
                    }
                }
            }

            return definitionFile;
        }

        private string GetSharedLibFscDefinitionFilePath()
        {
            EditorLogger.Log("GetSharedLibFscDefinitionFilePath");

            // default to LIB FSC shared directory
            string directory = GetSharedLibFscDirectory();

            EditorLogger.Log("Looking in: " + directory, LogVerbosity.Debug);

            return Path.Combine(directory, "libraryfsc.xml");
        }

        /// <summary>
        /// The LIB FSC shared directory; a mapped drive must end with ":\".
        /// </summary>
        private static string GetSharedLibFscDirectory()
        {
            // A bare drive such as "Z:" becomes "Z:\", so Path.Combine gives "Z:\libraryfsc.xml"
            // rather than the drive-relative "Z:libraryfsc.xml". Trim is used only for the test;
            // the backslash is appended to the untrimmed value.
            string directory = MetcalConfigurationManager.Instance.SharedDirectory;

            if (directory.Trim().EndsWith(":"))
                directory += "\\";

            return directory;
        }

        /// <summary>
        /// Places libraryfsc.xml beside the solution file. It returns an empty string when no
        /// solution is open, and wraps any failure reading the solution in an ApplicationException.
        /// </summary>
        private string GetSolutionLibFscDefinitionFilePath()
        {
            EditorLogger.Log("GetSolutionLibFscDefinitionFilePath");

            try
            {
                if (this.Solution.IsOpen)
                { 
                    EditorLogger.Log("Path: " + Path.GetDirectoryName(this.Solution.FullName), LogVerbosity.Debug);

                    return Path.Combine(Path.GetDirectoryName(this.Solution.FullName), "libraryfsc.xml");
                }

                EditorLogger.Log("Solution is not open.", LogVerbosity.Debug);

                // Callers treat the empty result as no file: File.Exists returns false for it, and
                // the Url comparison in GetLibFscDefinitionFilePath will not match it.
                return string.Empty;
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);

                throw new ApplicationException("Solution/Project is not recognized. Please rebuild and try again.", exc);
            }
        }

        /// <summary>
        /// Same pattern as the definition path, but for datatypemap.xml. The log shows the raw
        /// SharedDirectory, while the returned path uses the drive-normalized directory.
        /// </summary>
        private string GetSharedLibFscDataTypeMapFilePath()
        {
            EditorLogger.Log("GetSharedLibFscDataTypeMapFilePath");
            EditorLogger.Log("Path: " + MetcalConfigurationManager.Instance.SharedDirectory, LogVerbosity.Debug);

            return Path.Combine(GetSharedLibFscDirectory(),
                "datatypemap.xml");
        }

        /// <summary>
        /// Structs must be unique within the solution
        /// </summary>
        /// <returns></returns>
        private string GetSolutionLibFscDataTypeMapFilePath()
        {
            // Mirrors GetSolutionLibFscDefinitionFilePath: datatypemap.xml beside the solution
            // file, empty when no solution is open.
            EditorLogger.Log("GetSolutionLibFscDataTypeMapFilePath");

            try
            {
                if (this.Solution.IsOpen)
                {
                    EditorLogger.Log("Path: " + Path.GetDirectoryName(this.Solution.FullName), LogVerbosity.Debug);

                    return Path.Combine(Path.GetDirectoryName(this.Solution.FullName),
                        "datatypemap.xml");
                }

                EditorLogger.Log("Solution is not open.", LogVerbosity.Debug);

                return string.Empty;
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);

                throw new ApplicationException("Solution/Project is not recognized. Please rebuild and try again.", exc);
            }
        }

        /// <summary>
        /// Lets the user pick or define a STRUCT from the shared workstation definition file (not
        /// the project-specific one), generates its MET/CAL procedure code, and inserts it into the
        /// active view or copies it to the clipboard. The finally block resets the status bar and
        /// refreshes the main window on every exit path, including cancel.
        /// </summary>
        private void InsertStructCode()
        {
            EditorLogger.Log("InsertStructCode");

            try
            {
                SetStatusBarText("Generating STRUCT code...");

                // Uses the shared path directly, so isRemoteLibFscDef is not touched here.
                string definitionFile = GetSharedLibFscDefinitionFilePath();
                string code = string.Empty;

                EditorLogger.Log("Definition file: " + definitionFile, LogVerbosity.Debug);

                EditorLogger.Log("Showing Select STRUCT dialog...", LogVerbosity.Debug);

                SelectStruct selectStruct = new SelectStruct(definitionFile);
                if (selectStruct.ShowDialog() == DialogResult.OK)
                {
                    // An OK result with no selected struct means a new struct should be defined.
                    if (selectStruct.SelectedStruct == null)
                    {
                        EditorLogger.Log("Showing Define STRUCT dialog...", LogVerbosity.Debug);

                        // new Struct
                        DefineStruct definitionWindow = new DefineStruct(definitionFile, null, false);
                        // Shown modally; the window's SelectedStruct is used only when it did not
                        // close with Cancel.
                        definitionWindow.ShowDialog();

                        // cancelled
                        if (definitionWindow.DialogResult == DialogResult.Cancel)
                            return;

                        EditorLogger.Log("Generating MET/CAL procedure code for STRUCT: " + definitionWindow.SelectedStruct.Name, LogVerbosity.Debug);

                        code = definitionWindow.SelectedStruct.GenerateMETCALProcedureCode();
                    }
                    else
                    {
                        EditorLogger.Log("Generating MET/CAL procedure code for STRUCT: " + selectStruct.SelectedStruct.Name, LogVerbosity.Debug);

                        code = selectStruct.SelectedStruct.GenerateMETCALProcedureCode();
                    }

                    // ActiveTextView is consulted only when a document is active; otherwise
                    // textView stays null and the clipboard path is taken.
                    IWpfTextView textView = null;
                    if (ActiveDocument != null)
                        textView = ActiveTextView;

                    // no active text view, just copy to clipboard
                    if (textView == null)
                    {
                        EditorLogger.Log("Copying STRUCT code to clipboard...", LogVerbosity.Debug);

                        // Uses the WPF clipboard; the method returns here after the message, so
                        // nothing is inserted.
                        System.Windows.Clipboard.SetText(code);

                        ShowMessageBox("The procedure code for this struct has been copied to the clipboard.");

                        return;
                    }

                    // insert the code region
                    EditorLogger.Log("Pasting STRUCT code into procedure...", LogVerbosity.Debug);

                    // get current cursor position
                    int cursorPosition = textView.Caret.ContainingTextViewLine.Start.Position;

                    // Inserts at the start of the caret's view line, so the generated code goes
                    // above that line's existing text.
                    ITextEdit edit = textView.TextBuffer.CreateEdit();
                    edit.Insert(cursorPosition, code);
                    edit.Apply();
                }
            }
            catch (Exception exc)
            {
                // Any failure, including one from the dialogs, is logged and rethrown wrapped with
                // a STRUCT-specific message.
                EditorLogger.Log(exc, string.Empty, true);

                throw new ApplicationException("An exception occurred generating Library FSC STRUCT code snippet.", exc);
            }
            finally
            {
                SetStatusBarText("Ready");

                RefreshMainWindow();
            }
        }

        /// <summary>
        /// If either solution-folder file is missing, the user is offered a copy of the workstation
        /// files; accepting copies them and ends the command. Declining falls through to the merge
        /// confirmation. The merge passes the shared file first and the solution file second to
        /// Component.MergeXmlFiles, for the definition file and then the map file.
        /// </summary>
        private void MergeLibraryFscXmlFiles()
        {
            EditorLogger.Log("MergeLibraryFscXmlFiles");

            SetStatusBarText("Merging Library FSC definition files...");

            string solutionDefinitionFile = GetSolutionLibFscDefinitionFilePath();

            EditorLogger.Log("Solution def file: " + solutionDefinitionFile, LogVerbosity.Debug);

            string solutionMapFile = GetSolutionLibFscDataTypeMapFilePath();

            EditorLogger.Log("Solution map file: " + solutionMapFile, LogVerbosity.Debug);

            // if there are no files in the solution, add the ones from this workstation
            if (!File.Exists(solutionDefinitionFile) ||
                    !File.Exists(solutionMapFile))
            {
                EditorLogger.Log("No LIB FSC files in this solution", LogVerbosity.Debug);

                // Declining this prompt does not return; control continues to the merge
                // confirmation below.
                if (MessageBox.Show("This solution does not currently include the Library FSC definition files."
                        + " Would you like to add the definition files to all projects in the solution now?",
                        "Library FSC Definition Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    EditorLogger.Log("Adding LIB FSC files to the solution...", LogVerbosity.Debug);

                    AddDefinitionFilesToSolution();

                    SetStatusBarText("Ready");

                    // don't do any more, we've already added all the files from this workstation
                    return;
                }
            }

            // Answering No cancels the merge before any file is touched.
            if (MessageBox.Show("Are you sure you want to merge this workstation's Library FSC definition files"
                + " with the definition files in the current solution? Both files will be updated with the merge results.",
                "Confirm Merge Definition Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                SetStatusBarText("Ready");

                return;
            }

            try
            {
                // The wait cursor and status text are restored in finally; the success message is
                // reached only if both merges complete.
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    string definitionFile = GetSharedLibFscDefinitionFilePath();

                    EditorLogger.Log("Merging shared def file: " + definitionFile, LogVerbosity.Debug);

                    // The solution path is resolved again here rather than reusing
                    // solutionDefinitionFile; a definition merge failure stops before the map
                    // merge.
                    Component.MergeXmlFiles(definitionFile, GetSolutionLibFscDefinitionFilePath());
                }
                catch (Exception exc)
                {
                    EditorLogger.Log(exc, string.Empty, true);

                    throw new ApplicationException("An exception occurred while merging the workstation's Library FSC definition file"
                        + " with the current solution's file.", exc);
                }

                try
                {
                    string mapFile = GetSharedLibFscDataTypeMapFilePath();

                    EditorLogger.Log("Merging shared map file: " + mapFile, LogVerbosity.Debug);

                    // Reuses the map path resolved at the start of the method.
                    Component.MergeXmlFiles(mapFile, solutionMapFile);
                }
                catch (Exception exc)
                {
                    EditorLogger.Log(exc, string.Empty, true);

                    throw new ApplicationException("An exception occurred while merging the workstation's Library FSC data type map file"
                        + " with the current solution's file.", exc);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;

                SetStatusBarText("Ready");
            }

            EditorLogger.Log("Merge complete", LogVerbosity.Debug);

            ShowMessageBox("The Library FSC definition files have been successfully merged.");
        }

        /// <summary>
        /// After confirmation, the workstation definition and map files are always rectified, and
        /// the solution copies are rectified only when a solution is open and each file exists.
        /// Each step has its own try block so the error names the file involved; the first failure
        /// stops the remaining steps.
        /// </summary>
        private void RectifyLibraryFscXmlFiles()
        {
            EditorLogger.Log("RectifyLibraryFscXmlFiles");

            SetStatusBarText("Rectifying Library FSC definition files...");

            // Adds the solution clause to the prompt only when a solution is open.
            string extra = this.Solution.IsOpen ? " and in the current solution" : string.Empty;

            if (MessageBox.Show(string.Format("Are you sure you want to rectify the Library FSC definition files on this workstation{0}?\n\nRectifying the definition files simply attempts to ensure the files are formatted properly.", extra),
                "Confirm Rectifying Definition Files",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                SetStatusBarText("Ready");

                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    EditorLogger.Log("Rectifying definition file...", LogVerbosity.Debug);

                    Component.RectifyXmlFile(GetSharedLibFscDefinitionFilePath());
                }
                catch (Exception exc)
                {
                    EditorLogger.Log(exc, string.Empty, true);

                    throw new ApplicationException("An exception occurred while rectifying"
                        + " the workstation's Library FSC definition file.", exc);
                }

                try
                {
                    EditorLogger.Log("Rectifying data type map file...", LogVerbosity.Debug);

                    Component.RectifyXmlFile(GetSharedLibFscDataTypeMapFilePath());
                }
                catch (Exception exc)
                {
                    EditorLogger.Log(exc, string.Empty, true);

                    throw new ApplicationException("An exception occurred while rectifying"
                        + " the workstation's Library FSC data type map file.", exc);
                }

                if (this.Solution.IsOpen)
                {
                    try
                    {
                        string fileName = GetSolutionLibFscDefinitionFilePath();

                        if (File.Exists(fileName))
                        {
                            EditorLogger.Log("Rectifying solution definition file...", LogVerbosity.Debug);

                            Component.RectifyXmlFile(fileName);
                        }
                    }
                    catch (Exception exc)
                    {
                        EditorLogger.Log(exc, string.Empty, true);

                        throw new ApplicationException("An exception occurred while rectifying"
                            + " the current solution's Library FSC definition file.", exc);
                    }

                    try
                    {
                        string fileName = GetSolutionLibFscDataTypeMapFilePath();

                        if (File.Exists(fileName))
                        {
                            EditorLogger.Log("Rectifying solution map file...", LogVerbosity.Debug);

                            Component.RectifyXmlFile(fileName);
                        }
                    }
                    catch (Exception exc)
                    {
                        EditorLogger.Log(exc, string.Empty, true);

                        throw new ApplicationException("An exception occurred while rectifying"
                            + " the current solution's Library FSC data type map file.", exc);
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;

                SetStatusBarText("Ready");
            }

            ShowMessageBox("The Library FSC definition files have been successfully rectified.");
        }

        /// <summary>
        /// GetLibFscDefinitionFilePath runs first and sets isRemoteLibFscDef, which decides at the
        /// end whether to offer adding files to the solution. After the main wizard, a COM
        /// selection leads to ComWizard when auto-generation is chosen and to ManualWizard
        /// otherwise, and DLL leads to ManualWizard. A cancel in any dialog returns before that
        /// offer; finally still resets the status and refreshes the window.
        /// </summary>
        private void ShowLibFscWizard()
        {
            EditorLogger.Log("ShowLibFscWizard");

            try
            {
                SetStatusBarText("Library FSC Wizard...");

                string definitionFile;

                Wizard wizard;
                try
                {
                    definitionFile = GetLibFscDefinitionFilePath();

                    EditorLogger.Log("Shared def file: " + definitionFile, LogVerbosity.Debug);

                    // The wizard is opened with COM as the initial component type and the resolved
                    // definition path.
                    wizard = new Wizard(definitionFile, ComponentType.COM);
                    wizard.ShowDialog();

                    // cancelled
                    if (wizard.DialogResult == DialogResult.Cancel)
                        return;
                }
                catch (Exception exc)
                {
                    EditorLogger.Log(exc, string.Empty, true);

                    throw new ApplicationException("An exception occurred with the Library FSC wizard.", exc);
                }

                // Read only after the wizard closed without Cancel; name is passed to
                // ManualWizard.
                ComponentType componentType = wizard.SelectedComponentType;
                bool autoGen = wizard.AutoGenerate;
                string name = wizard.SelectedComponentName;

                EditorLogger.Log(string.Format("Type: {0}", componentType), LogVerbosity.Debug);

                // A component type other than COM or DLL skips both cases and goes straight to the
                // add-files prompt.
                switch (componentType)
                {
                    case ComponentType.COM:
                        if (autoGen)
                        {
                            try
                            {
                                EditorLogger.Log("Auto-generating COM component definitions...", LogVerbosity.Debug);

                                ComWizard com = new ComWizard(definitionFile);
                                // cancelled
                                if (com.ShowDialog() == DialogResult.Cancel)
                                    return;
                            }
                            catch (Exception exc)
                            {
                                EditorLogger.Log(exc, string.Empty, true);

                                throw new ApplicationException("An exception occurred with the Library FSC automated COM component wizard.", exc);
                            }
                        }
                        else
                        {
                            try
                            {
                                EditorLogger.Log("Manually generating COM component definition...", LogVerbosity.Debug);

                                // ManualWizard's DialogResult is checked before showing it; a
                                // construction that already set Abort skips the dialog and
                                // continues to the add-files prompt.
                                ManualWizard manual = new ManualWizard(definitionFile, componentType, name);
                                // if aborted, don't show screen
                                // (we do this for after cancellation of update)
                                if (manual.DialogResult != DialogResult.Abort)
                                {
                                    // cancelled
                                    if (manual.ShowDialog() == DialogResult.Cancel)
                                        return;
                                }
                            }
                            catch (Exception exc)
                            {
                                EditorLogger.Log(exc, string.Empty, true);

                                throw new ApplicationException("An exception occurred with the Library FSC manual COM component wizard.", exc);
                            }
                        }
                        break;

                    case ComponentType.DLL:
                        try
                        {
                            EditorLogger.Log("Manually generating DLL component defintion...", LogVerbosity.Debug);

                            // Same abort-then-show handling as the manual COM branch, with DLL as
                            // the component type.
                            ManualWizard manual = new ManualWizard(definitionFile, componentType, name);
                            // if aborted, don't show screen
                            // (we do this for after cancellation of update)
                            if (manual.DialogResult != DialogResult.Abort)
                            {
                                // cancelled
                                if (manual.ShowDialog() == DialogResult.Cancel)
                                    return;
                            }
                        }
                        catch (Exception exc)
                        {
                            EditorLogger.Log(exc, string.Empty, true);

                            throw new ApplicationException("An exception occurred with the Library FSC manual Win32 DLL component wizard.", exc);
                        }
                        break;
                }

                // only when not using a remote definition file
                if (!isRemoteLibFscDef)
                {
                    // make sure we have at least 1 project in the solution
                    if (Instance.DTE.Solution.Projects.Count > 0)
                    {
                        // Offered only when the definition file is not a project-specific remote
                        // copy and the solution has at least one project.
                        if (MessageBox.Show("Do you want to add/update the Library FSC definition files to this solution?",
                            "Add/Update Definition Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            EditorLogger.Log("Adding definition files to solution...", LogVerbosity.Debug);

                            AddDefinitionFilesToSolution();
                        }
                    }
                }
            }
            finally
            {
                SetStatusBarText("Ready");

                RefreshMainWindow();
            }
        }

        // copy xml for this workstation to solution folder and add to project
        private void AddDefinitionFilesToSolution()
        {
            // Copies the shared definition and map files into the solution folder, then adds both
            // to every project whose automation object is an McProjectNode. It needs an open
            // solution, because the copy step derives its folder from Solution.FullName.
            EditorLogger.Log("AddDefinitionFilesToSolution");

            string definitionFile = GetSharedLibFscDefinitionFilePath();
            string mapFile = GetSharedLibFscDataTypeMapFilePath();

            EditorLogger.Log("Shared def file: " + definitionFile, LogVerbosity.Debug);
            EditorLogger.Log("Shared map file: " + mapFile, LogVerbosity.Debug);

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // copy files to solution path
                EditorLogger.Log("Copying files to solution folder...", LogVerbosity.Debug);

                // The destination path is returned even when the source file is missing;
                // AddFileToMcProjectNode checks whether the file exists.
                string solutionPath = CopyFileToSolutionFolder(definitionFile);
                string solutionMapPath = CopyFileToSolutionFolder(mapFile);

                // Projects of other kinds are skipped, so only MET/CAL projects receive the files.
                foreach (EnvDTE.Project project in Instance.DTE.Solution.Projects)
                {
                    if (project.Object is McProjectNode)
                    {
                        // add any new files to list
                        if (!solutionPath.Equals(string.Empty))
                        {
                            EditorLogger.Log("Adding def file to project...", LogVerbosity.Debug);

                            AddFileToMcProjectNode((McProjectNode)project.Object, solutionPath);
                        }
                        if (!solutionMapPath.Equals(string.Empty))
                        {
                            EditorLogger.Log("Adding map file to project...", LogVerbosity.Debug);

                            AddFileToMcProjectNode((McProjectNode)project.Object, solutionMapPath);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);

                // Exceptions from the copy or add helpers arrive already wrapped and are wrapped
                // again here with a solution-level message.
                throw new ApplicationException("An exception occurred while copying the definition files"
                     + " to the current projects.", exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Shown only after every project has been processed without an exception.
            MessageBox.Show("The Library FSC definition files were successfully added/updated.", "Definition Files Added/Updated");
        }

        /// <summary>
        /// Builds the destination from the solution directory and the source file name. Example:
        /// "Z:\libraryfsc.xml" with solution "C:\Work\A.sln" gives "C:\Work\libraryfsc.xml". An
        /// existing destination is deleted first because File.Copy without the overwrite flag fails
        /// when the target exists.
        /// </summary>
        private string CopyFileToSolutionFolder(string srcFile)
        {
            EditorLogger.Log("CopyFileToSolutionFolder");
            EditorLogger.Log("  File: " + srcFile, LogVerbosity.Debug);

            string destDir = Path.GetDirectoryName(this.Solution.FullName);

            EditorLogger.Log("  Solution dir: " + destDir, LogVerbosity.Debug);

            try
            {
                EditorLogger.Log("Getting file info...", LogVerbosity.Debug);

                // Despite its name, destInfo describes the source file; only its Name and FullName
                // are used.
                FileInfo destInfo = new FileInfo(srcFile);
                string destFile = Path.Combine(destDir, destInfo.Name);

                // Written to the MET/CAL output pane before any existence check, so it appears
                // even when no copy happens.
                IVsOutputWindowPaneExt.WriteLine(this.OutputPaneMetcal, "Copying " + destFile);

                // The old copy is removed only when a replacement source exists.
                if (File.Exists(destFile) && File.Exists(destInfo.FullName))
                {
                    // delete existing file to overwrite it
                    EditorLogger.Log("Deleting existing file...", LogVerbosity.Debug);

                    File.Delete(destFile);
                }
                // When the source is missing, the old copy is kept and the destination path is
                // still returned. AddFileToMcProjectNode skips it if no file exists there.
                if (File.Exists(destInfo.FullName))
                {
                    EditorLogger.Log("Copying file...", LogVerbosity.Debug);

                    File.Copy(destInfo.FullName, destFile);
                }

                return destFile;  // return the destination path for add, below
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);

                throw new ApplicationException(string.Format("Unable to copy the file {0} to the solution folder.",
                    Path.GetFileName(srcFile)), exc);
            }
        }

        /// <summary>
        /// Adds an existing file to the given project after SetFileType classifies it; a path with
        /// no file on disk is passed over with no error. The failure message reads
        /// projNode.ProjectFile, so projNode is expected to be non-null.
        /// </summary>
        private void AddFileToMcProjectNode(McProjectNode projNode, string file)
        {
            EditorLogger.Log("AddFileToMcProjectNode");
            EditorLogger.Log("  Project: " + projNode?.Name, LogVerbosity.Debug);
            EditorLogger.Log("  File: " + file, LogVerbosity.Debug);

            try
            {
                EditorLogger.Log("Getting file info...", LogVerbosity.Debug);

                FileInfo fileInfo = new FileInfo(file);
                IVsOutputWindowPaneExt.WriteLine(this.OutputPaneMetcal, string.Format("Adding {0}", fileInfo));

                if (File.Exists(fileInfo.FullName))
                {
                    EditorLogger.Log("Adding file...", LogVerbosity.Debug);

                    // The file type is set before AddChild adds the item to the project.
                    SetFileType(file);

                    AddChild(projNode, file, false, false, false, false, false);
                }
            }
            catch (Exception exc)
            {
                EditorLogger.Log(exc, string.Empty, true);

                throw new ApplicationException(string.Format("Unable to add the file {0} to the project {1}.",
                    Path.GetFileName(file), Path.GetFileName(projNode.ProjectFile)), exc);
            }
        }

        #endregion //LibFsc Tool Menu

        #region Procedure Debug Menu Event Handlers

        /// <summary>
        /// A fresh run first cleans up any previous test run and clears the error list, then calls
        /// TestRun(true); ResumeTestRun calls TestRun(false) with no cleanup.
        /// </summary>
        private void StartTestRun()
        {
            EditorLogger.Log("StartTestRun");

            TestRunCleanup();

            ClearErrorList();

            TestRun(true);
        }

        private void ResumeTestRun()
        {
            EditorLogger.Log("ResumeTestRun");

            TestRun(false);
        }

        /// <summary>
        /// Prepares the UI for a test run: wait cursor, status text, optional trace clearing, debug
        /// toolbar, and disabling the commands with IDs 256 and 278. The cursor is left as a wait
        /// cursor; AbortStartTestRun restores it.
        /// </summary>
        private void InitiateStartTestRun()
        {
            EditorLogger.Log("InitiateStartTestRun");

            Cursor.Current = Cursors.WaitCursor;

            SetStatusBarText("Starting Test Run...");

            // optionally clear the trace output
            if (MetcalConfigurationManager.Instance.TraceClearOnStart)
            {
                OutputPaneTrace.Clear();
            }
            // Show the debug toolbar
            ShowToolbar("MET/CAL Debug Toolbar", true);

            // Disable the start/resume menu items
            EnableCommand(McCommands.METCALTestRunCmdSet, 256, false);
            // These two IDs must match the ones re-enabled in AbortStartTestRun.
            EnableCommand(McCommands.METCALTestRunCmdSet, 278, false);

            // Update UI elements state
            this.UIShell.UpdateCommandUI(1);
        }

        /// <summary>
        /// Reverses InitiateStartTestRun's command disabling and cursor change; it leaves the debug
        /// toolbar shown.
        /// </summary>
        private void AbortStartTestRun()
        {
            EditorLogger.Log("AbortStartTestRun");

            SetStatusBarText("Test Run Aborted...");

            // Enable the start/resume menu items
            EnableCommand(McCommands.METCALTestRunCmdSet, 256, true);
            EnableCommand(McCommands.METCALTestRunCmdSet, 278, true);

            // Update UI elements state
            this.UIShell.UpdateCommandUI(1);

            Cursor.Current = Cursors.Default;
        }

        #endregion //Procedure Debug Menu Event Handlers

        #region Helper Methods

        /// <summary>
        /// Opens the project item by ItemID in the text editor factory's primary view rather than
        /// the file type's default editor, then shows the window frame. Both project and file must
        /// be non-null, since file.ItemID and project.OpenItemWithSpecific dereference them.
        /// </summary>
        private void OpenProcedureFile(McProjectNode project, McFileNode file)
        {
            EditorLogger.Log("OpenProcedureFile");
            EditorLogger.Log("  Project: " + project?.Name, LogVerbosity.Debug);
            EditorLogger.Log("  File: " + (file != null ? file.FileName : null), LogVerbosity.Debug);

            // I pass in null; the owning project's render
            // will find the correct rendered file on disk
            // and use it to open the designer/editor.
            string documentFileNamePath = null;
            Guid editorView = VSConstants.LOGVIEWID_Primary;
            // code editor, not designer
            Guid editorGuid = VSConstants.GUID_TextEditorFactory;
            IVsWindowFrame windowFrame;

            // UseEditor forces the given editor factory instead of the default one for the file type.
            uint editorFlags = (uint)(__VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_DoOpen | __VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_UseEditor);
            // ThrowOnFailure turns a failing HRESULT into an exception, so a failed open never
            // reaches windowFrame.Show().
            ErrorHandler.ThrowOnFailure(project.OpenItemWithSpecific(file.ItemID, editorFlags,
                ref editorGuid, documentFileNamePath, ref editorView, IntPtr.Zero, out windowFrame));

            ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }
        #endregion //Helper Methods
    }
}
