/*
 * Opens procedures picked in the shared procedure selector as .mc files in a METCAL project. Run
 * configures and shows the dialog, saves the procedure directory setting, then calls NewProc once
 * per selected procedure. NewProc makes sure a project exists, creating one through the
 * File.NewProject command if none is active. It then runs OpenProcedureChecker, converts the .pro
 * source into an .mc file in the project folder, replacing any earlier copy, and adds that file to
 * the project.
 */
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.ProcedureSelector;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Selmetra.Metcal.Editor.Project
{
    static class OpenProcedure
    {
        #region Main Execution Function

        internal static void Run(METCALProjectPackage package)
        {
            List<ProcedureProxy> procs = null;
            // The dialog is a static instance shared through the package, so every option is set
            // again before each showing.
            FormProcedureOpen fpo = METCALProjectPackage.ProcSelectorOpen;
            fpo.Configuration = FormProcedureOpen.SelectorConfiguration.ProcedureOnly;
            fpo.EditorMode = true;
            fpo.HideSubProcedures = false;
            fpo.AutoFind = false;
            fpo.ShowDialog();
            if (fpo.DialogResult != DialogResult.OK)
            {
                return;
            }
            // A failed save is only logged from the manager's message queue; the procedures are
            // still opened.
            MetcalConfigurationManager.Instance.ProcedureDirectory = ShortPath.GetShortPath(Config.Instance.ProcedureDirectory);
            if (!MetcalConfigurationManager.Instance.SaveSettings())
            {
                MCLogger.Log(MetcalConfigurationManager.Instance.MessageQueue);
            }
            procs = new List<ProcedureProxy>(fpo.SelectedProcedureProxies);
            for (int i = 0; i < procs.Count; i++)
            {
                var pro = procs[i].FullFileName;
                // The name ends in ".pro" here; NewProc swaps the extension to ".mc" before
                // writing.
                var mc = METCALProjectPackage.ToUseableFileName(procs[i].Instrument, ".pro");
                NewProc(package, pro, mc, procs[i]);
            }
        }

        private static void NewProc(METCALProjectPackage package, string pathPro, string saveAsFileName, ProcedureProxy selectedProcedureProxy)
        {
            bool usedDefaultVSProject = true;
            int currProjectCount = 0;
            var pane = package.OutputPaneMetcal;
            McProjectNode mcProject = null;

            // The project count is recorded before File.NewProject runs, so an unchanged count
            // afterwards shows that the new-project dialog was cancelled.
            if (package.Solution != null)
            {
                currProjectCount = package.Solution.Projects.Count;
            }

            // already metcal project open?
            if (package.ActiveMetcalProject == null || package.ActiveMetcalProject.Object == null)
            {
                // no
                // add new project
                package.DTE.ExecuteCommand("File.NewProject", "");
                pane.Clear();
                pane.WriteLine("Creating project...");
                if (package.Solution.Projects.Count == currProjectCount)
                {
                    pane.WriteLine("Aborted.");
                    return;
                }
                pane.ClearErrors();
                // Marks the project as freshly created, which skips the replace prompt below.
                usedDefaultVSProject = false;
            }
            mcProject = package.ActiveMetcalProject;
            // The checker only writes warnings to the pane; it never stops the open.
            OpenProcedureChecker.Run(package, package.ActiveMetcalProject, package.OutputPaneMetcal, selectedProcedureProxy);
            string fullFileName = Path.Combine(mcProject.ProjectFolder, saveAsFileName);
            // For example, a project folder C:\P and the name "ABC.pro" give C:\P\ABC.mc.
            string savedProcFileName = Path.ChangeExtension(fullFileName, ".mc");
            //
            // same procedure opened?
            //
            if (File.Exists(savedProcFileName) == true)
            {
                // The file exists on disk; this looks for a node for it in the project, and a file
                // that is on disk but not in the project gets no prompt.
                var currentOpenAs = mcProject.FindChild(savedProcFileName);
                if (currentOpenAs != null)
                {
                    if (usedDefaultVSProject)
                    {
                        // The default button is No, so pressing Enter keeps the existing file and
                        // leaves this procedure unopened.
                        if (MessageBox.Show(String.Format("The file you are about to open already exists in your current project: {0}.\r\nWould you like to replace it?", savedProcFileName), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            return;
                        }
                    }
                    // The node is closed before the file is deleted and rewritten below.
                    currentOpenAs.IgnoreItemFileChanges(true);
                    currentOpenAs.Close();
                }
            }
            // The file is deleted even when it had no project node, so a stray .mc file on disk is
            // overwritten without a prompt.
            if (File.Exists(savedProcFileName) == true)
            {
                File.Delete(savedProcFileName); // remove mc file
            }
            // Writes the converted .mc file from the .pro source path.
            global::Zaltevik.ProcExt.ProToMc(pathPro, savedProcFileName); // creat mc file
            METCALProjectPackage.SetFileType(savedProcFileName);
            package.AddChild(mcProject, savedProcFileName,
                ProcedureFileFinder.FindProFile(selectedProcedureProxy.SelectedInstrumentLine).Hidden, false, false, true, true);
            // Every procedure opened this way sets the project's publish type to pxe.
            mcProject.PublishType = PublishType.pxe;
            package.EnableLibraryFscCommands(package.Solution.IsOpen);
        }

        #endregion
    }
}
