/*
 * Connects the calibration client to a MET/CONNECT OData data service and web API, and logs each
 * step through StorageLogger. The constructor sets up logging, stores the service address in
 * lowercase and calls RecycleDataContext. That method builds the metconnectEntities context that
 * the queries here go through and hooks request events that add session headers. Unit, format and
 * call sheet queries filter on the lActive/lDeleted flags and page through QueryOperationResponse
 * continuation tokens on that shared context. Several interface members only log their arguments
 * and return empty or zero values, while DownloadLogFileArchive skips the context and saves a file
 * sent by the service's Info API.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Data.Services.Client;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using GuidHelper;
using RaldeNor;
using Metcal.Storage;
using File = System.IO.File;

namespace MetConnect.Storage
{
    #region Constructor and Destructor
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        private const int DEFAULT_VERSION = 0;
        private const int MAX_ASSET_LEN = 60;
        /// <summary>
        /// 300000 ms is 5 × 60 × 1000, the interval given to the _licenseDetailPing timer.
        /// </summary>
        private const int LICENSE_DETAIL_PING_TIME = 300000; // 5 minutes
        /// <summary>
        /// The constructor creates this timer and binds its Elapsed event to
        /// UpdateLicenseDetailUpdateTime, but it does not start it, so the heartbeat runs only once
        /// the timer is started.
        /// </summary>
        private readonly System.Timers.Timer _licenseDetailPing;
        private bool _disposed;
        #endregion

        #region Storage Members

        private readonly Uri _metconnectUri;
        /// <summary>
        /// Normally should be False, but the Editor sets to TRUE in order to do some things differently for EDITOR configure procedure changes and unit conversion charts
        /// </summary>
        private bool _isEditor;

        /// <summary>
        /// Fixed literal labels; CALIBRATION picks the service types that GetCalibrations joins
        /// call sheets against.
        /// </summary>
        private const string CALIBRATION = "Calibration";
        private const string CAL_REPAIR = "Cal/Repair";
        private const string FAIL = "Fail";
        private const string FAIL_INDETERMINATE = "Fail Indeterminate";
        private const string INDETERMINATE = "Indeterminate";
        private const string PASS_INDETERMINATE = "Pass Indeterminate";
        private const string PASS = "Pass";

        /// <summary>
        /// RecycleDataContext replaces this wholesale, and every query and update here reads the
        /// field at call time, so entities tracked by an older context are unknown to the new one.
        /// </summary>
        private metconnectEntities dataContext;
        private bool awaitingUserInput;
        private string prePromptJson;
        private string postPromptJson;
        /// <summary>
        /// Set once from the constructor argument, which defaults to 100.
        /// </summary>
        private readonly int _chunkSize;
        private AssetCache LastAsset;
        #endregion

        #region ISession
        /// <summary>
        /// Once non-blank, sent as the 'token' header on each HTTP request by the first
        /// SendingRequest2 handler.
        /// </summary>
        public string AccessToken { get; private set; }

        public string AuthCredentials { get; private set; }

        /// <summary>
        /// Sent as the 'userid' header whenever it is non-blank.
        /// </summary>
        public string UserId { get; private set; }

        public string UserName { get; private set; }

        public string UserFullName { get; private set; }

        public string ActiveFacility { get; private set; }

        public string ActiveFacilityName { get; private set; }
        #endregion

        #region IVersionControl

        /// <summary>
        /// Backed by _securityConfigString, which starts as an empty string rather than null.
        /// </summary>
        public string SecurityConfig
        {
            get { return _securityConfigString; }
            private set { _securityConfigString = value; }
        }

        private IList<Unit> Units { get; set; }
        /// <summary>
        /// Maps nScale to nFormatUID, in the shape GetFormats builds.
        /// </summary>
        private IDictionary<int, Guid> Formats { get; set; }

        /// <summary>
        /// Supplies the LicenceId that UpdateLicenseDetailUpdateTime looks up.
        /// </summary>
        private readonly ConnectionInfo _connectionInfo = new ConnectionInfo();
        private string _databaseIdentifier = string.Empty;
        private string _softwareSerialNumber = string.Empty;
        private readonly Stopwatch swSaveResults = new Stopwatch();

        #endregion

        #region Mobile Members
        private string _securityConfigString = string.Empty;
        /// <summary>
        /// Defaults to en-US and is overwritten by the constructor's browserLanguage argument;
        /// being readonly, it can change only there.
        /// </summary>
        private readonly string _browserLanguage = "en-US";
        private const string Scheme = "metcal"; // header scheme for all datasource uri's in metconnect files
        private const double SignInBrowserMaxHeight = 1000;
        private const double SignInBrowserMaxWidth = 1200;
        #endregion

        #region IExportStorage members

        /// <summary>
        /// Bound to the shared FlukiumBrowser.Instance at field initialisation, before the
        /// constructor body runs.
        /// </summary>
        private Selmetra.Calibration.Flukium.FlukiumBrowser _embeddedBrowser = Selmetra.Calibration.Flukium.FlukiumBrowser.Instance;

        #endregion

        #region IImportStorage

        private readonly bool signedIn = true;
        private string _groupRunUID = string.Empty;
        /// <summary>
        /// Metric prefix symbols from yocto (y) to yotta (Y), with micro given both as 'u' and 'µ';
        /// string matching is case-sensitive, so 'm' (milli) and 'M' (mega) stay distinct.
        /// </summary>
        private readonly List<string> _validPrefixes = new List<string> { "m", "u", "n", "p", "f", "a", "z", "y", "k", "M", "G", "T", "P", "E", "Z", "Y", "µ" };
        private readonly Dictionary<Guid, bool> calprocs = new Dictionary<Guid, bool>();
        #endregion
        /// <summary>
        /// Creates a Metconnect storage object
        /// </summary>
        /// <param name="browserLanguage">The culture string for the selected localization in MET/CAL. Used to set the IE browser language.</param>
        public ConMetcalStorage(string metconnectUri, string browserLanguage = "en-US", int chunkSize = 100, bool isEditor = false)
        {
            // Logging is configured before anything else so that later startup messages go to the
            // configured file.
            StorageLogger.SetLogDirectory(MetcalPath.LogFilesPath());
            _isEditor = isEditor;
            // Editor instances write to editor_metconnect_storage, which keeps their log apart
            // from the normal client's.
            StorageLogger.SetLogName((_isEditor ? @"editor_" : string.Empty) + @"metconnect_storage");
            StorageLogger.Verbosity = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.LoggingLevel;
            StorageLogger.MaximumDays = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.LoggingAge;
            StorageLogger.LogFileSizeLimitBytes = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.LogFileSizeLimitBytes;
            StorageLogger.Enabled = true;
            StorageLogger.Log("************************************", LogVerbosity.RTV2);
            StorageLogger.Log("ConMetcalStorage Startup", LogVerbosity.RTV2);
            StorageLogger.Log(string.Format("Application Version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version), LogVerbosity.RTV2);
            StorageLogger.Log(string.Format("Storage Version: {0}", System.Reflection.Assembly.GetAssembly(typeof(ConMetcalStorage)).GetName().Version), LogVerbosity.RTV2);
            StorageLogger.Log(string.Format("  Verbosity: {0}", StorageLogger.Verbosity), LogVerbosity.RTV2);
            StorageLogger.Log(string.Format("  MaxDays: {0}", StorageLogger.MaximumDays), LogVerbosity.RTV2);
            StorageLogger.Log(string.Format("  SizeLimit: {0} bytes", StorageLogger.LogFileSizeLimitBytes), LogVerbosity.RTV2);
            StorageLogger.Log("************************************", LogVerbosity.RTV2);
            StorageLogger.Log("  URI: " + metconnectUri, LogVerbosity.RTV1);
            this._chunkSize = chunkSize;
            // The whole address is lowercased before parsing, so any mixed case in path or query
            // is lost; RecycleDataContext below needs this field already set.
            this._metconnectUri = new Uri(metconnectUri.ToLower());
            this._browserLanguage = browserLanguage;
            // Must come after the _metconnectUri assignment because the context URI is built from
            // it.
            RecycleDataContext();
            _licenseDetailPing = new System.Timers.Timer(LICENSE_DETAIL_PING_TIME);
            _licenseDetailPing.Elapsed += (_, _) => UpdateLicenseDetailUpdateTime();

            // remove “100 Continue” expectation for all outbound HTTP calls
            System.Net.ServicePointManager.Expect100Continue = false;
            StorageLogger.Log("ConMetcalStorage Startup complete");
        }

        /// <summary>
        /// License heartbeat: finds the LicenseDetail whose nLicenseDetailUID equals
        /// _connectionInfo.LicenceId, stamps tUpdateTime with the current UTC time, marks the row
        /// modified and saves it. Any failure is logged and not thrown, so a timer tick never
        /// raises out of this method and a later tick can try again.
        /// </summary>
        private void UpdateLicenseDetailUpdateTime()
        {
            StorageLogger.Log("UpdateLicenseDetailUpdatetime", LogVerbosity.RTV1);
            try
            {
                var licDetails = dataContext.LicenseDetails.Where(ld => ld.nLicenseDetailUID == _connectionInfo.LicenceId).FirstOrDefault();
                if (licDetails != null)
                {
                    licDetails.tUpdateTime = DateTime.UtcNow;
                    // The data services client sends a change only for entities marked through
                    // UpdateObject; setting the property alone is not enough.
                    dataContext.UpdateObject(licDetails);
                    SaveChanges($"Updating LicenseDetail.nLicenseDetailUID: {licDetails.nLicenseDetailUID}. Setting tUpdateTime to:{licDetails.tUpdateTime}");
                    StorageLogger.Log($"Timer Elapsed. Updated LicenseDetail.nLicenseDetailUID: {licDetails.nLicenseDetailUID}. Setting tUpdateTime to:{licDetails.tUpdateTime}");
                }
                else
                {
                    // With no matching row, nothing is written and only the missing ID is logged.
                    StorageLogger.Log($"Failed to find LicenseDetail ID = {_connectionInfo.LicenceId}");
                }
            }
            catch (Exception e)
            {
                LogException(e, "UpdateLicenseDetailUpdateTime");
            }
        }
        #region Private Helper Functions

        /// <summary>
        /// Builds a fresh context on &lt;base&gt;/MetConnect.svc using Windows credentials and
        /// attaches two request hooks; each call replaces dataContext and drops whatever the old
        /// context tracked.
        /// </summary>
        private void RecycleDataContext()
        {
            StorageLogger.Log("RecycleDataContext", LogVerbosity.RTV1);
            // IncludeContent makes adds and updates return the server's entity,
            // IgnoreResourceNotFoundException turns a 404 into an empty result, OverwriteChanges
            // lets fetched values replace tracked ones, and Timeout is in seconds, so 900 is 15
            // minutes.
            dataContext = new metconnectEntities(new Uri(_metconnectUri, "MetConnect.svc"))
                          {
                              Credentials = WinAuthCredentials.GetCredentials(),
                              AddAndUpdateResponsePreference = DataServiceResponsePreference.IncludeContent,
                              IgnoreResourceNotFoundException = true,
                              MergeOption = System.Data.Services.Client.MergeOption.OverwriteChanges,
                              Timeout = 900
                          };

            // Handlers run in subscription order: this one adds headers, and the next calls
            // RestoreConnection.
            dataContext.SendingRequest2 += (src, args) =>
                                           {
                                               StorageLogger.Log(string.Format(@"AttachHeaders event - Method: {0}  Request Uri: {1}", args.RequestMessage.Method, args.RequestMessage.Url));
                                               StorageLogger.Log(@"  Method: " + args.RequestMessage.Method);
                                               StorageLogger.Log(string.Format(@"  Request Message Type: {0}", args.RequestMessage.GetType()));
                                               // Only HttpWebRequestMessage requests get headers;
                                               // the 'as' cast further down relies on this early
                                               // return to be non-null.
                                               if (!(args.RequestMessage is HttpWebRequestMessage))
                                                   return;

                                               //The auth token is part of the datacontext, so once it is set, we can add it to the 
                                               //	headers so all subsequent service requests have a valid token sent along.                                        
                                               if (!string.IsNullOrWhiteSpace(AccessToken))
                                               {
                                                   StorageLogger.Log(@"Adding Access Token to header");
                                                   args.RequestMessage.SetHeader("token", AccessToken);
                                               }

                                               if (!string.IsNullOrWhiteSpace(UserId))
                                               {
                                                   args.RequestMessage.SetHeader("userid", UserId);
                                               }

                                               var webRequestMessage = args.RequestMessage as HttpWebRequestMessage;
                                               var request = webRequestMessage.HttpWebRequest;
                                               // A content type the client has already set is kept;
                                               // only requests without one get multipart/form-data.
                                               if (string.IsNullOrWhiteSpace(request.ContentType))
                                               {
                                                   request.ContentType = "multipart/form-data";
                                               }
                                           };

            // Runs before each request; any exception from RestoreConnection is discarded so the
            // request still goes out.
            dataContext.SendingRequest2 += (src, args) =>
                                           {
                                               try
                                               {
                                                   RestoreConnection();
                                               }
                                               catch (Exception )
                                               {
                                               }
                                           };


        }


        #endregion
        #region Get Units


        /// <summary>
        /// Reads all active, undeleted units page by page: Execute returns the first page, and each
        /// continuation token fetches the next until none remains. With a service page size of 100
        /// and 250 units, three batches are parsed and two tokens followed. A failure is logged and
        /// the units gathered so far are returned, so callers may get a partial or empty list
        /// instead of an exception.
        /// </summary>
        private IList<Unit> CacheUnits()
        {
            StorageLogger.Log("CacheUnits", LogVerbosity.RTV1);
            /* USE Linq here in case, one day, the MET/CONNECT service decides to support ordering */
            var units = new List<Unit>();
            try
            {
                StorageLogger.Log("Querying active/undeleted units...");
                var q = dataContext.Units
                                   .Where(u => u.lActive != 0 && u.lDeleted == 0);
                // Logs the total matching count before the rows are paged in.
                StorageLogger.Log($"Units records found: {q.Count()}");

                var qo = (QueryOperationResponse<Unit>)q.Execute();
                var batchCount = 0;
                while (qo != null)
                {
                    StorageLogger.Log($"Parsing units - Batch {++batchCount}...");
                    foreach (var mcconUnit in qo)
                        try
                        {
                            if (mcconUnit.cUnitSymbol == " " && mcconUnit.lDeleted == 0 && mcconUnit.lActive != 0)
                            {
                                units.Add(mcconUnit);
                            }
                            else
                            {
                                units.Add(mcconUnit);
                            }
                        }
                        catch (ArgumentException aex)
                        {
                            // An ArgumentException for one unit is logged with that unit's fields,
                            // and the loop moves on to the next unit.
                            StorageLogger.Log(
                                $"CacheUnit Exception adding unit: {aex.Message} - Prefix: '{mcconUnit.cPrefix ?? "null"}'\tBase: '{mcconUnit.cBaseUnit ?? "null"}'\tSymbol: '{mcconUnit.cUnitSymbol ?? "null"}'\tCode: {mcconUnit.nCode}\tFactor: {mcconUnit.nConversionFactor}\tUID: {mcconUnit.nUnitUID}");
                        }

                    StorageLogger.Log("Getting next batch of units...");
                    var token = qo.GetContinuation();
                    if (token == null)
                    {
                        StorageLogger.Log("No more units...");
                        break;
                    }

                    qo = dataContext.Execute(token);
                }
            }
            catch (Exception e)
            {
                LogException(e, "CacheUnits");
            }

            StorageLogger.Log($"Total Units found: {units.Count()}");
            // Every cached unit is written to the log, with null fields shown as 'null'.
            foreach (var u in units)
            {
                StorageLogger.Log(
                    $"  Prefix: '{u.cPrefix ?? "null"}'\tBase: '{u.cBaseUnit ?? "null"}'\tSymbol: '{u.cUnitSymbol ?? "null"}'\tCode: {u.nCode}\tFactor: {u.nConversionFactor}\tUID: {u.nUnitUID}");
            }

            return units;
        }
        #endregion

        /// <summary>
        /// Returns a cache of the MET/CONNECT Formats table: Scales (nScale) -> FormatUIDs (nFormatUID)
        /// </summary>
        IDictionary<int, Guid> GetFormats()
        {
            StorageLogger.Log("GetFormats", LogVerbosity.RTV1);
            // Keyed by nScale and filled by following continuation tokens, as in CacheUnits.
            var formats = new Dictionary<int, Guid>();
            try
            {
                var q = dataContext.Formats
                                   .Where(f => f.lActive != 0 && f.lDeleted == 0);

                var qo = (QueryOperationResponse<Format>)q.Execute();
                while (qo != null)
                {
                    StorageLogger.Log("Parsing formats...");
                    foreach (var mcconFormat in qo)
                        try
                        {
                            // Dictionary.Add throws on a repeated scale and the catch drops it, so
                            // the first format seen for a scale wins; two active formats with
                            // nScale 3 leave only the one returned earlier.
                            formats.Add(mcconFormat.nScale, mcconFormat.nFormatUID);
                        }
                        catch (ArgumentException)
                        {
                        }

                    var token = qo.GetContinuation();
                    if (token == null)
                        break;

                    qo = dataContext.Execute(token);
                }
            }
            catch (Exception e)
            {
                // On a query failure the formats gathered so far are returned, which may be an
                // empty map.
                LogException(e, "CacheFormats");
            }

            StorageLogger.Log($"Total formats found: {formats.Count()}");
            return formats;
        }

        #region IMCTStorage

        /// <summary>
        /// Downloads the service's log archive into zipDir and returns true on success. The body
        /// holds a file name, the UTF-8 bytes of '$$$', then the file data: 'logs.zip$$$' gives an
        /// 8-byte name with data from offset 11. A name that resolves outside zipDir, a missing
        /// marker or a non-OK status returns false, while exceptions are logged and rethrown.
        /// </summary>
        public bool DownloadLogFileArchive(string zipDir)
        {
            StorageLogger.Log("DownloadLogFileArchive", LogVerbosity.RTV1);
            StorageLogger.Log($"  zipDir: {zipDir}");
            var serviceUri = _metconnectUri.AbsoluteUri.ToLower();
            // Substring match on the lowercased URI, so any host name containing this machine's
            // name also counts as local and returns true without a download.
            if (serviceUri.Contains("localhost") || serviceUri.Contains(Environment.MachineName.ToLower()))
            {
                StorageLogger.Log("MET/CAL is running on the same machine as the MET/CONNECT Service - no need to download log files.");
                return true;
            }

            var timerWatch = Stopwatch.StartNew();
            var requestUriString = $"{_metconnectUri}api/Info/GetLogFileArchive";
            var result = true;
            try
            {
                var request = CreateOctetStreamRequest(requestUriString);
                var response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        using (var ms = new MemoryStream())
                        {
                            responseStream.CopyTo(ms);
                            var byteArray = ms.ToArray();
                            var endFileMarkerBytes = Encoding.UTF8.GetBytes("$$$");
                            // Only the first occurrence of the marker is used, so any later '$$$'
                            // bytes stay inside the file data.
                            var indexes = byteArray.IndexOfSequence(endFileMarkerBytes, 0);
                            if (indexes.Count > 0)
                            {
                                var fileNameArray = new byte[indexes[0]];
                                Buffer.BlockCopy(byteArray, 0, fileNameArray, 0, indexes[0]);
                                var dataStartPosition = indexes[0] + endFileMarkerBytes.Length;
                                // Data length is the body length minus name and marker: a
                                // 1000-byte body with the marker at 8 gives 1000 - 8 - 3 = 989
                                // bytes.
                                var dataArray = new byte[byteArray.Length - indexes[0] - endFileMarkerBytes.Length];
                                Buffer.BlockCopy(byteArray, dataStartPosition, dataArray, 0, dataArray.Length);
                                var targetDir = Path.GetFullPath(zipDir);
                                // The trailing separator stops a sibling such as C:\logs2 from
                                // passing the prefix check for C:\logs.
                                var basePrefix = targetDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? targetDir : targetDir + Path.DirectorySeparatorChar;
                                // GetFullPath resolves '..' segments and absolute names, so the
                                // StartsWith check below sees the real target location.
                                var filePath = Path.GetFullPath(Path.Combine(targetDir, Encoding.UTF8.GetString(fileNameArray)));
                                if (!filePath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                                {
                                    StorageLogger.Log("Failed - response did not contain the expected data", LogVerbosity.RTV2);
                                    result = false;
                                }
                                else
                                {
                                    // The directory is created only after the name passes the
                                    // check, and only if it does not exist yet.
                                    if (!Directory.Exists(zipDir))
                                    {
                                        Directory.CreateDirectory(zipDir);
                                    }

                                    // WriteAllBytes replaces any existing file of the same name.
                                    File.WriteAllBytes(filePath, dataArray);
                                    StorageLogger.Log($"Finished reading response {timerWatch.ElapsedMilliseconds}ms");
                                }
                            }
                            else
                            {
                                StorageLogger.Log("Failed - response did not contain the expected data", LogVerbosity.RTV2);
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    StorageLogger.Log($"Failed - {response.StatusCode}", LogVerbosity.RTV2);
                    result = false;
                }
                response.Close();
            }
            catch (Exception ex)
            {
                LogException(ex, "DownloadLogFileArchive");
                // Rethrown after logging, so callers see network and I/O failures as exceptions
                // rather than false.
                throw;
            }
            return result;
        }

        #region Get/SetAssetField
        /// <summary>
        /// Logs the asset (null-tolerant through ?.) and the field number, then returns
        /// string.Empty without contacting the service.
        /// </summary>
        public string GetAssetFieldAsString(IAsset asset, int field)
        {
            StorageLogger.Log("GetAssetFieldAsString", LogVerbosity.RTV1);
            StorageLogger.Log("  Asset: " + asset?.Model + " " + asset?.SerialNumber + " " + asset?.Manufacturer);
            StorageLogger.Log($"  Field: {field}");
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return string.Empty;
        }

        /// <summary>
        /// Asset table field lookup; not supported by MET/CONNECT.
        /// </summary>
        /// <param name="asset">The asset to lookup.</param>
        /// <param name="tableAndField">The requested field to retrieve.</param>
        /// <returns>Always an empty string.</returns>
        public string GetAssetFieldAsString(IAsset asset, string tableAndField)
        {
            StorageLogger.Log("GetAssetFieldAsString", LogVerbosity.RTV1);
            StorageLogger.Log("  Asset: " + asset?.Model + " " + asset?.SerialNumber + " " + asset?.Manufacturer);
            StorageLogger.Log("  Table/Field: " + tableAndField);
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return string.Empty;
        }
        #endregion

        #region Get/SetCallSheetField

        /// <summary>
        /// Logs the work order and field and returns string.Empty; no service call is made.
        /// </summary>
        public string GetCallSheetFieldAsString(string cCallSheetUID, int field)
        {
            StorageLogger.Log("GetCallSheetFieldAsString", LogVerbosity.RTV1);
            StorageLogger.Log("  Work Order: " + cCallSheetUID);
            StorageLogger.Log($"  Field: {field}");
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return string.Empty;
        }
       
        /// <summary>
        /// Same behaviour as the numeric overload, but it logs the table/field string.
        /// </summary>
        public string GetCallSheetFieldAsString(string cCallSheetUID, string tableAndField)
        {
            StorageLogger.Log("GetCallSheetFieldAsString", LogVerbosity.RTV1);
            StorageLogger.Log("  Work Order: " + cCallSheetUID);
            StorageLogger.Log("  Table/Field: " + tableAndField);
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Lookup of the external database CallSheet ID string for an asset barcode; not supported by MET/CONNECT.
        /// </summary>
        /// <param name="recordNumber">The identifying record in nProcedureResultsUID.</param>
        /// <param name="cBarcode">The barcode ID number.</param>
        /// <returns>Always an empty string.</returns>
        public string GetnCallSheetUIDStrFromAssetcBarcode(int recordNumber,
                                                           string cBarcode)
        {
            StorageLogger.Log("GetnCallSheetUIDStrFromAssetcBarcode");
            StorageLogger.Log($"  Record: {recordNumber}");
            StorageLogger.Log("  Barcode: " + cBarcode);
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return string.Empty;
        }

        /// <summary>
        /// Always returns 0 after logging the barcode; the service is not queried.
        /// </summary>
        public int GetCalibrationCount(string cBarcode)
        {
            StorageLogger.Log("GetCalibrationCount", LogVerbosity.RTV1);
            StorageLogger.Log("  Barcode: " + cBarcode);
            StorageLogger.Log("Feature not supported in MET/CONNECT!");
            return 0;
        }

        /// <summary>
        /// Returns complete or closed, active, undeleted call sheets for the barcode whose
        /// cCallSheetType equals the cServiceName of an active Calibration service type. Call
        /// sheets are fetched page by page and then joined with the service types in memory.
        /// Failures are logged and rethrown.
        /// </summary>
        private List<CallSheet> GetCalibrations(string cBarcode)
        {
            StorageLogger.Log("GetCalibrations", LogVerbosity.RTV1);
            StorageLogger.Log("  Barcode: " + cBarcode);

            try
            {
                // ToList runs this query at once, so the in-memory join below has a complete list.
                var csTypes = dataContext.ServiceTypes
                                         .Where(x => x.cServiceType == CALIBRATION && x.lDeleted == 0 && x.lActive != 0).ToList();
                StorageLogger.Log($@"ServiceTypes found: {csTypes.Count}");

                var query = dataContext.CallSheets
                                       .Where(cs => cs.Asset.cBarcode == cBarcode
                                                    && (cs.cCallSheetStatus == @"Complete" || cs.cCallSheetStatus == @"Closed")
                                                    && cs.lDeleted == 0 && cs.lActive != 0);
                StorageLogger.Log($"Complete/Closed CallSheets found: {query.Count()}");

                var batchCount = 0;
                var cs = new List<CallSheet>();
                var qo = (QueryOperationResponse<CallSheet>)query.Execute();
                while (qo != null)
                {
                    StorageLogger.Log($"Parsing CallSheets - Batch {++batchCount}...");
                    cs.AddRange(qo);

                    StorageLogger.Log("Getting next batch of CallSheets...");
                    var token = qo.GetContinuation();
                    if (token == null)
                    {
                        StorageLogger.Log("No more CallSheets...");
                        break;
                    }

                    qo = dataContext.Execute(token);
                }
                StorageLogger.Log($"CallSheets retrieved: {cs.Count}");

                // Inner join: call sheets with no matching service name are dropped, and a call
                // sheet appears once for each service type that shares its name.
                var csByCallSheetType = cs.Join(csTypes,
                                                cs => cs.cCallSheetType, // on what does the JOIN
                                                st => st.cServiceName, // JOIN to what.
                                                (cs, st) => cs).ToList();

                StorageLogger.Log($"Calibrations found: {csByCallSheetType.Count}");

                return csByCallSheetType;
            }
            catch (Exception e)
            {
                LogException(e, "GetCalibrations");
                throw;
            }
        }

        /// <summary>
        /// Returns the number of calibration points (rows) in the latest result of the CallSheet.
        /// </summary>
        /// <param name="cCallSheetUID">The MET/CONNECT CallSheet's UID</param>
        /// <returns>The number of calibration points (rows), 0 if there is no result yet, -1 if the UID is not valid.</returns>
        public int GetResultRowCountForCal(string cCallSheetUID)
        {
            StorageLogger.Log("GetResultRowCountForCal", LogVerbosity.RTV1);
            StorageLogger.Log("  Work Order: " + cCallSheetUID);

            try
            {
                // A UID that does not parse returns -1 before any service call.
                if (!Guid.TryParse(cCallSheetUID, out var uid))
                {
                    return -1;
                }

                // A result UID that GuidHandler.IsNewRecord reports as new means the call sheet
                // has no result yet, hence 0.
                var latestCallSheetResultUID = GetLatestWorkOrderResultUID(uid);
                if (GuidHandler.IsNewRecord(latestCallSheetResultUID))
                {
                    return 0;
                }

                // Counts only the active, undeleted points of that single latest result.
                return dataContext.Points.Where(p => p.nCallSheetResultUID == latestCallSheetResultUID && p.lDeleted == 0 && p.lActive != 0).Count(); 
            }
            catch (Exception e)
            {
                LogException(e, "GetResultRowCountForCal");
                // Other failures are logged and rethrown, so -1 and 0 are the only special return
                // values.
                throw;
            }
        }
    }

    #endregion
}
