/*
 * Checks whether this workstation can check in, in six ordered checks against IMobileStorage.
 * First it loads the package history for this machine name into MobileSettings. The later checks
 * read those settings: the server serial-number match, the license use count, clock skew, equal
 * service versions and the license reservation. A failing check logs a localized message and
 * returns a failed ActionResultToken. An abort request is raised as an exception, so it reaches
 * the same catch. The finally block runs after every outcome. RollBack only reports progress.
 */
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;
using System;

namespace Zaltevik.Mobile.Steps
{
    class VerifyEnvironmentForCheckIn : Step
    {
        public VerifyEnvironmentForCheckIn() : base(L.Instance.__("MOBILE_STEP_VERIFY_ENVIRONMENT"))
        {
        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            // There are six progress increments of 100/6 ≈ 16.67 each. After the sixth one,
            // percentSoFar reaches 100.
            int stepCount = 6;
            double percentComplete;
            double percentSoFar = 0.0;

            percentComplete = (100.0 / stepCount);
            try
            {
                MCLogger.Log(Name + " - Execute()");

                // Get last checked out package information
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_GET_CHECK_IN_INFO"));
                // The tuple items are the license UID, the remote service URI, the last check-out
                // date and the package history UID, looked up by this machine's name. Every later
                // check depends on these values, so this must run first.
                Tuple<Guid, string, DateTime, Guid> attempedPackageInfo = db.GetPackageHistoryInfo(Environment.MachineName);
                MobileSettings.LicenseUid = attempedPackageInfo.Item1;
                MobileSettings.RemoteServiceUri = attempedPackageInfo.Item2;
                // The setter clamps the date, so a value earlier than 1900 is stored as
                // 1900-01-01.
                MobileSettings.LastCheckOutDateUtc = attempedPackageInfo.Item3;
                MobileSettings.PackageHistoryUid = attempedPackageInfo.Item4;                

                // If the URI is blank, the license is empty or the date is DateTime.MinValue, the
                // check fails with hints to check the local service and SQL Server.
                if (String.IsNullOrWhiteSpace(MobileSettings.RemoteServiceUri) || MobileSettings.LicenseUid == Guid.Empty || MobileSettings.LastCheckOutDateUtc == DateTime.MinValue)
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CANT_GET_CHECK_IN_SETTINGS") + " " + L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE") + " " + L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SQL_SERVER_RUNNING");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);
                // Throwing here sends control to the catch block, which returns a failed token
                // with this message. The finally block then calls AbortProcess.
                if (Aborted) throw new Exception(L.Instance.__("PROCESS_ABORTED"));

                // Check if this workstation already checked out package to the currently configured server
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_SERVER_SERIAL_NUMBER"));
                MCLogger.Log("Checking if this workstation previously checked out against the current server...");
                // Uses the RemoteServiceUri loaded above. If this returns false, check-in stops.
                if (!db.CompareCurrentCheckOutServerSerialNumber(MobileSettings.RemoteServiceUri))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CURRENT_CHECK_OUT_DIFF_SERVER_MESSAGE");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }
                percentSoFar += percentComplete; UpdateStepPercent(percentSoFar);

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

                // Check if service datetime and workstation datetime inline
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_CLOCKS"));
                // DateTime.MinValue is treated as the service being unreachable and is reported
                // before any difference is computed.
                DateTime serviceDateTimeUTC = db.GetServiceDateTimeUtc(MobileSettings.RemoteServiceUri);
                MCLogger.Log(String.Format("Server UTC: {0} Local UTC: {1}", serviceDateTimeUTC, DateTime.UtcNow), LogVerbosity.Debug);
                if (serviceDateTimeUTC.Equals(DateTime.MinValue))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_CANT_GET_SERVER_DATE_TIME") + " " + L.Instance.__("MOBILE_MSG_VERIFY_REMOTE_SERVICE");
                    MCLogger.Log(msg, LogVerbosity.Error);
                    return new ActionResultToken(false, msg);
                }

                // The absolute difference is used, so it does not matter which clock is ahead. For
                // example, server 12:00:00 and local 12:00:45 give 45 seconds. That passes with
                // MaxTimeDifferenceSeconds at 60 and fails at 30.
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
                // Queries the service at RemoteServiceUri and the one selected by a null URI. A
                // result of 0 from either is treated as a failed query. Otherwise the two numbers
                // must be exactly equal.
                int remoteServiceVersion = db.GetServiceVersion(MobileSettings.RemoteServiceUri);

                MCLogger.Log("Checking local MET/CONNECT Service version...", LogVerbosity.Debug);
                int localServiceVersion = db.GetServiceVersion(null);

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

                //check that license uid is reserved                
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_CHECK_LICENSE_RESERVATION"));
                // The last check: the license UID loaded at the start must be reserved on the
                // remote service.
                if (!db.IsLicenseReserved(MobileSettings.RemoteServiceUri, MobileSettings.LicenseUid))
                {
                    string msg = L.Instance.__("MOBILE_ERROR_NO_RESERVED_LICENSE");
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
                // Runs after every early return too, so the progress bar shows 100 and the
                // "complete" status even when a check failed.
                if (Aborted) AbortProcess();
                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            // Reached only if no check returned early and no exception was thrown. The abort
            // message is returned only if the flag was set after the last Aborted test.
            if (!Aborted)
                return new ActionResultToken(true, null);
            else
                return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_IN_ABORTED"));
        }

        /// <summary>
        /// Does not undo anything. The MobileSettings values written by Execute stay as they are.
        /// It only logs and reports success.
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
