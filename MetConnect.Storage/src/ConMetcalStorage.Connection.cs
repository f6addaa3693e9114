/*
 * Connects to a MET/CONNECT service and signs in a user for this storage class. SignIn checks in
 * order that the server answers, that its version equals the `MetConnectVersion` app setting, and
 * that its database is reachable. It then sets the global SAML flag; when the flag is on, it runs
 * a browser sign-in and calls Connect itself. Connect checks the identity (password mode) or only
 * editor access (SAML mode), then checks licences, allocates one for non-admins and records the
 * login. RestoreConnection and the SAML wait share `awaitingUserInput`; the checks share
 * `dataContext`, `_metconnectUri`, the user fields and `_connectionInfo`.
 */
using System;
using System.Data.Services.Client;
using System.Linq;
using System.Windows;
using Metcal.Storage;
using RaldeNor;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.IO;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Interfaces;
using Zaltevik.Prompts;
using System.Collections.ObjectModel;
using System.Web.Script.Serialization;
using System.Data;
using Selmetra.Calibration.Encryption.FIPS;
using Selmetra.Calibration.Flukium;
using System.Net;
using System.Net.Http;
using Microsoft.Data.OData;
using System.Timers;
using System.Security.Cryptography;
using static Metcal.Storage.StorageLogger;
using System.Diagnostics;
using System.Configuration;
using System.Text;
using System.Web;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Selmetra.Calibration.Metcal.Constants;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        #region :: Private::

        /// <summary>
        /// Sends the exception to StorageLogger and appends the context, a local timestamp, the
        /// message, the first inner exception's message and the stack trace to
        /// `metconnect_exceptions.log` in the log folder. Errors while writing the file are
        /// swallowed, so the many catch blocks that call this are not broken by a logging failure.
        /// </summary>
        public void LogException(Exception ex, string context = null)
        {
            // A null context still logs, as the bare text " exception".
            StorageLogger.Log(context + " exception", LogVerbosity.High);
            StorageLogger.Log(ex, true);
            try
            {
                // The second StreamWriter argument opens the file for append, so each call adds a
                // block after the earlier ones.
                using (StreamWriter file = new StreamWriter(System.IO.Path.Combine(MetcalPath.LogFilesPath(), "metconnect_exceptions.log"), true))
                {
                    if (context != null)
                        file.WriteLine(context);
                    file.WriteLine("================= BEGIN EXCEPTION =================");
                    file.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
                    file.WriteLine(ex.Message);
                    file.WriteLine("================== END EXCEPTION ==================");
                    // Only the first level of inner exception is written; deeper inner exceptions
                    // appear only through StorageLogger.
                    if (ex.InnerException != null)
                    {
                        file.WriteLine();
                        file.WriteLine("================= BEGIN INNER EXCEPTION =================");
                        file.WriteLine(ex.InnerException.Message);
                        file.WriteLine("================== END INNER EXCEPTION ==================");
                    }
                    if (ex.StackTrace != null)
                    {
                        file.WriteLine();
                        file.WriteLine("================= BEGIN STACK TRACE =================");
                        file.WriteLine(ex.StackTrace);
                        file.WriteLine("================== END STACK TRACE ==================");
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Probes the server with a plain GET using the process's default Windows credentials, plus
        /// the `AccessToken` header when one is set. Any failure, such as an HTTP error status,
        /// refused connection or name lookup error, is logged and returns false. SignIn calls this
        /// once, and RestoreConnection calls it in a loop.
        /// </summary>
        private bool HasConnectivity()
        {
            using (var client = new System.Net.WebClient())
            {
                try
                {
                    client.UseDefaultCredentials = true;
                    if (!string.IsNullOrWhiteSpace(AccessToken))
                        client.Headers.Add("AccessToken", AccessToken);
                    client.DownloadString(new Uri(_metconnectUri, "MetConnect.svc"));
                    return true;
                }
                catch (Exception ex)
                {
                    LogException(ex, "HasConnectivity");
                    return false;
                }
            }
        }

        /// <summary>
        /// Calls the service operation `GetServiceVersion` and parses its first string as an int. A
        /// null result, non-numeric text or any call failure all return 0, and SignIn reads 0 as
        /// "version unknown".
        /// </summary>
        private int GetMetConnectServiceVersion(string serviceUri = null)
        {
            Log("GetMetConnectServiceVersion");
            Log($"  serviceUri: {serviceUri}");

            // With no argument, the data context's own base address is used.
            if (string.IsNullOrEmpty(serviceUri))
                serviceUri = dataContext.BaseUri.ToString();

            Uri uri = new Uri(serviceUri + "/GetServiceVersion");

            try
            {
                // Execute yields a sequence of collections, so the first FirstOrDefault picks the
                // first collection and the second picks its first string.
                string value = dataContext.Execute<ObservableCollection<string>>(uri)?.FirstOrDefault()?.FirstOrDefault();
                // The interpolation `$"{0}"` produces the text "0", so an empty answer parses to
                // 0, the same as a failure.
                if (value == null)
                    value = $"{0}";

                return int.Parse(value);
            }
            catch (Exception ex)
            {
                LogException(ex, "GetMetConnectServiceVersion");
                return 0;
            }
        }

        /// <summary>
        /// The match must be exact; a server that is newer or older fails alike. SignIn only uses
        /// the order of the two numbers to word its message.
        /// </summary>
        private bool IsMetConnectVersionValid(int metconnectVersion, int expectedmetconnectVersion)
        {
            Log("IsMetConnectVersionValid");
            Log($"  MET/CONNECT Version: {metconnectVersion}");
            Log($"  Expected Version: {expectedmetconnectVersion}");

            return metconnectVersion.Equals(expectedmetconnectVersion);
        }

        /// <summary>
        /// The service answers with text of the form `bool|message`. For example, "true" returns
        /// true with an empty message, "false|Login failed" returns false with message "Login
        /// failed", and "yes" fails TryParse and produces the unexpected-response message. Every
        /// path except success returns false with a message for SignIn to show.
        /// </summary>
        private bool IsDatabaseAccessible(out string message)
        {
            Log("IsDatabaseAccessible");

            Uri uri = new Uri(dataContext.BaseUri.ToString() + "/IsDatabaseAccessible");
            // Set first so the out parameter is assigned on every path, including the success
            // return, which leaves it empty.
            message = string.Empty;

            try
            {
                var result = dataContext.Execute<ObservableCollection<string>>(uri)?.FirstOrDefault()?.FirstOrDefault();

                if (!string.IsNullOrWhiteSpace(result))
                {
                    string[] parts = result.Split("|".ToCharArray());
                    if (parts.Length >= 1 &&
                        bool.TryParse(parts[0], out bool success))
                    {
                        if (success)
                            return true;

                        message = parts[1] ?? string.Empty;
                    }
                    else
                    {
                        message = $"Unexpected response to {uri}: {result}";
                    }
                }
                else
                {
                    // Reached for null, empty or whitespace-only answers.
                    message = $"No response received from {uri}. Verify the connection to the server.";
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "IsDatabaseAccessible");
                // On exceptions, the raw exception message is what the user later sees inside
                // SignIn's error text.
                message = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Asks the service whether SAML is on. No answer and any failure both give false, so
        /// sign-in falls back to password mode.
        /// </summary>
        private bool IsSamlAuthenticationEnabled()
        {
            Log("IsSamlAuthenticationEnabled");

            Uri uri = new Uri(dataContext.BaseUri.ToString() + "/IsSamlAuthenticationEnabled");

            try
            {
                return dataContext.Execute<ObservableCollection<bool>>(uri)?.FirstOrDefault()?.FirstOrDefault() ?? false;
            }
            catch (Exception ex)
            {
                LogException(ex, "IsSamlAuthenticationEnabled");
                return false;
            }
        }

        /// <summary>
        /// Shows the retry prompt with the server address. Any button other than OK, including the
        /// default Cancel, is reported as Cancel.
        /// </summary>
        private MessageBoxResult ShowConnectionError()
        {
            Log("ShowConnectionError");

            string text = string.Format(L.Instance["SERVER_ERR_RETRY_CANCEL"], "MET/CONNECT", _metconnectUri);
            MBButton btnClicked = MCMessageBox.ShowDialog(text, "METCAL_ERROR", MBImage.Error, MBButton.Ok | MBButton.Cancel, MBButton.Cancel);
            if (btnClicked != MBButton.Ok)
                return MessageBoxResult.Cancel;

            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Blocks until the server answers again, prompting the user after each failed probe. If
        /// the session is not signed in, it also offers to sign in again. Giving up at either stage
        /// throws OperationCanceledException rather than returning false, so callers must expect
        /// the exception; the only return value is true.
        /// </summary>
        private bool RestoreConnection()
        {
            while (!HasConnectivity())
            {
                Log("RestoreConnection");
                
                // The flag is raised around each dialog and lowered before any throw, so later
                // calls do not find it stuck on.
                awaitingUserInput = true;
                if (ShowConnectionError() == MessageBoxResult.Cancel)
                {
                    awaitingUserInput = false;
                    throw new OperationCanceledException("Could not connect to database, user canceled calibration.");
                }
                awaitingUserInput = false;
            }

            if (!signedIn)
            {
                // The session prompt is skipped while `awaitingUserInput` is set, as it is during
                // SignIn's browser wait, so two prompts are not stacked.
                if (!awaitingUserInput)
                {
                    awaitingUserInput = true;
                    if (MCMessageBox.ShowDialog("MC_SESSION_EXPIRED_RETRY_CANCEL", "METCAL_ERROR", MBImage.Error, MBButton.Ok | MBButton.Cancel, MBButton.Cancel) == MBButton.Cancel)
                    {
                        awaitingUserInput = false;
                        throw new OperationCanceledException("Could not connect to database, user canceled operation.");
                    }

                    // SignIn reads neither argument; it repeats the full server check and, in SAML
                    // mode, the browser login.
                    if (!SignIn(AuthCredentials, string.Empty))
                    {
                        awaitingUserInput = false;
                        throw new OperationCanceledException("Could not connect to database, user canceled operation.");
                    }
                    awaitingUserInput = false;
                }
            }

            return true;
        }

        #endregion

        #region :: Public ::

        /// <summary>
        /// Validates the user and sets up the session, returning false with a user-facing message
        /// in `errorMsg` on any refusal. A true result can still carry text in `errorMsg`: a
        /// trial-licence prompt, or a licence message that an admin is allowed past. Any exception
        /// is logged and turned into false with the exception text.
        /// </summary>
        public bool Connect(
            string userName,
            string encryptedPassword,
            string workstationName,
            bool isEditor,
            IntPtr winHandle,
            out string errorMsg)
        {
            Log("Connect", LogVerbosity.Debug);
            Log("  Name: " + userName);
            Log("  Workstation: " + workstationName);
            Log($"  Editor: {isEditor}");
            // The window is found only when a handle is passed, and is used as the owner of the
            // licence dialogs; SignIn passes IntPtr.Zero, so those dialogs have no owner.
            Window win = null;

            System.Diagnostics.Stopwatch methodTimer = new System.Diagnostics.Stopwatch();
            methodTimer.Start();

            if (winHandle != IntPtr.Zero)
                win = WindowHelper.GetWindowFromHandle(winHandle);

            try
            {
                errorMsg = string.Empty;

                bool userIsAdmin = false;

                // Must be set before the admin check below, which refuses admin logins on mobile
                // workstations.
                IsMobileWorkstation = CheckMobileState();

                // In SAML mode the identity was already set by SignIn's browser flow, so no
                // password is checked. `UserId` must then already hold a GUID string, or the later
                // Guid.Parse throws and the catch returns false.
                if (!CommonTools.IsMetConnectSamlAuthenticationEnabled)
                {
                    if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(encryptedPassword) || string.IsNullOrEmpty(workstationName))
                    {
                        errorMsg = L.Instance["Login_Credentials_Missing"];
                        return false;
                    }
                    // An unknown name comes back as Guid.Empty.
                    Guid userId = GetUserUID(userName);
                    if (userId == Guid.Empty)
                    {
                        errorMsg = L.Instance["User_Name_Not_Valid"];
                        return false;
                    }
                    UserName = userName;
                    UserId = userId.ToString();
                    UserFullName = GetUserFullName(userId);

                    userIsAdmin = MetConnectAdminPermissions.IsCoreAdminUser(userId);
                    Log($"Admin: {userIsAdmin}");

                    if (userIsAdmin && IsMobileWorkstation)
                    {
                        Log("Admin login not allowed for Mobile");
                        errorMsg = L.Instance["MOBILE_ERROR_NO_ADMIN_LOGIN"];
                        return false;
                    }

                    // In password mode, admins are always refused the Editor, and so are users
                    // without editor access.
                    if (isEditor)
                    {
                        if (userIsAdmin || !HasEditorAccess())
                        {
                            Log("User not allowed to use Editor");
                            errorMsg = L.Instance["EDITOR_USER_LOGIN_NOT_PERMITTED"];
                            return false;
                        }
                    }
                    // The password arrives encrypted; it is decrypted and then hashed together
                    // with the user's id, and the result is compared with the stored hash.
                    var hash = Encryption.HashPassword(Encryption.Decrypt(encryptedPassword, "PASSWORD_KEY_PLACEHOLDER", "SALT_PLACEHOLDER", "IV_PLACEHOLDER"), userId);

                    // `forcePasswordChange` comes back independently of whether the hash matched.
                    bool validPassword = ValidatePasswordHash(userId, hash, out bool forcePasswordChange);
                    
                    bool passwordChanged = false;
                    
                    if (forcePasswordChange)
                    {
                        Selmetra.Calibration.Metcal.UserAccount ua = GetUserAccount(userId);
                        ChangePasswordDialog dialog;

                        // The dialog is reopened each time saving the new password fails.
                        // Cancelling leaves `passwordChanged` false and ends the loop.
                        while (true)
                        {
                            dialog = new ChangePasswordDialog(null, ua, PasswordDialogMode.ForceChangeNoWindow);
                            var result = dialog.ShowDialog();
                            if (result.Value)
                            {
                                if (!AddUpdateUserAccount(ua, false))
                                {
                                    continue;
                                }
                                passwordChanged = true;
                            }
                            break;
                        }
                        if (!passwordChanged)
                        {
                            // Returns with `errorMsg` still empty, because the user chose to
                            // cancel.
                            return false;
                        }
                    }

                    // A completed forced change admits the user even if the hash did not match.
                    if (!(validPassword || passwordChanged))
                    {
                        errorMsg = L.Instance["Password_Incorrect"];
                        return false;
                    }
                }
                else
                {
                    if (isEditor)
                    {
                        // In SAML mode `userIsAdmin` stays false, so the licence checks below
                        // treat every SAML user as a non-admin.
                        if (!HasEditorAccess())
                        {
                            Log("User not allowed to use Editor");
                            errorMsg = L.Instance["EDITOR_USER_LOGIN_NOT_PERMITTED"];
                            return false;
                        }
                    }
                }
                // Runs before any licence record is read below.
                UpdateLicenseEncryption();

                var licenseMessageShown = false;
                Log("Checking for licenses...");
                // Counts licences on the server that are active and not deleted; none at all
                // routes to the trial-licence path.
                if (dataContext.Licenses.Where(l => l.lActive != 0 && l.lDeleted == 0).Count() == 0)
                {
                    (bool trialLicenseApplied, string trialLicenseErrorMessage) = ApplyTrialLicense();
                    licenseMessageShown = trialLicenseApplied;
                    errorMsg = trialLicenseErrorMessage;

                    // Admins continue with no message. Non-admins continue only if a trial licence
                    // was applied, and then keep its message in `errorMsg`.
                    if (userIsAdmin)
                    {
                        errorMsg = string.Empty;
                    }
                    else
                    {
                        if (licenseMessageShown)
                        {
                            //Don't change errorMsg as this is just a message to prompt for an editor license.
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    Log("Checking for chargeable release...");
                    (bool chargeableReleaseRevoked, string chargeableReleaseMessage) = CheckForChargeableRelease();
                    // Admins are not stopped by this message, but it is still copied to `errorMsg`
                    // and returned with true.
                    errorMsg = chargeableReleaseMessage;
                    if (chargeableReleaseRevoked)
                    {
                        // Tells the user that the licences were reset, and login continues.
                        MCMessageBox.ShowDialog("LICENSE_RESET_MESSAGE", MBImage.Information, win);
                    }

                    if (!string.IsNullOrWhiteSpace(chargeableReleaseMessage) && !userIsAdmin)
                    {
                        errorMsg = chargeableReleaseMessage;
                        return false;
                    }
                }
                {
                    // These are sentinel dates. MinValue skips the expiry and apply-date checks as
                    // well as the warning. MaxValue makes non-admins fail, and for admins it
                    // suppresses the warning at the end.
                    DateTime minDate = DateTime.MinValue;
                    try
                    {
                        minDate = GetLicenseExpirationDate();
                    }
                    catch (Selmetra.Calibration.Encryption.EncryptionException ee)
                    {
                        // A licence record that cannot be decrypted refuses non-admins. Admins
                        // continue with MaxValue and this message left in `errorMsg`.
                        LogException(ee, "Connect (GetLicenseExpirationDate)");
                        errorMsg = L.Instance["INVALID_LICENSE_RECORD"];
                        if (!userIsAdmin)
                        {
                            return false;
                        }
                        minDate = DateTime.MaxValue;
                    }
                    if (!userIsAdmin)
                    {
                        Log("Checking for license expiration...");
                        if (minDate.Equals(DateTime.MaxValue))
                        {
                            errorMsg = L.Instance["Get_Licenses_Expiration_Error"];
                            return false;
                        }
                        else if (!minDate.Equals(DateTime.MinValue))
                        {
                            Log($"Expiration: {minDate}");
                            (DateTime licApplyDate, string errMsg) = GetLicenseAppliedDates();
                            errorMsg = errMsg;
                            if (!errorMsg.Equals(string.Empty))
                            {
                                return false;
                            }
                            // Only the date parts are compared, so a licence whose expiry date is
                            // today is still accepted.
                            if (minDate.Date < DateTime.Today)
                            {
                                errorMsg = L.Instance["License_Expired"];
                                return false;
                            }
                                else if(licApplyDate> DateTime.UtcNow.AddDays(1))
                            {
                                errorMsg = L.Instance["License_Apply_Date"];
                                return false;
                            }
                        }

                        Log("Looking for a reserved license...");
                        // A licence reserved for offline use on this workstation blocks online
                        // login from it.
                        if (FindReservedLicense(workstationName))
                        {
                            errorMsg = L.Instance["LICENSE_RESERVED_FOR_OFFLINE_USE"];
                            return false;
                        }

                        if (GetAvailableLicenseCount() <= 0)
                        {
                            errorMsg = L.Instance["No_Licenses_Available"];
                            return false;
                        }

                        // Only non-admins take a licence seat; Guid.Empty means the allocation
                        // failed.
                        Guid licenseUid = AllocateLicense(Guid.Parse(UserId), workstationName);
                        if (licenseUid == Guid.Empty)
                        {
                            errorMsg = L.Instance["Failed_Allocate_License"];
                            return false;
                        }
                        Log("License allocated");

                        _connectionInfo.LicenceId = licenseUid;
                        // The licence ping timer starts only once a seat is held.
                        _licenseDetailPing.Start();
                    }
                    else
                    {
                        // Admins hold no licence, so the stored licence id is empty.
                        _connectionInfo.LicenceId = Guid.Empty;
                    }

                    _connectionInfo.UserId = Guid.Parse(UserId);
                    _connectionInfo.UserName = userName;
                    _connectionInfo.Application = isEditor ? MetcalApplication.Editor : MetcalApplication.Runtime;
                    _connectionInfo.Workstation = workstationName;
                    _connectionInfo.LoginTimeUtc = DateTime.UtcNow;
                    if (!minDate.Equals(DateTime.MinValue) && !minDate.Equals(DateTime.MaxValue))
                    {
                        // For example, an expiry on the 20th with today the 10th gives 10, so the
                        // warning shows 10 days. A negative value can only reach here for admins,
                        // because expired non-admins have already returned.
                        double daysUntilExpire = (minDate.Date - DateTime.Today).TotalDays;
                        if (daysUntilExpire < 0)
                        {
                            MCMessageBox.ShowDialog("License_Expired", MBImage.Error, win);
                        }
                        else if (daysUntilExpire < 15)
                        {
                            MCMessageBox.ShowDialog(string.Format(L.Instance["LICENSE_EXIRATION_WARNING_MSG"], daysUntilExpire), MBImage.Error, win);
                        }
                    }
                    // Writes the same UTC login time to the user's row and saves it; if no row is
                    // found, the save is skipped.
                    var user = dataContext.Users.Where(x => x.nUserUID == Guid.Parse(UserId)).FirstOrDefault();
                    if (user != null)
                    {
                        user.tLastLogin = _connectionInfo.LoginTimeUtc;
                        user.tUpdateTime = DateTime.UtcNow;
                        dataContext.UpdateObject(user);

                        SaveChanges($"User Login Time");
                    }
                }
                methodTimer.Stop();
                Log($"Connect elapsed: {methodTimer.ElapsedMilliseconds}ms");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from Guid.Parse or a server call, ends the login
                // with the raw exception text as the message.
                LogException(ex, "Connect");
                errorMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Initialize session. Check connection with MET/CONNECT service.
        /// </summary>
        public bool SignIn(string credentials_unused, string facility_unused)
        {
            Log("SignIn", LogVerbosity.Debug);

            string errorMessage;

            // Each failed check below shows an error dialog and returns false; the checks run in a
            // fixed order, and later ones rely on the server having answered.
            if (!HasConnectivity())
            {
                errorMessage = $"Could not communicate with the MET/CONNECT server at: {_metconnectUri}";
                ShowMetConnectError(errorMessage);
                return false;
            }

            int metconnectVersion = 0;
            // The required service version comes from the application's config file; without that
            // setting, sign-in stops here.
            string metconnectApiVersion_str = System.Configuration.ConfigurationManager.AppSettings["MetConnectVersion"];
            if (metconnectApiVersion_str == null)
            {
                errorMessage = $"Could not get MET/CONNECT API version required.";
                ShowMetConnectError(errorMessage);
                return false;
            }
            int metconnectApiVersion = int.Parse(metconnectApiVersion_str);

            try
            {
                metconnectVersion = GetMetConnectServiceVersion();
            }
            catch (Exception e)
            {
                LogException(e, "SignIn (version)");
                metconnectVersion = 0;
            }
            // Zero covers an empty answer, unparsable text and a failed call alike.
            if (metconnectVersion == 0)
            {
                errorMessage = $"Could not get MET/CONNECT Service version.{Environment.NewLine}This version of MET/CAL requires a MET/CONNECT Service version of {metconnectApiVersion}";
                ShowMetConnectError(errorMessage);
                return false;
            }

            if (!IsMetConnectVersionValid(metconnectVersion, metconnectApiVersion))
            {
                // For example, with the required version 6, a service reporting 5 names "MET/CAL"
                // then "MET/CONNECT Service" in the last line, and a service reporting 7 names
                // them the other way round.
                string serviceName = metconnectVersion < metconnectApiVersion ? "MET/CAL" : "MET/CONNECT Service";
                string expectedServiceName = metconnectVersion < metconnectApiVersion ? "MET/CONNECT Service" : "MET/CAL";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format(L.Instance["SERVER_VERSION_MISMATCH_MSG1"], "MET/CONNECT Service", _metconnectUri));
                sb.AppendLine();
                sb.AppendLine(string.Format(L.Instance["SERVER_VERSION_MISMATCH_MSG2"], $"{metconnectApiVersion}"));
                sb.AppendLine(string.Format(L.Instance["SERVER_VERSION_MISMATCH_MSG3"], "MET/CONNECT Service", $"{metconnectVersion}"));
                sb.AppendLine();
                sb.AppendLine(string.Format(L.Instance["SERVER_VERSION_MISMATCH_MSG4"], serviceName, expectedServiceName));
                errorMessage = sb.ToString();
                ShowMetConnectError(errorMessage);
                return false;
            }

            string dbError;
            if (!IsDatabaseAccessible(out dbError))
            {
                // `dbError` is the server's own text, or the exception message if the call failed.
                errorMessage = $"There appears to be a problem with the MET/CONNECT service. {dbError}\nReview the log file for more information.";
                ShowMetConnectError(errorMessage);
                return false;
            }

            StorageLogger.Log("Spawning new thread to cache Units and Formats...");
            // The task is not awaited, so SignIn carries on, and may return, before `Units` and
            // `Formats` are filled.
            Task.Factory.StartNew(() =>
            {
                Units = CacheUnits();
                Formats = GetFormats();
            });

            // Never cancels a closing browser, so the user can always close the sign-in window,
            // which ends the wait loop below.
            void ClosingHandler(object src, CancelEventArgs args)
            {
                args.Cancel = false;
            }

            // Stored in a static flag that Connect reads later to choose between password and SAML
            // checks.
            Selmetra.Calibration.Metcal.Helpers.CommonTools.IsMetConnectSamlAuthenticationEnabled = IsSamlAuthenticationEnabled();
            if (Selmetra.Calibration.Metcal.Helpers.CommonTools.IsMetConnectSamlAuthenticationEnabled)
            {
                // SAML requires an https server address; otherwise the flag is switched off and
                // password mode is used.
                if (!_metconnectUri.ToString().StartsWith("https"))
                {
                    Log("WARNING: In order to use SAML2 authentication, MET/CONNECT Service must be running as a secure (https) service. Authentication has been reverted to metconnect mode.", LogVerbosity.High);
                    Selmetra.Calibration.Metcal.Helpers.CommonTools.IsMetConnectSamlAuthenticationEnabled = false;
                }
                else
                {
                    try
                    {
                        Log("Setting up Chromium embedded browser settings...");
                        _embeddedBrowser.AppName = _isEditor ? "MET/CAL-Editor" : "MET/CAL-Runtime";
                        _embeddedBrowser.Logger = StorageLogger.GetInstance();
                        _embeddedBrowser.LogFilesFolder = MetcalPath.LogFilesPath();

                        _embeddedBrowser.Initialize(_browserLanguage, true, _isEditor);
                    }
                    catch (Exception e)
                    {
                        LogException(e, "Initializing embedded browser");
                        // A browser that cannot be set up ends SignIn with the exception instead
                        // of returning false.
                        throw;
                    }
                }
            }

            if (Selmetra.Calibration.Metcal.Helpers.CommonTools.IsMetConnectSamlAuthenticationEnabled)
            {
                string errorMessage2 = null;
                try
                {
                    // Cleared so that a previous session's identity cannot pass the checks after
                    // the browser closes. The values must be filled in again while the browser is
                    // shown, when the navigation handler is attached.
                    UserId = null;
                    UserName = null;
                    UserFullName = null;
                    // Held for the whole browser wait, which makes RestoreConnection skip its
                    // session prompt in the meantime.
                    awaitingUserInput = true;

                    Guid? browserUid = null;

                    try
                    {
                        _embeddedBrowser.BrowserNavigation += BrowserNavigationHandler;
                        _embeddedBrowser.BrowserClosing += ClosingHandler;

                        // If no browser is created, the wait is skipped and the cleared identity
                        // makes the method return false.
                        browserUid = _embeddedBrowser.CreateBrowser(null, true, false);
                        if (browserUid != null)
                        {
                            Uri samlAuthenticationLogonUri = new Uri(_metconnectUri, "saml2/Authentication/LogOn");
                            _embeddedBrowser.Show((Guid)browserUid, $"{samlAuthenticationLogonUri}", L.Instance["Log_In"], true, SignInBrowserMaxWidth, SignInBrowserMaxHeight);

                            // Wait for the window to be closed. A SAML2 log-out will eventually close the browser window.
                            while (!_embeddedBrowser.IsBrowserClosed((Guid)browserUid))
                            {
                                // Pumps WPF messages between 100 ms sleeps, so the UI and the
                                // browser keep running while this thread polls.
                                Selmetra.Calibration.Metcal.Helpers.EventProcessing.WpfDoEvents();
                                Thread.Sleep(100);
                            }
                        }

                        awaitingUserInput = false;

                        if (!string.IsNullOrWhiteSpace(errorMessage2))
                        {
                            MCMessageBox.ShowErrorDialog(L.Instance["SIGN_IN_FAILURE_MSG"] + Environment.NewLine + errorMessage2);
                            return false;
                        }

                        // Both name and id empty means the window closed without a sign-in, so
                        // false is returned without a message.
                        if (string.IsNullOrWhiteSpace(UserName) && string.IsNullOrWhiteSpace(UserId))
                        {
                            return false;
                        }
                        else
                        {
                            // The full name is looked up only when the id parses as a GUID, and
                            // all three values must then be present.
                            if (UserId != null && Guid.TryParse(UserId, out Guid userID))
                            {
                                Log("Getting user full name...");
                                UserFullName = GetUserFullName(userID);
                                Log($"User Full Name: {UserFullName}");
                            }

                            if (string.IsNullOrWhiteSpace(UserFullName)
                            || string.IsNullOrWhiteSpace(UserName)
                            || string.IsNullOrWhiteSpace(UserId))
                            {
                                MCMessageBox.ShowErrorDialog(L.Instance["SIGN_IN_FAILURE_MSG"] + Environment.NewLine + L.Instance["MISSING_USER_INFO_MSG"] + Environment.NewLine
                                    + "UserName: " + UserName + " FullName: " + UserFullName + " ID: " + UserId);
                                return false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception here is logged only; execution then goes on to Connect with
                        // whatever identity is set at that point.
                        LogException(e, "Prompting for SAML2 SignIn");
                    }
                    finally
                    {
                        // Detaching both handlers and closing the browser in finally keeps a later
                        // sign-in from stacking handlers or leaving a window open.
                        _embeddedBrowser.BrowserNavigation -= BrowserNavigationHandler;
                        _embeddedBrowser.BrowserClosing -= ClosingHandler;
                        if (browserUid != null)
                        {
                            _embeddedBrowser.CloseBrowser((Guid)browserUid);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogException(e, "SignIn");
                    return false;
                }

                string errorMsg;
                // In SAML mode the password is empty and the machine name serves as the
                // workstation; the static flag makes Connect skip the password checks.
                if (!Connect(UserName, string.Empty, Environment.MachineName, _isEditor, IntPtr.Zero, out errorMsg))
                {
                    ShowMetConnectError(errorMsg);
                    return false;
                }
            }

            // In password mode SignIn only checks the server and returns true here; the user is
            // signed in through a separate call to Connect.
            return true;
        }

        /// <summary>
        /// Logs the message and then shows it in an error dialog.
        /// </summary>
        private void ShowMetConnectError(string message)
        {
            Log("ShowMetConnectError");
            Log($"  Message: {message}");

            MCMessageBox.ShowErrorDialog(message);
        }

        /// <summary>
        /// Only logs the call and returns true.
        /// </summary>
        public bool SignOut()
        {
            Log("SignOut", LogVerbosity.Debug);
            return true;
        }

        /// <summary>
        /// Logs the type id and returns null for every input.
        /// </summary>
        public string GetProcedureForType(string typeUid)
        {
            Log("GetProcedureForType", LogVerbosity.Debug);
            Log($"  Type: {typeUid}");
            return null;
        }

        #endregion
    }
}
