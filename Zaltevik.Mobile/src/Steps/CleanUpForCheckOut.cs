/*
 * Performs the final check-out clean-up: it reserves the current license and records the returned
 * license id against the package history on the local service. Progress moves in two halves of 50.
 * The id is kept in MobileSettings.LicenseUid, where RollBack reads it and, if it is set,
 * unreserves that license.
 */
using Zaltevik.Mobile.Helpers;
using System;
using Metcal.i18n;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Helpers;

namespace Zaltevik.Mobile.Steps
{
    class CleanUpForCheckOut : Step
    {
        public CleanUpForCheckOut() : base(L.Instance.__("MOBILE_STEP_CLEAN_UP"))
        {

        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            var operationCount = 2;
            var step = 100.0 / operationCount;
            var percent = 0.0;

            try
            {
                MCLogger.Log($"{Name} - Execute()");
                CanAbort = false;

                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_RESERVE_LICENSE"));
                // The setting is overwritten before the check, so an empty id from a failed
                // reservation also clears any earlier value and makes RollBack skip the unreserve.
                MobileSettings.LicenseUid = db.ReserveCurrentLicense();
                if (MobileSettings.LicenseUid == Guid.Empty)
                    throw new Exception(L.Instance.__("MOBILE_ERROR_FAILED_RESERVE_LICENSE"));
                percent += step;
                UpdateStepPercent(percent);

                db.StoreLicenseUid(MobileSettings.LocalServiceUri, MobileSettings.PackageHistoryUid, MobileSettings.LicenseUid);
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
                // Runs on every exit, so even a failed reservation leaves the bar at 100 and the
                // status at step complete.
                if (Aborted)
                    AbortProcess();

                UpdateStepPercent(100);
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"));
            }

            if (!Aborted)
                return new ActionResultToken(true);

            return new ActionResultToken(false, L.Instance.__("MOBILE_CHECK_OUT_ABORTED"));
        }

        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                MCLogger.Log($"{Name} - RollBack()"); // Print if another Step failed.
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                UpdateStepPercent(100);

                // Passes null as the service URI, unlike the check-in clean-up, which names the
                // remote service.
                if (MobileSettings.LicenseUid != Guid.Empty)
                    db.UnreserveLicense(null, MobileSettings.LicenseUid);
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
