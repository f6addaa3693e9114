/*
 * Reads calibration history and per-point measurement results for this storage class through
 * dataContext, a WCF Data Services client context, and treats a row as live only when lDeleted is
 * 0 and lActive is non-zero. Instrument-level calls take a barcode, page through its completed or
 * closed call sheets, and keep only those whose type matches an active calibration service type.
 * Work-order calls parse the call sheet UID, pick its newest live CallSheetResult, and then count
 * its points or find one by ordinal. GetPointTable routes a field name to the table that holds it,
 * and the matching reader returns the value as text, formatted through Format records and split
 * into prefix and base unit through Unit records. Missing values come back as empty strings or
 * "0", not nulls.
 */
using Metcal.Storage;
using Vellavan.Client;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;
using Selmetra.Calibration.Metcal.Helpers;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        #region IMetcalStorage Implementation

        /// <summary>
        /// Gets the number of calibrations available for an instrument.
        /// </summary>
        /// <param name="cBarcode">barcode</param>
        /// <returns>number of calibrations</returns>
        public int GetCalibrationCount(string cBarcode)
        {
            // The count is the size of the filtered list built by GetCalibrations, so each call
            // downloads every matching call sheet instead of asking the server for a number.
            StorageLogger.Log("GetCalibrationCount", LogVerbosity.Info);
            StorageLogger.Log("  Barcode: " + cBarcode);

            try
            {
                // Example: if the barcode has four completed call sheets and three carry a type
                // matching an active calibration service name, retVal is 3. A barcode with no
                // matches gives 0, not an exception.
                int retVal = GetCalibrations(cBarcode).Count;

                StorageLogger.Log(string.Format("GetCalibrationCount: {0} work orders",
                    retVal));

                return retVal;
            }
            catch (Exception ex)
            {
                // Service failures are logged under this method's name and rethrown with a bare
                // throw, so the caller receives the original exception and stack trace.
                LogException(ex, "GetCalibrationCount");
                throw;
            }
        }

        /// <summary>
        /// Returns each live, completed or closed call sheet for the barcode whose cCallSheetType
        /// equals the cServiceName of a live service type with cServiceType equal to CALIBRATION.
        /// Service types and call sheets are fetched as two separate queries and joined in memory,
        /// because the call sheet side is read page by page.
        /// </summary>
        private List<CallSheet> GetCalibrations(string cBarcode)
        {
            // Logged at Info like the public entry points, so when GetCalibrationCount calls in,
            // the barcode appears twice in the log.
            StorageLogger.Log("GetCalibrations", LogVerbosity.Info);
            StorageLogger.Log("  Barcode: " + cBarcode);

            try
            {
                // ToList runs the service type query at once, so the in-memory join below works on
                // a fixed list and does not query the service again.
                List<ServiceType> serviceTypes = (from x in dataContext.ServiceTypes
                                                  where
                                                  x.cServiceType == CALIBRATION &&
                                                  x.lDeleted == 0 && x.lActive != 0
                                                  select x).ToList();

                StorageLogger.Log(string.Format("ServiceTypes found: {0}",
                    serviceTypes.Count));

                // Only the query is built here, and nothing is sent until Count or Execute runs.
                // The status test is an exact string comparison, so any other status or spelling
                // is left out.
                var callsheetsQuery = from cs in dataContext.CallSheets
                                      where
                                      cs.Asset.cBarcode == cBarcode &&
                                      (cs.cCallSheetStatus == "Complete" ||
                                      cs.cCallSheetStatus == "Closed") &&
                                      cs.lDeleted == 0 && cs.lActive != 0
                                      select cs;

                // Count() evaluates the same filter separately just for this log line, apart from
                // the paged read that follows.
                StorageLogger.Log(string.Format("Complete/Closed CallSheets found: {0}",
                    callsheetsQuery.Count()));

                // count only numbers batches for the log; callSheets gathers the rows of every
                // page.
                int count = 0;
                List<CallSheet> callSheets = new List<CallSheet>();

                // M-259: Added reading CallSheets in batches
                QueryOperationResponse<CallSheet> resp = (QueryOperationResponse<CallSheet>)
                    ((DataServiceQuery<CallSheet>)callsheetsQuery).Execute();

                // Each pass appends the current page and then asks for its continuation. The
                // server supplies a continuation while more rows remain and none after the last
                // page, which ends the loop. Example: with a server page size of 100 and 250
                // matching call sheets, batches 1, 2 and 3 are logged and 250 rows are collected.
                while (resp != null)
                {
                    StorageLogger.Log(string.Format("Parsing CallSheets - Batch {0}...",
                        ++count));
                    // AddRange copies the current page into callSheets before the continuation is
                    // read from the same response.
                    callSheets.AddRange(resp);

                    StorageLogger.Log("Getting next batch of CallSheets...");

                    // The continuation must be taken from resp before resp is replaced by the next
                    // page's response.
                    DataServiceQueryContinuation<CallSheet> next = resp.GetContinuation();

                    if (next == null)
                    {
                        StorageLogger.Log("No more CallSheets...");
                        break;
                    }

                    // Get the next set of CallSheets
                    resp = dataContext.Execute<CallSheet>(next);
                }

                StorageLogger.Log(string.Format("CallSheets retrieved: {0}",
                    callSheets.Count));

                // This is an inner join in memory. A call sheet is emitted once for each service
                // type of the same name, and call sheets matching none are dropped. Example:
                // sheets of types A, A and B against service names {A} give two entries. If two
                // live calibration service types were both named A, each A sheet would appear
                // twice.
                List<CallSheet> calibrations =
                    callSheets.Join(
                        serviceTypes,
                        // Linq join portion
                        cs => cs.cCallSheetType,
                        st => st.cServiceName,
                        // Linq select portion, fatest method but sacrificing readability
                        (cs, st) => cs
                    ).ToList(); // this ToList() forces the query to execute in place

                StorageLogger.Log(string.Format("Calibrations found: {0}",
                    calibrations.Count));

                return calibrations;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetCalibrations");
                throw;
            }
        }

        /// <summary>
        /// Gets the number of results returned for a calibration.
        /// </summary>
        /// <param name="cCallSheetUID">call sheet UID</param>
        /// <returns>number of rows returned in a result</returns>
        public int GetResultRowCountForCal(string cCallSheetUID)
        {
            // Counts points under the newest live result of the work order only; points that
            // belong to earlier results are not counted.
            StorageLogger.Log("GetResultRowCountForCal", LogVerbosity.Info);
            StorageLogger.Log("  Work Order: " + cCallSheetUID);

            try
            {
                Guid callSheetUID;

                // An unparseable UID gives -1, which is distinct from 0. A result of 0 means the
                // UID parsed but the work order has no saved result.
                if (!Guid.TryParse(cCallSheetUID, out callSheetUID))
                {
                    return -1;
                }

                // This is either the newest result's UID or the new-record sentinel from
                // GetLatestWorkOrderResultUID, which the next check recognises.
                Guid nCallSheetResultUID = GetLatestWorkOrderResultUID(callSheetUID);

                //no Results
                if (GuidHelper.GuidHandler.IsNewRecord(nCallSheetResultUID)) //record is new = not saved      
                {
                    // Returns before querying Points, so a work order without results costs one
                    // query.
                    return 0;
                }

                // Count() is evaluated by the service over live points of that result only.
                // Example: 12 live points plus 2 deleted ones give 12.
                int retVal = (from p in dataContext.Points
                              where
                              p.nCallSheetResultUID == nCallSheetResultUID &&
                              p.lDeleted == 0 && p.lActive != 0
                              select p).Count();

                return retVal;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetResultRowCountForCal");
                throw;
            }
        }

        /// <summary>
        /// Gets result data for a given work order and measurement point.
        /// </summary>
        /// <param name="cCallSheetUID">work order</param>
        /// <param name="field">result data field</param>
        /// <param name="rowNum">ordinal of the measurement point</param>
        /// <returns>result data for specified row</returns>
        /// <remarks>
        /// Field names are defined in the Metcal Customer Showcase User Guide.
        /// See the Export Measurements Resource File Specification section for
        /// the list of available results data.</remarks>
        public string GetResultData(string cCallSheetUID, string field, int rowNum)
        {
            // Three lookups run in order: the latest result for the work order, then the live
            // point with the requested ordinal under it, then the field's value from the table
            // that holds it.
            StorageLogger.Log("GetResultData", LogVerbosity.Info);
            StorageLogger.Log("  Work Order: " + cCallSheetUID);
            StorageLogger.Log("  Field: " + field);
            StorageLogger.Log(string.Format("  Row: {0}", rowNum));

            try
            {
                Guid callSheetUID;

                // Unlike GetResultRowCountForCal, a bad UID gives an empty string here, not -1.
                if (!Guid.TryParse(cCallSheetUID, out callSheetUID))
                {
                    return string.Empty;
                }

                // No IsNewRecord check follows, so when the work order has no result the sentinel
                // UID goes into the point query below.
                Guid nCallSheetResultUID = GetLatestWorkOrderResultUID(callSheetUID);

                // rowNum is compared directly with nPointOrdinal, so it must use the same
                // numbering as the stored ordinals. First() throws InvalidOperationException when
                // no live point has that ordinal, and the catch below logs and rethrows it.
                Guid nPointUID = (from p in dataContext.Points
                                  where
                                  p.nCallSheetResultUID == nCallSheetResultUID &&
                                  p.nPointOrdinal == rowNum &&
                                  p.lDeleted == 0 && p.lActive != 0
                                  select p).First().nPointUID;

                // A field name that GetPointTable does not know maps to no table and gives an
                // empty string, not an error.
                return GetPointValueAsString(nPointUID, field);
            }
            catch (Exception ex)
            {
                LogException(ex, "GetResultData");
                throw;
            }
        }

        /// <summary>
        /// Returns the UID of the most recently added live CallSheetResult for the work order, or
        /// GuidHelper.KnownGuids.GuidNewRecord when there is none, so callers always get a value
        /// they can test with IsNewRecord.
        /// </summary>
        private Guid GetLatestWorkOrderResultUID(Guid nCallSheetUID)
        {
            StorageLogger.Log("GetLatestWorkOrderResultUID", LogVerbosity.Info);
            StorageLogger.Log(string.Format("  Work Order: {0}", nCallSheetUID));

            try
            {
                // Sorting by tAddTime descending puts the newest result first. The whole list is
                // materialised even though only its first element is used.
                List<CallSheetResult> callSheetResults = (from csr in dataContext.CallSheetResults
                                                          where
                                                          csr.nCallSheetUID == nCallSheetUID &&
                                                          csr.lDeleted == 0 && csr.lActive != 0
                                                          orderby csr.tAddTime descending
                                                          select csr).ToList();

                // M-702-33: Check for the caller NULL condition
                if (callSheetResults.Count > 0)
                    return callSheetResults.First().nCallSheetResultUID;

                // A work order with no saved result reaches this sentinel, which
                // GetResultRowCountForCal turns into a count of 0.
                return GuidHelper.KnownGuids.GuidNewRecord;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetLatestWorkOrderResultUID");
                throw;
            }
        }

        #endregion IMetcalStorage Implementation

        #region IPromptStorageImplementation

        #region Resource File Fields and Tables

        /// <summary>
        /// Gets the name of the table that contains the specified field.
        /// </summary>
        /// <param name="field">Supported Prompt/Metcal “result” field name</param>
        /// <returns>name of the table</returns>
        private static string GetPointTable(string field)
        {
            // Maps a result field name to the table that holds it. The match ignores case through
            // ToLower, and a null field throws at ToLower. A _p suffix selects the unit prefix and
            // _u the base unit of the value named before it, and both sit in the same table as
            // that value. Unlisted names return an empty string, which GetPointValueAsString
            // treats as no value.
            switch (field.ToLower())
            {
                case "accred":
                case "condition":
                case "corr":
                case "corr_p":
                case "corr_u":
                case "cpt":
                case "cpt_p":
                case "cpt_u":
                case "created":
                case "createdby":
                case "editlogtime":
                case "fix_flag":
                case "fsc":
                case "measurement":
                case "measurement_p":
                case "measurement_u":
                case "modifiedby":
                case "remark":
                case "result_type":
                case "row_num":
                case "sys_acc":
                case "sys_acc_p":
                case "sys_acc_u":
                case "sys_actual":
                case "sys_actual_p":
                case "sys_actual_u":
                case "test_desc":
                case "test_status":
                case "uut_range":
                case "uut_range_p":
                case "uut_range_u":
                    // These fields are read from the Point row itself by GetPointsValueAsString.
                    return "Points";

                case "noisy_flag":
                case "nthrow":
                case "num_meas":
                case "reliable_flag":
                case "sdev":
                case "sdev_p":
                case "sdev_u":
                    // These fields are read from the point's PointStatistic row by
                    // GetPointStatisticsValueAsString.
                    return "PointStatistics";

                case "error":
                case "error_p":
                case "error_u":
                case "rel_err":
                case "tol":
                case "tol_err":
                case "tol_neg":
                case "tol_neg_p":
                case "tol_neg_u":
                case "tol_p":
                case "tol_pos":
                case "tol_pos_p":
                case "tol_pos_u":
                case "tol_ref":
                case "tol_u":
                    // These fields are read from the point's PointTolerance row by
                    // GetPointTolerancesValueAsString.
                    return "PointTolerances";

                case "c1":
                case "c2":
                case "c3":
                case "c4":
                case "c5":
                case "c6":
                case "c7":
                case "c8":
                case "c9":
                case "c10":
                case "cov_fac":
                case "df1":
                case "df2":
                case "df3":
                case "df4":
                case "df5":
                case "df6":
                case "df7":
                case "df8":
                case "df9":
                case "df10":
                case "dom_uncert":
                case "dom_uncert_p":
                case "dom_uncert_u":
                case "dominant":
                case "exp_uncert":
                case "exp_uncert_p":
                case "exp_uncert_u":
                case "guardband_ll":
                case "guardband_ll_p":
                case "guardband_ll_u":
                case "guardband_meth":
                case "guardband_ul":
                case "guardband_ul_p":
                case "guardband_ul_u":
                case "lower_limit":
                case "lower_limit_p":
                case "lower_limit_u":
                case "mod1":
                case "mod1_p":
                case "mod1_u":
                case "s1":
                case "s1_p":
                case "s1_u":
                case "s2":
                case "s2_p":
                case "s2_u":
                case "st_t":
                case "st_t_flag":
                case "std_uncert":
                case "std_uncert_p":
                case "std_uncert_u":
                case "sys_cov_fac":
                case "u1":
                case "u1_p":
                case "u1_u":
                case "u2":
                case "u2_p":
                case "u2_u":
                case "u3":
                case "u3_p":
                case "u3_u":
                case "u4":
                case "u4_p":
                case "u4_u":
                case "u5":
                case "u5_p":
                case "u5_u":
                case "u6":
                case "u6_p":
                case "u6_u":
                case "u7":
                case "u7_p":
                case "u7_u":
                case "u8":
                case "u8_p":
                case "u8_u":
                case "u9":
                case "u9_p":
                case "u9_u":
                case "u10":
                case "u10_p":
                case "u10_u":
                case "uncert_method":
                case "upper_limit":
                case "upper_limit_p":
                case "upper_limit_u":
                    // The numbered names, such as c1 to c10, df1 to df10 and u1 to u10 with their
                    // suffixes, all map to this one table.
                    return "PointUncertainties";

                case "deg_free":
                case "dpf":
                case "dpf_polarity":
                case "mod_source":
                case "polarity":
                case "rtd_type":
                case "sense":
                case "tc_type":
                case "test_step2":
                case "test_step":
                case "tur":
                case "video":
                case "wave1":
                case "wave2":
                    // A name may appear in only one group, because C# rejects a duplicate case
                    // label at compile time.
                    return "PointExStrings";

                case "am_depth":
                case "am_depth_p":
                case "am_depth_u":
                case "ampl1":
                case "ampl1_p":
                case "ampl1_u":
                case "ampl2":
                case "ampl2_p":
                case "ampl2_u":
                case "corr_unc":
                case "corr_unc_p":
                case "corr_unc_u":
                case "dc_offset":
                case "dc_offset_p":
                case "dc_offset_u":
                case "dev":
                case "dev_p":
                case "dev_u":
                case "duty_cycle":
                case "duty_cycle_p":
                case "duty_cycle_u":
                case "expv":
                case "expv_p":
                case "expv_u":
                case "fall":
                case "fall_p":
                case "fall_u":
                case "fixq":
                case "fixq_p":
                case "fixq_u":
                case "fm_dev":
                case "fm_dev_p":
                case "fm_dev_u":
                case "freq1":
                case "freq1_p":
                case "freq1_u":
                case "freq2":
                case "freq2_p":
                case "freq2_u":
                case "i_imped":
                case "i_imped_p":
                case "i_imped_u":
                case "nominal":
                case "nominal_p":
                case "nominal_u":
                case "o_imped1":
                case "o_imped1_p":
                case "o_imped1_u":
                case "o_imped2":
                case "o_imped2_p":
                case "o_imped2_u":
                case "per1":
                case "per1_p":
                case "per1_u":
                case "per2":
                case "per2_p":
                case "per2_u":
                case "phase":
                case "phase_dev":
                case "phase_dev_p":
                case "phase_dev_u":
                case "phase_p":
                case "phase_u":
                case "power":
                case "power_p":
                case "power_u":
                case "pulse_width":
                case "pulse_width_p":
                case "pulse_width_u":
                case "rise":
                case "rise_p":
                case "rise_u":
                case "rtd_nom_res":
                case "rtd_nom_res_p":
                case "rtd_nom_res_u":
                case "trigger_skew":
                case "trigger_skew_p":
                case "trigger_skew_u":
                case "uut_ind":
                case "uut_ind_p":
                case "uut_ind_u":
                case "uut_res":
                case "uut_res_p":
                case "uut_res_u":
                case "varq":
                case "varq_p":
                case "varq_u":
                    return "PointExNumerics";

                case "corr_flag":
                case "meas_flag":
                case "ws_flag":
                    return "PointExLogicals";

                // Unknown names and misspellings land here. Example: "measurment" returns an empty
                // string instead of the Points table.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The table names in these cases must match the strings returned by GetPointTable exactly.
        /// A mismatch falls to the default and returns an empty string for every field of that
        /// table.
        /// </summary>
        private string GetPointValueAsString(Guid nPointUID, string field)
        {
            switch (GetPointTable(field))
            {
                case "Points":
                    return GetPointsValueAsString(nPointUID, field);
                case "PointStatistics":
                    return GetPointStatisticsValueAsString(nPointUID, field);
                case "PointTolerances":
                    return GetPointTolerancesValueAsString(nPointUID, field);
                case "PointUncertainties":
                    return GetPointUncertaintiesValueAsString(nPointUID, field);
                case "PointExStrings":
                    return GetPointExStringsValueAsString(nPointUID, field);
                case "PointExNumerics":
                    return GetPointExNumericsValueAsString(nPointUID, field);
                case "PointExLogicals":
                    return GetPointExLogicalsValueAsString(nPointUID, field);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the specified unit
        /// </summary>
        /// <param name="nUnitUID"></param>
        /// <returns></returns>
        private Unit GetUnit(Guid? nUnitUID)
        {
            // Returns null when the UID is null or no live Unit matches. First() throws when
            // nothing matches, and that exception, like any service failure, is logged and
            // swallowed here, so callers see null instead.
            Unit unit = null;

            if (nUnitUID != null)
            {
                try
                {
                    unit = (from u in dataContext.Units
                            where
                            u.nUnitUID == nUnitUID &&
                            u.lDeleted == 0 &&
                            u.lActive != 0
                            select u).First();
                }
                catch (Exception ex)
                {
                    // The UID is included in the log entry, so a unit reference that matches no
                    // live Unit can be traced.
                    LogException(ex, string.Format("GetUnit (ID: {0})", nUnitUID));
                }
            }

            return unit;
        }

        /// <summary>
        /// Gets the specified Format
        /// </summary>
        /// <param name="nFormatUID">Guid of format</param>
        /// <returns></returns>
        private Vellavan.Client.Format GetFormat(Guid? nFormatUID)
        {
            // Uses the same pattern as GetUnit. A null UID skips the query, and a missing or
            // failed lookup is logged and gives null, which makes GetFormattedValue fall back to
            // default formatting.
            Vellavan.Client.Format format = null;

            if (nFormatUID != null)
            {
                try
                {
                    format = (from f in dataContext.Formats
                              where
                              f.nFormatUID == nFormatUID &&
                              f.lDeleted == 0 &&
                              f.lActive != 0
                              select f).First();
                }
                catch (Exception ex)
                {
                    LogException(ex, string.Format("GetFormat (ID: {0})", nFormatUID));
                }
            }

            return format;
        }

        /// <summary>
        /// Convert field value to formatted display string
        /// </summary>
        /// <param name="fieldValue"></param>
        /// <param name="formatUID">Guid of format if known</param>
        /// <returns></returns>
        private string GetFormattedValue(double? fieldValue, Guid? formatUID)
        {
            // A null value returns an empty string before any Format query is made.
            if (fieldValue == null)
            {
                return string.Empty;
            }

            Vellavan.Client.Format format = GetFormat(formatUID);

            if (format != null)
            {
                // cFormatUI is used as a .NET numeric format string under the current culture.
                // Example: 1.5 with a format of "0.000" gives "1.500".
                return fieldValue.Value.ToString(format.cFormatUI);
            }

            // Without a format, the double's default ToString is used. Example: 1.5 gives "1.5" in
            // a culture whose decimal separator is a dot.
            return fieldValue.Value.ToString();
        }

        /// <summary>
        /// Get the string as it appears in the database
        /// </summary>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        private string GetRawValueAsString(double? fieldValue)
        {
            // A null format UID makes GetFormat skip its query, so the value is printed with
            // default formatting. Example: 12.5 becomes "12.5".
            return this.GetFormattedValue(fieldValue, null);
        }

        /// <summary>
        /// Convert the unit guid to the appropriate prefix string
        /// </summary>
        /// <returns></returns>
        private string GetPrefix(Guid? unitUID)
        {
            // A missing unit and a unit with a null cPrefix both give an empty string, so callers
            // cannot tell these cases apart.
            Unit unit = GetUnit(unitUID);

            if (unit == null)
                return string.Empty;

            return (unit.cPrefix == null ?
                string.Empty : unit.cPrefix);
        }

        /// <summary>
        /// Convert the unit guid to the appropriate base unit string
        /// </summary>
        /// <returns></returns>
        private string GetBaseUnit(Guid? unitUID)
        {
            // Each call makes its own Unit query, so reading both the _p and the _u field of one
            // value looks up the same Unit twice.
            Unit unit = GetUnit(unitUID);

            if (unit == null)
                return string.Empty;

            return (unit.cBaseUnit == null ? string.Empty : unit.cBaseUnit);
        }

        /// <summary>
        /// Conver int to string, defaults to 0
        /// </summary>
        /// <param name="lValue"></param>
        /// <returns></returns>
        private string GetIntValueAsString(int? lValue)
        {
            // Null maps to "0", not to an empty string, so a missing flag or count reads the same
            // as a stored zero.
            if (lValue == null)
            {
                return "0";
            }

            // Example: 42 becomes "42".
            return Convert.ToString(lValue.Value);
        }

        /// <summary>
        /// Get user's full name given UUID
        /// </summary>
        /// <param name="nUserUID"></param>
        /// <returns></returns>
        private string GetUserFullName(Guid nUserUID)
        {
            // Looks up a live user and returns the first and last names joined by a space. A
            // missing user or any failure gives an empty string and never an exception.
            StorageLogger.Log("GetUserFullName", LogVerbosity.Info);
            StorageLogger.Log(string.Format("  ID: {0}", nUserUID));

            string retVal = string.Empty;

            try
            {
                var query = from u in dataContext.Users
                            where
                            u.nUserUID == nUserUID &&
                            u.lDeleted == 0 && u.lActive != 0
                            select new
                            {
                                FullName = (u.cFirstName + " " + u.cLastName)
                            };

                // FirstOrDefault gives null when no live user matches, which leads to the
                // diagnostic branch below.
                var user = query.FirstOrDefault();

                if (user != null)
                {
                    // Trim removes the joining space when one name part is empty. Example: a first
                    // name with an empty last name gives just the first name.
                    retVal = user.FullName.Trim();
                }
                else
                {
                    // M-236: Added extra exception logging. QC entering an odd CallSheet
                    // but he is a QC user. Too make sure I don't have it backwards I made
                    // this verbosity 2 - Warning, otherwise it would have be Debug - 0
                    var nullUser = from u in dataContext.Users
                                   where
                                   u.nUserUID == nUserUID
                                   select u;

                    // This second query drops the active and deleted filters. A record found here
                    // means the user exists but is inactive or deleted, and its flags are logged
                    // at Warning. A user with no record at all is logged separately.
                    User testUser = nullUser.FirstOrDefault();
                    if (testUser != null)
                    {
                        StorageLogger.Log(
                            string.Format(
                                "Unable to retrieve user data (nUserUID: {0} FN: {1} LN: {2} Act: {3} Del: {4}",
                                    testUser.nUserUID, testUser.cFirstName, testUser.cLastName,
                                    testUser.lActive, testUser.lDeleted), LogVerbosity.Warning);
                    }
                    else
                    {
                        StorageLogger.Log(
                            string.Format("User record not found (nUserUID: {0})",
                                nUserUID), LogVerbosity.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed lookup shows up in results
                // as an empty name.
                LogException(ex, "GetUserFullName");
            }

            StorageLogger.Log("User Full Name: " + retVal);

            return retVal;
        }

        /// <summary>
        /// Reads one field from the live Point row with the given UID, and a missing row gives an
        /// empty string for every field. Each numeric value goes through GetFormattedValue with its
        /// own format UID, and each _p or _u field resolves that value's own unit UID.
        /// </summary>
        private string GetPointsValueAsString(Guid nPointUID, string field)
        {
            try
            {
                // Points
                // (nPointUID, lDeleted=0, lActive=non(0) )

                Point point = (from p in dataContext.Points
                               where
                               p.nPointUID == nPointUID &&
                               p.lDeleted == 0 &&
                               p.lActive != 0
                               select p).FirstOrDefault();

                if (point == null)
                {
                    return string.Empty;
                }

                // The case names must match the Points group in GetPointTable. A name listed there
                // but absent here falls to the default and returns an empty string.
                switch (field.ToLower())
                {
                    case "accred":
                        return GetIntValueAsString(point.lAccredited);
                    case "condition":
                        return point.cCondition == null ? string.Empty : point.cCondition;
                    case "corr":
                        return GetFormattedValue(point.nCorrection, point.nCorrectionFormatUID);
                    case "corr_p":
                        return GetPrefix(point.nCorrectionUnitUID);
                    case "corr_u":
                        return GetBaseUnit(point.nCorrectionUnitUID);
                    case "cpt":
                        return GetFormattedValue(point.nCardinalPoint, point.nCardinalPointFormatUID);
                    case "cpt_p":
                        return GetPrefix(point.nCardinalPointUnitUID);
                    case "cpt_u":
                        return GetBaseUnit(point.nCardinalPointUnitUID);
                    case "created":
                        // created and editlogtime come from the row's add and update timestamps.
                        // createdby and modifiedby come from the add and update user UIDs through
                        // GetUserFullName.
                        return DateTimeHelper.GetDateTimeAsString(point.tAddTime);
                    case "createdby":
                        return GetUserFullName(point.nAddUserUID);
                    case "editlogtime":
                        return DateTimeHelper.GetDateTimeAsString(point.tUpdateTime);
                    case "fix_flag":
                        return GetIntValueAsString(point.lUUTIsFixed);
                    case "fsc":
                        return point.cFunctionSelectCode == null ?
                            string.Empty : point.cFunctionSelectCode;
                    case "measurement":
                        // Field names do not mirror column names. measurement reads nUUT,
                        // sys_actual reads nReference, and result_type reads cPointLabel.
                        return GetFormattedValue(point.nUUT, point.nUUTFormatUID);
                    case "measurement_p":
                        return GetPrefix(point.nUUTUnitUID);
                    case "measurement_u":
                        return GetBaseUnit(point.nUUTUnitUID);
                    case "modifiedby":
                        return GetUserFullName(point.nUpdateUserUID);
                    case "remark":
                        return point.cRemarks == null ? string.Empty : point.cRemarks;
                    case "result_type":
                        return point.cPointLabel == null ? string.Empty : point.cPointLabel;
                    case "row_num":
                        // row_num returns the stored ordinal, which is the value GetResultData
                        // compares with its rowNum argument.
                        return GetIntValueAsString(point.nPointOrdinal);
                    case "sys_acc":
                        return GetFormattedValue(point.nSystemAccuracy, point.nSystemAccuracyFormatUID);
                    case "sys_acc_p":
                        return GetPrefix(point.nSystemAccuracyUnitUID);
                    case "sys_acc_u":
                        return GetBaseUnit(point.nSystemAccuracyUnitUID);
                    case "sys_actual":
                        return GetFormattedValue(point.nReference, point.nReferenceFormatUID);
                    case "sys_actual_p":
                        return GetPrefix(point.nReferenceUnitUID);
                    case "sys_actual_u":
                        return GetBaseUnit(point.nReferenceUnitUID);
                    case "test_desc":
                        return point.cPointDescription == null ? string.Empty : point.cPointDescription;
                    case "test_status":
                        return point.cPointPassFailStatus == null ?
                            string.Empty : point.cPointPassFailStatus;
                    case "uut_range":
                        return this.GetFormattedValue(point.nUUTRange, point.nUUTRangeFormatUID);
                    case "uut_range_p":
                        return GetPrefix(point.nUUTRangeUnitUID);
                    case "uut_range_u":
                        return GetBaseUnit(point.nUUTRangeUnitUID);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Errors from the Point query are logged and rethrown, while the Unit, Format and
                // User lookups swallow theirs.
                LogException(ex, "GetPointsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Reads one field from the first live PointStatistic row of the point. If the point has
        /// none, every statistics field is an empty string.
        /// </summary>
        private string GetPointStatisticsValueAsString(Guid nPointUID, string field)
        {
            try
            {
                // PointStatistics
                // (nPointUID, lDeleted=0, lActive=non(0) )

                PointStatistic stat = (from p in dataContext.PointStatistics
                                       where
                                       p.nPointUID == nPointUID && p.lDeleted == 0 &&
                                       p.lActive != 0
                                       select p).FirstOrDefault();

                if (stat == null)
                {
                    return string.Empty;
                }

                switch (field.ToLower())
                {
                    case "noisy_flag":
                        // Flags and sample counts go through GetIntValueAsString, so a null reads
                        // as "0".
                        return this.GetIntValueAsString(stat.lNoisy);
                    case "nthrow":
                        return this.GetIntValueAsString(stat.nNumberOfSamplesDiscarded);
                    case "num_meas":
                        return this.GetIntValueAsString(stat.nNumberOfSamplesUUT);
                    case "reliable_flag":
                        return this.GetIntValueAsString(stat.lReliable);
                    case "sdev":
                        return this.GetFormattedValue(stat.nUUTStandardDeviation, stat.nUUTStandardDeviationFormatUID);
                    case "sdev_p":
                        return this.GetPrefix(stat.nUUTStandardDeviationUnitUID);
                    case "sdev_u":
                        return this.GetBaseUnit(stat.nUUTStandardDeviationUnitUID);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetPointStatisticsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Reads one field from the first live PointTolerance row of the point, and returns an
        /// empty string when there is none.
        /// </summary>
        private string GetPointTolerancesValueAsString(Guid nPointUID, string field)
        {
            try
            {
                // PointTolerances
                // (nPointUID, lDeleted=0, lActive=non(0) )

                PointTolerance tolerance = (from p in dataContext.PointTolerances
                                            where
                                             p.nPointUID == nPointUID &&
                                             p.lDeleted == 0 && p.lActive != 0
                                            select p).FirstOrDefault();

                if (tolerance == null)
                {
                    return string.Empty;
                }

                switch (field.ToLower())
                {
                    case "error":
                        return this.GetFormattedValue(tolerance.nError, tolerance.nErrorFormatUID);
                    case "error_p":
                        return this.GetPrefix(tolerance.nErrorUnitUID);
                    case "error_u":
                        return this.GetBaseUnit(tolerance.nErrorUnitUID);
                    case "rel_err":
                        // rel_err and tol_err skip the Format lookup and use default double
                        // formatting. Example: 0.25 gives "0.25".
                        return this.GetRawValueAsString(tolerance.nReadingErrorPercent);
                    case "tol":
                        return this.GetFormattedValue(tolerance.nTolerance, tolerance.nToleranceFormatUID);
                    case "tol_p":
                        return this.GetPrefix(tolerance.nToleranceUnitUID);
                    case "tol_u":
                        return this.GetBaseUnit(tolerance.nToleranceUnitUID);
                    case "tol_err":
                        return this.GetRawValueAsString(tolerance.nToleranceErrorPercent);
                    case "tol_neg":
                        return this.GetFormattedValue(tolerance.nToleranceNegative,
                            tolerance.nToleranceNegativeFormatUID);
                    case "tol_neg_p":
                        return this.GetPrefix(tolerance.nToleranceNegativeUnitUID);
                    case "tol_neg_u":
                        return this.GetBaseUnit(tolerance.nToleranceNegativeUnitUID);
                    case "tol_pos":
                        return this.GetFormattedValue(tolerance.nTolerancePositive,
                            tolerance.nTolerancePositiveFormatUID);
                    case "tol_pos_p":
                        return this.GetPrefix(tolerance.nTolerancePositiveUnitUID);
                    case "tol_pos_u":
                        return this.GetBaseUnit(tolerance.nTolerancePositiveUnitUID);
                    case "tol_ref":
                        // tol_ref is returned as stored, with null mapped to an empty string.
                        return tolerance.cToleranceReference == null ?
                            string.Empty : tolerance.cToleranceReference;
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown like the other row readers, so a service failure reaches
                // GetResultData's own catch, which logs it again.
                LogException(ex, "GetPointTolerancesValueAsString");
                throw;
            }
        }
        #endregion Resource File Fields and Tables

        #endregion IPromptStorageImplementation
    }
}
