/*
 * Checks whether this workstation can check out, in six ordered checks against IMobileStorage:
 * clock skew, equal service versions, that the workstation is not already checked out, the license
 * use count, the SQL Server edition with a database size limit for Express, and that the shared
 * folder exists. Along the way it stores the last check-out date in MobileSettings. It also reads
 * LocalServiceUri, MaxTimeDifferenceSeconds, the size thresholds and MetcalSharedFolder from
 * there, so those must be set before Execute runs. A failing check logs a localized message and
 * returns a failed ActionResultToken. An abort request throws into the shared catch. The finally
 * block runs after every outcome, and RollBack only reports progress.
 */
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;
using System;
using System.IO;

namespace Zaltevik.Mobile.Steps
{
    class VerifyEnvironmentForCheckOut : Step
    {
        public VerifyEnvironmentForCheckOut() : base(L.Instance.__("MOBILE_STEP_VERIFY_ENVIRONMENT"))
        {
        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            // There are six increments of 100/6 ≈ 16.67, one after each passing check. Together
            // they reach 100.
            int stepCount = 6;
            double percentComplete;
            double percentSoFar = 0.0;
            try
            {
                MCLogger.Log(Name + " - Execute()");

                percentComplete = (100.0 / stepCount);
                
                // Check if service datetime and workstation datetime inline
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_CLOCKS"));
                // Here the service is selected with a null URI, not a stored remote URI.
                // DateTime.MinValue means the time could not be read.
                DateTime serviceDateTimeUTC = db.GetServiceDateTimeUtc(null);
                MCLogger.Log(String.Format("Server UTC: {0} Local UTC: {1}", serviceDateTimeUTC, DateTime.UtcNow), LogVerbosity.Debug);
                if (serviceDateTimeUTC.Equals(DateTime.MinValue))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CANT_GET_SERVER_DATE_TIME") + " " + L.Instance.__("MOBILE_MSG_VERIFY_REMOTE_SERVICE");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }

                // The absolute difference is compared with MaxTimeDifferenceSeconds, which the
                // setter keeps within 1–60. For example, a 75-second skew always fails.
                TimeSpan diff = DateTime.UtcNow.Subtract(serviceDateTimeUTC);
                double diffSeconds = Math.Abs(diff.TotalSeconds);
                MCLogger.Log(String.Format("Time difference between the server and local machine is {0} seconds", diffSeconds), LogVerbosity.Debug);
                if (diffSeconds > MobileSettings.MaxTimeDifferenceSeconds)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CLOCKS_NOT_IN_SYNC");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                MCLogger.Log("Time difference is acceptable.", LogVerbosity.Debug);

                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Check Service Versions
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_SERVICE_VERSIONS"));
                MCLogger.Log("Checking remote MET/CONNECT Service version...", LogVerbosity.Debug);
                // Compares the version from the null-URI service with the version from
                // LocalServiceUri. A 0 from either is treated as a failed query. Otherwise the two
                // numbers must be equal.
                int remoteServiceVersion = db.GetServiceVersion(null);

                MCLogger.Log("Checking local MET/CONNECT Service version...", LogVerbosity.Debug);
                int localServiceVersion = db.GetServiceVersion(MobileSettings.LocalServiceUri);

                MCLogger.Log(String.Format("Remote: {0} Local: {1}", remoteServiceVersion, localServiceVersion), LogVerbosity.Debug);
                if (remoteServiceVersion == 0 || localServiceVersion == 0)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_SERVICE_VERSION_FAILURE") + " " + L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_REMOTE_SERVICE");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                if (remoteServiceVersion != localServiceVersion)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_SERVICE_VERSION_MISMATCH");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                //Check if already checked out
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_MOBILE_STATE"));
                MCLogger.Log("Checking if this workstation is already checked out...");
                // True means this machine already has a check-out recorded, so a second check-out
                // is refused.
                if (db.GetWorkstationCheckOutState(null, Environment.MachineName))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_ALREADY_CHECKED_OUT");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }

                DateTime lastCheckOutDate = db.GetWorkstationCheckOutDateUTC(null, Environment.MachineName);
                MCLogger.Log(String.Format("Last Check Out date: {0}", lastCheckOutDate), LogVerbosity.Debug);
                // Stored through the clamping setter: a date before 1900 becomes 1900-01-01, and a
                // future date becomes the current UTC time.
                MobileSettings.LastCheckOutDateUtc = lastCheckOutDate;                

                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Check if other apps are sharing this license uid
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_LICENSE_USE_COUNT"));
                MCLogger.Log("Checking if other apps are sharing this license...");
                // A count of 0 or 1 passes. Any count above 1 fails with a request to close the
                // other applications.
                if (db.GetWorkstationLicenseUseCount(Environment.MachineName) > 1)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CLOSE_OTHER_APPS");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                //Check SQL Edition
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_SQL_EDITION"));
                MCLogger.Log("Checking local SQL Server edition...", LogVerbosity.Debug);
                // A null, empty or whitespace-only result is treated as the version being unknown,
                // and the check fails.
                String version = db.GetSqlServerVersionAndEdition(MobileSettings.LocalServiceUri);
                MCLogger.Log("SQL Version: " + version, LogVerbosity.Debug);
                if (String.IsNullOrWhiteSpace(version))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_SQL_VERSION_UNKNOWN") + " " + L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE") + "  " + L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SQL_SERVER_RUNNING");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }

                // ToUpper makes the match case-insensitive. Only editions whose text contains
                // "EXPRESS" get the database size check. All other editions skip straight to the
                // progress update.
                if (version.ToUpper().Contains("EXPRESS"))
                {
                    MCLogger.Log("SQL Server Express edition detected - Querying remote database size...", LogVerbosity.Debug);
                    // The size is read through the null-URI service. A result of 0 is treated as a
                    // failed query, not as an empty database.
                    int dbSizeMB = db.GetDatabaseSizeMB(null);
                    if (dbSizeMB == 0)
                    {
                        string msg = L.Instance.__("MOBILE_ERROR_CANT_GET_DB_SIZE") + " " + L.Instance.__("MOBILE_MSG_VERIFY_REMOTE_SERVICE");
                        MCLogger.Log(msg, LogVerbosity.Error);
                        return new ActionResultToken(false, msg);
                    }
                    // Converts MB to GB by dividing by 1024. For example, 9984 MB is 9.75 GB:
                    // above the 9.5 warning level but under the 10 GB limit, so only a warning is
                    // shown. 10240 MB is exactly 10.0 GB and fails, because the test uses >=. 9728
                    // MB is exactly 9.5 GB and shows no warning, because that test uses >.
                    double dbSizeGB = Convert.ToDouble(dbSizeMB) / 1024;
                    MCLogger.Log(String.Format("Remote database size: {0} MB  ({1} GB)", dbSizeMB, dbSizeGB), LogVerbosity.Debug);
                    if (dbSizeGB >= MobileSettings.MaxExpressFileSizeGB )
                    {
                        string msg = String.Format("{0}{1}{2} {3:F1} GB", L.Instance.__("MOBILE_MSG_DATABASE_TOO_LARGE"), Environment.NewLine, L.Instance.__("MOBILE_MSG_DATABASE_SIZE"), dbSizeGB);
                        MCLogger.Log(msg, LogVerbosity.Error);
                        return new ActionResultToken(false, msg);
                    }
                    else if (dbSizeGB > MobileSettings.MaxWarningDatabaseSizeGB)
                    {
                        // Shows a warning dialog and does not return. The check continues and this
                        // check counts as passed.
                        MCMessageBox.ShowDialog(String.Format("{0}{1}{2} {3:F1} GB", L.Instance.__("MOBILE_MSG_LARGE_DATABASE"), Environment.NewLine, L.Instance.__("MOBILE_MSG_DATABASE_SIZE"), dbSizeGB), MBImage.Warning, null);
                    }
                }
                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Check for metcal shared directory presence
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_SHARED_DIRECTORY"));
                MCLogger.Log("Checking MET/CAL shared directory...", LogVerbosity.Debug);
                MCLogger.Log("Directory: " + MobileSettings.MetcalSharedFolder, LogVerbosity.Debug);
                // Directory.Exists returns false for a null or empty path, or one the process
                // cannot reach. Each of these cases fails the check.
                if (!Directory.Exists(MobileSettings.MetcalSharedFolder))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_METCAL_SHARED_DIR_NOT_FOUND");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }

                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));                
            }
            catch (Exception ex)
            {
                // Catches any unexpected exception and the abort exceptions thrown above. It logs
                // them and returns ex.Message as the failure text.
                MCLogger.Log(Name + " Execute() failed due to unexpected error:");
                MCLogger.Log(ex, true);
                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                // Runs after every early return too, so progress always ends at 100 with the
                // "complete" status, even when a check failed.
                if (Aborted) AbortProcess();
                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            // Reached only if no check returned early and no exception was thrown. The abort
            // message is returned only if the flag was set after the last Aborted test.
            if (!Aborted)
                return new ActionResultToken(true, null);
            else
                return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_OUT_ABORTED"));
        }

        /// <summary>
        /// Does not undo anything, including the LastCheckOutDateUtc written by Execute. It only
        /// logs and reports success.
        /// </summary>
        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                MCLogger.Log(Name + " - RollBack()");
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));

                UpdateStepPercent(100);
                MCLogger.Log("No actions to roll back!...");
                return new ActionResultToken(true, null);
            }
            catch (Exception ex)
            {
                MCLogger.Log(Name + " RollBack() failed due to unexpected error:");
                MCLogger.Log(ex, true);
                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                // Runs after the return value is chosen, so progress drops back to 0 right after
                // the 100 set in the try block.
                UpdateStepPercent(0);                
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }
        }
    }
}
