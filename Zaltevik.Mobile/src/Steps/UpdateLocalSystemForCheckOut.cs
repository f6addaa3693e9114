/*
 * Records the current check-out in the local database. It stamps the master server record with a
 * date 30 days before the check-out time, then creates a package history record for this machine
 * under a fresh identifier. The identifier is kept in MobileSettings so RollBack can delete that
 * record if the check-out is undone. Execute splits progress into two halves and checks Aborted
 * after each.
 */
using System;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Mobile.Helpers;
using Metcal.Storage;

namespace Zaltevik.Mobile.Steps
{
    /// <summary>
    ///     Connects to the local SQL Server datase instance and updates the local master Server record
    ///     with a last check out date derived from the current check out time, then creates a
    ///     package history record for this workstation.
    /// </summary>
    internal class UpdateLocalSystemForCheckOut : Step
    {
        public UpdateLocalSystemForCheckOut()
            : base(L.Instance.__("MOBILE_STEP_UPDATE_LOCAL_SYSTEM"))
        {
        }

        protected override ActionResultToken Execute(IMobileStorage db)
        {
            // Two stages at 50 percent each: the server record update, then the package history
            // record.
            var totalSteps = 2;

            var progressPerStep = 100.0 / totalSteps;

            var progress = 0.0;

            try
            {
                MCLogger.Log($"{this.Name} - Execute()");
                // The ?? falls back to an empty message if the localized lookup returns null.
                UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_UPDATE_LOCAL_SYSTEM") ?? "");

                // Allow space for shared local changes.
                var localChangeData = MobileSettings.CurrentCheckOutDateUtc.AddDays(-30);

                MCLogger.Log($"Date: {localChangeData}");

                // The stored date is CurrentCheckOutDateUtc, set by the download step, minus 30
                // days; for a check-out time of noon, the record gets noon thirty days earlier.
                db.UpdateServersRecord(MobileSettings.LocalServiceUri, localChangeData);

                // Completed this step
                progress += progressPerStep;
                this.UpdateStepPercent(progress);

                if (Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
                
                // The Uid is saved before the record is created, so RollBack can find the record
                // by it.
                MobileSettings.PackageHistoryUid = Guid.NewGuid();

                db.CreatePackageHistoryRecord(MobileSettings.LocalServiceUri, Environment.MachineName, MobileSettings.CurrentCheckOutDateUtc, MobileSettings.PackageHistoryUid);

                // Completed this step
                progress += progressPerStep;
                this.UpdateStepPercent(progress);

                // A thrown abort lands in the catch below, which puts the local-service hints in
                // front of the abort text.
                if (Aborted)
                {
                    throw new Exception(L.Instance.__("PROCESS_ABORTED"));
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether from either database call or from an abort, returns this
                // combined hint plus the exception text.
                var errorMessage = $"{L.Instance.__("MOBILE_ERROR_CANT_UPDATE_LOCAL_SYSTEM")} " +
                                   $"{L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SERVICE")} " +
                                   $"{L.Instance.__("MOBILE_MSG_VERIFY_LOCAL_SQL_SERVER_RUNNING")}";

                MCLogger.Log(errorMessage, LogVerbosity.Error);
                MCLogger.Log($"{this.Name} Execute() failed due to unexpected error:");
                MCLogger.Log(ex, true);

                return new ActionResultToken(false, errorMessage + " " + ex.Message);
            }
            finally
            {
                if (Aborted)
                {
                    AbortProcess();
                }              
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
        /// Only the package history record is removed; the server record date written by Execute is
        /// left in place.
        /// </summary>
        protected override ActionResultToken RollBack(IMobileStorage db)
        {
            try
            {
                MCLogger.Log($"{this.Name} - RollBack()");

                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK"));
                this.UpdateStepPercent(100);

                MCLogger.Log($"Deleting PackageHistory record...");
                // Guid.Empty means no Uid was assigned, so there is no record to delete.
                if (MobileSettings.PackageHistoryUid != Guid.Empty)
                {
                    db.DeletePackageHistoryRecord(MobileSettings.LocalServiceUri, MobileSettings.PackageHistoryUid);
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log($"{this.Name} RollBack() failed due to unexpected error:");
                MCLogger.Log(ex, true);

                return new ActionResultToken(false, ex.Message);
            }
            finally
            {
                // Progress drops back to 0 once rollback finishes.
                this.UpdateStepPercent(0);
                this.UpdateStatusMessage(L.Instance.__("MOBILE_STATUS_ROLLBACK_COMPLETE"));
            }

            return new ActionResultToken();
        }
    }
}
