using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using Selmetra.Calibration.Encryption.FIPS;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;

namespace Zaltevik.Mobile.Steps
{
    /// <summary>
    /// Connects to the Server Web API service and downloads all records that have been updated since
    /// the previous check out.
    /// 
    /// This is a batching update method. It first requests the configured batch size of records, and if
    /// the same set of records is received again it increases the batch size by that amount and queries again.
    /// This handles the case where more records than the batch size share the same updated date, which would
    /// otherwise never advance the query date past them.
    /// 
    /// Note that this stage is a 3-way relationship:
    /// 
    /// * Server Web API service
    /// * Mobile system
    /// * Local mobile SQL Server database service (remote database in offline mode)
    /// 
    /// A failure even at any one of these points will cause a complete rollback of the check out.
    /// </summary>
    internal class DownloadUpdatedRecordsForCheckOut : Step
    {
        private const int MaxRetries = 3;

        public DownloadUpdatedRecordsForCheckOut()
            : base(L.Instance.__("MOBILE_STEP_DOWNLOAD_DATA_FROM_SERVER"))
        {
        }

        /// <summary>
        ///     The table name on the left should be non-abstract class stored
        ///     as a table in the db.
        ///     non-tracking tables should not be added to the shared calibration
        ///     (example Users - LegacyPassword column).
        ///     table column on the right should be corresponding property
        ///     column in the base abstract
        ///     class used to fetch O types
        ///     eg Can't use UCIData because abstract class doesn't have LastUpdateDate,
        ///     so use Users tables.
        /// </summary>
        private readonly List<Tuple<string, string>> _checkOutEntities = new List<Tuple<string, string>>
        {
            Tuple.Create("Workstations", "Workstations"),
            Tuple.Create("PackageHistory", "PackageHistory"),
            Tuple.Create("Units", "Units"),
            Tuple.Create("Users", "Users"),
            Tuple.Create("SecurityGroups", "Users"),
            Tuple.Create("UCIData", "Users"),
            Tuple.Create("SecurityGroupMembers", "Users"),
            Tuple.Create("SecurityGroupFieldLinks", "Users"),
            Tuple.Create("Assets", "Assets"),
            Tuple.Create("AssetServices", "Assets"),
            Tuple.Create("Procedures", "Procedures"),
            Tuple.Create("CallSheets", "Assets"),
            Tuple.Create("CallSheetStandardLink", "Assets"),
            Tuple.Create("Labor", "Users"),
            Tuple.Create("CallSheetEx", "CallSheets"),
            Tuple.Create("CallSheetResults", "CallSheets"),
            Tuple.Create("CallSheetResultEx", "CallSheets"),
            Tuple.Create("CallSheetResultStandardLink", "CallSheets")

        };

        /// <summary>
        ///     Records that are no longer in the shared calibration database
        /// are removed when check out occurs.
        ///     These are tables that are fundamental to the mobile check out process and
        /// therefore need to be reset
        ///     and completely redownloaded.
        /// </summary>
        private readonly List<string> _resetTables = new List<string>
        {
            "PointUncertainties~T",
            "PointTolerances~T",
            "PointStatistics~T",
            "PointReadings~T",
            "PointExStrings~T",
            "PointExLogicals~T",
            "PointExNumerics~T",
            "Points~D",
            "CallSheetResultStandardLink~T",
            "CallSheetResultEx~T",
            "CallSheetResults~D",
            "CallSheetStandardLink~D",
            "Labor~D",
            "CallSheetEx~T",
            "CallSheetPartsLink~D",
            "CallSheets~D",
            "TypeProcedureDefaults~D",
            "ProcedureEx~T",
            "Procedures~D",
            "AssetServices~T",
            "AssetEx~T",
            "ToolAssignmentEx~T",
            "ToolAssignments~D",
            "Assets~D",
            "SecurityGroupFieldLinks~T",
            "SecurityGroupMembers~T",
            "UserPreferences~T",
            "ContextElementLink~T",
            "ContextElements~D",
            "ConfigTableColumns~T",
            "AvailableConfigTableColumns~D",
            "UCIData~D",
            "SecurityGroups~D",
            "FacilityUserLink~T",
            "FacilityContactLink~T",
            "Contacts~D",
            "Users~D",
            "ManualTemplateRows~D",
            "Units~D",
            "PackageHistory~T",
            "Workstations~T"
        };

        /// <summary>
        /// Order is fixed: the server serial check and any reset come first, then every entity in
        /// list order, then export settings and PDF support files. Any failure returns a failed
        /// token rather than throwing, except aborts and a cancelled reset prompt.
        /// </summary>
        protected override ActionResultToken Execute(IMobileStorage db)
        {
            /*
             * Need one step per calibration entity that needs to be queried.
             * 
             * Additionally, there is an additional step for:
             *      - Querying the server for the serial number and comparing it with the serial number stored in the last check out
             *      - Deleting all existing records from the local database if a previous check out occurred with a different server (if applicable)
             *      - Copying the export settings from the shared calibration database
             *      - Copying PDF support files
             */
            var totalSteps = this._checkOutEntities.Count + 2;

            MCLogger.Log($"{this.Name} - Execute()");

            this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_SERVER_SERIAL_NUMBER"));
            MCLogger.Log("Checking if this workstation previously checked out against the current server...");

            if (!db.ComparePreviousCheckOutServerSerialNumber(MobileSettings.LocalServiceUri))
            {
                var message = L.Instance.__("MOBILE_ERROR_PREV_CHECK_OUT_DIFF_SERVER_MESSAGE");

                MCLogger.Log(message, LogVerbosity.Error);

                if (MCMessageBox.ShowDialog(message, "MOBILE_DIALOG_TITLE", MBImage.Question, MBButton.YesNo, MBButton.No, MBButtonOption.NoSystemSound, null) == MBButton.No)
                {
                    MCLogger.Log("User opted to cancel the Check Out process", LogVerbosity.Error);
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }

                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_RESET_MOBILE_DATABASE"));
                MCLogger.Log("Resetting the mobile database for checking out from a new server...");

                if (!db.ResetMobileDatabaseForCheckOut(MobileSettings.LocalServiceUri, this._resetTables))
                {
                    message = L.Instance.__("MOBILE_ERROR_FAILED_MOBILE_DATABASE_RESET_MESSAGE");
                    MCLogger.Log(message, LogVerbosity.Error);
                    return new ActionResultToken(false, message);
                }
                MCLogger.Log("Resetting last Check Out date to force full server Check Out...", LogVerbosity.Verbose);
                // MinValue makes the first query date for every entity fall before all server
                // records, so the whole store is downloaded again.
                MobileSettings.LastCheckOutDateUtc = DateTime.MinValue; // Force a complete sync of all data.
            }

            this.UpdateStepPercent(1.0 / totalSteps * 100);

            var watch = new Stopwatch();
            watch.Start();

            var lastCheckoutDateUtc = MobileSettings.LastCheckOutDateUtc;

            try
            {
                MCLogger.Log($"Downloading records from server to local workstation...");

                var jsonRecords = string.Empty;

                // Set before any download and kept in MobileSettings; UpdateLocalSystemForCheckOut
                // later derives the server record date and package history date from it. Going
                // back MaxTimeDifferenceSeconds allows for clock skew between workstation and
                // server.
                MobileSettings.CurrentCheckOutDateUtc = DateTime.UtcNow.AddSeconds(-MobileSettings.MaxTimeDifferenceSeconds);

                var step = 0;
                var retries = 1; // THis is the retrycount.
                while (step < this._checkOutEntities.Count)
                {
                    var entity = this._checkOutEntities[step];

                    // The query window starts an hour before the last check-out, so records near
                    // that boundary are fetched again rather than missed.
                    var queryDate = lastCheckoutDateUtc.AddMinutes(-60); // Various changes derived off a date that doesn't update can cause synch problems.
                    // GetUpdatedRecords sets until through out. Leaving it at MinValue ends the
                    // batch loop for this entity, so it must be reset whenever a pass should stop.
                    var until = DateTime.MinValue;
                    var queries = 0;
                    var lastHash = string.Empty;
                    var batchSize = MobileSettings.BatchSize;

                    do
                    {
                        if (Aborted)
                        {
                            throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                        }

                        this.UpdateStatusMessage($"{L.Instance.__("MOBILE_STATUS_QUERY_RECORDS")} {entity.Item1}... ({++queries})");

                        MCLogger.Log($"Querying records for: {entity.Item1} (batch size: {batchSize} start date: {queryDate.ToString("yyyy-MM-dd HH:mm:ss.fff")})", LogVerbosity.Warning);

                        try
                        {
                            jsonRecords = db.GetUpdatedRecords(entity.Item1, queryDate, batchSize, out until);

                            MCLogger.Log($"Received json length: {jsonRecords.Length} bytes", LogVerbosity.Verbose);

                            if (Aborted)
                            {
                                throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                            }

                            // A body of two characters or fewer is treated as holding no records,
                            // for example an empty JSON array, and nothing is hashed or posted.
                            if (jsonRecords.Length > 2)
                            {
                                var hash = Encryption.ComputeHash(Encoding.UTF8.GetBytes(jsonRecords));

                                MCLogger.Log($"Records hash: {hash} Json: {jsonRecords.Substring(0, Math.Min(50, jsonRecords.Length))}...", LogVerbosity.Verbose);

                                // The same hash means the batch did not move past records that
                                // share one update date. The query is repeated from the same until
                                // with a larger batch, for example 500, then 1000, then 1500 when
                                // BatchSize is 500.
                                if (lastHash == hash)
                                {
                                    batchSize += MobileSettings.BatchSize;

                                    queries--; // The query didn't work right, so we'll retry without the query count increasing.

                                    MCLogger.Log($"Same records received - increasing batch size to {batchSize} and re-querying {entity.Item1}...", LogVerbosity.Verbose);
                                }
                                else
                                {
                                    lastHash = hash;

                                    this.UpdateStatusMessage($"{L.Instance.__("MOBILE_STATUS_WRITE_RECORDS")} {entity.Item1}... ({queries})");

                                    db.PostUpdatedRecords(MobileSettings.LocalServiceUri, entity.Item1, jsonRecords);
                                }
                            }

                            // until comes from the latest query and becomes the start of the next
                            // batch. If the server returns MinValue here, the do-while loop ends.
                            queryDate = until;
                        }
                        catch (Exception ex)
                        {
                            if (Aborted)
                            {
                                throw;
                            }

                            MCLogger.Log($"{this.Name} Execute() error transferring data from server:", LogVerbosity.Error);
                            MCLogger.Log(ex, true);

                            // Retry loop
                            if (++retries > MaxRetries)
                            {
                                var response = MCMessageBox.ShowDialog("MOBILE_RETRY_CHECK_OUT_MESSAGE", "MOBILE_DIALOG_TITLE",
                                    MBImage.Question, MBButton.RetryCancel, MBButton.Cancel, MBButton.None, MBButtonOption.SpecialPurposeButton1, MBButtonOption.NoSystemSound);
                                if (response == MBButton.Cancel)
                                {
                                    MCLogger.Log($"Maximum number of retries exceeded - user opted to not retry using original Check Out time", LogVerbosity.Warning);
                                    throw ex;
                                }
                                MCLogger.Log($"Maximum number of retries exceeded - user opted to retry using original Check Out time...", LogVerbosity.Warning);
                                // Retry after the prompt restarts from the first entity's parent.
                                // lastCheckoutDateUtc is pushed back so the next queryDate, after
                                // the 60 minute rewind, becomes 1900-01-01 00:00 and forces a full
                                // download.
                                entity = this._checkOutEntities.First();
                                retries = 1;
                                lastCheckoutDateUtc = new DateTime(1900, 1, 1).AddMinutes(60);
                            }

                            // The restart goes to the parent named in Item2, so the entity's
                            // dependent rows are fetched again. For example, a failure on
                            // CallSheetResults restarts at CallSheets. The lookup throws if Item2
                            // names no Item1 in the list.
                            var restartEntity = this._checkOutEntities.First(e => e.Item1 == entity.Item2);
                            // Set to the index minus one because step++ at the bottom of the outer
                            // loop brings it back to the restart entity.
                            step = this._checkOutEntities.IndexOf(restartEntity) - 1;
                            MCLogger.Log($"Retrying data transfer starting from {restartEntity.Item1}...", LogVerbosity.Warning);
                            until = DateTime.MinValue;
                            
                        }
                    } while (until != DateTime.MinValue);

                    // step + 2 counts the serial-check slot and the entity just finished. For
                    // entity index 0 out of 20 slots this gives 10%.
                    var progress = (double) (step + 2) / totalSteps * 100;

                    this.UpdateStepPercent(progress);
                    // retries is reset to 1 after a Retry and a Cancel throws, so this break does
                    // not occur after the retry prompt.
                    if (retries > MaxRetries)
                    {
                        break;
                    }
                    step++;

                }

                if (Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }

                // Copy export settings backup to local PC so that users can use these if needed.
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_COPY_EXPORT_SETTINGS"));

                string revisionFolder, backupFolder;
                if (!db.CopyExportSettings(MobileSettings.LocalServiceUri, out revisionFolder, out backupFolder))
                {
                    var message = L.Instance.__("MOBILE_ERROR_FAILED_COPYING_EXPORT_SETTINGS");

                    MCLogger.Log(message, LogVerbosity.Error);
                    return new ActionResultToken(false, message);
                }

                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_DOWNLOAD_PDF_SUPPORT_FILES"));

                if (!db.DownloadPDFSupportFiles(revisionFolder, backupFolder))
                {
                    var message = L.Instance.__("MOBILE_ERROR_FAILED_DOWNLOADING_PDF_SUPPORT_FILES");

                    MCLogger.Log(message, LogVerbosity.Error);
                    return new ActionResultToken(false, message);
                }

                this.UpdateStepPercent(100);

                if (Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
            }
            catch (Exception ex)
            {
                var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_DOWNLOAD_RECORDS")} {L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_REMOTE_SERVICE")}";

                MCLogger.Log(errorMessage, LogVerbosity.Error);

                MCLogger.Log($"{this.Name} Execute() failed due to unexpected error:");
                MCLogger.Log(ex, true);

                return new ActionResultToken(false, errorMessage + Environment.NewLine + "Exception: " + ex.Message);
            }
            finally
            {
                if (Aborted)
                {
                    AbortProcess();
                }
                watch.Stop();
                MCLogger.Log($"{this.Name}: {watch.ElapsedMilliseconds}ms", LogVerbosity.Verbose);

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
        /// The downloaded records are not undone here. A later reset or download overwrites them.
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
                this.UpdateStepPercent(0);
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken();
        }
    }
}
