/*
 * Implements the mobile and license part of the storage class: some methods call the remote
 * service over HTTP, while others read or change the local data context. Remote calls build their
 * address from an optional service base or the configured service address. They send UTF-8 text or
 * JSON through CreateMobileRequest or CreateInfoRequest and treat any status other than 200 as a
 * failure. Local calls find the workstation's open package history record, or mark the current
 * license as reserved and save it. Each method logs its entry and starts a stopwatch; most log and
 * rethrow errors, but IsLicenseReserved and DownloadPDFSupportFiles log and return a failure value
 * instead.
 */
#region Using Directives

using System;
using System.Data.Services.Client;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Selmetra.Calibration.Metcal.Helpers;
using Metcal.Storage;

using RaldeNor;

using Newtonsoft.Json;
using File = System.IO.File;

#endregion

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        #region LicenseManagement Work

        /// <summary>
        /// Posts a JSON package history record to the remote mobile API and returns nothing on
        /// success. Any transport error, error status or non-200 reply ends in an exception that is
        /// logged and rethrown to the caller.
        /// </summary>
        void IMobileStorage.CreatePackageHistoryRecord(string serviceUri, string workstationName, DateTime checkOutDateUtc, Guid packageHistoryUid)
        {
            StorageLogger.Log("IMobileStorage.CreatePackageHistoryRecord", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            StorageLogger.Log("  workstationName: " + workstationName, LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  checkOutDateUtc: {0}", checkOutDateUtc), LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  packageHistoryUid: {0}", packageHistoryUid), LogVerbosity.Detail);

            string uri = "api/Mobile/CreatePackageHistoryRecord";
            // An empty or null serviceUri falls back to the configured service address; otherwise
            // the path is appended directly, so the base must end with '/'. For example, a base
            // ending in "host/" yields "host/api/Mobile/CreatePackageHistoryRecord", while "host"
            // would yield "hostapi/...".
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                HttpWebRequest request = CreateMobileRequest(uri, "POST");

                // ServerUri always takes the configured _metconnectUri, even when the request
                // itself goes to a different serviceUri.
                var packageInfo = new PackageHistoryDTO
                {
                    PackageHistoryUid = packageHistoryUid,
                    WorkstationName = workstationName,
                    CheckOutDateUtc = checkOutDateUtc,
                    ServerUri = _metconnectUri.ToString()
                };

                // Newtonsoft serializes the DTO with its default settings, so the JSON property
                // names match the DTO's property names and the date uses Newtonsoft's default ISO
                // format.
                string json = JsonConvert.SerializeObject(packageInfo);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                // HttpWebRequest.GetResponse already throws WebException for error statuses, so
                // this check only rejects other non-200 replies such as 204 or a redirect that was
                // not followed.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("Failed creating PackageHistory record: {0} {1}", response.StatusCode, response.StatusDescription));
                }

                // The response is closed only on the 200 path; when the status check throws, the
                // exception leaves before this line.
                response.Close();
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's name and rethrown unchanged; the
                // finally block still logs the elapsed time whether the call succeeded or failed.
                LogException(ex, "IMobileStorage.CreatePackageHistoryRecord");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.CreatePackageHistoryRecord: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }

        /// <summary>
        /// Asks the remote mobile API to delete a package history record, using the same address
        /// rule and error handling as CreatePackageHistoryRecord.
        /// </summary>
        void IMobileStorage.DeletePackageHistoryRecord(string serviceUri, Guid packageHistoryUid)
        {
            StorageLogger.Log("IMobileStorage.DeletePackageHistoryRecord", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  packageHistoryUid: {0}", packageHistoryUid), LogVerbosity.Detail);

            string uri = "api/Mobile/DeletePackageHistoryRecord";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                HttpWebRequest request = CreateMobileRequest(uri, "POST");
                // The body is the bare Guid text rather than JSON: Guid.ToString() gives the
                // 36-character hyphenated form, for example 8-4-4-4-12 hex digits.
                byte[] bytes = Encoding.UTF8.GetBytes(packageHistoryUid.ToString());
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("Failed deleting PackageHistory record: {0} {1}", response.StatusCode, response.StatusDescription));
                }

                response.Close();
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.DeletePackageHistoryRecord");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.DeletePackageHistoryRecord: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }

        /// <summary>
        /// Reads the local database rather than the remote service. It returns a tuple of (license
        /// UID, source service address, check-out date, package history UID), or null when no
        /// usable record exists.
        /// </summary>
        Tuple<Guid, string, DateTime, Guid> IMobileStorage.GetPackageHistoryInfo(string workstationName)
        {
            StorageLogger.Log("IMobileStorage.GetPackageHistoryInfo", LogVerbosity.Trace);
            StorageLogger.Log("  workstationName: " + workstationName, LogVerbosity.Detail);

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                StorageLogger.Log("Locating Workstations record...", LogVerbosity.Detail);
                // If several workstation rows share the name, the first one the data service
                // returns is used.
                var ws = dataContext.Workstations.Where(w => w.cWorkstationName == workstationName).FirstOrDefault();
                if (ws != null)
                {
                    StorageLogger.Log("Locating current PackageHistory record...", LogVerbosity.Detail);
                    // Selects the workstation's package that has been exported but not yet
                    // imported, is active and is not deleted. When more than one matches, it takes
                    // the most recently updated one.
                    var record = (from p in dataContext.PackageHistory
                                  where p.nWorkstationUID == ws.nWorkstationUID &&
                                        p.tExportDate != null &&
                                        p.tImportDate == null &&
                                        p.lActive != 0 &&
                                        p.lDeleted == 0
                                  orderby p.tUpdateTime descending
                                  select p).FirstOrDefault();
                    if (record != null)
                    {
                        StorageLogger.Log("Found PackageHistory record - extracting info...", LogVerbosity.Detail);
                        string metconnectUri = record.cSourceName;
                        byte[] imageBytes = record.iPackageImage;
                        // The query already excludes rows with a null export date, so
                        // DateTime.MinValue is only a guard here.
                        DateTime checkOutDateUtc = record.tExportDate != null ? (DateTime)record.tExportDate : DateTime.MinValue;
                        Guid packageHistoryUid = record.nPackageHistoryUID;

                        Guid licenseUid;
                        // The package image holds the license UID as UTF-8 Guid text, not binary
                        // data. If that text does not parse as a Guid, no tuple is built and
                        // execution falls through to return null.
                        if (Guid.TryParse(Encoding.UTF8.GetString(imageBytes), out licenseUid))
                        {
                            StorageLogger.Log(string.Format("Remote service URL: {0} License UID: {1} Check Out Date (UTC): {2}", metconnectUri, licenseUid, checkOutDateUtc), LogVerbosity.Detail);
                            Tuple<Guid, string, DateTime, Guid> packageInfo = new Tuple<Guid, string, DateTime, Guid>(licenseUid, metconnectUri, checkOutDateUtc, packageHistoryUid);
                            return packageInfo;
                        }
                    }
                    else
                    {
                        StorageLogger.Log("Unable to find PackageHistory record", LogVerbosity.Detail);
                    }
                }
                else
                {
                    StorageLogger.Log("Unable to find Workstations record", LogVerbosity.Detail);
                }

                // Reached when the workstation is missing, when no open package exists, or when
                // the image text is not a Guid.
                return null;
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.GetPackageHistoryInfo");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.GetPackageHistoryInfo: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }

        /// <summary>
        /// Asks the remote service whether a license is reserved and returns false for a non-200
        /// status, a non-boolean body or any exception. A false result therefore does not
        /// distinguish "not reserved" from "could not tell".
        /// </summary>
        bool IMobileStorage.IsLicenseReserved(string serviceUri, Guid licenseDetailUid)
        {
            StorageLogger.Log("IMobileStorage.IsLicenseReserved", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  licenseDetailUid: {0}", licenseDetailUid), LogVerbosity.Detail);

            Stopwatch watch = new Stopwatch();
            bool licenseReserved = false;
            string uri = "api/Mobile/IsLicenseReserved";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;
            // The Guid goes into the query string in its default hyphenated form, which needs no
            // URL escaping.
            string ending = string.Format("?licenseDetailUid={0}", licenseDetailUid);
            try
            {
                watch.Start();

                // The request is built and sent in one expression; GET carries no body, so no
                // request stream is opened.
                HttpWebResponse response = (HttpWebResponse)CreateMobileRequest(uri + ending, "GET").GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream stream = response.GetResponseStream();
                    string content = string.Empty;
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        content = reader.ReadToEnd();
                        StorageLogger.Log("Response: " + content, LogVerbosity.Detail);
                    }

                    watch.Stop();
                    StorageLogger.Log(string.Format("Finished reading response {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);

                    // bool.TryParse accepts "true" or "false" in any letter case and ignores
                    // surrounding whitespace. Any other text, such as an empty body, leaves
                    // licenseReserved false and logs an error.
                    if (!bool.TryParse(content, out licenseReserved))
                    {
                        StorageLogger.Log("Failed - Not a valid boolean", LogVerbosity.Error);
                    }
                    StorageLogger.Log(string.Format("License reserved: {0}", licenseReserved), LogVerbosity.Detail);
                }
                else
                {
                    watch.Stop();
                    StorageLogger.Log(string.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                }

                response.Close();
            }
            catch (Exception e)
            {
                // Unlike the other remote calls, the exception is only logged, so the method
                // returns false instead of throwing.
                LogException(e, "IMobileStorage.IsLicenseReserved");
            }

            return licenseReserved;
        }

        /// <summary>
        /// Marks the license in the current connection as reserved in the local data context and
        /// saves it. It returns that license's UID, or Guid.Empty when no active, undeleted license
        /// with that UID exists.
        /// </summary>
        Guid IMobileStorage.ReserveCurrentLicense()
        {
            StorageLogger.Log("IMobileStorage.ReserveCurrentLicense", LogVerbosity.Trace);

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                StorageLogger.Log(string.Format("Locating current license {0}...", _connectionInfo.LicenceId), LogVerbosity.Detail);
                // The license must be active (lActive non-zero) and not deleted (lDeleted zero); a
                // deleted or inactive row counts as not found.
                var license = dataContext.LicenseDetails.Where(x => x.nLicenseDetailUID == _connectionInfo.LicenceId && x.lActive != 0 && x.lDeleted == 0).FirstOrDefault();
                if (license != null)
                {
                    StorageLogger.Log(string.Format("Reserving license {0} for offline use", _connectionInfo.LicenceId), LogVerbosity.Detail);
                    // The status is set to the literal "LICENSE_RESERVED" and the update time is
                    // stamped in UTC.
                    license.cStatus = "LICENSE_RESERVED";
                    license.tUpdateTime = DateTime.UtcNow;
                    // UpdateObject marks the entity as modified in the data service context so
                    // that the following SaveChanges sends it; without it the changed fields would
                    // not be saved.
                    dataContext.UpdateObject(license);
                    SaveChanges("Reserve Current License");
                    return _connectionInfo.LicenceId;
                }
                else
                {
                    StorageLogger.Log("License not found", LogVerbosity.Detail);
                }

                // Guid.Empty signals that nothing was reserved; a caller must compare against it
                // rather than expect an exception.
                return Guid.Empty;
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.ReserveCurrentLicense");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.ReserveCurrentLicense: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }

        /// <summary>
        /// Asks the remote mobile API to release a reserved license, posting the license UID as
        /// bare Guid text; failures are logged and rethrown.
        /// </summary>
        void IMobileStorage.UnreserveLicense(string serviceUri, Guid licenseUid)
        {
            StorageLogger.Log("IMobileStorage.UnreserveLicense", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  licenseUid: {0}", licenseUid), LogVerbosity.Detail);

            string uri = "api/Mobile/UnreserveLicense";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                HttpWebRequest request = CreateMobileRequest(uri, "POST");
                byte[] bytes = Encoding.UTF8.GetBytes(licenseUid.ToString());
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("Failed unreserving license: {0} {1}", response.StatusCode, response.StatusDescription));
                }

                response.Close();
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.UnreserveLicense");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.UnreserveLicense: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }

        /// <summary>
        /// Sends the package history UID and license UID to the remote mobile API in one POST;
        /// failures are logged and rethrown.
        /// </summary>
        void IMobileStorage.StoreLicenseUid(string serviceUri, Guid packageHistoryUid, Guid licenseUid)
        {
            StorageLogger.Log("IMobileStorage.StoreLicenseUid", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  packageHistoryUid: {0}", packageHistoryUid), LogVerbosity.Detail);
            StorageLogger.Log(string.Format("  licenseUid: {0}", licenseUid), LogVerbosity.Detail);

            string uri = "api/Mobile/StoreLicenseUid";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;

            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                HttpWebRequest request = CreateMobileRequest(uri, "POST");
                // The body is both Guids joined by a semicolon, package history first. Two
                // 36-character Guids plus the separator make a 73-character body.
                string ids = string.Format("{0};{1}", packageHistoryUid, licenseUid);
                byte[] bytes = Encoding.UTF8.GetBytes(ids);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(string.Format("Failed storing license UID: {0} {1}", response.StatusCode, response.StatusDescription));
                }

                response.Close();
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.StoreLicenseUid");
                throw;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.StoreLicenseUid: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }
        }
        #endregion

        /// <summary>
        /// Fetches one item from the remote database info endpoint and returns the response text as
        /// it is. A non-200 status returns an empty string, while transport errors are logged and
        /// rethrown.
        /// </summary>
        string IMobileStorage.GetSqlServerVersionAndEdition(string serviceUri)
        {
            StorageLogger.Log("IMobileStorage.GetSqlServerVersionAndEdition", LogVerbosity.Trace);

            Stopwatch watch = new Stopwatch();
            string uri = "api/Info/GetDatabaseInfo";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;
            /*
             *  GetDatabaseInfo index 5 is SQL ServerVersion and Edition
             *  GetDatabaseInfo index 6 is DB SizeMB
             */
            string ending = "?index=5";
            try
            {
                watch.Start();
                string version = string.Empty;

                // The info endpoint is reached through CreateInfoRequest rather than
                // CreateMobileRequest, and the index in the query string selects which item comes
                // back.
                HttpWebResponse response = (HttpWebResponse)CreateInfoRequest(uri + ending, "GET").GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        version = reader.ReadToEnd();
                    }
                    StorageLogger.Log(string.Format("Finished reading response {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
                }
                else
                {
                    StorageLogger.Log(string.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                }

                response.Close();
                // version stays empty when the status was not 200, so an empty string means the
                // server answered without success.
                return version;
            }
            catch (Exception e)
            {
                LogException(e, "IMobileStorage.GetSqlServerVersionAndEdition");
                throw;
            }
        }

        /// <summary>
        /// Fetches the database size in megabytes from the same info endpoint using index 6. It
        /// returns 0 when the status is not 200 or the body is not an integer, and logs and
        /// rethrows transport errors.
        /// </summary>
        int IMobileStorage.GetDatabaseSizeMB(string serviceUri)
        {
            StorageLogger.Log("IMobileStorage.GetDatabaseSizeMB", LogVerbosity.Trace);

            Stopwatch watch = new Stopwatch();
            string uri = "api/Info/GetDatabaseInfo";
            uri = string.IsNullOrEmpty(serviceUri) ? string.Format("{0}{1}", _metconnectUri, uri) : serviceUri + uri;
            /*
             *  GetDatabaseInfo index 5 is SQL ServerVersion and Edition
             *  GetDatabaseInfo index 6 is DB SizeMB
             */
            string ending = "?index=6";
            try
            {
                watch.Start();
                int dbSize = 0;

                HttpWebResponse response = (HttpWebResponse)CreateInfoRequest(uri + ending, "GET").GetResponse();
                string sizeAsString = string.Empty;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        sizeAsString = reader.ReadToEnd();
                    }
                    StorageLogger.Log(string.Format("Finished reading response {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);

                    // A body that is not a plain integer, such as a decimal like "12.5", makes
                    // TryParse fail and leaves dbSize at 0.
                    int.TryParse(sizeAsString, out dbSize);
                }
                else
                {
                    StorageLogger.Log(string.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                }

                response.Close();

                return dbSize;
            }
            catch (Exception e)
            {
                LogException(e, "IMobileStorage.GetDatabaseSizeMB");
                throw;
            }
        }

        /// <summary>
        /// Fetches the PDF style sheet and logo and moves them under fixed names into a shared
        /// folder. It returns false if any step throws, but true even when a file was skipped.
        /// </summary>
        bool IMobileStorage.DownloadPDFSupportFiles(string styleSheetFilename, string logoFilename)
        {
            StorageLogger.Log("IMobileStorage.DownloadPDFSupportFiles", LogVerbosity.Trace);
            StorageLogger.Log("  styleSheetFilename: " + styleSheetFilename, LogVerbosity.Detail);
            StorageLogger.Log("  logoFilename: " + logoFilename, LogVerbosity.Detail);

            bool success = true;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                // The destination is a fixed folder under the common application data directory,
                // shared by all users of the machine, and is created if it is missing.
                string rootPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selmetra", "METCAL", "PDFSupportFiles");
                StorageLogger.Log("Destination path: " + rootPath, LogVerbosity.Detail);
                if (!Directory.Exists(rootPath))
                {
                    Directory.CreateDirectory(rootPath);
                }

                string tempPdfstyle;
                string tempPdflogo;
                // The overload with out parameters supplies temporary paths for the two downloaded
                // files; a blank path means that file is skipped below.
                DownloadPDFSupportFiles(out tempPdfstyle, out tempPdflogo);

                // A file is placed only when both a target name was given and a temporary file was
                // reported; otherwise it is skipped without changing success.
                if (!string.IsNullOrWhiteSpace(styleSheetFilename) && !string.IsNullOrWhiteSpace(tempPdfstyle))
                {
                    // Path.Combine returns the second argument unchanged when it is an absolute
                    // path, so a rooted name puts the file outside the shared folder.
                    styleSheetFilename = System.IO.Path.Combine(rootPath, styleSheetFilename);
                    StorageLogger.Log("Copying " + tempPdfstyle + " to " + styleSheetFilename, LogVerbosity.Detail);
                    if (File.Exists(tempPdfstyle))
                    {
                        // File.Move does not overwrite an existing target in .NET Framework, so
                        // the old file is deleted first. If the temporary file is missing, nothing
                        // is deleted and the old copy stays.
                        if (File.Exists(styleSheetFilename))
                        {
                            File.Delete(styleSheetFilename);
                        }
                        File.Move(tempPdfstyle, styleSheetFilename);
                    }
                }

                if (!string.IsNullOrWhiteSpace(logoFilename) && !string.IsNullOrWhiteSpace(tempPdflogo))
                {
                    logoFilename = System.IO.Path.Combine(rootPath, logoFilename);
                    StorageLogger.Log("Copying " + tempPdflogo + " to " + logoFilename, LogVerbosity.Detail);
                    if (File.Exists(tempPdflogo))
                    {
                        if (File.Exists(logoFilename))
                        {
                            File.Delete(logoFilename);
                        }
                        File.Move(tempPdflogo, logoFilename);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.DownloadPDFSupportFiles");
                // All errors, including download, delete and move failures, are logged and
                // reported only through the false return value; a file already moved stays in
                // place.
                success = false;
            }
            finally
            {
                watch.Stop();
                StorageLogger.Log(string.Format("IMobileStorage.DownloadPDFSupportFiles: {0}ms", watch.ElapsedMilliseconds), LogVerbosity.Detail);
            }

            return success;
        }
    }
}
