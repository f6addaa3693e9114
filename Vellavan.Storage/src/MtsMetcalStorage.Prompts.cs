/*
 * Prompts the user for calibration values, converts numbers between text forms, and reads and
 * writes per-workstation configuration files in the database. Prompt is the main path: it looks up
 * a prompt definition on the server by name, pre-fills its fields from MET/CAL variable text, and
 * shows a browser form. It then waits for a completion or cancel navigation and returns the
 * entered values keyed by variable name. GetPromptUid, GetPromptJson and GetCalDueDate each call
 * RestoreConnection and retry a server request up to five times, sending the AccessToken header.
 * Prompt also fills the _csr_prompt_* fields with CallSheetResults values the user entered.
 */
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Flukium;
using Selmetra.Calibration.Flukium.Events;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using GuidHelper;
using Metcal.i18n;
using Metcal.Storage;
using Vellavan.Client;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        #region Public Methods

        //Code to safely convert to double data
        public double? ConvertToDouble(string number)
        {
            // Null or empty input returns null before any parsing is tried.
            if (number == null || number.Length == 0) return null;
            double x;
            try
            {
                if (number.Contains("e") || number.Contains("E"))
                {
                    // NumberStyles.Float with the invariant culture accepts a sign, a period as
                    // the decimal point and an exponent, but no thousands separator. So "1.5E3"
                    // gives 1500, while "1,5" fails and falls through to the final return null.
                    if (Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                    {
                        return x;
                    }
                }
                else if (Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                {
                    return x;
                }
            }
            catch(Exception)
            {
                return null;
            }
            // Reached whenever TryParse fails, so text that is not a number gives null rather than
            // an exception.
            return null;
        }

        /// <summary>
        /// Converts a ppm value to percent
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        internal double? ConvertToDoublePpmToPercent(string number)
        {
            try
            {
                double? x = ConvertToDouble(number);
                // An empty or unparseable value gives null here, so only the division below can
                // add an exception.
                if (!x.HasValue) return null;

                // One percent is 10000 ppm, so a value of 50 ppm becomes 50 / 10000 = 0.005
                // percent.
                x /= 10000;
                return x;
            }
            catch(Exception e)
            {
                LogException(e, "ConvertToDoublePpmToPercent (Number: " + number + ")");
                throw;
            }
        }        

        /// <summary>
        /// Parses "name = value" lines into a dictionary with trimmed names and values. A duplicate
        /// name makes Dictionary.Add throw; the exception is logged and rethrown to the caller.
        /// </summary>
        private Dictionary<string, string> ReadVars(string vars)
        {
            StorageLogger.Log("ReadVars", LogVerbosity.Debug);
            StorageLogger.Log("  Vars: " + vars, LogVerbosity.DebugDetail);

            try
            {
                Dictionary<string, string> varList = new Dictionary<string, string>();

                // Splitting on both CR and LF with RemoveEmptyEntries handles CRLF and LF line
                // endings and skips blank lines.
                foreach (string s in vars.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] pair = s.Split('=');
                    int pairCount = pair.Count();
                    if (pairCount == 1)
                    {
                        // A line with no '=' is kept as a name whose value is null.
                        varList.Add(pair[0].Trim(), null);
                    }
                    else if (pairCount == 2)
                    {
                        varList.Add(pair[0].Trim(), pair[1].Trim());
                    }
                    else if (pairCount > 0)
                    {
                        // A line with more than one '=' keeps everything after the first '=' as
                        // the value, so "Note = a=b" gives the name "Note" and the value "a=b".
                        varList.Add(pair[0].Trim(), string.Join("=", pair, 1, pairCount - 1).Trim());
                    }
                }

                return varList;
            }
            catch(Exception e)
            {
                LogException(e, "ReadVars");
                throw;
            }
        }

        /// <summary>
        /// Builds fieldList, which maps "Table.Column" to the field's variable name. It also copies
        /// any known variable values into the prompt's fields, and then returns the whole prompt
        /// serialized and URL-encoded.
        /// </summary>
        private string ConstructPromptURL(MtsCalibration cal, PromptDto prompt, Dictionary<string, string> varList, out Dictionary<string, string> fieldList)
        {
            StorageLogger.Log("ConstructPromptURL", LogVerbosity.Debug);

            fieldList = new Dictionary<string, string>();
            //Loop through the fields to construct a querystring-formatted list of field names and their associated variables
            for (int i = 0; i < prompt.Fields.Count; i++)
            {
                PromptFieldDto field = prompt.Fields[i];
                // Fields with no variable get an empty string, which GetDictionaryValues later
                // skips. Two fields with the same table and column make Add throw.
                fieldList.Add(field.TableName + "." + field.ColumnName, field.Variable ?? "");

                //See if we have a value for this variable, and, if so, update it
                string varVal;
                if (field.Variable != null && varList.ContainsKey(field.Variable) && varList.TryGetValue(field.Variable, out varVal))
                {
                    // This changes promptDto itself, so the serialized prompt returned below
                    // carries the preset values to the form.
                    prompt.Fields[i].VariableValue = varVal;
                }
            }

            // URL-encoding as UTF-8 lets the serialized prompt be placed as one query-string value
            // in the DynamicForm URL that Prompt builds.
            return HttpUtility.UrlEncode(prompt.Serialize(), UTF8Encoding.UTF8);            
        }

        // Converts the variables passed back from the browser into properly key/value pairs
        private Dictionary<string, KeyValuePair<string, string>> GetDictionaryValues(Dictionary<string, string> fieldList, Dictionary<string, string> userValues)
        {
            try
            {
                // The result is keyed by variable name, and each value holds the "Table.Column"
                // key and the user's value. Two fields sharing one variable make the Add below
                // throw; that exception is logged and rethrown.
                Dictionary<string, KeyValuePair<string, string>> returnValues = new Dictionary<string, KeyValuePair<string, string>>();

                if (fieldList == null || userValues == null)
                {
                    // A null field list or a null set of user values gives an empty result instead
                    // of an exception.
                    return returnValues;
                }

                //Get a list of the current valid fields and then try to add the user values for each of those fields
                foreach (var field in fieldList)
                {
                    // Add valid field values to the dictionary.
                    if (!string.IsNullOrWhiteSpace(field.Value) && !string.IsNullOrWhiteSpace(field.Key) && field.Key.Contains("."))
                    {
                        // Get the value from the user prompt values using the field name as the key.
                        string value = null;
                        // A field the browser sent no value for is still returned, but with an
                        // empty string, so every variable in the prompt gets an entry.
                        if (userValues.ContainsKey(field.Key))
                        {
                            value = userValues[field.Key];
                        }

                        // If we didn't get back a value for some reason then default to empty value.
                        if (value == null)
                        {
                            value = string.Empty;
                        }

                        //Convert boolean values to SQL format
                        if (Boolean.TryParse(value, out bool bVal) && field.Key.Contains(".l"))
                        {
                            // Only columns whose key contains ".l" are treated as boolean. For
                            // example, "CallSheet.lActive" with "True" becomes "-1" and "False"
                            // becomes "0", the same form as the lActive and lDeleted checks in the
                            // queries below.
                            value = bVal ? "-1" : "0";
                        }

                        // We need the Field key set to the variable itself so that we will only pass back what was set in the prompt.
                        returnValues.Add(field.Value, new KeyValuePair<string, string>(field.Key, value));
                    }
                }

                return returnValues;
            }
            catch(Exception e)
            {
                LogException(e, "GetDictionaryValues");
                throw;
            }
        }

        /// <summary>
        /// Returns null when the prompt cannot be shown, has no usable definition, or is cancelled.
        /// The out flag wasCancelled separates a cancel (true) from the cases that fall back to
        /// EditCalibration (false).
        /// </summary>
        public IDictionary<string, KeyValuePair<string, string>> Prompt(ICalibration calibration, IAsset asset, string promptFile, string vars, bool isPrePrompt, bool showModal, out bool wasCancelled)
        {
            StorageLogger.Log("Prompt", LogVerbosity.Debug);
            StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer, LogVerbosity.DebugDetail);
            StorageLogger.Log("  promptFile: " + promptFile, LogVerbosity.DebugDetail);
            StorageLogger.Log("  vars: " + vars, LogVerbosity.DebugDetail);
            StorageLogger.Log(string.Format("  isPrePrompt: {0}", isPrePrompt), LogVerbosity.DebugDetail);
            StorageLogger.Log(string.Format("  showModal: {0}", showModal), LogVerbosity.DebugDetail);

            try
            {
                try
                {
                    StorageLogger.Log("Prompt - Checking connection...");
                    // Cancelling the reconnect counts as the user cancelling the prompt.
                    RestoreConnection();
                }
                catch (OperationCanceledException e)
                {
                    LogException(e, "Prompt operation canceled");
                    wasCancelled = true;
                    return null;
                }

                var mtsCalibration = calibration as MtsCalibration;

                // Every early return below this point reports that the user did not cancel, even
                // when no prompt was shown.
                wasCancelled = false;

                //This function assumes that the calibration has been saved, so will not prompt for an edit if no calibration number is present

                if (string.IsNullOrWhiteSpace(promptFile)) return null;

                // Resolves the prompt's name to its UID on the server. A blank UID means there is
                // no prompt definition, so the calibration editor opens instead.
                var promptUid = GetPromptUid(promptFile);

                if (string.IsNullOrWhiteSpace(promptUid))
                {
                    EditCalibration(calibration, showModal);
                    return null;
                }

                PromptDto promptDto = null;

                // MET-704/MET-898: Better check, so we no longer need TryCatch here.
                string json;
                // After its retries fail, GetPromptJson throws rather than returning, and the
                // outer catch logs and rethrows that exception.
                if (GetPromptJson(promptUid, out json))
                {
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        StorageLogger.Log("JSON is NULL for: " + promptUid, LogVerbosity.Debug);
                        EditCalibration(calibration, showModal);
                        return null;
                    }

                    promptDto = PromptDto.Deserialize(json);
                    if (promptDto == null)
                    {
                        StorageLogger.Log("Error deserializing prompt setup for: " + promptUid, LogVerbosity.Debug);
                        EditCalibration(calibration, showModal);
                        return null;
                    }

                    // A definition with no fields, or with more than 21 fields, is not shown as a
                    // form; the editor opens instead.
                    if (promptDto.Fields.Count == 0 || promptDto.Fields.Count > 21)
                    {
                        EditCalibration(calibration, showModal);
                        return null;
                    }
                }
                else
                {
                    // Default to not modal if this fails.
                    EditCalibration(calibration, false);
                    // In this branch the editor always opens non-modally, whatever showModal was
                    // set to.
                    return null;
                }

                StorageLogger.Log("All variable values: " + vars, LogVerbosity.DebugDetail);
                // Lines have the form "Name = value". Only lines whose variable is bound to a
                // prompt field are copied into varBuilder for pre-filling.
                string[] variables = vars.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var varBuilder = new StringBuilder();
                //Check each field setup to see if the user value is already known, save it if so
                //kludgy, but let's go with it for now
                foreach (PromptFieldDto field in promptDto.Fields)
                {
                    if (!string.IsNullOrWhiteSpace(field.Variable))
                    {
                        StorageLogger.Log("Preserving variable value for " + field.Variable + " (linked to " + field.ColumnName + ")...", LogVerbosity.DebugDetail);

                        foreach (string var in variables)
                        {
                            //lines look like PromptDate = D'10/26/24'
                            string[] promptVars = var.Split('=');
                            // Only lines with exactly one '=' and a trimmed name equal to the
                            // field's variable are used. For number columns (names starting with
                            // "n" and not ending in "UID"), the culture's decimal separator is
                            // changed to a period. With a comma culture, "Reading = 1,5" becomes
                            // "Reading = 1.5".
                            if (promptVars.Length == 2 && promptVars[0].Trim() == field.Variable)
                            {
                                //It's not culture specific unless it is...
                                if (field.ColumnName.StartsWith("n") && !field.ColumnName.EndsWith("UID"))
                                {
                                    //If we have a number column, it's probably safe to assume he originally entered it with commas or periods,
                                    //so see if we need to update the decimal/thousand separator to use the PTE setting
                                    varBuilder.AppendLine(var.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                                }
                                else if (field.ColumnName.StartsWith("t"))
                                {
                                    // For columns starting with "t", the value goes through
                                    // DateTimeHelper.ParseVariableDatDate, so a value such as
                                    // D'10/26/24' reaches the form in that helper's date form.
                                    varBuilder.AppendLine(promptVars[0] + "=" + DateTimeHelper.ParseVariableDatDate(promptVars[1]));
                                }
                                else
                                {
                                    // All other columns pass their line through unchanged.
                                    varBuilder.AppendLine(var);
                                }
                            }
                        }
                    }
                }
                StorageLogger.Log($"Preserved variable values: {varBuilder}", LogVerbosity.DebugDetail);

                // The rebuilt text is parsed again by ReadVars, so two matching lines for the same
                // variable make it throw.
                Dictionary<string, string> varList = ReadVars(varBuilder.ToString());
                Dictionary<string, string> fieldList;
                // fieldList is used after the browser closes to choose which returned values are
                // valid and to map each one back to its variable.
                string promptURL = ConstructPromptURL(mtsCalibration, promptDto, varList, out fieldList);
                bool promptDataSaved = false;
                // cancelCal stays true unless a promptcomplete navigation arrives, so closing the
                // browser any other way counts as a cancel.
                bool cancelCal = true;

                Dictionary<string, string> userValues = null;

                // The prompt page ends with metcal://promptcomplete?Table.Column=value&... (saved) or
                // metcal://cancel; either ends the prompt and closes its browser.
                void OnBrowserNavigation(object sender, BrowserNavigationEventArgs e)
                {
                    // The local handler captures userValues and cancelCal, so the values it sets
                    // are visible to Prompt after the wait ends.
                    if (!IsMetcalNavigation(e)) return;
                    if (e.Uri.Host.Equals("promptcomplete", StringComparison.OrdinalIgnoreCase))
                    {
                        // The query string of the completion URI holds the entered values, keyed
                        // by "Table.Column".
                        userValues = ReadNavigationValues(e.Uri);
                        cancelCal = false;
                    }
                    // Any navigation that passes the metcal check, including a cancel, is passed
                    // to CatchBrowserNavigationComplete.
                    CatchBrowserNavigationComplete(sender, e);
                }

                // MET-968 Wait for the prompt to return values before checking the prompt dataset again.
                {
                    Guid? browserUid = null;
                    try
                    {
                        // The handler is attached before the browser is created so the form cannot
                        // complete before the handler is listening.
                        _embeddedBrowser.BrowserNavigation += OnBrowserNavigation;
                        //create a browser using the url, and connect it with the FlukiumBrowser wrapper.
                        //Pop Up Driver for the fields of the Prompt.
                        browserUid = _embeddedBrowser.CreateBrowser(null, true, MetcalConfigurationManager.Instance.PromptToSelectDownloadLocation, WindowStartupLocation.CenterOwner, WindowHelper.MainWindow);

                        // If no browser is created, nothing is shown and cancelCal stays true, so
                        // Prompt reports the prompt as cancelled.
                        if (browserUid.HasValue)
                        {
                            // promptURL is already URL-encoded. The call sheet and asset UIDs, the
                            // pre-prompt flag and the access token go along so the form page can
                            // load and save its data.
                            var promptedUri = new Uri(_vellavanUri, string.Format("metcal/DynamicForm/?prompt={0}&nCallSheetUID={1}&nAssetUID={2}&pre_prompt={3}&access_token={4}", promptURL, mtsCalibration.CallSheet.nCallSheetUID, mtsCalibration.CallSheet.nAssetUID, isPrePrompt, AccessToken));

                            // Setup Title
                            string title = isPrePrompt ? L.Instance.__("Pre-Prompt") : L.Instance.__("Post-Prompt");

                            // ShowDialog blocks until the form closes. The non-modal path shows
                            // the window and then waits in the loop below.
                            if (showModal)
                            {
                                //Show the prompt to the user                            
                                _embeddedBrowser.ShowDialog(browserUid.Value, promptedUri.ToString(), title, 1200, PromptBrowserHeight);
                            }
                            else
                            {
                                //Show the prompt to the user       
                                _embeddedBrowser.Show(browserUid.Value, promptedUri.ToString(), title, false, 1200, PromptBrowserHeight);

                                // Wait until the browser is closed.
                                while (!_embeddedBrowser.IsBrowserClosed(browserUid.Value))
                                {
                                    // Polling every 100 ms while pumping pending WPF events keeps
                                    // the browser window and the navigation handler running during
                                    // the wait.
                                    System.Threading.Thread.Sleep(100);
                                    EventProcessing.WpfDoEvents();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors while showing the form are logged but not rethrown. The result
                        // then depends on whether a promptcomplete navigation was already seen.
                        LogException(e, "Showing MET/CAL Prompt");
                    }
                    finally
                    {
                        // Removing the handler and closing the browser in finally stops a later
                        // navigation from changing these captured locals after Prompt has moved
                        // on.
                        _embeddedBrowser.BrowserNavigation -= OnBrowserNavigation;

                        if (browserUid.HasValue)
                        {
                            _embeddedBrowser.CloseBrowser(browserUid.Value);
                        }
                    }
                }

                if (cancelCal)
                {
                    // A cancel returns no values and sets wasCancelled, so the caller can tell it
                    // apart from the fallback cases.
                    wasCancelled = true;
                    return null;
                }

                //Refresh the call sheet data so that we don't blow away changes to the prompt - use underlying context so we don't
                //trigger callSheetUpdatingCallback
                mtsCalibration.CallSheet = GetCallSheet(mtsCalibration.CallSheet.nCallSheetUID);
                // Both call sheet records are read again so that this object reflects what the
                // form saved, not the copies loaded before the prompt.
                mtsCalibration.CallSheetEx = GetCallSheetEx(mtsCalibration.CallSheetEx.nCallSheetExUID);

                // When the prompt includes these CallSheetResults columns, their entered values
                // and update flags are kept in the _csr_prompt_* fields for the rest of the class
                // to use.
                if (fieldList.ContainsKey("CallSheetResults.cStatus"))
                {
                    StorageLogger.Log("CallSheetResults.cStatus set by prompt data: " + userValues["CallSheetResults.cStatus"], LogVerbosity.DebugDetail);
                    _csr_prompt_cStatus_update = true;
                    _csr_prompt_cStatus = userValues["CallSheetResults.cStatus"];
                }
                if (fieldList.ContainsKey("CallSheetResults.cCallSheetResultType"))
                {
                    StorageLogger.Log("CallSheetResults.cCallSheetResultType set by prompt data: " + userValues["CallSheetResults.cCallSheetResultType"], LogVerbosity.DebugDetail);
                    _csr_prompt_cCallSheetResultType_update = true;
                    _csr_prompt_cCallSheetResultType = userValues["CallSheetResults.cCallSheetResultType"];
                }
                if (fieldList.ContainsKey("CallSheetResults.mNotes"))
                {
                    StorageLogger.Log("CallSheetResults.mNotes set by prompt data: " + userValues["CallSheetResults.mNotes"], LogVerbosity.DebugDetail);
                    _csr_prompt_mNotes_update = true;
                    _csr_prompt_mNotes = userValues["CallSheetResults.mNotes"];
                }

                StorageLogger.Log("Getting prompt values from database...");
                // Number values are changed back to the local decimal separator before being
                // matched to their variables.
                return GetDictionaryValues(fieldList, HandleNumericFieldValues(userValues));
            }
            catch (Exception e)
            {
                LogException(e, "Prompt");
                throw;
            }
        }
        /// <summary>
        /// Reverses the earlier period conversion for values coming back from the form. Only number
        /// columns are changed, and only when the current culture does not use a period as its
        /// decimal separator.
        /// </summary>
        private Dictionary<string, string> HandleNumericFieldValues (Dictionary<string, string>  userValues)
        {
            // Changes are written to a copy so the loop below can walk the original dictionary;
            // changing a dictionary during foreach would throw.
            Dictionary<string, string> revisedUserValues = new Dictionary<string, string>(userValues);
            // MET-67: Check if this user prompt/browser retrieved data includes some numeric fields. If yes, then (if the system's decimal separator is not a period), revise 
            // the corresponding data from a period to the system's decimal separator.
            if (!CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                StorageLogger.Log("Updating decimal separator for numeric values...", LogVerbosity.DebugDetail);
                foreach (var userValue in userValues)
                {
                    string[] promptValues = userValue.Key.Split('.');
                    // The key must split into exactly "Table" and "Column". For example,
                    // "Results.nReading" = "1.5" becomes "1,5" under a comma culture, while
                    // "Results.nAssetUID" and "Results.cName" are left alone.
                    if (promptValues.Length == 2 && promptValues[1].StartsWith("n") && !promptValues[1].EndsWith("UID"))
                    {
                        revisedUserValues[userValue.Key] = userValue.Value.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        StorageLogger.Log("Replaced value for " + userValue.Key + ": " + revisedUserValues[userValue.Key], LogVerbosity.DebugDetail);
                    }
                }
            }
            return revisedUserValues;
        }

        /// <summary>
        /// Asks the server for the next maintenance date of a call sheet. The request is retried
        /// until the reply parses as a date or five attempts are used, and a FormatException is
        /// thrown if none parses.
        /// </summary>
        private DateTime GetCalDueDate(Guid callSheetUID, double utcOffset, DateTime? maintDate = null)
        {
            StorageLogger.Log("GetCalDueDate", LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  ID: {0}", callSheetUID), LogVerbosity.DebugDetail);
            StorageLogger.Log(string.Format("  utcOffset: {0}", utcOffset), LogVerbosity.DebugDetail);
            StorageLogger.Log(string.Format("  maintDate: {0}", maintDate), LogVerbosity.DebugDetail);
            try
            {
                var calDueDate = new DateTime();

                string data = string.Empty;
                // Five attempts in all. A download that throws is not retried; it goes to the
                // catch block, where it is logged and rethrown.
                int tryCount = 5;
                bool parsed = false;

                //Do this a couple times give a chance for it to recover
                do
                {
                    RestoreConnection();
                    using (MtsWebClient wc = new MtsWebClient())
                    {
                        // maintDate is sent as UTC, with utcOffset passed separately for the
                        // server to use.
                        string dateString = DateTimeHelper.GetDateTimeAsString(maintDate?.ToUniversalTime());

                        wc.UseDefaultCredentials = true; //allow node authentication.....root can still get it.
                        wc.Headers.Add("AccessToken", AccessToken);

                        Uri u = new Uri(_vellavanUri, string.Format("/Remote/CalculateNextMaintenance?id={0}&utcOffset={1}&maintDate={2}", callSheetUID, utcOffset, dateString));

                        byte[] buffer = wc.DownloadData(u);
                        data = UTF8Encoding.UTF8.GetString(buffer);
                        tryCount--;
                    }

                    // The reply is tried with the invariant culture first and then with the
                    // current culture, so both forms are accepted.
                    if (!IsResponseUnexpected(data) && 
                        (DateTime.TryParse(data, CultureInfo.InvariantCulture, DateTimeStyles.None, out calDueDate) ||
                        DateTime.TryParse(data, CultureInfo.CurrentCulture, DateTimeStyles.None, out calDueDate)))
                    {
                        parsed = true;
                        break;
                    }
                } while (tryCount > 0);

                if(!parsed)
                {
                    // Reached only when all five replies were unexpected or could not be parsed as
                    // dates.
                    throw new FormatException("The response was not recognized as a valid DateTime");
                }
                
                StorageLogger.Log(string.Format("CalDueDate: {0}", calDueDate), LogVerbosity.DebugDetail);
                return calDueDate;
            }
            catch (Exception e)
            {
                LogException(e, "GetCalDueDate");
                throw;
            }
        }

        /// <summary>
        /// Fetches the prompt definition JSON by UID, retrying up to five times while the reply is
        /// unexpected. The shown code either returns true with the reply or throws, and the caller
        /// checks for a blank reply itself.
        /// </summary>
        private bool GetPromptJson(string promptUid, out string json)
        {
            StorageLogger.Log("GetPromptJson", LogVerbosity.Debug);
            StorageLogger.Log("  ID: " + promptUid, LogVerbosity.DebugDetail);
            try
            {
                string strData = string.Empty;
                int tryCount = 5;

                do
                {

                    RestoreConnection();
                    using (MtsWebClient wc = new MtsWebClient())
                    {
                        wc.UseDefaultCredentials = true; //allow node authentication.....root can still get it.
                        wc.Headers.Add("AccessToken", AccessToken);

                        Uri u = new Uri(_vellavanUri, "/Remote/GetPrompt?promptUid=" + promptUid);

                        byte[] buffer = wc.DownloadData(u);
                        strData = UTF8Encoding.UTF8.GetString(buffer);
                        tryCount--;
                    }
                } while (IsResponseUnexpected(strData) && tryCount > 0);

                // After the last attempt, a reply that is still unexpected becomes a
                // FormatException, which is logged and rethrown.
                if(IsResponseUnexpected(strData))
                {
                    throw new FormatException("Could not retrieve prompt information from the database");
                }

                StorageLogger.Log("Prompt data: " + strData, LogVerbosity.DebugDetail);

                // The raw reply is returned as it is; PromptDto.Deserialize in Prompt is what
                // checks it.
                json = strData;

                return true;
            }
            catch (Exception e)
            {
                LogException(e, "GetPromptJson");
                throw;
            }
        }

        /// <summary>
        /// Resolves a prompt name to its UID with the same five-attempt retry. The reply text
        /// itself is returned as the UID.
        /// </summary>
        private string GetPromptUid(string promptName)
        {
            StorageLogger.Log("GetPromptUid", LogVerbosity.Debug);
            StorageLogger.Log("  Name: " + promptName, LogVerbosity.DebugDetail);
            try
            {
                string strData = string.Empty;
                int tryCount = 5;
                do
                {
                    RestoreConnection();
                    using (MtsWebClient wc = new MtsWebClient())
                    {
                        wc.UseDefaultCredentials = true; //allow node authentication.....root can still get it.
                        wc.Headers.Add("AccessToken", AccessToken);

                        // Encoding the name keeps characters such as spaces or '&' in a prompt
                        // name from breaking the query string.
                        string encodedPromptName = HttpUtility.UrlEncode(promptName);
                        StorageLogger.Log("Encoded prompt name: " + encodedPromptName, LogVerbosity.DebugDetail);

                        Uri u = new Uri(_vellavanUri, "/Remote/GetPromptUid?promptName=" + encodedPromptName);

                        byte[] buffer = wc.DownloadData(u);
                        strData = UTF8Encoding.UTF8.GetString(buffer);
                        tryCount--;
                    }
                } while (IsResponseUnexpected(strData) && tryCount > 0);

                if(IsResponseUnexpected(strData))
                {
                    throw new FormatException("Could not retrieve prompt uid from name: " + promptName);
                }

                StorageLogger.Log("Prompt uid: " + strData, LogVerbosity.DebugDetail);
                // The text is not checked as a GUID here; Prompt only checks that it is not blank.
                return strData;
            }
            catch(Exception e)
            {
                LogException(e, "GetPromptUid");
                throw;
            }
        }

        //ignore any navigation between MET/TEAM and Browser data local
        private bool IgnoreNavigation(string uriHost)
        {
            // Compares case-insensitively by lowering the host first, so "PingSuccess" and
            // "pingsuccess" both match.
            return uriHost.ToLower().Equals("pingsuccess")
                   || uriHost.ToLower().Equals("pingfailure")
                   || uriHost.ToLower().Equals("timeout")
                   || uriHost.ToLower().Equals("ieframe.dll");
        }

        /*For use with converted MET|TEAM procedures that were created after MET|CAL 32, so no Tvim templates.
        * Returns the procedure name of a legacy procedure (e.g. user would not have touched this procedure since converting to MET|TEAM9).
        * Returns null if the tpd corresponds to a Tvim procedure (null or non-null return indicates whether to display a warning icon and message).
        */
        public string GetLegacyProcName(string tpdUid)
        {
            StorageLogger.Log("GetLegacyProcName", LogVerbosity.Debug);
            StorageLogger.Log("  ID: " + tpdUid, LogVerbosity.DebugDetail);
            try
            {
                Guid tpdid;
                // A UID that is not a GUID shows an error dialog and returns null, the same result
                // as "not a legacy procedure".
                if (!Guid.TryParse(tpdUid, out tpdid))
                {
                    MCMessageBox.ShowErrorDialog(string.Format(L.Instance.__("FAILED_PARSING_VALUE"), "GetLegacyProcName", "Type Procedure Default UID", tpdUid), null);
                    return null;
                }

                // Rows count only when they are active and not deleted, using the same 0 /
                // non-zero flag form as the other queries.
                TypeProcedureDefault tpd = dataContext.TypeProcedureDefaults
                    .Where(t => t.nTypeProcedureDefaultUID == tpdid && t.lDeleted == 0 && t.lActive != 0)
                    .FirstOrDefault();

                if (tpd == null) return null;

                Procedure proc = dataContext.Procedures
                    .Where(p => p.nProcedureUID == tpd.nProcedureUID && p.lDeleted == 0 && p.lActive != 0)
                    .FirstOrDefault();

                if (proc == null) return null;

                // A procedure linked to an attachment template gives null, so only procedures
                // without one return a name.
                if (proc.nAttTemplateUID != null) return null;

                return proc.cProcedureName;
            }
            catch (Exception ex)
            {
                // Query failures are logged and return null instead of being passed to the caller.
                LogException(ex, "GetLegacyProcName");                
                return null;
            }                       
        }

        #endregion Public Methods
        #region Configuration Files

        /// <summary>
        /// Uploads a MtCalApp.exe.config file to the database.
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="computerName"></param>
        /// <param name="friendlyName"></param>
        /// <param name="notes"></param>
        /// <returns></returns>
        public bool UploadConfigFile(string sourcePath, string computerName, string friendlyName, string notes)
        {
            StorageLogger.Log("UploadConfigFile", LogVerbosity.Debug);
            StorageLogger.Log("  Path: " + sourcePath, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Workstation: " + friendlyName, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Notes: " + notes, LogVerbosity.DebugDetail);

            try
            {
                // A missing source file raises FileNotFoundException, which the catch below logs
                // and rethrows.
                if (!File.Exists(sourcePath))
                {
                    throw new FileNotFoundException();
                }

                // Check if a site has associated to the local config
                string localPrefix = "";
                if (string.IsNullOrWhiteSpace(computerName))
                {
                    // A blank computer name returns false without uploading anything.
                    return false;
                }

                // construct info:
                string cMD5 = Selmetra.Calibration.Encryption.Encryption.ComputeMD5ForFile(sourcePath);
                string cFileName = Path.GetFileName(sourcePath);
                var fi = new FileInfo(sourcePath);
                // The whole file is read as text and stored along with its MD5 hash and file name,
                // and an empty site prefix is passed.
                string cFileInfo = File.ReadAllText(fi.FullName);

                UploadConfigFileToDB(cFileInfo, cMD5, localPrefix, cFileName, computerName, friendlyName, notes);

                return true;
            }
            catch (Exception e)
            {
                LogException(e, "UploadConfigFile");
                throw;
            }
        }


        /// <summary>
        /// Deletes associated config files. There could be multiple config files from the client's workstation.
        /// </summary>
        /// <param name="computerName"></param>
        /// <param name="workstationFriendlyName"></param>
        /// <returns></returns>
        public bool DeleteConfigFiles(string computerName, string workstationFriendlyName)
        {
            StorageLogger.Log("DeleteConfigFiles", LogVerbosity.Debug);
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Workstation: " + workstationFriendlyName, LogVerbosity.DebugDetail);

            bool success = true;

            // Check object param:
            if (string.IsNullOrWhiteSpace(computerName) || string.IsNullOrWhiteSpace(workstationFriendlyName)) return success;

            try
            {
                // Matches rows by trimmed computer and workstation names. Every matching row is
                // removed, whatever its deleted or active flags.
                var configFiles_temp = dataContext.ConfigFiles.Where(ConfigFiles => ConfigFiles.cComputerName == computerName.Trim() && ConfigFiles.cWorkstationName == workstationFriendlyName.Trim()).ToList();

                if (configFiles_temp.Count > 0)
                {
                    foreach (var item in configFiles_temp)
                    {
                        dataContext.DeleteObject(item);
                    }

                    // All the deletions are saved in one SaveChanges call, and only when at least
                    // one row matched.
                    SaveChanges("delete config files");
                }

            }
            catch (Exception e)
            {
                LogException(e, "DeleteConfigFiles");
                // A failure is logged and shown to the user, then reported as false instead of
                // thrown.
                MCMessageBox.ShowErrorDialog("ERROR_DELETING_CONFIG_FILES");
                success = false;
            }
            return success;
        }



        /// <summary>
        /// Downloads a configuration file from EMX and places it in the destination file's directory.
        /// </summary>
        /// <param name="destPath"></param>
        /// <param name="computerName"></param>
        /// <param name="friendlyName"></param>
        /// <returns></returns>
        public object DownloadConfigFile(string destPath, string computerName, string friendlyName)
        {
            StorageLogger.Log("DownloadConfigFile", LogVerbosity.Debug);
            StorageLogger.Log("  Path: " + destPath, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.DebugDetail);
            StorageLogger.Log("  Workstation: " + friendlyName, LogVerbosity.DebugDetail);

            try
            {
                ConfigFile configFile = null;

                //Check if we have a valid computer name
                if (string.IsNullOrWhiteSpace(computerName) || string.IsNullOrWhiteSpace(friendlyName)) return null;


                // Only the file name part of destPath is matched, so the same stored file can be
                // written to any folder.
                string cFileName = Path.GetFileName(destPath);
                configFile = dataContext.ConfigFiles
                        .Where(cf => cf.cFileName == cFileName && cf.cComputerName == computerName && cf.cWorkstationName == friendlyName && cf.lDeleted == 0 && cf.lActive != 0)
                        .FirstOrDefault();

                // No active, non-deleted match for this file, computer and workstation gives null.
                if (configFile == null) return null; //Could just throw FileNotFound as well.                 

                //Now we try to download.....                
                try
                {
                    //first delete the current file, if it exists.
                    if (File.Exists(destPath))
                    {
                        File.Delete(destPath);
                    }
                    // The stored bytes are written as they are, replacing any file already at
                    // destPath.
                    File.WriteAllBytes(destPath, configFile.iFile.ToArray());
                }
                catch (Exception e)
                {
                    LogException(e, "DownloadConfigFile (write)");
                    return null;
                }

                // The database row is returned as object. Null means the names were blank, no row
                // was found, or the file could not be written.
                return configFile;
            }
            catch (Exception e)
            {
                LogException(e, "DownloadConfigFile");
                return null;
            }
        }

        #endregion
    }
}
