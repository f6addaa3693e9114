/*
 * Uploads existing PXE packages from a folder the user picks, remembering the last folder in the
 * registry. Each *.pxe there is opened, and the main procedures inside it are compiled to collect
 * their INSTRUMENT names, giving one mapping per name with the package's path and version. Run
 * drives the flow on the calling thread while a separate STA thread hosts the cancel and progress
 * window; changes to that window's state and title, and closing it, go through its Dispatcher.
 * PopulateMappings fills the mapping list, ConvertProctoPXE.ResolveMappingConflicts filters it,
 * and each remaining mapping goes to MetcalStorage.CheckAndUpdateVellaVanProcedure. A log file in
 * the chosen folder receives the names found and the gathered SQL text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using static Selmetra.Calibration.Metcal.McRegistry;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Upload PXEs From Instrument Lines
    /// </summary>
    static class UploadExistingPxe
    {
        /// <summary>
        /// Registry key and item under which the last chosen PXE folder is kept; it is read before
        /// the folder dialog opens and written only after the folder is found to hold PXEs.
        /// </summary>
        const string REGISTRY_KEY = "UploadExistingPXEs";

        private const string REG_ITEM_LASTDIR = "LastDirectory";

        /// <summary>
        /// Run
        /// </summary>
        internal static void Run()
        {
            // Run has two progress phases in the cancel window: mapping the PXEs, which fills the
            // overall bar from 0 to 50, and uploading each mapping, which fills it from 50 to 100.
            // Every exit after the log file opens passes through its using block, so the log is
            // disposed even on an early return.
            EditorLogger.Log("UploadExistingPxe.Run");

            string inputDir = string.Empty;
            List<ImportPXEMapping> importPXEMappingList = new List<ImportPXEMapping>();
            // Assigned on the cancel-window thread once that thread builds the window; this thread
            // waits for that before it reads it.
            CancelWindow window = null;

            string lastDir = string.Empty;

            // If the registry read fails, the error is logged and lastDir stays empty, so the
            // dialog opens without a preset path.
            try
            {
                lastDir = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_LASTDIR, MetApp.ProcedureEditor);

                EditorLogger.Log($"inputDir: {lastDir}");
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
            }

            IEnumerable<FileInfo> lstFilesInfo = null;

            // Prompt user to select input directory containing .PXE files
            using (System.Windows.Forms.FolderBrowserDialog dlgBrowser = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlgBrowser.SelectedPath = lastDir;
                dlgBrowser.ShowNewFolderButton = false;
                dlgBrowser.Description = "Select the Directory Containing the PXEs to Upload";

                // Any result other than OK ends the run before anything is saved or written to a
                // log file.
                if (dlgBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return; // Cancelled
                }

                inputDir = dlgBrowser.SelectedPath;
            }

            EditorLogger.Log("pxeDir: " + inputDir);

            // Verify valid directory
            if (Directory.Exists(inputDir) == false)
            {
                // A path that does not exist is reported and the run ends; the registry keeps its
                // previous folder.
                System.Windows.Forms.MessageBox.Show(string.Format("Directory not found: {0}", inputDir),
                    System.Windows.Forms.Application.ProductName, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            DirectoryInfo dirInfoPxePath = new DirectoryInfo(inputDir);
            // EnumerateFiles is lazy, so each Count() here, and the Count and foreach in
            // PopulateMappings, walk the directory again.
            lstFilesInfo = dirInfoPxePath.EnumerateFiles("*.pxe");

            EditorLogger.Log(string.Format("Pxe files found: {0}", lstFilesInfo.Count()));

            // Verify PXEs are actually in report directory
            if (lstFilesInfo.Count() == 0)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("No PXEs found in Directory: {0}", inputDir),
                    System.Windows.Forms.Application.ProductName, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            try
            {
                EditorLogger.Log("Saving directory to registry...");
                // The folder is saved only once it is known to hold at least one PXE; a failure
                // here is logged and ignored.
                RegistryHelper.SaveToRegistry(REGISTRY_KEY, REG_ITEM_LASTDIR, inputDir, MetApp.ProcedureEditor);
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex, true);
                // This is not a fatal error, so we can safely disregard
            }

            // The log file is placed in the chosen folder itself and named from the current date
            // and time; the OutputHelper using block owns it.
            string logFileName = "Upload_" + CommonUtils.CurrentDateTime() + ".log";

            EditorLogger.Log("Setting up log file..." + logFileName);

            using (OutputHelper msgBuffer = new OutputHelper(Path.Combine(inputDir, logFileName)))
            {
                EditorLogger.Log("Creating thread for cancel window...");

                // The event makes this thread wait until the cancel-window thread has assigned
                // window; without the wait, window could still be null when the mapping phase
                // reads it.
                ManualResetEvent windowReady = new ManualResetEvent(false);
                Thread cancelThread = new Thread(new ThreadStart(() =>
                {
                    ProgressWinInfo statusBar = new ProgressWinInfo();
                    statusBar.UseDualProgressBars = true;
                    statusBar.Progress1_ContinuousProgress = false;
                    statusBar.Progress1_Text = string.Empty;
                    statusBar.Progress1_Value = 0.0f;
                    statusBar.Progress2_ContinuousProgress = false;
                    statusBar.Progress2_Text = string.Empty;
                    statusBar.Progress2_Value = 0.0f;

                    EditorLogger.Log("Creating cancel window...");
                    window = new CancelWindow(statusBar, "Upload PXEs to MET/TEAM");
                    window.Topmost = true;
                    windowReady.Set();
                    EditorLogger.Log("Showing cancel window...");
                    // ShowDialog blocks this thread in the window's own message loop until the
                    // window closes, so the long work on the calling thread doesn't freeze the
                    // window.
                    window.ShowDialog();
                }));

                EditorLogger.Log("Starting thread...");

                // WPF windows need an STA thread, and IsBackground keeps this thread from holding
                // the process open if the window is never closed.
                cancelThread.SetApartmentState(ApartmentState.STA);
                cancelThread.IsBackground = true;
                cancelThread.Start();
                windowReady.WaitOne();
                // The event is closed right after WaitOne, since Set has already run and nothing
                // else waits on it.
                windowReady.Close();

                // Give the window a chance to open before we cause thread blocking...
                EventProcessing.WpfDoEvents();

                // Populate the map of PXEs User may want to Convert enabling user
                // to select which ones they want to have converted into .MC under
                // the Instrument
                PopulateMappings(ref importPXEMappingList, lstFilesInfo, window, msgBuffer);

                // Do not proceed unless we have at least one procedure
                List<ImportPXEMapping> filteredPxeConversionList = ConvertProctoPXE.ResolveMappingConflicts(importPXEMappingList, window, msgBuffer);
                // A null result skips the whole upload block and falls through to the final
                // complete or cancelled message, while an empty list ends the run with its own
                // message.
                if (filteredPxeConversionList != null)
                {
                    if (filteredPxeConversionList.Count == 0)
                    {
                        EditorLogger.Log("No mappings - Closing cancel window...");

                        // Close Cancel Window
                        if (window != null) window.Dispatcher.Invoke(new Action(() => { window.Close(); }));

                        // The window is closed by now, but its IsWindowCancelled flag is still
                        // read to tell a user cancel (warning) from a list that came back empty
                        // (information).
                        string msg = window.IsWindowCancelled ? "Upload process cancelled." : "No procedures to update found in MET/TEAM.";
                        System.Windows.Forms.MessageBoxIcon icon = window.IsWindowCancelled ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information;

                        EditorLogger.Log(msg);

                        System.Windows.Forms.MessageBox.Show(msg, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, icon);

                        return;
                    }

                    // Shared by all mappings. CheckAndUpdateVellaVanProcedure appends to it by ref,
                    // and the whole text goes to the log after the loop.
                    StringBuilder sql = new StringBuilder();

                    if (window != null)
                    {
                        EditorLogger.Log("Updating cancel window...");

                        // WindowState and Title belong to the window's thread, so both are set
                        // through Dispatcher.Invoke; setting Normal brings the window back if it
                        // was minimized.
                        window.Dispatcher.Invoke<WindowState>(() =>
                        {
                            window.WindowState = WindowState.Normal;
                            return window.WindowState;
                        });

                        window.Dispatcher.Invoke<string>(() => { return window.Title = "Upload PXEs to MET/TEAM"; });
                    }

                    // Before the first upload the overall bar starts at 50, where the mapping
                    // phase ended, and bar 1 is sized to the number of mappings.
                    ProgressWinInfo si = new ProgressWinInfo();
                    si.UseDualProgressBars = true;
                    si.Progress1_ContinuousProgress = false;
                    si.Progress1_MAXValue = filteredPxeConversionList.Count;
                    si.Progress1_Text = string.Empty;
                    si.Progress1_Value = 0.0f;
                    si.Progress2_ContinuousProgress = false;
                    si.Progress2_Text = "Overall Progress...";
                    si.Progress2_MAXValue = 100.0f;
                    si.Progress2_Value = 50.0f;

                    CommonUtils.UpdateBuildStatus(window, si);

                    int loopIndex = 1;

                    foreach (ImportPXEMapping mapping in filteredPxeConversionList)
                    {
                        // After a cancel the loop still runs to its end but skips every remaining
                        // mapping, so no more uploads start, and the SQL gathered so far is still
                        // logged.
                        if (window.IsWindowCancelled == false)
                        {
                            ProgressWinInfo statusInfo = new ProgressWinInfo();
                            statusInfo.UseDualProgressBars = true;
                            statusInfo.Progress1_ContinuousProgress = false;
                            statusInfo.Progress1_MAXValue = filteredPxeConversionList.Count;
                            statusInfo.Progress1_Text = String.Format("Uploading {0}...", mapping.InstrumentLine);
                            statusInfo.Progress1_Value = loopIndex;
                            statusInfo.Progress2_ContinuousProgress = false;
                            statusInfo.Progress2_Text = "Overall Progress...";
                            statusInfo.Progress2_MAXValue = 100.0f;
                            // Overall progress uses integer math over the second half of the bar:
                            // with 4 mappings, index 1 gives 1*50/4 = 12, plus 50 = 62, and index
                            // 4 gives 100.
                            statusInfo.Progress2_Value = ((int)statusInfo.Progress1_Value * 50 / (int)statusInfo.Progress1_MAXValue) + 50;

                            CommonUtils.UpdateBuildStatus(window, statusInfo);

                            // If one mapping fails, the error is logged and the loop goes on to
                            // the next mapping, so the other uploads still run.
                            try
                            {
                                EditorLogger.Log("Updating MET/TEAM Procedure record... Name: "
                                    + mapping.InstrumentLine + " Path: " + mapping.PXEPath + " Version: " + mapping.PXEVersion);

                                // sql is passed by ref and shared by all mappings, and whatever
                                // each call appends ends up in the log file after the loop.
                                MetcalStorage.CheckAndUpdateVellaVanProcedure(mapping.InstrumentLine, mapping.PXEPath, mapping.PXEVersion, ref sql);
                            }
                            catch (Exception ex)
                            {
                                EditorLogger.Log(ex, true);
                            }

                            ++loopIndex;
                        } // end if (window.IsWindowCancelled == false)
                    } // end foreach (...)

                    // The SQL text is written to the upload log once, after the loop, even if the
                    // run was cancelled partway through.
                    msgBuffer.WriteLine(sql.ToString());

                }

                EditorLogger.Log("Closing cancel window...");

                // Close Cancel Window
                if (window != null) window.Dispatcher.Invoke(new Action(() => { window.Close(); }));

                // The final message reports cancelled or complete from the window's flag and
                // points the user to the log in the input folder.
                string outcome = window.IsWindowCancelled ? "cancelled" : "complete";
                System.Windows.Forms.MessageBoxIcon outcomeIcon = window.IsWindowCancelled ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information;

                EditorLogger.Log("Upload process " + outcome);

                System.Windows.Forms.MessageBox.Show(string.Format("Upload process {0}. Please refer to the log file in the input folder:\n{1}",
                    outcome, inputDir), System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, outcomeIcon);
            } // end using (OutputHelper msgBuffer = new OutputHelper(Path.Combine(inputDir, logFileName)))
        }

        /// <summary>
        /// Opens each PXE in turn, compiles the main procedures listed in its project to collect
        /// their INSTRUMENT names, and adds one mapping per name to the list. This phase fills the
        /// overall bar from 0 to 50. A cancel seen before a file starts ends the method, and
        /// mappings already added stay in the list.
        /// </summary>
        private static void PopulateMappings(ref List<ImportPXEMapping> importPXEMappingList, 
            IEnumerable<FileInfo> fileInfos, 
            CancelWindow cancelWindow, 
            OutputHelper output)
        {
            EditorLogger.Log("PopulateMappings");

            // Count() enumerates the files once just to size the progress bar; fileCount is raised
            // before each file is processed, so bar 1 shows the 1-based position of the current
            // file.
            int totalFileCount = fileInfos.Count();
            int fileCount = 0;

            // Iterate through list of PXEs, Checking for existence of corresponding
            // Procedure Line within Instrument.

            foreach (FileInfo fileInfo in fileInfos)
            {
                EditorLogger.Log("Processing: " + fileInfo.FullName);

                EventProcessing.WpfDoEvents();

                ++fileCount;

                EditorLogger.Log("Checking cancel window...");

                // Cancel is checked once per file, before the PXE is opened; a null window is
                // treated as never cancelled.
                if (cancelWindow != null && cancelWindow.IsWindowCancelled)
                {
                    return;
                }

                EditorLogger.Log("Getting PXE...");

                using (Pxe pxe = new Pxe(fileInfo.FullName))
                {
                    List<string> mainNames = new List<string>();
                    // Main procedure names are cut down to bare file names ending in .mc, and the
                    // set ignores case, so an entry of pxe.FilesMc matches only when it equals
                    // that bare name: Dir/X.MAIN.MC becomes X.MAIN.mc, which matches x.main.mc.
                    HashSet<string> mainFileNames = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
                    global::Zaltevik.ProcedureSplitter.PxePropertiesViewModel pxePropViewModel = null;

                    EditorLogger.Log("Opening McProj...");

                    // Get the list of .MAIN.MC procedures which should have a one-to-one correspondence to the instrument names
                    using (Stream stream = pxe.OpenMcProj())
                    {
                        EditorLogger.Log("Getting main procedures...");

                        foreach (string file in McProj.MainProcedures(stream))
                        {
                            mainFileNames.Add(Path.GetFileNameWithoutExtension(file) + ".mc");
                        } // end foreach (string file in McProj.MainProcedures(stream))
                    } // end using (Stream stream = pxe.OpenMcProj())

                    EditorLogger.Log("Getting PXE properties...");

                    // Get the list of properties so we can get the PXE Version
                    using (Stream stream = pxe.OpenMcProj())
                    {
                        // The project is opened a second time because the first stream was
                        // disposed after the main procedures were read; the properties view model
                        // reads the version from this fresh stream.
                        pxePropViewModel = new global::Zaltevik.ProcedureSplitter.PxePropertiesViewModel(stream);
                    } // end using (Stream stream = pxe.OpenMcProj())

                    // Only .mc files listed as main procedures are read from the package and
                    // compiled, and their Names are appended to mainNames, so a file with several
                    // names gives several mappings.
                    foreach (string file in pxe.FilesMc)
                    {
                        if (mainFileNames.Contains(file))
                        {
                            EditorLogger.Log("Creating new Proc()...");

                            using (global::Zaltevik.Proc proc = new global::Zaltevik.Proc())
                            {
                                EditorLogger.Log("Reading bytes...");

                                // Get Instrument Line we'll need to this for database upload
                                proc.ReadBytes(pxe.ReadMc(file));

                                EditorLogger.Log("Compiling...");

                                METCALProjectPackage.Instance.Metcal.CompileProcedure(proc);

                                EditorLogger.Log("Adding procedure INSTRUMENT lines...");

                                mainNames.AddRange(proc.Names);
                            } // end using (Proc proc = new Proc())
                        } // end if (mainFileNames.Contains(file))
                    } // end foreach (string file in pxe.FilesMc)

                    // Only the mapping loop is guarded. An exception here is logged and written to
                    // the upload log, and the remaining names of this PXE are skipped; errors from
                    // opening or compiling the PXE above pass out of this method.
                    try
                    {
                        EditorLogger.Log("Processing mains...");

                        foreach (string mainName in mainNames)
                        {
                            EditorLogger.Log("Checking cancel window...");

                            if (cancelWindow != null)
                            {
                                // After a cancel, the remaining names of this PXE are skipped with
                                // continue, and the check at the next file then ends the method.
                                if (cancelWindow.IsWindowCancelled == true)
                                {
                                    continue;
                                }

                                ProgressWinInfo statusInfo = new ProgressWinInfo();
                                statusInfo.UseDualProgressBars = true;
                                statusInfo.Progress1_ContinuousProgress = false;
                                statusInfo.Progress1_MAXValue = totalFileCount;
                                statusInfo.Progress1_Value = fileCount;
                                statusInfo.Progress1_Text = "Processing " + mainName + "...";
                                statusInfo.Progress2_ContinuousProgress = false;
                                statusInfo.Progress2_Text = "Overall Progress...";
                                statusInfo.Progress2_MAXValue = 100.0f;
                                // This phase fills the first half of the overall bar: for file 3
                                // of 6, the value is 3*50/6 = 25.
                                statusInfo.Progress2_Value = (int)(statusInfo.Progress1_Value * 50 / statusInfo.Progress1_MAXValue);

                                CommonUtils.UpdateBuildStatus(cancelWindow, statusInfo);

                                EventProcessing.WpfDoEvents();
                            }

                            EditorLogger.Log("Creating import mapping...");

                            // Once we get this far we know that a PXE contains a corresponding
                            // Instrument Line using Procedure Editors InstrumentLine field
                            ImportPXEMapping mapping = new ImportPXEMapping();
                            // Each INSTRUMENT name gets its own mapping with the same PXE path,
                            // folder, file name and version, so one PXE can produce several
                            // mappings.
                            mapping.InstrumentLine = mainName;
                            mapping.IsSelected = false;
                            mapping.ProcDirPath = fileInfo.DirectoryName;
                            mapping.PublishFileName = fileInfo.Name;
                            mapping.PXEPath = fileInfo.FullName;
                            // The version comes from the project's Version property, and a value
                            // of <missing>, in any letter case, is stored as an empty string.
                            mapping.PXEVersion = pxePropViewModel.Properties["Version"];
                            if (mapping.PXEVersion.ToLower().Equals("<missing>"))
                            { mapping.PXEVersion = string.Empty; }

                            importPXEMappingList.Add(mapping);

                            // Each name found is recorded in the upload log with a timestamp, the
                            // INSTRUMENT name and the PXE file name.
                            output.WriteLine(DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "\t\tINSTRUMENT line found: '" + mainName
                                + "' for Main in '" + fileInfo.Name + "'");

                        } // end foreach (string mainName in mainNames)
                    } // end try
                    catch (Exception ex)
                    {
                        EditorLogger.Log(ex, true);

                        output.WriteLine(ex.Message);
                    }
                } // end using (Pxe pxe = new Pxe(fileInfo.FullName))
            } // end foreach (FileInfo fileInfo in fileInfos)
        }
    }
}
