/*
 * Carries out the final check-in clean-up. It resets the servers record, stamps the current
 * check-in date on the package history record at the remote and then the local service, removes
 * licenses locally and unreserves the license on the remote service. Each failed call ends the
 * step with a localized error that names which service to verify. Any exception becomes a failed
 * result carrying its message. Rolling back has nothing to undo and only reports status and
 * progress.
 */
using Selmetra.Calibration.Metcal.Helpers;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;
using System;
using Metcal.i18n;

namespace Zaltevik.Mobile.Steps
{
    class CleanUpForCheckIn : Step
    {
        public CleanUpForCheckIn() : base(L.Instance.__("MOBILE_STEP_CLEAN_UP"))
        {

        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            // Progress moves in equal quarters: 100.0 / 4 = 25, giving 25, 50, 75 and 100 after
            // the four stages, with the two package history updates counted as one stage.
            var operationCount = 4;
            var step = 100.0 / operationCount;
            var percent = 0.0;

            try
            {
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_UPDATE_LOCAL_SYSTEM"));
                // Cleared before the first change, so the progress window, which reads this flag,
                // no longer offers to abort this step.
                CanAbort = false;

                if (!db.ResetServersRecord())
                {
                    var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_RESET_SERVER")} {L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE")}";
                    MCLogger.Log(errorMessage, LogVerbosity.Minimal);
                    return new ActionResultToken(false, errorMessage);
                }
                percent += step;
                UpdateStepPercent(percent);

                // The remote record is updated before the local one, so if the local update fails
                // the remote record already carries the new check-in date.
                if (!db.UpdatePackageHistoryRecord(MobileSettings.RemoteServiceUri, MobileSettings.PackageHistoryUid, MobileSettings.CurrentCheckInDateUtc))
                {
                    var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_SET_CHECK_IN_DATE")} {L.Instance.__("MOBILE_MSG_VERIFY_REMOTE_SERVICE")}";
                    MCLogger.Log(errorMessage, LogVerbosity.Minimal);
                    return new ActionResultToken(false, errorMessage);
                }
                if (!db.UpdatePackageHistoryRecord(MobileSettings.LocalServiceUri, MobileSettings.PackageHistoryUid, MobileSettings.CurrentCheckInDateUtc))
                {
                    var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_SET_CHECK_IN_DATE")} {L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE")}";
                    MCLogger.Log(errorMessage, LogVerbosity.Minimal);
                    return new ActionResultToken(false, errorMessage);
                }
                percent += step;
                UpdateStepPercent(percent);

                if (!db.RemoveLiceses())
                {
                    var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_REMOVE_LICENSES")} {L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE")}";
                    MCLogger.Log(errorMessage, LogVerbosity.Minimal);
                    return new ActionResultToken(false, errorMessage);
                }
                percent += step;
                UpdateStepPercent(percent);

                //unreserve the license on the remote server
                db.UnreserveLicense(MobileSettings.RemoteServiceUri, MobileSettings.LicenseUid);
                // The unreserve result is not checked, so this stage counts toward progress
                // whenever the call returns without throwing.
                percent += step;
                UpdateStepPercent(percent);

            }
            catch (Exception ex)
            {
                var errorMessage = L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_REMOTE_SERVICE");
                MCLogger.Log(errorMessage, LogVerbosity.Minimal);
                MCLogger.Log($"{Name} Execute() failed due to unexpected error:");
                MCLogger.Log(ex, true);
                return new ActionResultToken(false, errorMessage + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The finally block runs on every exit, including the early failure returns, so
                // the bar is set to 100 and the step marked complete even when a call failed.
                if (Aborted)
                    AbortProcess();

                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            // Reached only when no call failed or threw; an abort flag set during the step turns
            // the result into an aborted failure.
            if (!Aborted)
                return new ActionResultToken(true);

            return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_IN_ABORTED"));
        }

        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                // Only status and progress change here, and the finally block then sets the bar
                // back to 0.
                MCLogger.Log($"{Name} - RollBack()"); // Print if another Step failed.
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                UpdateStepPercent(100);
                MCLogger.Log("No actions to roll back!...");
            }
            catch (Exception ex)
            {
                MCLogger.Log($"{Name} RollBack() failed due to unexpected error:"); // Print if this step failed.
                MCLogger.Log(ex, true);
                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                UpdateStepPercent(0);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken(true);
        }
    }
}
