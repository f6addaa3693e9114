/*
 * Signs a user in to and out of the MET/TEAM web service and opens web pages in an embedded
 * browser so the user can pick or edit procedures, assets and work orders, with record lookups
 * through dataContext. SignIn checks connectivity and the server's endpoint version, clears the
 * session fields, and shows the sign-in page in a modal browser. After the page closes it checks
 * AccessToken and the user fields, which must have been filled while the page was open. The
 * selection methods first call RestoreConnection, then build a relative URL that carries
 * AccessToken, then hand it to GetUidFromBrowser. That method clears _selectedUid, shows the page,
 * and returns whatever _selectedUid holds once the page closes. Every method that puts AccessToken
 * into a URL or header needs a completed SignIn first.
 */
using Selmetra.Calibration.Flukium;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using GuidHelper;
using Metcal.i18n;
using Metcal.Storage;
using Vellavan.Client;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;

namespace Vellavan.Storage
{
    /// <summary>
    /// Manages a MET/TEAM calibration session
    /// </summary>
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        #region Sign in/out

        /// <summary>
        /// Authenticates a user against the MET/TEAM web service
        /// </summary>
        public bool SignIn(string credentials, string facilityUID)
        {
            // Sets Cancel to false so the sign-in window can close whenever a close is requested.
            // It is attached only for the sign-in dialog and detached in the finally block.
            void ClosingHandler(object src, CancelEventArgs args)
            {
                args.Cancel = false;
            }

            StorageLogger.Log("SignIn", LogVerbosity.Normal);
            // Logs only whether credentials were supplied, as True or False, and never their
            // value.
            StorageLogger.Log(string.Format("  Credentials: {0}", !string.IsNullOrWhiteSpace(credentials)), LogVerbosity.Minimal);
            StorageLogger.Log("  FacilityUID: " + facilityUID, LogVerbosity.Minimal);

            var browserEvents = new BrowserPromptEventsBase();
            // Connectivity is checked before anything else. On failure the server URI is shown and
            // false is returned, with no session field changed.
            if (!HasConnectivity())
            {
                var message = string.Format("Could not communicate with the MET/TEAM server at: {0}", _vellavanUri);
                ShowVellavanError(message);
                return false;
            }

            try
            {
                var remoteEndpointsVersion = 0;
                // The required endpoint version comes from the "VellavanVersion" app setting. If
                // the key is missing, sign-in stops before any contact with the server.
                var requiredRemoteEndpointsVersion = System.Configuration.ConfigurationManager.AppSettings["VellavanVersion"];

                if (requiredRemoteEndpointsVersion == null)
                {
                    var message = string.Format("Could not get MET/TEAM remote endpoints version required.");
                    ShowVellavanError(message);
                    return false;
                }

                // A non-numeric setting makes int.Parse throw. The outer catch logs it and SignIn
                // returns false.
                var requiredVersion = int.Parse(requiredRemoteEndpointsVersion);

                try
                {
                    // Any failure while fetching the server version is turned into 0, which the
                    // next check reports as unreachable endpoints.
                    remoteEndpointsVersion = GetVellavanRemoteEndpointsVersion();
                }
                catch (Exception ex)
                {
                    // Most like a version issue
                    LogException(ex, "SignIn (version)");
                    remoteEndpointsVersion = 0;
                }

                // 0 stands for both a failed fetch and a server that reports version 0, and both
                // stop sign-in here.
                if (remoteEndpointsVersion == 0)
                {
                    var message = string.Format(
                        "Could not get MET/TEAM remote endpoints version. Make sure Forms Authentication is disabled in IIS for the MET/TEAM web site." +
                        "{0}This version of MET/CAL requires MET/TEAM with remote endpoints version of {1}",
                        Environment.NewLine, requiredVersion);
                    ShowVellavanError(message);
                    return false;
                }

                if (!IsVellavanVersionValid(remoteEndpointsVersion, requiredVersion))
                {
                    // When the server is behind, e.g. required 5 and server 4, produceToUpgrade is
                    // "MET/CAL" and productThatNeedsUpgrade is "MET/TEAM". When the server is
                    // ahead, the two names swap. Both go into the fourth message in that order.
                    var produceToUpgrade = remoteEndpointsVersion < requiredVersion ? "MET/CAL" : "MET/TEAM";
                    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                    var productThatNeedsUpgrade = produceToUpgrade == "MET/CAL" ? "MET/TEAM" : "MET/CAL";

                    // The mismatch text is built from four localized templates: the server name
                    // and URI, the required version, the server's version, and the two product
                    // names.
                    var explanationMessage = new StringBuilder();
                    explanationMessage.AppendLine(string.Format(L.Instance.__("SERVER_VERSION_MISMATCH_MSG1"), "MET/TEAM", _vellavanUri));
                    explanationMessage.AppendLine();
                    explanationMessage.AppendLine(String.Format(L.Instance.__("SERVER_VERSION_MISMATCH_MSG2"), string.Format("{0}", requiredVersion)));
                    explanationMessage.AppendLine(String.Format(L.Instance.__("SERVER_VERSION_MISMATCH_MSG3"), "MET/TEAM", string.Format("{0}", remoteEndpointsVersion)));
                    explanationMessage.AppendLine();
                    explanationMessage.AppendLine(String.Format(L.Instance.__("SERVER_VERSION_MISMATCH_MSG4"), produceToUpgrade, productThatNeedsUpgrade));

                    ShowVellavanError(explanationMessage.ToString());
                    return false;
                }

                try
                {
                    // A failure reading the Windows authentication setting is only logged, and
                    // sign-in goes on.
                    GetWinAuthEnabledSetting();
                }
                catch (Exception ex)
                {
                    // Log this error, but don't stop trying to log into VellaVan.
                    LogException(ex, "SignIn (WinAuth)");
                }

                // These fields are cleared before the browser opens, so a token left from an
                // earlier session cannot make the check after the dialog pass.
                AccessToken = null;
                SessionId = null;
                UserId = null;
                UserName = null;
                UserFullName = null;

                var workstationName = Environment.MachineName;
                StorageLogger.Log("Logging in from workstation " + workstationName + "...", LogVerbosity.Minimal);

                var authCredentialsQueryStringAppend = String.Empty;
                // if useAuthCredentials = true pass credentials to this function and use those instead of asking for user credentials.
                if (!string.IsNullOrWhiteSpace(credentials))
                {
                    // Every "auth=" in the argument is removed, so "auth=abc" becomes "abc". The
                    // cleaned value is stored in AuthCredentials only when that property is blank,
                    // so an existing value is kept.
                    credentials = credentials.Replace("auth=", string.Empty);
                    //  We will treat credentials from Command line differently
                    //  They will need to be set in AuthCredentials (which is empty in this case) 
                    if (string.IsNullOrWhiteSpace(AuthCredentials))
                    {
                        AuthCredentials = credentials;
                    }
                }
                // "&auth=" is appended in every case. A null or blank argument gives "&auth=" with
                // no value, because concatenating null adds nothing.
                authCredentialsQueryStringAppend = "&auth=" + credentials;

                var facilityQueryStringAppend = string.Empty;

                // facilityUID is optional;  Default setting doesn't have this..
                Guid facilityUidParsedOutput;
                // Only a value that parses as a Guid adds the facility parameter. Null, empty or
                // malformed values leave it out of the URL.
                if (Guid.TryParse(facilityUID, out facilityUidParsedOutput))
                {
                    facilityQueryStringAppend = "&facilityUID=" + facilityUID;
                }

                // The flag is set before the dialog and reset only at the end of the successful
                // path inside the try below.
                awaitingUserInput = true;
                Guid? browserUid = null;

                try
                {
                    // Both handlers are attached before the browser exists and removed in the
                    // finally block, so they act only during this dialog. The token and user
                    // fields checked after the dialog were cleared above and are not set again in
                    // this method.
                    _embeddedBrowser.BrowserNavigation += CatchBrowserNavigationComplete;
                    _embeddedBrowser.BrowserClosing += ClosingHandler;

                    // If CreateBrowser returns no id, no page is shown, AccessToken stays null,
                    // and the check below returns false.
                    browserUid = _embeddedBrowser.CreateBrowser(
                        null,
                        showReloadButton: false,
                        showExportDialog: false,
                        placement: WindowStartupLocation.CenterScreen);

                    if (browserUid.HasValue)
                    {
                        var signUrl = new Uri(_vellavanUri, "metcal/SignIn");
                        // With workstation PC1, credentials "abc" and no facility, the address is
                        // the server's metcal/SignIn?workstationName=PC1&auth=abc. The checks
                        // below run after ShowDialog returns.
                        _embeddedBrowser.ShowDialog(browserUid.Value,
                            string.Format("{0}?workstationName={1}{2}{3}",
                                          signUrl, workstationName, authCredentialsQueryStringAppend, facilityQueryStringAppend),
                            L.Instance.__("Log_In"),
                            SignInBrowserWidth,
                            SignInBrowserHeight);
                    }

                    // A blank token means the page closed without completing sign-in. False is
                    // returned with no message.
                    if (string.IsNullOrWhiteSpace(AccessToken))
                    {
                        return false;
                    }

                    // A token without a full user name or active facility name still counts as
                    // failure. The error is shown, SignOut sends the token back to the server and
                    // clears the fields, and false is returned.
                    if (string.IsNullOrWhiteSpace(UserFullName) || string.IsNullOrWhiteSpace(ActiveFacilityName))
                    {
                        var explanationMessage = new StringBuilder();
                        explanationMessage.AppendLine(L.Instance.__("SIGN_IN_FAILURE_MSG"));
                        StorageLogger.Log("SignIn: User Full Name and/or Active Facility Name could not be retrieved successfully.", LogVerbosity.Normal);
                        explanationMessage.AppendLine(" - " + L.Instance.__("FAILED_GETTING_FULL_USER_NAME_OR_ACTIVE_FACILITY_NAME_MSG"));

                        MCMessageBox.ShowErrorDialog(explanationMessage.ToString());
                        SignOut();
                        return false;
                    }

                    // Both flags are set only after the token, user name and facility name checks
                    // have passed.
                    signedIn = true;
                    _licenseAllocated = true;
                    StorageLogger.Log(string.Format("SignIn: SignedIn: {0} LicenseAllocated: {1} Access token: {2} Session ID: {3}",
                        signedIn, _licenseAllocated, !string.IsNullOrWhiteSpace(AccessToken), !string.IsNullOrWhiteSpace(SessionId)), LogVerbosity.Minimal);

                    // Groups and the security configuration are loaded after the flags are set. An
                    // exception from here to the end of the try is logged by the catch below, and
                    // false is returned.
                    UserGroups = GetUsersGroups();
                    SetSecurityConfiguration(true);

                    // Units and formats are fetched only when the cached list is null or empty, so
                    // a later sign-in reuses lists already loaded.
                    if (Units == null || Units.Count == 0)
                    {
                        Units = CacheUnits();
                    }

                    if (Formats == null || Formats.Count == 0)
                    {
                        Formats = GetFormats();
                    }

                    awaitingUserInput = false;
                }
                catch (Exception ex)
                {
                    LogException(ex, "Prompting for SignIn");
                    return false;
                }
                finally
                {
                    // The finally block runs on every exit, including the early returns above, so
                    // the handlers are always detached and any created browser is always closed.
                    _embeddedBrowser.BrowserNavigation -= CatchBrowserNavigationComplete;
                    _embeddedBrowser.BrowserClosing -= ClosingHandler;
                    if (browserUid.HasValue)
                    {
                        _embeddedBrowser.CloseBrowser(browserUid.Value);
                    }
                }

                // This line is reached only after a full sign-in. It loads the asset Find page
                // with the new token into the background browser. If _backgroundBrowserUid is
                // null, .Value throws, the outer catch logs it, and false is returned.
                _embeddedBrowser.Show(_backgroundBrowserUid.Value, string.Format("{0}metcal/Find?Type=Asset&Title=Select Asset&access_token={1}", _vellavanUri, AccessToken),
                    string.Empty, true, 1024, 1024);

                return true;
            }
            catch (Exception e)
            {
                LogException(e, "SignIn");
                return false;
            }
        }

        private void ShowVellavanError(string message)
        {
            // Logs the message and then shows it in a modal error box. Each early failure in
            // SignIn uses this.
            StorageLogger.Log("ShowVellavanError", LogVerbosity.Normal);
            StorageLogger.Log("  Message: " + message, LogVerbosity.Minimal);
            MCMessageBox.ShowErrorDialog(message);
        }

        /// <summary>
        /// Signs a user out of the MET/TEAM web service
        /// </summary>
        public bool SignOut()
        {
            StorageLogger.Log("SignOut", LogVerbosity.Normal);
            try
            {
                // The token travels in the query string. If AccessToken is null, the URL ends in
                // "access_token=".
                var request = WebRequest.Create(new Uri(_vellavanUri, "metcal/SignOut?access_token=" + AccessToken));
                request.UseDefaultCredentials = true;
                // Closed at once: an open response holds one of the two connections to the server.
                HttpStatusCode status;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    status = response.StatusCode;
                }

                // The fields are cleared only when the server sent a response. HttpWebRequest
                // throws WebException for error statuses, which skips this and returns false.
                // UserId and UserName are not touched here.
                ActiveFacilityName = null;
                UserFullName = null;
                AccessToken = null;
                SessionId = null;

                // True only for status 200. Any other success or redirect status still clears the
                // fields but returns false.
                return status == HttpStatusCode.OK;
            }
            catch (WebException wex)
            {
                LogException(wex);
                return false;
            }
            catch (Exception ex)
            {
                LogException(ex, "SignOut");
                return false;
            }
        }

        #endregion

        #region IMetcalStorage Members

        #region Procedures

        /// <summary>
        /// RestoreConnection throwing OperationCanceledException returns null. Any other exception
        /// is also logged and returns null, so callers see cancel and failure the same way.
        /// </summary>
        public string GetProcedureForType(string typeUid)
        {
            StorageLogger.Log("GetProcedureForType", LogVerbosity.Normal);
            StorageLogger.Log("  Type: " + typeUid, LogVerbosity.Minimal);

            try
            {
                try
                {
                    StorageLogger.Log("GetProcedureForType - Checking connection...", LogVerbosity.Normal);
                    RestoreConnection();
                }
                catch (OperationCanceledException ex)
                {
                    LogException(ex, "GetProcedureForType");
                    return null;
                }

                // The path is relative. GetUidFromBrowser joins it to _vellavanUri. typeUid is
                // inserted as given.
                var url = "metcal/FindProcedure?nTypeUID=" + typeUid + "&access_token=" + AccessToken;
                var title = L.Instance.__("SELECT_VELLAVAN_PROC");
                return GetUidFromBrowser(url, title);
            }
            catch (Exception e)
            {
                LogException(e, "GetProcedureForType");
                return null;
            }
        }

        private string GetUidFromBrowser(string url, string title)
        {
            StorageLogger.Log("GetUidFromBrowser ", LogVerbosity.Minimal);
            // Every occurrence of the token is masked with "***" before logging. Masking is
            // skipped when the URL is null or the token is empty, because String.Replace throws on
            // an empty search string.
            StorageLogger.Log("  url: " + (url == null || string.IsNullOrEmpty(AccessToken) ? url : url.Replace(AccessToken, "***")), LogVerbosity.Minimal);
            StorageLogger.Log("  title: " + title, LogVerbosity.Minimal);

            // _selectedUid is cleared before the dialog, so the result is null unless a value is
            // set while the page is open.
            string uid = _selectedUid = null;
            Guid? browserUid = null;

            try
            {
                _embeddedBrowser.BrowserNavigation += CatchBrowserNavigationComplete;
                // The browser is owned by the main window. Whether it offers an export dialog
                // comes from PromptToSelectDownloadLocation in the configuration.
                browserUid = _embeddedBrowser.CreateBrowser(showReloadButton: true, showExportDialog: MetcalConfigurationManager.Instance.PromptToSelectDownloadLocation, placement: WindowStartupLocation.CenterOwner, parent: WindowHelper.MainWindow);

                if (browserUid.HasValue)
                {
                    Uri uri = new Uri(_vellavanUri, url);
                    _embeddedBrowser.ShowDialog(browserUid.Value, uri.ToString(), title, StandardBrowserWidth, StandardBrowserHeight);
                }
            }
            catch (Exception e)
            {
                // Browser errors are only logged. The method still reads _selectedUid below, so a
                // value set before the error is still returned.
                LogException(e, "Getting Uid from browser");
            }
            finally
            {
                _embeddedBrowser.BrowserNavigation -= CatchBrowserNavigationComplete;
                if (browserUid.HasValue)
                {
                    _embeddedBrowser.CloseBrowser(browserUid.Value);
                }
            }

            uid = _selectedUid;
            StorageLogger.Log("Uid selected: " + uid, LogVerbosity.Minimal);
            return uid == null ? null : uid;
        }

        #endregion

        #region Assets

        /// <summary>
        /// Launches the MET/TEAM asset finder
        /// </summary>
        /// <returns>Null on cancel, otherwise an IAsset representing user selection</returns>
        public IAsset SelectAsset()
        {
            // Returns null on cancel, on failure, or when no uid comes back. Otherwise it loads
            // the chosen asset through GetAssetByUid with both flags true.
            StorageLogger.Log("SelectAsset", LogVerbosity.Normal);
            try
            {
                try
                {
                    StorageLogger.Log("SelectAsset - Checking connection...", LogVerbosity.Minimal);
                    RestoreConnection();
                }
                catch (OperationCanceledException ex)
                {
                    LogException(ex, "SelectAsset operation canceled");
                    return null;
                }
                // The localized title is URL-encoded as UTF-8 because it can contain spaces or
                // non-ASCII characters. The same text, unencoded, becomes the window title.
                var url = "metcal/Find?Type=Asset&Title=" + HttpUtility.UrlEncode(L.Instance.__("SELECT_ASSET"), System.Text.Encoding.UTF8) + "&access_token=" + AccessToken;
                var title = L.Instance.__("SELECT_ASSET");
                var uid = GetUidFromBrowser(url, title);

                return uid == null ? null : GetAssetByUid(uid, true, true);
            }
            catch (Exception e)
            {
                LogException(e, "SelectAsset");
                return null;
            }
        }

        #endregion

        #region Call Sheets

        private CallSheet SelectCallSheetForAsset(Guid assetUid)
        {
            // Unlike the other selectors, unexpected exceptions are logged and rethrown. Only
            // cancellation of RestoreConnection returns null.
            StorageLogger.Log("SelectCallSheetForAsset", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  Asset ID: {0}", assetUid), LogVerbosity.Minimal);
            try
            {
                try
                {
                    StorageLogger.Log("SelectCallSheetForAsset - Checking connection...", LogVerbosity.Minimal);
                    RestoreConnection();
                }
                catch (OperationCanceledException ex)
                {
                    LogException(ex, "SelectCallSheetForAsset operation canceled");
                    return null;
                }

                var url = String.Format("metcal/FindCallSheet?nAssetUID={0}&access_token={1}", assetUid, AccessToken);
                var title = L.Instance.__("SELECT_WORK_ORDER");
                var callSheetUid = GetUidFromBrowser(url, title);

                if (callSheetUid == null)
                {
                    return null;
                }

                // The initial value is always overwritten by TryParse. A returned string that
                // isn't a Guid yields null.
                Guid uid = KnownGuids.GuidNewRecord;
                if (!Guid.TryParse(callSheetUid, out uid))
                {
                    return null;
                }

                // Single throws when no call sheet or more than one has that id. The catch logs it
                // and rethrows it to the caller.
                return dataContext.CallSheets.Where(cs => cs.nCallSheetUID == uid).Single();
            }
            catch (Exception e)
            {
                LogException(e, "SelectCallSheetForAsset");
                throw;
            }
        }

        public void EditCalibration(ICalibration calibration, bool showModal = true)
        {
            StorageLogger.Log("EditCalibration", LogVerbosity.Normal);
            try
            {
                try
                {
                    StorageLogger.Log("EditCalibration - Checking connection...", LogVerbosity.Minimal);
                    RestoreConnection();
                }
                catch (OperationCanceledException ex)
                {
                    LogException(ex, "EditCalibration operation canceled");
                    return;
                }
                // `as` yields null for a null argument and for any type other than MtsCalibration.
                // Both cases throw here, are logged by the outer catch, and are rethrown.
                var mtsCalibration = calibration as MtsCalibration;
                if (mtsCalibration == null)
                {
                    throw new NullReferenceException();
                }
                var uid = mtsCalibration.CallSheet.nCallSheetUID.ToString();
                var url = "metcal/Edit?Type=Callsheet&UID=" + uid + "&access_token=" + AccessToken;
                var title = L.Instance.__("EDIT_WORK_ORDER");

                Guid? browserUid = null;

                try
                {
                    _embeddedBrowser.BrowserNavigation += CatchBrowserNavigationComplete;
                    browserUid = _embeddedBrowser.CreateBrowser(showReloadButton: true, showExportDialog: MetcalConfigurationManager.Instance.PromptToSelectDownloadLocation,
                        placement: WindowStartupLocation.CenterOwner, parent: WindowHelper.MainWindow);

                    if (browserUid.HasValue)
                    {
                        Uri uri = new Uri(_vellavanUri, url);

                        // Both branches block. The modeless branch checks every 100 ms whether the
                        // window has closed and pumps WPF events in between, so the UI stays
                        // responsive.
                        if (showModal)
                        {
                            _embeddedBrowser.ShowDialog(browserUid.Value, uri.ToString(), title, WorkOrderBrowserWidth, WorkOrderBrowserHeight);
                        }
                        else
                        {
                            _embeddedBrowser.Show(browserUid.Value, uri.ToString(), title, false, WorkOrderBrowserWidth, WorkOrderBrowserHeight);
                            while (!_embeddedBrowser.IsBrowserClosed(browserUid.Value))        //is displayed modelessly here
                            {
                                Thread.Sleep(100);
                                EventProcessing.WpfDoEvents();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Browser errors are only logged, so the call sheet is still reloaded below.
                    LogException(e, "Editing Work Order");
                }
                finally
                {
                    _embeddedBrowser.BrowserNavigation -= CatchBrowserNavigationComplete;
                    if (browserUid.HasValue)
                    {
                        _embeddedBrowser.CloseBrowser(browserUid.Value);
                    }
                }

                // Reloading after the window closes picks up edits made on the web page.
                // GetCallSheet returns null for a record that is now deleted or inactive, and that
                // null replaces the reference.
                mtsCalibration.CallSheet = GetCallSheet(mtsCalibration.CallSheet.nCallSheetUID);
            }
            catch (Exception e)
            {
                LogException(e, "EditCalibration");
                throw;
            }
        }

        #endregion

        #region Events

        internal AssetService GetLatestCalibration(Guid uid)
        {
            // Matches an active, undeleted service row of an active, undeleted calibration service
            // type for the asset. No sort is applied, so FirstOrDefault returns the first row the
            // query yields. Errors return null instead of throwing.
            StorageLogger.Log("GetLatestCalibration", LogVerbosity.Normal);
            try
            {
                return dataContext.AssetServices.Where(ass => ass.ServiceType.cServiceType == CALIBRATION && ass.ServiceType.lDeleted == 0 && ass.ServiceType.lActive != 0 && ass.lDeleted == 0 && ass.lActive != 0 &&
                    ass.nAssetUID == uid)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                LogException(e, "GetLatestCalibration");
                return null;
            }
        }

        public bool AssetInCal(string number)
        {
            StorageLogger.Log("AssetInCal", LogVerbosity.Normal);
            StorageLogger.Log("  Asset: " + number, LogVerbosity.Minimal);
            try
            {
                // A null number is not in calibration. Any other failure, including an asset that
                // isn't an MtsAsset, throws and is rethrown after logging.
                if (number == null) return false;

                var asset = GetAsset(number, false) as MtsAsset;
                var latestCalibration = GetLatestCalibration(asset.MtcAsset.nAssetUID);

                if (latestCalibration == null)
                {
                    return false;
                }

                // An interval of "0" with unit "None" counts as in calibration no matter what the
                // next date is.
                if (latestCalibration.cInterval == "0" && latestCalibration.cIntervalUOM == "None")
                {
                    return true;
                }

                if (!latestCalibration.tNextMaintDate.HasValue)
                {
                    return false;
                }

                // Only the presence of this system-default key matters. Its value is never read.
                bool ignoreTimeOnInCalCheck =
                    GetSystemDefaults().ContainsKey("Ignore time on In Calibration check");

                StorageLogger.Log(string.Format("SD Ignore time on In Calibration check: {0}", ignoreTimeOnInCalCheck), LogVerbosity.Minimal);

                // Next date today at 08:00 UTC, checked at 10:00 UTC: the date-only comparison
                // returns true and the full comparison returns false.
                if (ignoreTimeOnInCalCheck)
                {
                    return DateTime.Compare(DateTime.UtcNow.Date, latestCalibration.tNextMaintDate.Value.Date) <= 0;
                }
                return DateTime.Compare(DateTime.UtcNow, latestCalibration.tNextMaintDate.Value) <= 0;
            }
            catch (Exception e)
            {
                LogException(e, "AssetInCal");
                throw;
            }
        }

        #endregion

        #region Call sheets

        private void SetCalInterval(MtsAsset asset)
        {
            // Copies the interval, its unit letter and the next maintenance date from the asset's
            // service record onto the asset. The asset is left unchanged when there is no record
            // or the unit is null.
            StorageLogger.Log("SetCalInterval", LogVerbosity.Normal);
            StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer, LogVerbosity.Minimal);
            try
            {
                var assetService = GetLatestCalibration(asset.MtcAsset.nAssetUID);
                if (assetService != null && assetService.cIntervalUOM != null)
                {
                    string recallIntervalUnits = null;
                    string unitsOfMeasure = assetService.cIntervalUOM.ToLower();
                    // Units are lowercased first, so "M" and "Months" both map to "m". Any unit
                    // outside the five letters and five words maps to null, and the method returns
                    // without changes.
                    if (unitsOfMeasure == "d" || unitsOfMeasure == "w" || unitsOfMeasure == "m" || unitsOfMeasure == "u" || unitsOfMeasure == "n")
                    {
                        recallIntervalUnits = unitsOfMeasure;
                    }
                    else switch (unitsOfMeasure)
                    {
                        case "days":
                            recallIntervalUnits = "d";
                            break;
                        case "weeks":
                            recallIntervalUnits = "w";
                            break;
                        case "months":
                            recallIntervalUnits = "m";
                            break;
                        case "uses":
                            recallIntervalUnits = "u";
                            break;
                        case "none":
                            recallIntervalUnits = "n";
                            break;
                        default:
                            recallIntervalUnits = null;
                            break;
                    }
                    double recallInterval;
                    // cInterval is parsed as a double under the current culture. A blank or
                    // unparsable value leaves the asset unchanged.
                    if (string.IsNullOrWhiteSpace(recallIntervalUnits) || string.IsNullOrWhiteSpace(assetService.cInterval) ||
                        !double.TryParse(assetService.cInterval, out recallInterval))
                    {
                        return;
                    }
                    // "12" is accepted as 12. "1.5" shows an error naming the asset and the
                    // interval, and nothing is copied.
                    if (Math.Floor(recallInterval) != recallInterval)
                    {
                        MCMessageBox.ShowErrorDialog(L.Instance.__("ASSET_SERVICE_INTERVAL_CONTAINS_DECIMAL") + Environment.NewLine + Environment.NewLine +
                            asset.Number + Environment.NewLine + assetService.cInterval + " " + unitsOfMeasure);
                        return;
                    }
                    asset.RecallInterval = (int)recallInterval;
                    asset.RecallIntervalUnits = recallIntervalUnits;
                    asset.NextMaintDate = assetService.tNextMaintDate;
                }
            }
            catch (Exception e)
            {
                LogException(e, "SetCalInterval");
                throw;
            }
        }

        private CallSheet CreateCallSheet(Guid assetUID)
        {
            StorageLogger.Log("CreateCallSheet", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  Asset ID: {0}", assetUID), LogVerbosity.Minimal);

            try
            {
                // Up to five requests are made. Every pass decrements tryCount, including passes
                // skipped by continue, because continue in a do-while still evaluates the loop
                // condition.
                var callSheetUid = Guid.Empty;
                string response = string.Empty;
                var tryCount = 5;
                do
                {
                    // The connection is restored before every attempt. Its exceptions, including
                    // cancellation, end the loop and are rethrown after logging.
                    RestoreConnection();
                    using (var client = new MtsWebClient())
                    {
                        client.UseDefaultCredentials = true;
                        client.Headers.Add("AccessToken", AccessToken);
                        client.QueryString.Add("id", assetUID.ToString());
                        client.QueryString.Add("nActiveFacilityUID", ActiveFacility);
                        client.QueryString.Add("nUserUID", UserId);

                        // The leading slash makes the path start at the server root, so any path
                        // part of _vellavanUri is dropped. The relative "metcal/..." URLs
                        // elsewhere keep it instead.
                        Uri url = new Uri(_vellavanUri, "/Remote/CreateCallsheet");

                        var data = client.DownloadData(url);
                        response = Encoding.UTF8.GetString(data);
                        tryCount--;
                    }

                    if (IsResponseUnexpected(response))
                    {
                        continue;
                    }

                    // The loop ends on the first response that parses as a Guid. Otherwise it runs
                    // until the attempts are used up.
                    if (Guid.TryParse(response, out callSheetUid))
                    {
                        break;
                    }
                } while (tryCount > 0);

                // A failed TryParse leaves Guid.Empty. Whatever Guid remains is checked with
                // GuidHandler.IsNewRecord before the call sheet is loaded.
                if (GuidHandler.IsNewRecord(callSheetUid))
                {
                    throw new ApplicationException("Cannot retrieve CallSheet for Asset ID: " + assetUID);
                }

                return GetCallSheet(callSheetUid);
            }
            catch (Exception e)
            {
                LogException(e, "CreateCallSheet");
                throw;
            }
        }

        public CallSheet GetCallSheet(Guid callSheetUID)
        {
            StorageLogger.Log("GetCallSheet", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  ID: {0}", callSheetUID), LogVerbosity.Minimal);

            try
            {
                // Only an active, undeleted call sheet is returned. A missing one is logged and
                // returns null, and query errors are rethrown.
                var callSheet = dataContext.CallSheets.Where(c => c.nCallSheetUID == callSheetUID && c.lDeleted == 0 && c.lActive != 0).FirstOrDefault();
                if (callSheet == null)
                {
                    StorageLogger.Log(string.Format("Unable to find Work Order for ID {0}", callSheetUID), LogVerbosity.Minimal);
                    return null;
                }
                return callSheet;
            }
            catch (Exception e)
            {
                LogException(e, "GetCallSheet");
                throw;
            }
        }

        private CallSheetEx GetCallSheetEx(Guid callSheetExUID)
        {
            StorageLogger.Log("GetCallSheetEx", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  ID: {0}", callSheetExUID), LogVerbosity.Minimal);

            try
            {
                // Same rules as GetCallSheet, applied to the CallSheetEx table.
                var callSheet = dataContext.CallSheetEx.Where(c => c.nCallSheetExUID == callSheetExUID && c.lDeleted == 0 && c.lActive != 0).FirstOrDefault();
                if (callSheet == null)
                {
                    StorageLogger.Log(string.Format("Unable to find Work Order Ex for ID {0}", callSheetExUID), LogVerbosity.Minimal);
                    return null;
                }
                return callSheet;
            }
            catch (Exception e)
            {
                LogException(e, "GetCallSheetEx");
                throw;
            }
        }

        public CallSheetResult GetFirstResult(Guid callSheetUID)
        {
            StorageLogger.Log("GetFirstResult", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  for ID: {0}", callSheetUID), LogVerbosity.Minimal);

            try
            {
                // Search through the results of the work order to find the one
                // with the matching description that we created.
                var result = dataContext.CallSheetResults
                    .Where(c => c.nCallSheetUID == callSheetUID && c.cDescription == "MET/CAL Results" &&
                        c.lDeleted == 0 && c.lActive != 0)
                    .FirstOrDefault();

                if (result == null)
                {
                    StorageLogger.Log(string.Format("No results found for work order ID {0}", callSheetUID), LogVerbosity.Minimal);
                    return null;
                }
                return result;
            }
            catch (Exception e)
            {
                LogException(e, "GetFirstResult");
                throw;
            }
        }

        #endregion

        #region Procedure

        private Guid? GetProcedureUid(string procedureName, string revision, string md5)
        {
            StorageLogger.Log("GetProcedureUid", LogVerbosity.Normal);
            StorageLogger.Log("  Procedure: " + procedureName, LogVerbosity.Minimal);
            StorageLogger.Log("  Revision: " + revision, LogVerbosity.Minimal);
            StorageLogger.Log("  MD5: " + md5, LogVerbosity.Minimal);

            try
            {
                // Delegates to GetProcedure with its last flag true. Only the id of a found
                // procedure is kept, and null means none matched.
                var procedure = GetProcedure(procedureName, revision, md5, true);
                return procedure != null ? new Guid?(procedure.nProcedureUID) : null;
            }
            catch (Exception e)
            {
                LogException(e, "GetProcedureUid");
                throw;
            }
        }
        #endregion
        #endregion
    }
}
