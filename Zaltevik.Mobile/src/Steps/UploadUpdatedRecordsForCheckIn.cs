using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Encryption.FIPS;
using Metcal.Storage;
using Zaltevik.Mobile.Helpers;
using Metcal.i18n;

namespace Zaltevik.Mobile.Steps
{
    class UploadUpdatedRecordsForCheckIn : Step
    {
        /// <summary>
        /// These entities are uploaded in this order, one at a time. Each entity counts as an equal
        /// share of the progress bar.
        /// </summary>
        private List<string> _checkInEntities = new List<string>()
        {
            "Assets", "AssetServices", "Procedures", "Units",
            "CallSheets", "CallSheetEx", "CallSheetStandardLink", "CallSheetResults", "CallSheetResultEx", "CallSheetResultStandardLink",
            "Labor", "Points", "PointExLogicals", "PointExNumerics", "PointExStrings", "PointReadings", "PointStatistics", "PointTolerances", "PointUncertainties", "PackageHistory"
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public UploadUpdatedRecordsForCheckIn() : base(L.Instance.__("MOBILE_STEP_UPLOAD_DATA_TO_SERVER")) { }

        /// <summary>
        /// Uploads the recently modified data to the server.
        /// </summary>
        /// <param name="db">The database methods on the server.</param>
        /// <returns>Returns an ActionResultToken object.</returns>
        protected override ActionResultToken Execute(IMobileStorage db)
        {
            int itemsToComplete = _checkInEntities.Count;
            // For example, 20 entities make each finished entity worth 5%.
            double itemPercent = 100.0 / itemsToComplete;

            double percent = 0.0;
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            try
            {
                MCLogger.Log(Name + " - Execute()");

                // Get received records from local workstation
                MCLogger.Log("Uploading records to server from local workstation...");
                string json = string.Empty;

                // Set the current check-in date to latest date
                MobileSettings.CurrentCheckInDateUtc = DateTime.UtcNow;

                try
                {
                    foreach (string entity in _checkInEntities)
                    {
                        DateTime lastUpdatedLocal = DateTime.MinValue;

                        // Set starting date (minus configured max time diff seconds) to start loading above max X records where the date is later than lastUpdatedDate
                        DateTime lastUpdatedDate = MobileSettings.LastCheckOutDateUtc.AddSeconds(-MobileSettings.MaxTimeDifferenceSeconds);

                        int batchNum = 0;
                        // The hash of the previous batch detects when the same page comes back
                        // twice.
                        string md5OfLastJson = string.Empty;
                        int batchSize = MobileSettings.BatchSize;

                        do
                        {
                            if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                            string msg = $"{L.Instance.__("MOBILE_STATUS_QUERY_RECORDS")} {entity}... ({++batchNum})";
                            UpdateStatusMessage(msg);

                            MCLogger.Log($"Querying records for: {entity} (batch size: {batchSize} start date: {lastUpdatedDate.ToString("yyyy-MM-dd HH:mm:ss.fff")})", LogVerbosity.Debug);
                            // The method returns one batch as JSON and, through the out parameter,
                            // the date to continue from. A MinValue date means there are no more
                            // batches.
                            json = db.GetUpdatedRecords(entity, lastUpdatedDate, batchSize, out lastUpdatedLocal);

                            MCLogger.Log($"Received json length: {json.Length} bytes", LogVerbosity.Debug);

                            if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                            // Write updated record set to server!
                            if (json.Length > 2) // > 2 to make sure there are actually some records to post (contains a real '[' within it)
                            {
                                string md5OfCurrentJson = Encryption.ComputeHash(System.Text.Encoding.UTF8.GetBytes(json));
                                MCLogger.Log("Records hash: " + md5OfCurrentJson + " Json: " + json.Substring(0, Math.Min(50, json.Length)) + "...", LogVerbosity.Debug);

                                // Check that the same records weren't received as last batch; if so, increase batch size and reset counter - should only happen if batch size is too small for similar timestamps!
                                if (md5OfLastJson == md5OfCurrentJson)
                                {
                                    // Adjust batch size and loop again
                                    batchSize += MobileSettings.BatchSize; // Default to configured BatchSize setting
                                    // The batch number is kept unchanged, so a repeated query does
                                    // not show up as a new batch in the status.
                                    --batchNum;
                                    MCLogger.Log($"Same records received - increasing batch size to {batchSize} and re-querying {entity}...", LogVerbosity.Debug);
                                }
                                else
                                {
                                    md5OfLastJson = md5OfCurrentJson;
                                    msg = $"{L.Instance.__("MOBILE_STATUS_WRITE_RECORDS")} {entity}... ({batchNum})";
                                    UpdateStatusMessage(msg);
                                    // The batch is posted only when its hash differs from the last
                                    // one posted for this entity.
                                    db.PostUpdatedRecords(MobileSettings.RemoteServiceUri, entity, json);
                                } 
                            }

                            // The cursor moves to the date the last query returned. The loop ends
                            // once that date is MinValue.
                            lastUpdatedDate = lastUpdatedLocal;
                        }
                        while (lastUpdatedLocal != DateTime.MinValue);

                        percent += itemPercent;
                        UpdateStepPercent(percent);
                    }

                    if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
                catch (Exception e)
                {
                    string finalMsg = $"{L.Instance.__("MOBILE_ERROR_CANT_UPLOAD_RECORDS")} {L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_REMOTE_SERVICE")}";
                    MCLogger.Log(finalMsg, LogVerbosity.Critical);
                    MCLogger.Log(Name + " Execute() failed due to unexpected error:");
                    MCLogger.Log(e, true);
                    return new ActionResultToken(false, finalMsg + Environment.NewLine + "Exception: " + e.Message);
                }
            }
            catch (Exception x)
            {
                MCLogger.Log(Name + " Execute() failed due to unexpected error:");
                MCLogger.Log(x, true);
                return new ActionResultToken(false, x.Message);
            }
            finally
            {
                // This always runs: it handles an abort, logs the elapsed time and leaves the step
                // at 100%.
                if (Aborted) 
                    AbortProcess();
                stopWatch.Stop();
                MCLogger.Log($"{Name}: {stopWatch.ElapsedMilliseconds}ms", LogVerbosity.Debug); // Log the total time of this step!

                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            if (!Aborted)
                return new ActionResultToken(true);
            else
                return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_IN_ABORTED"));
        }

        /// <summary>
        /// Rolls back completed actions if errors occur during Execute method.
        /// </summary>
        ///<param name="db">The database methods on the server.</param>
        /// <returns>Returns an ActionResultToken object.</returns>
        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                MCLogger.Log(Name + " - RollBack()");

                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                UpdateStepPercent(100.0);

                // No actions to roll back - just check-in & overwrite anything currently on the server with local updates!

                MCLogger.Log("No actions to roll back!...");
            }
            catch (Exception x)
            {
                MCLogger.Log(Name + " RollBack() failed due to unexpected error:");
                MCLogger.Log(x, true);
                return new ActionResultToken(false, x.Message);
            }
            finally
            {
                UpdateStepPercent(0.0);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken(true);
        }
    }
}
