/*
 * Prepares a workstation for mobile check-out by copying the configured folders of the shared
 * directory into a new random folder under ProgramData\Selmetra, then pointing the metcal.ini
 * settings at that copy. Execute builds the list of top-level folders to skip from a whitelist,
 * sizes the share, copies through the recursive CopyAll, and backs up metcal.ini as metcal.mcm. It
 * then rewrites the workstation ID, the connection URL and the path settings and saves them. The
 * ini path, the backup path and the local folder are kept in fields so RollBack can move the
 * backup back and delete the copy. Abort checks between phases throw into Execute's outer catch,
 * which returns a failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Resources;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Configuration;
using Metcal.Storage;
using Zaltevik.Mobile.Helpers;
using Metcal.i18n;

namespace Zaltevik.Mobile.Steps
{
    /// <summary>
    /// Step to copy the shared directory files from the server to the local workstation when a mobile cart is checked-out.
    /// </summary>
    class CopySharedFilesForCheckOut: Step
    {
        /// <summary>
        /// Byte counters for progress. _totalSizeBytes is set once in Execute before copying.
        /// _bytesCopied grows across every recursive CopyAll call, so their ratio gives the step
        /// percent.
        /// </summary>
        double _totalSizeBytes = 0;
        double _bytesCopied = 0;
        /// <summary>
        /// Paths that Execute records for RollBack: the live ini path, the backup path, and the
        /// random local folder. The backup path is set only when this run creates the backup.
        /// </summary>
        private string _metcalIniFile;
        private string _metcalIniFileBackup;
        private string _localSharedDir;

        /// <summary>
        /// Constructor
        /// </summary>
        public CopySharedFilesForCheckOut(): base(L.Instance.__("MOBILE_STEP_COPY_SHARED_FILES"))
        {
        }

        /// <summary>
        /// Copies the shared files from the server to the local workstation.
        /// </summary>
        /// <param name="db">The database methods on the server.</param>
        /// <returns>Returns an ActionResultToken object.</returns>
        protected override ActionResultToken Execute(IMobileStorage db)
        {
            try
            {
                MCLogger.Log(Name + " - Execute()");

                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_PREPARING_COPY_SHARED_FILES"));

                // Get excluded folders (that are not required for the current work order)
                string excludeDirs = string.Empty;
                // Holds the entries of SharedDirectoriesToCopy, which are the folders to keep.
                // Empty entries are dropped, so "Procs;;Help;" yields "Procs" and "Help".
                List<string> excludeList = MobileSettings.SharedDirectoriesToCopy.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                // Folder where the metcal.mcm backup copy is placed further down.
                string metcalProgramDataFolder = MetcalPath.ProgramDataSelmetra;

                // Get the location of the metcal.ini file
                _metcalIniFile = MetcalPath.MetcalIni;
                MCLogger.Log("INI file: " + _metcalIniFile, LogVerbosity.Debug);

                // Check for abort
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Get the directory that we will copy from
                string sharedSrcDir = MobileSettings.MetcalSharedFolder;
                DirectoryInfo sharedSrcDirInfo = new DirectoryInfo(sharedSrcDir);
                // Only the top-level folders of the shared source are tested here. Files directly
                // in the source root are always copied.
                foreach (DirectoryInfo dir in sharedSrcDirInfo.GetDirectories())
                {
                    MCLogger.Log("Checking directory: " + dir.Name, LogVerbosity.Debug);
                    // A folder is kept when any whitelist entry contains its name as a
                    // case-insensitive substring, not only on an exact match. With whitelist
                    // "Procedures;Help", "Help" is kept, "proc" is kept because "Procedures"
                    // contains it, and "Pictures" is excluded, so excludeDirs becomes "Pictures;".
                    // An empty whitelist excludes every folder.
                    if (excludeList.FindIndex(s => s.IndexOf(dir.Name, StringComparison.OrdinalIgnoreCase) >= 0) == -1)
                    {
                        MCLogger.Log("Directory excluded (not in whitelist)", LogVerbosity.Debug);
                        excludeDirs += dir.Name + ";";
                    }
                }
                MCLogger.Log("Excluded directories: " + excludeDirs);

                // Check for abort
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Get destination directory
                string localDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Computed before copying so CopyAll can report progress as a share of this total.
                // It receives the same excludeDirs string that CopyAll gets.
                _totalSizeBytes = SharedFilesHelper.CalculateShareSize(sharedSrcDirInfo, excludeDirs);
                localDir = Path.Combine(localDir, "Selmetra");
                // Each check-out gets a fresh random folder under ProgramData\Selmetra. The dot is
                // replaced so the name has no extension, e.g. "ab12cd34.x9z" becomes
                // "ab12cd34_x9z". The path is kept in a field so RollBack can delete it.
                _localSharedDir = Path.Combine(localDir, Path.GetRandomFileName().Replace(".", "_"));
                MCLogger.Log("Local shared path: " + _localSharedDir);

                // Check for abort
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Copy selected shared directories to local workstation
                try
                {
                    MCLogger.Log("Copying shared files to temporary local folder...", LogVerbosity.Debug);

                    DirectoryInfo diSource = new DirectoryInfo(sharedSrcDir);
                    DirectoryInfo diTarget = new DirectoryInfo(_localSharedDir);
                    // CopyAll creates _localSharedDir if needed and skips the top-level folders
                    // named in excludeDirs. An abort inside it returns early, and the abort check
                    // after this block then throws.
                    CopyAll(diSource, diTarget, excludeDirs);
                }
                catch (Exception e)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_COPYING_SHARED_FILES");
                    MCLogger.Log(msg, LogVerbosity.Critical);
                    MCLogger.Log(e, true);
                    // Rethrowing with the localized message lets the outer catch turn the error
                    // into the failed result, with the original kept as the inner exception.
                    // _localSharedDir is already set, so RollBack can remove a partial copy.
                    throw new Exception(msg, e);
                }

                // Check for abort
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Save backup of existing metcal.ini file
                try
                {
                    MCLogger.Log("Checking for existing backup copy of metcal.mcm file...", LogVerbosity.Debug);
                    string metcalIniPattern = Path.Combine(metcalProgramDataFolder, "metcal.mcm");
                    
                    // The backup is made only when no metcal.mcm exists yet, so an existing
                    // metcal.mcm is kept as is. In that case this run leaves _metcalIniFileBackup
                    // unset, and RollBack does not restore the ini.
                    if (!File.Exists(metcalIniPattern))
                    {
                        MCLogger.Log("Making backup copy of metcal.ini file...", LogVerbosity.Debug);
                        _metcalIniFileBackup = Path.Combine(metcalProgramDataFolder, "metcal.mcm");
                        // The field is assigned before copying, so RollBack sees the path even if
                        // Copy fails. RollBack acts only when that file actually exists.
                        File.Copy(_metcalIniFile, _metcalIniFileBackup);
                    }
                    else
                    {
                        MCLogger.Log("Backup of metcal.ini file already exists!", LogVerbosity.Debug);
                    }
                }
                catch (Exception e)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_BACKUP_METCAL_INI_FILE");
                    MCLogger.Log(msg, LogVerbosity.Critical);
                    MCLogger.Log(e, true);
                    throw new Exception(msg, e);
                }

                // Check for abort
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                
                MCLogger.Log("Writing local service URI to metcal.ini file...", LogVerbosity.Debug);
                // All changes from here are made on the singleton and followed by SaveSettings
                // below. The failure paths of the try block below call RevertChanges.
                MetcalConfigurationManager mobileSettings = MetcalConfigurationManager.Instance;
                mobileSettings.MetConnectServerUrl = MobileSettings.LocalServiceUri;

                MCLogger.Log("Reading workstationID from metcal.ini file...", LogVerbosity.Debug);
                string workstationid = mobileSettings.WorkstationId;
                string append = "_Mobile";
                string defaultId = "METCAL Workstation" + append;
                // A blank or whitespace-only ID gets the default "METCAL Workstation_Mobile".
                // Otherwise the suffix is appended, so "WS-12" becomes "WS-12_Mobile".
                if (workstationid.Trim().Length > 0)
                {
                    MCLogger.Log("WorkstationID found in metcal.ini file: " + workstationid, LogVerbosity.Debug);
                    mobileSettings.WorkstationId = workstationid + append;
                }
                else
                {
                    MCLogger.Log("WorkstationID not found in metcal.ini file - using default ID...", LogVerbosity.Debug);
                    mobileSettings.WorkstationId = defaultId;
                }

                // Update all directories to point to new temporary local path
                MCLogger.Log("Updating path to shared directory in all applicable metcal.ini settings...", LogVerbosity.Debug);
                // Both roots get a trailing backslash so Replace swaps whole path prefixes
                // consistently. For example, "\\srv\Shared\Procs" becomes
                // "C:\ProgramData\Selmetra\ab12_x9z\Procs", and "\\srv\Shared2" is left untouched.
                _localSharedDir = _localSharedDir.EndsWith(@"\") ? _localSharedDir : _localSharedDir + @"\";
                sharedSrcDir = sharedSrcDir.EndsWith(@"\") ? sharedSrcDir : sharedSrcDir + @"\";
                try
                {
                    // SharedDirectory is set outright, while every other setting has each
                    // occurrence of the server root replaced. String.Replace is ordinal and
                    // case-sensitive, so a path written with different letter case, or one outside
                    // the shared root, keeps its value.
                    mobileSettings.SharedDirectory = _localSharedDir;
                    mobileSettings.AccuracyDirectory = mobileSettings.AccuracyDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.AccuracyPrimaryDirectory = mobileSettings.AccuracyPrimaryDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.CorrectionFilesDirectory = mobileSettings.CorrectionFilesDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.CorrectionTemplatesDirectory = mobileSettings.CorrectionTemplatesDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.Selmetra792_DataDirectory = mobileSettings.Selmetra792_DataDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.GeneralIniFileDirectory = mobileSettings.GeneralIniFileDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.HelpDirectory = mobileSettings.HelpDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.InstrumentConfigurationFile = mobileSettings.InstrumentConfigurationFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.InstrumentInformationDirectory = mobileSettings.InstrumentInformationDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.MathFileDirectory = mobileSettings.MathFileDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.PackReadDirectory = mobileSettings.PackReadDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.PictureDirectory = mobileSettings.PictureDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.PxeDirectory = mobileSettings.PxeDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.ProcedureDirectory = mobileSettings.ProcedureDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.RhtDataFile = mobileSettings.RhtDataFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.RhtFile = mobileSettings.RhtFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.UnpackWriteDirectory = mobileSettings.UnpackWriteDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.UserCurrentWorkingDirectory = mobileSettings.UserCurrentWorkingDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.UserDataDirectory = mobileSettings.UserDataDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.UserProgramDirectory = mobileSettings.UserProgramDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.WorkstationDirectory = mobileSettings.WorkstationDirectory.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.GuardbandConfigurationFile = mobileSettings.GuardbandConfigurationFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.GuardbandTableFile = mobileSettings.GuardbandTableFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.MeasurementUncertaintyConfigurationFile = mobileSettings.MeasurementUncertaintyConfigurationFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.MeasurementUncertaintyFile = mobileSettings.MeasurementUncertaintyFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.ResultColumnFoundLeftTemplateFile = mobileSettings.ResultColumnFoundLeftTemplateFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.ResultFoundLeftTemplateFile = mobileSettings.ResultFoundLeftTemplateFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.ResultPageFoundLeftTemplateFile = mobileSettings.ResultPageFoundLeftTemplateFile.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.VariableFile = mobileSettings.VariableFile.Replace(sharedSrcDir, _localSharedDir);
                    // The prompt settings go through the same Replace, so any server shared path
                    // inside them is switched to the local copy too.
                    mobileSettings.FailPrompt = mobileSettings.FailPrompt.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.PassPrompt = mobileSettings.PassPrompt.Replace(sharedSrcDir, _localSharedDir);
                    mobileSettings.PreTestPrompt = mobileSettings.PreTestPrompt.Replace(sharedSrcDir, _localSharedDir);
                   
                    // On a false result the changes are reverted and a failed token is returned
                    // directly. The finally block still runs, but the outer catch does not, since
                    // no exception is thrown.
                    if (!mobileSettings.SaveSettings())
                    {
                        MCLogger.Log(mobileSettings.MessageQueue, LogVerbosity.Critical);
                        mobileSettings.RevertChanges();
                        return new ActionResultToken(false, L.Instance.__("MOBILE_FAILED_UPDATING_METCALINI"));
                    }
                }
                catch (Exception e)
                {
                    // Unexpected errors while rewriting or saving also revert the changes. The
                    // error is then rethrown so the outer catch returns the failed result with the
                    // localized message.
                    MCLogger.Log(Name + " Execute() failed due to unexpected error:");
                    MCLogger.Log(e, true);
                    mobileSettings.RevertChanges();
                    throw new Exception(L.Instance.__("MOBILE_FAILED_UPDATING_METCALINI"), e);
                }

                // Check for abort
                if (Aborted)
                {
                    // An abort noticed after the settings were saved still calls RevertChanges
                    // before throwing to the outer catch.
                    MetcalConfigurationManager.Instance.RevertChanges();
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
            }
            catch (Exception x)
            {
                // Every abort check and wrapped error above ends here, so the caller gets a failed
                // token carrying the exception message instead of an exception.
                MCLogger.Log(Name + " Execute() failed due to unexpected error:");
                MCLogger.Log(x, true);
                return new ActionResultToken(false, x.Message);
            }
            finally
            {
                // Runs on success, on failure and on the early return alike. It calls AbortProcess
                // when aborted and always forces progress to 100 percent.
                if (Aborted) AbortProcess();
                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            // Aborts seen inside the try have already returned through the catch. This branch
            // covers only an abort flagged after the last check.
            if (!Aborted)
                return new ActionResultToken(true);
            else
                return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_OUT_ABORTED"));
        }

        /// <summary>
        /// Rolls back completed actions if errors occur during Execute method.
        /// </summary>
        ///<param name="db">The database methods on the server.</param>
        /// <returns>Returns an ActionResultToken object.</returns>
        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            // There are three progress items of 33.3 percent each, counted down from 100: deleting
            // the ini, moving the backup back, and deleting the local folder. If the backup branch
            // is skipped, progress goes from 100 to 66.7, and the finally block sets it to 0.
            int itemsToComplete = 3;
            double itemPercent = 100.0 / itemsToComplete;

            double percent = 100.0;
            try
            {
                MCLogger.Log(Name + " - RollBack()");

                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                UpdateStepPercent(percent);

                // Restore initial metcal.ini file
                if (!string.IsNullOrWhiteSpace(_metcalIniFileBackup) && File.Exists(_metcalIniFileBackup))
                {
                    try
                    {
                        // The current ini is deleted first because File.Move throws when the
                        // destination exists. If the delete fails, the error is logged, and the
                        // move below then fails and is logged too.
                        if (File.Exists(_metcalIniFile))
                        {
                            MCLogger.Log("Deleting current metcal.ini file...", LogVerbosity.Debug);
                            File.Delete(_metcalIniFile);
                        }
                    }
                    catch (Exception e)
                    {
                        MCLogger.Log(L.Instance.__("MOBILE_ERROR_DELETE_METCAL_INI_FILE"), LogVerbosity.Critical);
                        MCLogger.Log(e, true);
                    }

                    percent -= itemPercent;
                    UpdateStepPercent(percent);

                    // Each sub-step has its own catch, so a failed delete or move is only logged
                    // and the rest of the rollback still runs. RollBack still returns success
                    // afterwards.
                    try
                    {
                        if (File.Exists(_metcalIniFileBackup))
                        {
                            MCLogger.Log("Renaming backup ini file...", LogVerbosity.Debug);
                            // Moving rather than copying removes metcal.mcm, so a later check-out
                            // finds no backup and makes a fresh one.
                            File.Move(_metcalIniFileBackup, _metcalIniFile);
                        }                        
                    }
                    catch (Exception e)
                    {
                        MCLogger.Log(L.Instance.__("MOBILE_ERROR_RENAME_METCAL_INI_FILE_BACKUP"), LogVerbosity.Critical);
                        MCLogger.Log(e, true);
                    }

                    percent -= itemPercent;
                    UpdateStepPercent(percent);
                }

                // Delete the current local copy of the shared dir
                if (!string.IsNullOrWhiteSpace(_localSharedDir) && Directory.Exists(_localSharedDir))
                {
                    try
                    {
                        MCLogger.Log("Deleting local shared directory: " + _localSharedDir, LogVerbosity.Debug);
                        Directory.Delete(_localSharedDir, true);
                    }
                    catch (Exception e)
                    {
                        MCLogger.Log("Failed to delete the local copy of the shared directory.", LogVerbosity.Critical);
                        MCLogger.Log(e, true);
                    }
                }
                else
                {
                    MCLogger.Log("Unable to get local shared directory or directory does not exist: " + _localSharedDir, LogVerbosity.Debug);
                }
                
                percent -= itemPercent;
                UpdateStepPercent(percent);
            }
            catch (Exception x)
            {
                MCLogger.Log(Name + " RollBack() failed due to unexpected error:");
                MCLogger.Log(x, true);
                return new ActionResultToken(false, x.Message);
            }
            finally
            {
                // Progress is reset to 0 whether the rollback succeeded or not.
                UpdateStepPercent(0.0);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken(true);
        }

        /// <summary>
        /// Method to take the shared install folder from the server location and copy it to the local computer.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public void CopyAll(DirectoryInfo source, DirectoryInfo target, string excludeDirs)
        {
            MCLogger.Log("Copying files from " + source.FullName + " to " + target.FullName, LogVerbosity.Debug);
            
            if (!Directory.Exists(target.FullName))
            {
                MCLogger.Log("Creating directory: " + target.FullName, LogVerbosity.Debug);
                // Directory.CreateDirectory also creates any missing parent folders, such as
                // ProgramData\Selmetra on the first check-out.
                Directory.CreateDirectory(target.FullName);
            }
            
            MCLogger.Log("Excluded directories: " + excludeDirs, LogVerbosity.Debug);
            // Split keeps empty entries, so "Pictures;" gives "Pictures" and an empty string. The
            // empty string matches no folder name.
            List<string> excludeList = excludeDirs.Split(new char[] { ';' }).ToList();
            if (!excludeList.Any())
                excludeList.Add(string.Empty);

            UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_COPYING_DIRECTORY") + " " + source.FullName);
            // Copy each file into it's new directory.
            try
            {
                // Files at this level are always copied, overwriting any same-named file in the
                // target. Exclusion applies only to subfolders.
                foreach (FileInfo fi in source.GetFiles())
                {
                    MCLogger.Log("Copying " + target.FullName + @"\" + fi.Name, LogVerbosity.Debug);
                    fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                    _bytesCopied += fi.Length;
                    // Progress uses the running total across all recursion levels: with 200 bytes
                    // in total and 50 copied, it reports 25. With double division, a zero total
                    // gives infinity or NaN instead of throwing.
                    UpdateStepPercent((_bytesCopied / _totalSizeBytes) * 100);
                    // Only this call returns after the current file. Calling levels carry on with
                    // their own loops, and Execute's abort check after CopyAll ends the step.
                    if (Aborted) return;
                }
            }
            catch (Exception e)
            {
                string msg = L.Instance.__("MOBILE_ERROR_COPYING_FILE") + " " + source.FullName;
                MCLogger.Log(msg, LogVerbosity.Critical);
                MCLogger.Log(e, true);
                // An error here is wrapped with the source folder's name. Parent calls wrap it
                // again in their subfolder catch, so the inner-exception chain grows by one level
                // per directory depth.
                throw new Exception(msg, e);
            }

            // Copy each subdirectory using recursion.
            try
            {
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    // Exclusion is an exact, case-insensitive name match at this level only.
                    // Recursive calls pass an empty string, so every folder below a kept top-level
                    // folder is copied.
                    if (!excludeList.Any(s => s.Equals(diSourceSubDir.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        // CreateSubdirectory returns the existing folder when it is already there,
                        // so copying into a target that already holds that subfolder still works.
                        DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                        CopyAll(diSourceSubDir, nextTargetSubDir, string.Empty);
                    }
                    else
                    {
                        MCLogger.Log("Excluded directory: " + diSourceSubDir.FullName, LogVerbosity.Debug);
                    }
                }
            }
            catch (Exception e)
            {
                string msg = L.Instance.__("MOBILE_ERROR_COPYING_SUBDIRS") + " " + source.FullName;
                MCLogger.Log(msg, LogVerbosity.Critical);
                MCLogger.Log(e, true);
                throw new Exception(msg, e);
            }
        }
    }
}
