/*
 * Saves a finished calibration to the Vellavan server in three separate steps: the standards used,
 * the procedure record, and the results with their point data. SaveStandardData sends the call
 * sheet's standard asset uids and the section map held by ProcedureSectionStandardMapper.Instance
 * to a remote endpoint, repeating the request when the reply is unexpected. SaveProcedureData
 * finds or creates the Procedure row, attaches its file, and writes the procedure and file uids
 * onto the call sheet and its results through the shared dataContext. SaveResultData builds point
 * records from the results and sets status, notes and run flags on the call sheet result rows. It
 * then applies prompt overrides held in class fields, saves, hands the points to SavePointData for
 * batched posting, and finally sets the work-order result, while the given ObjectDumper records
 * what each step handles.
 */
using System;
using System.Data.Services.Client;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using Vellavan.Client;
using Selmetra.Calibration.Metcal.Configuration;
using System.Collections.Generic;
using Metcal.i18n;
using Metcal.Storage;
using MetConnect.Storage;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Encryption;
using GuidHelper;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        /// <summary>
        /// Sends the calibration's standards to the remote AddStandards endpoint as one query
        /// string. The string holds the call sheet uid, one nAssetUID per standard whose asset
        /// lookup yields a Mtag that parses as a guid, and the URL-encoded section-to-standard map.
        /// Standards with no asset or a non-guid Mtag are skipped without notice and are not added
        /// to the dump. Any exception is logged and rethrown to the caller.
        /// </summary>
        private void SaveStandardData(MtsCalibration calibration, ObjectDumper objectDumper)
        {
            StorageLogger.Log("SaveStandardData", LogVerbosity.Verbose);
            try
            {
                // The header is written before the empty check, so the dump still shows a
                // standards section when there are none.
                objectDumper.AddHeader("standards");
                // A null or empty standards list ends the method without any remote call.
                if (calibration.Standards == null || calibration.Standards.Count < 1)
                {
                    return;
                }
                // Adding NAsset By Tag
                string response = string.Empty;
                // The request repeats while IsResponseUnexpected reports the body as unexpected,
                // for at most five attempts: the counter goes 5, 4, 3, 2, 1, 0 and the loop stops
                // at 0. After the last attempt the response is logged and the method returns
                // without throwing.
                int retryCount = 5;
                do
                {
                    // RestoreConnection runs before every attempt, including each retry.
                    RestoreConnection();
                    // A new builder and client are made for each attempt, so the query string is
                    // rebuilt from scratch and the asset lookups run again on every retry.
                    var sb = new StringBuilder();
                    using (var wc = new MtsWebClient())
                    {
                        wc.UseDefaultCredentials = true;
                        // The access token travels in a request header rather than in the query
                        // string.
                        wc.Headers.Add("AccessToken", AccessToken);

                        sb.Append("?nCallSheetUID=");
                        sb.Append(calibration.CallSheet.nCallSheetUID);

                        foreach (IAsset standard in calibration.Standards)
                        {
                            var assetStd = GetAsset(standard.Number, false);
                            if (assetStd != null && Guid.TryParse(assetStd.Mtag, out Guid uidAsset))
                            {
                                // The mapper singleton is updated before the map is serialized
                                // below, so the sectionsMap parameter carries the asset uids
                                // resolved in this loop.
                                ProcedureSectionStandardMapper.Instance.UpdateAssetUid(standard.Number, uidAsset);

                                // The key repeats once per resolved standard; with two standards
                                // the query reads
                                // ?nCallSheetUID=C&nAssetUID=A1&nAssetUID=A2&sectionsMap=...,
                                // where C, A1 and A2 are the uids.
                                sb.Append("&nAssetUID=");
                                sb.Append(uidAsset);

                                objectDumper.AddObject(standard);
                            }
                        }

                        sb.Append("&sectionsMap=");
                        // The serialized map is URL encoded before it is appended to the query string.
                        sb.Append(Uri.EscapeDataString(ProcedureSectionStandardMapper.Instance.GetMappingTransferObject().Serialize()));

                        // A relative path that starts with "/" replaces any path already on
                        // _vellavanUri, so the endpoint is resolved against the host root, unlike
                        // SavePointData, which appends its path to the whole base string.
                        var uri = new Uri(_vellavanUri, string.Format("/Remote/AddStandards{0}", sb));
                        StorageLogger.Log(string.Format("URI: {0}", uri), LogVerbosity.Debug);

                        // The body is fetched as bytes and decoded as UTF-8 so the loop condition
                        // can inspect it as text.
                        var res = wc.DownloadData(uri);
                        response = Encoding.UTF8.GetString(res);

                        // The counter drops once per attempt, whatever the response says.
                        retryCount--;
                    }
                } while (IsResponseUnexpected(response) && retryCount > 0);

                StorageLogger.Log("Response: " + response, LogVerbosity.Debug);
            }
            catch (Exception e)
            {
                LogException(e, "SaveStandardData");
                throw;
            }
        }

        /// <summary>
        /// Finds or creates the Procedure record for the calibration, attaches the procedure file
        /// to it, points the call sheet and every call sheet result at it, and may add a
        /// TypeProcedureDefault. A failure while looking up the procedure is rethrown. Failures
        /// after that are reported with an error dialog and a data dump, and the method then
        /// returns without throwing.
        /// </summary>
        private void SaveProcedureData(MtsCalibration calibration, ObjectDumper objectDumper)
        {
            StorageLogger.Log("SaveProcedureData", LogVerbosity.Verbose);
            // Both branches of the second block set this once they get past the null check, so it
            // is true in the finally block only when a procedure object exists there.
            bool saveProcedure = false;
            Procedure procedure = null;
            Guid? uidAttTemplate = null;
            string md5 = string.Empty;

            // MET-5246 - Assuming that any mtl being loaded in MET/CAL at this point will be saved with a file
            if (!string.IsNullOrWhiteSpace(calibration.ProcPath))
            {
                // The file hash serves two lookups: matching an existing revision through
                // GetProcedure, and finding or uploading the attached file record. Without a path
                // it stays an empty string.
                md5 = Encryption.ComputeMD5ForFile(calibration.ProcPath);
            }

            try
            {
                objectDumper.AddHeader("procedure");

                // With a TPDUid set, the procedure is taken only through the TypeProcedureDefault,
                // and name, revision and hash are not consulted. A TPDUid that is not a guid, or
                // that matches no active and undeleted default, leaves procedure null so that a
                // new one is created below.
                if (!string.IsNullOrWhiteSpace(calibration.TPDUid))
                {
                    if (Guid.TryParse(calibration.TPDUid, out Guid tpdid))
                    {
                        TypeProcedureDefault tpd = dataContext.TypeProcedureDefaults.Where(p => p.nTypeProcedureDefaultUID == tpdid && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();

                        if (tpd != null)
                        {
                            Guid pid = tpd.nProcedureUID;
                            procedure = dataContext.Procedures.Where(p => p.nProcedureUID == pid && p.lDeleted == 0).FirstOrDefault();
                        }
                    }
                }
                else
                {
                    procedure = GetProcedure(calibration.ProcedureUsed, calibration.Rev, md5, true);
                }
            }
            catch (Exception e)
            {
                LogException(e, "SaveProcedureData");
                throw;
            }

            // MET-5113 - Override standard, automatically generated dates with future dates
            try
            {
                if (procedure == null)
                {
                    DateTime procDate;
                    // RevDate is parsed with the current UI culture's date format. An unparseable
                    // value falls back to today's date, and so does any date earlier than
                    // 1970-01-01.
                    if (!DateTime.TryParse(calibration.RevDate, CultureInfo.CurrentUICulture.DateTimeFormat, DateTimeStyles.AssumeLocal, out procDate))
                    {
                        procDate = DateTime.Now.Date;
                    }

                    if (procDate < DateTime.Parse("1970-01-01", CultureInfo.InvariantCulture))
                    {
                        procDate = DateTime.Now.Date;
                    }

                    // Add the difference from UTC.
                    TimeSpan timeDifference = DateTime.UtcNow - DateTime.Now;
                    // The local date is shifted by the UTC offset plus one second. For example, in
                    // a zone five hours behind UTC the difference is about +5 hours, so midnight
                    // becomes 05:00:01, while in a zone two hours ahead midnight moves back to
                    // 22:00:01 of the day before.
                    procDate = procDate.AddSeconds(timeDifference.TotalSeconds + 1);

                    // A new procedure gets the MET/CAL procedure category guid, and SaveChanges
                    // commits it at once, so the file link and the call sheet update below work
                    // with a stored record.
                    procedure = CreateProcedure(calibration.ProcedureUsed, calibration.Rev, procDate, KnownGuids.GuidCategoryProcedureMetcal);
                    dataContext.AddToProcedures(procedure);
                    SaveChanges("create procedure");

                    saveProcedure = true;
                }
                else
                {
                    saveProcedure = true;
                }

                if (saveProcedure)
                {
                    objectDumper.AddObject(procedure);
                }

                // A file is attached only when the procedure has none yet and a path is known.
                // Otherwise the procedure's existing nAttTemplateUID, which may be null, is what
                // the results receive.
                if (procedure.nAttTemplateUID == null && !string.IsNullOrWhiteSpace(calibration.ProcPath))
                {
                    FileInfo file = new FileInfo(calibration.ProcPath);
                    // Existing file rows are matched by file name together with the MD5, so a file
                    // with the same name but different content leads to a new upload.
                    Vellavan.Client.File fileObj = dataContext.Files.Where(x => x.cFileName == file.Name && x.cMd5 == md5 && x.lDeleted == 0).Select(f => f).FirstOrDefault();

                    // retrieve the uid from the file obj if it wasn't null
                    uidAttTemplate = fileObj?.nFileUID;

                    if (uidAttTemplate == null)
                    {
                        // UploadPxe returns the new file uid, and the file row is loaded again by
                        // that uid so SetLink has an entity to link.
                        uidAttTemplate = UploadPxe(calibration.ProcPath, file.Name, md5);

                        fileObj = GetFileObject(uidAttTemplate.Value);
                    }

                    // SetLink sets the AttTemplate navigation on the tracked procedure, and the
                    // change is sent by the SaveChanges that follows.
                    dataContext.SetLink(procedure, "AttTemplate", fileObj);

                    SaveChanges("link procedure to file");
                }
                else
                {
                    uidAttTemplate = procedure.nAttTemplateUID;
                }
            }
            catch (Exception e)
            {
                // The return takes effect only after the finally block has run, so the call sheet
                // is still updated when a procedure was found or created, while the
                // TypeProcedureDefault step below is skipped.
                LogException(e, "SaveProcedureData");
                MCMessageBox.ShowErrorDialog("CAL_SAVED_BUT_ERROR_PROCEDURE");
                objectDumper.DumpData(e, false);
                return;
            }
            finally
            {
                // When no procedure exists, the call sheet is left untouched. Otherwise every call
                // sheet result gets the same uidAttTemplate, which can be null when no file was
                // attached.
                if (saveProcedure)
                {
                    calibration.CallSheet.nProcedureUID = procedure.nProcedureUID;
                    dataContext.UpdateObject(calibration.CallSheet);

                    foreach (CallSheetResult csr in calibration.CallSheetResults)
                    {
                        csr.nAttTemplateUID = uidAttTemplate;
                        dataContext.UpdateObject(csr);
                    }

                    try
                    {
                        // A failure here is reported and dumped but not rethrown, so the method
                        // goes on to the TypeProcedureDefault step.
                        SaveChanges("calibration CallSheet.nProcedureUID and CallSheetResults[].nAttTemplateUID");
                    }
                    catch (Exception ex)
                    {
                        LogException(ex, "SaveProcedureData (savechanges)");
                        MCMessageBox.ShowErrorDialog("CAL_SAVED_BUT_ERROR_PROCEDURE");
                        objectDumper.DumpData(ex, false);
                    }
                }
            }

            // MET-5113 - Set procedure created status flags
            try
            {
                // A TypeProcedureDefault link is considered only when the calibration had no
                // TPDUid.
                if (string.IsNullOrWhiteSpace(calibration.TPDUid))
                {
                    StorageLogger.Log("No TypeProcedureDefault defined - Checking System Default setting...");
                    GetSystemDefaults();

                    // Only the presence of this key in the system defaults is checked; its value
                    // is not read.
                    if (GetSystemDefaults().ContainsKey("Create TPD Linkage from MET/CAL"))
                    {
                        StorageLogger.Log("Checking for existing TypeProcedureDefault...");
                        // Guid.Parse throws when TypeUid is not a guid, and that lands in the
                        // catch below, which shows the error dialog.
                        Guid typeUid = Guid.Parse(calibration.MtsAsset.TypeUid);

                        // An existing link is matched by procedure and type among undeleted rows,
                        // so saving again with the same procedure and type creates no duplicate.
                        TypeProcedureDefault tpd = dataContext.TypeProcedureDefaults.Where(p => p.nProcedureUID == procedure.nProcedureUID && p.nTypeUID == typeUid && p.lDeleted == 0).FirstOrDefault();

                        if (tpd == null)
                        {
                            StorageLogger.Log("Creating TypeProcedureDefault...");
                            CreateTypeProcedureDefault(procedure.nProcedureUID, typeUid);
                        }
                        else
                        {
                            StorageLogger.Log("Found existing TypeProcedureDefault");
                        }
                    }
                    else
                    {
                        StorageLogger.Log("System Default is configured to not create TypeProcedureDefault");
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e, "SaveProcedureData");

                MCMessageBox.ShowErrorDialog("CAL_SAVED_BUT_ERROR_PROCEDURE");
                objectDumper.DumpData(e, false);
                return;
            }
        }

        /// <summary>
        /// Turns each Result into a ResultToPoint bundle and links its point to a call sheet result
        /// row by procedure section tag. It then sets statuses, notes and lRun on the rows, applies
        /// prompt overrides, saves, and posts the points. Finally it sets the work order's overall
        /// result from the procedure-level rows. Any exception is logged and rethrown.
        /// </summary>
        private void SaveResultData(MtsCalibration calibration, ushort status, ObjectDumper objectDumper)
        {
            StorageLogger.Log("SaveResultData", LogVerbosity.Verbose);
            StorageLogger.Log(string.Format("  CallSheetUID: {0}", calibration.CallSheet.nCallSheetUID));

            try
            {
                List<ResultToPoint> resultPoints = new List<ResultToPoint>();
                objectDumper.AddObject(resultPoints);
                ResultToPoint resultPoint = null;

                // Collect the result points into the initialized ResultToPoint list
                if (calibration.Results != null)
                {
                    // Log the CallSheetResults associated with this calibration/worksheet
                    StorageLogger.Log("SaveResultData - CallSheetResult records:");
                    // When Results is null no points are built, but the statuses, notes and
                    // work-order result below are still updated.
                    foreach (CallSheetResult csr in calibration.CallSheetResults)
                    {
                        StorageLogger.Log(string.Format("  ID: {0} Description: '{1}' Ordinal: {2}", csr?.nCallSheetResultUID, csr?.cDescription, csr?.nCallSheetResultOrdinal));
                    }

                    // Locate the top-level CallSheetResult summary record ("MET/CAL Results") to link the Points data to
                    StorageLogger.Log($"SaveResultData - Locating CallSheetResult record for 'MET/CAL Results' to link Points data to...");
                    // The summary row is required whenever Results is non-null, even if no result
                    // ends up linked to it. Without it the save stops with an exception before
                    // this method has saved anything.
                    var summaryCallSheetResult = calibration.CallSheetResults.Where(csr => csr.cDescription == "MET/CAL Results").FirstOrDefault();
                    if (summaryCallSheetResult == null)
                    {
                        StorageLogger.Log($"SaveResultData - Unable to find top-level CallSheetResult record on Work Order {calibration.CallSheet.nCallSheetUID} to link the Points data to");
                        throw new ApplicationException("Top level call sheet result record not found!");
                    }

                    foreach (Result result in calibration.Results)
                    {
                        StorageLogger.Log($"SaveResultData - Processing results for: RowNum: {result.RowNum} Nominal: {result.Nominal.Number} {result.Nominal.UnitPrefix}{result.Nominal.Unit} TestStep: {result.TestStep} TestStep2: {result.TestStep2}");

                        resultPoint = new ResultToPoint();
                        // TransformResult fills the point and its companion records from the
                        // result, and the ProcedureTag it sets decides which call sheet result row
                        // the point belongs to.
                        resultPoint.TransformResult(calibration.CallSheet, result, this);

                        // Find the CallSheetResult summary record to link the Points record to
                        if (!string.IsNullOrWhiteSpace(resultPoint.ProcedureTag))
                        {
                            // Non-default procedure section - Locate the CallSheetResult summary record for the procedure section to link the Points data to
                            StorageLogger.Log($"SaveResultData - Locating CallSheetResult record for procedure section '{resultPoint.ProcedureTag}' to link Points data to...");
                            // Tags are matched exactly against cDescription. A tag with no
                            // matching row stops the whole save, and at that point nothing from
                            // this method has been saved yet.
                            var csr = calibration.CallSheetResults.Where(x => x.cDescription == resultPoint.ProcedureTag).FirstOrDefault();
                            if (csr != null)
                            {
                                StorageLogger.Log($"SaveResultData - Linking Points data to procedure section call sheet results: {csr.nCallSheetResultUID}");
                                resultPoint.Point.nCallSheetResultUID = csr.nCallSheetResultUID;
                            }
                            else
                            {
                                StorageLogger.Log($"SaveResultData - Unable to find procedure section '{resultPoint.ProcedureTag}' CallSheetResult record on Work Order {calibration.CallSheet.nCallSheetUID} to link the Points data to");
                                throw new ApplicationException($"Procedure section call sheet result record not found! (Tag: {resultPoint.ProcedureTag})");
                            }
                        }
                        else
                        {
                            // Non-sectioned procedure processes the top-level CallSheetResult summary record (nCallSheetResultOrdinal == 1)
                            StorageLogger.Log($"SaveResultData - Non-sectioned procedure - Linking Points data to top-level call sheet results: {summaryCallSheetResult.nCallSheetResultUID}");
                            resultPoint.Point.nCallSheetResultUID = summaryCallSheetResult.nCallSheetResultUID;
                        }

                        // Initialize general non-calibration data
                        Guid guidAdminUser;
                        // UserId and ActiveFacility are parsed again for each result. A value that
                        // is not a guid falls back to the known admin user or the default
                        // facility.
                        if (!Guid.TryParse(UserId, out guidAdminUser))
                        {
                            guidAdminUser = KnownGuids.GuidUsersAdmin;
                        }

                        Guid guidAdminFacility;
                        if (!Guid.TryParse(ActiveFacility, out guidAdminFacility))
                        {
                            guidAdminFacility = KnownGuids.GuidFacilitiesDefault;
                        }

                        resultPoint.Point.nAddUserUID = guidAdminUser;
                        resultPoint.Point.nAddFacilityUID = guidAdminFacility;
                        resultPoint.Point.nManualTemplateRowUID = null;
                        // -1 is non-zero, so these points pass the lActive != 0 filters used later
                        // when points are selected for each call sheet result.
                        resultPoint.Point.lActive = -1;

                        // One new uid is shared by the point, all six companion records and every
                        // reading, so they all refer to the same point.
                        Guid pointUid = Guid.NewGuid();
                        resultPoint.Point.nPointUID = pointUid;

                        resultPoint.PointStatistic.nPointStatisticUID = Guid.NewGuid();
                        resultPoint.PointStatistic.nPointUID = pointUid;
                        resultPoint.PointStatistic.nAddUserUID = guidAdminUser;
                        resultPoint.PointStatistic.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointStatistic.lActive = -1;

                        resultPoint.PointTolerance.nPointToleranceUID = Guid.NewGuid();
                        resultPoint.PointTolerance.nPointUID = pointUid;
                        resultPoint.PointTolerance.nAddUserUID = guidAdminUser;
                        resultPoint.PointTolerance.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointTolerance.lActive = -1;

                        resultPoint.PointUncertainty.nPointUncertaintyUID = Guid.NewGuid();
                        resultPoint.PointUncertainty.nPointUID = pointUid;
                        resultPoint.PointUncertainty.nAddUserUID = guidAdminUser;
                        resultPoint.PointUncertainty.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointUncertainty.lActive = -1;

                        resultPoint.PointExLogical.nPointExLogicalUID = Guid.NewGuid();
                        resultPoint.PointExLogical.nPointUID = pointUid;
                        resultPoint.PointExLogical.nAddUserUID = guidAdminUser;
                        resultPoint.PointExLogical.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointExLogical.lActive = -1;

                        resultPoint.PointExNumeric.nPointExNumericUID = Guid.NewGuid();
                        resultPoint.PointExNumeric.nPointUID = pointUid;
                        resultPoint.PointExNumeric.nAddUserUID = guidAdminUser;
                        resultPoint.PointExNumeric.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointExNumeric.lActive = -1;

                        resultPoint.PointExString.nPointExStringUID = Guid.NewGuid();
                        resultPoint.PointExString.nPointUID = pointUid;
                        resultPoint.PointExString.nAddUserUID = guidAdminUser;
                        resultPoint.PointExString.nAddFacilityUID = guidAdminFacility;
                        resultPoint.PointExString.lActive = -1;

                        // Raw readings are attached only for results with a positive RowNum. Each
                        // raw row with that RowNum becomes one PointReading, numbered from 1 in
                        // ResultsRaw order; for example, three raw rows with RowNum 4 become
                        // readings 1, 2 and 3 on that result's point.
                        if (result.RowNum != null && result.RowNum > 0)
                        {
                            var resultsRaws = calibration.ResultsRaw
                                .Where(rawResult => rawResult.RowNum == result.RowNum.Value)
                                .ToList();

                            var readingNumber = 1;
                            foreach (var resultRaw in resultsRaws)
                            {
                                var resultPointReading = new ResultsRawToPoint();
                                resultPointReading.TransformResult(calibration.CallSheet, resultRaw, result, readingNumber, this);
                                resultPointReading.PointReading.nPointReadingUID = Guid.NewGuid();
                                resultPointReading.PointReading.nPointUID = pointUid;
                                resultPointReading.PointReading.lActive = -1;
                                resultPoint.PointReadings.Add(resultPointReading.PointReading);

                                readingNumber++;
                            }
                        }

                        resultPoints.Add(resultPoint);
                    }
                }

                // notes stays null when the prompt is off or cancelled, and then nothing is
                // appended. An accepted but blank entry still yields an empty string, which is
                // appended.
                string notes = null;

                bool showWOFooter = MetcalConfigurationManager.Instance.ShowWorkOrderNotesPrompt;

                StorageLogger.Log(string.Format("Show Work Order Notes prompt: {0}", showWOFooter));
                if (showWOFooter)
                {
                    GenericDialog dialog = new GenericDialog()
                    {
                        IsMultiLine = true,
                        Owner = WindowHelper.MainWindow,
                        ItemLabelText = L.Instance.__("KEY_TAG_NOTES_PROPERTY"),
                        Title = L.Instance.__("RESULTS_NOTES")
                    };

                    // ShowDialog returns a nullable bool, and GetValueOrDefault treats null the
                    // same as a cancel.
                    if (dialog.ShowDialog().GetValueOrDefault())
                    {
                        notes = dialog.ItemValue.Trim();
                    }
                }

                // With a single call sheet result, that one row takes its status from the status
                // code, and its start and end come from all points linked to it.
                if (calibration.CallSheetResults.Count == 1)
                {
                    CallSheetResult csr = calibration.CallSheetResults.First();
                    dataContext.UpdateObject(csr);

                    // Since the top level and suite level call sheet results record are the same row, they need a complete status
                    csr.cStatus = this.DeterminePassFail(status);

                    // Append footer
                    if (notes != null)
                    {
                        if (csr.mNotes == null)
                        {
                            csr.mNotes = notes;
                        }
                        else
                        {
                            // Existing notes are kept and the new text follows after a blank line:
                            // "A" plus "B" becomes "A\r\n\r\nB".
                            csr.mNotes = csr.mNotes + "\r\n\r\n" + notes;
                        }
                    }

                    // Update start and end time
                    List<Vellavan.Client.Point> points1 = resultPoints.Select(x => x.Point).Where(x => x.nCallSheetResultUID == csr.nCallSheetResultUID && x.lDeleted == 0 && x.lActive != 0).ToList();

                    // Start and end are left as they were when no active, undeleted point links to
                    // this row.
                    if (points1.Count > 0)
                    {
                        SetStartEndVague(points1, csr);
                    }

                    // Set the csr run value to true so the work order can close
                    csr.lRun = -1;
                }
                else
                {
                    // Update each of the call sheet results
                    foreach (CallSheetResult csr in calibration.CallSheetResults.ToList())
                    {
                        // The "MET/CAL Results" row takes its status from the status code. Every
                        // other row derives its status from its own points after
                        // RemoveRetakenPoints prunes them against all PointExString records. A
                        // section with no points is marked PASS.
                        dataContext.UpdateObject(csr);

                        // MET-4807 - Procedure header should display "Pass" when all procedure section statuses pass
                        if (csr.cDescription == "MET/CAL Results")
                        {
                            csr.cStatus = this.DeterminePassFail(status);
                        }
                        else
                        {
                            List<Vellavan.Client.Point> pointsN = resultPoints.Select(x => x.Point).Where(x => x.nCallSheetResultUID == csr.nCallSheetResultUID && x.lDeleted == 0 && x.lActive != 0).ToList();

                            if (pointsN.Count > 0)
                            {
                                // PP-190: same logic applies to sectioned procedures as well
                                RemoveRetakenPoints(
                                    ref pointsN,
                                    resultPoints.Select(x => x.PointExString).ToList()
                                );

                                // Determine the pass/fail for the section
                                csr.cStatus = this.DeterminePassFail(pointsN);

                                // ... and update start and end
                                SetStartEndVague(pointsN, csr);
                            }
                            else
                            {
                                // PP-243
                                csr.cStatus = PASS;
                            }
                        }

                        // Append footer
                        if (notes != null)
                        {
                            if (csr.mNotes == null)
                            {
                                csr.mNotes = notes;
                            }
                            else
                            {
                                csr.mNotes = csr.mNotes + "\r\n\r\n" + notes;
                            }
                        }

                        // Set the csr run value to true so the work order can close
                        csr.lRun = -1;
                    }
                }

                // When any of the three prompt flags is set, rows whose extension record has
                // cField050 equal to groupRunUID get the prompted values. These override the
                // statuses and notes computed above, including the appended footer. Only rows
                // present in calibration.CallSheetResults are changed.
                if(_csr_prompt_cStatus_update||_csr_prompt_mNotes_update||_csr_prompt_cCallSheetResultType_update)
                {
                    foreach(CallSheetResultEx csrx in calibration.CallSheetResultExs.ToList())
                    {
                        if(csrx.cField050 == groupRunUID)
                        {
                            CallSheetResult cv = calibration.CallSheetResults.Where(x => x.nCallSheetResultUID == csrx.nCallSheetResultUID).FirstOrDefault();

                            if (cv != null)
                            {
                                if (_csr_prompt_cStatus_update)
                                {
                                    cv.cStatus = _csr_prompt_cStatus;
                                }

                                if (_csr_prompt_mNotes_update)
                                {
                                    cv.mNotes = _csr_prompt_mNotes;
                                }

                                if (_csr_prompt_cCallSheetResultType_update)
                                {
                                    cv.cCallSheetResultType = _csr_prompt_cCallSheetResultType;
                                }

                                dataContext.UpdateObject(cv);
                            }
                        }
                    }
                }

                // Save the modified call sheet results
                StorageLogger.Log("Saving calibration callsheet results...");
                // The call sheet result changes are stored before the points are posted, so they
                // are already saved if posting the points fails.
                SaveChanges("calibration callsheet results");

                // Save the gathered point data
                SavePointData(resultPoints);

                // Locate the procedure level call sheet results
                List<CallSheetResult> prodCallSheetResults = GetCallSheetResults(calibration.CallSheet.nCallSheetUID).Where(x => x.nProcedureUID != null).ToList();

                // Filter out internal M&TE call sheet results (reference: MET-4899, MET-4905)
                var procGuids = prodCallSheetResults.Select(x => x.nProcedureUID).Distinct();
                // Only procedure uids for which IsCalProc is true are kept. For example, rows for
                // P1 (a calibration procedure) and P2 (not one) leave only P1's rows, but rows for
                // P2 alone stay as they are, because an empty list does no filtering.
                List<Guid?> calProcList = procGuids == null ? null : procGuids.Where(x => IsCalProc(x.Value)).ToList();
                if (calProcList.Count > 0)
                {
                    // Filter out the call sheets not associated with these procs
                    for (int i = prodCallSheetResults.Count - 1; i >= 0; i--)
                    {
                        // The loop runs backwards so that RemoveAt does not shift indexes it has
                        // not visited yet.
                        if (!calProcList.Contains(prodCallSheetResults[i].nProcedureUID.Value))
                        {
                            prodCallSheetResults.RemoveAt(i);
                        }
                    }
                }

                // Determine the status and update the record
                if (prodCallSheetResults.Count > 0)
                {
                    // Use the remaining proc-level CSR records to determine overall pass/fail
                    calibration.CallSheet.cWorkOrderResults = DeterminePassFail(prodCallSheetResults.AsEnumerable());
                    // The work order result changes only when some procedure-level row remains;
                    // otherwise cWorkOrderResults keeps its value.
                    dataContext.UpdateObject(calibration.CallSheet);

                    StorageLogger.Log("Saving calibration callsheet...");
                    SaveChanges("calibration callsheet");
                }
            }
            catch (Exception e)
            {
                LogException(e, "SaveResultData");
                throw;
            }
        }

        /// <summary>
        /// Posts the points as JSON to InsertBulkPointData in batches of _chunkSize. A "False"
        /// reply throws and stops the later batches, while batches already posted stay posted. The
        /// total time is logged in finally, even on failure.
        /// </summary>
        private void SavePointData(List<ResultToPoint> resultPoints)
        {
            StorageLogger.Log("SavePointData", LogVerbosity.Verbose);

            Stopwatch swf = new Stopwatch();
            swf.Start();

            try
            {
                Stopwatch sw = new Stopwatch();
                String resultsString = null;
                List<ResultToPoint> batch = new List<ResultToPoint>();

                // Serialize/send in batches
                for (int i = 0; i < resultPoints.Count; ++i)
                {
                    batch.Add(resultPoints[i]);
                    // A batch is sent when it is full or when the last item has been added. For
                    // example, with a chunk size of 100, 250 points go out as 100, 100 and 50, and
                    // an empty list sends nothing.
                    if (batch.Count == _chunkSize || (batch.Count < _chunkSize && i == resultPoints.Count - 1))
                    {
                        sw.Start();
                        resultsString = batch.ToTestDataDto().Serialize();
                        StorageLogger.Log($"Serialized {batch.Count} results: {sw.ElapsedMilliseconds}ms");

                        sw.Restart();
                        // The path is appended to the whole base string, so the base address must
                        // end with a slash for the URL to be well formed.
                        string uri = string.Format("{0}Remote/InsertBulkPointData", _vellavanUri);
                        // Only a "False" reply, in any letter case, counts as a failure; any other
                        // text is taken as success.
                        if (PostData(uri, resultsString, "application/json").Equals("False", StringComparison.InvariantCultureIgnoreCase))
                        {
                            throw new Exception("Failed writing one or more results records.");
                        }

                        StorageLogger.Log($"Posted {batch.Count} results: {sw.ElapsedMilliseconds}ms");

                        // Clearing the list lets the same object collect the next batch.
                        batch.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e, "SavePointData");
                throw;
            }
            finally
            {
                StorageLogger.Log($"SavePointData: {swf.ElapsedMilliseconds}ms");
            }
        }
    }
}
