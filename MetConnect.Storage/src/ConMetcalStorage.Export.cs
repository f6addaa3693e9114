/*
 * Sends calibration results and key checks to the MET/CONNECT web service, keeps export settings
 * as JSON in a database settings row, writes a group's results to CSV and/or PDF files, and reads
 * security groups and members over HTTP. The export path runs from the interface entry points into
 * ExportResults, which reads settings through ReadExportSettingsJson, gathers result rows from
 * dataContext, and then writes the files. The HTTP calls build their URLs from the shared
 * _metconnectUri. The current run's _groupRunUID is used when no group is given. A please-wait
 * window is shown around the long operations and closed in finally blocks, so it is also closed
 * when an error occurs.
 */
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Zaltevik.Prompts;
using Zaltevik.Prompts.Helpers;
using Metcal.Storage;
using RaldeNor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using File = System.IO.File;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        public bool IsMobileWorkstation { get; private set; }

        #region ICalStudioStorage

        /// <summary>
        /// Returns true only when the service answers 200 OK. Whatever the outcome, it closes the
        /// wait window and then shows either a success or an error dialog, so callers should not
        /// show their own dialog for this push.
        /// </summary>
        bool ICalStudioStorage.PushFullResultsToCalStudio(Guid groupRunId, string keyValue)
        {
            StorageLogger.Log("PushFullResultsToCalStudio", LogVerbosity.Debug);
            StorageLogger.Log(String.Format("  groupRunId: {0}", groupRunId), LogVerbosity.Verbose);
            var success = false;

            try
            {
                // The wait window is opened before the request. The finally block below closes it,
                // so a thrown request cannot leave it on screen.
                MCPleaseWait.ShowWindow(WindowHelper.MainWindow, 0, L.Instance.__("CALSTUDIO_PUSH_WAIT"));

                var url = String.Format("{0}api/Result/PushFullResultsToCalStudio", _metconnectUri);
                // Guid.Empty means "use the current run": the group key then falls back to
                // _groupRunUID. Any other Guid is sent in its default hyphenated string form.
                var json = HttpUtility.UrlEncode(groupRunId == Guid.Empty ? _groupRunUID : groupRunId.ToString(), Encoding.UTF8);
                json = "?resultGroupKey=" + json;

                json = json + "&calStudioKey=" + HttpUtility.UrlEncode(keyValue, Encoding.UTF8);

                // HttpWebRequest.GetResponse throws WebException for error statuses, so those go
                // to the catch below. The else branch only sees other non-error codes, for example
                // 204.
                using (HttpWebResponse response = (HttpWebResponse)CreateResultRequest(url + json).GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        success = true;
                    }
                    else
                    {
                        StorageLogger.Log(String.Format("Failed pushing data to CalStudio - check MET/CONNECT Service log file for details ({0})",
                            response.StatusCode), LogVerbosity.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "PushFullResultsToCalStudio");
            }
            finally
            {
                MCPleaseWait.CloseWindow();
                // This runs after the wait window is closed, so the result dialog is not hidden
                // behind it. An exception also ends up here with success still false, which shows
                // the error dialog.
                if (success)
                {
                    MCMessageBox.ShowDialog("MSG_RESULTS_PUSHED_TO_CALSTUDIO", WindowHelper.MainWindow);
                }
                else
                {
                    MCMessageBox.ShowErrorDialog("MSG_ERROR_PUSHING_RESULTS_TO_CALSTUDIO", WindowHelper.MainWindow);
                }
            }

            return success;
        }

        /// <summary>
        /// Unlike the push, this shows no dialog. It returns false for any non-OK status and for
        /// any exception, after logging it.
        /// </summary>
        bool ICalStudioStorage.ValidateCalStudioKey(string keyValue)
        {
            StorageLogger.Log("ValidateCalStudioKey", LogVerbosity.Debug);
            // Only whether the key is empty is logged, so the key itself never reaches the log.
            StorageLogger.Log("  keyValue: " + (String.IsNullOrEmpty(keyValue) ? "(empty)" : "(hidden)"), LogVerbosity.Verbose);

            try
            {
                var url = String.Format("{0}api/Result/ValidateCalStudioKey", _metconnectUri);
                // The key is URL-encoded so that characters such as '+', '/' and '=' reach the
                // service unchanged inside the query string.
                var json = "?encryptedKey=" + HttpUtility.UrlEncode(keyValue, Encoding.UTF8);

                using (HttpWebResponse response = (HttpWebResponse)CreateResultRequest(url + json).GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                    else
                    {
                        StorageLogger.Log(String.Format("Failed validating CalStudio key: {0}", response.StatusCode), LogVerbosity.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "ValidateCalStudioKey");
            }

            return false;
        }
        #endregion

        #region IExportStorage

        /// <summary>
        /// The explicit interface members forward to private methods so that CanExport and
        /// ExportResults in this class can call them directly.
        /// </summary>
        string IExportStorage.ReadExportSettingsJson()
        {
            return ReadExportSettingsJson();
        }

        private string ReadExportSettingsJson()
        {
            StorageLogger.Log("ReadExportSettingsJson", LogVerbosity.Debug);
            try
            {
                // Settings live in the mNotes text of a SystemDefault row whose cProperty is
                // "Export Settings" and that is active and not deleted. If several rows match,
                // FirstOrDefault takes the first one the store returns.
                SystemDefault settings = dataContext.SystemDefaults.Where(sd => sd.cProperty == "Export Settings"
                  && sd.lActive != 0
                  && sd.lDeleted == 0).FirstOrDefault();

                if (settings == null)
                {
                    // An empty JSON object is returned instead of null, so callers always have
                    // text to deserialize.
                    return "{}";
                }

                StorageLogger.Log("Settings: " + settings.mNotes, LogVerbosity.Verbose);

                return settings.mNotes;
            }
            catch (Exception ex)
            {
                LogException(ex, "ReadExportSettingsJson");
                // The exception is logged and rethrown. CanExport turns it into false, and
                // ExportResults turns it into the EXPORT_FAILED dialog.
                throw;
            }
        }

        bool IExportStorage.WriteExportSettingsJson(string settingsJson)
        {
            return WriteExportSettingsJson(settingsJson);
        }

        /// <summary>
        /// Only updates an existing settings row. When none matches, nothing is created and the
        /// method returns false. Errors are logged and rethrown.
        /// </summary>
        private bool WriteExportSettingsJson(string settingsJson)
        {
            StorageLogger.Log("WriteExportSettingsJson", LogVerbosity.Debug);
            StorageLogger.Log("  Settings: " + settingsJson, LogVerbosity.Verbose);

            try
            {
                SystemDefault settings = dataContext.SystemDefaults.Where(sd => sd.cProperty == "Export Settings"
                  && sd.lActive != 0
                  && sd.lDeleted == 0).FirstOrDefault();
                if (settings != null)
                {
                    settings.mNotes = settingsJson;
                    // UpdateObject marks the row as changed. The change is only persisted by the
                    // SaveChanges call that follows.
                    dataContext.UpdateObject(settings);
                    SaveChanges("Export Settings");
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "WriteExportSettingsJson");
                throw;
            }

            return false;
        }

        /// <summary>
        /// True only when the configured format is not NONE and at least one result in the group
        /// has rows in the results view. Any exception is logged and gives false.
        /// </summary>
        bool IExportStorage.CanExport(string groupUID)
        {
            try
            {
                var pdfSettings = ExportHelper.DeserializeExportSettings(ReadExportSettingsJson());
                if (pdfSettings.ExportFormat == ExportOption.NONE)
                {
                    return false;
                }

                // cField050 holds the group UID. Here it is matched ignoring case under the
                // current culture.
                var results = dataContext.CallSheetResultExes.Where(x => x.cField050.Equals(groupUID, StringComparison.CurrentCultureIgnoreCase)).ToList();
                if (!results.Any())
                {
                    return false;
                }

                // Stops at the first result that has view rows. This issues at most one view query
                // per result, instead of loading every row as the export does.
                foreach (var result in results)
                {
                    var rows = dataContext.vw_METCONNECT_RESULTS.Where(x => x.ResultKey == result.nCallSheetResultUID).ToList();
                    if (rows.Any())
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                LogException(ex, "CanExport");
            }

            return false;
        }

        /// <summary>
        /// Exports the calibration that is currently loaded, using the current run's _groupRunUID
        /// as the group key. Only ConCalibration instances are handled. Any other type, or one with
        /// no results, gets the NO_RESULTS_WERE_SAVED dialog and no export.
        /// </summary>
        void IExportStorage.ExportCalResults(ICalibration calibration, string resultsDir, bool showPrompt)
        {
            StorageLogger.Log("ExportCalResults", LogVerbosity.Debug);

            try
            {
                var cal = calibration as ConCalibration;
                if (cal == null || !cal.Results.Any())
                {
                    MCMessageBox.ShowDialog("NO_RESULTS_WERE_SAVED");
                    return;
                }

                ExportResults(cal.CallSheet.cCallSheetNumber,
                    cal.CallSheet.nAssetUID,
                    _groupRunUID,
                    resultsDir,
                    showPrompt);
            }
            catch (Exception ex)
            {
                LogException(ex, "ExportCalResults");
                MCMessageBox.ShowErrorDialog("EXPORT_FAILED");
            }
        }

        /// <summary>
        /// For results saved earlier: the caller supplies the group UID instead of the current
        /// run's.
        /// </summary>
        void IExportStorage.ExportSavedResults(string woNumber, Guid nAssetUID, string groupUID, string resultsDir, bool showPrompt)
        {
            StorageLogger.Log("ExportSavedResults", LogVerbosity.Debug);
            ExportResults(woNumber, nAssetUID, groupUID, resultsDir, showPrompt);
        }

        /// <summary>
        /// Reads the settings, collects the group's result rows, resolves the asset barcode and
        /// prompt data, and then writes CSV, PDF or both into outputPath\Results. Failures show
        /// dialogs rather than propagating, except for the ones handled inside ExportCalResults.
        /// </summary>
        private void ExportResults(string woNumber, Guid assetUID, string groupUID, string outputPath, bool showPrompt)
        {
            StorageLogger.Log("ExportResults", LogVerbosity.Debug);
            StorageLogger.Log("  woNumber: " + woNumber, LogVerbosity.Verbose);
            StorageLogger.Log(String.Format("  nAssetUID: {0}", assetUID), LogVerbosity.Verbose);
            StorageLogger.Log("  groupUID: " + groupUID, LogVerbosity.Verbose);
            StorageLogger.Log("  outputPath: " + outputPath, LogVerbosity.Verbose);
            StorageLogger.Log(String.Format("  showPrompt: {0}", showPrompt), LogVerbosity.Verbose);

            try
            {
                StorageLogger.Log("Reading export settings...", LogVerbosity.Verbose);
                var exportSettings = ExportHelper.DeserializeExportSettings(ReadExportSettingsJson());
                // A NONE format returns silently before the wait window is shown. The finally
                // block still calls CloseWindow.
                if (exportSettings.ExportFormat == ExportOption.NONE)
                {
                    return;
                }

                MCPleaseWait.ShowWindow(WindowHelper.MainWindow, 0, L.Instance.__("EXPORT_WAIT"), false, false);

                // Files always go into a "Results" subfolder. CreateDirectory also creates any
                // missing parent folders.
                var dir = Path.Combine(outputPath, "Results");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Every result saved under this group UID takes part in one export.
                var results = dataContext.CallSheetResultExes.Where(x => x.cField050 == groupUID).ToList();
                if (results == null || !results.Any())
                {
                    MCMessageBox.ShowDialog("NO_RESULTS_FOR_EXPORT");
                    return;
                }

                var metconnectResultList = new List<vw_METCONNECT_RESULTS>();
                foreach (var result in results)
                {
                    // Rows are sorted by Ordinal within each result and appended in result order,
                    // so each result's rows stay together in the output.
                    metconnectResultList.AddRange(dataContext.vw_METCONNECT_RESULTS.Where(x => x.ResultKey == result.nCallSheetResultUID).OrderBy(x => x.Ordinal).ToList());
                }

                // The first row supplies the CSV header. If none of the results has view rows, the
                // export stops with the no-results dialog.
                var first = metconnectResultList.FirstOrDefault();
                if (first == null)
                {
                    MCMessageBox.ShowDialog("NO_RESULTS_FOR_EXPORT");
                    return;
                }

                // The barcode is required because it starts the file name. A missing asset or a
                // blank barcode throws ExportException, which the outer catch reports as
                // EXPORT_FAILED.
                var assetBarcode = dataContext.Assets.Where(x => x.nAssetUID == assetUID).FirstOrDefault()?.cBarcode;
                if (String.IsNullOrWhiteSpace(assetBarcode))
                {
                    throw new ExportException(String.Format("Asset not found {0}", assetUID));
                }

                List<KeyValuePair<string, string>> promptList = new List<KeyValuePair<string, string>>();
                if (exportSettings.IncludePromptData)
                {
                    StorageLogger.Log("Appending prompt data to CSV file...", LogVerbosity.Verbose);
                    // Prompt XML is read only from the first result's mField001. Prompts stored on
                    // later results are not used.
                    var promptXml = results.FirstOrDefault()?.mField001;
                    if (!String.IsNullOrWhiteSpace(promptXml))
                    {
                        string msg;
                        // A non-empty msg from the parser is treated as an error and aborts the
                        // whole export before any file is written.
                        promptList = PromptHelper.ToPromptData(promptXml, out msg);
                        if (!String.IsNullOrWhiteSpace(msg))
                        {
                            throw new ExportException(msg);
                        }
                    }
                }

                // The name is barcode_woNumber_ followed by a 14-digit UTC timestamp, passed
                // through CleanFileName. For example, barcode "B1" and work order "W2" give
                // "B1_W2_" plus the timestamp. The CSV and PDF share this base name.
                var baseFilename = Path.Combine(dir, CleanFileName(String.Format("{0}_{1}_{2:yyyyMMddHHmmss}", assetBarcode, woNumber, DateTime.UtcNow)));
                // Each file that is written successfully appends its path to this summary, which
                // is shown at the end when showPrompt is true.
                var exportSummary = L.Instance.__("EXPORT_SUCCESS") + ":";

                #region Export to CSV

                if (exportSettings.ExportFormat == ExportOption.CSV || exportSettings.ExportFormat == ExportOption.BOTH)
                {
                    StorageLogger.Log("Exporting results to CSV file...", LogVerbosity.Verbose);
                    var sb = new StringBuilder();
                    // A leading "sep=|" line declares the pipe delimiter to spreadsheet programs
                    // that recognise it. The header and data lines below use the same separator.
                    sb.AppendLine("sep=|");
                    // Headers come from the first row only, so every row is expected to produce
                    // the same columns in ToFileLine.
                    sb.AppendLine(first.ToHeaders());
                    foreach (var row in metconnectResultList)
                    {
                        sb.AppendLine(row.ToFileLine());
                    }

                    // Prompts go in a second table after a blank line, with their own Label|Value
                    // header, below the result rows.
                    if (exportSettings.IncludePromptData && promptList.Count > 0)
                    {
                        sb.AppendLine();
                        sb.AppendLine("Label|Value");
                        foreach (var prompt in promptList)
                        {
                            sb.AppendLine(prompt.Key + "|" + prompt.Value);
                        }
                    }

                    var csvFile = baseFilename + ".csv";
                    StorageLogger.Log("Writing CSV file...", LogVerbosity.Verbose);
                    // Encoding.UTF8 makes File.WriteAllText write a byte-order mark, and an
                    // existing file with the same name is overwritten.
                    File.WriteAllText(csvFile, sb.ToString(), Encoding.UTF8);

                    exportSummary = exportSummary + Environment.NewLine + csvFile;
                }

                #endregion

                #region Export to PDF

                if (exportSettings.ExportFormat == ExportOption.PDF || exportSettings.ExportFormat == ExportOption.BOTH)
                {
                    StorageLogger.Log("Exporting results to PDF file...", LogVerbosity.Verbose);
                    var data = metconnectResultList.ToPdfDataList();

                    List<PromptData> prompts = new List<PromptData>();
                    foreach (var prompt in promptList)
                    {
                        prompts.Add(new PromptData()
                        {
                            Field = prompt.Key,
                            Value = prompt.Value
                        });
                    }

                    // Prompt is set to null rather than an empty list when there are no prompts.
                    var dto = new PdfDTO
                    {
                        Data = data,
                        Prompt = prompts.Count > 0 ? prompts : null
                    };

                    string cssFile;
                    string imageFile;
                    // The CSS path always replaces the configured one. The image path replaces the
                    // configured image only when one was returned, so a blank result keeps the
                    // image from the settings.
                    DownloadPDFSupportFiles(out cssFile, out imageFile);
                    exportSettings.CSSFile = cssFile;
                    if (!String.IsNullOrWhiteSpace(imageFile))
                    {
                        exportSettings.ImageFile = imageFile;
                    }

                    var pdfFile = baseFilename + ".pdf";
                    StorageLogger.Log("Writing PDF file " + pdfFile + "...", LogVerbosity.Verbose);

                    var pdfError = String.Empty;
                    try
                    {
                        // The default title is applied only to this in-memory settings object. It
                        // is not written back to the stored JSON.
                        if (String.IsNullOrWhiteSpace(exportSettings.DocumentTitle))
                        {
                            exportSettings.DocumentTitle = L.Instance.__("TEST_RESULT");
                        }

                        PdfExport.ExportPDF(dto, pdfFile, exportSettings, assetBarcode, woNumber);
                        exportSummary = exportSummary + Environment.NewLine + pdfFile;
                    }
                    catch (StyleSheetMissingException ex)
                    {
                        LogException(ex, "ExportResults");
                        pdfError = L.Instance.__("MISSING_CSS");
                    }
                    catch (ImageFileMissingException ex)
                    {
                        LogException(ex, "ExportResults");
                        pdfError = L.Instance.__("MISSING_REPORT_HEADER_IMAGE");
                    }
                    catch (ArgumentNullException ex)
                    {
                        LogException(ex, "ExportResults");
                        pdfError = L.Instance.__("MISSING_PDF_EXPORT_ARGS");
                    }
                    catch (Exception ex)
                    {
                        LogException(ex, "ExportResults");
                        pdfError = ex.Message;
                    }

                    // A PDF failure shows one combined error dialog. With PDF-only output the
                    // export ends here, without a summary. With BOTH it continues, so the already
                    // written CSV is still reported. The return still passes through finally,
                    // which closes the wait window.
                    if (!String.IsNullOrWhiteSpace(pdfError))
                    {
                        pdfError = L.Instance.__("CANNOT_CREATE_PDF") + Environment.NewLine + Environment.NewLine + pdfError;
                        MCMessageBox.ShowErrorDialog(pdfError);
                        if (exportSettings.ExportFormat == ExportOption.PDF)
                        {
                            return;
                        }
                    }
                }
                #endregion

                // When showPrompt is false, the export finishes with no summary and no clipboard
                // change.
                if (showPrompt)
                {
                    exportSummary = exportSummary + Environment.NewLine + Environment.NewLine + L.Instance.__("PATH_TO_CLIPBOARD");

                    try
                    {
                        // The clipboard receives the Results folder, not a file path. Failures are
                        // swallowed so that a busy clipboard does not turn a finished export into
                        // an error.
                        Clipboard.SetText(dir);
                    }
                    catch
                    {
                    }

                    MCMessageBox.ShowDialog(exportSummary, String.Empty, MBImage.Information, MBButton.OK);
                }
            }
            catch (Exception ex)
            {
                // Settings read failures, ExportException and file-system errors all end here with
                // one generic EXPORT_FAILED dialog. Details are only in the log.
                LogException(ex, "ExportResults");
                MCMessageBox.ShowErrorDialog("EXPORT_FAILED");
            }
            finally
            {
                // Runs on every exit path, including the early returns before the wait window was
                // opened.
                MCPleaseWait.CloseWindow();
            }
        }

        #endregion

        #region ISecurityStorage

        /// <summary>
        /// Create pre-configured request
        /// </summary>
        private HttpWebRequest CreateSecurityRequest(string uri, string method = "GET")
        {
            // Requests use the Windows credentials of the current user, a 60-second timeout and no
            // keep-alive. The X-Security header carries the read-key value for GET and the
            // write-key value for any other method. The method is upper-cased first, so "get"
            // still counts as GET.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.UseDefaultCredentials = true;
            request.Method = method.ToUpper();
            request.Timeout = 60000;
            request.KeepAlive = false;
            request.Headers["X-Security"] = method.ToUpper().Equals("GET") ? "<SECURITY_READ_KEY>" : "<SECURITY_WRITE_KEY>";
            return request;
        }

        #region Security methods

        /// <summary>
        /// Returns null, not an empty list, when the request fails, the status is not OK, or the
        /// body has two characters or fewer. Callers must check for null, unlike the two group
        /// methods below.
        /// </summary>
        public List<GetSecuritySettingsForUser_Result> GetSecuritySettingsForUser(Guid userUid)
        {
            StorageLogger.Log("GetSecuritySettingsForUser", LogVerbosity.Debug);
            StorageLogger.Log(String.Format("  userUid: {0}", userUid), LogVerbosity.Verbose);

            List<GetSecuritySettingsForUser_Result> settings = null;
            // The timing covers both the request and reading the full body. It is logged only
            // after a successful read.
            Stopwatch s = new Stopwatch();
            var url = String.Format("{0}api/Security/GetSecuritySettingsForUser", _metconnectUri);
            var json = String.Format("?userUid={0}", userUid);

            try
            {
                s.Start();
                using (HttpWebResponse response = (HttpWebResponse)CreateSecurityRequest(url + json).GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var stream = response.GetResponseStream())
                        using (var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            var result = sr.ReadToEnd();
                            s.Stop();
                            StorageLogger.Log(String.Format("Finished reading response {0}ms", s.ElapsedMilliseconds), LogVerbosity.Verbose);
                            // Bodies of two characters or fewer, such as "[]", are not
                            // deserialized. The method then returns null.
                            if (result.Length > 2)
                            {
                                settings = JsonConvert.DeserializeObject<List<GetSecuritySettingsForUser_Result>>(result);
                            }
                        }
                    }
                    else
                    {
                        StorageLogger.Log(String.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                    }
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetSecuritySettingsForUser");
                // An error dialog is always shown here, and null is returned.
                MCMessageBox.ShowErrorDialog("ERROR_GETTING_SECURITY_SETTINGS");
            }

            return settings;
        }

        /// <summary>
        /// Returns an empty list on failure. silent only suppresses the error dialog; the exception
        /// is still logged.
        /// </summary>
        public List<SecurityGroupItem> GetAllSecurityGroups(bool silent)
        {
            StorageLogger.Log("GetAllSecurityGroups", LogVerbosity.Debug);
            StorageLogger.Log(String.Format("  silent: {0}", silent), LogVerbosity.Verbose);

            List<SecurityGroupItem> settings = new List<SecurityGroupItem>();
            Stopwatch s = new Stopwatch();
            var url = String.Format("{0}api/Security/GetSecurityGroups", _metconnectUri);

            try
            {
                s.Start();
                using (HttpWebResponse response = (HttpWebResponse)CreateSecurityRequest(url).GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var stream = response.GetResponseStream())
                        using (var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            var result = sr.ReadToEnd();
                            s.Stop();
                            StorageLogger.Log(String.Format("Finished reading response {0}ms", s.ElapsedMilliseconds), LogVerbosity.Verbose);
                            if (result.Length > 2)
                            {
                                var securityGroups = JsonConvert.DeserializeObject<List<GetSecurityGroups_Result>>(result);
                                foreach (var group in securityGroups)
                                {
                                    // Each service row is copied into a SecurityGroupItem with its
                                    // UID, name and member count.
                                    var item = new SecurityGroupItem()
                                    {
                                        ID = group.nSecurityGroupUID,
                                        GroupName = group.cGroupName,
                                        Members = group.Count.Value
                                    };
                                    settings.Add(item);
                                }
                            }
                        }
                    }
                    else
                    {
                        StorageLogger.Log(String.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                    }
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetAllSecurityGroups");
                if (!silent)
                {
                    MCMessageBox.ShowErrorDialog("GET_SECURITY_GROUPS_FAILED");
                }
            }

            return settings;
        }

        /// <summary>
        /// Converts each returned member with ToUserAccount. The list is empty when the body is
        /// "[]", when the status is not OK, or when an error occurs. On an error, a dialog is
        /// always shown.
        /// </summary>
        public List<UserAccount> GetAllMembersForSecurityGroup(Guid groupUid)
        {
            StorageLogger.Log("GetAllMembersForSecurityGroup", LogVerbosity.Debug);
            StorageLogger.Log(String.Format("  groupUid: {0}", groupUid), LogVerbosity.Verbose);

            List<UserAccount> users = new List<UserAccount>();
            Stopwatch s = new Stopwatch();
            var url = String.Format("{0}api/Security/GetSecurityMembersForGroup", _metconnectUri);
            var json = String.Format("?groupUid={0}", groupUid);

            try
            {
                s.Start();
                using (HttpWebResponse response = (HttpWebResponse)CreateSecurityRequest(url + json).GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var stream = response.GetResponseStream())
                        using (var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            var result = sr.ReadToEnd();
                            s.Stop();
                            StorageLogger.Log(String.Format("Finished reading response {0}ms", s.ElapsedMilliseconds), LogVerbosity.Verbose);
                            if (result.Length > 2)
                            {
                                var members = JsonConvert.DeserializeObject<List<GetSecurityMembersForGroup_Result>>(result);
                                foreach (var member in members)
                                {
                                    users.Add(member.ToUserAccount());
                                }
                            }
                        }
                    }
                    else
                    {
                        StorageLogger.Log(String.Format("Failed - {0}", response.StatusCode), LogVerbosity.Error);
                    }
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetAllMembersForSecurityGroup");
                MCMessageBox.ShowErrorDialog("GET_SECURITY_GROUP_MEMBERS_FAILED");
            }

            return users;
        }

        #endregion
        #endregion
    }
}
