/*
 * Removes the user's local shared-files directory and puts metcal.ini back from a metcal.mcm copy
 * kept in the program-data folder. Execute checks that both files exist before touching anything.
 * It then deletes the shared directory and swaps the INI for its copy, filling progress in two
 * halves and checking Aborted after each half. Every exit from Execute, success or failure, goes
 * through the finally block, which calls AbortProcess when aborted and forces progress to 100.
 * RollBack has nothing to undo.
 */
using System;
using System.IO;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;

namespace Zaltevik.Mobile.Steps
{
    /// <summary>
    ///     Deletes the local Shared directory and restores the metcal.ini file from its backup.
    /// </summary>
    internal class DeleteSharedFilesForCheckIn : Step
    {
        /// <summary>
        /// Path of the live INI file; set by Execute and used only there.
        /// </summary>
        private string _metcalIniFile;
        /// <summary>
        /// Path of the metcal.mcm copy that replaces the live INI; it is deleted once it has been
        /// copied back.
        /// </summary>
        private string _metcalIniFileBackup;

        public DeleteSharedFilesForCheckIn()
            : base(L.Instance.__("MOBILE_STEP_DELETE_SHARED_FILES"))
        {
        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            // Two stages at 50 percent each: deleting the shared directory, then restoring the
            // INI.
            var totalSteps = 2;

            var progressPerStep = 100.0 / totalSteps;

            var progress = 0.0;

            try
            {
                MCLogger.Log($"{this.Name} - Execute()");

                this.CanAbort = false;
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_DELETING_SHARED_FILES"));

                var programData = MetcalPath.ProgramDataSelmetra;
                this._metcalIniFile = MetcalPath.MetcalIni;
                // Both files must exist before anything is deleted, so a missing file fails the
                // step with nothing changed; this early return still runs the finally block.
                if (!File.Exists(this._metcalIniFile))
                {
                    MCLogger.Log($"{this.Name} Execute() failed due to unexpected error:");
                    var error = $@"{L.Instance.__("MOBILE_ERROR_METCAL_INI_FILE_NOT_FOUND")}{Environment.NewLine}{this._metcalIniFile}";
                    MCLogger.Log(error);
                    return new ActionResultToken(false, error);
                }

                this._metcalIniFileBackup = Path.Combine(programData, "metcal.mcm");
                if (!File.Exists(this._metcalIniFileBackup))
                {
                    MCLogger.Log($"{this.Name} Execute() failed due to unexpected error:");
                    var error = $@"{L.Instance.__("MOBILE_ERROR_METCAL_INI_FILE_NOT_FOUND")}{Environment.NewLine}{this._metcalIniFileBackup}";
                    MCLogger.Log(error);
                    return new ActionResultToken(false, error);
                }

                MCLogger.Log($@"INI file: {this._metcalIniFile}", LogVerbosity.Verbose);

                var userDirectorySharedFiles = MetcalConfigurationManager.Instance.SharedDirectory;

                // A failure here, such as the directory not existing, is logged and swallowed, so
                // the INI restore still runs.
                try
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(userDirectorySharedFiles);

                    // Passing true also removes all files and subdirectories, not only an empty
                    // directory.
                    directoryInfo.Delete(true);
                }
                catch (Exception ex)
                {
                    MCLogger.Log($"{L.Instance.__("MOBILE_ERROR_DELETE_LOCAL_SHARED_FILES")}{Environment.NewLine}{userDirectorySharedFiles}", LogVerbosity.Error);
                    MCLogger.Log(ex, true);
                }

                // Completed this step
                progress += progressPerStep;
                this.UpdateStepPercent(progress);

                // The thrown abort is caught by the outer catch, which returns a failed token
                // carrying the localized abort text.
                if (this.Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }

                try
                {
                    // Order matters: File.Copy without an overwrite flag throws if the destination
                    // exists, so the live INI is deleted first, and the copy is removed only after
                    // it has been copied back.
                    MCLogger.Log($"Deleting {this._metcalIniFile} file...", LogVerbosity.Verbose);
                    File.Delete(this._metcalIniFile);

                    MCLogger.Log($"Restoring {this._metcalIniFile} from {this._metcalIniFileBackup}...", LogVerbosity.Verbose);
                    File.Copy(this._metcalIniFileBackup, this._metcalIniFile);

                    MCLogger.Log($"Deleting {this._metcalIniFileBackup} file...", LogVerbosity.Verbose);
                    File.Delete(this._metcalIniFileBackup);
                }
                catch (Exception ex)
                {
                    var message = L.Instance.__("MOBILE_ERROR_RESTORE_METCAL_INI_FILE");

                    MCLogger.Log(message, LogVerbosity.Error);
                    MCLogger.Log(ex, true);

                    // A restore failure fails the whole step, unlike a failed directory delete
                    // above.
                    return new ActionResultToken(false, message + Environment.NewLine + "Exception: " + ex.Message);
                }

                // Completed this step
                progress += progressPerStep;
                this.UpdateStepPercent(progress);

                if (this.Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log($"{this.Name} Execute() failed due to unexpected error:");
                MCLogger.Log(ex, true);

                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                // Runs on every path, including the early returns, so status always ends at 100
                // percent and step complete.
                if (Aborted)
                {
                    AbortProcess();
                }

                // Completed this step (regardless of error!)
                this.UpdateStepPercent(100);
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            if (!Aborted)
            {
                return new ActionResultToken();
            }

            return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_OUT_ABORTED"));
        }

        /// <summary>
        /// Nothing done by Execute is reversed: the deleted directory and the replaced INI stay as
        /// they are, and only status and progress change.
        /// </summary>
        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                MCLogger.Log($"{this.Name} - RollBack()");

                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                this.UpdateStepPercent(100);

                MCLogger.Log($"No actions to roll back!...");
            }
            catch (Exception ex)
            {
                MCLogger.Log($"{this.Name} RollBack() failed due to unexpected error:");
                MCLogger.Log(ex, true);

                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                // Progress ends at 0 after rollback, replacing the 100 set above.
                this.UpdateStepPercent(0);
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken();
        }
    }
}
