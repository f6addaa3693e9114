/*
 * Compiles MET/CAL procedure text and writes the compiled lines back into the editor, copies the
 * active MET/CAL project into a new template-based project, links files into a project hierarchy,
 * and wraps shell services and the status bar. A full compile passes through three DoFullCompile
 * overloads: the text-view overload reads the buffer, the string overload parses it into a Proc,
 * and the Proc overload resolves a project and calls Metcal.CompileProcedure; the text-view
 * overload then rewrites the buffer through UpdateTextView. During compile and parse steps, a
 * subscription to McRegistry.ErrorTracker forwards each error to the MET/CAL output pane and is
 * disposed when the step ends. The status-bar helpers share the statusbarCookie and animation
 * fields, so a progress bar or animation must be stopped through the same helpers that started it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reactive.Disposables;
using System.Text;
using System.Windows.Forms;
using Caliburn.Micro;
using Zaltevik;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Metcal.Editor.Project.UI;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Project.Automation;
using System.ComponentModel.Design;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// 
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell.
    /// 
    /// Note: To enable this package for the Visual Studio 2012 debugging hive, see:
    /// http://msdn.microsoft.com/en-us/library/vstudio/bb166441(v=vs.110).aspx
    /// </summary>
    public sealed partial class METCALProjectPackage : ProjectPackage,
                                                IHandle<EventDisplayMessage>,
                                                IHandle<EventDraw>,
                                                IHandle<EventDrawCreate>,
                                                IHandle<EventDrawErase>
    {
        /// <summary>
        /// Creates a new project from the MET/CAL template beside the chosen file and links each
        /// build item of the source into it. It copies item properties and project properties,
        /// resets the validation properties and saves everything, logging each step to a file in
        /// the destination folder. Early exits show a message box and write no log.
        /// </summary>
        private void CopyCurrentProj()
        {

            EditorLogger.Log("CopyCurrentProj");

            var sourceProjectPath = string.Empty;
            var destinationProjectPath = string.Empty;
            var copiedProjectPath = string.Empty;

            // GetMetcalProject returns null both for a null project and for a non-MET/CAL project,
            // so the check below covers no selection and a wrong project type.
            var actProj = GetMetcalProject(METCALProjectPackage.Instance.ActiveDteProject);

            if (actProj == null)
            {
                EditorLogger.Log("No project is selected!", LogVerbosity.Debug);
                MessageBox.Show("You must select a MET/CAL project.", AppTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            // ActiveDteProject is read again here, and a NullReferenceException from that read is
            // handled the same way as having no selection.
            try
            {
                sourceProjectPath = METCALProjectPackage.Instance.ActiveDteProject.FullName;
            }
            catch (NullReferenceException ex)
            {
                EditorLogger.Log(ex);
                MessageBox.Show("You must select a MET/CAL project.", AppTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            EditorLogger.Log("Showing Save File DIalog...", LogVerbosity.Debug);

            SaveFileDialog ExportMenu = new SaveFileDialog();
            ExportMenu.Filter = "Project File|*.mcproj";
            ExportMenu.Title = "Save Copied Project File As";
            // With no overwrite prompt, the only duplicate check is the comparison of file names
            // against the solution's projects further down.
            ExportMenu.OverwritePrompt = false;
            // For a source project named "Cal1", the proposed name is "Cal1_Copy".
            ExportMenu.FileName = actProj.Name + "_Copy";
            ExportMenu.InitialDirectory = ActiveMetcalProject != null ? ActiveMetcalProject.PathProject : Directory.GetCurrentDirectory();
            // Cancelling returns before any log file is created.
            if (ExportMenu.ShowDialog() == DialogResult.Cancel) return;            

            if (ExportMenu.FileName != "")
            {
                EditorLogger.Log("Filename: " + ExportMenu.FileName, LogVerbosity.Debug);
                var path = Path.GetDirectoryName(ExportMenu.FileName);
                // For a source path ending in "Cal1.mcproj", the log is named "Cal1_Copied_" plus
                // the value of CommonUtils.CurrentDateTime() plus ".log", and it is placed in the
                // destination folder.
                var fname = Path.GetFileNameWithoutExtension(sourceProjectPath) + "_Copied_" + CommonUtils.CurrentDateTime() +".log";
                var filename = Path.Combine(path, fname);

                EditorLogger.Log("Writing output to " + filename, LogVerbosity.Debug);
                // The using block disposes the writer on every return inside it, and the finally
                // block appends its elapsed-time line before that happens.
                using (StreamWriter sw = new StreamWriter(filename))
                {
                    var copyStart = DateTime.Now;
                    sw.WriteLine("Copying started : " + copyStart.ToString());
                    sw.WriteLine("=============================================================================");
                    copiedProjectPath = ExportMenu.FileName;
                    sw.WriteLine("Copying Project Name : {0} ", sourceProjectPath);

                    try
                    {

                        // The chosen file name without its extension becomes the new project's
                        // name, and AddFromTemplate creates the project in the chosen folder.
                        var destProjName = Path.GetFileNameWithoutExtension(copiedProjectPath);
                        var solution = (EnvDTE80.Solution2)METCALProjectPackage.Instance.DTE.Solution;
                       
                        // Compares only the chosen file name, without its folder, with each
                        // OAProject's FileName and stops at the first match.
                        foreach (var proj in solution.Projects.OfType<OAProject>())
                        {
                            if (Path.GetFileName(copiedProjectPath) == proj.FileName)
                            {
                                MessageBox.Show("A project already exists with this name in the solution : " + solution.FileName, "Error Copying Current Project", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                sw.WriteLine("Selected name {0} of copy project already exists in the solution", copiedProjectPath);
                                sw.WriteLine("=============================================================================");
                                sw.WriteLine("STATUS : Copying Failed\n");

                                // Returning from inside the try still runs the finally block, so
                                // the elapsed time is written after the failure status.
                                return;
                            }
                        }
                        // Name of the template 
                        var templatePath =solution.GetProjectTemplate("METCALProject.zip", "METCALProjectType");
                        // The final false argument asks for the project to be added to the
                        // existing solution instead of replacing it.
                        solution.AddFromTemplate(templatePath, path, destProjName, false);

                        // Takes the last entry of the solution's Projects collection as the
                        // project just created; DTE collections are indexed from 1, so Count
                        // addresses the last entry.
                        var proj1 = solution.Projects.Item(solution.Projects.Count);
                        List<Microsoft.Build.Evaluation.ProjectItem> targetlistItems;
                        targetlistItems = actProj.BuildProject.Items.ToList();
                       
                        sw.WriteLine("=============================================================================");
                        sw.WriteLine("Project item Property Persistence");
                        sw.WriteLine("=============================================================================");
                        // Each evaluated item of the source build project is resolved against the
                        // source project folder and added through
                        // proj1.DTE.ItemOperations.AddExistingItem. The source item is then looked
                        // up by the name of the item that was added.
                        for (int i = 0; i < targetlistItems.Count; i++)
                        {
                            
                            var projItem = targetlistItems[i];
                            destinationProjectPath = Path.Combine(actProj.PathProject, projItem.EvaluatedInclude);
                            var currProjItem = proj1.DTE.ItemOperations.AddExistingItem(destinationProjectPath);
                            var OldProjItem = actProj.DteProject.ProjectItems.Item(currProjItem.Name);
    
                            // oldprop comes from the item just added and newProp from the source
                            // item, and the source item is looked up by the same property name.
                            foreach (var oldProperty in currProjItem.Properties)
                            { 
                                var oldprop = oldProperty as EnvDTE.Property;
                                var newProp = OldProjItem.Properties.Item(oldprop.Name) as EnvDTE.Property;
                                // A property is copied only when both values are non-null and
                                // their strings differ. For example, a source value "False"
                                // against an added value "True" sets the added item to "False" and
                                // logs the change.
                                if (oldprop.Value != null && newProp.Value != null &&
                                    !(oldprop.Value.ToString()).Equals(newProp.Value.ToString()))
                                {
                                    oldprop.Value = newProp.Value;
                                    sw.WriteLine("Property {0} of copy project {1} is set to {2}", oldprop.Name, Path.GetFileName(copiedProjectPath), oldprop.Value);
                                }
                            }
                           
                        }
                        // Project-level properties go to the project that GetMetcalProject finds
                        // through the currently active DTE project, not through proj1.
                        var NewMetCALProject = GetMetcalProject(METCALProjectPackage.Instance.ActiveDteProject);
                        // These are the property elements of the source project's MSBuild XML, so
                        // each value is the text as written in the file, before evaluation.
                        var SourcePropList = actProj.ProjectMgr.BuildProject.Xml.Properties.ToList();
                        
                        sw.WriteLine("=============================================================================");
                        sw.WriteLine("Project Property Persistence");
                        sw.WriteLine("=============================================================================");
                        foreach (var property in SourcePropList)
                        {
                            // A property is set only when the target returns null for it, so a
                            // value the target already has from the template is kept.
                            if (NewMetCALProject.ProjectMgr.GetProjectProperty(property.Name) == null)
                            {
                                NewMetCALProject.ProjectMgr.SetProjectProperty(property.Name, property.Value);
                                sw.WriteLine("Property {0} of copy project {1} is set to {2}", property.Name, Path.GetFileName(copiedProjectPath), property.Value);
                            }
                        }
                        // After copying, Validated becomes "False" from Convert.ToString(false),
                        // and the other three validation-related properties are set to null.
                        NewMetCALProject.ProjectMgr.SetProjectProperty("Validated", Convert.ToString(false));
                        NewMetCALProject.ProjectMgr.SetProjectProperty("ValidatedBy", null);
                        NewMetCALProject.ProjectMgr.SetProjectProperty("ValidationComment", null);
                        NewMetCALProject.ProjectMgr.SetProjectProperty("MinimumVersionRequired", null);
                        sw.WriteLine("=============================================================================");
                        sw.WriteLine("Copied Project Name :" + copiedProjectPath);
                                
                        sw.WriteLine("Adding the copied project to the active solution {0}", METCALProjectPackage.Instance.Solution.FullName);
                        // The File.SaveAll command saves the new project and every other open item
                        // before the GUID is logged.
                        METCALProjectPackage.Instance.DTE.ExecuteCommand("File.SaveAll", "");
                        sw.WriteLine("GUID of the Copied project : {0}", NewMetCALProject.ProjectIDGuid.ToString());
                        sw.WriteLine("=============================================================================");
                        sw.WriteLine("STATUS : Copying Succeeded\n");
                        return;
                    }
                    catch (Exception e)
                    {
                        // Any exception from template creation through saving is written to the
                        // log, with no message box. Nothing done before the exception is undone
                        // here.
                        sw.WriteLine("Failed : " + e.Message);
                        sw.WriteLine("=============================================================================");
                        sw.WriteLine("STATUS : Copying Failed\n");
                        return;
                    }
                    finally
                    {
                        // A copy that starts at 10:00:00.0 and ends at 10:00:02.5 logs "2.5"
                        // seconds, on success and on failure alike.
                        TimeSpan copyTotal = DateTime.Now - copyStart;
                        sw.WriteLine("Time Elapsed in Copying is {0} seconds", copyTotal.TotalSeconds.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Creates a directory with a fresh GUID as its name under the user's temp folder and
        /// returns its full path; nothing here removes it later.
        /// </summary>
        private string MakeTempPath()
        {
            EditorLogger.Log("MakeTempPath", LogVerbosity.Debug);

            var path = new DirectoryInfo(
                Path.Combine(Path.GetTempPath(),
                Guid.NewGuid().ToString()));
            path.Create();

            EditorLogger.Log("Path: " + path.FullName, LogVerbosity.Debug);

            return path.FullName;
        }

        /// <summary>
        /// Links fullFileName into proj when the file is not already present, marks it as Compile
        /// or Content, and applies package flags chosen by the package's FileType. It then either
        /// opens the node in the text editor or disposes it. When the file is already in the
        /// project, none of the flags are applied. proj is dereferenced, so it must not be null.
        /// </summary>
        internal void AddChild(McProjectNode proj, string fullFileName, bool excludeFromPackage = false,
            bool isMainProc = false, bool openFile = false, bool isCompilable = true, bool isSectioned = false)
        {
            EditorLogger.Log("AddChild");
            EditorLogger.Log("  Project: " + (proj == null ? null : proj.Name), LogVerbosity.Debug);
            EditorLogger.Log("  File: " + fullFileName, LogVerbosity.Debug);

            var existingNode = proj.FindChild(fullFileName);

            if (existingNode == null)
            {
                // Now add the file to the hierarchy
                var newFileItemID = proj.LastChild != null ? proj.LastChild.ID : (uint)Microsoft.VisualStudio.VSConstants.VSITEMID.Root;
                var editorType = Guid.Empty;
				// VSADDITEMOP_LINKTOFILE references the existing file in place instead of copying
				// it, and ThrowOnFailure turns a failing HRESULT into an exception.
				ErrorHandler.ThrowOnFailure(proj.AddItemWithSpecific(newFileItemID, VSADDITEMOPERATION.VSADDITEMOP_LINKTOFILE, null, 0, new[] { fullFileName }, System.IntPtr.Zero, 0, ref editorType, null, ref editorType, new VSADDRESULT[1]));

                // Then, get node created by MSBuild Project system
                existingNode = proj.FindChild(fullFileName);

                // The node is fetched again by file name because AddItemWithSpecific reports only
                // an HRESULT. isCompilable true gives the "Compile" item type and false gives
                // "Content".
                existingNode.ItemNode.Item.ItemType = isCompilable ? "Compile" : "Content";
                // The switch tests the package's FileType rather than anything about this file,
                // and any other FileType value leaves the node properties as they are.
                switch (FileType)
                {
                    // PROCEDURES

                    case FileNodeType.Procedure:
                        // The as-cast skips nodes that are not McFileNode, but the cast of
                        // NodeProperties below is direct and throws if the properties are of
                        // another type.
                        var fileNode = existingNode as McFileNode;

                        if (fileNode != null)
                        {
                            var node = (MetcalSingleFileGeneratorNodeProperties)fileNode.NodeProperties;
                            node.ExcludeFromPackage = excludeFromPackage;
                            node.MainProcedure = isMainProc;
                            node.SectionedProcedure = isSectioned;
                        }
                        break;

                    // MISC NODE TYPE
                    case FileNodeType.Misc:
                        // Misc nodes carry only the exclude-from-package flag; the main and
                        // sectioned procedure flags do not apply to them.
                        var miscFileNode = existingNode as McMiscFileNode;
                        if (miscFileNode != null)
                        {
                            var miscNode = (MetcalSingleFileGeneratorMiscNodeProperties)miscFileNode.NodeProperties;
                            miscNode.ExcludeFromPackage = excludeFromPackage;
                        }
                        break;
                }
            }

            // Open the file if requested
            if (true == openFile)
            {
                // The open path keeps the node alive, because the window frame now refers to it.
                EditorLogger.Log("Opening item in project...", LogVerbosity.Debug);

                var frame = default(IVsWindowFrame);
                var logicalView = VSConstants.LOGVIEWID_Primary;    // Open using the Primary view
                var tve = VSConstants.GUID_TextEditorFactory;
                // VSSPECIFICEDITOR_DoOpen with GUID_TextEditorFactory forces the standard text
                // editor and its primary view, whatever editor is registered for the file's
                // extension.
                ErrorHandler.ThrowOnFailure(proj.OpenItemWithSpecific(existingNode.ID, (uint)__VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_DoOpen, ref tve, (string)null, ref logicalView, IntPtr.Zero, out frame));
                ErrorHandler.ThrowOnFailure(frame.Show());
            }
            else
            {
                // Must dispose this because the AddItem() call dynamically
                // created it, but we are not planning to use it
                existingNode.Dispose();
            }
        }

        #region MPF Variables

        /// <summary>
        /// Gets the DTE object.
        /// </summary>
        /// <value>The DTE object.</value>
        internal DTE2 DTE
        {
            get
            {
                // Each service property queries the service provider on every access and caches
                // nothing; the as-cast yields null when the service is missing or lacks the
                // interface.
                return GetService(typeof(DTE)) as DTE2;
            }
        }

        internal Solution2 Solution
        {
            get
            {
                // Depends on DTE being available, since the solution is read from it.
                return DTE.Solution as Solution2;
            }
        }

        internal IVsTextManager TextManager
        {
            get
            {
                return GetService(typeof(VsTextManagerClass)) as IVsTextManager;
            }
        }

        internal OleMenuCommandService OleMenuCommandService
        {
            get
            {
                // The service is registered under IMenuCommandService and narrowed to the concrete
                // OleMenuCommandService, which yields null if another implementation is
                // registered.
                return GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            }
        }

        internal IVsUIShell UIShell
        {
            get
            {
                return GetService(typeof(SVsUIShell)) as IVsUIShell;
            }
        }

        internal IVsUIShell2 UIShell2
        {
            get
            {
                // UIShell, UIShell2 and UIShell5 all query the same SVsUIShell service and differ
                // only in the interface they cast to.
                return GetService(typeof(SVsUIShell)) as IVsUIShell2;
            }
        }

        internal IVsUIShell5 UIShell5
        {
            get
            {
                return GetService(typeof(SVsUIShell)) as IVsUIShell5;
            }
        }

        internal IVsUIShellOpenDocument UIShellOpenDocument
        {
            get
            {
                return GetService(typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
            }
        }

        internal IVsRunningDocumentTable RunningDocumentTable
        {
            get
            {
                return GetService(typeof(IVsRunningDocumentTable)) as IVsRunningDocumentTable;
            }
        }

        internal IVsOutputWindow OutputWindow
        {
            get
            {
                return GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;
            }
        }

        // Note the use of IVsProjectFactory rather than the concrete McProjectFactory.
        internal IVsProjectFactory ProjectFactory
        {
            get
            {
                // Goes through the service provider, while McProjectFactory below returns the
                // projectFactory field directly.
                return GetService(typeof(IVsProjectFactory)) as IVsProjectFactory;
            }
        }

        internal McProjectFactory McProjectFactory
        {
            get
            {
                return projectFactory;
            }
        }
		#endregion
			#region MPF Methods

        // Status bar 
        private IVsStatusbar StatusBar
        {
            get
            {
                return GetService(typeof(IVsStatusbar)) as IVsStatusbar;
            }
        }

        internal void SetStatusBarText(string message)
        {
			EditorLogger.Log("Status: " + message, LogVerbosity.Debug);

            int icon = 0;
			// IsFrozen writes a non-zero value while the status bar is frozen, and in that case
			// the message is dropped and only logged.
			StatusBar.IsFrozen(out icon);
			if (icon == 0)
			{
				StatusBar.SetText(message);
			}
        }

        internal void InitStatusBarProgress(string message = "")
        {
            // A progress call of 0 steps out of 0 starts the bar. statusbarCookie is shared with
            // the Update and Clear calls, so all three drive the same progress bar and Init should
            // come first.
            StatusBar.Progress(ref statusbarCookie, 1, message, 0, 0);
        }

        internal void UpdateStatusBarProgress(string message, uint stepsComplete, uint stepsTotal)
        {
            // For example, 3 steps complete out of 10 shows the bar at 30 percent under the given
            // message.
            StatusBar.Progress(ref statusbarCookie, 1, message, stepsComplete, stepsTotal);
        }

        internal void ClearStatusBarProgress()
        {
            // Passing 0 as the in-progress flag ends the bar. The output is then unfrozen so that
            // Clear and later SetStatusBarText calls can take effect.
            StatusBar.Progress(ref statusbarCookie, 0, "", 0, 0);
            StatusBar.FreezeOutput(0);
            StatusBar.Clear();
        }

        internal void SetStatusBarAnimation(StatusBarAnimation icon)
        {
            // The chosen index is stored in the animation field, and an enum value not listed here
            // keeps the previous index.
            switch (icon)
            {
                case StatusBarAnimation.General:
                    animation = (short)0;
                    break;
                case StatusBarAnimation.Print:
                    animation = (short)1;
                    break;
                case StatusBarAnimation.Deploy:
                    animation = (short)3;
                    break;
                case StatusBarAnimation.Save:
                    animation = (short)2;
                    break;
                case StatusBarAnimation.Synch:
                    animation = (short)4;
                    break;
                case StatusBarAnimation.Build:
                    animation = (short)5;
                    break;
                case StatusBarAnimation.Find:
                    animation = (short)6;
                    break;
            }
            // A first argument of 1 starts the animation.
            StatusBar.Animation(1, ref animation);
        }

        internal void StopStatusBarAnimation()
        {
            // A first argument of 0 stops it, using the index stored by the last
            // SetStatusBarAnimation call.
            StatusBar.Animation(0, ref animation);
        }
        #endregion

        #region MET/CAL VARIABLES & METHODS
        internal ErrorListProvider ErrorList
        {
            get
            {
                // Created on first access and reused after that, so every caller shares one error
                // list provider.
                if (errorList == null)
                    errorList = new ErrorListProvider(this);

                return errorList;
            }
        }

        internal EnvDTE.Window OpenTempProc(string path, string text)
        {
            EditorLogger.Log("OpenTempProc");
            EditorLogger.Log("  Path: " + path, LogVerbosity.Debug);
            EditorLogger.Log("  Text: " + text, LogVerbosity.Debug);

            // Any existing file at path is overwritten with the text in UTF-8 before it is opened
            // as a text view.
            System.IO.File.WriteAllText(path, text, Encoding.UTF8);

            return DTE.ItemOperations.OpenFile(path, EnvDTE.Constants.vsViewKindTextView);
        }
        #endregion

        #region Package Members

        /// <summary>
        /// Overshadowed abstract just to remove a compiler warning, can't leave abstract in framework because this is sealed
        /// </summary>
        public override string ProductUserContext
        {
            get { return null; }
        }

        protected override void Dispose(bool disposing)
        {
            EditorLogger.Log("Dispose");

            // Metcal is disposed only when it was set, and base.Dispose runs last after the dialog
            // reference is dropped.
            if (Metcal != null)
            {
                EditorLogger.Log("Disposing MET/CAL...", LogVerbosity.Debug);
                Metcal.Dispose();
            }

            metcalConfigDialog = null;

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Used to access the MET/CAL Project associated with the selected project hierarchy.
        /// </summary>
        /// <returns>An instance of the MET/CAL Project if the selected project hierarchy is a MET/CAL project type
        /// otherwise null.</returns>
        internal static McProjectNode GetMetcalProject(EnvDTE.Project project)
        {

            EditorLogger.Log("GetMetcalProject");
            EditorLogger.Log("  Project: " + (project == null ? null : project.Name), LogVerbosity.Debug);

            // Make sure there is a valid selection
            if (project != null &&
                project.Object != null)
            {
                if (project.Object is McProjectNode)
                {
                    EditorLogger.Log("Project found", LogVerbosity.Debug);
                    return project.Object as McProjectNode;
                }
            }

            EditorLogger.Log("Project not found", LogVerbosity.Debug);
            return null;
        }

        /// <summary>
        /// Property that provides all MET/CAL projects in the current solution.
        /// </summary>
        public IEnumerable<McProjectNode> MetcalProjects
        {
            get
            {
                // The getter is lazy and walks the solution again on each enumeration, checking
                // only the direct entries of Solution.Projects without descending into them.
                foreach (var proj in Solution.Projects.Cast<EnvDTE.Project>())
                {
                    var project = GetMetcalProject(proj);

                    if (null != project)
                    {
                        yield return project;
                    }
                }
            }
        }

        /// <summary>
        /// Compiles the current line and updates the text view.
        /// </summary>
        internal void DoSingleLineCompile(IWpfTextView textView)
        {
            EditorLogger.Log("DoSingleLineCompile");

            ITextViewLine line = textView.Caret.ContainingTextViewLine;

            EditorLogger.Log($"Line: {line}", LogVerbosity.Debug);

            if (String.IsNullOrEmpty(textView.TextSnapshot.GetText(line.Start, line.Length)))
            {
                return;
            }

            // The line number comes from the snapshot and counts from zero, so the first line of
            // the buffer is 0.
            int LineNo = textView.TextSnapshot.GetLineNumberFromPosition(line.Start);
            string proc1 = textView.TextSnapshot.GetText();

            EditorLogger.Log($"Line: {LineNo}", LogVerbosity.Debug);
            EditorLogger.Log("Test: " + proc1, LogVerbosity.Debug);

            var projectName = ActiveDocument.ProjectItem.ContainingProject.Name;
            EditorLogger.Log("Project: " + projectName, LogVerbosity.Debug);

            // The error lambda reads ActiveDocProject and ActiveDocument when each error arrives,
            // and disposing the subscription after the using block stops forwarding.
            var errorSub = McRegistry.ErrorTracker.Subscribe(error =>
            {
                ReportError(OutputPaneMetcal, ActiveDocProject.Name, ActiveDocument.Name, error.Text);
            });

            using (errorSub)
            {
                EditorLogger.Log("Compiling line...", LogVerbosity.Debug);
                var compiledProc = Metcal.CompileSingleLine(proc1, LineNo);

                // With no result the document is activated again and the buffer is left unchanged.
                if (null == compiledProc)
                {
                    EditorLogger.Log("No compiled procedure!", LogVerbosity.Debug);
                    ActiveDocument.Activate();
                    return;
                }

                EditorLogger.Log("Updating text view...", LogVerbosity.Debug);
                int lineNumber = 0;

                foreach (var line1 in compiledProc.Lines())
                {
                    if (String.IsNullOrEmpty(line1))
                    {
                        lineNumber += 1;
                    }
                    else
                    {
                        // The snapshot is read again on each pass because every Apply creates a
                        // new one. The buffer must have at least as many lines as the compiled
                        // output, or this lookup throws.
                        var line2 = textView.TextSnapshot.GetLineFromLineNumber(lineNumber);
                        var edit = textView.TextBuffer.CreateEdit();

                        edit.Delete(line2.Start, line2.Length);
                        edit.Insert(line2.Start, line1);
                        edit.Apply();

                        lineNumber += 1;
                    }
                }
            }
        }

        // The one argument version
        internal Proc DoFullCompile(IWpfTextView textView)
        {
            EditorLogger.Log("DoFullCompile");

            var outputPane = OutputPaneMetcal;
            var text = textView.TextBuffer.CurrentSnapshot.GetText();

            EditorLogger.Log("Doing full compile: " + ActiveDocument.Name, LogVerbosity.Debug);

            var compiledProc = DoFullCompile(text, ActiveDocument.Name);

            if (null == compiledProc)
            {
                EditorLogger.Log("No compiled procedure!", LogVerbosity.Debug);
                return null;
            }

            EditorLogger.Log("Updating text view...", LogVerbosity.Debug);

            try
            {
                UpdateTextView(textView, compiledProc);
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex);
                outputPane.WriteLine(ex.ToString());
                return null;
            }

            return compiledProc;
        }

        // The two argument version
        internal Proc DoFullCompile(string procText, string filename)
        {
            EditorLogger.Log("DoFullCompile");
            EditorLogger.Log("  Proc: " + procText, LogVerbosity.Debug);
            EditorLogger.Log("  File: " + filename, LogVerbosity.Debug);


            EditorLogger.Log("Getting project from active document...", LogVerbosity.Debug);
            var project = ActiveDocMetcalProject;

            if (null == project)
            {
                EditorLogger.Log("Getting active project...", LogVerbosity.Debug);
                var proj = ActiveDteProject;
                if (null != proj)
                {
                    project = GetMetcalProject(proj);
                }
            }

            var errorSub = McRegistry.ErrorTracker.Subscribe(error =>
            {
                // Empty names are reported when the project or file name is unknown, so
                // ReportError never receives null for them.
                var projectName = "";
                var fileName = "";
                if (project != null)
                {
                    projectName = project.Name;
                }

                if (filename != null)
                {
                    fileName = filename;
                }

                ReportError(OutputPaneMetcal, projectName, fileName, error.Text);
            });
            EditorLogger.Log("Reading procedure...", LogVerbosity.Debug);
            var proc = new Proc();
            using (errorSub)
            {
                proc.ReadString(procText);
            }

            EditorLogger.Log("Compiling procedure...", LogVerbosity.Debug);
            var successfulCompile = DoFullCompile(proc, filename, project);

            if (true != successfulCompile)
            {
                EditorLogger.Log("No compiled procedure!", LogVerbosity.Debug);
                return null;
            }

            return proc;
        }

        // The most specific overload
        internal bool DoFullCompile(Proc proc, string filename, McProjectNode currentProject)
        {
            EditorLogger.Log("DoFullCompile");
            EditorLogger.Log("  Proc: " + (proc != null ? proc.Names.FirstOrDefault() : null), LogVerbosity.Debug);
            EditorLogger.Log("  File: " + filename, LogVerbosity.Debug);
            EditorLogger.Log("  Project: " + (currentProject == null ? null : currentProject.Name), LogVerbosity.Debug);

            SetStatusBarText("Checking procedure for errors...");
            SetStatusBarAnimation(StatusBarAnimation.Build);

            var project = currentProject;

            if (null == project)
            {
                EditorLogger.Log("Getting project from active document...", LogVerbosity.Debug);
                project = ActiveDocMetcalProject;
            }

            if (null == project)
            {
                EditorLogger.Log("Getting active project...", LogVerbosity.Debug);
                var proj = ActiveDteProject;
                if (null != proj)
                {
                    project = GetMetcalProject(proj);
                }
            }

            IDisposable errorSub = McRegistry.ErrorTracker.Subscribe(error =>
            {
                string projectName = string.Empty;
                string fileName = string.Empty;
                if (project != null)
                {
                    projectName = project.Name;
                }

                if (filename != null)
                {
                    fileName = filename;
                }

                ReportError(OutputPaneMetcal, projectName, fileName, error.Text);
            });

            using (errorSub)
            {
                EditorLogger.Log("Compiling procedure...", LogVerbosity.Debug);
                // IsTestRun is forced false for the compile and the saved value is put back after
                // CompileProcedure returns, so a caller in a test run keeps its flag.
                var prevIsTestRun = IsTestRun;
                IsTestRun = false;
                bool successfulCompile = Metcal.CompileProcedure(proc);
                IsTestRun = prevIsTestRun;

                // Only success writes a message; on failure the forwarded errors are the only
                // output.
                if (successfulCompile == true)
                {
                    OutputPaneMetcal.WriteLine("Check complete, no errors.");
                    SetStatusBarText("Check complete, no errors.");
                }

                // Runs for both results, pairing with the SetStatusBarAnimation call at the start.
                StopStatusBarAnimation();

                return successfulCompile;
            }
        }

        // Lines
        internal void UpdateTextView(IWpfTextView textView, Proc compiledProc)
        {
            EditorLogger.Log("UpdateTextView (proc)");
            // The lines of the compiled Proc are collected into a list and handed to the overload
            // that takes lines.
            var lines = compiledProc.Lines().ToList();

            UpdateTextView(textView, lines);
        }
    }
}
