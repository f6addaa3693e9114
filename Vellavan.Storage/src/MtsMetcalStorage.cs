/*
 * Connects the MET/CAL side to a VELLAVAN server through two channels: an embedded Chromium
 * browser and an OData data context. The constructor first sets up the storage log and initializes
 * the browser. It then hooks the browser's password-prompt and navigation events, creates a hidden
 * background browser whose navigations to the metcal scheme report ping results, and builds the
 * data context last. Sign-in state lives in static flags and in the user properties, and the data
 * context reads AccessToken and UserId on every request. Group, unit and format lookups page
 * through server results by following continuation tokens.
 */
using L = Metcal.i18n.L;
using Permission = Metcal.Storage.Permission;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Diagnostics;
using System.Data.Services.Common;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using C = Selmetra.Calibration.Flukium;
using Json = Newtonsoft.Json.JsonConvert;
using JsonOptions = Newtonsoft.Json.Formatting;
using JsonSettings = Newtonsoft.Json.JsonSerializerSettings;
using M = Vellavan.Client;
using Vellavan.Client;
using Metcal.Storage;
using Newtonsoft.Json;
using System.Xml;
using System.Windows.Controls;

namespace Vellavan.Storage
{
    /// <summary>
    /// An *operational* class designed to connect to
    /// a VELLAVAN system.
    /// </summary>
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        #region Fields
        private bool _disposed = false;

        /// <summary>
        /// Backing store for SecurityConfig; it starts as an empty string rather than null, so
        /// readers get empty text until it is assigned.
        /// </summary>
        private string _securityConfigString = string.Empty;

        /// <summary>
        /// Compared against Uri.Scheme after ToLower(), so an upper-case letter here would stop the
        /// background-browser checks from ever matching.
        /// </summary>
        private const string Scheme = "metcal"; // must be lower case
        private readonly Stopwatch swSaveResults = new Stopwatch();
        private const int DEFAULT_VERSION = 0;

        /// <summary>
        /// Static, so every instance in the process shares one license flag. The timeout and
        /// repeated ping-failure paths clear it, and while it is false the navigation handler calls
        /// ReallocateLicense.
        /// </summary>
        private static bool _licenseAllocated = false;
        private readonly string _browserLanguage = "en-US";

        /// <summary>
        /// Taken from FlukiumBrowser.Instance rather than created here; the constructor sets its
        /// app name, logger and folders before calling Initialize.
        /// </summary>
        private C.FlukiumBrowser _embeddedBrowser = C.FlukiumBrowser.Instance;

        /// <summary>
        /// Base address for all server access; RecycleDataContext resolves the data service address
        /// against it.
        /// </summary>
        private readonly System.Uri _vellavanUri = null;

        /// <summary>
        /// Replaced wholesale by RecycleDataContext, and each new context gets its own set of
        /// request and logging handlers.
        /// </summary>
        private EmxWebRemoteDataContextExt dataContext;

        /// <summary>
        /// Null until the constructor's CreateBrowser call succeeds; the navigation handler acts
        /// only on events whose browser id equals this value.
        /// </summary>
        private Guid? _backgroundBrowserUid = null;

        private const double StandardBrowserWidth = 900;
        private const double StandardBrowserHeight = 550;

        private const double SignInBrowserHeight = 500;
        private const double SignInBrowserWidth = 600;
        private const double SignInBrowserMaxHeight = 1000;
        private const double SignInBrowserMaxWidth = 1200;

        private const double WorkOrderBrowserWidth = 1050;
        private const double WorkOrderBrowserHeight = 650;

        private const double PromptBrowserWidth = 1200;
        private const double PromptBrowserHeight = 800;

        /// <summary>
        /// Static. While true, the navigation handler ignores failure and timeout reports and skips
        /// license reallocation, so a sign-in in progress is not disturbed.
        /// </summary>
        private static bool awaitingUserInput = false;
        /// <summary>
        /// Static. It is set true on each pingsuccess report, and set false after a timeout or
        /// after more than ten ping failures in a row.
        /// </summary>
        private static bool signedIn = false;
        /// <summary>
        /// Per instance, unlike the static flags around it, and reset to zero by each successful
        /// ping.
        /// </summary>
        private int pingFailureCount = 0;

        private const string CALIBRATION = "Calibration";
        private const string CAL_REPAIR = "Cal/Repair";
        private const string AS_LEFT = "As Left";
        /// <summary>
        /// The escaped backslash makes the stored text Found\Left, with a single backslash.
        /// </summary>
        private const string FOUND_LEFT = "Found\\Left";
        private const string FAIL = "Fail";
        private const string FAIL_INDETERMINATE = "Fail Indeterminate";
        private const string INDETERMINATE = "Indeterminate";
        private const string PASS_INDETERMINATE = "Pass Indeterminate";
        private const string PASS = "Pass";

        private Dictionary<string, string> _sysDefaults;
        /// <summary>
        /// readonly fixes only the reference; entries can still be added and removed.
        /// </summary>
        private readonly Dictionary<Guid, bool> calprocs = new Dictionary<Guid, bool>();

        private AssetCache LastAsset;

        #endregion

        #region Unit and Format caching and management

        /// <summary>
        /// Holds a list of the same shape that CacheUnits returns.
        /// </summary>
        private IList<M.Unit> Units { get; set; }

        /// <summary>
        /// Same shape as the result of GetFormats: a format scale mapped to a format UID.
        /// </summary>
        private IDictionary<int, Guid> Formats { get; set; }

        #endregion

        /// <summary>
        /// user access token, issued during signin
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// user session, assigned during signin
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// user credentials, provided during signin
        /// </summary>
        public string AuthCredentials { get; private set; }

        /// <summary>
        /// user info, filled in during signin
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        ///  user's login name
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// user's full name
        /// </summary>
        public string UserFullName { get; private set; }
        /// <summary>
        /// user's active facility
        /// </summary>
        public string ActiveFacility { get; private set; }

        /// <summary>
        /// user's active facility name
        /// </summary>
        public string ActiveFacilityName { get; private set; }

        /// <summary>
        /// user's security groups
        /// </summary>
        public ISet<string> UserGroups { get; private set; }

        /// <summary>
        /// user's security config string
        /// </summary>
        public string SecurityConfig
        {
            get => _securityConfigString;
            private set => _securityConfigString = value;
        }

        private string groupRunUID;

        /// <summary>
        /// Each _update flag is paired with the string field after it; all flags start false and
        /// all values start null.
        /// </summary>
        private bool _csr_prompt_cStatus_update = false;
        private string _csr_prompt_cStatus = null;

        private bool _csr_prompt_cCallSheetResultType_update = false;
        private string _csr_prompt_cCallSheetResultType = null;

        private bool _csr_prompt_mNotes_update = false;
        private string _csr_prompt_mNotes = null;

        /// <summary>
        /// Taken from the constructor, 100 by default, and fixed for the life of the instance.
        /// </summary>
        private readonly int _chunkSize;

        /// <summary>
        /// creates browser & storage service instances
        /// </summary>
        public MtsMetcalStorage(string vellavanUrl, string browserLanguage = "en", int chunkSize = 100, bool isEditor = false)
        {
            // Logging is configured before anything else so that every later step, including
            // browser failures, lands in the storage log; the editor build prefixes the log name
            // with editor_.
            StorageLogger.SetLogDirectory(MetcalPath.LogFilesPath());
            StorageLogger.SetLogName((isEditor ? "editor_" : string.Empty) + "vellavan_storage");
            StorageLogger.Verbosity = MetcalConfigurationManager.Instance.LoggingLevel;
            StorageLogger.MaximumDays = MetcalConfigurationManager.Instance.LoggingAge;
            StorageLogger.LogFileSizeLimitBytes = MetcalConfigurationManager.Instance.LogFileSizeLimitBytes;
            StorageLogger.Enabled = true;
            StorageLogger.Log("************************************", LogVerbosity.Alarm);
            StorageLogger.Log("MtsMetcalStorage Startup", LogVerbosity.Alarm);
            StorageLogger.Log($"Application Version: {Assembly.GetExecutingAssembly().GetName().Version}", LogVerbosity.Alarm);
            StorageLogger.Log($"Storage Version: {Assembly.GetAssembly(typeof(MtsMetcalStorage)).GetName().Version}", LogVerbosity.Alarm);
            StorageLogger.Log($"  Verbosity: {StorageLogger.Verbosity}", LogVerbosity.Alarm);
            StorageLogger.Log($"  MaxDays: {StorageLogger.MaximumDays}", LogVerbosity.Alarm);
            StorageLogger.Log($"  SizeLimit: {StorageLogger.LogFileSizeLimitBytes} bytes", LogVerbosity.Alarm);
            StorageLogger.Log("************************************", LogVerbosity.Alarm);
            StorageLogger.Log("  URL: " + vellavanUrl, LogVerbosity.Warning);
            StorageLogger.Log("  Language: " + browserLanguage, LogVerbosity.Informational);
            // new Uri throws for a null, malformed or relative URL, so a bad address stops
            // construction before any browser work starts.
            _vellavanUri = new Uri(vellavanUrl);
            _browserLanguage = browserLanguage;
            _chunkSize = chunkSize;
            try
            {
                StorageLogger.Log($"Setting up Chromium embedded browser settings...", LogVerbosity.Informational);
                _embeddedBrowser.AppName = isEditor ? "MET/CAL-Editor" : "MET/CAL-Runtime";
                _embeddedBrowser.Logger = StorageLogger.GetInstance();
                _embeddedBrowser.LogFilesFolder = MetcalPath.LogFilesPath();
                _embeddedBrowser.DownloadsFolder = MetcalPath.GetDownloadsPath();
                _embeddedBrowser.Initialize(_browserLanguage, uniqueCache: true);
            }
            catch (Exception e)
            {
                // Initialization errors are logged and rethrown, so construction fails and no
                // half-configured instance is returned.
                LogException(e, "Initializing embedded browser");
                throw;
            }

            #region registering Browser events
            // Raised when a page asks for authentication; the user gets a modal dialog naming the
            // host and user.
            _embeddedBrowser.PasswordPrompt += (s, args) =>
            {
                StorageLogger.Log($"PasswordPrompt: { args.BrowserUid} User: { args.UserName} Host: { args.Host}", LogVerbosity.Informational);
                String title = L.Instance.__("AUTH_REQUIRED_TITLE");
                String message = string.Format(L.Instance.__("AUTH_REQUIRED_MSG"), args.Host, args.UserName);
                using (var prompt = new PasswordPrompt(title, message))
                {
                    StorageLogger.Log($"Showing password prompt...", LogVerbosity.Warning);
                    // ShowDialog returns a nullable bool. True hands the typed password back to
                    // the browser; any other result cancels the request and closes that browser.
                    if (prompt.ShowDialog().Value)
                    {
                        args.Password = prompt.Password;
                        // Only a placeholder is logged; the password text itself is never written.
                        StorageLogger.Log("Password: <hidden>", LogVerbosity.Warning);
                    }
                    else
                    {
                        args.Cancel = true;
                        _embeddedBrowser.CloseBrowser(args.BrowserUid);
                    }
                }
            };

            // Receives navigations from every browser, but only those from the background browser
            // are inspected; the rest are just logged.
            _embeddedBrowser.BrowserNavigation += (s, args) =>
            {
                StorageLogger.Log($"BrowserNavigation: {args.BrowserId}", LogVerbosity.Informational);
                if (args.BrowserId.Equals(_backgroundBrowserUid))
                {
                    StorageLogger.Log($"Background browser navigating: Scheme: {args.Uri.Scheme} Host: {args.Uri.Host}", LogVerbosity.Informational);
                    // The background page reports ping outcomes by navigating to the metcal scheme
                    // with host pingsuccess, pingfailure or timeout. Hosts are compared in lower
                    // case, and each of these navigations is cancelled so the page stays put.
                    if (args.Uri.Scheme.ToLower().Equals(Scheme))
                    {
                        if (args.Uri.Host.ToLower().Equals("pingsuccess"))
                        {
                            args.Cancel = true;
                            // A success clears the failure streak and marks the user signed in.
                            pingFailureCount = 0;
                            signedIn = true;
                        }
                        else if (args.Uri.Host.ToLower().Equals("pingfailure"))
                        {
                            StorageLogger.Log("Background browser ping failure due to ping error", LogVerbosity.Informational);
                            args.Cancel = true;
                            if (awaitingUserInput)
                            {
                                StorageLogger.Log("SignIn in process - ignoring ping result...", LogVerbosity.Informational);
                            }
                            else
                            {
                                // Pre-increment, so failures one through ten change nothing, and
                                // the eleventh consecutive failure (count 11 > 10) signs out and
                                // drops the license flag. The counter is not reset here, so every
                                // later failure also stays above ten.
                                if (++pingFailureCount > 10)
                                {
                                    signedIn = false;
                                    _licenseAllocated = false;
                                }
                            }
                        }
                        else if (args.Uri.Host.ToLower().Equals("timeout"))
                        {
                            StorageLogger.Log("Background browser timeout - session no longer valid", LogVerbosity.Informational);
                            args.Cancel = true;
                            if (awaitingUserInput)
                            {
                                StorageLogger.Log("SignIn in process - ignoring ping result...", LogVerbosity.Informational);
                            }
                            else
                            {
                                // Unlike a ping failure, a single timeout signs out at once.
                                signedIn = false;
                                _licenseAllocated = false;
                            }
                        }
                        // Runs after any metcal-scheme navigation, including a success or an
                        // unrecognised host, so a success that arrives while the license flag is
                        // still false also triggers reallocation.
                        if (!_licenseAllocated && !awaitingUserInput)
                        {
                            ReallocateLicense();
                        }
                    }
                }
            };
            #endregion
            try
            {
                StorageLogger.Log($"Creating background browser...", LogVerbosity.Informational);
                // Created only after the navigation handler is attached, so this browser's first
                // ping reports are caught; a null id is turned into an exception, logged and
                // rethrown.
                _backgroundBrowserUid = _embeddedBrowser.CreateBrowser(null, false, false, WindowStartupLocation.CenterScreen);
                if (_backgroundBrowserUid == null)
                {
                    throw new Exception("Failed to create background browser");
                }
            }
            catch (Exception e)
            {
                LogException(e, "Creating background browser");
                throw;
            }
            // Built last; its request handlers read AccessToken and UserId, which stay null until
            // sign-in assigns them.
            RecycleDataContext();

            StorageLogger.Log($"MtsMetcalStorage Startup complete", LogVerbosity.Informational);
        }

        /// <summary>
        /// Builds a fresh data context and wires its handlers; assigning the field drops any
        /// previous context.
        /// </summary>
        private void RecycleDataContext()
        {
            // The service name is resolved relative to the base URI: a base ending in /app/ keeps
            // app and appends RemoteDataService.svc, while a base ending in /app without the slash
            // has app replaced. Timeout 1800 is in seconds, thirty minutes. OverwriteChanges lets
            // server values replace tracked entity values on each read, and
            // IgnoreResourceNotFoundException turns a not-found query into an empty result.
            StorageLogger.Log($"RecycleDataContext", LogVerbosity.Warning);
            // create a data context for web
            dataContext = new EmxWebRemoteDataContextExt(new Uri(_vellavanUri, "RemoteDataService.svc"))
            {
                Credentials = WinAuthCredentials.GetCredentials(),
                IgnoreResourceNotFoundException = true,
                MergeOption = MergeOption.OverwriteChanges,
                Timeout = 1800
            };
            #region DataContext event handlers
            // add header info to each request
            dataContext.SendingRequest2 += (src, args) =>
            {
                // First of two SendingRequest2 handlers; they run in the order added, so headers
                // are set before the connection check below.
                StorageLogger.Log($"AttachHeaders event - Method: {args.RequestMessage.Method}  Request Uri: {args.RequestMessage.Url}", LogVerbosity.Informational);
                StorageLogger.Log($"  Method: {args.RequestMessage.Method}", LogVerbosity.Informational);
                StorageLogger.Log($"  Request Message Type: {args.RequestMessage.GetType()}", LogVerbosity.Informational);
                // Both handlers act only on HttpWebRequestMessage requests; any other message type
                // is only logged.
                if (args.RequestMessage is HttpWebRequestMessage requestMessage)
                {
                    HttpWebRequest webRequest = requestMessage.HttpWebRequest;

                    // The token and userid headers are added only when their values are non-blank,
                    // so requests made before sign-in go out without them.
                    if (!string.IsNullOrWhiteSpace(AccessToken))
                    {
                        StorageLogger.Log("Adding Access Token to header", LogVerbosity.Informational);
                        args.RequestMessage.SetHeader("token", AccessToken);
                    }
                    else
                    {
                        StorageLogger.Log($"No Access Token to add to header!", LogVerbosity.Informational);
                    }

                    if (!string.IsNullOrWhiteSpace(UserId))
                    {
                        args.RequestMessage.SetHeader("userid", UserId);
                    }

                    // requests must have a valid content-type header
                    if (string.IsNullOrWhiteSpace(webRequest.ContentType))
                    {
                        // Only a missing content type is filled in; an existing one is left
                        // untouched.
                        webRequest.ContentType = "multipart/form-data";
                    }

                    StorageLogger.Log($"Attached headers - Request content type: {webRequest.ContentType}", LogVerbosity.Informational);
                }
            };

            // check connection each time, as a requery costs much,
            // and network issues often are temporary.
            dataContext.SendingRequest2 += (src, args) =>
            {
                // Calls RestoreConnection before every request instead of waiting for a request to
                // fail.
                StorageLogger.Log($"SendingRequest - Checking Connection for OData event ({args.RequestMessage.Url})", LogVerbosity.Informational);
                StorageLogger.Log($"  ContentType: {args.RequestMessage.GetHeader("content-type")}", LogVerbosity.Informational);
                StorageLogger.Log($"  Method: {args.RequestMessage.Method}", LogVerbosity.Informational);
                StorageLogger.Log($"  Request Message Type: {args.RequestMessage.GetType()}", LogVerbosity.Informational);
                if (args.RequestMessage is HttpWebRequestMessage requestMessage)
                {
                    HttpWebRequest webRequest = requestMessage.HttpWebRequest;
                    StorageLogger.Log($"  ContentLength: {webRequest.ContentLength}", LogVerbosity.Informational);

                    try
                    {
                        // If RestoreConnection throws, the error is logged and the web request is
                        // aborted so it is not sent; the exception does not leave the handler.
                        RestoreConnection();
                    }
                    catch (Exception e)
                    {
                        LogException(e, "OData event");
                        StorageLogger.Log("SendingRequest - aborted", LogVerbosity.Informational);
                        webRequest.Abort();
                    }
                    StorageLogger.Log("SendingRequest - complete", LogVerbosity.Informational);
                }
            };

            void writingEntity(object src, ReadingWritingEntityEventArgs args)
            {
                StorageLogger.Log($"WritingEntity ({args.Entity})", LogVerbosity.Informational);
            }

            void readingEntity(object src, ReadingWritingEntityEventArgs args)
            {
                StorageLogger.Log($"ReadingEntity ({args.Entity})", LogVerbosity.Informational);
            }

            // Both entity handlers only log; entities pass through unchanged.
            dataContext.WritingEntity += writingEntity;
            dataContext.ReadingEntity += readingEntity;
            #endregion
        }


        /// <summary>
        /// pulls the user's list of groups from VELLAVAN
        /// </summary>
        private ISet<string> GetUsersGroups()
        {
            // Returns an empty set and makes no query when there is no user or when UserId is not
            // a GUID.
            StorageLogger.Log($"GetUsersGroups", LogVerbosity.Warning);
            // Case-insensitive, so group names that differ only in case count once.
            HashSet<string> groups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (UserId is null)
            {
                StorageLogger.Log("No user - no groups", LogVerbosity.Informational);
                return groups;
            }
            if (!Guid.TryParse(UserId, out Guid nUserUID))
            {
                StorageLogger.Log("Invalid UserID - no groups", LogVerbosity.Informational);
                return groups;
            }

            // Only active, undeleted memberships of this user are selected, and each is reduced to
            // its group name.
            var q = from module in dataContext.SecurityGroupMembers
                    where module.lActive != 0
                        && module.lDeleted == 0
                        && module.User.nUserUID == nUserUID
                    select new Permission()
                    {
                        Name = module.SecurityGroup.cGroupName
                    };

            // Count() runs as its own query before Execute, so the server is queried twice.
            StorageLogger.Log($"Groups found: {q.Count()}", LogVerbosity.Informational);
            var response = (QueryOperationResponse<Permission>)((DataServiceQuery<Permission>)q).Execute();
            StorageLogger.Log($"Parsing groups...", LogVerbosity.Informational);
            // The server may return results in pages. GetContinuation yields the next page's
            // token, or null after the last page. There is no exception handling here, so a query
            // failure reaches the caller, unlike CacheUnits and GetFormats.
            while (response != null)
            {
                foreach (Permission permission in response)
                {
                    groups.Add(permission.Name);
                }

                var token = response.GetContinuation();
                if (token == null)
                {
                    break;
                }
                response = dataContext.Execute<Permission>(token);
            }
            return groups;
        }

        /// <summary>
        /// create our own list only of active/undeleted units
        /// </summary>
        private IList<M.Unit> CacheUnits()
        {
            // Returns every active, undeleted unit, reading the server page by page.
            StorageLogger.Log($"CacheUnits", LogVerbosity.Warning);
            // Declared outside the try so units gathered before a failure are still returned.
            List<M.Unit> enumeratedUnits = new List<M.Unit>();
            try
            {
                StorageLogger.Log($"Querying active/undeleted units...", LogVerbosity.Informational);

                var q = from units in dataContext.Units
                        where units.lActive != 0
                            && units.lDeleted == 0
                        select units;

                StorageLogger.Log($"Units records found: {q.Count()}", LogVerbosity.Informational);
                var response = (QueryOperationResponse<M.Unit>)((DataServiceQuery<M.Unit>)q).Execute();
                int batch = 0;
                while (response != null)
                {
                    StorageLogger.Log($"Parsing units - Batch {++batch}...", LogVerbosity.Informational);
                    foreach (M.Unit unit in response)
                    {
                        // An ArgumentException while handling one unit is logged with that unit's
                        // fields, and the loop moves on to the next unit.
                        try
                        {
                            if (unit.cUnitSymbol == " " && unit.lDeleted == 0 && unit.lActive != 0)
                            {
                                enumeratedUnits.Add(unit);
                            }
                            else
                            {
                                enumeratedUnits.Add(unit);
                            }
                        }
                        catch (ArgumentException ae)
                        {
                            StorageLogger.Log($"CacheUnit Exception adding unit: {ae.Message} - Prefix: '{unit.cPrefix ?? "null"}'\tBase: '{unit.cBaseUnit ?? "null"}'\tSymbol: '{unit.cUnitSymbol ?? "null"}'\tCode: {unit.nCode}\tFactor: {unit.nConversionFactor}\tUID: {unit.nUnitUID}", LogVerbosity.Informational);
                        }
                    }

                    StorageLogger.Log("Getting next batch of units...", LogVerbosity.Informational);
                    var token = response.GetContinuation();
                    if (token == null)
                    {
                        StorageLogger.Log("No more units...", LogVerbosity.Informational);
                        break;
                    }
                    response = (QueryOperationResponse<M.Unit>)dataContext.Execute<M.Unit>(token);
                }
            }
            catch (Exception e)
            {
                // Any other failure ends the paging; the list gathered so far, possibly empty, is
                // returned instead of an exception.
                LogException(e, "CacheUnits");
            }
            StorageLogger.Log($"Total Units found: {enumeratedUnits.Count()}", LogVerbosity.Informational);
            // Every cached unit is logged in full at Informational level.
            foreach (M.Unit u in enumeratedUnits)
            {
                StorageLogger.Log($"  Prefix: '{u.cPrefix ?? "null"}'\tBase: '{u.cBaseUnit ?? "null"}'\tSymbol: '{u.cUnitSymbol ?? "null"}'\tCode: {u.nCode}\tFactor: {u.nConversionFactor}\tUID: {u.nUnitUID}", LogVerbosity.Informational);
            }

            return enumeratedUnits;
        }

        /// <summary>
        /// get all formats from the web service
        /// </summary>
        private IDictionary<int, Guid> GetFormats()
        {
            // Maps the format scale (nScale) to the format UID for every active, undeleted format.
            StorageLogger.Log($"GetFormats", LogVerbosity.Warning);
            Dictionary<int, Guid> enumeratedFormats = new Dictionary<int, Guid>();

            try
            {
                var q = from formats in dataContext.Formats
                        where formats.lActive != 0
                           && formats.lDeleted == 0
                        select formats;
                var response = (QueryOperationResponse<M.Format>)((DataServiceQuery<M.Format>)q).Execute();
                while (response != null)
                {
                    StorageLogger.Log($"Parsing formats...", LogVerbosity.Informational);
                    foreach (M.Format format in response)
                    {
                        try
                        {
                            // Dictionary.Add throws ArgumentException on a repeated key, and that
                            // exception is swallowed, so the first format seen for each scale
                            // wins. If formats A and B both have nScale 3 and A comes first, key 3
                            // holds A's UID.
                            enumeratedFormats.Add(format.nScale, format.nFormatUID);
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                    var token = response.GetContinuation();
                    if (token == null)
                    {
                        break;
                    }
                    response = (QueryOperationResponse<M.Format>)dataContext.Execute<M.Format>(token);
                }
            }
            catch (Exception e)
            {
                // As in CacheUnits, a failure is logged and the partly filled map is returned.
                LogException(e, "GetFormats");
            }
            StorageLogger.Log($"Total formats found: {enumeratedFormats.Count()}", LogVerbosity.Warning);
            return enumeratedFormats;
        }

        public bool DownloadLogFileArchive(string zipDir)
        {
            return false;
        }
    }
}
