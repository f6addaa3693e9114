using System;
using Caliburn.Micro;
using EnvDTE;
using EnvDTE80;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.ProcedureSelector;
using Zaltevik;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Thread = System.Threading.Thread;
using System.Windows;
using System.Windows.Forms;
using EnvDTE80;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;
using Task = System.Threading.Tasks.Task;
using Window = EnvDTE.Window;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using DialogResult = System.Windows.Forms.DialogResult;


namespace Selmetra.Metcal.Editor.Project
{

    ///<summary>
    /// This module converts one or more procedures into projects
    ///</summary>
    internal static class ProjFromProc
    {
        private static OutputHelper output;       

        internal static void CreateProjFromProc(string tempPath, bool fromPkm)
        {
            var proxies = SelectProxies();
            if (proxies == null) return;
            ProjectFromInstrumentLine projectFromInstrumentLine = new ProjectFromInstrumentLine();
            projectFromInstrumentLine.procProxyList = proxies;
            projectFromInstrumentLine.tempPath = tempPath;
            projectFromInstrumentLine.convertproc2pxe = false;
            projectFromInstrumentLine.fromPkm = fromPkm;
            CreateProjsFromInstrumentLines(projectFromInstrumentLine);
        }


        /// <summary>
        /// The method contains the code to build the project from procedure.
        /// It is being refactored to check for whether project creation is also 
        /// called form convert procedures to pxe context as many of the 
        /// processes are also coherent with the conversion to pxe process.
        /// </summary>
        public static List<ImportPXEMapping> CreateProjsFromInstrumentLines(ProjectFromInstrumentLine projectFromInstrumentLine, CancelWindow cancelWin = null)
        {
            var convertToPXE = projectFromInstrumentLine.convertproc2pxe;
            //it was noticed that there were leftover proj settings causing errors when creating projects
            METCALProjectPackage.Instance.Solution.Close(true);
            METCALProjectPackage.Instance.PurgeProjects();
            METCALProjectPackage.Instance.ClearMetcalOutput();

            //Cleanup pkm file extractions if necessary
            if (McRegistry.IsMassConversion)
                McRegistry.Cleanup();

            bool autoBuild = true;
            bool consolHTMLs = true;

            string outputDirProjects = string.Empty;
            string outputDirAutoBuild = string.Empty;
            string completedMsg = string.Empty;
            string outputFile = string.Empty;
            List <ProcedureProxy> proxies = projectFromInstrumentLine.procProxyList;            
            string proxiesOutputDir = projectFromInstrumentLine.ConversionOutputDir;
            string procDir = projectFromInstrumentLine.procdir;
            string tempPath = projectFromInstrumentLine.tempPath;
            string instrumentLineFound = string.Empty;
            MessageBoxIcon messageBoxIcon = MessageBoxIcon.Information;           
            bool localRefsDefault = true;

            //failure counters
            int failedProjCt = 0;
            int successProjCt = 0;
            // Starts at 1 because it is shown as the 1-based number of the project currently being
            // created. It advances only on success or on an exception.
            int totalProjCt = 1;
            string failedPath = string.Empty;

            List<ImportPXEMapping> importMappingInfo = new List<ImportPXEMapping>(); // list consists the mapping of pxe, procedure directory etc.. mapping created during project creation.


            // The options dialog appears only in project mode. In pxe conversion the paths come
            // from the caller, and autoBuild and consolHTMLs stay true.
            if (!convertToPXE)
            {
                CommonDialog diag = new CommonDialog();
                if (diag.ShowDialog() == true)
                {
                    outputDirProjects = diag.txtOuputDirProjectOutput.Text;
                    // IsChecked is nullable. The cast throws if a checkbox were ever in its
                    // indeterminate state.
                    autoBuild = (bool)diag.autoBuildCB.IsChecked;
                    consolHTMLs = (bool)diag.consolidateCB.IsChecked;
                    if (autoBuild)
                        outputDirAutoBuild = diag.txtOuputDir.Text;
                }
                else
                    return new List<ImportPXEMapping>();
            }

            //Group triggered procedure by the procedure path
            //e.g. Group all instrument procedures triggered from SP191-D10AP328AP9.mc - group 1
            //e.g. Group all instrument procedures triggered from SP191-D10AP331B.mc - group 2
            var lstGroup = proxies.GroupBy(p => p.Pro).Select(grp => grp.ToList()).ToList();
            if (!convertToPXE)
            {
                if (!projectFromInstrumentLine.fromPkm)
                {
                    outputDirProjects = Path.Combine(outputDirProjects, "Proc2Proj") + "_" + CommonUtils.CurrentDateTime();
                    outputDirAutoBuild = Path.Combine(outputDirAutoBuild, "Proc2Proj_BuildOutput") + "_" + CommonUtils.CurrentDateTime();
                }
                else
                {
                    outputDirProjects = Path.Combine(outputDirProjects, "Pkm2Proj") + "_" + CommonUtils.CurrentDateTime();
                    outputDirAutoBuild = Path.Combine(outputDirAutoBuild, "Pkm2Proj_BuildOutput") + "_" + CommonUtils.CurrentDateTime();
                }

                if (autoBuild)
                    Directory.CreateDirectory(outputDirAutoBuild);

                completedMsg = "Project creation completed successfully. Please refer to the log file in the output folder:\n" + outputDirProjects;
            }
            else
            {
                outputDirProjects = proxiesOutputDir;
                // The timestamped folder is also written back to the caller, which reads it after
                // the run.
                outputDirProjects = projectFromInstrumentLine.procDirOutputFolder = Path.Combine(outputDirProjects, "Proc2Pxe") + "_" + CommonUtils.CurrentDateTime();
            }

            //Create a directory for projects       
            if (Directory.Exists(outputDirProjects))
            {
                // When the timestamped folder already exists, a new name is generated so earlier
                // output is never mixed in.
                outputDirProjects = projectFromInstrumentLine.procDirOutputFolder = CommonUtils.IncrementFolderNameIfAlreadyExist(outputDirProjects);
                Directory.CreateDirectory(outputDirProjects);
            }
            else
                Directory.CreateDirectory(outputDirProjects);

            if (!convertToPXE)
                outputFile = "proc2proj_" + CommonUtils.CurrentDateTime() + ".log";
            else
                outputFile = "proc2pxe_" + CommonUtils.CurrentDateTime() + ".log";
            output = new OutputHelper(Path.Combine(outputDirProjects, outputFile));
            output.WriteLine("Procedure to project creation started...");
            output.WriteLine("");


            DateTime dt = DateTime.Now;
            output.WriteLine("Conversion started at:" + dt.ToString());

            //Number of distinct procedures selected for conversion
            int distProcCnt = proxies.Select(m => new { m.Pro, m.SelectedInstrumentLine }).Distinct().Count();

            //Log this number
            output.WriteLine("Number of procedures selected for conversion:" + proxies.Count.ToString());
            output.WriteLine("Number of distinct procedures selected for conversion:" + distProcCnt.ToString());

            output.WriteLine("=============================================================================");
            using (ManualResetEvent resetEvent = new ManualResetEvent(false))
            {
                // Starts as the caller's window; when none is passed it is replaced by the window
                // the STA thread creates below.
                CancelWindow ucCancelWindow = cancelWin ?? null;
                bool cancelBuild = false;
                //Check if it is windows application run else.
                if(cancelWin == null)
                {
                    // The event blocks this thread until the cancel window exists, so
                    // ucCancelWindow is never read as null in the loop.
                    resetEvent.Reset();
                    // The cancel window runs its own dispatcher on a separate STA thread so it
                    // stays responsive while this thread does the conversion work.
                    Thread threadTop = new Thread(() =>
                    {
                        ProgressWinInfo pwest = new ProgressWinInfo();
                        pwest.Progress1_ContinuousProgress = true;
                        pwest.Progress1_Text = "Project creation in progress...";
                        ucCancelWindow = new CancelWindow(pwest);
                        // Signalled right after construction, before ShowDialog, because
                        // ShowDialog blocks this thread until the window closes.
                        resetEvent.Set();
                        ucCancelWindow.CancelClosesWindowImmediately = true;
                        ucCancelWindow.WarningMessage = "Do you want to cancel the project creation process?";
                        ucCancelWindow.Closed += new EventHandler((s, e) =>
                        {
                            // Shuts down this thread's dispatcher once the window closes, so the
                            // background thread can end.
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
                            return;
                        });
                        ucCancelWindow.Topmost = true;
                        ucCancelWindow.ShowDialog();
                        // Reached only after the dialog has closed. Closing the window by any
                        // means therefore counts as a cancel, and the loop checks this flag
                        // together with IsWindowCancelled.
                        cancelBuild = true;
                        return;
                    });
                    threadTop.SetApartmentState(ApartmentState.STA);
                    // As a background thread it cannot keep the process alive if the editor exits
                    // while the window is still open.
                    threadTop.IsBackground = true;
                    threadTop.Start();
                    resetEvent.WaitOne();
                }             
                else
                    ucCancelWindow.WarningMessage = "Do you want to cancel the project creation process?";


                foreach (List<ProcedureProxy> l in lstGroup)
                {
                    ProcedureProxy p = l.FirstOrDefault();
                    //Get access to the main procedure folder
                    Solution2 vstudioSln = (Solution2)METCALProjectPackage.Instance.DTE.Solution;
                    ProgressWinInfo pw = new ProgressWinInfo();

                    try
                    {
                        output.WriteLine("Processing:" + p.Pro);

                        //Read the procedure and get the number of instrument lines from which we could fill the project with
                        using (new global::Zaltevik.Proc())
                        {
                            var instrumentLines = l.Select(x => x.SelectedInstrumentLine).ToList().Distinct().ToList();
                            output.WriteLine("Number of INSTRUMENT lines in the main procedure:" + instrumentLines.Count.ToString());

                            // The solution folder is named from the first segment of
                            // InstrumentLines, split on four spaces, of the group's first proxy.
                            string projectSubDir = METCALProjectPackage.ToUseableFileName(p.InstrumentLines.Split(new string[] { "    " } , StringSplitOptions.None)[0], string.Empty).Trim();
                            string projectName = $"{projectSubDir}.mcsln";
                            proxiesOutputDir = Path.Combine(outputDirProjects, projectSubDir);

                            //Performing this check for path longer than 255 as in that case while building the solution
                            //the exe would crash for path length check
                            if (Path.Combine(proxiesOutputDir, projectName).Length > CommonUtils.validFilenameLength)
                            {
                                string prevprojectdirName = proxiesOutputDir;
                                proxiesOutputDir = CommonUtils.ModifyLongFolderNames(proxiesOutputDir, (Path.Combine(proxiesOutputDir, projectName).Length - CommonUtils.validFilenameLength));
                                // Shortening is accepted only while the folder stays under the
                                // same parent. If it would climb into outputDirProjects, this
                                // group is skipped as failed.
                                if (Directory.GetParent(proxiesOutputDir).FullName != Directory.GetParent(prevprojectdirName).FullName)
                                {
                                    failedProjCt++;
                                    output.WriteLine("Error: Project creation failed: The output path selected is too long");
                                    output.WriteLine("=============================================================================");
                                    continue;
                                }
                            }
                            if (Directory.Exists(proxiesOutputDir))
                            {
                                proxiesOutputDir = CommonUtils.IncrementFolderNameIfAlreadyExist(proxiesOutputDir);
                                Directory.CreateDirectory(proxiesOutputDir);
                            }
                            else
                                Directory.CreateDirectory(proxiesOutputDir);

                            //Before creating a new solution check whether the user had cancelled the project creation
                            //Added here as the below Solution creation crashes otherwise. 150889
                            if (cancelBuild || ucCancelWindow.IsWindowCancelled)
                            {
                                output.WriteLine("Error: User canceled project creation process.");
                                completedMsg = "Project creation canceled. Please refer to the log file in the output folder:" + "\n" + outputDirProjects;
                                messageBoxIcon = MessageBoxIcon.Exclamation;
                                projectFromInstrumentLine.processCanceled = true;
                                consolHTMLs = false;
                                autoBuild = false;
                                break;
                            }

                            // Create Solution            
                            string targetFile = Path.Combine(proxiesOutputDir, projectName);
                            output.WriteLine("Creating Solution:" + targetFile);
                            output.WriteLine("");
                            vstudioSln.Create(proxiesOutputDir, projectName);
                            vstudioSln.SaveAs(targetFile);

                            //Get the project template file
                            string templatePath = vstudioSln.GetProjectTemplate("METCALProject.zip", "METCALProjectType");

                            McProjectNode metcalProject = null;
                            //Add all needed projects to the solution from the same main procedure
                            for (int j = 0; j < instrumentLines.Count; j++)
                            {
                                // A cancel inside the line loop stops only this group's remaining
                                // lines. The outer check then stops the rest. autoBuild is
                                // turned off here as well, so no build runs over the cancelled
                                // output.
                                if (cancelBuild || ucCancelWindow.IsWindowCancelled)
                                {
                                    consolHTMLs = false;
                                    autoBuild = false;
                                    output.WriteLine("Error: User canceled project creation process.");
                                    completedMsg = "Project creation canceled. Please refer to the log file in the output folder:" + "\n" + outputDirProjects;
                                    messageBoxIcon = MessageBoxIcon.Exclamation;
                                    projectFromInstrumentLine.processCanceled = true;
                                    break;
                                }

                                //Get short and clean project name for the instrument line
                                var instrumentLine = instrumentLines[j];
                                output.WriteLine("INSTRUMENT line:" + instrumentLine);

                                //Handling the long instrument statements for the project/mc/mcsln file names.
                                instrumentLineFound= METCALProjectPackage.ToUseableFileName(instrumentLine, string.Empty).Trim();

                                //the total number of projects to be created
                                pw.Progress1_Text = $"Creating Projects...({totalProjCt}/{distProcCnt})";
                                //Progress bar maximum value is total no of projects
                                pw.Progress1_MAXValue = distProcCnt;
                                //Progress bar value is incremented for every project created
                                pw.Progress1_Value = totalProjCt;

                                CommonUtils.UpdateBuildStatus(ucCancelWindow, pw);

                                //Create directory for the project
                                string projectPath = Path.Combine(proxiesOutputDir, instrumentLineFound);
                                string projectFile = Path.Combine(projectPath, instrumentLineFound + ".mcproj");

                                //Validating the project build path length to avoid the exception
                                if (projectFile.Length > CommonUtils.validFilenameLength)
                                {
                                    string preprojpath = projectPath;
                                    // Trims by the excess over 257 characters, not over
                                    // validFilenameLength as in the solution check above. The two
                                    // amounts match only if that limit is 257.
                                    projectPath = CommonUtils.ModifyLongFolderNames(projectPath, projectFile.Length - 257);
                                    // A different parent means shortening had to cut into the
                                    // solution folder itself. The whole solution folder is then
                                    // deleted and this instrument line is counted as failed.
                                    if (Directory.GetParent(projectPath).FullName != Directory.GetParent(preprojpath).FullName)
                                    {
                                        //Moved up this step at start as otherwise during file copy would lead to exception
                                        failedPath = projectFile;
                                        // The solution is closed and its files released before its
                                        // folder is deleted. Otherwise the delete fails on locked
                                        // files.
                                        vstudioSln.Close(false);
                                        if (McRegistry.IsMassConversion)
                                            McRegistry.Cleanup();
                                        Directory.Delete(Directory.GetParent(preprojpath).FullName, true);
                                        failedProjCt++;
                                        output.WriteLine("Failure creating project.The Output path selected is too long");
                                        // This continues the line loop even though the solution is
                                        // closed and its folder deleted. Later lines in this group
                                        // then fail and are caught by the group's catch.
                                        continue;
                                    }
                                    projectFile = Path.Combine(projectPath, instrumentLineFound + ".mcproj");
                                }
                                if (Directory.Exists(projectPath))
                                {
                                    projectPath = CommonUtils.IncrementFolderNameIfAlreadyExist(projectPath);
                                    Directory.CreateDirectory(projectPath);
                                    projectFile = Path.Combine(projectPath, instrumentLineFound + ".mcproj");
                                }
                                else
                                    Directory.CreateDirectory(projectPath);

                                // Lets the UI process pending messages between the long EnvDTE
                                // calls.
                                Application.DoEvents();

                                // Add the template to the solution solution location,project name
                                vstudioSln.AddFromTemplate(templatePath, projectPath, instrumentLineFound, false);

                                //Save the solution
                                vstudioSln.SaveAs(targetFile); //Changed as the above sln.SaveAs(targetFile) instead of name of projFile

                                // The newly added project is taken as the last one in the
                                // solution. EnvDTE Projects.Item is 1-based, so Count names the
                                // last entry.
                                var proj = vstudioSln.Projects.Item(vstudioSln.Projects.Count);
                                //obtain a reference to the EnvDTE.Project that provides an interface to the project type to be use by hooks
                                if (proj == null)
                                {
                                    failedProjCt++;
                                }
                                else
                                {
                                    // Kept outside the per-line loop so the last project node can
                                    // be disposed after the loop finishes.
                                    metcalProject = (McProjectNode)proj.Object; //added outside the project loop as otherwise it fails           
                                               
                                    // Add the .pro to the project   
                                    if (!AddToProj(metcalProject, Path.GetDirectoryName(projectFile), l.First(x => x.SelectedInstrumentLine == instrumentLine), p.FullFileName, localRefsDefault, tempPath, instrumentLineFound))
                                    {
                                        //Using this store the name of the failed file for error message if the length is more an longer path name exception is thrown
                                        failedPath = proj.FileName;

                                        //Delete the project that has failed
                                        Directory.Delete(projectPath, true);
                                        failedProjCt++;
                                        output.WriteLine("Failure creating project.");
                                        output.WriteLine("=============================================================================");
                                        output.WriteLine("Failed in Project:" + failedPath);

                                        vstudioSln.Close(false);
                                        //Cleanup pkm file extractions if necessary
                                        if (McRegistry.IsMassConversion)
                                            McRegistry.Cleanup();
                                    }
                                    else
                                    {
                                        //Save the project
                                        proj.Save();
                                       
                                        //---------------path to save the .pxe and mainprocedure.mc mapping info-------------//
                                        if (convertToPXE)
                                        {
                                            string publishFileName = metcalProject.PublishFileName;

                                            string pxeVersion = metcalProject.GetProjectProperty("Version");
                                            // An unset project property comes back as the text
                                            // "<missing>". It is stored as empty so the mapping
                                            // never carries that placeholder.
                                            if (pxeVersion.ToLower() == "<missing>")
                                                pxeVersion = string.Empty;

                                            importMappingInfo.Add(new ImportPXEMapping() { InstrumentLine = instrumentLine, ProcDirPath = procDir, PublishFileName = publishFileName, PXEVersion = pxeVersion });
                                        }

                                        // Only the .mc file flagged as the main procedure is
                                        // edited. If none is flagged, null is passed and
                                        // UpdateMainprocedure fails; that exception falls to the
                                        // group's catch.
                                        UpdateMainprocedure(METCALProjectPackage.GetMetcalProject(proj).FileNodes.Where(fn => Path.GetExtension(fn.FileName) == ".mc").Where(node => ((MetcalSingleFileGeneratorNodeProperties)node.NodeProperties).MainProcedure).FirstOrDefault()?.FullPath,
                                            instrumentLine);

                                        //Reporting that the project was successfully created
                                        output.WriteLine("Succeeded in project:" + proj.FileName);
                                        // Close all of the .pro documents that were opened when adding 
                                        proj.DTE.Documents.CloseAll(vsSaveChanges.vsSaveChangesPrompt);
                                        output.WriteLine("");

                                        Application.DoEvents();
                                        successProjCt++;
                                        totalProjCt++;
                                    }
                                }
                            }

                            // Only the last assigned node is disposed here. The solution-wide loop
                            // after the try disposes the rest.
                            metcalProject?.Dispose();
                            output.WriteLine("=============================================================================");                            
                        }
                    }
                    catch (Exception e)
                    {
                        // totalProjCt also advances on an exception, so the progress counter
                        // "(n/total)" keeps moving even when a group fails.
                        failedProjCt++;
                        totalProjCt++;
                        output.WriteLine("Error: Project creation failed: " + e.Message);
                        output.WriteLine("=============================================================================");
                        completedMsg = "Project creation has failures. Please refer to the log file in the output folder:" + "\n" + outputDirProjects;
                        messageBoxIcon = MessageBoxIcon.Exclamation;
                    }
 

                    Application.DoEvents();

                    /****Cross check for a memory leakage issue where the project reference is not set to null***/
                    foreach (var item in vstudioSln.Projects)
                    {
                        if (item is McProjectNode mp)
                            mp.Dispose();
                    }

                    vstudioSln.Close(false);
                    //Close the main solution and clean up the project data  
                    METCALProjectPackage.Instance.PurgeProjects();
                    METCALProjectPackage.Instance.ClearMetcalOutput();

                    //Cleanup pkm file extractions if necessary
                    if (McRegistry.IsMassConversion)
                        McRegistry.Cleanup();

                    //Deleting any .suo files from the project creation output folder. 
                    //This was causing issue in build phase while moving the folder for console application sequence.
                    deleteSUOFiles(outputDirProjects);
                }

                output.WriteLine("=============================================================================");
                lstGroup.Clear();
                TimeSpan ts = DateTime.Now - dt;
                output.WriteLine("Failed Projects:" + failedProjCt.ToString());
                projectFromInstrumentLine.projectFailures = failedProjCt != 0;
                output.WriteLine("Succeeded Projects:" + successProjCt.ToString());
                output.WriteLine("Time elapsed in conversion in seconds is " + ts.TotalSeconds.ToString());
                output.WriteLine("Processing Completed:");

                // When a caller passed its own window, that caller owns it and closes it. A window
                // the user already closed (cancelBuild) is not closed again. Close runs through
                // the window's dispatcher because the window belongs to the other thread.
                if(cancelWin == null && ucCancelWindow != null && !cancelBuild)
                    ucCancelWindow.Dispatcher.Invoke(new System.Action(() =>
                    {
                        ucCancelWindow.Close();
                    }));
                               
                if (autoBuild)
                {
                    if (!convertToPXE)
                    {
                        // Builds every solution under outputDirProjects into outputDirAutoBuild.
                        // In project mode the build runs without the creation cancel window.
                        projectFromInstrumentLine.buildFailures = BatchBuild.Build(outputDirProjects, PublishType.pxe, outputDirAutoBuild);
                        if (BatchBuild.isBuildCancelled)
                        {
                            completedMsg = "Project build canceled. Please refer to the log file in the output folder:" + "\n" + outputDirAutoBuild;
                            messageBoxIcon = MessageBoxIcon.Exclamation;
                            consolHTMLs = false;
                            projectFromInstrumentLine.processCanceled = true;
                        }
                    }
                    // This will bypass when coming form Menu click of convert procedures to pxe             
                    //because it will open a dialog with processing window cancel option. 
                    //	There we will directly run the BatchBuild.Build process and control from there.
                    else
                    {
                        //Checked for 150891- For cancellation. As ucCancelWindow is null for console application so for first
                        //Console app will not break. So to handle cancellation we need to cross check for ucCancelWindow null or not
                        if (ucCancelWindow != null && !ucCancelWindow.IsWindowCancelled)
                        {
                            string outputDirectoryPXE = projectFromInstrumentLine.outputDirPXE;
                            projectFromInstrumentLine.buildFailures = BatchBuild.Build(outputDirProjects, PublishType.pxe, outputDirectoryPXE, null, ucCancelWindow);
                            if (convertToPXE)
                            {
                                for (int x = 0; x < importMappingInfo.Count; x++)
                                {
                                    var pxePath = Path.Combine(outputDirectoryPXE, importMappingInfo[x].PublishFileName);
                                    if (!File.Exists(pxePath))
                                    {
                                        // Drops mappings whose .pxe was not produced by the build.
                                        // The index is stepped back so the element that moved into
                                        // slot x is still checked. Example: with 3 entries where
                                        // entry 1 is missing, x goes 0, 1, 1, then stops at Count
                                        // 2.
                                        importMappingInfo.RemoveAt(x);
                                        x--;
                                    }
                                    else
                                        importMappingInfo[x].PXEPath = pxePath;
                                }
                            }
                        }
                    }
                }

                if (!convertToPXE)
                {
                    // Cancel paths set this to false, so a cancelled run is never consolidated.
                    if (consolHTMLs == true)
                    {
                        Consolidator.ConsolidateFolder(outputDirProjects, false);
                        Consolidator.Cleanup();
                    }
                    ShowCompletionMessage(projectFromInstrumentLine, completedMsg, messageBoxIcon, outputDirAutoBuild, outputDirProjects);
                }
                // Disposes the shared log writer. The static output field is unusable after this
                // until the next run assigns a new one.
                Cleanup();
                return importMappingInfo;
            } //end Using manual reset
        }

        /// <summary>
        /// deletes the .suo files.
        /// </summary>
        private static void deleteSUOFiles(string outputDir)
        {
            output.WriteLine("Deleting the .suo files...");
            string[] podFiles = Directory.GetFiles(outputDir, "*.suo", SearchOption.AllDirectories);
            foreach (string pf in podFiles)
            {
                try
                {
                    File.Delete(pf);
                }
                catch (Exception e)
                {
                    output.WriteLine("Error in deleting the .suo file:" + pf);
                    output.WriteLine(e.Message);
                    output.WriteLine("");
                }
            }
            output.WriteLine("Deleted .suo files.");

        }

        /// <summary>
        /// Swallows any error from disposing, so cleanup never masks the run's outcome.
        /// </summary>
        public static void Cleanup()
        {
            try
            {
                if (output != null)
                    output.Dispose();
            }
            catch { }
        }


        /// <summary>
        /// Updates the main procedure if it has multiple instrument lines
        /// This is basically a workaround for SEVENS:214136 which gives an error about the inputs in Mass and Force having different ranges.
        /// This issue happens only if there are multiple instrument lines.Hence deleting the other instrument lines in the main proceure.
        /// </summary>
        private static void UpdateMainprocedure(string mcfilename, string instrumentLinefound)
        {
            string line;
            bool lineFound = false;
            string breakPoint = "=============================================================================";
            List<string> lstInstrumentLine = new List<string>();
            using (StreamReader file = new StreamReader(mcfilename))
            {
                while ((line = file.ReadLine()) != null)
                {
                    if (line.StartsWith(breakPoint))
                    {
                        if (lineFound)
                            break;
                        lineFound = true;
                    }
                    if (lineFound && line.StartsWith("INSTRUMENT:") && !line.Contains(instrumentLinefound))
                    {
                        lstInstrumentLine.Add(line);
                    }
                }
            }

            // Each pass rewrites the whole file through a temp file, dropping every line equal to
            // the one being removed. Duplicate header lines are therefore removed together. The
            // file is rewritten as UTF-8 whatever its original encoding.
            foreach (var lineToDelete in lstInstrumentLine)
            {
                var tempFile = Path.GetTempFileName();
                var linesToKeep = File.ReadLines(mcfilename).Where(fileLine => fileLine != lineToDelete);
                File.WriteAllLines(tempFile, linesToKeep, Encoding.UTF8);
                File.Delete(mcfilename);
                File.Move(tempFile, mcfilename);
            }
        }

        /// <summary>
        /// Brings up the open procedure window for the user to pick one or more procedures to convert into projects
        /// </summary>
        private static List<ProcedureProxy> SelectProxies()
        {
            //Select one or many procedures to convert from the main proecdure directory.
            var selector = METCALProjectPackage.ProcSelectorOpen;            
            // Only procedures that do not yet have a pxe are offered. Sub-procedures are listed as
            // well so they can be converted directly.
            selector.Configuration = FormProcedureOpen.SelectorConfiguration.OnlyMissingPxes;
            selector.EditorMode = true;
            selector.HideSubProcedures = false;
            selector.AutoFind = false;
            // If there is no selection quit here.
            selector.ShowDialog();
            // Returns null on cancel, and the caller then stops without any output.
            if (selector.DialogResult != DialogResult.OK) return null;

            // The selector's procedure directory is stored as a short path in the MET/CAL
            // configuration. A failed save is logged and the run continues.
            MetcalConfigurationManager.Instance.ProcedureDirectory = ShortPath.GetShortPath(Selmetra.Calibration.ProcedureSelector.Config.Instance.ProcedureDirectory);
            if (!MetcalConfigurationManager.Instance.SaveSettings())
            {
                MCLogger.Log(MetcalConfigurationManager.Instance.MessageQueue);
            }

            CommonUtils.UploadConfigFilesToDB();

            return new List<ProcedureProxy>(selector.SelectedProcedureProxies);
        }

        /// <summary>
        /// Adds a .pro to the project.
        /// </summary>
        private static bool AddToProj(McProjectNode project, string targetDir, ProcedureProxy pproxy, string proFileOpened, bool? useLocalRefs, string tempPath, string instrumentLineFound)
        {
            // STEP 0: copy pictures/external programs from procedure directories
            //         into their respective root directories (for now)

            //---- define target MC filename and the dependents output dir ----//
            // Handle the long names for the project file name
            string cbFileName = METCALProjectPackage.ToUseableFileName(pproxy.SelectedInstrumentLine, ".pro").Trim();
            var firstInstrumentLine = cbFileName;
            cbFileName = instrumentLineFound;
            string targetFile = Path.Combine(targetDir, cbFileName);
            // Common and Image sit beside the project folders, one level up from targetDir. They
            // are shared by all projects in the solution.
            string procDepDir = Path.GetFullPath(Path.Combine(targetDir, @"..\")) + "Common";
            string procDepPicDir = Path.GetFullPath(Path.Combine(targetDir, @"..\")) + "Image";
            targetFile = Path.ChangeExtension(targetFile, ".mc");

            //--- invoke conversion process ---//
            output.WriteLine(string.Format("Adding {0}...", targetFile));         
            // A failed conversion of the main procedure fails the whole project. Failed dependents
            // only produce warnings.
            if (!global::Zaltevik.ProcExt.ProToMc(proFileOpened, targetFile))
            {
                output.WriteLine("Error: Could not convert .pro file to .mc " + pproxy.FullFileName);
                return false;
            }

            METCALProjectPackage.SetFileType(targetFile);

            ProcedureProxy prox = null;
            //--- next add main .mc file ---//
            //Add the newly converted file to the project
            prox = ProcedureFileFinder.FindProFile(pproxy.SelectedInstrumentLine);
            METCALProjectPackage.Instance.AddChild(project, targetFile, false);

            //---- add project properties ----//
            var comment = string.Format("MET/CAL Version: {0}", prox.MC);
            string publishfilename = cbFileName;
            project.SetProjectProperty("PublishFileName", publishfilename);
            project.SetProjectProperty("Author", prox.Author);
            project.SetProjectProperty("Version", prox.Rev);
            project.SetProjectProperty("Comments", comment);
            project.PublishType = PublishType.pxe;   // getter will translate to correct node name for the targets file(s)
            project.SetProjectProperty("PackageDate", string.Format(@"{0:yyyy-MM-dd}", DateTime.Now.Date));
            // Property values derive from the procedure header. PackageDate is today's date in ISO
            // yyyy-MM-dd form.
            project.SetProjectProperty("MinimumVersionRequired", null);

            //--- handle dependents ---//
            ProDependencyChecker depChecker =
                new ProDependencyChecker(project, output, tempPath);
            depChecker.GetDependencies(proFileOpened, pproxy.SelectedInstrumentLine);            

            foreach (DependentProFile proInst in depChecker.ProFilesReferencedEx)
            {
                if (proInst.FileName.Trim().Length > 0)
                {
                    targetFile = Path.Combine(targetDir, METCALProjectPackage.ToUseableFileName(proInst.InstrumentLine, ".pro").Trim());
                    var depInstName = Path.GetFileName(targetFile);
                    //If the instrument line names are same - take the long name
                    if (firstInstrumentLine.Equals(depInstName))
                        targetFile = Path.Combine(targetDir, cbFileName);

                    string depFile = Path.Combine(procDepDir, METCALProjectPackage.ToUseableFileName(proInst.InstrumentLine, ".pro").Trim());

                    // A dependent already in the project folder as .pro or .mc is used in place.
                    // Otherwise it is converted into the shared Common folder, and only once,
                    // since conversion is skipped when that .mc already exists.
                    if (!File.Exists(targetFile))
                    {
                        //Check if there is an mc file existing
                        targetFile = Path.ChangeExtension(targetFile, ".mc");
                        if (!File.Exists(targetFile))
                        {
                            if (!Directory.Exists(procDepDir))
                            {
                                Directory.CreateDirectory(procDepDir);
                            }

                            targetFile = Path.ChangeExtension(depFile, ".mc");
                        }
                        output.WriteLine(string.Format("Adding {0}...", targetFile));
                        
                        if (File.Exists(proInst.FileName))
                        {
                            if (!File.Exists(targetFile))//added to not regenerate the dependent mc again given shortened name will be used
                            {
                                global::Zaltevik.ProcExt.ProToMc(proInst.FileName, targetFile);
                            }
                        }
                        else
                        {                            
                            output.Warning(string.Format("Dependent file missing: {0}", depFile));
                            output.Warning(string.Format("Dependent file missing: {0}", targetFile));
                        }

                        prox = ProcedureFileFinder.FindProFile(proInst.InstrumentLine);

                        METCALProjectPackage.SetFileType(targetFile);

                        //If there is no entry of AUTHOR and REV then don't add to the project
                        METCALProjectPackage.Instance.AddChild(project, targetFile, false,
                            false, (prox == null ? false : true), true);
                    }
                }
            }

            // Check for missing instrument lines and display to the user with call to warning to the log / error file
            foreach (string instLine in depChecker.MissingInstrumentLines)
            {
                output.Warning(instLine);
            }

            //STEP 2 - Global pictures
            if (useLocalRefs == null)
            {
                if (depChecker.PicturesReferenced.Count > 0 || depChecker.ExternalProgramsReferenced.Count > 0)
                {
                    // cache this value for subsequent referenced files
                    useLocalRefs = UseLocalRefs();
                }
            }

            if (depChecker.PicturesReferenced.Count > 0)
            {                
                output.WriteLine("Adding pictures...");
                
                if (!Directory.Exists(procDepPicDir))
                {
                    Directory.CreateDirectory(procDepPicDir);
                }

                // call this method to determine what path to derive the pic/prog file from
                string usePath = procDepPicDir;
                // The cast throws if useLocalRefs is still null. That happens when it was passed
                // as null and no pictures or programs were referenced; this branch then runs only
                // with references, so the prompt has already set it.
                if (!(bool)useLocalRefs)
                    usePath = MetcalConfigurationManager.Instance.ProcedureDirectory;

                // go through global pictures list
                foreach (string picFound in depChecker.PicturesReferenced)
                {
                    try
                    {
                        FileInfo file = new FileInfo(picFound);
                        string picToCopy = Path.Combine(usePath, file.Name);

                        output.WriteLine(string.Format("Adding {0}...", picToCopy));
                        // check to see that the file itself isn't in the target location
                        // if it is in place, go ahead and add to project container node
                        if (!file.FullName.Equals(picToCopy))
                        {
                            if ((File.Exists(file.FullName)))
                            {
                                // Overwrites an existing copy. When the source is already at the
                                // target path, it is added without copying.
                                File.Copy(file.FullName, picToCopy, true);
                                output.WriteLine(string.Format("File copied: {0}", picToCopy));
                            }
                            else
                            {
                                output.Warning(string.Format("Dependent file missing: {0}", file.FullName));
                            }
                        }
                        else
                        {
                            output.WriteLine(string.Format("File already in place: {0}", file.FullName));
                        }

                        METCALProjectPackage.SetFileType(picToCopy);
                        // The third flag is true only when files go to the configured shared
                        // directories, so the project links them instead of owning local copies.
                        METCALProjectPackage.Instance.AddChild(project, picToCopy, !((bool)useLocalRefs),
                                                               false, false, false);
                    }
                    catch (Exception e)
                    {
                        output.Error(string.Format("Error adding file: {0}", e.Message));
                    }
                }
            }

            if (depChecker.ExternalProgramsReferenced.Count>0)
            {
                if (!Directory.Exists(procDepDir))
                {
                    Directory.CreateDirectory(procDepDir);
                }

                output.WriteLine("Adding external program calls...");

                string usePath = procDepDir;
                if (!(bool)useLocalRefs)
                    usePath = MetcalConfigurationManager.Instance.UserProgramDirectory;

                // go through external programs list
                foreach (string extProgFound in depChecker.ExternalProgramsReferenced)
                {
                    try
                    {
                        FileInfo file = new FileInfo(extProgFound);
                        string extProgToCopy = Path.Combine(usePath, file.Name);

                        output.WriteLine(string.Format("Adding {0}...", extProgToCopy));
                        // check to see that the file itself isn't in the target location
                        // if it is in place, go ahead and add to project container node
                        if (!file.FullName.Equals(extProgToCopy))
                        {
                            if ((File.Exists(file.FullName)))
                            {
                                File.Copy(file.FullName, extProgToCopy, true);
                                output.WriteLine(string.Format("File copied: {0}", extProgToCopy));
                            }
                            else
                            {
                                output.Warning(string.Format("Dependent file missing: {0}", file.FullName));
                            }
                        }
                        else
                        {
                            output.WriteLine(string.Format("File already in place: {0}", file.FullName));
                        }

                        METCALProjectPackage.SetFileType(extProgToCopy);
                        METCALProjectPackage.Instance.AddChild(project, extProgToCopy,
                                                               !((bool)useLocalRefs), false, false, false);
                    }
                    catch (Exception e)
                    {
                        output.Error(string.Format("Error adding file: {0}", e.Message));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Yes keeps references inside the project folders. No sends them to the configured picture
        /// and user program directories.
        /// </summary>
        private static bool UseLocalRefs()
        {
            return System.Windows.Forms.MessageBox.Show(
                "Copy externally referenced files (e.g. executables and images) into the project directory?" + "\n\n" +
                "Choose 'No' to instead copy externally referenced files to the path(s) designated by the metcal.ini file (e.g. picdir, user_prog_dir, etc.)." + "\n\n" +
                "Note: The procedure project(s) will be linked to the location selected.",
                Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private static void ShowCompletionMessage(ProjectFromInstrumentLine projectFromInstrumentLine, string completedMsg, MessageBoxIcon messageBoxIcon, string buildOutputDir, string outputDir)
        {
            // The checks are in priority order: cancel first, then both failures, then build
            // failures, then creation failures. Otherwise the message passed in is used.
            if ((projectFromInstrumentLine.processCanceled))
            {
                completedMsg = "Project creation canceled. Please refer to the log file in the output folder:" + "\n" + outputDir;
                messageBoxIcon = MessageBoxIcon.Exclamation;
            }
            else if (projectFromInstrumentLine.buildFailures && projectFromInstrumentLine.projectFailures)
            {
                completedMsg = "Failures occurred during both the project creation and automated build processes. Please refer to the log files in the output folders:" + "\n" + "\n" + "Project Creation: \"" + outputDir + "\"" + "\n" + "\n" + "Automated Build: \"" + buildOutputDir + "\"";
                messageBoxIcon = MessageBoxIcon.Exclamation;
            }
            else if (projectFromInstrumentLine.buildFailures)
            {
                completedMsg = "Failures occurred during the automated build process. Please refer to the build log file in the output folder:" + "\n" + buildOutputDir;
                messageBoxIcon = MessageBoxIcon.Exclamation;
            }
            else if (projectFromInstrumentLine.projectFailures)
            {
                completedMsg = "Failures occurred during project creation process. Please refer to the log file in the output folder:" + "\n" + outputDir;
                messageBoxIcon = MessageBoxIcon.Exclamation;
            }

            MessageBox.Show(completedMsg, Application.ProductName, MessageBoxButtons.OK, messageBoxIcon);
        }

    }
}
