/*
 * Runs the two mobile sync directions, check out and check in. Each builds a process manager for
 * its direction, registers that direction's steps in a fixed order and starts it with the caller's
 * storage. Both methods report the outcome through an OnFinish callback. The callback shows a
 * localized completion or failure dialog and clears a local success flag on failure. Check out is
 * refused up front unless the local service URI is an absolute http URI; check in has no such
 * guard.
 */
using System;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Dialogs;
using Zaltevik.Mobile.Steps;
using Zaltevik.Mobile.Helpers;

namespace Zaltevik.Mobile
{
    public static class MetConnectMobile
    {
        /// <summary>
        /// Returns false at once if the local service URI check fails. Otherwise it returns the
        /// success flag once Start returns, which is false only if the OnFinish callback had
        /// reported a failed result by then.
        /// </summary>
        public static bool CheckOut(IMobileStorage db)
        {
            MCLogger.Log("*************************");
            MCLogger.Log("MetConnectMobile.CheckOut");
            MCLogger.Log("*************************");

            bool success = true;
            Uri uriResult;
            // TryCreate fails on a relative URI, and the scheme comparison rejects any absolute
            // URI that is not plain http, so an https URI is refused as well.
            bool isHttpUri = Uri.TryCreate(Mobile.Helpers.MobileSettings.LocalServiceUri, UriKind.Absolute, out uriResult) && uriResult.Scheme == Uri.UriSchemeHttp;
            if (!isHttpUri)
            {
                MCMessageBox.ShowErrorDialog("MOBILE_CHECK_OUT_NOT_SUPPORTED");
                return false;
            }
            MCLogger.Log("Creating Check Out process and registering actions...");
            var checkOutProcess = new ProcessManager(Direction.CheckOut);
            checkOutProcess.RegisterAction(new VerifyEnvironmentForCheckOut());
            checkOutProcess.RegisterAction(new DownloadUpdatedRecordsForCheckOut());
            checkOutProcess.RegisterAction(new UpdateLocalSystemForCheckOut());
            checkOutProcess.RegisterAction(new CopySharedFilesForCheckOut());
            checkOutProcess.RegisterAction(new CleanUpForCheckOut());
            // The callback casts its arguments to ActionResultToken and Step, so the process must
            // pass those types. On failure the localized text is used as a format string with the
            // failing step's name as its argument, and the result's message follows on the next
            // line.
            checkOutProcess.OnFinish = new StepEvent((step, result) =>
            {
                if (((ActionResultToken)result).Success)
                {
                    MCMessageBox.ShowDialog("MOBILE_CHECK_OUT_COMPLETE");
                }
                else
                {
                    success = false;
                    string msg = ((ActionResultToken)result).Message;
                    string step_name = ((Step)step).Name;
                    MCMessageBox.ShowErrorDialog(string.Format(i18n.L.Instance.__("MOBILE_CHECK_OUT_FAILED"), step_name) + Environment.NewLine + msg);
                }
            });
            MCLogger.Log("Starting Check Out process...");
            checkOutProcess.Start(db);
            MCLogger.Log($"Check Out process complete: {success}");
            return success;
        }

        public static bool CheckIn(IMobileStorage db)
        {
            MCLogger.Log("*************************");
            MCLogger.Log("MetConnectMobile.CheckIn");
            MCLogger.Log("*************************");

            // Starts true and is cleared only by the OnFinish callback below, so a run whose
            // callback never fires is reported as successful.
            bool success = true;
            MCLogger.Log("Creating Check In process and registering actions...");
            var checkInProcess = new ProcessManager(Direction.CheckIn);
            checkInProcess.RegisterAction(new VerifyEnvironmentForCheckIn());
            checkInProcess.RegisterAction(new UploadUpdatedRecordsForCheckIn());
            checkInProcess.RegisterAction(new DeleteSharedFilesForCheckIn());
            checkInProcess.RegisterAction(new CleanUpForCheckIn());
            checkInProcess.OnFinish = new StepEvent((step, result) =>
            {
                if (((ActionResultToken)result).Success)
                {
                    MCMessageBox.ShowDialog("MOBILE_CHECK_IN_COMPLETE");
                }
                else
                {
                    success = false;
                    string msg = ((ActionResultToken)result).Message;
                    string step_name = ((Step)step).Name;
                    MCMessageBox.ShowErrorDialog(string.Format(i18n.L.Instance.__("MOBILE_CHECK_IN_FAILED"), step_name) + Environment.NewLine + msg);
                }
            });

            MCLogger.Log("Starting Check In process...");
            checkInProcess.Start(db);
            MCLogger.Log($"Check In process complete: {success}");
            return success;
        }
    }
}
