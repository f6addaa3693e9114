/*
 * Saves a calibration's results: the per-result fixes, the call sheet section statuses and times,
 * the test point data and the overall work order result. SaveResultData first normalises each
 * result's start and stop times. It then builds one ConResultToPoint per result, tied to a call
 * sheet result section and carrying its raw readings. Next it sets section statuses and start
 * times and saves them through dataContext, posts the points to the web service in chunks through
 * SavePointData, and recomputes the work order result from the sections whose procedure IsCalProc
 * accepts. The DeterminePassFail overloads share one severity order, and IsCalProc caches its
 * lookups in calprocs across calls.
 */
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;
using Metcal.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using Metcal.i18n;

namespace MetConnect.Storage
{
    /// <summary>
    /// Database + web service storage (conMETCAL)
    /// </summary>
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// status is the overall run status; DeterminePassFail(ushort) maps it onto the default
        /// "MET/CAL Results" section. Any failure is logged and rethrown, so the caller sees the
        /// original exception, and changes already sent by SaveChanges stay saved.
        /// </summary>
        private void SaveResultData(ConCalibration calibration, ushort status, ObjectDumper objectDumper)
        {
            StorageLogger.Log("SaveResultData", LogVerbosity.Debug);
            try
            {
                List<ConResultToPoint> resultPoints = new List<ConResultToPoint>();
                // The list is registered with the dumper while still empty; points added later go
                // into this same list object.
                objectDumper.AddObject(resultPoints);
                ConResultToPoint resultPoint = null;

                // first, transform all results to points
                if (calibration.Results != null)
                {
                    StorageLogger.Log("SaveResultData - Updating TestStartTime/TestEndTime values...", LogVerbosity.Debug);

                    // ---------- begin specific/idiosyncratic testing scenario - can happen when interacting with old ITS ---------------
                    DateTime resetValue = new DateTime(1970, 1, 1);
                    // A start time whose date is the reset date borrows the start time of the next
                    // later result that has a real date. If there is none, it gets the current UTC
                    // time. Example: if A and B carry the reset date and C a real one, A copies
                    // C's time, and then B, scanned on its own turn, also copies C's.
                    for (int i = 0; i < calibration.Results.Count; i++)
                    {
                        DateTime candidate = calibration.Results[i].TestStartTime;

                        if (candidate.Date.Equals(resetValue))
                        {
                            // The pre-increment makes the scan start at i + 1, so a result never
                            // copies its own reset value.
                            for (int j = i; ++j < calibration.Results.Count;)
                            {
                                candidate = calibration.Results[j].TestStartTime;
                                if (!candidate.Date.Equals(resetValue))
                                {
                                    calibration.Results[i].TestStartTime = calibration.Results[j].TestStartTime;
                                    break;
                                }
                            }

                            // Re-read after the scan: if no later result had a real date, the
                            // value is still the reset date.
                            candidate = calibration.Results[i].TestStartTime;
                            if (candidate.Date.Equals(resetValue))
                            {
                                // still
                                calibration.Results[i].TestStartTime = DateTime.UtcNow;
                            }
                        }

                        // forcing as zero duration...should do in CalStudio, but
                        // just to be safe, doing it here as well...
                        calibration.Results[i].TestStopTime = calibration.Results[i].TestStartTime;
                    }
                    // ---------- end specific/idiosyncratic testing scenario - can happen when interacting with old ITS ---------------

                    foreach (Metcal.Storage.Result result in calibration.Results)
                    {
                        resultPoint = new ConResultToPoint();
                        // The point is built from the call sheet and this result; the section
                        // lookup below reads its ProcedureTag.
                        resultPoint.TransformResult(calibration.CallSheet, result, this);

                        #region Lookup the CallSheetResult and Update the Point

                        // An empty tag goes to the default "MET/CAL Results" section. Only entries
                        // not yet run, not deleted and not inactive qualify, and the one with the
                        // highest ordinal wins. With no match the whole save is aborted.
                        if (string.IsNullOrEmpty(resultPoint.ProcedureTag))
                        {
                            CallSheetResult callSheetResult = calibration.CallSheetResults.Where(csr => csr.cDescription == "MET/CAL Results" && csr.lRun == (int)CallSheetResultLRun.LRun_Not_Run && csr.lDeleted == (int)ItemStatus.IStatus_Not_Deleted && csr.lActive != (int)ItemStatus.IStatus_Not_Active).OrderByDescending(csr => csr.nCallSheetResultOrdinal).FirstOrDefault();
                            if (callSheetResult == null)
                                throw new ApplicationException("Default call sheet result (MET/CAL Results - non-sectioned procedure) not found!");
                            resultPoint.Point.nCallSheetResultUID = callSheetResult.nCallSheetResultUID;
                        }
                        else 
                        {
                            // A tagged result looks for the section whose description equals the
                            // tag, using the same filters and the same highest-ordinal rule. If
                            // none matches it falls back to the default section, and throws only
                            // when that is missing too.
                            CallSheetResult callSheetResult = calibration.CallSheetResults
                                .Where(csr => csr.cDescription == resultPoint.ProcedureTag && csr.lRun == (int)CallSheetResultLRun.LRun_Not_Run && csr.lDeleted == (int)ItemStatus.IStatus_Not_Deleted && csr.lActive != (int)ItemStatus.IStatus_Not_Active)
                                .OrderByDescending(csr => csr.nCallSheetResultOrdinal).FirstOrDefault();

                            if (callSheetResult != null)
                            {
                                // we found exactly what we were looking for...
                                resultPoint.Point.nCallSheetResultUID = callSheetResult.nCallSheetResultUID;
                            }
                            else
                            {
                                // didn't find the section we should have...but the proc is sectioned...use default result...
                                callSheetResult = calibration.CallSheetResults
                                    .Where(csr => csr.cDescription == "MET/CAL Results" && csr.lRun == (int)CallSheetResultLRun.LRun_Not_Run && csr.lDeleted == (int)ItemStatus.IStatus_Not_Deleted && csr.lActive != (int)ItemStatus.IStatus_Not_Active)
                                    .OrderByDescending(csr => csr.nCallSheetResultOrdinal).FirstOrDefault();
                                if (callSheetResult == null)
                                    throw new ApplicationException("Default call sheet result (MET/CAL Results - sectioned procedure) not found!");
                                resultPoint.Point.nCallSheetResultUID = callSheetResult.nCallSheetResultUID;
                            }
                        }

                        #endregion

                        #region Check for time-series result points (RowNum has been set)

                        // A RowNum above zero marks a time-series result whose individual readings
                        // are held in calibration.ResultsRaw under the same RowNum.
                        if (result.RowNum != null && result.RowNum > 0)
                        {
                            #region Time Series - Handle Raw Results

                            List<ResultsRaw> rawResults = calibration.ResultsRaw.Where(rawResult => rawResult.RowNum == result.RowNum.Value)
                                .ToList();

                            // Reading ordinals start at 1 for each result point and rise in the
                            // order the raw readings appear in ResultsRaw.
                            int readingOrdinal = 1;

                            foreach (ResultsRaw rawResult in rawResults)
                            {
                                ResultsRawToPoint resultRawPoint = new ResultsRawToPoint();
                                resultRawPoint.TransformResult(calibration.CallSheet, rawResult, result, readingOrdinal, this);
                                // Links the reading to its parent point through the point's UID.
                                resultRawPoint.PointReading.nPointUID = resultPoint.Point.nPointUID;

                                resultPoint.PointReadings.Add(resultRawPoint.PointReading);

                                // An image URL record is created only for readings with a
                                // non-blank URL. It is keyed by the reading's UID, so the reading
                                // UID must already be set by TransformResult.
                                if (!string.IsNullOrWhiteSpace(rawResult.ImageUrl))
                                {
                                    resultRawPoint.PointReadingImageUrl.nPointReadingUID =
                                        resultRawPoint.PointReading.nPointReadingUID;
                                    resultRawPoint.PointReadingImageUrl.cImageUrl = rawResult.ImageUrl;
                                    resultPoint.PointReadingImageUrls.Add(resultRawPoint.PointReadingImageUrl);
                                }

                                readingOrdinal++;
                            }

                            #endregion

                        }

                        #endregion

                        resultPoints.Add(resultPoint);
                    }
                }

                // Running timestamp for sections that end up without a start time of their own.
                // Each such section gets the previous value plus 5 ms. If the default section
                // comes later in the list than such a section, that section steps from
                // DateTime.MinValue.
                DateTime nextDateTime = DateTime.MinValue;

                // Iterates a snapshot of the section list. Only sections still marked not run are
                // touched, and each one is marked as run at the end.
                foreach (var csr in calibration.CallSheetResults.ToList())
                {
                    if (csr.lRun == (int)CallSheetResultLRun.LRun_Not_Run) 
                    {
                        dataContext.UpdateObject(csr);

                        // The default section takes its status from the overall run status. Its
                        // start time becomes the base for later sections: its own start, else the
                        // calibration start, else the local current time.
                        if (csr.cDescription == "MET/CAL Results")
                        {
                            csr.cStatus = DeterminePassFail(status);
                            nextDateTime = csr.tStartTime ?? calibration.StartDateTime ?? DateTime.Now;
                        }
                        else
                        {
                            // Points assigned to this section above that are not deleted and not
                            // inactive.
                            var activePoints = resultPoints.Select(x => x.Point)
                                .Where(x => x.nCallSheetResultUID == csr.nCallSheetResultUID && x.lDeleted == (int)ItemStatus.IStatus_Not_Deleted && x.lActive != (int)ItemStatus.IStatus_Not_Active)
                                .ToList();

                            if (activePoints.Count > 0)
                            {
                                List<Point> workingActivePoints = activePoints.ToList();
                                // Status uses a copy with retaken points removed, but the times
                                // below use all active points.
                                RemoveRetakenPoints(ref workingActivePoints, resultPoints.Select(x => x.PointExString).ToList());
                                csr.cStatus = DeterminePassFail(workingActivePoints);

                                // Sets the section's start and end from its dated points. It may
                                // leave the start null when no point has a usable time.
                                SetStartEndVague(activePoints, csr);
                                // A section with a real start time moves the running timestamp to
                                // it. Example: if the default section starts at 10:00:00.000, an
                                // undated section gets 10:00:00.005, and the next undated one gets
                                // 10:00:00.010.
                                if (csr.tStartTime != null) {
                                    nextDateTime = csr.tStartTime.Value;
                                } else {
                                    csr.tStartTime = nextDateTime = nextDateTime.AddMilliseconds(5);
                                }
                            } else {
                                // A section with no active points is counted as a pass and still
                                // gets a stepped start time.
                                csr.cStatus = PASS;
                                csr.tStartTime = nextDateTime = nextDateTime.AddMilliseconds(5);
                            }
                        }
                        // Marking it as run keeps it out of the not-run filters used when matching
                        // results to sections.
                        csr.lRun = (int)CallSheetResultLRun.LRun_Run;
                    }
                }

                StorageLogger.Log("Saving calibration callsheet results...", LogVerbosity.Profiling);
                // The section rows are saved before the points are posted, so the sections the
                // points refer to through nCallSheetResultUID are already stored.
                SaveChanges("calibration callsheet results");

                SavePointData(resultPoints);


                // The sections are queried again from the data context, covering every active,
                // non-deleted section with a procedure on this call sheet, not only those handled
                // above.
                var activeResults = dataContext.CallSheetResults.Where(x =>
                    x.nCallSheetUID == calibration.CallSheet.nCallSheetUID && x.lDeleted == 0 &&
                    x.lActive != 0 && x.nProcedureUID != null)
                    .Select(csrs => csrs);

                var callSheetResultList = activeResults.ToList();

                // Runs backwards so that RemoveAt does not shift entries not yet checked.
                // nProcedureUID.Value is safe because the query excluded null procedures.
                for (var i = callSheetResultList.Count - 1; i >= 0; i--)
                {
                    Guid? procedureId = callSheetResultList[i].nProcedureUID;

                    if (!IsCalProc(procedureId.Value)) { callSheetResultList.RemoveAt(i); }
                }

                // If no section belongs to a calibration procedure, the call sheet's work order
                // result and update time are left unchanged.
                if (callSheetResultList.Count > 0)
                {
                    var results = callSheetResultList
                        .Select(r => r);

                    calibration.CallSheet.cWorkOrderResults = DeterminePassFail(results);
                    calibration.CallSheet.tUpdateTime = DateTime.UtcNow;

                    dataContext.UpdateObject(calibration.CallSheet);

                    StorageLogger.Log("Saving calibration callsheet...", LogVerbosity.Profiling);
                    SaveChanges("calibration callsheet");
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "SaveResultData");
                throw;
            }
        }

        /// <summary>
        /// Among the PointExString records, a record is a retake when another record has the same
        /// cField009 + cField010 text and a later tAddTime. Points whose UID appears among the
        /// retakes are removed from the list in place.
        /// </summary>
        private static void RemoveRetakenPoints(ref List<Point> points, List<PointExString> pointExStringList)
        {
            StorageLogger.Log("RemoveRetakenPoints", LogVerbosity.Debug);

            try
            {
                // Newest first, so the first record seen for each key is the one kept and every
                // older one is flagged. Example: three records with the same key keep the newest
                // and flag the other two.
                var orderedPointExStrings =
                    pointExStringList.OrderByDescending(x => x.tAddTime);

                List<string> fieldList = new List<string>();
                List<Guid> removedPointsList = new List<Guid>();

                foreach (var pointExString in orderedPointExStrings)
                {
                    string fieldConcatenation = pointExString.cField009 + pointExString.cField010;

                    if (!fieldList.Contains(fieldConcatenation)) { fieldList.Add(fieldConcatenation); }
                    else { removedPointsList.Add(pointExString.nPointUID); }
                }

                if (removedPointsList.Count > 0)
                {
                    // Backwards removal keeps the indexes of points not yet checked valid.
                    for (int i = points.Count - 1; i >= 0; i--)
                    {
                        if (removedPointsList.Contains(points[i].nPointUID))
                        {
                            points.RemoveAt(i);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                StorageLogger.Log("RemoveRetakenPoints exception", LogVerbosity.Error);
                StorageLogger.Log(e, true);
                throw;
            }
        }

        /// <summary>
        /// Posts the points in chunks of _chunkSize. Each chunk is converted to a test data DTO,
        /// serialised and posted before the next one is built. Example: with a chunk size of 100
        /// and 250 points, it posts 100, then 100, then 50. An empty list posts nothing.
        /// </summary>
        private void SavePointData(List<ConResultToPoint> resultPoints)
        {
            StorageLogger.Log("SavePointData", LogVerbosity.Debug);
            Stopwatch stopWatchSavePointData = new Stopwatch();
            stopWatchSavePointData.Start();
            try
            {

                Stopwatch stopwatch = new Stopwatch();
                string json = null;

                // The process is converting huge amounts of data into DTO
                // and serializing it.
                // Needs to be done in chunks to avoid timeout on target devices 
                // and moderately slow LAN connections.
                List<ConResultToPoint> conTestDataDTOCollection = new List<ConResultToPoint>();
                for (var i = 0; i < resultPoints.Count; i++)
                {
                    conTestDataDTOCollection.Add(resultPoints[i]);
                    // The second clause sends the final partial chunk on the last item. A last
                    // chunk of exactly _chunkSize is already caught by the first clause.
                    if (conTestDataDTOCollection.Count == _chunkSize || (conTestDataDTOCollection.Count < _chunkSize && i == resultPoints.Count -1))
                    {
                        stopwatch.Start();
                        json = conTestDataDTOCollection.ToTestDataDto().Serialize();
                        int chunkCount = conTestDataDTOCollection.Count;
                        // The buffer is cleared right after serialising, so the next chunk starts
                        // empty even though the post is still to come.
                        conTestDataDTOCollection.Clear();
                        StorageLogger.Log($"Serialized {chunkCount} results: {stopwatch.ElapsedMilliseconds}ms", LogVerbosity.Profiling);
                        stopwatch.Restart();
                        // send to webservice...
                        string url = $"{_metconnectUri}api/TestData/PostTestData";

                        // A failed post ends the loop. Chunks already posted are not undone.
                        PostData(url, json);
                        stopwatch.Stop();
                        StorageLogger.Log($"Posted {chunkCount} results: {stopwatch.ElapsedMilliseconds}ms", LogVerbosity.Profiling);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "SavePointData");
                throw;
            }
            finally
            {
                stopWatchSavePointData.Stop();
                StorageLogger.Log($"SavePointData: {stopWatchSavePointData.ElapsedMilliseconds}ms", LogVerbosity.Profiling);
            }
        }

        /// <summary>
        /// Answers whether a procedure is a live calibration or calibration-and-repair procedure.
        /// Answers from the database, true or false, are cached in calprocs. A lookup that throws
        /// returns false without caching, so the next call queries again.
        /// </summary>
        private bool IsCalProc(Guid nProcedureUID)
        {
            StorageLogger.Log("IsCalProc", LogVerbosity.Profiling);

            if (calprocs.ContainsKey(nProcedureUID))
            {
                return calprocs[nProcedureUID];
            }

            try
            {
                // Exists when the procedure is not deleted, not inactive and has type CALIBRATION
                // or CAL_REPAIR.
                bool iscalproc =  // just verifying exists...
                    dataContext.Procedures.Where(p => p.nProcedureUID == nProcedureUID && p.lDeleted == (int)ItemStatus.IStatus_Not_Deleted && p.lActive != (int)ItemStatus.IStatus_Not_Active && (p.cProcedureType == CALIBRATION || p.cProcedureType == CAL_REPAIR))
                        .FirstOrDefault() != null;

                if (!calprocs.ContainsKey(nProcedureUID))
                { 
                    calprocs.Add(nProcedureUID, iscalproc);
                }
                return iscalproc;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Work order result for a set of sections. Sections of type "As Left" or "Found\Left" are
        /// used when any exist, otherwise all sections are used. The worst status wins in the order
        /// FAIL, FAIL_INDETERMINATE, INDETERMINATE, PASS_INDETERMINATE, then PASS. Example:
        /// statuses PASS, INDETERMINATE and FAIL_INDETERMINATE give FAIL_INDETERMINATE.
        /// </summary>
        private static string DeterminePassFail(IEnumerable<CallSheetResult> activeCallSheetResults)
        {
            StorageLogger.Log("DeterminePassFail", LogVerbosity.Profiling);

            try
            {
                var callSheetResults = activeCallSheetResults.Where(x =>
                    x.cCallSheetResultType == "As Left" ||
                    x.cCallSheetResultType == "Found\\Left");

                // The fallback applies only when no section has one of the two types; an empty
                // input ends as PASS.
                if (!callSheetResults.Any())
                {
                    callSheetResults = activeCallSheetResults;
                }

                if (callSheetResults.Any(x => x.cStatus == FAIL))
                {
                    return FAIL;
                }

                if (callSheetResults.Any(x => x.cStatus == FAIL_INDETERMINATE))
                {
                    return FAIL_INDETERMINATE;
                }

                if (callSheetResults.Any(x => x.cStatus == INDETERMINATE))
                {
                    return INDETERMINATE;
                }

                return callSheetResults.Any(x => x.cStatus == PASS_INDETERMINATE) ? PASS_INDETERMINATE : PASS;
            }
            catch (Exception e)
            {
                StorageLogger.Log("DeterminePassFail exception", LogVerbosity.Error);
                StorageLogger.Log(e, true);
                throw;
            }

        }

        /// <summary>
        /// Applies the same severity order to the points' cPointPassFailStatus. A status matching
        /// none of the four named values counts as PASS, and so does an empty set.
        /// </summary>
        private string DeterminePassFail(IEnumerable<RaldeNor.Point> activePoints)
        {
            StorageLogger.Log("DeterminePassFail", LogVerbosity.Profiling);

            try
            {
                if (activePoints.Any(x => x.cPointPassFailStatus == FAIL))
                {
                    return FAIL;
                }

                if (activePoints.Any(x => x.cPointPassFailStatus == FAIL_INDETERMINATE))
                {
                    return FAIL_INDETERMINATE;
                }

                if (activePoints.Any(x => x.cPointPassFailStatus == INDETERMINATE))
                {
                    return INDETERMINATE;
                }

                return activePoints.Any(x => x.cPointPassFailStatus == PASS_INDETERMINATE) ? PASS_INDETERMINATE : PASS;
            }
            catch (Exception ex)
            {
                LogException(ex, "DeterminePassFail");
                throw;
            }
        }

        /// <summary>
        /// Maps a CommandStatus value onto a status string; any value not listed, unknown ones
        /// included, becomes FAIL.
        /// </summary>
        private string DeterminePassFail(ushort status)
        {
            StorageLogger.Log("DeterminePassFail (status)", LogVerbosity.Debug);
            StorageLogger.Log($"  Status: {status}", LogVerbosity.Profiling);

            switch (status)
            {
                case (ushort)CommandStatus.Pass:
                    return PASS;
                case (ushort)CommandStatus.PassIndeterminate:
                    return PASS_INDETERMINATE;
                case (ushort)CommandStatus.Indeterminate:
                    return INDETERMINATE;
                case (ushort)CommandStatus.FailIndeterminate:
                    return FAIL_INDETERMINATE;
                default:
                    return FAIL;
            }
        }

        /// <summary>
        /// Sets the section's start and end to the earliest and latest point times. Null times and
        /// years up to 1970 are ignored, and when none remain both are set to null, overwriting any
        /// earlier values.
        /// </summary>
        private void SetStartEndVague(IEnumerable<RaldeNor.Point> activePoints, CallSheetResult csr)
        {
            StorageLogger.Log("SetStartEndVague", LogVerbosity.Debug);

            try
            {
                IEnumerable<DateTime> actPoints = activePoints.Where(p => p.tPointDateTime != null && p.tPointDateTime.Value.Year > 1970).Select(p => p.tPointDateTime.Value);

                csr.tStartTime = actPoints.Any() ? actPoints.Min() : (DateTime?)null;
                StorageLogger.Log($"SetStartEndVague tStartTime: {csr.tStartTime?.ToString() ?? "<null>"}", LogVerbosity.Profiling);

                csr.tEndTime = actPoints.Any() ? actPoints.Max() : (DateTime?)null;
                StorageLogger.Log($"SetStartEndVague tEndTime: {csr.tEndTime?.ToString() ?? "<null>"}", LogVerbosity.Profiling);
            }
            catch (Exception ex)
            {
                LogException(ex, "SetStartEndVague");
                throw;
            }
        }

        /// <summary>
        /// Sends all pending data context changes with default options. On a request failure it
        /// logs and then throws the inner exception if there is one, otherwise the original
        /// exception.
        /// </summary>
        private void SaveChanges(string context)
        {
            StorageLogger.Log("SaveChanges - " + context, LogVerbosity.Debug);
            try
            {
                dataContext.SaveChanges(SaveChangesOptions.None);
            }
            catch (DataServiceRequestException ex)
            {
                LogException(ex, "SaveChanges (context: " + context + ") data service request");

                if (ex.InnerException != null) throw ex.InnerException;
                throw;
            }
        }

        /// <summary>
        /// Returns the unit UID for a prefix and base unit pair. Both are converted with
        /// EncodingHelper.ToUtf8Enc before the cache is asked. The blank-unit GUID becomes null,
        /// meaning no unit. A GUID that IsNewRecord treats as new triggers an upsert, and the
        /// stored unit's UID is returned.
        /// </summary>
        internal Guid? GetOrCreateUnitUID(string prefix, string baseUnit)
        {
            StorageLogger.Log("GetOrCreateUnitUID - Prefix: '" + (prefix ?? "null") + "' Base Unit: '" + (baseUnit ?? "null") + "'", LogVerbosity.Profiling);

            try
            {
                var prefix2 = EncodingHelper.ToUtf8Enc(prefix);
                var baseUnit2 = EncodingHelper.ToUtf8Enc(baseUnit);
                StorageLogger.Log("ToUTF8 - Prefix: '" + (prefix2 ?? "null") + "' Base Unit: '" + (baseUnit2 ?? "null") + "'", LogVerbosity.Profiling);


                // Inquire whether this UID is already known or may have been cached
                Guid callSheetUnitUID = GetCachedUnitUID(prefix2, baseUnit2);

                // Checked before the new-record test, so the blank unit is never upserted.
                if (callSheetUnitUID == GuidHelper.KnownGuids.GuidUnitsBlank) // "Not Applicable"
                {
                    StorageLogger.Log("Found 'blank' Unit UID - returning null...", LogVerbosity.Profiling);
                    return null;
                }

                // If the cache did not return a recognized GUID then check the database
                if (GuidHelper.GuidHandler.IsNewRecord(callSheetUnitUID))
                {
                    StorageLogger.Log("Unit UID was not found - creating or updating unit...", LogVerbosity.Profiling);
                    callSheetUnitUID = UpsertUnit(prefix2, baseUnit2).nUnitUID;
                }

                StorageLogger.Log($"Unit UID: {callSheetUnitUID}", LogVerbosity.Profiling);
                return callSheetUnitUID;
            }
            catch (Exception ex)
            {
                // The original, unconverted prefix and base unit go into the log text before the
                // exception is rethrown.
                LogException(ex, "GetOrCreateUnitUID (Prefix: " + prefix + "\tBase Unit: " + baseUnit + ")");
                throw;
            }
        }
    }
}
