/*
 * Subscribes the package's handlers to the automation model's solution, document, command,
 * start-up and shut-down, project-item, build and window events, keeping each events object in a
 * field. It also offers shell helpers: the editor adapter service from the component model,
 * opening a file at a given line, and unpacking projects from .pxe packages.
 * ExtractProjectsFromPxes asks for an input folder and an output folder, then calls
 * ExtractProjectFromPxe for each package, logging failures and going on with the next one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Selmetra.Calibration.Metcal;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// The package's hook-up to the shell's events (solution, documents, commands, start-up and
    /// shut-down, project items, builds, windows) and its shell helpers: the editor adapters, going
    /// to a line, and extracting projects from packages.
    /// </summary>
    public sealed partial class METCALProjectPackage
    {
        /// <summary>Converts between the shell's text views and the editor's.</summary>
        internal IVsEditorAdaptersFactoryService EditorAdaptersFactoryService
        {
            get
            {
                // Null when the component model service is not available; the ?. then gives null
                // instead of throwing.
                var componentModel = GetService(typeof(SComponentModel)) as IComponentModel;
                return componentModel?.GetService<IVsEditorAdaptersFactoryService>();
            }
        }

        private void SetupSolutionEventHandlers()
        {
            // The events object goes into a field before the handlers are attached; a DTE events
            // object that is collected stops raising its events.
            solutionEvents = DTE.Events.SolutionEvents;
            solutionEvents.ProjectAdded += solutionEvents_ProjectAdded;
            solutionEvents.ProjectRemoved += solutionEvents_ProjectRemoved;
            solutionEvents.Opened += solutionEvents_SolutionOpened;
            solutionEvents.AfterClosing += solutionEvents_AfterClosingSolution;
        }

        private void SetupDocumentEventHandlers()
        {
            // A null argument asks for the events of all documents rather than of one.
            documentEvents = DTE.Events.get_DocumentEvents(null);
            documentEvents.DocumentSaved += documentEvents_DocumentSaved;
            documentEvents.DocumentOpening += documentEvents_DocumentOpening;
            documentEvents.DocumentOpened += documentEvents_DocumentOpened;
            documentEvents.DocumentClosing += documentEvents_DocumentClosing;
        }

        private void SetupCommandEventHandlers()
        {
            commandEvents = DTE.Events.get_CommandEvents("{00000000-0000-0000-0000-000000000000}", 0);
            commandEvents.BeforeExecute += commandEvents_BeforeExecute;
            commandEvents.AfterExecute += commandEvents_AfterExecute;
        }

        private void SetupDteEventHandlers()
        {
            dteEvents = DTE.Events.DTEEvents;
            dteEvents.OnStartupComplete += dteEvents_OnStartupComplete;
            dteEvents.OnBeginShutdown += dteEvents_OnBeginShutdown;
        }

        private void SetupProjectItemEventHandlers()
        {
            // ProjectItemsEvents is exposed only on Events2, hence the cast.
            projectItemsEvents = ((Events2)DTE.Events).ProjectItemsEvents;
            projectItemsEvents.ItemAdded += projectItemsEvents_ItemAdded;
            projectItemsEvents.ItemRemoved += projectItemsEvents_ItemRemoved;
            projectItemsEvents.ItemRenamed += projectItemsEvents_ItemRenamed;
        }

        private void SetupBuildEventHandlers()
        {
            buildEvents = DTE.Events.BuildEvents;
            buildEvents.OnBuildBegin += BuildEvents_OnBuildBegin;
            buildEvents.OnBuildProjConfigBegin += BuildEvents_OnBuildProjConfigBegin;
        }

        private void SetupWindowEventHandlers()
        {
            windowEvents = DTE.Events.get_WindowEvents(null);
            windowEvents.WindowActivated += windowEvents_WindowActivated;
            windowEvents.WindowCreated += windowEvents_WindowCreated;
            windowEvents.WindowClosing += windowEvents_WindowClosing;
        }

        /// <summary>Opens the file and puts the caret at the start of the 1-based line, scrolled into view.</summary>
        internal void NavigateToLine(string fileName, int line)
        {
            EditorLogger.Log("NavigateToLine");
            // An empty or missing file returns quietly, without opening anything or showing an
            // error.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return;
            }

            // Only the window frame output is kept; the hierarchy and item id outputs are
            // discarded.
            VsShellUtilities.OpenDocument(this, fileName, Guid.Empty, out _, out _, out IVsWindowFrame frame);
            frame?.Show();
            // A null frame, or a frame without a text view, skips the caret move.
            IVsTextView view = frame == null ? null : VsShellUtilities.GetTextView(frame);
            if (view != null)
            {
                int index = Math.Max(line - 1, 0);
                view.SetCaretPos(index, 0);
                // Scrolls so that the one-line span at index sits in the middle of the view.
                view.CenterLines(index, 1);
            }
        }

        /// <summary>
        /// Writes the project of every package (.pxe) in a chosen folder back out as a project: a
        /// folder per package with its project file and procedures.
        /// </summary>
        private void ExtractProjectsFromPxes()
        {
            EditorLogger.Log("ExtractProjectsFromPxes");
            string inputDir;
            string outputDir;
            // Cancelling either folder dialog returns before any file is read or written.
            using (var dialog = new FolderBrowserDialog { ShowNewFolderButton = false, Description = "Select the folder with the PXE files" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                inputDir = dialog.SelectedPath;
            }

            using (var dialog = new FolderBrowserDialog { ShowNewFolderButton = true, Description = "Select the folder for the extracted projects" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                outputDir = dialog.SelectedPath;
            }

            int count = 0;
            // Only files directly in the input folder match, not those in subfolders.
            foreach (var pxePath in Directory.GetFiles(inputDir, "*.pxe"))
            {
                // A failing package is logged and reported in the output pane, and the loop goes
                // on with the next one.
                try
                {
                    ExtractProjectFromPxe(pxePath, outputDir);
                    count++;
                }
                catch (Exception ex)
                {
                    EditorLogger.Log(ex, "ExtractProjectsFromPxes: " + pxePath);
                    OutputPaneMetcal.WriteLine("Could not extract " + pxePath + ": " + ex.Message);
                }
            }

            OutputPaneMetcal.WriteLine(string.Format("Extracted {0} project(s) to {1}", count, outputDir));
        }

        /// <summary>The package's project file and procedures into outputDir\name; false when the package has no project file.</summary>
        internal static bool ExtractProjectFromPxe(string pxePath, string outputDir)
        {
            // Example: C:\in\Meter.pxe with outputDir C:\out gives the folder C:\out\Meter,
            // holding Meter.mcproj and the package's procedure files.
            var name = Path.GetFileNameWithoutExtension(pxePath);
            var projectDir = Path.Combine(outputDir, name);
            // The package and the project stream are both disposed when the block ends, also on
            // the early return.
            using (var pxe = new Pxe(pxePath))
            using (var mcproj = pxe.OpenMcProj())
            {
                if (mcproj == null)
                {
                    return false;
                }

                // CreateDirectory does nothing when the folder already exists; File.Create and
                // WriteAllBytes then overwrite files of the same name.
                Directory.CreateDirectory(projectDir);
                using (var file = File.Create(Path.Combine(projectDir, name + ".mcproj")))
                {
                    mcproj.CopyTo(file);
                }

                // Each procedure keeps only its file name, so entries with a path inside the
                // package land flat in the project folder, and entries with the same name
                // overwrite one another.
                foreach (var mc in pxe.FilesMc)
                {
                    File.WriteAllBytes(Path.Combine(projectDir, Path.GetFileName(mc)), pxe.ReadMc(mc));
                }
            }

            return true;
        }
    }
}
