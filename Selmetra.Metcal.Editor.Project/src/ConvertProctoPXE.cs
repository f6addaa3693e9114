/*
 * Converts a list of compiled PROC.DIR procedures into PXE projects, logging to a timestamped file
 * and showing progress in a cancel window that runs on its own STA thread. For each PROC.DIR, the
 * procedures found beside it are wrapped as proxies and passed to project creation, and the
 * mappings it returns are pooled in one list before the output folder is consolidated. When
 * MetConnect is off, those mappings are narrowed to instrument lines the store wants updated, and
 * any duplicate lines are settled through a dialog. Each remaining PXE is then uploaded. The
 * static log writer is created at the start and disposed at the end, and the conversion loop and
 * log helpers write through it. The outcome is reported in the log trailer and in a final message
 * box.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using EnvDTE80;
using Selmetra.Calibration.ProcedureSelector;
using Selmetra.Calibration.Metcal;

namespace Selmetra.Metcal.Editor.Project
{
    public static class ConvertProctoPXE
    {
        /// <summary>
        /// Log writer shared by the run. InitializeLogFile creates it, the conversion and the
        /// private conflict resolver write to it, and CloseLogFile or Cleanup disposes it. It stays
        /// assigned after disposal until the next run replaces it.
        /// </summary>
        private static OutputHelper output = null;
        internal static void ConvertproctoPXE(List<string> procDirListNames, bool hideSubs, bool autoFind, string outputFolder, string outputFolderPXE)
        {
            string buildMsg = string.Empty;
            // Tri-state outcome read by CloseLogFile: it stays true for a clean run, becomes false
            // on cancel, and becomes null on build failures or an exception.
            bool? buildSuccess = true;
            var isInvalidProc = false;
            // The package is reset the same way before and after the conversion, and the
            // mass-conversion registry is cleaned up at both points.
            METCALProjectPackage.Instance.ClearMetcalOutput();
            METCALProjectPackage.Instance.Solution.Close();
            METCALProjectPackage.Instance.PurgeProjects();
            if (McRegistry.IsMassConversion)
            {
                McRegistry.Cleanup();
            }

            DateTime procStartDateTime = DateTime.Now;
            MessageBoxIcon msgBoxIcon = MessageBoxIcon.Information;

            List<ImportPXEMapping> vmap = new List<ImportPXEMapping>();
            CancelWindow cancelWindow = null;

            try
            {
                // Default success message; a cancel, failures or an exception overwrite it below.
                buildMsg = string.Format("Convert from PROC.DIR to PXE complete. Please refer to the log file in the output folder:\n{0}", outputFolder);
                // Must run before anything writes to output, since it creates the log writer; the
                // log goes to outputFolder, not the PXE folder.
                InitializeLogFile(outputFolder, procDirListNames, procStartDateTime);

                // With an empty list no window is shown and nothing is converted, but the log is
                // still opened and closed and the completion message is still shown.
                if (procDirListNames != null && procDirListNames.Count > 0)
                {
                    ManualResetEvent cancelWindowReady = new ManualResetEvent(false);
                    // The window gets its own thread so ShowDialog's modal loop does not block the
                    // conversion on this thread; progress and cancel state pass between the two
                    // through the window.
                    Thread cancelWindowThread = new Thread(() =>
                    {
                        ProgressWinInfo pInfo = new ProgressWinInfo();
                        pInfo.UseDualProgressBars = true;
                        pInfo.Progress1_ContinuousProgress = true;
                        pInfo.Progress1_Text = "Processing procedures...";
                        pInfo.Progress2_Text = "Overall Progress...";
                        pInfo.Progress2_MAXValue = procDirListNames.Count;
                        // This is assigned on the window thread while the loop reads it on this
                        // thread. The loop waits for the ready signal before it reads it.
                        cancelWindow = new CancelWindow(pInfo, "");
                        cancelWindow.Topmost = true;
                        cancelWindowReady.Set();
                        cancelWindow.ShowDialog();
                    });
                    // WPF windows need an STA thread, and a background thread does not keep the
                    // process alive on its own.
                    cancelWindowThread.SetApartmentState(ApartmentState.STA);
                    cancelWindowThread.IsBackground = true;
                    cancelWindowThread.Start();
                    cancelWindowReady.WaitOne();
                    // The event is used once, so its handle is released right after the wait.
                    cancelWindowReady.Close();



                    int cnt = 0;
                    bool buildFailures = false;
                    foreach (string procDirName in procDirListNames)
                    {
                        bool buildOnlyFailures = false;

                        output.WriteLine("Converting compiled procedure: " + procDirName + " to PXE");
                        // Null marks the PROC.DIR as invalid; an empty list still goes through the
                        // progress and status steps but creates no projects.
                        List<ProcedureProxy> procProxyList = SelectProxies(procDirName);
                        if (procProxyList == null)
                        {
                            output.WriteLine("Error: Invalid PROC.DIR: " + procDirName);
                            output.WriteLine("");
                            isInvalidProc = true;
                        }
                        else
                        {
                            var il = new ProjectFromInstrumentLine()
                            {
                                procProxyList = procProxyList,
                                procdir = procDirName,
                                tempPath = string.Empty,
                                convertproc2pxe = true,
                                ConversionOutputDir = outputFolder,
                                outputDirPXE = outputFolderPXE,
                                fromPkm = false,
                                procDirOutputFolder = string.Empty
                            };

                            if ( procProxyList.Count > 0 )
                            {
                                // Mappings from every PROC.DIR are pooled in vmap for the upload
                                // stage after the loop.
                                vmap.AddRange(ProjFromProc.CreateProjsFromInstrumentLines(il, cancelWindow));
                            }

                            output.WriteLine("Project creation log Folder: " + il.procDirOutputFolder);

                            // Read after project creation has had il, so these flags reflect that
                            // call's results.
                            buildOnlyFailures = il.buildFailures || il.projectFailures;
                            cnt++;
                            var pInfo = new ProgressWinInfo();
                            // The half step keeps the overall bar below its maximum in this loop:
                            // after the last of 4 PROC.DIRs it reads 4 of 4.5.
                            pInfo.Progress2_MAXValue = procDirListNames.Count + 0.5;
                            pInfo.Progress2_Value = cnt;
                            pInfo.UseDualProgressBars = true;
                            pInfo.Progress2_Text = "Overall Progress...";

                            CommonUtils.UpdateBuildStatus(cancelWindow, pInfo);

                            // Cancel is checked only between PROC.DIRs, so the current one always
                            // finishes; breaking here also skips consolidation and upload, since
                            // both check the same flag.
                            if (cancelWindow.IsWindowCancelled)
                            {
                                output.WriteLine("Error: Convert from PROC.DIR to PXE canceled. Please refer to the log file in the output folder");
                                buildSuccess = false;
                                buildMsg = string.Format("Convert from PROC.DIR to PXE canceled. Please refer to the log file in the output folder:\n{0}", outputFolder);
                                msgBoxIcon = MessageBoxIcon.Warning;
                                break;// exit file handling loop
                            }
                            else
                            {
                                if (buildOnlyFailures)
                                {
                                    // Null rather than false so the log reports errors, not a
                                    // cancel; the loop carries on with the next PROC.DIR.
                                    buildSuccess = null;
                                    buildFailures = true;
                                    output.WriteLine("Completed with errors.");
                                }
                                else
                                {
                                    output.WriteLine("Completed.");
                                }
                            }
                            output.WriteLine("");
                        }
                    }
                    // Consolidation runs once on the whole output folder, after all PROC.DIRs are
                    // done.
                    if (!cancelWindow.IsWindowCancelled)
                    {
                        var pi = new ProgressWinInfo();
                        pi.UseDualProgressBars = true;
                        pi.Progress1_Text = "Consolidating...";
                        pi.Progress1_ContinuousProgress = true;
                        pi.Progress2_Text = "Overall Progress...";
                        CommonUtils.UpdateBuildStatus(cancelWindow, pi);
                        Consolidator.ConsolidateFolder(outputFolder, false, cancelWindow);
                        Consolidator.Cleanup();
                    }

                    // The MET/TEAM upload, and the config upload at the end, only happen when
                    // MetConnect is off.
                    if ((!global::Zaltevik.McEditor.UseMetConnect) && cancelWindow != null)
                    {
                        if (!cancelWindow.IsWindowCancelled)
                        {
                            var pi = new ProgressWinInfo();
                            pi.UseDualProgressBars = true;
                            pi.Progress1_ContinuousProgress = true;
                            pi.Progress1_Text = "Looking for MET/TEAM Procedures...";
                            CommonUtils.UpdateBuildStatus(cancelWindow, pi);

                            // Null means the conflict dialog failed or was cancelled, and no
                            // upload is done; the reason is already logged.
                            var filteredmap = ResolveMappingConflicts(vmap, cancelWindow);
                            if (filteredmap != null)
                            {
                                var sb = new System.Text.StringBuilder();
                                if (cancelWindow != null)
                                {
                                    // The window belongs to its own thread, so its properties are
                                    // set through its Dispatcher; restoring it undoes any minimize
                                    // done while the conflict dialog was shown.
                                    cancelWindow.Dispatcher.Invoke(() => cancelWindow.WindowState = System.Windows.WindowState.Normal);
                                    cancelWindow.Dispatcher.Invoke(() => cancelWindow.Title = "Uploading PXEs to MET/TEAM...");
                                }

                                var pInfo = new ProgressWinInfo();
                                pInfo.UseDualProgressBars = true;
                                pInfo.Progress1_ContinuousProgress = false;
                                pInfo.Progress1_MAXValue = filteredmap.Count;
                                pInfo.Progress1_Text = string.Empty;
                                pInfo.Progress1_Value = 0;
                                pInfo.Progress2_ContinuousProgress = false;
                                pInfo.Progress2_MAXValue = filteredmap.Count;
                                pInfo.Progress2_Text = "Overall Progress...";
                                pInfo.Progress2_Value = 0;
                                CommonUtils.UpdateBuildStatus(cancelWindow, pInfo);

                                // Starts at 1 so the bars show the item being uploaded: the first
                                // of 3 mappings shows 1 of 3.
                                int uploadCnt = 1;
                                foreach (var m in filteredmap)
                                {
                                    // A cancel during upload skips the remaining mappings, though
                                    // the loop still walks through them.
                                    if (!cancelWindow.IsWindowCancelled)
                                    {
                                        var pi1 = new ProgressWinInfo();
                                        pi1.UseDualProgressBars = true;
                                        pi1.Progress1_ContinuousProgress = false;
                                        pi1.Progress1_MAXValue = filteredmap.Count;
                                        pi1.Progress1_Text = string.Format("Processing {0}...", m.InstrumentLine);
                                        pi1.Progress1_Value = uploadCnt;
                                        pi1.Progress2_ContinuousProgress = false;
                                        pi1.Progress2_MAXValue = filteredmap.Count;
                                        pi1.Progress2_Text = "Overall Progress...";
                                        pi1.Progress2_Value = uploadCnt;
                                        CommonUtils.UpdateBuildStatus(cancelWindow, pi1);

                                        // Messages from each upload build up in sb and are written
                                        // to the log once, after the loop.
                                        McRegistry.MetcalStorage.CheckAndUpdateVellaVanProcedure(m.InstrumentLine, m.PXEPath, m.PXEVersion, ref sb);
                                        uploadCnt++;
                                    }
                                }
                                output.WriteLine(sb.ToString());
                            }
                        }
                    }
                    // Any invalid PROC.DIR or failed build turns the final message into a warning.
                    if (buildFailures || isInvalidProc)
                    {
                        buildMsg = string.Format("Convert from PROC.DIR to PXE has failures. Please refer to the log file in the output folder:\n{0}", outputFolder);
                        msgBoxIcon = MessageBoxIcon.Warning;
                    }
                }
            }
            catch (Exception e)
            {
                if (output != null)
                {
                    output.WriteLine("Error: Error during conversion: " + e.Message);
                    output.WriteLine("");
                }
                // Any exception ends the whole conversion; null makes the log trailer report
                // errors, and the message box shows the exception text with an error icon.
                buildSuccess = null;
                buildMsg = string.Format("Convert from PROC.DIR to PXE failed \n{0}", e.Message);
                msgBoxIcon = MessageBoxIcon.Error;
            }
            finally
            {
                if (vmap != null)
                {
                    vmap.Clear();
                }
            }

            if (cancelWindow != null)
            {
                // Closing through the Dispatcher ends ShowDialog on the window thread, which lets
                // that thread finish.
                cancelWindow.Dispatcher.Invoke(new Action(() => cancelWindow.Close()));
            }
            // Runs after every outcome, including an exception, and disposes the log writer;
            // outputFolderPXE is logged as the build log folder.
            CloseLogFile(procStartDateTime, buildSuccess, isInvalidProc, outputFolderPXE);

            METCALProjectPackage.Instance.ClearMetcalOutput();
            METCALProjectPackage.Instance.Solution.Close();
            METCALProjectPackage.Instance.PurgeProjects();
            if (McRegistry.IsMassConversion)
            {
                McRegistry.Cleanup();
            }
            if (!global::Zaltevik.McEditor.UseMetConnect)
            {
                CommonUtils.UploadConfigFilesToDB();
            }

            // Shown last, on the calling thread, so this method returns only when the user
            // dismisses it.
            MessageBox.Show(buildMsg, Application.ProductName, MessageBoxButtons.OK, msgBoxIcon);
        }

        /// <summary>
        /// Only the directory part of the given path is scanned, so C:\P\PROC.DIR scans C:\P. Each
        /// procedure is wrapped with its own instrument, and a null scan result is returned as
        /// null.
        /// </summary>
        private static List<ProcedureProxy> SelectProxies(string procedureDirectory)
        {
            List<ProcedureProxy> procedureProxies = new List<ProcedureProxy>();
            List<Procedure> procedures = METCALProjectPackage.ProcSelectorOpen.GetAllProFiles(Path.GetDirectoryName(procedureDirectory));
            if (procedures != null)
            {
                foreach (Procedure procedure in procedures)
                {
                    var procProxy = new ProcedureProxy(procedure.Instrument, procedure);
                    procedureProxies.Add(procProxy);
                }

                return procedureProxies;
            }

            return null;
        }

        /// <summary>
        /// Replaces the static writer with one for convert_&lt;timestamp&gt;.log in outputFolder,
        /// then writes the header with the start time and the number of PROC.DIRs selected.
        /// </summary>
        private static void InitializeLogFile(string outputFolder, List<string> procDirListNames, DateTime ProcessStartTime)
        {
            string tt = "convert_" + CommonUtils.CurrentDateTime() + ".log";
            output = new OutputHelper(Path.Combine(outputFolder, tt));
            output.WriteLine("Conversion of PROC.DIR to PXE started...");
            output.WriteLine("");
            output.WriteLine("Conversion started at:" + ProcessStartTime.ToString());
            output.WriteLine("Number of PROC.DIRs selected for conversion:" + procDirListNames.Count.ToString());
            output.WriteLine("=============================================================================");
        }

        /// <summary>
        /// An invalid PROC.DIR takes precedence over the outcome flag in the last line. Otherwise
        /// true, false and null give the finished, canceled and with-errors lines. The writer is
        /// disposed here, so nothing may write to output afterwards.
        /// </summary>
        private static void CloseLogFile(DateTime ProcessStartTime, bool? statusFlag, bool invalidProc, string buildLogFilePath)
        {
            if (output != null)
            {
                TimeSpan tsDuration = DateTime.Now - ProcessStartTime;
                output.WriteLine("=============================================================================");
                output.WriteLine("Time elapsed in conversion in minutes is: " + tsDuration.TotalMinutes.ToString());
                output.WriteLine("Build log folder: " + buildLogFilePath);

                if (!invalidProc)
                {
                    if (statusFlag == true)
                    {
                        output.WriteLine("Conversion finished.");
                    }
                    else
                    {
                        if (statusFlag == false)
                        {
                            output.WriteLine("Conversion finished (User canceled the process.)");
                        }
                        else
                        {
                            output.WriteLine("Conversion finished (With Errors.)");
                        }
                    }
                }
                else
                {
                    output.WriteLine("Conversion finished (Has one or more Invalid Proc.dir/s)");
                }
                output.Dispose();
            }
        }

        /// <summary>
        /// Disposes the log writer outside a normal run and ignores any error the disposal throws.
        /// </summary>
        internal static void Cleanup()
        {
            try
            {
                if (output != null)
                {
                    output.Dispose();
                }
            }
            catch
            {

            }
        }

        // function is used to remove mappings and show ui prompt to resolve conflicts
        private static List<ImportPXEMapping> ResolveMappingConflicts(List<ImportPXEMapping> allMappings, CancelWindow cancelWindow)
        {
            // Conflicts are resolved only among mappings whose instrument line the store wants
            // updated. Example: lines A, A and B give the duplicates A and A; both are removed,
            // the dialog lists them, and those the user selects are added back after B.
            allMappings = FilterMappingsToFoundInVellaVan(allMappings);
            var dups = FilterMappingsToDuplicates(allMappings);

            // remove duplicate instrument lines (and everything that comes with it)
            foreach (var d in dups)
                allMappings.Remove(d);

            // The dialog is skipped when there are no duplicates. Otherwise the cancel window is
            // minimized so the dialog can be seen.
            if (dups.Count > 0)
            {
                var vmw = new ConflictResolutionUIDialog(dups);
                cancelWindow.Dispatcher.Invoke(() => cancelWindow.WindowState = System.Windows.WindowState.Minimized);
                bool? result = vmw.ShowDialog();
                // A null dialog result counts as an error and false as a cancel; both return null
                // so the caller skips the upload.
                if (!result.HasValue)
                {
                    output.WriteLine("Error: MET/TEAM upload aborted due to an error.");
                    return null;
                }
                // Only the entries the user selected are added back, so unselected duplicates are
                // left out of the upload.
                if (result.Value == true)
                {
                    //add back
                    allMappings.AddRange(vmw.ResolvedMappings.Where(x => x.IsSelected));
                }
                else
                {
                    output.WriteLine("Error :MET/TEAM upload was canceled or no data was found.");
                    return null;
                }
            }
            return allMappings;
        }

        /// <summary>
        /// Same flow for callers that pass their own log writer, using a different dialog;
        /// cancelWindow may be null here.
        /// </summary>
        internal static List<ImportPXEMapping> ResolveMappingConflicts(List<ImportPXEMapping> allMappings, CancelWindow cancelWindow, OutputHelper output)
        {
            EditorLogger.Log("ResolveMappingConflicts");
            allMappings = FilterMappingsToFoundInVellaVan(allMappings);
            var dups = FilterMappingsToDuplicates(allMappings);

            // remove duplicate instrument lines (and everything that comes with it)
            foreach (var d in dups)
                allMappings.Remove(d);

            if (dups.Count > 0)
            {
                var vmw = new ConflictResolutionPxeUIDialog(dups);
                cancelWindow?.Dispatcher.Invoke(() => cancelWindow.WindowState = System.Windows.WindowState.Minimized);
                bool? result = vmw.ShowDialog();
                if (!result.HasValue)
                {
                    output.WriteLine("Error: MET/TEAM upload aborted due to an error.");
                    return null;
                }
                if (result.Value == true)
                {
                    //add back
                    allMappings.AddRange(vmw.ResolvedMappings.Where(x => x.IsSelected));
                }
                else
                {
                    output.WriteLine("Error :MET/TEAM upload was canceled or no data was found.");
                    return null;
                }
            }
            return allMappings;
        }

        private static List<ImportPXEMapping> FilterMappingsToDuplicates(List<ImportPXEMapping> vellavanMappings)
        {
            // Counts mappings per instrument line; a line with more than one entry is a duplicate.
            var dupGroups = vellavanMappings.GroupBy(x => x.InstrumentLine, (key, x) => new { InstrumentLine = key, Count = x.Count() });
            var dups = dupGroups.Where(x => x.Count > 1).Select(x => x.InstrumentLine);
            // Returns every mapping of a duplicated line, not just the extras, in list order.
            return vellavanMappings.Where(x => dups.Contains(x.InstrumentLine)).ToList();
        }

        private static List<ImportPXEMapping> FilterMappingsToFoundInVellaVan(List<ImportPXEMapping> allMappings)
        {
            // If reading the store fails, the error is logged and an empty list is returned, so
            // nothing is uploaded.
            try
            {
                var procedures = McRegistry.MetcalStorage.GetProceduresToUpdate();
                // Keeps only the mappings whose instrument line is in the store's update list.
                return allMappings.Where(x => procedures.Contains(x.InstrumentLine)).ToList();
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex, true);
            }
            return new List<ImportPXEMapping>();
        }
    }
}
