// Stand-in for the asset-management server that Vellavan.Storage (MtsMetcalStorage) talks to, on a loopback
// address given as a setting. It keeps its data in memory:
//  - RemoteDataService.svc: the entity sets of Vellavan.Client's EmxWebRemoteDataContextExt (ODataStandIn);
//  - metcal/*: the pages the embedded browser shows. A page ends by navigating to metcal://... (sign-in result,
//    picked uid, saved prompt values), as the real pages do once the user has acted; this stand-in acts at once
//    (sign-in with the credentials given in the URL, the pick queued with QueuePick, the prompt values given);
//  - Remote/*: the plain endpoints (version, ping, prompts, standards, bulk point data, due dates, ...); those the
//    storage posts to without a session (files, configuration files, procedure files, clean-up, control
//    security) are in VellavanStandIn.Remote.cs.
// A licence can't be re-allocated here: metcal/ReallocateLicense always refuses.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ODataStandIn;
using Selmetra.Calibration.DataTransfer;
using Vellavan.Client;

namespace VellavanServer
{
    public sealed partial class VellavanStandIn : StandInServer
    {
        private sealed class Account
        {
            public User User;
            public string Password;
            public Guid FacilityUid;
        }

        private sealed class Session
        {
            public Account Account;
            public Guid FacilityUid;
        }

        private readonly ConcurrentDictionary<string, Account> _accounts = new ConcurrentDictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly ConcurrentDictionary<Guid, PromptDto> _prompts = new ConcurrentDictionary<Guid, PromptDto>();
        private readonly ConcurrentDictionary<string, ConcurrentQueue<string>> _picks = new ConcurrentDictionary<string, ConcurrentQueue<string>>(StringComparer.OrdinalIgnoreCase);

        /// <param name="baseUrl">The server's address, e.g. http://127.0.0.1:8086/ (a setting; loopback).</param>
        public VellavanStandIn(string baseUrl) : base(baseUrl, "RemoteDataService.svc", new EntityStore(typeof(EmxWebRemoteDataContextExt)))
        {
        }

        /// <summary>The remote endpoints' version (Remote/GetApiVersion), which the client checks against its own.</summary>
        public int ApiVersion { get; set; } = 1;

        /// <summary>Standards linked to work orders through Remote/AddStandards: (work order uid, asset uid).</summary>
        public ConcurrentBag<Tuple<Guid, Guid>> StandardLinks { get; } = new ConcurrentBag<Tuple<Guid, Guid>>();

        /// <summary>The section/standards maps sent with the standards (JSON, as sent).</summary>
        public ConcurrentBag<string> SectionMaps { get; } = new ConcurrentBag<string>();

        /// <summary>Adds a user (also to the Users set) who signs in with this password at this facility.</summary>
        public void AddUser(User user, string password, Guid facilityUid)
        {
            Store.Add("Users", user);
            _accounts[user.cUsername] = new Account { User = user, Password = password, FacilityUid = facilityUid };
        }

        /// <summary>Adds a prompt (form) definition; returns its uid.</summary>
        public Guid AddPrompt(PromptDto prompt)
        {
            var uid = Guid.NewGuid();
            _prompts[uid] = prompt;
            return uid;
        }

        /// <summary>
        /// The uid the next request of a picker page (metcal/Find, metcal/FindCallSheet, metcal/FindProcedure,
        /// metcal/FindPrompt) returns, as if the user chose it there.
        /// </summary>
        public void QueuePick(string page, string uid) => _picks.GetOrAdd(page.Trim('/'), _ => new ConcurrentQueue<string>()).Enqueue(uid);

        /// <summary>The credentials text the sign-in page takes ("auth"): base64 of "user:password".</summary>
        public static string Credentials(string userName, string password) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));

        /// <summary>The server stores new records as active (lActive -1) and stamps their add/update times, as its own inserts do.</summary>
        protected override void OnInserting(string set, JObject row)
        {
            var now = DateTime.UtcNow;
            foreach (var stamp in new[] { "tAddTime", "tUpdateTime" })
            {
                if (row[stamp] != null && (row[stamp].Type == JTokenType.Null || row[stamp].ToObject<DateTime>() == default(DateTime)))
                {
                    row[stamp] = now;
                }
            }
            if (row["lActive"] != null && row["lActive"].Type == JTokenType.Integer && (int)row["lActive"] == 0 && (row["lDeleted"] == null || (int)row["lDeleted"] == 0))
            {
                row["lActive"] = -1;
            }
        }

        protected override bool HandleRoute(HttpListenerContext ctx, string path, string method, NameValueCollection query, string body)
        {
            if (HandlePosted(ctx, path.ToLowerInvariant(), query, body))
            {
                return true;
            }
            var token = ctx.Request.Headers["AccessToken"] ?? query["access_token"];
            switch (path.ToLowerInvariant())
            {
                case "metcal/ping":
                    WriteText(ctx, token != null && _sessions.ContainsKey(token) ? "0" : "1");
                    return true;
                case "remote/winauthenabled":
                    WriteText(ctx, "0");
                    return true;
                case "remote/getapiversion":
                    WriteText(ctx, ApiVersion.ToString());
                    return true;
                case "metcal/signin":
                    SignIn(ctx, query);
                    return true;
                case "metcal/signout":
                    _sessions.TryRemove(token ?? string.Empty, out _);
                    WriteText(ctx, "OK");
                    return true;
                case "metcal/reallocatelicense":
                    WriteText(ctx, "FALSE");
                    return true;
            }
            if (!_sessions.TryGetValue(token ?? string.Empty, out var session) && !path.Equals("Remote/InsertBulkPointData", StringComparison.OrdinalIgnoreCase))
            {
                WriteHtml(ctx, 401, "Not signed in.");
                return true;
            }
            switch (path.ToLowerInvariant())
            {
                case "metcal/find":
                case "metcal/findprocedure":
                case "metcal/findcallsheet":
                case "metcal/findprompt":
                    if (_picks.TryGetValue(path, out var picks) && picks.TryDequeue(out var pick)) Redirect(ctx, "metcal://selected?uid=" + WebUtility.UrlEncode(pick));
                    else WriteHtml(ctx, 200, "Nothing chosen yet.");
                    return true;
                case "metcal/edit":
                    Redirect(ctx, "metcal://close");
                    return true;
                case "metcal/dynamicform":
                    DynamicForm(ctx, query);
                    return true;
                case "remote/getpromptuid":
                {
                    var name = query["promptName"];
                    var found = _prompts.FirstOrDefault(p => string.Equals(p.Value.Name, name, StringComparison.OrdinalIgnoreCase));
                    WriteText(ctx, found.Value == null ? string.Empty : found.Key.ToString());
                    return true;
                }
                case "remote/getprompt":
                    WriteText(ctx, Guid.TryParse(query["promptUid"], out var promptUid) && _prompts.TryGetValue(promptUid, out var prompt) ? prompt.Serialize() : string.Empty);
                    return true;
                case "remote/addstandards":
                    foreach (var asset in query.GetValues("nAssetUID") ?? new string[0])
                        StandardLinks.Add(Tuple.Create(Guid.Parse(query["nCallSheetUID"]), Guid.Parse(asset)));
                    if (query["sectionsMap"] != null) SectionMaps.Add(query["sectionsMap"]);
                    WriteText(ctx, "True");
                    return true;
                case "remote/insertbulkpointdata":
                    InsertBulkPointData(body);
                    WriteText(ctx, "True");
                    return true;
                case "remote/createcallsheet":
                    WriteText(ctx, CreateCallSheet(Guid.Parse(query["id"]), session).ToString());
                    return true;
                case "remote/calculatenextmaintenance":
                    WriteText(ctx, NextMaintenance(Guid.Parse(query["id"]), query["maintDate"]).ToString("s"));
                    return true;
                case "remote/getassetintervals":
                    WriteText(ctx, JsonConvert.SerializeObject(AssetIntervals(query["instrumentList"])));
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The sign-in page: with valid credentials ("auth") the session is opened and the page goes on to
        /// metcal://signin with the session's token and user; otherwise it ends at metcal://close (refused).
        /// </summary>
        private void SignIn(HttpListenerContext ctx, NameValueCollection query)
        {
            Account account = null;
            try
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(query["auth"] ?? string.Empty));
                var colon = pair.IndexOf(':');
                if (colon > 0 && _accounts.TryGetValue(pair.Substring(0, colon), out var a) && a.Password == pair.Substring(colon + 1))
                {
                    account = a;
                }
            }
            catch (FormatException)
            {
            }
            if (account == null)
            {
                // A refused sign-in: the page gives up (no user here to type again) and the window closes.
                Redirect(ctx, "metcal://close?error=" + WebUtility.UrlEncode("The user name or password is not valid."));
                return;
            }
            var facilityUid = Guid.TryParse(query["facilityUID"], out var f) ? f : account.FacilityUid;
            var facility = Store.Query<Facility>("Facilities").FirstOrDefault(x => x.nFacilityUID == facilityUid);
            var token = Guid.NewGuid().ToString("N");
            _sessions[token] = new Session { Account = account, FacilityUid = facilityUid };
            var user = account.User;
            Redirect(ctx, "metcal://signin?access_token=" + token
                + "&session_id=" + Guid.NewGuid().ToString("N")
                + "&user_id=" + user.nUserUID
                + "&user_name=" + WebUtility.UrlEncode(user.cUsername)
                + "&user_full_name=" + WebUtility.UrlEncode((user.cFirstName + " " + user.cLastName).Trim())
                + "&facility_uid=" + facilityUid
                + "&facility_name=" + WebUtility.UrlEncode(facility?.cFacilityName));
        }

        /// <summary>
        /// The prompt form, submitted as filled in: each field's value is the variable value the client passed
        /// in; the values are saved to the work order (CallSheets / CallSheetEx columns) and returned.
        /// </summary>
        private void DynamicForm(HttpListenerContext ctx, NameValueCollection query)
        {
            var prompt = PromptDto.Deserialize(query["prompt"]);
            var callSheetUid = query["nCallSheetUID"];
            var values = new StringBuilder();
            foreach (var field in prompt.Fields)
            {
                var value = string.IsNullOrEmpty(field.VariableValue) ? field.FieldValue : field.VariableValue;
                values.Append(values.Length == 0 ? "?" : "&").Append(WebUtility.UrlEncode(field.TableName + "." + field.ColumnName)).Append('=').Append(WebUtility.UrlEncode(value));
                SaveFormValue(field.TableName, field.ColumnName, value, callSheetUid);
            }
            Redirect(ctx, "metcal://promptcomplete" + values);
        }

        private void SaveFormValue(string table, string column, string value, string callSheetUid)
        {
            string key = null;
            if (table == "CallSheets") key = "guid'" + callSheetUid + "'";
            else if (table == "CallSheetEx")
            {
                var ex = Store.Query<CallSheetEx>("CallSheetEx").FirstOrDefault(x => x.nCallSheetUID.ToString() == callSheetUid);
                if (ex != null) key = "guid'" + ex.nCallSheetExUID + "'";
            }
            if (key == null || !Store.HasSet(table)) return;
            var prop = Store.TypeOf(table).GetProperty(column);
            if (prop == null) return;
            object typed = value;
            var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            if (type != typeof(string)) typed = string.IsNullOrEmpty(value) ? null : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            Store.Merge(table, key, new JObject { [column] = typed == null ? JValue.CreateNull() : JToken.FromObject(typed) });
        }

        /// <summary>Stores the point records of a calibration (TestDataDto JSON) in the point sets.</summary>
        private void InsertBulkPointData(string body)
        {
            var data = TestDataDto.Deserialize(body);
            foreach (var p in data.Points)
            {
                Store.Insert("Points", JObject.FromObject(p.Point));
                Store.Insert("PointStatistics", JObject.FromObject(p.PointStatistic));
                Store.Insert("PointTolerances", JObject.FromObject(p.PointTolerance));
                Store.Insert("PointUncertainties", JObject.FromObject(p.PointUncertainty));
                Store.Insert("PointExLogicals", JObject.FromObject(p.PointExLogical));
                Store.Insert("PointExNumerics", JObject.FromObject(p.PointExNumeric));
                Store.Insert("PointExStrings", JObject.FromObject(p.PointExString));
                foreach (var r in p.PointReadings) Store.Insert("PointReadings", JObject.FromObject(r));
            }
        }

        /// <summary>Opens a new work order for the asset at the session's facility; returns its uid.</summary>
        private Guid CreateCallSheet(Guid assetUid, Session session)
        {
            var asset = Store.Query<Asset>("Assets").FirstOrDefault(a => a.nAssetUID == assetUid);
            var now = DateTime.UtcNow;
            var callSheet = CallSheet.CreateCallSheet(false, false, false, Guid.NewGuid(), Guid.NewGuid(), assetUid, asset?.nTypeUID ?? Guid.Empty,
                session.FacilityUid, 0, 0, -1, 0, 0, 0, session.FacilityUid, session.Account.User.nUserUID, now, session.FacilityUid, session.Account.User.nUserUID, now, now);
            callSheet.PrimaryKey = callSheet.nCallSheetUID;
            callSheet.tOpenDate = now;
            callSheet.cCallSheetNumber = "WO-" + (Store.Rows("CallSheets").Count + 1);
            Store.Add("CallSheets", callSheet);
            return callSheet.nCallSheetUID;
        }

        /// <summary>The next due date of a work order's asset: maintenance date plus the asset's latest calibration interval.</summary>
        private DateTime NextMaintenance(Guid callSheetUid, string maintDate)
        {
            var callSheet = Store.Query<CallSheet>("CallSheets").FirstOrDefault(c => c.nCallSheetUID == callSheetUid);
            var start = DateTime.TryParse(maintDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : DateTime.UtcNow;
            var service = Store.Query<AssetService>("AssetServices").Where(s => callSheet != null && s.nAssetUID == callSheet.nAssetUID && s.lDeleted == 0 && s.lActive != 0).FirstOrDefault();
            if (service == null || !int.TryParse(service.cInterval, out var n)) return start;
            switch ((service.cIntervalUOM ?? string.Empty).ToLowerInvariant())
            {
                case "d": case "days": return start.AddDays(n);
                case "w": case "weeks": return start.AddDays(7 * n);
                case "m": case "months": return start.AddMonths(n);
                default: return start;
            }
        }

        /// <summary>The recall intervals of the assets of the given types ("||N'type1', N'type2'||", by model number).</summary>
        private List<ConfiguredInstrumentsWip> AssetIntervals(string instrumentList)
        {
            var models = (instrumentList ?? string.Empty).Trim('|').Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries)
                .Select(m => m.Trim().TrimStart('N').Trim('\'').Replace("''", "'")).ToList();
            var services = Store.Query<AssetService>("AssetServices");
            return Store.Query<Asset>("Assets").Where(a => a.lDeleted == 0 && a.lActive != 0 && models.Contains(a.cModelNumber, StringComparer.OrdinalIgnoreCase))
                .Select(a =>
                {
                    var s = services.FirstOrDefault(x => x.nAssetUID == a.nAssetUID && x.lDeleted == 0 && x.lActive != 0);
                    return new ConfiguredInstrumentsWip { nAssetUID = a.nAssetUID, cBarcode = a.cBarcode, cInterval = s?.cInterval, cIntervalUOM = s?.cIntervalUOM };
                }).ToList();
        }

        private static void WriteText(HttpListenerContext ctx, string text) => Write(ctx, 200, "text/plain; charset=utf-8", text);

        private static void WriteHtml(HttpListenerContext ctx, int status, string message) =>
            Write(ctx, status, "text/html; charset=utf-8", "<html><body><p>" + WebUtility.HtmlEncode(message) + "</p></body></html>");

        private static void Redirect(HttpListenerContext ctx, string location)
        {
            ctx.Response.StatusCode = 302;
            ctx.Response.RedirectLocation = location;
            ctx.Response.Close();
        }
    }
}
