/*
 * Provides the connection and support routines of MtsMetcalStorage: local result calculations,
 * database saves, HTTP calls to the VELLAVAN server, and exception logging. RemoveRetakenPoints,
 * the DeterminePassFail overloads and SetStartEndVague work only on the points and call sheet
 * results passed to them. IsCalProc, SaveChanges and GetOrCreateUnitUID use the shared dataContext
 * and local caches. PostData and the MtsWebClient calls send the shared AccessToken header to
 * paths under _vellavanUri. RestoreConnection pings the server until it answers or the user
 * cancels, then signs in again if HasConnectivity cleared the session, so other calls can assume a
 * live session once it returns.
 */
using Selmetra.Calibration;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using GuidHelper;
using Metcal.i18n;
using Metcal.Storage;
using Vellavan.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Versioning;
using System.Text;
using System.Web;
using System.Windows;
using Point = Vellavan.Client.Point;

namespace Vellavan.Storage
{
  // ReSharper disable IdentifierTypo
  // ReSharper disable CommentTypo
  public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
  {
    /// <summary>
    /// Remove MET/CAL retaken points because MET/TEAM only supports points results you should never delete&mdash;instead you should end date the old one and creat a new one
    /// </summary>
    /// <param name="points"></param>
    /// <param name="pointExStringList"></param>
    static void RemoveRetakenPoints(ref List<Point> points, List<PointExString> pointExStringList)
    {
      // Mutates the caller's list in place through the ref parameter; pointExStringList only
      // decides which UIDs go.
      StorageLogger.Log("RemoveRetakenPoints", LogVerbosity.Info);

      try
      {
        // Newest entries come first, so the first entry seen for each group and unit is the latest
        // attempt and is kept. For example, three entries for one group and unit added at 10:00,
        // 10:05 and 10:10 keep 10:10 and mark the other two for removal.
        var sortedPointExStringList = pointExStringList.OrderByDescending(x => x.tAddTime);
        var locationsTested = new List<string>();
        var idsForRemoval = new List<Guid>();
        foreach (var pex in sortedPointExStringList)
        {
          // get the group name and unit number where the point was executed
          var groupNameWithUnitNumber = pex.cField009 + pex.cField010;
          if (!locationsTested.Contains(groupNameWithUnitNumber))
          {
            locationsTested.Add(groupNameWithUnitNumber);
          }
          else
          {
            // if we already have an entry for this point group name and unit number, this point is a retake and should be removed
            idsForRemoval.Add(pex.nPointUID);
          }
        }

        // Skips the scan of points when no retakes were found.
        if (idsForRemoval.Count > 0)
        {
          // Walks backwards so RemoveAt never shifts an index that has not been visited yet.
          for (var i = points.Count - 1; i >= 0; i--)
          {
            var point = points[i];
            if (idsForRemoval.Contains(point.nPointUID))
            {
              points.RemoveAt(i);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Logs and rethrows, so the caller's list may be partly filtered if the failure happened
        // during removal.
        StorageLogger.Log("RemoveRetakenPoints exception", LogVerbosity.Error);
        StorageLogger.Log(ex, true);
        throw;
      }
    }

    /// <summary>
    /// Determine if the procedure proqided is a Calibration or Cal / Repair (not a Maintenance procedure or some other type).
    /// </summary>
    /// <param name="nProcedureUID"></param>
    /// <returns></returns>
    bool IsCalProc(Guid nProcedureUID)
    {
      StorageLogger.Log("IsCalProc", LogVerbosity.Info);
      // Answers from the calprocs cache when this procedure was looked up before, avoiding another
      // query.
      if (calprocs.ContainsKey(nProcedureUID))
      {
        return calprocs[nProcedureUID];
      }
      try
      {
        // A procedure counts only if it is not deleted, is active, and its type is CALIBRATION or
        // CAL_REPAIR; the first match is enough.
        var res = dataContext.Procedures.Where(p => p.nProcedureUID == nProcedureUID && p.lDeleted == 0 && p.lActive != 0 && (p.cProcedureType == CALIBRATION || p.cProcedureType == CAL_REPAIR)).FirstOrDefault();
        // Checked again before Add so an entry already present does not make Add throw.
        if (!calprocs.ContainsKey(nProcedureUID))
        {
          calprocs.Add(nProcedureUID, res != null);
        }
        if (res == null)
        {
          return false;
        }
        else
        {
          return true;
        }
      }
      catch
      {
        // A failed query returns false without caching it, so the next call queries again.
        return false;
      }
    }

    /// <summary>
    /// The pass/fail status of the asset or calpoint is based on the worst status of any point or as left callsheetresult
    /// </summary>
    /// <param name="activeCallSheetResults"></param>
    /// <returns></returns>
    static string DeterminePassFail(IEnumerable<CallSheetResult> activeCallSheetResults)
    {
      StorageLogger.Log("DeterminePassFail (activeCallSheetResults)", LogVerbosity.Info);
      try
      {
        // Only as-left or found-left results decide the status when any exist.
        var asLeft = activeCallSheetResults.Where(x => x.cCallSheetResultType == AS_LEFT || x.cCallSheetResultType == FOUND_LEFT);
        // With no as-left or found-left results, every active result is used instead.
        if (asLeft.Count() == 0)
        {
          asLeft = activeCallSheetResults;
        }
        // Checks run from worst to best status, so the first match wins: one FAIL among ten PASS
        // results returns FAIL. An empty input matches nothing and returns PASS.
        if (asLeft.Any(x => x.cStatus == FAIL))
        {
          return FAIL;
        }

        if (asLeft.Any(x => x.cStatus == FAIL_INDETERMINATE))
        {
          return FAIL_INDETERMINATE;
        }

        if (asLeft.Any(x => x.cStatus == INDETERMINATE))
        {
          return INDETERMINATE;
        }

        if (asLeft.Any(x => x.cStatus == PASS_INDETERMINATE))
        {
          return PASS_INDETERMINATE;
        }

        return PASS;
      }
      catch (Exception ex)
      {
        StorageLogger.Log("DeterminePassFail (activeCallSheetResults) exception", LogVerbosity.Error);
        StorageLogger.Log(ex, true);
        throw;
      }
    }

    /// <summary>
    /// The pass/fail status of the asset or calpoint is based on the worst status of any point or as left callsheetresult
    /// </summary>
    /// <param name="status"></param>
    /// <returns></returns>
    string DeterminePassFail(ushort status)
    {
      StorageLogger.Log("DeterminePassFail (status)", LogVerbosity.Info);
      StorageLogger.Log(string.Format("  Status: {0}", status), LogVerbosity.Debug);
      // Maps a numeric status from 1 (PASS) through 5 (FAIL); 0 and any value above 5 fall to the
      // default and also return FAIL.
      switch (status)
      {
        case 1:
          return PASS;
        case 2:
          return PASS_INDETERMINATE;
        case 3:
          return INDETERMINATE;
        case 4:
          return FAIL_INDETERMINATE;
        case 5:
        default:
          return FAIL;
      }
    }

    /// <summary>
    /// The pass/fail status of the asset or calpoint is based on the worst status of any point or as left callsheetresult
    /// </summary>
    /// <param name="activePoints"></param>
    /// <returns></returns>
    string DeterminePassFail(IEnumerable<Point> activePoints)
    {
      StorageLogger.Log("DeterminePassFail (activePoints)", LogVerbosity.Info);
      try
      {
        // Same worst-first order as the call sheet overload, applied to each point's
        // cPointPassFailStatus; no points means PASS.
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

        if (activePoints.Any(x => x.cPointPassFailStatus == PASS_INDETERMINATE))
        {
          return PASS_INDETERMINATE;
        }

        return PASS;
      }
      catch (Exception ex)
      {
        LogException(ex, "DeterminePassFail (activePoints)");
        throw;
      }
    }

    /// <summary>
    /// Set the start/end dates of the specified callsheetresult to the start/end times of the specified collection of points
    /// </summary>
    /// <param name="activePoints"></param>
    /// <param name="csr"></param>
    void SetStartEndVague(List<Point> activePoints, CallSheetResult csr)
    {
      StorageLogger.Log("SetStartEndVague", LogVerbosity.Info);
      try
      {
        // Only points whose time is set and whose year is after 1970 count, so unset or epoch
        // times are ignored. Points at 09:00, 09:30 and one dated 1970 give a start of 09:00.
        var startTimes = activePoints.Where(p => p.tPointDateTime.HasValue &&
                                            p.tPointDateTime.Value.Year > 1970)
                                            .Select(p => p.tPointDateTime.Value);
        // When no point qualifies, tStartTime keeps its existing value; the same holds for
        // tEndTime below.
        if (startTimes.Count() > 0) csr.tStartTime = startTimes.Min();

        // Uses the same filter as the start times; the latest qualifying time, 09:30 in the
        // example above, becomes the end time.
        var endTimes = activePoints.Where(p => p.tPointDateTime.HasValue &&
                                          p.tPointDateTime.Value.Year > 1970)
                                          .Select(p => p.tPointDateTime.Value);
        if (endTimes.Count() > 0) csr.tEndTime = endTimes.Max();
      }
      catch (Exception ex)
      {
        LogException(ex, "SetStartEndVague");
        throw;
      }
    }

    /// <summary>
    /// Save the changes to the database
    /// </summary>
    /// <param name="context"></param>
    void SaveChanges(string context)
    {
      StorageLogger.Log("SaveChanges (context: " + context + ")", LogVerbosity.Info);
      try
      {
        // DataServiceContext.Timeout is in seconds, so a save may run up to 15 minutes.
        dataContext.Timeout = 900;
        StorageLogger.Log("dataContext.SaveChanges - start", LogVerbosity.Debug);
        // Batch mode sends every pending change on dataContext in one request.
        dataContext.SaveChanges(SaveChangesOptions.Batch);
        StorageLogger.Log("dataContext.SaveChanges - complete", LogVerbosity.Debug);
      }
      catch (DataServiceRequestException e)
      {
        LogException(e, "SaveChanges (context: " + context + ") data service request");
        // Callers get the inner exception when there is one, otherwise the original
        // DataServiceRequestException is rethrown.
        if (e.InnerException != null)
          throw (e.InnerException);
        throw;
      }
    }

    /// <summary>
    /// Get the Unit UID of the specified prefix and base unit from the local cache, or create a new one (and theoretically store it remotely) if it is not found
    /// </summary>
    /// <param name="prefix"></param>
    /// <param name="baseUnit"></param>
    /// <param name="nFacilityUID">Who is going to use the new unit?</param>
    /// <param name="nUserUID">Who is creating the new unit?</param>
    /// <returns></returns>
    internal Guid GetOrCreateUnitUID(string prefix, string baseUnit, Guid nFacilityUID, Guid nUserUID)
    {
      StorageLogger.Log(string.Format("GetOrCreateUnitUID - Prefix: '{0}' Base Unit: '{1}'", prefix ?? "null", baseUnit ?? "null"), LogVerbosity.Debug);
      try
      {

        // Both parts are converted before the lookup, so the cache and any upsert use the same
        // converted strings.
        var utf8prefix = EncodingHelper.ToUtf8Enc(prefix);
        var utf8baseUnit = EncodingHelper.ToUtf8Enc(baseUnit);
        StorageLogger.Log(string.Format("ToUTF8 - Prefix: '{0}' Base Unit: '{1}'", utf8prefix ?? "null", utf8baseUnit ?? "null"), LogVerbosity.Debug);

        //query local cache for unit
        var uid = GetCachedUnitUID(utf8prefix, utf8baseUnit);
        //if not found...
        if (GuidHandler.IsNewRecord(uid))
        {
          StorageLogger.Log("Unit UID was not found - creating or updating unit...", LogVerbosity.Debug);
          //create unit common fields and upsert
          uid = UpsertUnit(utf8prefix, utf8baseUnit, nFacilityUID, nUserUID).nUnitUID;
        }
        StorageLogger.Log(string.Format("Unit UID: {0}", uid), LogVerbosity.Debug);
        return uid;
      }
      catch (Exception ex)
      {
        // The context string is logged with the unconverted prefix and base unit.
        LogException(ex, "GetOrCreateUnitUID (Prefix: " + prefix + " Base Unit: " + baseUnit);
        throw;
      }
    }

    /// <summary>
    /// Post data to the specified URI
    /// </summary>
    /// <param name="uri"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    string PostData(string uri,
                    string data,
                    string responseType = null)
    {
      StorageLogger.Log("PostData", LogVerbosity.Info);
      StorageLogger.Log("  URI: " + uri, LogVerbosity.Debug);
      StorageLogger.Log("  Response type: " + responseType, LogVerbosity.Debug);
      try
      {

        // Each attempt resets the response to "-1" before sending.
        var response = string.Empty;
        var retryCount = 5;
        do
        {
          response = "-1";
          StorageLogger.Log("PostData() to " + uri + " --> " + data, LogVerbosity.Debug);
          // A fresh request is built on each attempt because an HttpWebRequest can be sent only
          // once.
          var postUrl = (HttpWebRequest)WebRequest.Create(uri);
          postUrl.Accept = responseType;
          postUrl.UseDefaultCredentials = true;
          postUrl.Method = "POST";
          postUrl.Timeout = 900000; // 15 minutes
          postUrl.KeepAlive = false;
          // ContentLength must be set before the request stream is opened; it is the UTF-8 byte
          // count, not the character count.
          byte[] bytes = Encoding.UTF8.GetBytes(data);
          postUrl.ContentLength = bytes.Length;

          using (var stream = postUrl.GetRequestStream())
          {
            stream.Write(bytes, 0, bytes.Length);
          }

          StorageLogger.Log("Data sent - getting response...", LogVerbosity.Debug);
          try
          {
            // Failures while reading the reply are logged but not thrown, so the attempt ends with
            // response still "-1".
            var objResponse = (HttpWebResponse)postUrl.GetResponse();
            using (var mtsWebResponseStream = objResponse.GetResponseStream())
            {
              using (var streamReader = new StreamReader(mtsWebResponseStream))
              {
                response = streamReader.ReadToEnd();
              }
            }

            objResponse.Close();
          }
          catch (WebException webex)
          {
            LogException(webex);
          }
          catch (Exception ex)
          {
            LogException(ex, "Post Data (get response)");
          }
          retryCount--;
        }
        while (IsResponseUnexpected(response) && retryCount > 0);

        StorageLogger.Log("Response received --> " + response, LogVerbosity.Debug);

        return response;
      }
      catch (Exception ex)
      {
        LogException(ex, "PostData");
        throw;
      }
    }

    /// <summary>
    /// Treats a reply as invalid only when it contains an HTML DOCTYPE declaration; any other text,
    /// including "-1", passes.
    /// </summary>
    bool IsResponseUnexpected(string val)
    {
      // The log entry is cut to the first 256 characters plus an ellipsis for long replies.
      StorageLogger.Log("Verifying response: " + (val.Length > 256 ? val.Substring(0, 256) + "..." : val), LogVerbosity.Debug);

      if (val.Trim().Contains("<!DOCTYPE html PUBLIC"))
      {
        StorageLogger.Log("The response appears to be invalid!", LogVerbosity.Debug);
        return true;
      }

      return false;
    }

    /// <summary>
    /// When the server sent a response body with the error, that body is written to the exception
    /// log; otherwise the exception text is.
    /// </summary>
    void LogException(WebException webex)
    {
      StorageLogger.Log("Web exception", LogVerbosity.Error);
      StorageLogger.Log(webex, true);
      if (webex.Response != null)
      {
        using (var stream = webex.Response.GetResponseStream())
        {
          using (var reader = new StreamReader(stream))
          {
            var message = reader.ReadToEnd();
            LogMessage(message, "WEB EXCEPTION");
          }
        }
      }
      else
      {
        LogMessage(webex.ToString(), "WEB EXCEPTION");
      }
    }

    /// <summary>
    /// Log MET/TEAM messages to the vellavan_exceptions.log file
    /// </summary>
    /// <param name="message"></param>
    /// <param name="context"></param>
    public void LogMessage(string message, string context)
    {
      try
      {
        // Opens the file in append mode, so each call adds one delimited block after earlier
        // entries.
        using (var w = new StreamWriter(Path.Combine(MetcalPath.LogFilesPath(), "vellavan_exceptions.log"), true))
        {
          w.WriteLine("================= BEGIN " + context + " =================");
          w.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
          w.WriteLine(message);
          w.WriteLine("================== END " + context + " ==================");
        }
      }
      catch { }
    }

    /// <summary>
    /// Log MET/TEAM exceptions to the vellavan_exceptions.log file
    /// </summary>
    /// <param name="ex"></param>
    /// <param name="context"></param>
    public void LogException(Exception ex, string context)
    {
      StorageLogger.Log(context + " exception", LogVerbosity.Error);
      StorageLogger.Log(ex, true);
      try
      {
        using (var w = new StreamWriter(Path.Combine(MetcalPath.LogFilesPath(), "vellavan_exceptions.log"), true))
        {
          // The context line is written above the block; only exception messages and the stack
          // trace are kept, not the full exception text.
          if (context != null) w.WriteLine(context);
          w.WriteLine("================= BEGIN EXCEPTION =================");
          w.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
          w.WriteLine(ex.Message);
          w.WriteLine("================== END EXCEPTION ==================");
          // Only one level of inner exception is written.
          if (ex.InnerException != null)
          {
            w.WriteLine();
            w.WriteLine("================= BEGIN INNER EXCEPTION =================");
            w.WriteLine(ex.InnerException.Message);
            w.WriteLine("================== END INNER EXCEPTION ==================");
          }
          if (ex.StackTrace != null)
          {
            w.WriteLine();
            w.WriteLine("================= BEGIN STACK TRACE =================");
            w.WriteLine(ex.StackTrace);
            w.WriteLine("================== END STACK TRACE ==================");
          }
        }
      }
      catch { }
    }
    /// <summary>
    /// Perform a very quick low-level check on connectivity to the VELLAVAN server using "ping"
    /// </summary>
    /// <returns></returns>
    private bool HasConnectivity()
    {
      // A WebException or other failure returns false. Any completed reply returns true, even when
      // the reply is not "0".
      using (var mtsRequestInfo = new MtsWebClient())
      {
        try
        {
          mtsRequestInfo.UseDefaultCredentials = true;
          mtsRequestInfo.Headers.Add("AccessToken", AccessToken);
          var response = mtsRequestInfo.DownloadString(new Uri(_vellavanUri, "metcal/Ping"));
          // "0" means the session is still valid and nothing changes.
          if (response.Equals("0"))
          {
            // success
          }
          else
          {
            // Any other reply clears the session and license state but still returns true, so
            // RestoreConnection leaves its retry loop and signs in again because signedIn is now
            // false.
            signedIn = false;
            AccessToken = null;
            SessionId = null;
            _licenseAllocated = false;
          }
        }
        catch (WebException webex)
        {
          LogException(webex);
          return false;
        }
        catch (Exception ex)
        {
          LogException(ex, "HasConnectivity - Ping");
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Returns false when the request fails or no attempt returns an integer.
    /// </summary>
    private bool GetWinAuthEnabledSetting()
    {
      StorageLogger.Log("GetWinAuthEnabledSetting", LogVerbosity.Info);
      var status = false;

      using (var wc = new MtsWebClient())
      {
        wc.UseDefaultCredentials = true;
        wc.Headers.Add("AccessToken", AccessToken);
        try
        {
          var response = string.Empty;
          var value = 0;
          var retryCount = 5;
          do
          {
            // The same client is reused for all attempts.
            response = wc.DownloadString(new Uri(_vellavanUri, "Remote/WinAuthEnabled"));
            retryCount--;
            if (IsResponseUnexpected(response) || !int.TryParse(response, out value))
            {
              // In a do-while, continue jumps to the retryCount test, so an HTML or non-numeric
              // reply is retried up to five attempts in all.
              continue;
            }
            break;
          }
          while (retryCount > 0);

          StorageLogger.Log("Win Auth Response: " + response, LogVerbosity.Debug);
          // A failed TryParse leaves value at 0, so any reply that is not the integer 1 gives
          // false.
          status = (value == 1); // 1 = true. 0 = false.
        }
        catch (Exception ex)
        {
          LogException(ex, "GetWinAuthEnabledSetting");
        }
        return status;
      }
    }

    /// <summary>
    /// Returns 0 when no attempt gives an integer; a thrown request error is logged and rethrown.
    /// </summary>
    private int GetVellavanRemoteEndpointsVersion()
    {
      StorageLogger.Log("GetVellavanRemoteEndpointsVersion", LogVerbosity.Info);
      try
      {
        var value = 0;
        var response = string.Empty;
        var retryCount = 5;
        do
        {
          // Each attempt uses a new client with the current AccessToken.
          using (var wc = new MtsWebClient())
          {
            wc.UseDefaultCredentials = true;
            wc.Headers.Add("AccessToken", AccessToken);
            response = wc.DownloadString(new Uri(_vellavanUri, "Remote/GetApiVersion"));
            retryCount--;
          }
        }
        while ((IsResponseUnexpected(response) || !int.TryParse(response, out value)) && retryCount > 0);

        if (value > 0)
        {
          StorageLogger.Log(string.Format("Remote Endpoints Version Response: {0}", value), LogVerbosity.Debug);
        }

        return value;
      }
      catch (Exception ex)
      {
        LogException(ex, "GetVellavanRemoteEndpointsVersion");
        throw;
      }
    }

    /// <summary>
    /// Only an exact match counts as valid.
    /// </summary>
    private bool IsVellavanVersionValid(int vellavanVersion, int expectedVellavanVersion)
    {
      return vellavanVersion == expectedVellavanVersion;
    }

    private MessageBoxResult ShowConnectionError()
    {
      // The message shows the server URI and offers Retry and Cancel, with Retry as the default
      // button.
      var userResponse = MCMessageBox.ShowDialog(
                                                string.Format(L.Instance.__("SERVER_ERR_RETRY_CANCEL"), "MET/TEAM", _vellavanUri),
                                                "METCAL_ERROR",
                                                MBImage.Error,
                                                (MBButton.Retry | MBButton.Cancel),
                                                MBButton.Retry,
                                                MBButton.None,
                                                MBButtonOption.ButtonOptionEnable,
                                                MBButtonOption.ButtonOptionDefault);

      // The result is Retry only when the returned value is the Retry button;
      // any other value is treated as Cancel.
      return userResponse == MBButton.Retry ? MessageBoxResult.OK : MessageBoxResult.Cancel;
    }

    /// <summary>
    /// Re-allocate the license from the License Manager!
    /// </summary>
    private void ReallocateLicense()
    {
      StorageLogger.Log("ReallocateLicense", LogVerbosity.Debug);
      using (var mtsRequestInfo = new MtsWebClient())
      {
        try
        {
          mtsRequestInfo.UseDefaultCredentials = true;
          mtsRequestInfo.Headers.Add("AccessToken", AccessToken);
          // The machine name is URL-encoded as UTF-8; the user id is added as it is.
          var response = mtsRequestInfo.DownloadString(new Uri(_vellavanUri, "metcal/ReallocateLicense?workstation=" + HttpUtility.UrlEncode(Environment.MachineName, Encoding.UTF8) + "&userId=" + UserId));
          // The reply is compared without regard to case, so "true", "True" and "TRUE" all count
          // as success.
          if (response.ToUpper().Equals("TRUE"))
          {
            StorageLogger.Log("ReallocateLicense succeeded!", LogVerbosity.Debug);
            _licenseAllocated = true;
          }
          else
          {
            StorageLogger.Log("ReallocateLicense failed!", LogVerbosity.Debug);
            // On a refused reallocation the token, session id and stored credentials are all
            // cleared, so a later sign-in must get new credentials.
            AccessToken = null;
            SessionId = null;
            AuthCredentials = null;
          }
        }
        catch (Exception ex)
        {
          // Errors are logged and swallowed; session and license state stay as they were.
          LogException(ex, "ReallocateLicense");
          return;
        }
      }
    }

    /// <summary>
    /// Make sure we are actually connected, and if not, re-establish the connection
    /// </summary>
    private bool RestoreConnection()
    {
      StorageLogger.Log("RestoreConnection", LogVerbosity.Debug);
      try
      {
        // Repeats the ping for as long as it fails; each failure shows the Retry/Cancel dialog,
        // and awaitingUserInput is true while the dialog is open.
        while (!HasConnectivity())
        {
          StorageLogger.Log("RestoreConnection - no connectivity", LogVerbosity.Info);
          awaitingUserInput = true;
          var res = ShowConnectionError();
          if (res == MessageBoxResult.Cancel)
          {
            awaitingUserInput = false;
            // Cancel ends the operation with OperationCanceledException, which the outer handler
            // logs and rethrows.
            throw new OperationCanceledException("Could not connect to database, user canceled calibration.");
          }
          awaitingUserInput = false;
        }
        StorageLogger.Log(string.Format("RestoreConnection - SignedIn: {0}  AwaitingUserInput: {1}", signedIn, awaitingUserInput), LogVerbosity.Debug);
        // The flag also stops a second sign-in while one is already running; it is reset once
        // SignIn returns or throws.
        if (!signedIn && !awaitingUserInput)
        {
          // Reached when HasConnectivity cleared the session, or when no sign-in has happened yet.
          StorageLogger.Log("RestoreConnection - User session is invalid - Attempting to reconnect...", LogVerbosity.Debug);
          awaitingUserInput = true;

          //clear access tokens
          AccessToken = null;
          // Clearing the token and session id first means SignIn starts from a clean session and
          // reuses the stored credentials and active facility.
          SessionId = null;

          try
          {
            //reconnect
            if (!SignIn(AuthCredentials, ActiveFacility))
            {
              // A failed or refused sign-in is reported as cancellation.
              throw new OperationCanceledException("Could not connect to database, user canceled operation.");
            }
          }
          finally
          {
            awaitingUserInput = false;
          }
        }
        StorageLogger.Log("RestoreConnection - complete", LogVerbosity.Debug);

        // Returns true on every normal path; every failure leaves by an exception instead.
        return true;
      }
      catch (Exception ex)
      {
        LogException(ex, "RestoreConnection");
        throw;
      }
    }

    public bool Connect(string userName, string encryptedPassword, string workstationName, bool isEditor, IntPtr winHandle, out string errorMsg)
    {
      errorMsg = string.Empty;

      return true;
    }
  }
}
