/*
 * Manages product license records held through the data context, along with the key material they
 * depend on. A trial license is built as a MetcalLicense, serialized with a per-database
 * identifier, and encrypted with the public key of an RSA provider obtained from that identifier
 * and a cipher text kept in the Server row's mNotes. Licenses are read back by deserializing them
 * with the same identifier and the software serial number. The identifier is a hash of four values
 * fetched one by one from the Info web service and is cached, as is the serial number read from
 * the Server row. An older two-value identifier lets an existing license be re-encrypted under the
 * current one, and a non-null mNotes makes that step return early. The file also builds web
 * requests for the service, downloads files and answers two CalStudio interface queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Services.Client;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;
using Metcal.i18n;
using Metcal.Storage;
using Newtonsoft.Json;
using static Metcal.Storage.StorageLogger;
using Asset = RaldeNor.Asset;
using Encryption = Selmetra.Calibration.Encryption.FIPS.Encryption;
using Server = RaldeNor.Server;
using System.Windows;

namespace MetConnect.Storage
{
    // ReSharper disable once InconsistentNaming
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// Apply a trial license if it hasn't already been applied
        /// </summary>
        /// <returns></returns>
        private (bool, string) ApplyTrialLicense()
        {
            StorageLogger.Log("ApplyTrialLicense", LogVerbosity.Debug);
            string errorstring;

            try
            {
                // One UTC timestamp is taken so the server row, the license audit fields,
                // LicenseAdded and DatabaseAddedDate all carry the same instant.
                DateTime currentDateTimeUtc = DateTime.UtcNow;

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the server record with the current time.
                var server = dataContext.Servers.FirstOrDefault();
                StorageLogger.Log($"ApplyTrialLicense (server) elapsed: {stopWatch.ElapsedMilliseconds}ms");
                if (server != null)
                {
                    stopWatch.Restart();
                    // Clearing mNotes means the GetCipherText call further down finds it null, so
                    // it creates and saves a new cipher text, and the RSA provider is built from
                    // that.
                    server.mNotes = null;
                    server.tUpdateTime = currentDateTimeUtc;
                    dataContext.UpdateObject(server);
                    SaveChanges("Updating Server Record");
                    StorageLogger.Log($"ApplyTrialLicense (save server) elapsed: {stopWatch.ElapsedMilliseconds}ms");
                }

                // If UserId is not a GUID, TryParse leaves userGuid as Guid.Empty, and the audit
                // fields below record that value instead of failing.
                Guid userGuid = Guid.Empty;
                Guid.TryParse(UserId, out userGuid);

                // Get the license start date from the server record.
                DateTime startDate = GetTrialStartDate();

                // Set expiration date
                DateTime expDate = startDate.AddDays(60);
                // The 60-day window is counted from the stored trial start, not from now, so
                // reapplying the trial keeps the same expiration. Taking .Date drops the time, so
                // a start at 15:30 expires at 00:00 on the 60th day after the start day.
                DateTime expireDate = expDate.Date;

                // The identifier is fetched before GetCipherText, which needs it. Any of these
                // three lookups throws on failure, and the catch below turns that into the error
                // result.
                string databaseIdentifierHash = GetDatabaseIdentifier();
                string softwareSerialNumber = GetSoftwareSerialNumber();
                // If there is no Server row at all, this call throws. Otherwise it finds the
                // mNotes just cleared and writes a new cipher text.
                string ctext = GetCipherText();

                // Get the crypto provider
                RSA cp = Encryption.GetCryptoProvider(databaseIdentifierHash, ctext);

                // Create the license data
                var encrypted = Selmetra.Calibration.Encryption.FIPS.Encryption.EncryptWithPublicKey(new MetcalLicense(softwareSerialNumber)
                {
                    MaxUsers = 3,
                    LicenseAdded = currentDateTimeUtc,
                    METCALVersion = VersionUtilites.MetcalVersionString,
                    METCONVersion = GetServiceVersionString(),
                    DatabaseAddedDate = currentDateTimeUtc,
                    // For trial, set up the internal check of the license expiration date
                    Expiration = expireDate
                }.Serialize(databaseIdentifierHash), cp.ToXmlString(false));

                // Don't want to add a new license if we already have one installed
                if (dataContext.Licenses.Count() == 0)
                {
                    // This branch runs only when the Licenses set is empty, and it inserts a new
                    // row. lActive of -1 is nonzero, so the filters in GetInstalledLicenses and
                    // UpdateLicenseEncryption treat the row as active. cApplication stores the
                    // identifier hash.
                    RaldeNor.License license = new RaldeNor.License
                    {
                        nLicenseUID = Guid.NewGuid(),
                        cApplication = databaseIdentifierHash,
                        cModule = "METCal",
                        iLicenseData = encrypted,
                        lActive = -1,
                        lDeleted = 0,
                        lApproved = 0,
                        lAdded = 0,
                        nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                        nAddUserUID = userGuid,
                        tAddTime = currentDateTimeUtc,
                        nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                        nUpdateUserUID = userGuid,
                        tUpdateTime = currentDateTimeUtc,
                        tMobileTime = currentDateTimeUtc,
                        tSystemUpdateTime = null,
                        nImportUID = null
                    };

                    stopWatch.Restart();
                    dataContext.AddToLicenses(license);
                    SaveChanges("Adding Trial License Record");
                    stopWatch.Stop();
                    StorageLogger.Log($"ApplyTrialLicense (save license) elapsed: {stopWatch.ElapsedMilliseconds}ms");
                }
                else
                {
                    // Update the license
                    RaldeNor.License license = dataContext.Licenses.FirstOrDefault();
                    // When licenses exist, the first row is reused whatever its module. Its
                    // encrypted data, active and deleted flags and update audit fields are
                    // overwritten. Its tAddTime is kept, and GetInstalledLicenses later copies
                    // that into DatabaseAddedDate.
                    license.iLicenseData = encrypted;
                    license.lActive = -1;
                    license.lDeleted = 0;
                    license.nUpdateUserUID = userGuid;
                    license.tUpdateTime = currentDateTimeUtc;
                    stopWatch.Restart();
                    dataContext.UpdateObject(license);
                    SaveChanges("Updating Trial License Record");
                    stopWatch.Stop();
                    StorageLogger.Log($"ApplyTrialLicense (save license) elapsed: {stopWatch.ElapsedMilliseconds}ms");
                }

                return (true, string.Empty);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(ApplyTrialLicense));

                // Every failure above, including the identifier, serial number and save steps, is
                // logged and returned as a localized message rather than rethrown.
                errorstring = Zaltevik.i18n.L.Instance.__("Apply_Trial_Licenses_Failed");
            }

            return (false, errorstring);
        }

        /// <summary>
        /// Get installed licenses
        /// </summary>
        /// <returns></returns>
        private List<MetcalLicense> GetInstalledLicenses()
        {
            StorageLogger.Log("GetInstalledLicenses", LogVerbosity.Debug);

            try
            {
                var stopWatch = new Stopwatch();

                stopWatch.Start();
                // Only METCal rows that are not deleted and have a nonzero lActive count as
                // installed. When no row matches, an empty list is returned, not null.
                var dbLicenses = dataContext.Licenses
                    .Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0)
                    .ToList();
                stopWatch.Stop();
                StorageLogger.Log($"GetInstalledLicenses (licenses) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                var licenses = new List<MetcalLicense>();
                var softwareSerialNumber = GetSoftwareSerialNumber();
                foreach (var dbLicense in dbLicenses)
                {
                    // Each row is decrypted with the current database identifier and the serial
                    // number, the same pair that ApplyTrialLicense and UpdateLicenseEncryption
                    // encrypt with. The row's add time then replaces the deserialized
                    // DatabaseAddedDate.
                    MetcalLicense license = LicenseHelper.Deserialize(dbLicense.iLicenseData.ToArray(), GetDatabaseIdentifier(), softwareSerialNumber, GetCryptoProvider());
                    license.DatabaseAddedDate = dbLicense.tAddTime;
                    licenses.Add(license);
                }

                return licenses;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetInstalledLicenses));
                // On any failure the user sees an error dialog and null is returned, so callers
                // have to tell null apart from an empty list.
                MCMessageBox.ShowErrorDialog("Get_Installed_Licenses_Failed", null);
            }

            return null;
        }


        /// <summary>
        /// Update the license encryption
        /// </summary>
        private void UpdateLicenseEncryption()
        {
            StorageLogger.Log("UpdateLicenseEncryption", LogVerbosity.Debug);
            try
            {
                var stopWatch = new Stopwatch();

                stopWatch.Start();
                // Only the first active METCal license is migrated. With none there is nothing to
                // re-encrypt, and the method returns quietly.
                var license = dataContext.Licenses
                    .Where(l => l.cModule == "METCal" && l.lDeleted == 0 && l.lActive != 0)
                    .FirstOrDefault();
                StorageLogger.Log($"UpdateLicenseEncryption (license) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                if (license == null)
                {
                    stopWatch.Stop();
                    return;
                }

                stopWatch.Restart();
                var server = dataContext.Servers
                    .FirstOrDefault();
                StorageLogger.Log($"UpdateLicenseEncryption (server) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                if (server == null)
                {
                    // A missing Server row is only logged at debug level, and the migration is
                    // skipped without raising an error.
                    StorageLogger.Log("Error trying to read the servers table.", LogVerbosity.Debug);
                    stopWatch.Stop();
                    return;
                }

                // If the mNotes row is not null, then we've already updated.
                if (server.mNotes != null)
                {
                    stopWatch.Stop();
                    return;
                }

                var softwareSerialNumber = GetSoftwareSerialNumber();
                // The stored data is decrypted with the old identifier, which is built from the
                // service broker GUID and the logical name. It is then serialized and encrypted
                // again with the current identifier.
                MetcalLicense clr = LicenseHelper.Deserialize(license.iLicenseData.ToArray(),
                    GetOldDatabaseIdentifier(), softwareSerialNumber, GetCryptoProvider());
                clr.DatabaseAddedDate = license.tAddTime;

                // Get the crypto provider
                RSA cp = Encryption.GetCryptoProvider(GetDatabaseIdentifier(), GetCipherText());

                // Replace encrypted license data with an license encrypted with the new hash
                license.iLicenseData = Selmetra.Calibration.Encryption.FIPS.Encryption.EncryptWithPublicKey(clr.Serialize(GetDatabaseIdentifier()), cp.ToXmlString(false));
                license.tUpdateTime = DateTime.UtcNow;
                stopWatch.Restart();
                dataContext.UpdateObject(license);
                SaveChanges("Updating License Record");
                stopWatch.Stop();
                StorageLogger.Log($"UpdateLicenseEncryption (save license) elapsed: {stopWatch.ElapsedMilliseconds}ms");
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller is not told whether the migration took
                // place.
                LogException(ex, nameof(UpdateLicenseEncryption));
                return;
            }
        }

        /// <summary>
        /// Get the software serial number from the Server table.
        /// </summary>
        /// <returns></returns>
        private string GetSoftwareSerialNumber()
        {
            StorageLogger.Log("GetSoftwareSerialNumber", LogVerbosity.Debug);
            try
            {
                // After the first successful read the value stays in _softwareSerialNumber, so
                // only the first call queries the Server table.
                if (!_softwareSerialNumber.Equals(string.Empty))
                    return _softwareSerialNumber;

                var stopWatch = new Stopwatch();
                stopWatch.Start();
                Server server = dataContext.Servers.FirstOrDefault();
                stopWatch.Stop();
                StorageLogger.Log($"GetSoftwareSerialNumber (server) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                // cReferenceNumber must parse as a GUID. It is normalized to the uppercase
                // hyphenated form, so a lowercase value in braces comes back as 36 uppercase
                // characters without braces. A missing row or an unparseable value throws, and the
                // catch logs and rethrows it.
                if (Guid.TryParse(server?.cReferenceNumber, out var gid))
                {
                    _softwareSerialNumber = gid.ToString().ToUpper();
                    return _softwareSerialNumber;
                }

                throw new Exception(Zaltevik.i18n.L.Instance.__("Software_Serial_number_error"));
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetSoftwareSerialNumber));
                throw;
            }
        }

        /// <summary>
        /// This decodes the physical database name encoded in get_DatabaseInfo.
        /// </summary>
        /// <param name="physicalNameEncoded"></param>
        /// <returns></returns>
        private string DecodeDatabaseFilename(string physicalNameEncoded)
        {
            // Encoding.Default depends on the runtime and system settings, so the bytes depend on
            // the machine. Each byte is raised by 8, so 0x41 becomes 0x49. In an unchecked context
            // a byte above 247 wraps around, so 250 becomes 2.
            var asciiEncoder = Encoding.Default;
            byte[] nameAscii = asciiEncoder.GetBytes(physicalNameEncoded);

            for (var i = 0; i < nameAscii.Length; i++)
            {
                nameAscii[i] = (byte)(nameAscii[i] + 8);
            }

            return asciiEncoder.GetString(nameAscii);
        }

        /// <summary>
        /// Create a web request for the TransferAssetClass requests.
        /// </summary>
        private HttpWebRequest CreateOctetStreamRequest(string uri)
        {
            // The request carries the current user's default credentials and turns off keep-alive.
            // Its 60-second timeout covers waiting for the response to begin.
            var myReq = (HttpWebRequest)WebRequest.Create(uri);

            myReq.Accept = "application/octet-stream";
            myReq.ContentType = "application/octet-stream";
            myReq.UseDefaultCredentials = true;
            myReq.Method = "GET";
            myReq.Timeout = 60 * 1000; // 60 seconds to start the transfer
            myReq.KeepAlive = false;
            myReq.Headers["X-Info"] = "INFO_GET_KEY_PLACEHOLDER";

            return myReq;
        }

        /// <summary>
        /// Uses the same settings as the octet-stream builder but for JSON. The method is
        /// uppercased, so "get" and "GET" both select the GET value of the X-Info header, and every
        /// other method gets the POST value.
        /// </summary>
        private HttpWebRequest CreateInfoRequest(string uri, string method = "GET")
        {
            var myReq = (HttpWebRequest)WebRequest.Create(uri);

            myReq.Accept = "application/json";
            myReq.ContentType = "application/json";
            myReq.UseDefaultCredentials = true;
            myReq.Method = method.ToUpper();
            myReq.Timeout = 60 * 1000; // 60 seconds to start the transfer
            myReq.KeepAlive = false;
            myReq.Headers["X-Info"] = method.ToUpper().Equals("GET") ? "INFO_GET_KEY_PLACEHOLDER" : "INFO_POST_KEY_PLACEHOLDER";

            return myReq;
        }

        // For the GetAsset and PostAsset web requests
        private HttpWebRequest CreateAssetRequest(string uri, string method = "GET")
        {
            // The X-Asset header follows the same rule: GET in any letter case gets one value, and
            // every other method gets the POST value.
            var myReq = (HttpWebRequest)WebRequest.Create(uri);

            myReq.Accept = "application/json";
            myReq.ContentType = "application/json";
            myReq.UseDefaultCredentials = true;
            myReq.Method = method.ToUpper();
            myReq.Timeout = 60 * 1000; // 60 seconds to start the transfer
            myReq.KeepAlive = false;
            myReq.Headers["X-Asset"] = method.ToUpper().Equals("GET") ? "ASSET_GET_KEY_PLACEHOLDER" : "ASSET_POST_KEY_PLACEHOLDER";

            return myReq;
        }

        /// <summary>
        /// Result requests get 90 seconds instead of 60 before the response must start. The
        /// X-Result header value is chosen by the same GET-versus-other rule.
        /// </summary>
        private HttpWebRequest CreateResultRequest(string uri, string method = "GET")
        {
            var myReq = (HttpWebRequest)WebRequest.Create(uri);

            myReq.Accept = "application/json";
            myReq.ContentType = "application/json";
            myReq.UseDefaultCredentials = true;
            myReq.Method = method.ToUpper();
            myReq.Timeout = 90 * 1000; // 90 seconds to start the transfer
            myReq.KeepAlive = false;
            myReq.Headers["X-Result"] = method.ToUpper().Equals("GET") ? "RESULT_GET_KEY_PLACEHOLDER" : "RESULT_POST_KEY_PLACEHOLDER";

            return myReq;
        }

        // Returns a string unique to the database instance.
        // This is what ties an encrypted string to a particular database.
        private string GetDatabaseIdentifier()
        {
            StorageLogger.Log("GetDatabaseIdentifier", LogVerbosity.Debug);
            // Once computed, the identifier is cached in _databaseIdentifier for the life of this
            // instance. After the first successful call, the web service is no longer asked.
            if (!string.IsNullOrWhiteSpace(_databaseIdentifier))
            { return _databaseIdentifier; }

            var stopWatch = new Stopwatch();

            string uri = $"{_metconnectUri}api/Info/GetDatabaseInfo";
            try
            {
                bool error = false;
                string dbGuid = string.Empty;
                string logicalName = string.Empty;
                string auidGuid = string.Empty;
                string sbPhysicalName = string.Empty;

                // The webservice accepts 4 requests, each with its own index (1 through 4)
                for (int index = 1; index <= 4; ++index)
                {
                    // All four requests are sent even after one of them fails. The error flag only
                    // decides, after the loop, whether the hash is computed.
                    string data = $"?index={index}";
                    stopWatch.Restart();

                    // GetResponse throws a WebException for error statuses, which reaches the
                    // catch and is rethrown. The non-OK branch below only sees statuses that do
                    // not throw.
                    HttpWebResponse myResp = (HttpWebResponse)CreateInfoRequest(uri + data).GetResponse();
                    if (myResp.StatusCode == HttpStatusCode.OK)
                    {
                        Stream responseStream = myResp.GetResponseStream();
                        string jsonStr = string.Empty;
                        using (var readStream = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            jsonStr = readStream.ReadToEnd();
                        }

                        StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                        // A body of two characters or fewer, such as an empty JSON array or a
                        // quoted empty string, counts as no value and sets the error flag.
                        if (jsonStr.Length > 2)
                        {
                            switch (index)
                            {
                                case 1:
                                    // Index 1 returns a JSON list, and only the first item's name
                                    // is used, uppercased.
                                    dbGuid = JsonConvert.DeserializeObject<List<splt_GetDatabaseInfo1_Result>>(jsonStr).
                                        FirstOrDefault().name.ToString().ToUpper();
                                    break;
                                case 2:
                                    // The whole index 2 body goes through DecodeDatabaseFilename
                                    // as one string, while the index 3 and 4 bodies are kept
                                    // exactly as received.
                                    logicalName = DecodeDatabaseFilename(jsonStr);
                                    break;
                                case 3:
                                    auidGuid = jsonStr;
                                    break;
                                case 4:
                                    sbPhysicalName = jsonStr;
                                    break;
                            }
                        }
                        else
                        {
                            StorageLogger.Log($"Failed - no value returned for index {index}", LogVerbosity.Error);
                            error = true;
                        }
                    }
                    else
                    {
                        StorageLogger.Log($"Failed - {myResp.StatusCode}", LogVerbosity.Error);
                        error = true;
                    }
                    myResp.Close();
                }

                if (!error)
                {
                    stopWatch.Restart();
                    // The parts are joined in a fixed order (physical name, AUID, database GUID,
                    // logical name) and then hashed. Changing the order or any part gives an
                    // identifier that no longer matches the one existing licenses and cipher text
                    // were built with.
                    var temp = sbPhysicalName + auidGuid + dbGuid + logicalName;
                    _databaseIdentifier = Encryption.ComputeHash(Encoding.UTF8.GetBytes(temp));
                    stopWatch.Stop();
                    StorageLogger.Log($"GetDatabaseIdentifier (parsing) elapsed: {stopWatch.ElapsedMilliseconds}ms");
                    return _databaseIdentifier;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetDatabaseIdentifier));
                throw;
            }

            // This is reached only when some response was empty or not OK. The failure is logged
            // and thrown rather than returning an empty identifier.
            var e = new Exception("Failed to retrieve database identifier information");
            LogException(e, nameof(GetDatabaseIdentifier));
            throw e;
        }


        /// <summary>
        /// Rebuilds the earlier identifier as the hash of index 1's service broker GUID,
        /// uppercased, followed by the decoded index 2 name. It is not cached.
        /// UpdateLicenseEncryption uses it to decrypt a license before encrypting it again.
        /// </summary>
        private string GetOldDatabaseIdentifier()
        {
            StorageLogger.Log("GetOldDatabaseIdentifier", LogVerbosity.Debug);

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            string uri = $"{_metconnectUri}api/Info/GetDatabaseInfo";
            try
            {
                bool error = false;
                string auidGuid = string.Empty;
                string logicalName = string.Empty;

                for (int index = 1; index <= 2; ++index)
                {
                    string data = $"?index={index}";
                    stopWatch.Restart();

                    HttpWebResponse myResp = (HttpWebResponse)CreateInfoRequest(uri + data).GetResponse();
                    if (myResp.StatusCode == HttpStatusCode.OK)
                    {
                        Stream responseStream = myResp.GetResponseStream();
                        string jsonStr = string.Empty;
                        using (var readStream = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            jsonStr = readStream.ReadToEnd();
                        }

                        stopWatch.Stop();
                        StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");

                        if (jsonStr.Length > 2)
                        {
                            switch (index)
                            {
                                case 1:
                                    auidGuid =
                                        JsonConvert.DeserializeObject<List<splt_GetDatabaseInfo1_Result>>(jsonStr).
                                            FirstOrDefault().service_broker_guid.ToString().ToUpper();
                                    break;
                                case 2:
                                    logicalName = DecodeDatabaseFilename(jsonStr);
                                    break;
                            }
                        }
                        else
                        {
                            StorageLogger.Log($"Failed - no value returned for index {index}", LogVerbosity.Error);
                            error = true;
                        }
                    }
                    else
                    {
                        StorageLogger.Log($"Failed - {myResp.StatusCode}", LogVerbosity.Error);
                        error = true;
                    }

                    myResp.Close();
                }

                if (!error)
                {
                    stopWatch.Restart();
                    string temp = auidGuid + logicalName;
                    var dbGuid = Encryption.ComputeHash(Encoding.UTF8.GetBytes(temp));
                    stopWatch.Stop();
                    StorageLogger.Log($"GetOldDatabaseIdentifier (parsing) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                    return dbGuid;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetOldDatabaseIdentifier));
                throw;
            }
            finally
            {
                // The finally block stops the stopwatch on every path, including the rethrow.
                stopWatch.Stop();
            }

            var e = new Exception("Failed to retrieve old database identifier information");
            LogException(e, nameof(GetOldDatabaseIdentifier));
            throw e;
        }

        /// <summary>
        /// Returns the encryption text stored in the Server table.
        /// </summary>
        /// <returns></returns>
        private string GetCipherText()
        {
            StorageLogger.Log("GetCipherText", LogVerbosity.Debug);
            try
            {
                // The identifier is fetched first, so a failure to get it throws before the Server
                // table is read.
                string dbGuidHash = GetDatabaseIdentifier();
                string ciphertext = string.Empty;

                var server = dataContext.Servers.FirstOrDefault();
                if (server == null)
                {
                    throw new Exception(Zaltevik.i18n.L.Instance.__("Server_Info_Error"));
                }

                // Get the ciphertext from the Server table
                if (server.mNotes == null)
                {
                    // When no cipher text is stored, a new one is created from the identifier and
                    // saved at once, so later reads of the Server row get the same value.
                    ciphertext = Encryption.CreateServerCipherText(dbGuidHash);

                    server.mNotes = ciphertext;
                    server.tUpdateTime = DateTime.UtcNow;
                    dataContext.UpdateObject(server);
                    SaveChanges("Updating Server Record");
                }
                else
                {
                    ciphertext = server.mNotes;
                }

                return ciphertext;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetCipherText));
                throw;
            }
        }

        /// <summary>
        /// Replaces the stored server cipher text with a freshly created one when they differ.
        /// </summary>
        private bool FixServerCipherText()
        {
            StorageLogger.Log("FixServerCipherText", LogVerbosity.Debug);
            try
            {
                // GetCipherText may itself create and save a value. The stored text is then
                // compared with one freshly created from the current identifier, and only a
                // mismatch rewrites mNotes. The method returns true on both paths and throws
                // otherwise.
                string mnotes = GetCipherText();
                string cipherText = Encryption.CreateServerCipherText(GetDatabaseIdentifier());
                if (mnotes == cipherText)
                {
                    return true;
                }

                var server = dataContext.Servers.FirstOrDefault();
                if (server == null)
                {
                    throw new Exception(Zaltevik.i18n.L.Instance.__("Server_Info_Error"));
                }

                server.mNotes = cipherText;
                server.tUpdateTime = DateTime.UtcNow;
                dataContext.UpdateObject(server);
                SaveChanges("Updating Server Record");

                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(FixServerCipherText));
                throw;
            }
        }

        /// <summary>
        /// Obtains the license start date from the Server table.
        /// </summary>
        /// <returns></returns>
        private DateTime GetTrialStartDate()
        {
            StorageLogger.Log("GetTrialStartDate", LogVerbosity.Debug);
            try
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();
                var server = dataContext.Servers.FirstOrDefault();
                stopWatch.Stop();
                StorageLogger.Log($"GetTrialStartDate (server) elapsed: {stopWatch.ElapsedMilliseconds}ms");

                // The serial number is passed to Decrypt below as key input for the stored start
                // date.
                string softwareSerialNumber = GetSoftwareSerialNumber();

                if ((server == null) || string.IsNullOrEmpty(server.cExportLocation))
                    throw new Exception(Zaltevik.i18n.L.Instance.__("Server_Info_Error"));

                // cExportLocation holds the encrypted trial start. The decrypted text is parsed by
                // DateTime.TryParse under the current culture, and an empty field or an
                // unparseable result throws a localized error.
                if (!DateTime.TryParse(Selmetra.Calibration.Encryption.FIPS.Encryption.Decrypt(server.cExportLocation, softwareSerialNumber, "FIPS_INIT_VECTOR_PLACEHOLDER", "FIPS_PASSWORD_PLACEHOLDER"), out DateTime startDate))
                    throw new Exception(Zaltevik.i18n.L.Instance.__("License_Start_Date_Error"));

                return startDate;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetTrialStartDate));
                throw;
            }
        }

        /// <summary>
        /// Gets the webservice version as a string
        /// </summary>
        /// <returns></returns>
        private string GetServiceVersionString()
        {
            StorageLogger.Log("GetServiceVersionString", LogVerbosity.Debug);
            string version = string.Empty;
            try
            {
                string uri = $"{_metconnectUri}api/Info/GetServiceVersionString";
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                string jsonStr = string.Empty;
                var request = CreateInfoRequest(uri);
                HttpWebResponse myResp = (HttpWebResponse)request.GetResponse();
                if (myResp.StatusCode == HttpStatusCode.OK)
                {
                    using (var responseReader = new StreamReader(myResp.GetResponseStream(), Encoding.UTF8))
                    {
                        version = responseReader.ReadToEnd();
                        // An asterisk in the reported version is replaced with zero, so a trailing
                        // ".*" comes back as ".0".
                        version = version.Replace("*", "0");

                        Log("Response: " + version);
                    }
                    stopWatch.Stop();
                    StorageLogger.Log($"Finished reading response {stopWatch.ElapsedMilliseconds}ms");
                    Log("Service version: " + version);
                }
                else
                {
                    stopWatch.Stop();
                    StorageLogger.Log($"Failed - {myResp.StatusCode}", LogVerbosity.Error);
                }

                myResp.Close();
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetServiceVersionString));
                throw;
            }

            // An empty string is returned when the status is not OK. Exceptions are logged and
            // rethrown instead.
            return version;
        }

        /// <summary>
        /// Downloads with a new HttpClient per call and streams the body into localFilePath,
        /// overwriting any existing file. Errors, including a non-success status raised by
        /// EnsureSuccessStatusCode, are only logged. The task completes normally either way, so
        /// callers cannot tell success from failure by the task alone.
        /// </summary>
        private static async Task DownloadFileAsync(string url, string localFilePath)
        {
            StorageLogger.Log("DownloadFileAsync", LogVerbosity.Debug);
            StorageLogger.Log("  url: " + url);
            StorageLogger.Log("  localFilePath: " + localFilePath);

            try
            {
                using (var client = new HttpClient())
                {
                    StorageLogger.Log("Sending GET request...");
                    var response = await client.GetAsync(url).ConfigureAwait(false);

                    StorageLogger.Log("Getting status code...");
                    StorageLogger.Log($"Status code: {response.StatusCode}");

                    response.EnsureSuccessStatusCode();

                    StorageLogger.Log("Downloading file content...");
                    using (var fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        await response.Content.CopyToAsync(fileStream).ConfigureAwait(false);
                        StorageLogger.Log("File downloaded to: " + localFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                StorageLogger.Log(ex, true);
            }
        }

        /// <summary>
        /// Removes every character the platform forbids in file names, so on Windows "a:b?.txt"
        /// becomes "ab.txt". A name made only of such characters becomes empty.
        /// </summary>
        private static string SanitizeFilename(string filename)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(c.ToString(), string.Empty);
            }
            return filename;
        }

        /// <summary>
        /// Returns true as soon as any call-sheet result range whose cField050 matches groupRunId,
        /// ignoring case, has a row in the results view. Each range is queried separately, and the
        /// loop stops at the first hit. No ranges, no results or any exception give false.
        /// </summary>
        bool ICalStudioStorage.CanPushToCalStudio(string groupRunId)
        {
            try
            {
                var ranges = dataContext.CallSheetResultExes.Where(x => x.cField050.Equals(groupRunId, StringComparison.CurrentCultureIgnoreCase)).ToList();
                if (!ranges.Any())
                {
                    return false;
                }

                foreach (var range in ranges)
                {
                    var dbResults = dataContext.vw_METCONNECT_RESULTS
                        .Where(x => x.ResultKey == range.nCallSheetResultUID)
                        .ToList();
                    if (dbResults.Any())
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(ICalStudioStorage.CanPushToCalStudio));
            }

            return false;
        }
        /// <summary>
        /// Explicit interface member that forwards to the class's own IsSamlAuthenticationEnabled.
        /// </summary>
        bool ICalStudioStorage.IsSamlAuthenticationEnabled()
        {
            return IsSamlAuthenticationEnabled();
        }
    }
}
