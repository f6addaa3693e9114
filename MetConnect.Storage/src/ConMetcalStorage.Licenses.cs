/*
 * Keeps point readings and METCal license records in step between the local data service context
 * and the server. Point-reading edits are applied to entities in the shared `dataContext`, then
 * posted as one JSON batch to the mobile upsert endpoint under `_metconnectUri`. The license
 * methods read and write `Licenses` and `LicenseDetails` rows. Each rebuilds its RSA provider from
 * `GetDatabaseIdentifier()` and `GetCipherText()`, so the key behind the public key that
 * `GenerateLicenseRequest` sends out is derived from the same inputs later used to decrypt applied
 * license data. Most failures are logged, and some also show a localized error dialog before
 * returning a fallback value. Others are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Metcal.Storage;
using RaldeNor;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Selmetra.Calibration.Encryption;
using Encryption = Selmetra.Calibration.Encryption.FIPS.Encryption;
using System.Data.Services.Client;
using System.Data;
using System.IO;
using GuidHelper;
using System.Net;
using System.Data.SqlClient;
using System.Windows;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IExportStorage, IMobileStorage, ICalStudioStorage
    {
        #region Point Readings
        /// <summary>
        /// Updates the work order result point readings.
        /// </summary>
        /// <param name="records">The records.</param>
        /// <returns><c>true</c> if all records were updated, <c>false</c> otherwise.</returns>
        public bool UpdateWorkOrderResultPointReadings(List<WorkOrderResultPointReading> records)
        {
            StorageLogger.Log(nameof(UpdateWorkOrderResultPointReadings), LogVerbosity.Verbose);
            StorageLogger.Log($"  record count: {records.Count}");

            // Starts true and is cleared by any record that fails to map or by a failed post. A
            // failing record is skipped while the rest are still sent.
            bool updated = true;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The outer stopwatch times the whole call. This one is restarted for each record and
            // again for the post, so each log line shows only its own step.
            Stopwatch subwatch = new Stopwatch();
            List<PointReading> updateRecords = new List<PointReading>();
            foreach (WorkOrderResultPointReading record in records)
            {
                try
                {
                    EventProcessing.WpfDoEvents();
                    subwatch.Restart();

                    // Fetches the existing row by its key so the edits below land on the entity
                    // the context already tracks, and that entity is what gets serialized.
                    PointReading dalpr = dataContext.PointReadings
                        .Where(x => x.nPointReadingUID == record.PointReadingKey)
                        .FirstOrDefault();

                    dalpr.nReadingOrdinal = record.ReadingOrdinal;
                    dalpr.cReadingLabel = record.ReadingLabel;
                    dalpr.tReadingDateTime = record.ReadingDateTime;
                    // Splits a unit string into prefix and base so `GetOrCreateUnitUID` can
                    // resolve the unit row. For example, "kV" gives "k" and "V" if "k" is in
                    // `_validPrefixes`. The unsplit string is still stored in `cReadingUnit`.
                    ExtractUnitInfo(record.ReadingUnit, out string prefix, out string unit);
                    dalpr.nReadingUnitUID = GetOrCreateUnitUID(prefix, unit);
                    // Both the format UID and the numeric value are derived from the same text
                    // reading.
                    dalpr.nReadingFormatUID = GetFormatUID(record.Reading);
                    dalpr.nReading = ConvertToDouble(record.Reading);
                    dalpr.cReadingUnit = record.ReadingUnit;
                    dalpr.tUpdateTime = DateTime.UtcNow;
                    // If `UserId` is not a GUID, the update is attributed to the known admin user.
                    dalpr.nUpdateUserUID = Guid.TryParse(UserId, out Guid userId) ? userId : GuidHelper.KnownGuids.GuidUsersAdmin;

                    // Only records that got through every assignment above are collected, so a
                    // throwing record never reaches the post.
                    updateRecords.Add(dalpr);
                }
                catch (Exception ex)
                {
                    updated = false;
                    LogException(ex, nameof(UpdateWorkOrderResultPointReadings));
                }
                finally
                {
                    // Sits in `finally` so the per-record time is logged whether the record
                    // succeeded or failed.
                    StorageLogger.Log($"{nameof(UpdateWorkOrderResultPointReadings)}: {subwatch.ElapsedMilliseconds}ms");
                }
            }

            //Now get the updated records and post them to the service endpoint to be saved out to the real database.
            try
            {
                // With nothing collected, no request is made, and the method returns whatever
                // `updated` already holds.
                if (updateRecords.Any())
                {
                    EventProcessing.WpfDoEvents();
                    subwatch.Restart();
                    // An empty service URI makes `PostUpdatedRecords` fall back to
                    // `_metconnectUri`. The whole batch travels in one request as a JSON array
                    // under entity "PointReadings".
                    PostUpdatedRecords(string.Empty, "PointReadings", JsonConvert.SerializeObject(updateRecords));
                    StorageLogger.Log($"{nameof(UpdateWorkOrderResultPointReadings)} - update: {subwatch.ElapsedMilliseconds}ms");
                }
            }
            catch
            {
                // `PostUpdatedRecords` has already logged the error before rethrowing. Here it is
                // only turned into a false result.
                updated = false;
            }

            StorageLogger.Log($"{nameof(UpdateWorkOrderResultPointReadings)} - Total: {stopwatch.ElapsedMilliseconds}ms");
            return updated;
        }

        /// <summary>
        /// Builds the endpoint as base plus `api/Mobile/UpsertRecords` plus an entity query, writes
        /// the JSON as the UTF-8 body, and treats any status other than 200 as failure. Errors are
        /// logged and rethrown so the caller decides the outcome.
        /// </summary>
        private void PostUpdatedRecords(string serviceUri, string entity, string json)
        {
            StorageLogger.Log(nameof(PostUpdatedRecords), LogVerbosity.Verbose);
            StorageLogger.Log("  serviceUri: " + serviceUri);
            StorageLogger.Log("  entity: " + entity);

            string APIPath = "api/Mobile/UpsertRecords";
            string queryParams = $"?entity={entity}";

            // No separator is inserted, so the base must end with "/". For example, base "X/" and
            // entity "PointReadings" give "X/api/Mobile/UpsertRecords?entity=PointReadings".
            if (String.IsNullOrEmpty(serviceUri))
            {
                serviceUri = $"{_metconnectUri}{APIPath}";
            }
            else
            {
                serviceUri = serviceUri + APIPath;
            }

            var lckStopwatch = new Stopwatch();
            lckStopwatch.Start();
            try
            {
                var request = CreateMobileRequest($"{serviceUri}{queryParams}", "POST");
                // The body must be fully written and the stream closed before `GetResponse` sends
                // the request.
                byte[] payload = Encoding.UTF8.GetBytes(json);
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(payload, 0, payload.Length);
                }

                // `HttpWebRequest` already throws `WebException` for error statuses. This check
                // catches the remaining non-200 codes that do not throw.
                var response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception($"Failed updating records: {response.StatusCode} {response.StatusDescription}");
                response.Close();
                return;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostUpdatedRecords));
                // A bare `throw` keeps the original stack trace for the caller's handler.
                throw;
            }
            finally
            {
                lckStopwatch.Stop();
                StorageLogger.Log($"{nameof(PostUpdatedRecords)}: {lckStopwatch.ElapsedMilliseconds}ms");
            }
        }

        /// <summary>
        /// Only the first character is ever treated as a prefix, and only when it appears in
        /// `_validPrefixes`. Multi-character prefixes are never recognized.
        /// </summary>
        private void ExtractUnitInfo(string unit, out string prefix, out string baseUnit)
        {
            StorageLogger.Log(nameof(ExtractUnitInfo), LogVerbosity.Verbose);
            StorageLogger.Log("  unit: " + unit);
            prefix = String.Empty;
            baseUnit = String.Empty;
            // For null, empty or whitespace input, both outputs stay empty strings.
            if (String.IsNullOrWhiteSpace(unit))
                return;

            // A one-character unit is never split. "m" stays a whole unit even if "m" is also a
            // valid prefix.
            if (unit.Length < 2)
            {
                baseUnit = unit;
                return;
            }

            if (_validPrefixes.Contains(unit.Substring(0, 1)))
            {
                prefix = unit.Substring(0, 1);
                baseUnit = unit.Substring(1);
            }
            else
            {
                baseUnit = unit;
            }
            // Logged only on the two-or-more-character path. The early returns above skip it.
            StorageLogger.Log($"  prefix: {prefix} unit: {baseUnit}");
        }
        #endregion

        #region License
        /// <summary>
        /// Returns true only when the first active, undeleted detail row for this workstation has
        /// status "LICENSE_RESERVED". No row, another status or an exception all give false.
        /// </summary>
        private bool FindReservedLicense(string workstationName)
        {
            StorageLogger.Log(nameof(FindReservedLicense), LogVerbosity.Verbose);
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // Rows count as active when `lActive` is nonzero. `AllocateLicense` writes -1 for
                // this flag.
                LicenseDetail license = dataContext.LicenseDetails.Where(x => x.cWorkstation == workstationName
                && x.lActive != 0 && x.lDeleted == 0).FirstOrDefault();
                stopwatch.Stop();
                StorageLogger.Log($"{nameof(FindReservedLicense)} (license) elapsed: {stopwatch.ElapsedMilliseconds}ms");

                if (license != null)
                    return license.cStatus == "LICENSE_RESERVED";
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(FindReservedLicense));
            }
            return false;
        }

        /// <summary>
        /// Allocates the license.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>System.Guid.</returns>
        private Guid AllocateLicense(Guid userId, string workstationName)
        {
            StorageLogger.Log(nameof(AllocateLicense), LogVerbosity.Verbose);
            StorageLogger.Log($"  userId: {userId}");
            StorageLogger.Log("  workstationName: " + workstationName);
            try
            {
                // One timestamp is reused for the login, add, update and mobile times so they
                // match exactly.
                DateTime now = DateTime.UtcNow;
                // Marks the workstation online with a use count of 1. The `userId` argument goes
                // only into `nUserUID`, while the add and update audit fields take the default
                // facility and user.
                var ld = new LicenseDetail()
                {
                    nLicenseDetailUID = Guid.NewGuid(),
                    nUserUID = userId,
                    cApplication = "MET/CAL",
                    nUseCount = 1,
                    cWorkstation = workstationName,
                    cStatus = "LICENSE_ONLINE",
                    cModule = "METCal",
                    tLoginTime = now,
                    lActive = -1,
                    lDeleted = 0,
                    lApproved = 0,
                    lAdded = 0,
                    nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                    nAddUserUID = DefaultRecords.GetDefaultUserUID(),
                    tAddTime = now,
                    nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                    nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
                    tUpdateTime = now,
                    tMobileTime = now,
                    tSystemUpdateTime = null,
                    nImportUID = null
                };

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // The row is added to the context and committed by `SaveChanges`. Its new key is
                // returned only after the save succeeds. Any failure shows a dialog and yields
                // `Guid.Empty`.
                dataContext.AddToLicenseDetails(ld);
                SaveChanges("Allocating License");
                stopwatch.Stop();
                StorageLogger.Log($"{nameof(AllocateLicense)} (save license) elapsed: {stopwatch.ElapsedMilliseconds}ms");
                return ld.nLicenseDetailUID;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(AllocateLicense));
                MCMessageBox.ShowErrorDialog("Allocate_License_Failed");
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Applies the licenses.
        /// </summary>
        /// <param name="licenseData">The license data.</param>
        /// <returns><c>true</c> if the license was applied, <c>false</c> otherwise.</returns>
        public bool ApplyLicenses(string licenseData)
        {
            StorageLogger.Log(nameof(ApplyLicenses), LogVerbosity.Verbose);
            try
            {
                // Rejects null or empty input before any key material is built.
                if (string.IsNullOrEmpty(licenseData))
                {
                    MCMessageBox.ShowErrorDialog("INVALID_LICENSE_DATA");
                    return false;
                }

                using (var reader = new StringReader(licenseData))
                {
                    // These values are read once and reused for every license block. The private
                    // key comes from the same call and inputs that `GenerateLicenseRequest` uses
                    // to produce the public key it sends.
                    var instanceKey = GetDatabaseIdentifier();
                    var identifier = GetSoftwareSerialNumber();
                    var cipherText = GetCipherText();
                    var privateKey = Encryption.GetCryptoProvider(instanceKey, cipherText);
                    var licenses = new List<MetcalLicense>();
                    var licenseContent = new List<byte[]>();
                    // Reads license blocks one after another until the text is used up. The first
                    // block that fails to deserialize aborts the whole apply without saving.
                    while (reader.Peek() != -1)
                    {
                        var (lic, content) = LicenseHelper.DeserializeLicense(reader, instanceKey, identifier, privateKey);
                        if (lic == null)
                        {
                            MCMessageBox.ShowErrorDialog("INVALID_LICENSE_DATA");
                            return false;
                        }

                        // Only major.minor are compared. A license for 3.4.7 passes on a 3.4.2
                        // program but fails on 3.5.0. A malformed version string makes `Parse`
                        // throw into the outer catch.
                        var licVersion = Version.Parse(lic.METCALVersion);
                        var version = Selmetra.Calibration.Metcal.VersionUtilites.MetcalVersion;
                        if (!$"{licVersion.Major}.{licVersion.Minor}".Equals($"{version.Major}.{version.Minor}"))
                        {
                            MCMessageBox.ShowErrorDialog("INVALID_LICENSE_DATA_VERSION");
                            return false;
                        }

                        licenses.Add(lic);
                        licenseContent.Add(content);
                    }

                    //We only support 1 license at a time.
                    licenses.Sort();
                    // Exactly one block is accepted. Zero blocks or several blocks both show the
                    // invalid-data dialog.
                    if (licenses.Count != 1)
                    {
                        MCMessageBox.ShowErrorDialog("INVALID_LICENSE_DATA");
                        return false;
                    }

                    // If `UserId` does not parse, `TryParse` leaves `Guid.Empty`, and that value
                    // is what goes into the audit fields below.
                    Guid addUserId = Guid.Empty;
                    Guid.TryParse(UserId, out addUserId);
                    var now = DateTime.UtcNow;

                    // Keeps a single active METCal row. The first active, undeleted row is
                    // overwritten, and only when none exists is a new one added. The stored value
                    // is the raw encrypted block, not the parsed license.
                    License license = dataContext.Licenses.Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0).FirstOrDefault();
                    if (license == null)
                    {
                        license = new License()
                        {
                            nLicenseUID = Guid.NewGuid(),
                            cApplication = instanceKey,
                            cModule = "METCal",
                            iLicenseData = licenseContent[0],
                            lActive = -1,
                            lDeleted = 0,
                            lApproved = 0,
                            lAdded = 0,
                            nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                            nAddUserUID = addUserId,
                            tAddTime = now,
                            nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                            nUpdateUserUID = addUserId,
                            tUpdateTime = now,
                            tMobileTime = now,
                            tSystemUpdateTime = null,
                            nImportUID = null
                        };
                        dataContext.AddToLicenses(license);
                    }
                    else
                    {
                        license.tUpdateTime = now;
                        license.nUpdateUserUID = addUserId;
                        license.iLicenseData = licenseContent[0];
                        // Marks the modified entity so the following `SaveChanges` sends it as an
                        // update.
                        dataContext.UpdateObject(license);
                    }

                    // One save commits either the insert or the update. If it throws, the catch
                    // shows the apply-failed dialog and returns false.
                    SaveChanges("Updating Licenses Record");

                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(ApplyLicenses));
                MCMessageBox.ShowErrorDialog("Apply_Licenses_Failed");
            }
            return false;
        }

        /// <summary>
        /// Forces the release license.
        /// </summary>
        /// <param name="workstation">The workstation.</param>
        /// <returns><c>true</c> if the license was released, <c>false</c> otherwise.</returns>
        public bool ForceReleaseLicense(string workstation)
        {
            StorageLogger.Log(nameof(ForceReleaseLicense), LogVerbosity.Verbose);
            StorageLogger.Log("  workstation: " + workstation);
            // A blank name returns false without showing a dialog.
            if (string.IsNullOrWhiteSpace(workstation))
                return false;

            // The comparison ignores case, so the current workstation cannot release its own
            // license under any spelling.
            if (workstation.Equals(_connectionInfo.Workstation, StringComparison.OrdinalIgnoreCase))
            {
                MCMessageBox.ShowErrorDialog("Cannot_Release_Own_License");
                return false;
            }

            try
            {
                // Collects every active, undeleted detail row for the workstation, not just the
                // first, and deletes them all.
                var licenses = dataContext.LicenseDetails.Where(x => x.cWorkstation.Equals(workstation, StringComparison.OrdinalIgnoreCase)
                && x.lActive != 0 && x.lDeleted == 0).ToList();

                if (licenses == null)
                    return false;

                foreach (var license in licenses)
                {
                    // Rows are removed outright rather than flagged through `lDeleted`.
                    dataContext.DeleteObject(license);
                }

                // When no rows match, nothing is queued, yet the method still saves and returns
                // true unless the save throws.
                SaveChanges("Releasing License by deleting record");
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(ForceReleaseLicense));
                MCMessageBox.ShowErrorDialog("Release_License_Failed");
            }
            return false;
        }

        /// <summary>
        /// Generates the license request.
        /// </summary>
        /// <param name="CompanyName">Name of the company.</param>
        /// <param name="MailingAddress">The mailing address.</param>
        /// <param name="Zip">The zip.</param>
        /// <param name="Country">The country.</param>
        /// <param name="ContactName">Name of the contact.</param>
        /// <param name="Telephone">The telephone.</param>
        /// <param name="ProductCodes">The product codes.</param>
        /// <param name="appVersion">The application version.</param>
        /// <param name="GoldNumber">The gold number.</param>
        /// <returns>System.String.</returns>
        public string GenerateLicenseRequest(string CompanyName, string MailingAddress, string Zip, 
            string Country, string ContactName, string Telephone, string ProductCodes, string appVersion, string GoldNumber = "")
        {
            StorageLogger.Log(nameof(GenerateLicenseRequest), LogVerbosity.Verbose);
            StorageLogger.Log("  Company: "+CompanyName);
            StorageLogger.Log("  Address: "+MailingAddress);
            StorageLogger.Log("  Zip: "+Zip);
            StorageLogger.Log("  Contact: "+ContactName);
            StorageLogger.Log("  Telephone: "+Telephone);
            StorageLogger.Log("  Product Codes: "+ProductCodes);
            StorageLogger.Log("  Version: "+appVersion);
            StorageLogger.Log("  Gold Number: " + GoldNumber);
            try
            {
                // Runs ahead of `GetCipherText` so any change it makes is in place before the key
                // pair is derived.
                FixServerCipherText();
                // The user data is a block of "Label: value" lines separated by CRLF. An empty
                // `GoldNumber` still yields a "GoldNumber: " line.
                var userDataContent = $"Company: {CompanyName}\r\n" +
                    $"MailingAddress: {MailingAddress}\r\n" +
                    $"Zip: {Zip}\r\n" +
                    $"Country: {Country}\r\n" +
                    $"Contact: {ContactName}\r\n" +
                    $"Telephone: {Telephone}\r\n" +
                    $"GoldNumber: {GoldNumber}\r\n";
                var instanceKey = GetDatabaseIdentifier();
                var cipherText = GetCipherText();
                var crypto = Encryption.GetCryptoProvider(instanceKey, cipherText);
                // `ToXmlString(false)` exports only the public part of the key, so the request
                // never carries the private half.
                var licReq = new LicenseRequestInfo()
                {
                    InstanceKey = instanceKey,
                    Module = "",
                    AppVersion = appVersion,
                    PublicKey = crypto.ToXmlString(false),
                    SerialNumber = GetSoftwareSerialNumber(),
                    ProductCodes = ProductCodes,
                    UserData = userDataContent,
                    MConVersion = GetServiceVersionString()
                };
                StorageLogger.Log("MET/CON Service Version: " + licReq.MConVersion);
                // Returns the serialized request. Any exception shows a dialog and the method
                // returns null.
                return licReq.Serialize();
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GenerateLicenseRequest));
                MCMessageBox.ShowErrorDialog("Generate_License_Request_Failed");
            }
            return null;
        }

        /// <summary>
        /// Gets the license expiration date.
        /// </summary>
        /// <returns>DateTime.</returns>
        public DateTime GetLicenseExpirationDate()
        {
            // With no active license row, the exception thrown below is caught by the general
            // handler, which returns `DateTime.MaxValue`. Only `EncryptionException` reaches the
            // caller.
            StorageLogger.Log(nameof(GetLicenseExpirationDate), LogVerbosity.Verbose);
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                License license = dataContext.Licenses.Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0).FirstOrDefault();
                StorageLogger.Log($"{nameof(GetLicenseExpirationDate)} (license) elapsed: {stopwatch.ElapsedMilliseconds}ms");
                // Restarted so the next log covers decryption alone, without the query time.
                stopwatch.Restart();
                if (license == null)
                {
                    throw new Exception(L.Instance.__("No_Licenses_Available"));
                }

                var identifier = GetSoftwareSerialNumber();
                // Decrypts the stored block with the database identifier, the serial number and
                // the provider rebuilt by `GetCryptoProvider`.
                var metcalLicense = LicenseHelper.Deserialize(license.iLicenseData.ToArray(), GetDatabaseIdentifier(), identifier, GetCryptoProvider());
                stopwatch.Stop();
                StorageLogger.Log($"{nameof(GetLicenseExpirationDate)} elapsed: {stopwatch.ElapsedMilliseconds}ms");
                return metcalLicense.Expiration;
            }
            catch (EncryptionException ex)
            {
                LogException(ex, nameof(GetLicenseExpirationDate)+" (encryption)");
                throw;
            }
            catch(Exception ex)
            {
                LogException(ex, nameof(GetLicenseExpirationDate));
                return DateTime.MaxValue;
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Executes the stored procedure.
        /// </summary>
        /// <param name="sproc">The sproc.</param>
        /// <param name="parms">The parms.</param>
        public void ExecuteStoredProcedure(string sproc, UriOperationParameter[] parms)
        {
            StorageLogger.Log($"ExecuteStoredProcedure {sproc}", LogVerbosity.Verbose);
            try
            {
                // The procedure name is appended to the service base URI and invoked as a POST
                // with the given parameters.
                Uri uri = new Uri($"{dataContext.BaseUri}/{sproc}");
                dataContext.Execute(uri, "POST", parms);
            }
            catch (Exception ex)
            {
                // The exact type is compared, so subclasses of `InvalidOperationException` are not
                // matched. Lowercasing the message makes the text match ignore case.
                if (ex.GetType() == typeof(InvalidOperationException))
                {
                    if((ex.Message ?? string.Empty).ToLower().Contains("the type 'system.object' has no settable properties."))
                    {
                        //This error is NOT an actual error, ignore it...
                        return;
                    }
                }
                // Every other failure is logged with each parameter on its own "Name: Value" line,
                // then rethrown.
                LogException(ex,
                    $"{nameof(ExecuteStoredProcedure)} (Parameters:\r\n{string.Join("\r\n", parms.Select(x => $"{ x.Name}: {x.Value}"))}");
                throw;
            }
        }

        /// <summary>
        /// Builds a fresh provider on each call. It uses the same inputs that `ApplyLicenses` and
        /// `GenerateLicenseRequest` pass directly.
        /// </summary>
        private RSA GetCryptoProvider()
        {
            return Encryption.GetCryptoProvider(GetDatabaseIdentifier(), GetCipherText());
        }

        /// <summary>
        /// Posts the data.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="jsonData">The json data.</param>
        private void PostData(string uri, string jsonData)
        {
            // Makes up to five attempts, each with a new request object, because an
            // `HttpWebRequest` cannot be resent. Response errors are caught inside the loop and
            // count as a failed attempt. Errors while writing the body leave the loop at once and
            // are not retried.
            try
            {
                var stopwatch = new Stopwatch();
                int retryCount = 5;
                var success = false;
                do
                {
                    stopwatch.Start();
                    var request = (HttpWebRequest)WebRequest.Create(uri);
                    request.Accept = "application/json";
                    request.ContentType = "application/json";
                    request.UseDefaultCredentials = true;
                    request.Method = "POST";
                    // 900000 ms is 15 minutes for each attempt.
                    request.Timeout = 900000;
                    // Disabling keep-alive closes the connection after each attempt, so a retry
                    // does not reuse a possibly broken socket.
                    request.KeepAlive = false;

                    byte[] data = Encoding.UTF8.GetBytes(jsonData);
                    // The hash is computed over the exact bytes written to the body and sent in
                    // the "mc-checksum" header.
                    string checksum = Encryption.ComputeHash(data);
                    request.Headers["mc-checksum"] = checksum;
                    StorageLogger.Log("Data chekcsum: " + checksum);
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(data, 0, data.Length);
                    }

                    StorageLogger.Log($"Sending results to server ({data.Length} bytes): {stopwatch.ElapsedMilliseconds}ms");
                    stopwatch.Restart();
                    try
                    {
                        var response = (HttpWebResponse)request.GetResponse();
                        // Only a 200 counts as success. Other statuses, and exceptions from
                        // `GetResponse`, leave `success` false so the loop tries again.
                        success = response.StatusCode == HttpStatusCode.OK;
                        response.Close();
                    }
                    catch (Exception ex)
                    {
                        LogException(ex, "Post Data (get response)");
                    }
                    stopwatch.Stop();

                    StorageLogger.Log($"Receiving response from server: {stopwatch.ElapsedMilliseconds}ms");

                    if (!success)
                    {
                        StorageLogger.Log($"{nameof(PostData)} failure: {uri}");
                    }
                    // Starting from 5, the count reaches 0 after the fifth failed attempt, which
                    // ends the loop.
                    retryCount--;
                }
                while (!success && retryCount > 0);

                if (!success)
                {
                    // Caught by the `WebException` handler below, logged with "(web)", and
                    // rethrown to the caller.
                    throw new WebException($"{nameof(PostData)} failure: {uri}");
                }
            }
            catch (WebException ex)
            {
                LogException(ex, $"{nameof(PostData)} (web)");
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostData));
                throw;
            }
        }
        #endregion

        #region Instrument Details Panel
        /// <summary>
        /// Gets the license applied dates.
        /// </summary>
        /// <returns>System.ValueTuple&lt;DateTime, System.String&gt;.</returns>
        private (DateTime, string) GetLicenseAppliedDates()
        {
            // On success, returns the license's `LicenseAdded` date with an empty message. Any
            // exception, including one caused by a missing license row, falls through to the
            // failure result.
            StorageLogger.Log(nameof(GetLicenseAppliedDates), LogVerbosity.Verbose);
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                License license = dataContext.Licenses.Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0).FirstOrDefault();
                stopwatch.Stop();
                StorageLogger.Log($"{nameof(GetLicenseAppliedDates)} (license) elapsed: {stopwatch.ElapsedMilliseconds}ms");

                var identifier = GetSoftwareSerialNumber();
                var metcalLicense = LicenseHelper.Deserialize(license.iLicenseData.ToArray(), GetDatabaseIdentifier(), identifier, GetCryptoProvider());
                if (metcalLicense != null)
                {
                    return (metcalLicense.LicenseAdded, string.Empty);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetLicenseAppliedDates));
            }
            // `DateTime.MinValue` together with a localized message tells the caller the date
            // could not be read.
            return (DateTime.MinValue, L.Instance.__("Get_Installed_Licenses_Failed"));
        }
        #endregion

        #region Trial Reset
        private (bool, string) CheckForChargeableRelease()
        {
            // Converts a license issued against a service older than 2.2 into a fresh trial and
            // returns (true, ""). A current license or no license row returns (false, ""), and
            // errors return false with a localized message.
            StorageLogger.Log(nameof(CheckForChargeableRelease), LogVerbosity.Verbose);
            var error = string.Empty;
            try
            {
                //This is the minimum required version that charged METCAL.
                var requiredMinimumVersion = new Version("2.2");

                var serviceVersion = GetServiceVersionString();
                StorageLogger.Log("MET/CONNECT Service Version: " + serviceVersion, LogVerbosity.Verbose);

                // An unreadable service version stops the check before any license data is
                // touched.
                if (!Version.TryParse(serviceVersion, out Version sVer))
                {
                    StorageLogger.Log("Error parsing the MET/CONNECT Service Version.", LogVerbosity.Verbose);
                    return (false, L.Instance.__("Cannot_Read_Service_Version"));
                }

                License license = dataContext.Licenses.Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0).FirstOrDefault();
                if (license == null)
                {
                    return (false, error);
                }

                var identifier = GetSoftwareSerialNumber();
                var metcalLicense = LicenseHelper.Deserialize(license.iLicenseData.ToArray(), GetDatabaseIdentifier(), identifier, GetCryptoProvider());

                // A missing version is treated as "0.0", which is always below 2.2 and therefore
                // always triggers the reset.
                if (String.IsNullOrWhiteSpace(metcalLicense.METCONVersion))
                    metcalLicense.METCONVersion = "0.0";

                StorageLogger.Log("License Version: " + metcalLicense.METCONVersion, LogVerbosity.Verbose);
                if (!Version.TryParse(metcalLicense.METCONVersion, out Version lVer))
                {
                    StorageLogger.Log("Error parsing the license version.", LogVerbosity.Verbose);
                    return (false, L.Instance.__("License_Version_Error"));
                }

                // For example, a license version of 2.1 compares below 2.2 and is reset. Versions
                // 2.2 and 2.2.1 compare equal or higher and are left unchanged.
                if (lVer.CompareTo(requiredMinimumVersion) < 0) //If current version is less than required version...
                {
                    var now = DateTime.UtcNow;
                    // The expiry is the UTC date 60 days ahead at midnight. Run at 15:00 on day D,
                    // it becomes day D+60 at 00:00.
                    metcalLicense.Expiration = now.AddDays(60).Date;
                    metcalLicense.MaxUsers = 3;
                    metcalLicense.LicenseAdded = now;
                    metcalLicense.DatabaseAddedDate = now;
                    metcalLicense.METCALVersion = Selmetra.Calibration.Metcal.VersionUtilites.MetcalVersionString;
                    metcalLicense.METCONVersion = serviceVersion;

                    // The license is serialized with the database identifier and encrypted to the
                    // public half of the same provider that the `Deserialize` call above uses.
                    var licData = Encryption.EncryptWithPublicKey(metcalLicense.Serialize(GetDatabaseIdentifier()), GetCryptoProvider().ToXmlString(false));
                    license.iLicenseData = licData;
                    license.tUpdateTime = now;
                    // Only `tUpdateTime` is refreshed among the audit fields. `nUpdateUserUID`
                    // keeps its old value.
                    dataContext.UpdateObject(license);
                    SaveChanges("Reset Trial License Record");
                    return (true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(CheckForChargeableRelease));
                error = L.Instance.__("Version_Check_Failed");
            }
            // Reached when the license is already at or above the minimum version, or after the
            // catch has set the error message.
            return (false, error);
        }
        #endregion

    }
}
