/*
 * Saves a calibration's call-sheet data, its standards and its procedure through the shared data
 * service context, and writes each object it touches to one ObjectDumper. SaveCallSheetData
 * reloads the call sheet and its extension by UID and applies the calibration onto them. It sets
 * dates, interval and labor rows, then reloads the call sheet results and records each result UID
 * in ProcedureSectionStandardMapper. SaveStandardData reads those mapper entries and
 * calibration.CallSheetResults to link each standard asset to the call sheet and to its results,
 * so it depends on the call-sheet save having run first. SaveProcedureData finds or creates the
 * procedure record and writes its UID onto the call sheet. Labor and procedure failures are shown
 * in a dialog and swallowed, while other failures in the first two methods are logged and
 * rethrown.
 */
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Metcal.Storage;
using RaldeNor;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Common;
using System.Data.Services.Client;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows;
using DataServiceQuery = System.Data.Services.Client.DataServiceQuery;

namespace MetConnect.Storage
{
    /// <summary>
    /// Database Access for the MetConnect database
    /// </summary>
    /// <seealso cref="Metcal.Storage.IMetcalStorage"/>
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        private void SaveCallSheetData(ConCalibration calibration, ObjectDumper objectDumper)
        {
            // Hours given to each full-day labor row in the split loop below; it is never changed.
            int count = 24;
            StorageLogger.Log($"SaveCallSheetData", LogVerbosity.Medium);
            try
            {
                // Taken before any work and used only as the tUpdateTime of the last labor row.
                DateTime saveStart = DateTime.UtcNow;
                // The incoming objects are dumped here because the next steps replace them with
                // copies reloaded from storage.
                objectDumper.AddHeader("Raw Data");
                objectDumper.AddObject(calibration);
                objectDumper.AddHeader("callsheet, callsheetex");
                objectDumper.AddObject(calibration.CallSheet);
                objectDumper.AddObject(calibration.CallSheetEx);

                StorageLogger.Log($"Setting up CallSheet...");
                // The reloaded copies are the objects the context tracks; fields from calibration
                // are applied to them afterward by ToConCalibration.ToCallSheet.
                calibration.CallSheet = this.GetCallSheet(calibration.CallSheet.nCallSheetUID);
                calibration.CallSheetEx = this.GetCallSheetEx(calibration.CallSheetEx.nCallSheetExUID);
                StorageLogger.Log($" CallSheet MaintDate: {calibration.CallSheet.tMaintDate} MaintNextDate: {calibration.CallSheet.tMaintNextDate} Interval: {calibration.CallSheet.cInterval} IntervalUOM: {calibration.CallSheet.cIntervalUOM}");

                StorageLogger.Log($"Getting procedure info...");
                // The procedure UID comes from the TPD lookup only when TPDUid is a GUID and the
                // lookup's first item also parses as one; in every other case it is looked up by
                // the ProcedureUsed name.
                Guid? procedureUid;
                if (Guid.TryParse(calibration.TPDUid, out Guid tpdGuid))
                {
                    if (Guid.TryParse(GetProcedureAndFileUids(calibration.TPDUid).Item1, out Guid procGuid))
                    {
                        procedureUid = procGuid;
                    }
                    else
                    {
                        procedureUid = GetProcedureUid(calibration.ProcedureUsed);
                    }
                }
                else
                {
                    procedureUid = GetProcedureUid(calibration.ProcedureUsed);
                }

                StorageLogger.Log($"Converting CallSheet...");
                ToConCalibration.ToCallSheet(calibration, procedureUid);

                StorageLogger.Log($"Updating CallSheet...");
                // Marks both objects as modified; nothing is sent until the SaveChanges calls
                // further down.
                this.dataContext.UpdateObject(calibration.CallSheet);
                this.dataContext.UpdateObject(calibration.CallSheetEx);

                //user
                StorageLogger.Log($"Getting User and Facility info...");
                // Update user and facility are always the default records, not this.UserId, which
                // is used only for the technician.
                Guid userUid = DefaultRecords.GetDefaultUserUID();
                Guid facilityUid = DefaultRecords.GetDefaultFacilityUID();
                calibration.CallSheet.nUpdateUserUID = userUid;
                calibration.CallSheet.nUpdateFacilityUID = facilityUid;

                //defaults
                StorageLogger.Log($"Defaulting MaintDate and MaintNextDate to calibration start date/time: {calibration.StartDateTime} (previous: MaintDate: {calibration.CallSheet.tMaintDate} MaintNextDate: {calibration.CallSheet.tMaintNextDate})");
                // Both maintenance dates are set to the start time, overwriting whatever
                // ToCallSheet wrote.
                calibration.CallSheet.tMaintDate = calibration.CallSheet.tMaintNextDate = calibration.StartDateTime;

                // Get last calibration interval info, and store it in this calibration. This situation happens from CalStudio, which does not send this info
                if (string.IsNullOrEmpty(calibration.CallSheet.cInterval) || string.IsNullOrEmpty(calibration.CallSheet.cIntervalUOM))
                {
                    StorageLogger.Log($"Updating calibration interval info...");
                    AssetService lastCalibration = GetLatestCalibration(calibration.CallSheet.nAssetUID);
                    if (lastCalibration != null)
                    {
                        calibration.CallSheet.cInterval = lastCalibration.cInterval;
                        calibration.CallSheet.cIntervalUOM = lastCalibration.cIntervalUOM;
                        StorageLogger.Log($"Latest calibration Interval: {lastCalibration.cInterval} UOM: {lastCalibration.cIntervalUOM}");
                    }
                }

                // Labor rows are written only when both start and stop times are present.
                if (calibration.StopDateTime != null && calibration.StartDateTime != null &&
                    calibration.StopDateTime.Value != null && calibration.StartDateTime.Value != null)
                {
                    StorageLogger.Log($"Updating Labor info...");
                    // Example: start day 1 08:00, stop day 3 10:30 gives 50.5 hours. The loop
                    // writes 24 h at day 1 08:00 and 24 h at day 2 08:00, leaving 2.5 h for the
                    // final row at day 3 08:00. An exact 24 h stays in the final row because the
                    // test is strictly greater.
                    Double durationHours = ((TimeSpan)(calibration.StopDateTime.Value - calibration.StartDateTime.Value)).TotalHours;
                    DateTime? startDateTime = calibration.StartDateTime;

                    // Each full-day row is linked to the call sheet and dumped, and a fresh row is
                    // created for the next pass. The last one created is the row finished below
                    // the loop.
                    Labor labor = this.CreateLabor(calibration.CallSheet.nCallSheetUID);
                    // Handle more than 24 hours
                    while (durationHours > 24)
                    {
                        labor.tStartTime = startDateTime;
                        labor.nDuration = count;
                        labor.nUserUID = userUid;
                        durationHours -= 24;
                        startDateTime = startDateTime.Value.AddDays(1);
                        this.dataContext.SetLink(labor, "CallSheet", calibration.CallSheet);
                        objectDumper.AddObject(labor);

                        labor = this.CreateLabor(calibration.CallSheet.nCallSheetUID);
                    }

                    // Handle fewer than 24 hours
                    durationHours = durationHours < 0.01 ? 0.01 : Math.Round(durationHours, 2); //round out to allow for 36 entries per day
                    labor.tStartTime = startDateTime;
                    labor.nDuration = (decimal)durationHours;
                    labor.nUserUID = userUid;
                    labor.tUpdateTime = saveStart;
                    objectDumper.AddObject(labor);

                    this.dataContext.SetLink(labor, "CallSheet", calibration.CallSheet);
                    // A labor save failure is logged, shown to the user and dumped, then swallowed
                    // so the rest of the call-sheet data is still saved.
                    try
                    {
                        StorageLogger.Log($"Saving calibration time and labor...");
                        SaveChanges("calibration time, labor");
                    }
                    catch (Exception exception)
                    {
                        LogException(exception, "SaveCallSheetData (labor duration)");
                        MCMessageBox.ShowDialog(L.Instance.__("ERROR_PERSISTING_LABOR") + " " + L.Instance.__("CONTINUE_SAVING_DATA"), "METCAL_ERROR", MBImage.Error);
                        objectDumper.DumpData(exception, false);
                    }
                }

                StorageLogger.Log($"Saving calibration interval and dates...");
                // Runs whether or not labor was written, and persists the call-sheet changes made
                // above: converted fields, user, facility, dates and interval.
                SaveChanges("calibation interval, dates");

                // Marked again after the save so the technician set next goes out in the final
                // SaveChanges.
                this.dataContext.UpdateObject(calibration.CallSheet);
                this.dataContext.UpdateObject(calibration.CallSheetEx);

                //technician
                StorageLogger.Log($"Setting up technician info...");
                // A non-empty UserId must be a GUID; otherwise Guid.Parse throws, and the outer
                // catch logs and rethrows.
                calibration.CallSheet.nTechnicianUID = string.IsNullOrEmpty(this.UserId) ? DefaultRecords.GetDefaultUserUID() : Guid.Parse(this.UserId);

                //call sheet results
                StorageLogger.Log($"Getting CallSheetResults...");
                // Results are reloaded from storage for this call sheet. Each result's extension,
                // where one exists, is appended to CallSheetResultExes without clearing entries
                // already there.
                calibration.CallSheetResults = this.GetCallSheetResults(calibration.CallSheet.nCallSheetUID);

                StorageLogger.Log($"Converting CallSheetResults...");
                foreach (CallSheetResult callSheetResult in calibration.CallSheetResults)
                {
                    CallSheetResultEx callSheetResultEx = this.GetCallSheetResultEx(callSheetResult.nCallSheetResultUID);
                    if (callSheetResultEx != null)
                    {
                        calibration.CallSheetResultExes.Add(callSheetResultEx);
                    }
                }
                var prompts = this.GetPromptBlob();
                // Converts the calibration's results onto the reloaded result objects, using the
                // stored prompt blob.
                ToConCalibration.ToCallSheetResults(calibration, prompts);

                StorageLogger.Log($"Marking data as dirty...");
                for (int i = 0; i < calibration.CallSheetResults.Count; i++)
                {
                    //Now that we have a good GUID - this would be an update to a callsheetresult for an existing call sheet and will mark the object as dirty.
                    //this way when we write the new callsheetresult GUID to the VBIBufferSection, CALSTUDIO will pull it, and perform the needed update.
                    dataContext.UpdateObject(calibration.CallSheetResults[i]);

                    //Add any updated mappings;
                    var resultGuid = calibration.CallSheetResults[i].nCallSheetResultUID;
                    var standardName = calibration.CallSheetResults[i].cDescription;
                    // The mapper records each result UID under the result description.
                    // SaveStandardData later uses these UIDs to create result-to-standard links.
                    ProcedureSectionStandardMapper.Instance.UpdateCallSheetResultUid(standardName, resultGuid);
                }

                for (int i = 0; i < calibration.CallSheetResultExes.Count; i++)
                {
                    //Now that we have a good GUID - this would be an update to a callsheetresult for an existing call sheet and will mark the object as dirty.
                    //this way when we write the new callsheetresult GUID to the VBIBufferSection, CALSTUDIO will pull it, and perform the needed update.
                    dataContext.UpdateObject(calibration.CallSheetResultExes[i]);
                }

                objectDumper.AddHeader("callsheetresults");
                for (int i = 0; i < calibration.CallSheetResults.Count; i++)
                {
                    objectDumper.AddObject(calibration.CallSheetResults[i]);
                }

                StorageLogger.Log($"Saving calibration callsheet data...");
                // Sends the result updates, result extension updates and technician in one save.
                SaveChanges("calibration callsheet, ex, maint dates, tech");
            }
            catch (Exception exception)
            {
                // Logged here and rethrown, so the caller sees every failure except the swallowed
                // labor save.
                LogException(exception, "SaveCallSheetData");
                throw;
            }
        }

        private void SaveStandardData(ConCalibration calibration, ObjectDumper objectDumper)
        {
            StorageLogger.Log($"SaveStandardData", LogVerbosity.Medium);
            try
            {
                objectDumper.AddHeader("standards");
                // With no standards, it returns after the header and calls no SaveChanges.
                if (calibration.Standards == null || calibration.Standards.Count < 1)
                {
                    return;
                }

                // The call sheet is reloaded by UID so links are set against the tracked instance.
                CallSheet cs1 = this.GetCallSheet(calibration.CallSheet.nCallSheetUID);
                foreach (var standard in calibration.Standards)
                {
                    IAsset storageAsset = this.GetAsset(standard.Number, false);
                    // A standard is used only when an asset with its number exists and that
                    // asset's Mtag parses as a GUID; otherwise it is skipped without logging.
                    if (storageAsset != null && Guid.TryParse(storageAsset.Mtag, out Guid assetUid))
                    {
                        Asset asset1 = this.GetAssetFromContext(assetUid);
                        // An existing link that is active and not deleted is reused, so the call
                        // sheet gets at most one new link per asset for each save.
                        CallSheetStandardLink standardLink = this.dataContext.CallSheetStandardLinks.Where(l => l.nCallSheetUID == cs1.nCallSheetUID && l.nAssetUID == assetUid && l.lDeleted == 0 && l.lActive != 0).FirstOrDefault();
                        if (standardLink == null)
                        {
                            standardLink = this.CreateCallSheetStandardLink(cs1.nCallSheetUID, assetUid);
                            this.dataContext.SetLink(standardLink, "CallSheet", cs1);
                            this.dataContext.SetLink(standardLink, "Asset", asset1);
                        }
                        objectDumper.AddObject(standard);

                        // Stores the asset UID under the standard number in the mapper before its
                        // links are read below.
                        ProcedureSectionStandardMapper.Instance.UpdateAssetUid(standard.Number, assetUid);

                        // Selects mapper links that include this asset and already carry a result
                        // UID set during SaveCallSheetData.
                        var sectionStandards = ProcedureSectionStandardMapper.Instance.GetMappingTransferObject().Links.Where(x => x.AssetUids.Contains(assetUid) && !x.CallSheetResultUid.Equals(Guid.Empty)).ToList();
                        foreach (var link in sectionStandards)
                        {
                            // Each selected link gets a new result-standard record, tied to the
                            // call-sheet standard link and to the matching result in
                            // calibration.CallSheetResults.
                            var resultStandardsLink = this.CreateCallSheetResultStandardLink(link.CallSheetResultUid, standardLink.nCallSheetStandardLinkUID);
                            var result = calibration.CallSheetResults.Where(r => r.nCallSheetResultUID == link.CallSheetResultUid).FirstOrDefault();

                            this.dataContext.SetLink(resultStandardsLink, "CallSheetStandardLink", standardLink);
                            this.dataContext.SetLink(resultStandardsLink, "CallSheetResult", result);
                        }
                    }
                }
                // A single save covers the new links for all standards.
                this.SaveChanges("CallSheetStandardLink and CallSheetResultStandardLink records added");
            }
            catch (Exception exception)
            {
                LogException(exception, "SaveStandardData");
                throw;
            }
        }

        private void SaveProcedureData(ConCalibration calibration, ObjectDumper objectDumper)
        {
            StorageLogger.Log($"SaveProcedureData", LogVerbosity.Medium);
            objectDumper.AddHeader("procedure");

            DateTime updateTime = DateTime.UtcNow;
            bool updateCallSheet = false;
            // Looked up by name and revision outside the try, so a failure here reaches the
            // caller.
            Procedure procedure = this.GetProcedure(calibration.ProcedureUsed, calibration.Rev);
            try
            {
                if (procedure == null)
                {
                    // RevDate is parsed with the current UI culture as local time. An unparseable
                    // or pre-1970 value falls back to today's local date.
                    if (!DateTime.TryParse(calibration.RevDate, CultureInfo.CurrentUICulture, DateTimeStyles.AssumeLocal, out DateTime revisionDate))
                    {
                        revisionDate = DateTime.Now.Date;
                    }
                    if (revisionDate < DateTime.Parse("1970-01-01", CultureInfo.InvariantCulture))
                    {
                        revisionDate = DateTime.Now.Date;
                    }
                    // Adds the UTC-minus-local offset plus one second. In a UTC+2 zone the offset
                    // is −7200 s, so a date of day 1 00:00 becomes day 0 22:00:01.
                    revisionDate = revisionDate.AddSeconds((DateTime.UtcNow - DateTime.Now).TotalSeconds + 1);
                    procedure = this.CreateProcedure(calibration.ProcedureUsed, calibration.Rev, revisionDate, GuidHelper.KnownGuids.GuidCategoryProcedureMetcal);
                    this.dataContext.AddToProcedures(procedure);
                    this.SaveChanges("create procedure");
                }
                objectDumper.AddObject(procedure);
                // Set only once a procedure exists or was created and saved. If creation failed,
                // the finally block leaves the call sheet untouched.
                updateCallSheet = true;
            }
            catch (Exception exception)
            {
                LogException(exception, "SaveProcedureData");
                MCMessageBox.ShowErrorDialog("CAL_SAVED_BUT_ERROR_PROCEDURE");
                objectDumper.DumpData(exception, false);
            }
            finally
            {
                // The call sheet's procedure UID and update time are written in a separate save,
                // whose failure is shown to the user and swallowed like the creation failure.
                if (updateCallSheet)
                {
                    calibration.CallSheet.nProcedureUID = procedure.nProcedureUID;
                    calibration.CallSheet.tUpdateTime = updateTime;
                    this.dataContext.UpdateObject(calibration.CallSheet);

                    try
                    {
                        this.SaveChanges("calibration callsheet procedure UID");
                    }
                    catch (Exception exception)
                    {
                        LogException(exception, "SaveProcedureData (savechanges)");
                        MCMessageBox.ShowErrorDialog("CAL_SAVED_BUT_ERROR_PROCEDURE");
                        objectDumper.DumpData(exception, false);
                    }
                }
            }
        }
    }
}
