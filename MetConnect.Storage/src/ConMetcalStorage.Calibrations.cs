/*
 * Manages one calibration run against the OData-style `dataContext`. `NewCalibration` finds or
 * creates the open work order (call sheet), its extension row and result rows, links them and
 * commits them. The `Save*` setters only stash standards and results on the `ConCalibration`.
 * `SaveCalibration` then writes them in stages and recycles the context. Shared fields tie the
 * calls together: `_groupRunUID` is set per new calibration, `swSaveResults` is restarted by
 * `SaveStandards` and stopped by `SaveCalibration`, and the prompt JSON fields are cleared after
 * the call sheet stage. The same part also downloads PXE files to a temp folder with an optional
 * hash check, loads the user's security list, and asks the server to clean up after a terminated
 * run.
 */
namespace MetConnect.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Data.Services.Client;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;
    using Selmetra.Calibration.Encryption.FIPS;
    using Selmetra.Calibration.Metcal.Constants;
    using Selmetra.Calibration.Metcal.Enums;
    using Selmetra.Calibration.Metcal.Helpers;
    using GuidHelper;
    using RaldeNor;
    using Zaltevik.ProcedureSplitter;
    using Metcal.Storage;
    using File = System.IO.File;

    /// <inheritdoc cref="IMetcalStorage" />
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// Get Partial CalInfo from DB
        /// </summary>
        /// <param name="nCallSheetUID">Sheet unique identifier</param>
        private string GetPartialCalInfo(Guid nCallSheetUID)
        {
            StorageLogger.Log("GetPartialCalInfo", LogVerbosity.Minimal);
            StorageLogger.Log($"  Work Order: {nCallSheetUID}", LogVerbosity.Quiet);

            try
            {
                // Only rows that are not deleted and have a nonzero `lActive` count, and with none
                // the method returns null instead of an empty string.
                var csrList = dataContext.CallSheetResults.Where(csr => csr.nCallSheetUID == nCallSheetUID && csr.lDeleted == 0 && csr.lActive != 0).ToList();
                if (csrList.Count() == 0)
                {
                    return null;
                }

                // Duplicate descriptions collapse to one, so results described "A", "B", "A"
                // produce "A|B".
                var lst = csrList.AsEnumerable().Select(csr =>
                {
                    return csr.cDescription;
                }).Distinct().ToList();

                var sb = new StringBuilder();
                // Appends every description but the last with a trailing '|' and then the last one
                // bare, so a single description comes back alone with no separator.
                for (int k = 0; k < lst.Count() - 1; k++)
                {
                    sb.Append(lst[k]);
                    sb.Append('|');
                }

                sb.Append(lst[lst.Count() - 1]);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Query failures are logged and turned into null, the same value returned when no
                // rows match.
                LogException(ex);
                return null;
            }
        }

        /// <inheritdoc />
        public IAsset GetAssetByCallsheetUID(string uid)
        {
            // Empty or non-GUID input returns null without touching storage.
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }

            if (!Guid.TryParse(uid, out var csGuid))
            {
                return null;
            }

            CallSheet callSheet;
            try
            {
                // Lookup exceptions are logged and reported as null rather than rethrown.
                callSheet = GetCallSheet(csGuid);
            }
            catch (Exception ex)
            {
                StorageLogger.Log(ex, true);
                return null;
            }

            if (callSheet == null)
            {
                return null;
            }

            var assetGuid = callSheet.nAssetUID;
            // The asset is resolved from the call sheet's `nAssetUID`.
            return GetAssetByUid(assetGuid);
        }

        /// <inheritdoc />
        public async Task<string> DownloadPxeToTempFile(string url, string hash)
        {
            StorageLogger.Log("DownloadPxeToTempFile", LogVerbosity.Minimal);
            StorageLogger.Log("  url: " + url, LogVerbosity.Quiet);
            StorageLogger.Log("  hash: " + hash, LogVerbosity.Quiet);

            try
            {
                string pxeFile = null;
                // Downloads go to a fixed subfolder of the user's temp path, created on first use.
                string tempDir = Path.Combine(Path.GetTempPath(), "ExampleVendor");
                StorageLogger.Log("Checking temporary directory: " + tempDir, LogVerbosity.Quiet);
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }

                StorageLogger.Log("Extracting PXE filename from URL...", LogVerbosity.Quiet);
                // Splitting on '/', '\\' and '?' keeps any query string out of the name; for
                // "a/b/Proc.PXE?v=2" the segments are "a", "b", "Proc.PXE", "v=2", and the first
                // one ending in ".pxe" in any case is chosen.
                string[] uriSegments = url.Split(new[] { '\\', '/', '?' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var segment in uriSegments)
                {
                    if (segment.EndsWith(".pxe", StringComparison.OrdinalIgnoreCase))
                    {
                        // The matched segment passes through `SanitizeFilename` before it is
                        // joined to the temp folder.
                        pxeFile = SanitizeFilename(segment);
                        StorageLogger.Log("Found PXE filename: " + pxeFile, LogVerbosity.Quiet);
                        break;
                    }
                }

                if (string.IsNullOrWhiteSpace(pxeFile))
                {
                    // Fallback name used when no segment ends in ".pxe" or sanitizing leaves
                    // nothing.
                    pxeFile = "temp.pxe";
                }

                pxeFile = Path.Combine(tempDir, pxeFile);
                StorageLogger.Log("Deleting existing PXE file: " + pxeFile, LogVerbosity.Quiet);
                // An earlier file of the same name is removed first, so the existence check after
                // the download reflects this download and not a stale copy.
                if (File.Exists(pxeFile))
                {
                    File.Delete(pxeFile);
                }

                StorageLogger.Log("Downloading PXE file...", LogVerbosity.Quiet);
                await DownloadFileAsync(url, pxeFile).ConfigureAwait(false);
                if (!File.Exists(pxeFile))
                {
                    StorageLogger.Log("ERROR: PXE file download failed - file not found.", LogVerbosity.Minimal);
                    return null;
                }

                // The hash is checked only when the caller supplies one, and the comparison
                // ignores case.
                if (!string.IsNullOrWhiteSpace(hash))
                {
                    StorageLogger.Log("Validating PXE file hash...", LogVerbosity.Quiet);
                    if (!Encryption.ComputeHashForFile(pxeFile).Equals(hash, StringComparison.OrdinalIgnoreCase))
                    {
                        StorageLogger.Log("ERROR: Hash of downloaded PXE file does not match expected value.", LogVerbosity.Minimal);
                        // On a mismatch the method returns null but leaves the downloaded file on
                        // disk.
                        return null;
                    }
                }

                return pxeFile;
            }
            catch (Exception ex)
            {
                // Any exception, including from the download or hashing, is logged and reported as
                // null.
                LogException(ex);
                return null;
            }
        }

        /// <inheritdoc />
        public string GetWorkOrderUid(IAsset asset)
        {
            // Returns null for every asset.
            return null;
        }

        /// <inheritdoc />
        public bool WorkOrderNumberExistsForAsset(IAsset asset, string workOrder)
        {
            StorageLogger.Log("WorkOrderNumberExistsForAsset", LogVerbosity.Minimal);
            StorageLogger.Log("  asset: " + $"{asset.Model} {asset.SerialNumber} {asset.Manufacturer}", LogVerbosity.Quiet);
            StorageLogger.Log("  workOrder: " + workOrder, LogVerbosity.Quiet);

            try
            {
                var mtsAsset = asset as ConAsset;
                // A match needs the same asset, the same work order number, `lClosed` of 0,
                // `lDeleted` of 0 and a nonzero `lActive`; errors are logged and rethrown.
                return dataContext.CallSheets.Where(cs => cs.nAssetUID == mtsAsset.MtcAsset.nAssetUID && cs.cCallSheetNumber == workOrder && cs.lClosed == 0 && cs.lDeleted == 0 && cs.lActive != 0).FirstOrDefault() != null;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public ICalibration NewCalibration(IAsset asset, string workOrder, string procedureSplitterTagMap, string alternateGroupRunUid = null)
        {
            StorageLogger.Log("NewCalibration", LogVerbosity.Minimal);
            StorageLogger.Log("  asset: " + $"{asset.Model} {asset.SerialNumber} {asset.Manufacturer}", LogVerbosity.Quiet);
            StorageLogger.Log("  workOrder: " + workOrder, LogVerbosity.Quiet);
            StorageLogger.Log("  alternateGroupRunUid: " + alternateGroupRunUid, LogVerbosity.Quiet);

            try
            {
                ConAsset mtsAsset = asset as ConAsset;

                // Blank or whitespace `alternateGroupRunUid` counts as absent, and a fresh GUID is
                // used; the value is kept in the shared `_groupRunUID` field.
                _groupRunUID = string.IsNullOrWhiteSpace(alternateGroupRunUid) ? $"{Guid.NewGuid()}" : alternateGroupRunUid;
                StorageLogger.Log("GroupRunUID: " + _groupRunUID, LogVerbosity.Quiet);

                //get callsheet if exist.
                var callSheet = dataContext.CallSheets.Where(cs => cs.nAssetUID == mtsAsset.MtcAsset.nAssetUID && cs.cCallSheetNumber == workOrder && cs.lClosed == 0 && cs.lDeleted == 0 && cs.lActive != 0).FirstOrDefault();
                // With no open matching call sheet, one is created, and a null result from
                // `CreateCallSheet` aborts with the asset's barcode in the message.
                if (callSheet == null)
                {
                    callSheet = CreateCallSheet(mtsAsset.MtcAsset.nAssetUID, workOrder);
                    if (callSheet == null)
                    {
                        throw new ApplicationException("Cannot retrieve Work Order for Asset ID: " + mtsAsset.MtcAsset.cBarcode);
                    }
                }

                if (mtsAsset == null)
                {
                    throw new NullReferenceException();
                }

                var calibration = new ConCalibration(mtsAsset);
                calibration.ProcedureSplitterTagMap = procedureSplitterTagMap;

                // The newest active extension row by `tAddTime` is reused; otherwise a new one is
                // created for the call sheet.
                var csxQuery = dataContext.CallSheetExes.Where(cs => cs.nCallSheetUID == callSheet.nCallSheetUID && cs.lDeleted == 0 && cs.lActive != 0).OrderByDescending(cs => cs.tAddTime);
                if (csxQuery.Count() > 0)
                {
                    calibration.CallSheetEx = csxQuery.First();
                }
                else
                {
                    calibration.CallSheetEx = CreateCallSheetEx(callSheet.nCallSheetUID);
                }

                calibration.CallSheet = callSheet;
                // Existing results are loaded first so that new ordinals continue after them.
                calibration.CallSheetResults = GetCallSheetResults(calibration.CallSheet.nCallSheetUID);

                // One base result and its extension are always added, whether or not a tag map is
                // supplied.
                var callSheetResult = CreateCallSheetResult(calibration.CallSheet.nCallSheetUID);
                var callSheetResultEx = CreateCallSheetResultEx(callSheetResult.nCallSheetResultUID);

                callSheetResultEx.cField049 = "0000"; //When nothing is entered, it should mean that there is no tag map (e.g. measure only, with freeform data), so treat this as a result for these purposes.
                // `lField005` is -1 when running under CalStudio and 0 otherwise, and each tag
                // result below follows the same rule.
                callSheetResultEx.lField005 = CommonTools.LaunchedFromCalStudio ? -1 : 0;

                if (calibration.CallSheetResults != null)
                {
                    var callSheetResult2 = calibration.CallSheetResults.OrderByDescending(x => x.nCallSheetResultOrdinal).FirstOrDefault();
                    // The new ordinal is the highest existing ordinal plus one, so existing 1, 2,
                    // 3 give 4, and no existing results give 1.
                    callSheetResult.nCallSheetResultOrdinal = callSheetResult2 != null ? callSheetResult2.nCallSheetResultOrdinal + 1 : 1;
                }
                else
                {
                    callSheetResult.nCallSheetResultOrdinal = 1;
                }

                calibration.CallSheetResults.Add(callSheetResult);
                calibration.CallSheetResultExes.Add(callSheetResultEx);
                // `SetLink` records the extension-to-result and result-to-call-sheet relationships
                // in the context so that `SaveChanges` persists them with the rows.
                dataContext.SetLink(callSheetResultEx, "CallSheetResult", callSheetResult);
                dataContext.SetLink(callSheetResult, "CallSheet", calibration.CallSheet);

                //If Work Order (Job Based) is selected, parse the procedure tag map and create a result for each of the selected tag values.
                if (!string.IsNullOrWhiteSpace(calibration.ProcedureSplitterTagMap))
                {
                    TagMap tagMap = new TagMap();
                    // The tag map arrives as XML text and is parsed here.
                    tagMap.LoadXml(calibration.ProcedureSplitterTagMap);

                    // `i` counts every tag, selected or not, so the code reflects the tag's
                    // position in the map. If only the second tag is selected, its code is "0002".
                    int i = 0;
                    foreach (var tag in tagMap)
                    {
                        i++;

                        //Create the result
                        if (tag.Value.IsSelected)
                        {
                            var callSheetResult2 = CreateCallSheetResult(calibration.CallSheet.nCallSheetUID);
                            callSheetResult2.cDescription = tag.Value.Name;
                            var inputValue = $"{i}";
                            var callSheetResultEx2 = CreateCallSheetResultEx(callSheetResult2.nCallSheetResultUID);
                            // Prefixing "0000" and taking four characters from index
                            // `inputValue.Length` keeps the last four characters, so 7 becomes
                            // "0007" and 12 becomes "0012".
                            callSheetResultEx2.cField049 = ("0000" + inputValue).Substring(inputValue.Length, 4);
                            callSheetResultEx2.lField005 = CommonTools.LaunchedFromCalStudio ? -1 : 0;

                            var callSheetResult3 = calibration.CallSheetResults.OrderByDescending(x => x.nCallSheetResultOrdinal).FirstOrDefault();
                            // The ordinal is recomputed from a list that already holds the base
                            // result and earlier tag results, so selected tags take consecutive
                            // ordinals after the base one.
                            callSheetResult2.nCallSheetResultOrdinal = callSheetResult3 != null ? callSheetResult3.nCallSheetResultOrdinal + 1 : 1;

                            //Add results to calibration to reflect in calibration.
                            calibration.CallSheetResults.Add(callSheetResult2);
                            calibration.CallSheetResultExes.Add(callSheetResultEx2);

                            //Link to database.
                            dataContext.SetLink(callSheetResultEx2, "CallSheetResult", callSheetResult2);
                            dataContext.SetLink(callSheetResult2, "CallSheet", calibration.CallSheet);
                        }
                    }
                }

                // The extension row is linked to the call sheet whether it was reused or newly
                // created.
                dataContext.SetLink(calibration.CallSheetEx, "CallSheet", calibration.CallSheet);

                try
                {
                    dataContext.SetLink(calibration.CallSheet, "Asset", mtsAsset.MtcAsset);
                }
                catch
                {   /* required for cal-studio */
                }

                // One `SaveChanges` call commits the entities and links tracked above; any failure
                // is logged and rethrown.
                SaveChanges("new calibration");

                return calibration;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void SaveStandards(ICalibration calibration, IList<IAsset> standards)
        {
            StorageLogger.Log("SaveStandards", LogVerbosity.Minimal);

            // The stopwatch starts here and is stopped in `SaveCalibration`, so the logged save
            // time spans from saving standards to the end of the full save.
            swSaveResults.Restart();
            try
            {
                // Null or any non-`ConCalibration` argument throws `NullReferenceException`, which
                // is logged and rethrown. The other `Save*` setters use the same check.
                if (!(calibration is ConCalibration conCal))
                {
                    throw new NullReferenceException();
                }

                // Standards are only held on the calibration object; `SaveCalibration` writes them
                // later.
                conCal.Standards = standards;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void SaveResults(ICalibration calibration, IList<Result> results)
        {
            StorageLogger.Log("SaveResults", LogVerbosity.Minimal);

            try
            {
                if (!(calibration is ConCalibration conCal))
                {
                    throw new NullReferenceException();
                }

                // Held in memory until `SaveCalibration` runs.
                conCal.Results = results;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void SaveResultsRaw(ICalibration calibration, IList<ResultsRaw> results)
        {
            StorageLogger.Log("SaveResultsRaw", LogVerbosity.Minimal);

            try
            {
                if (!(calibration is ConCalibration conCal))
                {
                    throw new NullReferenceException();
                }

                // Held in memory until `SaveCalibration` runs.
                conCal.ResultsRaw = results;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void SaveCalResults(ICalibration calibration, IList<CalResults> results)
        {
            StorageLogger.Log("SaveCalResults", LogVerbosity.Minimal);

            try
            {
                if (!(calibration is ConCalibration conCal))
                {
                    throw new NullReferenceException();
                }

                // Held in memory until `SaveCalibration` runs.
                conCal.CalResults = results;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <inheritdoc />
        public void SaveServiceAndDueDates(ICalibration calibration, ushort status, DateTime startDateTime)
        {
            // Only logs; no dates are stored.
            StorageLogger.Log("SaveServiceAndDueDates", LogVerbosity.Minimal);
        }

        /// <inheritdoc />
        public void SaveCalibration(ICalibration calibration, ushort status)
        {
            StorageLogger.Log("SaveCalibration", LogVerbosity.Minimal);

            // A single dumper is shared by all stages so that whichever stage fails can dump its
            // state.
            ObjectDumper od = new ObjectDumper();

            ConCalibration conCal = calibration as ConCalibration;
            // This check throws before the outer try, so on a bad argument neither the context
            // recycling nor the timing log in the finally block runs.
            if (conCal == null)
            {
                throw new NullReferenceException();
            }

            try
            {
                // Stages run in a fixed order: procedure, call sheet, standards, then results.
                // Each failure logs the stage name, dumps data, recycles the context and rethrows,
                // which stops the later stages.
                try
                {
                    SaveProcedureData(conCal, od);
                }
                catch (Exception ex)
                {
                    LogException(ex, "SaveProcedureData");
                    od.DumpData(ex, true);
                    RecycleDataContext();
                    throw;
                }

                try
                {
                    SaveCallSheetData(conCal, od);
                }
                catch (Exception ex)
                {
                    LogException(ex, "SaveCallSheetData");
                    od.DumpData(ex, true);
                    RecycleDataContext();
                    throw;
                }
                finally
                {
                    // The prompt JSON fields are cleared whether the call sheet stage succeeds or
                    // fails.
                    prePromptJson = null;
                    postPromptJson = null;
                }

                try
                {
                    SaveStandardData(conCal, od);
                }
                catch (Exception ex)
                {
                    LogException(ex, "SaveStandardData");
                    od.DumpData(ex, true);
                    RecycleDataContext();
                    throw;
                }

                try
                {
                    SaveResultData(conCal, status, od);
                }
                catch (Exception ex)
                {
                    LogException(ex, "SaveResultData");
                    od.DumpData(ex, true);
                    RecycleDataContext();
                    throw;
                }
            }
            finally
            {
                // The context is recycled on success too. A failed stage therefore recycles it
                // twice, once in its catch block and again here.
                RecycleDataContext();

                StorageLogger.Log("SaveCalibration complete", LogVerbosity.Minimal);
                swSaveResults.Stop();
                StorageLogger.Log(string.Format("Elapsed time to save calibration data: {0}ms", swSaveResults.ElapsedMilliseconds), LogVerbosity.Quiet);
            }
        }

        /// <inheritdoc />
        public bool HasEditorAccess()
        {
            // Reloads the security list without restoring the connection. The check is a substring
            // test against the comma-joined list.
            SetSecurityConfiguration(true);
            return !string.IsNullOrEmpty(SecurityConfig) && SecurityConfig.Contains(SecurableItem.ProcedureEditor.GetEnumDescription());
        }

        /// <inheritdoc />
        public void SetSecurityConfiguration(bool skipRestoreConnection = false)
        {
            // With no `UserId` the list stays empty, and `SecurityConfig` becomes empty.
            string list = string.Empty;
            StorageLogger.Log("SetSecurityConfiguration", LogVerbosity.Minimal);

            try
            {
                if (!string.IsNullOrEmpty(UserId))
                {
                    // A `UserId` that is not a GUID throws here. The catch logs it, and
                    // `SecurityConfig` keeps its previous value.
                    if (MetConnectAdminPermissions.IsCoreAdminUser(new Guid(UserId)))
                    {
                        list = MetConnectAdminPermissions.GetCoreAdminUserPermissions();
                    }
                    else
                    {
                        if (!skipRestoreConnection)
                        {
                            // The connection is restored before the per-user lookup unless the
                            // caller opts out, as `HasEditorAccess` does.
                            RestoreConnection();
                        }

                        var ret = GetSecuritySettingsForUser(new Guid(UserId));
                        if (ret != null)
                        {
                            // Only non-empty `cField` values are joined, with commas, so no empty
                            // entries appear.
                            list = string.Join(",", ret.Where(p => !string.IsNullOrEmpty(p.cField)).Select(p => p.cField));
                        }
                    }
                }

                SecurityConfig = list;
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown.
                LogException(ex);
            }
        }

        /// <inheritdoc />
        public void CleanupAfterTerminatedCalibration(string assetUid)
        {
            StorageLogger.Log("CleanupAfterTerminatedCalibration", LogVerbosity.Minimal);
            StorageLogger.Log("  assetUid: " + assetUid, LogVerbosity.Quiet);

            try
            {
                // `_metconnectUri` is concatenated directly with the path, so it must already end
                // with a '/'.
                string procMapRequestAPI = string.Format("{0}api/Result/CleanUpAfterTerminatedCalibration", _metconnectUri);
                string queryString = "?assetUid=" + HttpUtility.UrlEncode(assetUid, Encoding.UTF8);

                var request = CreateResultRequest(procMapRequestAPI + queryString, "GET");
                // `GetResponse` throws `WebException` for error statuses, so the else branch only
                // sees non-200 statuses it does not throw for.
                using var authorResp = (HttpWebResponse)request.GetResponse();
                if (authorResp.StatusCode == HttpStatusCode.OK)
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    Stream resStream = authorResp.GetResponseStream();
                    using var reader = new StreamReader(resStream, Encoding.UTF8);

                    string retVal = reader.ReadToEnd();
                    sw.Stop();
                    StorageLogger.Log(string.Format("Finished reading response {0}ms", sw.ElapsedMilliseconds), LogVerbosity.Quiet);

                    // The body must parse as a boolean true. Anything else, including unparseable
                    // text, is only logged and does not throw.
                    if (!bool.TryParse(retVal, out bool success) || !success)
                    {
                        StorageLogger.Log("Server failed to clean up after terminated calibration", LogVerbosity.Normal);
                    }
                }
                else
                {
                    StorageLogger.Log(string.Format("Failed - {0}", authorResp.StatusCode), LogVerbosity.Normal);
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                // Network and request errors are logged and rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// No longer relevant.
        /// </summary>
        /// <param name="pxeFilePath">PXE file path </param>
        /// <param name="cFileName">file name </param>
        /// <param name="sbLog">want to update the string builder </param>
        /// <returns>Procedure file Guid </returns>
        private Guid EnsurePxeProcedureFile(string pxeFilePath, string cFileName, ref StringBuilder sbLog)
        {
            StorageLogger.Log("EnsurePxeProcedureFile", LogVerbosity.Minimal);
            StorageLogger.Log("  Path: " + pxeFilePath, LogVerbosity.Quiet);
            StorageLogger.Log("  File: " + cFileName, LogVerbosity.Quiet);

            // Only logs its inputs and returns `KnownGuids.GuidNewRecord`. It neither reads the
            // file nor touches `sbLog`.
            return GuidHelper.KnownGuids.GuidNewRecord;
        }
    }
}
