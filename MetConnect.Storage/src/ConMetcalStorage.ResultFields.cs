/*
 * Reads single result values for calibration points and fetches the PDF support files (a
 * stylesheet and a logo) from the web service into a temp folder. GetResultData goes from a
 * work-order ID string to the newest active result record, then to the point with the requested
 * row number, and then to one named field. GetPointTable decides which of seven tables holds that
 * field, and GetPointValueAsString passes the request to the reader for that table. Each reader
 * turns the stored value into text through shared helpers for number formats, unit prefixes and
 * base units, dates, and user names. All of them share the dataContext queries and the
 * StorageLogger logging.
 */
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Metcal.Storage;
using File = System.IO.File;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// Gets the value of a result data field given a CallSheetUID and result data field
        /// </summary>
        /// <param name="cCallSheetUID">The Unique ID of the workorder</param>
        /// <param name="field">The field name</param>
        /// <param name="rowNum">The point number (row)</param>
        /// <returns>The field value</returns>
        public string GetResultData(string cCallSheetUID, string field, int rowNum)
        {
            // Filled in by GetLatestWorkOrderResultUID once the work-order ID has been parsed.
            Guid nCallSheetResultUID;

            StorageLogger.Log("GetResultData", LogVerbosity.Info);
            StorageLogger.Log($"  Work Order: {cCallSheetUID}");
            StorageLogger.Log($"  Field: {field}");
            StorageLogger.Log($"  Row: {rowNum}");

            try
            {
                // A work-order ID that is not a valid GUID returns an empty string without logging
                // an exception, so callers cannot tell it apart from a field with no value.
                if (!Guid.TryParse(cCallSheetUID, out var nCallSheetUID))
                {
                    return string.Empty;
                }

                // If the work order has no active result, this returns the known new-record GUID
                // rather than failing, so the failure shows up one step later, in the point query.
                nCallSheetResultUID = GetLatestWorkOrderResultUID(nCallSheetUID);

                // First throws InvalidOperationException when no active, undeleted point has this
                // ordinal under the result. The catch below logs it and rethrows, so a missing row
                // reaches the caller as an exception, not as an empty string.
                var point = dataContext.Points.Where(p => p.nCallSheetResultUID == nCallSheetResultUID
                                                        && p.nPointOrdinal == rowNum
                                                        && p.lDeleted == 0
                                                        && p.lActive != 0).First();

                // Only the point's key is kept here. Each table reader loads its own record again
                // by this key, including the Points reader.
                var nPointUID = point.nPointUID;

                // The field name is used as given. Case is ignored further down, and a name that
                // maps to no table gives an empty string.
                return GetPointValueAsString(nPointUID, field);
            }
            catch (Exception exc)
            {
                // Logs the exception and rethrows it unchanged, so callers still see the original
                // failure.
                LogException(exc, "GetResultData");
                throw;
            }
        }

        /// <summary>
        /// Downloads one octet stream that holds a stylesheet and a logo joined by "$$$", and
        /// writes each non-empty part to a fixed file name under the temp path. The full paths come
        /// back through the out parameters. A part that is absent leaves its out parameter as an
        /// empty string, so callers should check for empty before they use either name.
        /// </summary>
        public void DownloadPDFSupportFiles(out string styleSheetFilename, out string logoFilename)
        {
            StorageLogger.Log("DownloadPDFSupportFiles", LogVerbosity.Info);

            // _metconnectUri is placed directly before "api/", so it is expected to end with a
            // slash.
            var url = $"{_metconnectUri}api/Info/GetPDFSupportFiles";

            // Out parameters must be assigned on every path, and setting them first means any
            // early return or logged failure reports "no file".
            styleSheetFilename = string.Empty;
            logoFilename = string.Empty;

            HttpWebResponse response = null;

            try
            {
                // The response is kept in a variable outside the try so that the finally block can
                // close it whether parsing succeeds, fails, or returns early.
                response = (HttpWebResponse)CreateOctetStreamRequest(url).GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (var memStream = new MemoryStream())
                        {
                            // The whole body is buffered in memory, because the split needs byte
                            // offsets into the complete payload.
                            responseStream.CopyTo(memStream);

                            // The returned files are separated by the string "$$$".
                            // The first file is the Stylesheet, the next is the logo.

                            var dataBytes = memStream.ToArray();

                            // The separator is found as a byte sequence, not as text, because the
                            // logo part is binary.
                            var sep = Encoding.UTF8.GetBytes("$$$");

                            // Only the first entry of the result is used, as the byte offset of
                            // the separator. Any later "$$$" bytes, for example inside the logo
                            // data, stay part of the logo.
                            var sepLocs = dataBytes.IndexOfSequence(sep, 0);
                            if (sepLocs.Count > 0)
                            {
                                // Both files are written under the same fixed subfolder of the
                                // user's temp directory. File.WriteAllBytes overwrites, so each
                                // download replaces the files from the previous call.
                                var filePath = Path.Combine(Path.GetTempPath(), "Calmaker", "PdfFile");

                                StorageLogger.Log($"Temprorary PDF support file path {filePath}");

                                if (!Directory.Exists(filePath))
                                {
                                    Directory.CreateDirectory(filePath);
                                }

                                int bufferStart;

                                // A separator at offset 0 means the body starts with "$$$", so
                                // there is no stylesheet. styleSheetFilename then stays empty.
                                if (sepLocs[0] > 0)
                                {
                                    StorageLogger.Log("Processing Style Sheet file...");

                                    // The separator offset is also the stylesheet's length. For
                                    // example, a separator at offset 40 gives a stylesheet made of
                                    // bytes 0 to 39.
                                    var bytes = new byte[sepLocs[0]];

                                    StorageLogger.Log($"Style Sheet file size: {sepLocs[0]}...");

                                    Buffer.BlockCopy(dataBytes, 0, bytes, 0, sepLocs[0]);

                                    styleSheetFilename = Path.Combine(filePath, "StyleSheet.css");

                                    StorageLogger.Log($"Style Sheet file: {styleSheetFilename}...");

                                    File.WriteAllBytes(styleSheetFilename, bytes);
                                }
                                else
                                {
                                    StorageLogger.Log("No stylesheet file included in the download");
                                }

                                // The logo starts just after the three separator bytes. With the
                                // separator at 40, bufferStart is 43.
                                bufferStart = sepLocs[0] + sep.Length;

                                // If the separator ends exactly at the end of the body, nothing
                                // follows it, and logoFilename stays empty.
                                if (bufferStart < dataBytes.Length)
                                {
                                    StorageLogger.Log("Processing logo file...");

                                    // The logo takes all remaining bytes. For a 100-byte body with
                                    // the separator at 40, the size is 100 - 40 - 3 = 57, which is
                                    // bytes 43 to 99.
                                    var logoSize = dataBytes.Length - sepLocs[0] - sep.Length;

                                    StorageLogger.Log($"Logo file size: {logoSize}...");

                                    var bytes = new byte[logoSize];

                                    Buffer.BlockCopy(dataBytes, bufferStart, bytes, 0, logoSize);

                                    // The logo file is given no extension, so whatever reads it
                                    // has to work out the image type from its contents.
                                    logoFilename = Path.Combine(filePath, "logoFile");

                                    StorageLogger.Log($"Logo file: {logoFilename}...");

                                    File.WriteAllBytes(logoFilename, bytes);
                                }
                                else
                                {
                                    StorageLogger.Log("No logo file included in the download");
                                }
                            }
                            else
                            {
                                StorageLogger.Log("Failed - response did not contain the expected data", LogVerbosity.Error);
                            }
                        }
                        // Returns here for every OK response, including one with no separator,
                        // which is only logged as an error. Only non-OK statuses reach the failure
                        // log below.
                        return;
                    }
                }
                // A status other than OK is only logged. No exception is thrown, and both out
                // parameters stay empty.
                StorageLogger.Log($"Failed - {response.StatusCode}", LogVerbosity.Error);
            }
            catch (Exception exc)
            {
                LogException(exc, "DownloadPDFFiles");
                throw;
            }
            finally
            {
                // Closing the response releases the connection even when an exception is rethrown
                // or the method returns from inside the using blocks.
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Picks the newest active, undeleted result record of a work order by tAddTime. If there
        /// is none, it returns the known new-record GUID instead of throwing. Query exceptions are
        /// logged and rethrown.
        /// </summary>
        private Guid GetLatestWorkOrderResultUID(Guid nCallSheetUID)
        {
            StorageLogger.Log("GetLatestWorkOrderResultUID", LogVerbosity.Info);
            StorageLogger.Log($"  Work Order: {nCallSheetUID}");

            try
            {
                // The query is only built here. It runs in the ordered FirstOrDefault below, so a
                // database failure surfaces there and goes to the catch.
                var callSheetResults = dataContext.CallSheetResults.Where(csr => csr.nCallSheetUID == nCallSheetUID
                                                                            && csr.lDeleted == 0
                                                                            && csr.lActive != 0);

                // Find the latest CallSheetResultUID
                return callSheetResults.OrderByDescending(csr => csr.tAddTime).FirstOrDefault()?.nCallSheetResultUID
                       ?? GuidHelper.KnownGuids.GuidNewRecord;
            }
            catch (Exception exc)
            {
                LogException(exc, "GetLatestWorkOrderResultUID");
                throw;
            }
        }

        /// <summary>
        /// Maps a result field name, in any case, to the name of the table that stores it, and
        /// returns an empty string for unknown names. Many fields come in threes: the plain name is
        /// the numeric value, "_p" is its unit prefix and "_u" is its base unit. A name added here
        /// also needs a matching case in that table's reader, or it will resolve to a table and
        /// still return an empty string.
        /// </summary>
        private static string GetPointTable(string field)
        {
            // ToLower makes the lookup case-insensitive, so "Corr_P" and "corr_p" both map to
            // Points. A null field throws NullReferenceException here.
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
                    // These fields are columns of the point record itself, read by
                    // GetPointsValueAsString.
                    return "Points";
                case "noisy_flag":
                case "nthrow":
                case "num_meas":
                case "reliable_flag":
                case "sdev":
                case "sdev_p":
                case "sdev_u":
                    // Sample statistics for the point, read by GetPointStatisticsValueAsString.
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
                    // Error and tolerance values, read by GetPointTolerancesValueAsString.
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
                    // Uncertainty components and limits, handed to
                    // GetPointUncertaintiesValueAsString.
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
                    // Extra text properties of the point, handed to
                    // GetPointExStringsValueAsString.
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
                    // Extra numeric properties, mostly in value, prefix and unit triples, handed
                    // to GetPointExNumericsValueAsString.
                    return "PointExNumerics";
                case "corr_flag":
                case "meas_flag":
                case "ws_flag":
                    // Extra flag properties, handed to GetPointExLogicalsValueAsString.
                    return "PointExLogicals";
                default:
                    // An unknown field name is not an error. The empty string is passed up through
                    // GetPointValueAsString to the caller.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Dispatches on the table name from GetPointTable. The case labels must match the exact
        /// strings that GetPointTable returns.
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
                // Only reached when GetPointTable returned an empty string for an unknown field.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the active, undeleted unit record, or null when the ID is null, not found, or
        /// the query fails. Failures are logged, not thrown, so a missing unit makes a prefix or
        /// base-unit field show as empty.
        /// </summary>
        private Unit GetUnit(Guid? nUnitUID)
        {
            Unit unit = null;

            if (nUnitUID != null)
            {
                try
                {
                    // First throws when no record matches, and the catch below turns that into a
                    // logged null result.
                    unit = dataContext.Units.Where(u => u.nUnitUID == nUnitUID
                                                        && u.lDeleted == 0
                                                        && u.lActive != 0).First();
                }
                catch (Exception exc)
                {
                    LogException(exc, $"GetUnit (ID: {nUnitUID})");
                }
            }

            return unit;
        }

        /// <summary>
        /// Works like GetUnit, but for display formats. A null result makes GetFormattedValue fall
        /// back to the default number conversion.
        /// </summary>
        private Format GetFormat(Guid? nFormatUID)
        {
            Format format = null;

            if (nFormatUID != null)
            {
                try
                {
                    // First throws when there is no active match, and the catch below logs that
                    // and leaves format null.
                    format = dataContext.Formats.Where(f => f.nFormatUID == nFormatUID
                                                            && f.lDeleted == 0
                                                            && f.lActive != 0).First();
                }
                catch (Exception exc)
                {
                    LogException(exc, $"GetFormat (ID: {nFormatUID})");
                }
            }

            return format;
        }

        /// <summary>
        /// Turns a nullable double into display text. Null becomes an empty string. With no usable
        /// format, the value is converted with default formatting. Otherwise cFormatUI is used as a
        /// .NET numeric format string, so 1.5 with "0.000" gives "1.500". Both conversions follow
        /// the current culture.
        /// </summary>
        private string GetFormattedValue(double? fieldValue, Guid? formatUID)
        {
            string formattedValue;

            if (fieldValue != null)
            {
                var format = GetFormat(formatUID);

                // A format ID that cannot be resolved does not fail. The value is shown
                // unformatted instead.
                formattedValue = format == null
                    ? fieldValue.Value.ToString()
                    : fieldValue.Value.ToString(format.cFormatUI);
            }
            else
            {
                formattedValue = string.Empty;
            }

            return formattedValue;
        }

        /// <summary>
        /// Used for percentage fields that have no format ID. Passing null skips the format lookup
        /// and gives the default number conversion.
        /// </summary>
        private string GetRawValueAsString(double? fieldValue)
        {
            return GetFormattedValue(fieldValue, null);
        }
        /// <summary>
        /// Gives the unit's prefix, or an empty string when the unit or its prefix is missing.
        /// </summary>
        private string GetPrefix(Guid? unitUID)
        {
            return GetUnit(unitUID)?.cPrefix ?? string.Empty;
        }

        /// <summary>
        /// Gives the unit's base unit, or an empty string when the unit or its base unit is
        /// missing.
        /// </summary>
        private string GetBaseUnit(Guid? unitUID)
        {
            return GetUnit(unitUID)?.cBaseUnit ?? string.Empty;
        }

        /// <summary>
        /// Unlike the numeric helpers, a null integer becomes "0" rather than an empty string, so
        /// flags and counts never come back blank.
        /// </summary>
        private string GetIntValueAsString(int? lValue)
        {
            return lValue != null ? Convert.ToString(lValue.Value) : "0";
        }

        /// <summary>
        /// Gives "first last" for an active, undeleted user, or an empty string for Guid.Empty, a
        /// missing or inactive user, or a query failure. Exceptions are logged and not rethrown.
        /// The query time is logged on each lookup.
        /// </summary>
        private string GetUserFullName(Guid nUserUID)
        {
            StorageLogger.Log("GetUserFullName");
            StorageLogger.Log($"  ID: {nUserUID}");

            // Guid.Empty returns straight away, without a database query or any timing log.
            if (nUserUID == Guid.Empty)
            {
                return string.Empty;
            }

            try
            {
                var stopwatch = new Stopwatch();

                stopwatch.Start();

                var query = dataContext.Users.Where(u => u.nUserUID == nUserUID
                                                         && u.lDeleted == 0
                                                         && u.lActive != 0);

                // The projection builds the full name in the query, so the whole user row is not
                // loaded for the normal case.
                var user = query.Select(u => new
                {
                    FullName = u.cFirstName + " " + u.cLastName
                }).FirstOrDefault();

                stopwatch.Stop();

                StorageLogger.Log($"GetUserFullName elapsed: {stopwatch.ElapsedMilliseconds}ms");

                if (user != null)
                {
                    return user.FullName;
                }

                // This second lookup ignores the active and deleted flags and is used only to log
                // why the first lookup failed. The method still returns an empty string after it.
                var u1 = dataContext.Users.FirstOrDefault(u => u.nUserUID == nUserUID);

                if (u1 != null)
                {
                    StorageLogger.Log($"Unable to retrieve user data (nUserUID: {u1.nUserUID} FN: {u1.cFirstName} LN: {u1.cLastName} Act: {u1.lActive} Del: {u1.lDeleted}");
                }
                else
                {
                    StorageLogger.Log($"User record not found (nUserUID: {nUserUID})");
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetUserFullName");
            }

            // Every path that is not a success ends here, including a caught exception.
            return string.Empty;
        }

        /// <summary>
        /// Gives the login name of an active, undeleted user, or an empty string when no such user
        /// exists or the query throws. Exceptions are logged and not rethrown.
        /// </summary>
        private string GetUserName(Guid userId)
        {
            StorageLogger.Log("GetUserName", LogVerbosity.Info);
            StorageLogger.Log($"  ID: {userId}");

            var userName = string.Empty;

            try
            {
                // No retry here, unlike GetUserUID. One failed query gives an empty string.
                var user = dataContext.Users.FirstOrDefault(u => u.nUserUID == userId
                                                                 && u.lDeleted == 0
                                                                 && u.lActive != 0);
                if (user != null)
                {
                    userName = user.cUsername;
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetUserName");
            }

            return userName;
        }

        /// <summary>
        /// Looks up an active, undeleted user by login name and returns its ID, or Guid.Empty after
        /// all attempts fail. A query that throws and a query that finds no user are both retried.
        /// </summary>
        private Guid GetUserUID(string userName)
        {
            StorageLogger.Log("GetUserUID", LogVerbosity.Info);
            StorageLogger.Log($"  userName: {userName}");

            // Five attempts with a 250 ms pause after each miss, so an unknown user name takes at
            // least about 1.25 seconds before Guid.Empty is returned.
            int retryAttempts = 5;
            int attemptCount = 0;

            // The stopwatch is created once and never reset, so each logged elapsed time is the
            // total over all attempts so far.
            Stopwatch stopwatch = new Stopwatch();

            do
            {
                attemptCount++;

                StorageLogger.Log($"GetUserUID - Attempt {attemptCount}...");

                try
                {
                    stopwatch.Start();

                    var user =  dataContext.Users.FirstOrDefault(u => u.cUsername == userName
                                                              && u.lDeleted == 0
                                                              && u.lActive != 0);

                    stopwatch.Stop();

                    StorageLogger.Log($"GetUserUID (user) elapsed: {stopwatch.ElapsedMilliseconds}ms");

                    if (user != null)
                    {
                        return user.nUserUID;
                    }
                }
                catch (Exception exc)
                {
                    LogException(exc, "GetUserUID");
                }

                // The pause also runs after the last failed attempt, before the loop condition
                // ends the loop.
                Thread.Sleep(250);
            } while (attemptCount < retryAttempts);

            // Guid.Empty means no match. Callers must check for it, because nothing is thrown.
            return Guid.Empty;
        }

        /// <summary>
        /// Reads one field from the point record by a case-insensitive name. Numbers are formatted
        /// through their format IDs, prefixes and units are resolved through unit IDs, user IDs
        /// become full names, and timestamps become text. A missing or inactive point gives an
        /// empty string. Query exceptions are logged and rethrown.
        /// </summary>
        private string GetPointsValueAsString(Guid nPointUID, string field)
        {
            try
            {
                // The point is loaded again by its key, with the same active and deleted filters
                // that GetResultData used to find it.
                var point = dataContext.Points.FirstOrDefault(p => p.nPointUID == nPointUID
                                                                   && p.lDeleted == 0
                                                                   && p.lActive != 0);
                if (point == null)
                {
                    return string.Empty;
                }

                // The case labels must stay in step with the Points group in GetPointTable. A name
                // listed there but missing here returns an empty string.
                switch (field.ToLower())
                {
                    case "accred":
                        return GetIntValueAsString(point.lAccredited);
                    case "condition":
                        return point.cCondition ?? String.Empty;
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
                        // The timestamp is converted by DateTimeHelper, so its text format is set
                        // there and not here.
                        return DateTimeHelper.GetDateTimeAsString(point.tAddTime);
                    case "createdby":
                        // User names can come back empty without an error, because GetUserFullName
                        // logs failures and does not throw them.
                        return GetUserFullName(point.nAddUserUID);
                    case "editlogtime":
                        return DateTimeHelper.GetDateTimeAsString(point.tUpdateTime);
                    case "fix_flag":
                        return GetIntValueAsString(point.lUUTIsFixed);
                    case "fsc":
                        return point.cFunctionSelectCode ?? String.Empty;
                    case "measurement":
                        return GetFormattedValue(point.nUUT, point.nUUTFormatUID);
                    case "measurement_p":
                        return GetPrefix(point.nUUTUnitUID);
                    case "measurement_u":
                        return GetBaseUnit(point.nUUTUnitUID);
                    case "modifiedby":
                        return GetUserFullName(point.nUpdateUserUID);
                    case "remark":
                        return point.cRemarks ?? string.Empty;
                    case "result_type":
                        return point.cPointLabel ?? string.Empty;
                    case "row_num":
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
                        return point.cPointDescription ?? string.Empty;
                    case "test_status":
                        return point.cPointPassFailStatus ?? string.Empty;
                    case "uut_range":
                        return GetFormattedValue(point.nUUTRange, point.nUUTRangeFormatUID);
                    case "uut_range_p":
                        return GetPrefix(point.nUUTRangeUnitUID);
                    case "uut_range_u":
                        return GetBaseUnit(point.nUUTRangeUnitUID);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetPointsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Reads one statistics field for the point. Counts and flags go through
        /// GetIntValueAsString, so null becomes "0". The standard deviation uses its format and
        /// unit IDs. A missing or inactive record gives an empty string. Exceptions are logged and
        /// rethrown.
        /// </summary>
        private string GetPointStatisticsValueAsString(Guid nPointUID, string field)
        {
            try
            {
                // FirstOrDefault returns one matching record. If several active records share a
                // point, which one comes back is not defined by this query.
                var pointStat = dataContext.PointStatistics.FirstOrDefault(p => p.nPointUID == nPointUID
                                                                                && p.lDeleted == 0
                                                                                && p.lActive != 0);
                if (pointStat == null)
                {
                    return string.Empty;
                }

                switch (field.ToLower())
                {
                    case "noisy_flag":
                        return GetIntValueAsString(pointStat.lNoisy);
                    case "nthrow":
                        // Null sample counts come back as "0", not as an empty string.
                        return GetIntValueAsString(pointStat.nNumberOfSamplesDiscarded);
                    case "num_meas":
                        return GetIntValueAsString(pointStat.nNumberOfSamplesUUT);
                    case "reliable_flag":
                        return GetIntValueAsString(pointStat.lReliable);
                    case "sdev":
                        return GetFormattedValue(pointStat.nUUTStandardDeviation, 
                                                 pointStat.nUUTStandardDeviationFormatUID);
                    case "sdev_p":
                        return GetPrefix(pointStat.nUUTStandardDeviationUnitUID);
                    case "sdev_u":
                        return GetBaseUnit(pointStat.nUUTStandardDeviationUnitUID);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetPointStatisticsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Reads one tolerance or error field for the point. Absolute values use their format and
        /// unit IDs, the two percentage fields use the default number conversion, and the tolerance
        /// reference is text. A missing record gives an empty string. Exceptions are logged and
        /// rethrown.
        /// </summary>
        private string GetPointTolerancesValueAsString(Guid nPointUID, string field)
        {
            try
            {
                var pointTolerance = dataContext.PointTolerances.FirstOrDefault(p => p.nPointUID == nPointUID
                                                                                     && p.lDeleted == 0
                                                                                     && p.lActive != 0);
                if (pointTolerance == null)
                {
                    return string.Empty;
                }

                switch (field.ToLower())
                {
                    case "error":
                        return GetFormattedValue(pointTolerance.nError, pointTolerance.nErrorFormatUID);
                    case "error_p":
                        return GetPrefix(pointTolerance.nErrorUnitUID);
                    case "error_u":
                        return GetBaseUnit(pointTolerance.nErrorUnitUID);
                    case "rel_err":
                        // The percentage has no format ID, so it is shown with default number
                        // formatting. A null value gives an empty string.
                        return GetRawValueAsString(pointTolerance.nReadingErrorPercent);
                    case "tol":
                        return GetFormattedValue(pointTolerance.nTolerance , 
                                                 pointTolerance.nToleranceFormatUID);
                    case "tol_p":
                        return GetPrefix(pointTolerance.nToleranceUnitUID);
                    case "tol_u":
                        return GetBaseUnit(pointTolerance.nToleranceUnitUID);
                    case "tol_err":
                        return GetRawValueAsString(pointTolerance.nToleranceErrorPercent);
                    case "tol_neg":
                        return GetFormattedValue(pointTolerance.nToleranceNegative,
                                                 pointTolerance.nToleranceNegativeFormatUID);
                    case "tol_neg_p":
                        return GetPrefix(pointTolerance.nToleranceNegativeUnitUID);
                    case "tol_neg_u":
                        return GetBaseUnit(pointTolerance.nToleranceNegativeUnitUID);
                    case "tol_pos":
                        return GetFormattedValue(pointTolerance.nTolerancePositive,
                                                 pointTolerance.nTolerancePositiveFormatUID);
                    case "tol_pos_p":
                        return GetPrefix(pointTolerance.nTolerancePositiveUnitUID);
                    case "tol_pos_u":
                        return GetBaseUnit(pointTolerance.nTolerancePositiveUnitUID);
                    // The reference is stored as text and returned as it is. Null becomes an empty
                    // string.
                    case "tol_ref":
                        return pointTolerance.cToleranceReference ?? string.Empty;
                    default:
                        return string.Empty;
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetPointTolerancesValueAsString");
                throw;
            }
        }
    }
}
