/*
 * Looks up facilities, work orders (call sheets), partial calibration names and PXE files through
 * the shared dataContext, and starts new calibration records for an asset. GetWorkOrderUid picks,
 * creates or rejects an open call sheet for an asset, based on keys in _sysDefaults and on user
 * prompts. NewCalibration calls it when no work order is passed. It then builds an MtsCalibration
 * with a pending "MET/CAL Results" row plus one row per selected procedure-splitter tag, links
 * them to the call sheet and saves them in one SaveChanges call. The four Save* methods only
 * attach lists to the MtsCalibration that NewCalibration returned. Most lookups accept only rows
 * with lDeleted == 0 and lActive != 0. Lookup methods log exceptions and return null or empty,
 * while NewCalibration and the Save* methods log and rethrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Data.Services.Client;
using Newtonsoft.Json.Linq;
using Vellavan.Client;

using MetcalConfigurationManager = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager;
using Selmetra.Calibration.Encryption;

using Zaltevik.ProcedureSplitter;

using L = Metcal.i18n.L;



namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : Metcal.Storage.IMetcalStorage, Metcal.Storage.IPromptStorage, IDisposable
    {
        /// <summary>
        /// Gets the calibration facility.
        /// </summary>
        /// <param name="uid">The facility guid.</param>
        /// <returns></returns>
        private Facility GetFacility(Guid uid)
        {
            Metcal.Storage.StorageLogger.Log("GetFacility", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            Metcal.Storage.StorageLogger.Log($"  ID: {uid}");

            try
            {
                // Only an active, non-deleted facility matches, and FirstOrDefault yields null
                // when none does. A caller therefore gets null for a missing facility, an inactive
                // or deleted one, and a failed query alike.
                return dataContext.Facilities
                    .Where(f => f.nFacilityUID == uid &&
                                f.lDeleted == 0 &&
                                f.lActive != 0)
                    .FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The exception is logged under the label "GetFacilityNameByUid", which is the
                // text that appears in the log for failures of this method.
                LogException(ex, "GetFacilityNameByUid");
            }

            return null;
        }

        /// <summary>
        /// Get the partial calibration information.  
        ///     Typically used when asking if user wants to do a partial, the pdf report heading, 
        ///     or partials chosen listed in asset details.
        /// </summary>
        /// <param name="uid">The work order uid</param>
        /// <returns>String containing the names of the partials for the specified work order or null if no partials found.</returns>
        public string GetPartialCalInfo(string uid)
        {
            Guid nCallSheetUID;
            // A uid that does not parse as a GUID returns null, which is the same result as a work
            // order with no partials, so callers cannot tell the two cases apart.
            if (!Guid.TryParse(uid, out nCallSheetUID)) { return null; }
            return GetPartialCalInfo(nCallSheetUID);
        }

        /// <summary>
        /// Returns the distinct descriptions of the work order's active, non-deleted result rows
        /// joined by "|". Returns null when there are no rows or when the query throws.
        /// </summary>
        private string GetPartialCalInfo(Guid nCallSheetUID)
        {
            Metcal.Storage.StorageLogger.Log("GetPartialCalInfo", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            Metcal.Storage.StorageLogger.Log($"  Work Order: {nCallSheetUID}");

            try
            {
                // ToList runs the query against the data service once, and the rest of the method
                // works on the in-memory list.
                var partialsCsr = dataContext.CallSheetResults.Where(csr => csr.nCallSheetUID == nCallSheetUID &&
                                                                            csr.lDeleted == 0 &&
                                                                            csr.lActive != 0)
                                                              .ToList();

                // nothing found
                if (partialsCsr.Count == 0) return null;

                // select distinct
                List<string> names = partialsCsr.AsEnumerable()
                                                .Select(csr => csr.cDescription)
                                                .Distinct()
                                                .ToList();

                var sb = new System.Text.StringBuilder();

                // Joins the names with "|" and no trailing separator. For example, names ["DC
                // Volts", "AC Volts"] give "DC Volts|AC Volts", and a single name comes back
                // unchanged. The earlier Count == 0 return guarantees names[names.Count - 1] is in
                // range.
                for (int i = 0; i < names.Count - 1; i++)
                {
                    sb.Append(names[i]);
                    sb.Append("|");
                }
                sb.Append(names[names.Count - 1]);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, including the query, is logged and reported as null, the same as
                // "no partials".
                LogException(ex, "GetPartialCalInfo");
                return null;
            }
        }

        /// <summary>
        /// Gets the asset for the specified callsheet uid.
        /// </summary>
        /// <param name="uid">Callsheet uid.</param>
        /// <returns></returns>
        public Metcal.Storage.IAsset GetAssetByCallsheetUID(string uid)
        {
            // Empty, whitespace or non-GUID input returns null before any data access.
            if (string.IsNullOrWhiteSpace(uid))
            {
                return null;
            }

            Guid guid;
            if (!Guid.TryParse(uid, out guid))
            {
                return null;
            }

            CallSheet callsheet;
            try
            {
                // Any exception from GetCallSheet is logged and turned into null, so a failed
                // lookup looks the same to the caller as an unknown call sheet.
                callsheet = GetCallSheet(guid);
            }
            catch (Exception ex)
            {
                Metcal.Storage.StorageLogger.Log(ex, true);
                return null;
            }

            if (callsheet == null)
            {
                return null;
            }

            Guid assetguid = callsheet.nAssetUID;

            // The asset is resolved from the call sheet's own nAssetUID, so the result is the
            // asset the work order was raised for.
            return GetAssetByUid(assetguid, false, false);
        }

        /// <summary>
        /// Gets the active facility name.
        /// </summary>
        /// <param name="facilityId">The facility id.</param>
        /// <returns>
        /// The facility name if Active and Not Deleted, otherwise empty string.
        /// </returns>
        private string GetActiveFacilityName(Guid facilityId)
        {
            Metcal.Storage.StorageLogger.Log("GetActiveFacilityName", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            Metcal.Storage.StorageLogger.Log($"  Facility: {facilityId}");

            // Starts as an empty string, which is returned for a missing, inactive or deleted
            // facility and on any exception, so the method never returns null. A null
            // cFacilityName makes Trim throw, and the catch then leaves val empty.
            string val = string.Empty;

            try
            {
                var facility = dataContext.Facilities
                    .Where(f => f.nFacilityUID == facilityId &&
                                f.lDeleted == 0 &&
                                f.lActive != 0)
                    .FirstOrDefault();

                if (facility != null)
                {
                    val = facility.cFacilityName.Trim();
                }
                else
                {
                    // This second, unfiltered query only serves the log. It tells a record that
                    // exists but is inactive or deleted (its flags are logged) apart from no
                    // record at all. The returned value stays empty either way.
                    var fac = dataContext.Facilities.Where(f => f.nFacilityUID == facilityId).FirstOrDefault();

                    if (fac != null)
                    {
                        Metcal.Storage.StorageLogger.Log($"Unable to retrieve facility data (nFacilityUID: {fac.nFacilityUID} FN: {fac.cFacilityName} " +
                                                              $"Act: {fac.lActive} Del: {fac.lDeleted})", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Warning);
                    }
                    else
                    {
                        Metcal.Storage.StorageLogger.Log($"Facility record not found (nFacilityUID: {facilityId})", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetActiveFacilityName");
            }

            Metcal.Storage.StorageLogger.Log("Facility: " + val);

            return val;
        }

        /// <summary>
        /// Downloads a PXE file to a temp directory.
        /// </summary>
        /// <param name="fileUid">MtcfileUid</param>
        /// <returns>File name and path, if file was copied. Otherwise null</returns>
        public string DownloadPxeToTempFile(string fileUid)
        {
            Metcal.Storage.StorageLogger.Log("DownloadPxeToTempFile", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            Metcal.Storage.StorageLogger.Log("  ID: " + fileUid);

            try
            {
                // The localized FAILED_PARSING_VALUE message is built once and shown for both the
                // empty-uid and the non-GUID case. Errors in this method go to the user as
                // dialogs, not exceptions.
                string error = string.Format(L.Instance.__("FAILED_PARSING_VALUE"), "DownloadPXE", "File UID", fileUid);

                if (string.IsNullOrWhiteSpace(fileUid))
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(error);
                    return null;
                }

                Guid fileUidGuid;
                if (!Guid.TryParse(fileUid, out fileUidGuid))
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(error);
                    return null;
                }

                // Downloaded PXE files are kept in a "Selmetra" folder under the user's temp path,
                // and CreateDirectory makes it on first use.
                string tempFolderPath = Path.Combine(Path.GetTempPath(), "Selmetra");
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }

                // First throws when no File row has this uid, whatever its deleted or active
                // flags. The outer catch then logs the error and returns null without showing a
                // dialog. The stored file name is used as-is for the local path.
                string fileName = dataContext.Files.Where(f => f.nFileUID == fileUidGuid).Select(f => new { f.cFileName }).First().cFileName;
                var fi = new FileInfo(Path.Combine(tempFolderPath, fileName));
                // This is a cache check. If a file of that name already exists and its MD5 matches
                // the stored cMd5 (hex compared ignoring case), the existing path is returned
                // without downloading. An empty cMd5 or a mismatch falls through to a fresh
                // download that overwrites the file.
                if (fi.Exists)
                {
                    string md5 = dataContext.Files.Where(f => f.nFileUID == fileUidGuid).Select(f => new { f.cMd5 }).First().cMd5;

                    if (!string.IsNullOrWhiteSpace(md5))
                    {
                        string pxeMd5 = Selmetra.Calibration.Encryption.Encryption.ComputeMD5ForFile(fi.FullName);
                        if (md5.Equals(pxeMd5, StringComparison.OrdinalIgnoreCase))
                        {
                            return fi.FullName;
                        }
                    }
                }
                // The full record with its contents is fetched only on a cache miss. Unlike the
                // two lookups above, it excludes inactive and deleted rows, which leads to the
                // UNABLE_DOWNLOAD_PXE_FILE dialog.
                Vellavan.Client.File fil = dataContext.Files.Where(f => f.nFileUID == fileUidGuid &&
                                                                       f.lDeleted == 0 &&
                                                                       f.lActive != 0)
                                                           .FirstOrDefault();

                if (fil == null)
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog("UNABLE_DOWNLOAD_PXE_FILE");
                    return null;
                }
                // Null or zero-length content is rejected rather than written as an empty file.
                if (fil.iFile == null || fil.iFile.Length < 1)
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog("PXE_FILE_INVALID");
                    return null;
                }

                // Write errors get their own catch so the dialog can name the target path.
                // WriteAllBytes replaces any existing file of that name.
                try
                {
                    System.IO.File.WriteAllBytes(fi.FullName, fil.iFile);
                }
                catch (Exception ex)
                {
                    LogException(ex, "DownloadPxeToTempFile (write)");
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(
                                string.Format(L.Instance.__("UNABLE_WRITE_PXE_FILE"), fi.FullName));
                    return null;
                }

                // The file's existence is confirmed after writing before its path is handed back.
                if (!System.IO.File.Exists(fi.FullName))
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(
                                string.Format(L.Instance.__("UNABLE_WRITE_PXE_FILE"), fi.FullName));
                    return null;
                }

                return fi.FullName;
            }
            catch (Exception ex)
            {
                LogException(ex, "DownloadPxeToTempFile");
            }

            return null;
        }

        /// <summary>
        /// Gets the Work Order UID for the specified asset 
        ///     MET/CAL - Opens work orders with asset
        ///     MET/CAL - Selection based on open Work Order for asset
        ///     MET/CAL - Gets later open Work Order with asset
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <returns>The Work Order UID if success; otherwise null.</returns>
        public string GetWorkOrderUid(Metcal.Storage.IAsset asset)
        {
            Metcal.Storage.StorageLogger.Log("GetWorkOrderUid", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            // The asset is dereferenced before the try, so a null asset throws out of this method
            // instead of being logged and turned into null.
            Metcal.Storage.StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer);

            try
            {
                CallSheet cs = null;

                // Requires an MtsAsset. Any other IAsset makes the cast yield null and this line
                // throw, which the catch below logs before the method returns null.
                var nAssetUid = (asset as MtsAsset).MtcAsset.nAssetUID;

                Metcal.Storage.StorageLogger.Log(string.Format("Searching for open work orders for: {0}", nAssetUid));

                // Filter out closed work orders
                var listOpenCallSheets = dataContext.CallSheets.Where(c => c.nAssetUID == nAssetUid &&
                                                                           c.lClosed == 0 &&
                                                                           c.lDeleted == 0 &&
                                                                           c.lActive != 0)
                                                               .ToList();

                Metcal.Storage.StorageLogger.Log(string.Format("  Work Orders found: {0}", listOpenCallSheets?.Count));

                // _sysDefaults is loaded lazily on first use by GetSystemDefaults.
                if (_sysDefaults == null)
                {
                    GetSystemDefaults();
                }

                // Only the presence of each key is tested, not its value, so a setting counts as
                // enabled whenever its key exists in _sysDefaults.
                bool allowWorkOrderCreation = _sysDefaults.ContainsKey("Work Order - MET/CAL Work Order Creation");
                Metcal.Storage.StorageLogger.Log(string.Format("  SD allow create: {0}", allowWorkOrderCreation));

                bool allowMultipleWorkOrders = _sysDefaults.ContainsKey("Receiving - Allow Multiple Work Orders");
                Metcal.Storage.StorageLogger.Log(string.Format("  SD allow multiple: {0}", allowMultipleWorkOrders));

                // SD Work Order - MET/CAL Work Order Creation = yes|no
                if (allowWorkOrderCreation)
                {
                    // With creation allowed: zero open call sheets creates one. One open call
                    // sheet prompts when multiples are allowed, otherwise reuses it. Two or more
                    // creates another when multiples are allowed, otherwise shows
                    // CANNOT_CREATE_NEW_WORK_ORDER and returns null.
                    Metcal.Storage.StorageLogger.Log("Checking if Work Order needs to be created...");

                    // Create a Work Order if one with the same asset is not open
                    if (listOpenCallSheets?.Any() != true)
                    {
                        Metcal.Storage.StorageLogger.Log(string.Format("No open Work Order for Asset {0} - creating Work Order...", nAssetUid));

                        // The new call sheet is not null-checked here. A null from CreateCallSheet
                        // reaches the final return and becomes an empty string.
                        cs = CreateCallSheet(nAssetUid);
                    }
                    // One open Work Order for the asset
                    else if (listOpenCallSheets?.Count == 1)
                    {
                        // SD Allow Multiple Work Orders = yes|no
                        if (allowMultipleWorkOrders)
                        {
                            Metcal.Storage.StorageLogger.Log("Multiple Work Orders allowed - prompting user whether to create new or append to existing...");

                            // In the three-button prompt, Yes reuses the open work order, No
                            // creates a new one, and Cancel or any other answer aborts with null.
                            Selmetra.Calibration.Metcal.Dialogs.MBButton button = Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog(
                                                                                    "APPEND_RESULTS_OPEN_WORK_ORDER",
                                                                                    string.Empty,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBImage.QUESTION,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBButton.YES,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBButton.NO,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBButton.CANCEL,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBButtonOption.CAPTION_Y_N,
                                                                                    Selmetra.Calibration.Metcal.Dialogs.MBButtonOption.CAPTION_NONE);

                            if (button == Selmetra.Calibration.Metcal.Dialogs.MBButton.YES)
                            {
                                Metcal.Storage.StorageLogger.Log("User chose to use existing Work Order...");

                                // Single cannot throw here because this branch runs only when the
                                // list holds exactly one item.
                                cs = listOpenCallSheets.Single();
                            }
                            else if (button == Selmetra.Calibration.Metcal.Dialogs.MBButton.NO)
                            {
                                Metcal.Storage.StorageLogger.Log("User chose to create new Work Order...");

                                // Create a new CallSheet and associate to existing asset
                                cs = CreateCallSheet(nAssetUid);
                            }
                            else
                            {
                                Metcal.Storage.StorageLogger.Log("User chose to abort...");
                                return null;
                            }
                        }
                        else
                        {
                            Metcal.Storage.StorageLogger.Log("Getting open Work Order...");
                            cs = listOpenCallSheets.Single();
                        }
                    }
                    // Create a new CallSheet and associate to existing asset if allowed
                    else if (allowMultipleWorkOrders)
                    {
                        Metcal.Storage.StorageLogger.Log("Creating new Work Order...");
                        cs = CreateCallSheet(nAssetUid);
                    }
                    else
                    {
                        Metcal.Storage.StorageLogger.Log("Multiple Work Orders are open, but SD setting indicates multiple Work Orders are not allowed...");
                        // Reached with two or more open work orders when multiples are not
                        // allowed. No work order is chosen, and the user is told why.
                        Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog(
                                    "CANNOT_CREATE_NEW_WORK_ORDER",
                                    string.Empty,
                                    Selmetra.Calibration.Metcal.Dialogs.MBImage.EXCLAMATION);

                        return null;
                    }
                }
                // Work Order not allowed to be created
                else
                {
                    // Without creation rights, an open call sheet must already exist. Zero gives
                    // NO_OPEN_WORK_ORDER, one is reused, and two or more go to
                    // SelectCallSheetForAsset.
                    Metcal.Storage.StorageLogger.Log("Verifying there is an existing Work Order...");

                    // There is no Work Order
                    if (listOpenCallSheets?.Any() != true)
                    {
                        Metcal.Storage.StorageLogger.Log("No Work Order - aborting");
                        Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog(
                                    "NO_OPEN_WORK_ORDER",
                                    string.Empty,
                                    Selmetra.Calibration.Metcal.Dialogs.MBImage.EXCLAMATION);

                        return null;
                    }
                    // There is one Work Order for this instrument
                    else if (listOpenCallSheets?.Count == 1)
                    {
                        Metcal.Storage.StorageLogger.Log("Selecting the existing Work Order...");

                        cs = listOpenCallSheets.Single();
                    }
                    // There are more than one Work Order for this instrument
                    else
                    {
                        Metcal.Storage.StorageLogger.Log("Determining which open Work Order to select...");
                        // SelectCallSheetForAsset receives only the asset uid and chooses among
                        // its open call sheets. A null return aborts through the check below.
                        cs = SelectCallSheetForAsset(nAssetUid);
                    }

                    if (cs == null)
                    {
                        Metcal.Storage.StorageLogger.Log("Unable to select a Work Order - aborting");
                        return null;
                    }
                }

                Metcal.Storage.StorageLogger.Log($"WorkOrderUid: {cs?.nCallSheetUID}");
                // The GUID is formatted in its default hyphenated form, which Guid.TryParse in
                // NewCalibration accepts. A null cs gives "", which NewCalibration treats as "no
                // work order".
                return $"{cs?.nCallSheetUID}";
            }
            catch (Exception ex)
            {
                LogException(ex, "GetWorkOrderUid");
            }

            return null;
        }

        /// <summary>
        /// Creates a new calibration record.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <param name="workOrder">The work order.</param>
        /// <param name="procedureSplitterTagMap">The procedure tag map.</param>
        /// <returns></returns>
        public Metcal.Storage.ICalibration NewCalibration(Metcal.Storage.IAsset asset, string workOrder, string procedureSplitterTagMap)
        {
            Metcal.Storage.StorageLogger.Log("NewCalibration", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);
            Metcal.Storage.StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer);
            Metcal.Storage.StorageLogger.Log("  workOrder: " + workOrder);

            try
            {
                // A non-MtsAsset throws a NullReferenceException with a message, and the outer
                // catch logs and rethrows it.
                MtsAsset iAsset = asset as MtsAsset;
                if (iAsset == null)
                {
                    throw new NullReferenceException("Asset not specified");
                }

                Guid workOrderUid;
                CallSheet cs = null;

                // Force the _csr_prompt functions to set the columns
                groupRunUID = string.Format("{0}", Guid.NewGuid());

                // These flags and groupRunUID are reset even if the method later returns null.
                // groupRunUID is also written to cField050 of every result-ex row created below,
                // so all rows of this run share one id.
                _csr_prompt_cStatus_update = false;
                _csr_prompt_cCallSheetResultType_update = false;
                _csr_prompt_mNotes_update = false;

                if (string.IsNullOrWhiteSpace(workOrder))
                {
                    // With no work order passed, GetWorkOrderUid selects or creates one and may
                    // prompt the user. A null or empty answer ends the method with null and no
                    // exception, before anything is added to dataContext.
                    workOrder = GetWorkOrderUid(asset);
                    if (string.IsNullOrWhiteSpace(workOrder))
                    {
                        return null;
                    }
                }

                // A work order string that is not a GUID throws an ApplicationException, which the
                // outer catch logs and rethrows.
                if (!Guid.TryParse(workOrder, out workOrderUid))
                {
                    throw new ApplicationException("Invalid Work Order: " + workOrder);
                }

                var callsheets = dataContext.CallSheets.Where(cs1 => cs1.nCallSheetUID == workOrderUid && cs1.lDeleted == 0 && cs1.lActive != 0);
                if (callsheets != null)
                {
                    // Single throws when no active, non-deleted call sheet has this uid or when
                    // several do, and the outer catch then logs and rethrows.
                    cs = callsheets.Single<CallSheet>();
                    Metcal.Storage.StorageLogger.Log(string.Format("Work Order found: {0}", cs.nCallSheetUID));
                }

                if (cs == null)
                {
                    ApplicationException ex = new ApplicationException("Cannot retrieve Work Order for Asset ID: " + iAsset.MtcAsset.cBarcode);
                    LogException(ex, "NewCalibration");
                    throw ex;
                }

                // A false result from CheckOrClearSignatures aborts with null before any
                // calibration row is created.
                if (!CheckOrClearSignatures(cs, true))
                {
                    return null;
                }

                Metcal.Storage.StorageLogger.Log("Creating new calibration record...");
                MtsCalibration cal = new MtsCalibration(iAsset);

                Metcal.Storage.StorageLogger.Log("Getting TagMap...");
                cal.ProcedureSplitterTagMap = procedureSplitterTagMap;

                Metcal.Storage.StorageLogger.Log("Getting CallSheetEx record...");
                // The most recently added active CallSheetEx for the work order is reused. If none
                // exists, a new one is added to the context and linked to the call sheet further
                // down.
                List<CallSheetEx> lcs = dataContext.CallSheetEx.Where(cse => cse.nCallSheetUID == cs.nCallSheetUID && cse.lDeleted == 0 && cse.lActive != 0)
                                                               .OrderByDescending(cse => cse.tAddTime)
                                                               .ToList();
                cal.CallSheet = cs;

                if (lcs.Count > 0)
                {
                    cal.CallSheetEx = lcs.First();
                }
                else
                {
                    Metcal.Storage.StorageLogger.Log("Creating new CallSheetEx record...");
                    cal.CallSheetEx = new CallSheetEx();
                    this.dataContext.AddToCallSheetEx(cal.CallSheetEx);
                }

                cal.CallSheetResults = new List<CallSheetResult>();

                // Establish MET/CAL Results ordinal based on highest results csr ordinal
                decimal nCallSheetResultOrdinal = GetNextCallSheetResultOrdinal(cal.CallSheet.nCallSheetUID);

                // The main results row takes the ordinal from GetNextCallSheetResultOrdinal, and
                // each selected tag row below takes the next one. For example, 5 gives the main
                // row 5 and the tag rows 6, 7 and so on. The main row's ex record uses cField049
                // "0000".
                var csr = new CallSheetResult { cDescription = "MET/CAL Results", cCallSheetResultType = "pending", nCallSheetResultOrdinal = nCallSheetResultOrdinal };

                Metcal.Storage.StorageLogger.Log("Creating CallSheetResultEx record...");
                var csrx = new CallSheetResultEx { cField049 = "0000", cField050 = groupRunUID };

                Metcal.Storage.StorageLogger.Log("Adding CallSheetResults...");
                cal.CallSheetResults.Add(csr);
                cal.CallSheetResultExs.Add(csrx);

                Metcal.Storage.StorageLogger.Log("Updating database...");
                // The rows are only queued in dataContext as new entities. SetLink then wires each
                // ex row to its result and each result to the call sheet, and nothing reaches the
                // service until SaveChanges.
                this.dataContext.AddToCallSheetResults(csr);
                this.dataContext.AddToCallSheetResultEx(csrx);

                Metcal.Storage.StorageLogger.Log("Updating links...");
                this.dataContext.SetLink(csrx, "CallSheetResult", csr);
                this.dataContext.SetLink(csr, "CallSheet", cal.CallSheet);

                // A tag map that fails to load throws into the outer catch and is rethrown, so
                // SaveChanges is not called for this calibration.
                if (!string.IsNullOrWhiteSpace(cal.ProcedureSplitterTagMap))
                {
                    Zaltevik.ProcedureSplitter.TagMap map = new Zaltevik.ProcedureSplitter.TagMap();
                    map.LoadXml(cal.ProcedureSplitterTagMap);

                    // i counts every tag, selected or not, so cField049 holds the tag's 1-based
                    // position in the map's enumeration, not a count of selected tags.
                    int i = 0;
                    foreach (KeyValuePair<string, Zaltevik.ProcedureSplitter.Tag> kv in map)
                    {
                        i++;
                        if (kv.Value.IsSelected)
                        {
                            CallSheetResult pcsr = new CallSheetResult { cDescription = kv.Value.Name, 
                                                                         cCallSheetResultType = "pending", 
                                                                         nCallSheetResultOrdinal = ++nCallSheetResultOrdinal };

                            // Left-pads i to four digits. i = 7 gives "00007".Substring(1, 4) =
                            // "0007", and i = 12 gives "0012". From 10000 up only the last four
                            // digits remain: i = 12345 gives "2345".
                            string padded = $@"{i}"; // make sure gets converted correctly
                            CallSheetResultEx pcsrx = new CallSheetResultEx
                            {
                                cField049 = ("0000" + padded).Substring(padded.Length, 4),
                                cField050 = groupRunUID
                            };

                            cal.CallSheetResults.Add(pcsr);
                            cal.CallSheetResultExs.Add(pcsrx);

                            this.dataContext.AddToCallSheetResults(pcsr);
                            this.dataContext.AddToCallSheetResultEx(pcsrx);   
                            this.dataContext.SetLink(pcsrx, "CallSheetResult", pcsr);
                            this.dataContext.SetLink(pcsr, "CallSheet", cal.CallSheet);
                        }
                    }
                }

                // Links the CallSheetEx, whether reused or newly added, to the work order's call
                // sheet.
                this.dataContext.SetLink(cal.CallSheetEx, "CallSheet", cal.CallSheet);
                try
                {
                    // Any exception from setting the Asset link is swallowed, so the calibration
                    // is still saved without that link.
                    this.dataContext.SetLink(cal.CallSheet, "Asset", iAsset.MtcAsset);
                }
                catch
                {
                }

                // Sends all queued rows and links in one SaveChanges call. The returned
                // calibration holds the same in-memory entities that were saved.
                SaveChanges("new calibration");

                return cal;
            }
            catch (Exception ex)
            {
                // Logged here and rethrown, unlike the lookup methods, so callers must handle
                // failures to start a calibration.
                LogException(ex, "NewCalibration");
                throw;
            }
        }

        /// <summary>
        /// Saves the standards.
        /// </summary>
        /// <param name="calibration">The calibration.</param>
        /// <param name="standards">The standards.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        public void SaveStandards(Metcal.Storage.ICalibration calibration, IList<Metcal.Storage.IAsset> standards)
        {
            Metcal.Storage.StorageLogger.Log("SaveStandards", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);

            // swSaveResults is restarted before the type check, so it restarts even when the cast
            // below fails.
            swSaveResults.Restart();

            try
            {
                MtsCalibration iCal = calibration as MtsCalibration;
                if (iCal == null)
                {
                    throw new NullReferenceException();
                }

                // Only stores the list reference on the calibration, and nothing is written to
                // dataContext here.
                iCal.Standards = standards;
            }
            catch (Exception ex)
            {
                LogException(ex, "SaveStandards");
                throw;
            }
        }

        /// <summary>
        /// Saves the results.
        /// </summary>
        /// <param name="calibration">The calibration.</param>
        /// <param name="results">The results.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        public void SaveResults(Metcal.Storage.ICalibration calibration, IList<Metcal.Storage.Result> results)
        {
            Metcal.Storage.StorageLogger.Log("SaveResults", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);

            try
            {
                MtsCalibration iCal = calibration as MtsCalibration;
                if (iCal == null)
                {
                    throw new NullReferenceException();
                }

                // Keeps the results on the MtsCalibration only, and the method does not call
                // SaveChanges.
                iCal.Results = results;

            }
            catch (Exception ex)
            {
                LogException(ex, "SaveResults");
                throw;
            }
        }

        /// <summary>
        /// Saves the results raw.
        /// </summary>
        /// <param name="calibration">The calibration.</param>
        /// <param name="results">The results.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        public void SaveResultsRaw(Metcal.Storage.ICalibration calibration, IList<Metcal.Storage.ResultsRaw> results)
        {
            Metcal.Storage.StorageLogger.Log("SaveResultsRaw", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);

            try
            {
                MtsCalibration iCal = calibration as MtsCalibration;
                if (iCal == null)
                {
                    throw new NullReferenceException();
                }

                // A non-MtsCalibration argument throws before the assignment, and the catch logs
                // and rethrows it.
                iCal.ResultsRaw = results;
            }
            catch (Exception ex)
            {
                LogException(ex, "SaveResultsRaw");
                throw;
            }
        }

        /// <summary>
        /// Saves the cal results.
        /// </summary>
        /// <param name="calibration">The calibration.</param>
        /// <param name="results">The results.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        public void SaveCalResults(Metcal.Storage.ICalibration calibration, IList<Metcal.Storage.CalResults> results)
        {
            Metcal.Storage.StorageLogger.Log("SaveCalResults", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Function);

            try
            {
                MtsCalibration iCal = calibration as MtsCalibration;
                if (iCal == null)
                {
                    throw new NullReferenceException();
                }

                // Like the other Save* methods, this only replaces the list held by the
                // calibration object.
                iCal.CalResults = results;
            }
            catch (Exception ex)
            {
                LogException(ex, "SaveCalResults");
                throw;
            }
        }
    }
}
