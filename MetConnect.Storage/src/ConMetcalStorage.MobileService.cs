/*
 * Implements the mobile check-out calls of ConMetcalStorage, and most of them follow one pattern:
 * build a URL from the caller's service base (or `_metconnectUri` when that is blank), send it
 * through `CreateMobileRequest`, read the UTF-8 body and turn it into a bool, DateTime or string.
 * Another group works only on the local `dataContext`: it counts license details, soft-deletes
 * licenses and resets the Servers row, and the last two commit through `SaveChanges`. The members
 * log their inputs through StorageLogger, and most also log their elapsed time. Members with a
 * catch block pass failures to `LogException` and rethrow, except `GetServiceDateTimeUtc`, which
 * swallows them. Two serial-number checks tie the sides together: the service's serial is compared
 * either with `GetSoftwareSerialNumber` or with `cExportAction` on the first local Servers row.
 */
using Selmetra.Calibration.Encryption.FIPS;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.Storage;
using RaldeNor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace MetConnect.Storage {
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage {
        #region Mobile service calls
        /// <summary>
        /// Builds the requests the mobile endpoints here use, with JSON accept and content types
        /// and the current default credentials. Keep-alive is off, so each call opens its own
        /// connection. LICENSE_DETAIL_PING_TIME is used as the millisecond timeout for
        /// `GetResponse` and `GetRequestStream`. The method is upper-cased first, so "get" and
        /// "GET" are treated alike.
        /// </summary>
        private HttpWebRequest CreateMobileRequest(string uri, string method = "GET") {
            StorageLogger.Log($"CreateMobileRequest: {method} -> {uri}");
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.UseDefaultCredentials = true;
            httpWebRequest.Method = method.ToUpper();
            httpWebRequest.Timeout = LICENSE_DETAIL_PING_TIME;
            httpWebRequest.KeepAlive = false;
            // The X-Mobile value depends on the verb: GET gets one fixed value and every other
            // verb (POST in this file) gets the other, so changing the method string also changes
            // this header.
            httpWebRequest.Headers["X-Mobile"] = method.ToUpper().Equals("GET") ?
                "<MOBILE_GET_KEY>" :
                "<MOBILE_POST_KEY>";
            return httpWebRequest;
        }

        /// <summary>
        /// Makes sure the base ends in "MetConnect.svc/" before asking for the version, e.g.
        /// "base/" becomes "base/MetConnect.svc/". A null or empty base is passed through
        /// unchanged. No slash is inserted, so a base without a trailing slash gets the suffix
        /// appended directly.
        /// </summary>
        int IMobileStorage.GetServiceVersion(string serviceUri) {
            StorageLogger.Log($"IMobileStorage.GetServiceVersion", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}", LogVerbosity.Trace);
            if (!String.IsNullOrEmpty(serviceUri)) {
                if (!serviceUri.EndsWith("MetConnect.svc/")) {
                    serviceUri += "MetConnect.svc/";
                }
            }
            return GetMetConnectServiceVersion(serviceUri);
        }

        /// <summary>
        /// Asks the service to reset its database for the listed tables and returns the service's
        /// true/false answer; a status other than OK leaves the result false. `tables` must not be
        /// null, because its Count is read for logging before the try block.
        /// </summary>
        bool IMobileStorage.ResetMobileDatabaseForCheckOut(string serviceUri, List<string> tables) {
            StorageLogger.Log($"IMobileStorage.ResetMobileDatabaseForCheckOut", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            StorageLogger.Log($"  tables: {tables.Count}");

            Stopwatch stopWatch = new Stopwatch();
            bool resetSuccessful = false;
            string mobileResource = "api/Mobile/ResetDatabaseForCheckOut";
            // Table names are joined with "|", so ["A","B"] becomes "A|B". That text is encrypted
            // with a fixed password, salt and IV and then URL-encoded, so the ciphertext travels
            // as a single query value.
            string tableListEncrypted = Encryption.Encrypt(String.Join("|", tables.ToArray()),
                "<ENCRYPTION_PASSWORD>", "<ENCRYPTION_SALT>", "<ENCRYPTION_IV>");
            string operation = $"?tables={HttpUtility.UrlEncode(tableListEncrypted)}";

            // A null, empty or whitespace serviceUri falls back to `_metconnectUri`. Either base
            // is concatenated with the resource with no separator, so it must already end in a
            // slash.
            mobileResource = String.IsNullOrWhiteSpace(serviceUri) ?
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}{operation}");
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8)) {
                        responseString = streamReader.ReadToEnd();
                    }
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");
                    // `Convert.ToBoolean` accepts only "True" or "False" text, ignoring case and
                    // surrounding whitespace. Any other body throws FormatException, which the
                    // catch logs and rethrows.
                    resetSuccessful = Convert.ToBoolean(responseString);
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.ResetMobileDatabaseForCheckOut");
                throw;
            }
            return resetSuccessful;
        }

        /// <summary>
        /// Checks whether the serial number the service holds for the previous check-out matches
        /// this installation's serial from `GetSoftwareSerialNumber`. A blank answer from the
        /// service counts as a match and returns true; a status other than OK returns false.
        /// </summary>
        bool IMobileStorage.ComparePreviousCheckOutServerSerialNumber(string serviceUri) {
            StorageLogger.Log($"IMobileStorage.ComparePreviousCheckOutServerSerialNumber", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            Stopwatch stopWatch = new Stopwatch();
            bool validSerialNumber = false;
            string mobileResource = "api/Mobile/GetPreviousCheckOutServerSerialNumber";

            mobileResource = String.IsNullOrWhiteSpace(serviceUri) ?
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateMobileRequest(mobileResource);
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    responseString = new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                    StorageLogger.Log($"Previous Check Out Server Serial Number: {responseString}");

                    // An empty or whitespace body is accepted without reading the local serial at
                    // all.
                    if(String.IsNullOrWhiteSpace(responseString)) {
                        validSerialNumber = true;
                    }
                    else {
                        string serialNumber = GetSoftwareSerialNumber();
                        StorageLogger.Log($"Server Serial Number: {responseString}");

                        // The comparison uses invariant culture and ignores case, so "ab12" and
                        // "AB12" match.
                        validSerialNumber = responseString.Equals(serialNumber, StringComparison.InvariantCultureIgnoreCase);
                    }
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.ComparePreviousCheckOutServerSerialNumber");
                throw;
            }
            return validSerialNumber;
        }

        /// <summary>
        /// Asks the service for its current software serial and compares it with `cExportAction` on
        /// the first local Servers row. It returns false when the answer is blank, when no Servers
        /// row exists, or when the status is not OK. With no row, the null-conditional gives null,
        /// which never equals a non-empty string.
        /// </summary>
        bool IMobileStorage.CompareCurrentCheckOutServerSerialNumber(string serviceUri) {
            StorageLogger.Log($"IMobileStorage.CompareCurrentCheckOutServerSerialNumber", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            Stopwatch stopWatch = new Stopwatch();
            bool validSerialNumber = false;
            string mobileResource = "api/Mobile/GetSoftwareSerialNumber";

            mobileResource = String.IsNullOrWhiteSpace(serviceUri) ? 
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateMobileRequest(mobileResource);
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    responseString = new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                    StorageLogger.Log($"Current Server Serial Number: {responseString}");

                    // Only the first Servers row is consulted; no ordering is applied before
                    // `FirstOrDefault`.
                    var server = this.dataContext.Servers.FirstOrDefault();

                    StorageLogger.Log($"Check Out Server Serial Number: {server?.cExportAction}");

                    validSerialNumber = !String.IsNullOrWhiteSpace(responseString) && 
                        responseString.Equals(server?.cExportAction, StringComparison.InvariantCultureIgnoreCase);
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.CompareCurrentCheckOutServerSerialNumber");
                throw;
            }
            return validSerialNumber;
        }

        /// <summary>
        /// Returns the service's true/false check-out state for workstationName. `checkedOut`
        /// starts as true, so a status other than OK reports the workstation as checked out.
        /// </summary>
        bool IMobileStorage.GetWorkstationCheckOutState(string serviceUri, string workstationName) {
            StorageLogger.Log($"IMobileStorage.GetWorkstationCheckOutState", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            StorageLogger.Log($"  workstationName: {workstationName}");
            Stopwatch stopWatch = new Stopwatch();
            bool checkedOut = true;
            string mobileResource = "api/Mobile/GetWorkstationCheckOutState";
            string operation = $"?workstationName={workstationName}";

            // Only a null or empty serviceUri falls back to `_metconnectUri` here; a
            // whitespace-only value is used as the prefix as given.
            mobileResource = String.IsNullOrEmpty(serviceUri) ? 
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}{operation}");
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8)) {
                        responseString = streamReader.ReadToEnd();
                    }
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");
                    // Same parsing rule as the reset call: a body other than true/false text
                    // throws, and the catch rethrows it.
                    checkedOut = Convert.ToBoolean(responseString);
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.GetWorkstationCheckOutState");
                throw;
            }
            return checkedOut;
        }

        /// <summary>
        /// Counts local LicenseDetails rows for one workstation, without calling the service. A
        /// null, empty or whitespace name returns 0 without touching the data context.
        /// </summary>
        int IMobileStorage.GetWorkstationLicenseUseCount(string workstationName) {
            StorageLogger.Log($"IMobileStorage.GetWorkstationLicenseUseCount", LogVerbosity.Trace);
            StorageLogger.Log($"  workstationName: {workstationName}");
            if (String.IsNullOrWhiteSpace(workstationName)) {
                StorageLogger.Log($"Workstation name was empty");
                return 0;
            }

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            int usecount = 0;

            try {
                StorageLogger.Log($"Locating workstation records to calculate use count...");
                // A row counts when `cWorkstation` matches ignoring case, `lActive` is any
                // non-zero value and `lDeleted` is exactly 0. For example, rows with (lActive,
                // lDeleted) of (1,0), (-1,0) and (1,-1) give a count of 2.
                var licenseDetails = this.dataContext.LicenseDetails.Where(x => x.cWorkstation.Equals(workstationName, 
                    StringComparison.OrdinalIgnoreCase) && 
                    x.lActive != 0 && x.lDeleted == 0).ToList();
                if (licenseDetails != null) {
                    usecount = licenseDetails.Count();
                }
                StorageLogger.Log($"Usecount = {usecount}");
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.GetWorkstationLicenseUseCount");
                throw;
            }
            finally {
                stopWatch.Stop();
                StorageLogger.Log($"IMobileStorage.GetWorkstationLicenseUseCount: {stopWatch.ElapsedMilliseconds}ms");
            }
            return usecount;
        }

        /// <summary>
        /// Returns the workstation's check-out date as reported by the service. It returns
        /// `DateTime.MinValue` when the status is not OK or the body is not a date; exceptions are
        /// logged and rethrown.
        /// </summary>
        DateTime IMobileStorage.GetWorkstationCheckOutDateUTC(string serviceUri, string workstationName) {
            StorageLogger.Log($"IMobileStorage.GetWorkstationCheckOutDateUTC", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            StorageLogger.Log($"  workstationName: {workstationName}");
            Stopwatch stopWatch = new Stopwatch();
            DateTime checkOutDate = DateTime.MinValue;
            string mobileResource = "api/Mobile/GetWorkstationCheckOutDateUTC";
            string operation = $"?workstationName={workstationName}";

            mobileResource = String.IsNullOrEmpty(serviceUri) ?
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}{operation}");
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8)) {
                        responseString = streamReader.ReadToEnd();
                    }
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                    // When TryParse fails it sets `checkOutDate` to `DateTime.MinValue`, so the
                    // default still holds after a failed parse; the text is read with the current
                    // culture.
                    if (!DateTime.TryParse(responseString, out checkOutDate)) {
                        StorageLogger.Log($"Failed - Return value is not a valid date {responseString}", LogVerbosity.Error);
                    }
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.GetWorkstationCheckOutDateUTC");
                throw;
            }
            return checkOutDate;
        }

        /// <summary>
        /// Fetches the service's current UTC time through `CreateInfoRequest` rather than
        /// `CreateMobileRequest`. Unlike the other calls, exceptions are logged and not rethrown.
        /// Callers therefore get `DateTime.MinValue` alike for network failures, statuses other
        /// than OK and bodies that do not parse.
        /// </summary>
        DateTime IMobileStorage.GetServiceDateTimeUtc(string serviceUri) {
            StorageLogger.Log($"IMobileStorage.GetServiceDateTimeUtc", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            Stopwatch stopWatch = new Stopwatch();
            DateTime serviceDateTimeUtc = DateTime.MinValue;
            string infoResource = "api/Info/GetCurrentServerTimeUTC";

            infoResource = String.IsNullOrEmpty(serviceUri) ?
                $"{_metconnectUri}{infoResource}" :
                serviceUri + infoResource;

            try {
                stopWatch.Start();
                HttpWebRequest httpWebRequest = CreateInfoRequest(infoResource);
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    var responseStream = httpWebResponse.GetResponseStream();
                    string responseString = string.Empty;
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8)) {
                        responseString = streamReader.ReadToEnd();
                        StorageLogger.Log($"Response: {responseString}");
                    }
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                    // A failed parse leaves `serviceDateTimeUtc` at `DateTime.MinValue`, and that
                    // value is still logged below as the service time.
                    if (!DateTime.TryParse(responseString, out serviceDateTimeUtc)) {
                        StorageLogger.Log($"Failed - Not a valid date/time", LogVerbosity.Error);
                    }
                    StorageLogger.Log($"Service date/time: {serviceDateTimeUtc}");
                }
                else {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {httpWebResponse.StatusCode}", LogVerbosity.Error);
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.GetServiceDateTimeUtc");
            }
            return serviceDateTimeUtc;
        }

        /// <summary>
        /// Pulls one batch of changed records for `entity` from `_metconnectUri`, which has no
        /// per-call override, and returns the raw response body. `continuationDate` stays
        /// `DateTime.MinValue` unless the response carries an X-Continuation header.
        /// </summary>
        string IMobileStorage.GetUpdatedRecords(string entity, DateTime startDate, int batchSize, out DateTime continuationDate) {
            StorageLogger.Log($"IMobileStorage.GetUpdatedRecords", LogVerbosity.Trace);
            StorageLogger.Log($"  entity: {entity}");
            StorageLogger.Log($"  startDate: {startDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}");
            StorageLogger.Log($"  batchSize: {batchSize}");
            continuationDate = DateTime.MinValue;
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            string mobileResource = $"{_metconnectUri}api/Mobile/GetUpdatedRecords";
            // `startDate` is sent to the millisecond in "yyyy-MM-dd HH:mm:ss.fff" form, and
            // batchSize is sent as maxRecordCount.
            string operation = $"?entity={entity}&startDate={startDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}" +
                $"&maxRecordCount={batchSize}";
            try {
                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}{operation}");
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                string results = string.Empty;
                if (httpWebResponse.StatusCode == HttpStatusCode.OK) {
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8)) {
                        results = streamReader.ReadToEnd();
                    }

                    // `GetValues` returns null when the header is absent, and only its first value
                    // is used. `DateTime.Parse` throws on a malformed value, which the catch logs
                    // and rethrows.
                    string[] contDate = httpWebResponse.Headers.GetValues("X-Continuation");
                    if(contDate != null) {
                        StorageLogger.Log($"Continuation header found: {contDate[0]}");
                        continuationDate = DateTime.Parse(contDate[0]);
                    }
                } else {
                    // Unlike the boolean and date calls, a status other than OK is an error here,
                    // not a default result.
                    throw new Exception($"Failed querying records: {httpWebResponse.StatusCode} {httpWebResponse.StatusDescription}");
                }
                httpWebResponse.Close();
                stopWatch.Stop();
                StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");
                return results;
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.GetUpdatedRecords");
                throw;
            }
        }

        /// <summary>
        /// Forwards to the class's own `PostUpdatedRecords` with the same arguments; this level
        /// adds no logging or timing.
        /// </summary>
        void IMobileStorage.PostUpdatedRecords(string serviceUri, string entity, string json) {
            PostUpdatedRecords(serviceUri, entity, json);
        }

        /// <summary>
        /// Soft-deletes every local License row by setting `lActive` to 0 and `lDeleted` to -1,
        /// then commits the whole set with one `SaveChanges` call.
        /// </summary>
        bool IMobileStorage.RemoveLiceses() {
            StorageLogger.Log($"IMobileStorage.RemoveLiceses", LogVerbosity.Trace);
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            bool removed = false;

            try {
                StorageLogger.Log($"Locating current license record...");
                var licenses = this.dataContext.Licenses.ToList();
                // `ToList` yields an empty list rather than null, so an empty Licenses set still
                // reaches `SaveChanges` and returns true.
                if (licenses != null) {
                    StorageLogger.Log($"Removing licenses...");
                    foreach (License license in licenses) {
                        license.lActive = 0;
                        license.lDeleted = -1;
                        // Each row is registered with the data context as changed; nothing is
                        // committed until the single `SaveChanges` below.
                        this.dataContext.UpdateObject(license);
                    }

                    SaveChanges("Removing Licenses");
                    removed = true;
                }
                else {
                    StorageLogger.Log($"Licenses records not found");
                }
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.RemoveLiceses");
                throw;
            }
            finally {
                stopWatch.Stop();
                StorageLogger.Log($"IMobileStorage.RemoveLiceses: {stopWatch.ElapsedMilliseconds}ms");
            }
            return removed;
        }

        /// <summary>
        /// Clears `cExportLocation` and `mNotes` on the first local Servers row and stamps
        /// `tUpdateTime` with the current UTC time. When no Servers row exists it returns false
        /// without saving.
        /// </summary>
        bool IMobileStorage.ResetServersRecord() {
            StorageLogger.Log($"IMobileStorage.ResetServersRecord", LogVerbosity.Trace);
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            bool reset = false;

            try {
                StorageLogger.Log($"Locating current server record...");
                var server = this.dataContext.Servers.FirstOrDefault();
                if (server != null) {
                    StorageLogger.Log($"Resetting server...");
                    server.cExportLocation = null;
                    server.mNotes = null;
                    server.tUpdateTime = DateTime.UtcNow;
                    this.dataContext.UpdateObject(server);

                    SaveChanges("Reset Servers Record");
                    reset = true;
                }
                else {
                    StorageLogger.Log($"Server record not found");
                }
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.ResetServersRecord");
                throw;
            }
            finally {
                stopWatch.Stop();
                StorageLogger.Log($"IMobileStorage.ResetServersRecord: {stopWatch.ElapsedMilliseconds}ms");
            }
            return reset;
        }

        /// <summary>
        /// POSTs the encrypted install date to the service, with this installation's serial number
        /// from `GetSoftwareSerialNumber` in the query string. When the status is not OK it throws,
        /// after logging.
        /// </summary>
        void IMobileStorage.UpdateServersRecord(string serviceUri, DateTime installDate) {
            StorageLogger.Log($"IMobileStorage.UpdateServersRecord", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            StorageLogger.Log($"  installDate: {installDate}");
            // `installDate.ToString()` uses the current culture's format, and the encryption
            // password is the serial returned by `GetLocalSoftwareSerialNumber(serviceUri)`. This
            // runs before the try block, so a failure here is not passed to `LogException`.
            string encryptedInstallDate = Encryption.Encrypt(installDate.ToString(),
                GetLocalSoftwareSerialNumber(serviceUri), "<ENCRYPTION_SALT>", "<ENCRYPTION_IV>");

            string mobileResource = "api/Mobile/UpdateServersRecord";

            mobileResource = String.IsNullOrWhiteSpace(serviceUri) ?
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            try {
                string serialNumber = GetSoftwareSerialNumber();
                string operation = $"?serialNumber={serialNumber}";

                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}{operation}", "POST");
                byte[] data = Encoding.UTF8.GetBytes(encryptedInstallDate);
                // The body must be written and the request stream closed before `GetResponse` is
                // called. The body is the raw UTF-8 bytes of the encrypted text, even though
                // `CreateMobileRequest` set a JSON content type.
                using (Stream stream = httpWebRequest.GetRequestStream()) {
                    stream.Write(data, 0, data.Length);
                }
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpWebResponse.StatusCode != HttpStatusCode.OK) {
                    throw new Exception($"Failed updating Servers record: {httpWebResponse.StatusCode} {httpWebResponse.StatusDescription}");
                }
                httpWebResponse.Close();
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.UpdateServersRecord");
                throw;
            }
            finally {
                stopWatch.Stop();
                StorageLogger.Log($"IMobileStorage.UpdateServersRecords: {stopWatch.ElapsedMilliseconds}ms");
            }
        }

        /// <summary>
        /// POSTs the check-in time for one PackageHistory row. It either returns true or throws: a
        /// status other than OK raises an exception that the catch logs and rethrows, so false is
        /// never returned.
        /// </summary>
        bool IMobileStorage.UpdatePackageHistoryRecord(string serviceUri, Guid packageHistoryUid, DateTime checkInDateUtc) {
            StorageLogger.Log($"IMobileStorage.UpdatePackageHistoryRecord", LogVerbosity.Trace);
            StorageLogger.Log($"  serviceUri: {serviceUri}");
            StorageLogger.Log($"  packageHistoryUid: {packageHistoryUid}");
            StorageLogger.Log($"  checkInDateUtc: {checkInDateUtc}");

            string mobileResource = "api/Mobile/UpdatePackageHistoryRecord";

            mobileResource = String.IsNullOrEmpty(serviceUri) ?
                $"{_metconnectUri}{mobileResource}" :
                serviceUri + mobileResource;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            bool updated = false;
            try {
                HttpWebRequest httpWebRequest = CreateMobileRequest($"{mobileResource}", "POST");
                // The body is the Guid in its default hyphenated form, a semicolon, then the date
                // in sortable "s" form, yyyy-MM-ddTHH:mm:ss; that form drops milliseconds and any
                // time-zone offset.
                string data = $"{packageHistoryUid};{checkInDateUtc:s}";
                byte[] dataOut = Encoding.UTF8.GetBytes(data);
                using (Stream stream = httpWebRequest.GetRequestStream()) {
                    stream.Write(dataOut, 0, dataOut.Length);
                }
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpWebResponse.StatusCode != HttpStatusCode.OK) {
                    throw new Exception($"Failed updating PackageHistory record: {httpWebResponse.StatusCode} {httpWebResponse.StatusDescription}");
                }
                httpWebResponse.Close();
                updated = true;
            }
            catch (Exception ex) {
                LogException(ex, "IMobileStorage.UpdatePackageHistoryRecord");
                throw;
            }
            finally {
                stopWatch.Stop();
                StorageLogger.Log($"IMobileStorage.UpdatePackageHistoryRecord: {stopWatch.ElapsedMilliseconds}ms");
            }
            return updated;
        }
        #endregion
    }
}
