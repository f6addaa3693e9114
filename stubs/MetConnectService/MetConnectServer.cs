// Stand-in for the MetConnect service: the MetConnect.svc data service over the MetConnect
// database (the entity sets of RaldeNor.metconnectEntities, kept in memory, the result functions the
// results tab reads, and the results view vw_METCONNECT_RESULTS the export reads) and the api/ routes
// (security, info, mobile check-out/in, test data) that ConMetcalStorage calls, on loopback.
// Licensing stays closed: the database identity that licences are bound to is refused.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ODataStandIn;
using RaldeNor;
using Fips = Selmetra.Calibration.Encryption.FIPS.Encryption;

namespace MetConnectService
{
    public class MetConnectServer : StandInServer
    {
        public MetConnectServer(string baseUrl) : base(baseUrl, "MetConnect.svc", new EntityStore(typeof(metconnectEntities)))
        {
            // The installation's own record: its reference number is the software serial number.
            Store.Add("Servers", new Server
            {
                nServerUID = Guid.NewGuid(), cReferenceNumber = Guid.NewGuid().ToString().ToUpperInvariant(),
                lActive = -1, tAddTime = DateTime.UtcNow, tUpdateTime = DateTime.UtcNow
            });
        }

        /// <summary>The API version the service reports (Metcal's MetConnectVersion setting must equal it).</summary>
        public int ServiceVersion { get; set; } = 1;

        /// <summary>The software serial number of this service's installation (its Servers record's reference number).</summary>
        public string SoftwareSerialNumber => Store.Query<Server>("Servers").FirstOrDefault()?.cReferenceNumber ?? string.Empty;

        /// <summary>The names of the permissions (securable fields), by uid, that SecurityGroupFieldLinks point at.</summary>
        public Dictionary<Guid, string> SecurityFields { get; } = new Dictionary<Guid, string>();

        /// <summary>The report stylesheet and header image that api/Info/GetPDFSupportFiles hands out.</summary>
        public string PdfStyleSheet { get; set; } = "body { font-family: sans-serif; }";
        public byte[] PdfLogo { get; set; } = new byte[0];

        /// <summary>When set, api/TestData/PostTestData answers with this error status, as a service in error does.</summary>
        public int? TestDataError { get; set; }

        /// <summary>Adds a user whose password hash is made as the clients make it.</summary>
        public void AddUser(Guid userUid, string userName, string password, string firstName = null, string lastName = null)
        {
            Store.Add("Users", new User
            {
                nUserUID = userUid, cUsername = userName, cFirstName = firstName, cLastName = lastName,
                cPassword = Fips.HashPassword(password, userUid), lActive = -1, tAddTime = DateTime.UtcNow, tUpdateTime = DateTime.UtcNow
            });
        }

        protected override bool ServiceOperation(string name, string method, NameValueCollection query, JObject parameters, out object result)
        {
            switch (name)
            {
                case "GetServiceVersion":
                    result = new[] { ServiceVersion.ToString(CultureInfo.InvariantCulture) };
                    return true;
                case "IsDatabaseAccessible":
                    result = new[] { "true" };
                    return true;
                case "IsSamlAuthenticationEnabled":
                    result = new[] { false };
                    return true;
                case "ValidatePasswordHash":
                {
                    var userUid = (Guid)ParseLiteral(query["userUID"]);
                    var hash = (string)ParseLiteral(query["passwordHash"]);
                    var user = Store.Query<User>("Users").FirstOrDefault(u => u.nUserUID == userUid && u.lDeleted == 0);
                    bool valid = user != null && user.lActive != 0 && string.Equals(user.cPassword, hash, StringComparison.OrdinalIgnoreCase);
                    bool force = valid && string.IsNullOrEmpty(user.cPassword);
                    result = $"{valid.ToString().ToLowerInvariant()}|{force.ToString().ToLowerInvariant()}";
                    return true;
                }
                case "GetWorkOrderSummary":
                    result = WorkOrderSummary((string)ParseLiteral(query["assetNumber"]), (string)ParseLiteral(query["workOrderNumber"]));
                    return true;
                case "udf_GetMETCAL_Results_FullData":
                    result = ResultFullData((Guid)ParseLiteral(query["callSheetResultUID"]));
                    return true;
                case "udf_GetPointReadings":
                    result = PointReadings((Guid)ParseLiteral(query["pointUID"]));
                    return true;
                default:
                    result = null;
                    return false;
            }
        }

        protected override bool HandleRoute(HttpListenerContext ctx, string path, string method, NameValueCollection query, string body)
        {
            switch (path)
            {
                case "api/Security/GetSecuritySettingsForUser":
                    WriteJson(ctx, 200, JArray.FromObject(SecuritySettings(Guid.Parse(query["userUid"]))));
                    return true;
                case "api/TestData/PostTestData":
                    if (TestDataError != null)
                        throw new StandInException("TestData", "The test data could not be stored.", TestDataError.Value);
                    // The body's checksum header must match, as the service checks it.
                    if (!string.Equals(ctx.Request.Headers["mc-checksum"], Fips.ComputeHash(Encoding.UTF8.GetBytes(body)), StringComparison.OrdinalIgnoreCase))
                        throw new StandInException("Checksum", "The test data does not match its checksum.");
                    SaveTestData(JObject.Parse(body));
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                case "api/Info/GetCurrentServerTimeUTC":
                    Write(ctx, 200, "text/plain", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
                    return true;
                case "api/Info/GetServiceVersionString":
                    Write(ctx, 200, "text/plain", $"{ServiceVersion}.0.0.0");
                    return true;
                case "api/Info/GetDatabaseInfo":
                    return DatabaseInfo(ctx, query["index"]);
                case "api/Mobile/GetSoftwareSerialNumber":
                    Write(ctx, 200, "text/plain", SoftwareSerialNumber);
                    return true;
                case "api/Mobile/GetPreviousCheckOutServerSerialNumber":
                    Write(ctx, 200, "text/plain", Store.Query<Server>("Servers").FirstOrDefault()?.cExportAction ?? string.Empty);
                    return true;
                case "api/Mobile/CreatePackageHistoryRecord":
                    CreatePackage(JsonConvert.DeserializeObject<PackageInfo>(body));
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                case "api/Mobile/DeletePackageHistoryRecord":
                    Store.Delete("PackageHistory", EntityStore.FormatLiteral(Guid.Parse(body.Trim())));
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                case "api/Mobile/GetWorkstationCheckOutState":
                    Write(ctx, 200, "text/plain", (OpenPackage(query["workstationName"]) != null).ToString());
                    return true;
                case "api/Mobile/GetWorkstationCheckOutDateUTC":
                    Write(ctx, 200, "text/plain", (OpenPackage(query["workstationName"])?.tExportDate ?? DateTime.MinValue).ToString("o", CultureInfo.InvariantCulture));
                    return true;
                case "api/Mobile/GetUpdatedRecords":
                    if (SetOfTable(query["entity"]) == null)
                        WriteJson(ctx, 200, new JArray());
                    else
                        UpdatedRecords(ctx, SetOfTable(query["entity"]), DateTime.Parse(query["startDate"], CultureInfo.InvariantCulture), int.Parse(query["maxRecordCount"], CultureInfo.InvariantCulture));
                    return true;
                case "api/Security/GetSecurityGroups":
                    WriteJson(ctx, 200, new JArray(Store.Query<SecurityGroup>("SecurityGroups").Where(g => g.lDeleted == 0).Select(g => new JObject
                    {
                        ["nSecurityGroupUID"] = g.nSecurityGroupUID, ["cGroupName"] = g.cGroupName,
                        ["Count"] = Store.Query<SecurityGroupMember>("SecurityGroupMembers").Count(m => m.nSecurityGroupUID == g.nSecurityGroupUID && m.lDeleted == 0 && m.lActive != 0)
                    })));
                    return true;
                case "api/Security/GetSecurityMembersForGroup":
                {
                    var group = Guid.Parse(query["groupUid"]);
                    var members = Store.Query<SecurityGroupMember>("SecurityGroupMembers").Where(m => m.nSecurityGroupUID == group && m.lDeleted == 0 && m.lActive != 0).Select(m => m.nUserUID).ToList();
                    WriteJson(ctx, 200, new JArray(Store.Query<User>("Users").Where(u => members.Contains(u.nUserUID)).Select(u => new JObject
                    {
                        ["nUserUID"] = u.nUserUID, ["cFirstName"] = u.cFirstName, ["cLastName"] = u.cLastName, ["cUserName"] = u.cUsername
                    })));
                    return true;
                }
                case "api/Security/GetSecurityPermissionsForGroup":
                {
                    var group = Guid.Parse(query["groupUid"]);
                    var linked = Store.Query<SecurityGroupFieldLinks>("SecurityGroupFieldLinks").Where(l => l.nSecurityGroupUID == group && l.lDeleted == 0 && l.lActive != 0).Select(l => l.nUCIDataUID).ToList();
                    WriteJson(ctx, 200, new JArray(SecurityFields.Select(f => new JObject
                    {
                        ["nUCIDataUID"] = f.Key, ["cField"] = f.Value, ["lActive"] = linked.Contains(f.Key) ? -1 : 0
                    })));
                    return true;
                }
                case "api/Info/GetPDFSupportFiles":
                {
                    var bytes = Encoding.UTF8.GetBytes(PdfStyleSheet + "$$$").Concat(PdfLogo).ToArray();
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "application/octet-stream";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                    return true;
                }
                case "api/Mobile/StoreLicenseUid":
                {
                    var ids = body.Split(';');
                    Store.Merge("PackageHistory", EntityStore.FormatLiteral(Guid.Parse(ids[0])), new JObject { ["iPackageImage"] = Encoding.UTF8.GetBytes(ids[1]), ["tUpdateTime"] = DateTime.UtcNow });
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                }
                case "api/Mobile/UpdatePackageHistoryRecord":
                {
                    var parts = body.Split(';');
                    var row = Store.Merge("PackageHistory", EntityStore.FormatLiteral(Guid.Parse(parts[0])),
                        new JObject { ["tImportDate"] = DateTime.Parse(parts[1], CultureInfo.InvariantCulture), ["tUpdateTime"] = DateTime.UtcNow });
                    Write(ctx, 200, "text/plain", (row != null).ToString());
                    return true;
                }
                case "api/Mobile/UpdateServersRecord":
                {
                    var server = Store.Rows("Servers").FirstOrDefault();
                    var changes = new JObject { ["cExportAction"] = query["serialNumber"], ["cExportLocation"] = body, ["tUpdateTime"] = DateTime.UtcNow };
                    if (server == null)
                        Store.Insert("Servers", new JObject(changes.Properties()) { ["nServerUID"] = Guid.NewGuid(), ["lActive"] = -1, ["lDeleted"] = 0 });
                    else
                        Store.Merge("Servers", Store.KeyOf("Servers", server), changes);
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                }
                case "api/Mobile/ResetDatabaseForCheckOut":
                {
                    var tables = Fips.Decrypt(query["tables"], "<ENCRYPTION_PASSWORD>", "<ENCRYPTION_SALT>", "<ENCRYPTION_IV>").Split('|');
                    // Entries are "Table~T" (truncate) or "Table~D" (delete rows): both empty the table here.
                    foreach (var set in tables.Select(t => SetOfTable(t.Split('~')[0])).Where(t => t != null))
                        foreach (var row in Store.Rows(set))
                            Store.Delete(set, Store.KeyOf(set, row));
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                }
                case "api/Mobile/IsLicenseReserved":
                {
                    var detail = Store.Find("LicenseDetails", EntityStore.FormatLiteral(Guid.Parse(query["licenseDetailUid"])));
                    Write(ctx, 200, "text/plain", ((string)detail?["cStatus"] == "LICENSE_RESERVED").ToString());
                    return true;
                }
                case "api/Mobile/UnreserveLicense":
                    // The reservation ends with the licence record: the licence is free again.
                    Store.Delete("LicenseDetails", EntityStore.FormatLiteral(Guid.Parse(body.Trim())));
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                case "api/Mobile/UpsertRecords":
                {
                    // A table the database has no entity set for (e.g. UCIData) is skipped.
                    var set = SetOfTable(query["entity"]);
                    foreach (JObject row in set == null ? new JArray() : JArray.Parse(body))
                        if (!Store.Insert(set, row))
                            Store.Merge(set, Store.KeyOf(set, row), row);
                    Write(ctx, 200, "text/plain", "true");
                    return true;
                }
                default:
                    return false;
            }
        }

        /// <summary>The entity set of a database table name (Labor -> Labors, CallSheetEx -> CallSheetExes); null if there is none.</summary>
        private string SetOfTable(string table) =>
            new[] { table, table + "s", table + "es" }.FirstOrDefault(n => !string.IsNullOrEmpty(table) && Store.HasSet(n));

        /// <summary>The permission fields of the user's security groups.</summary>
        private List<GetSecuritySettingsForUser_Result> SecuritySettings(Guid userUid)
        {
            var groups = Store.Rows("SecurityGroupMembers")
                .Where(m => (Guid)m["nUserUID"] == userUid && (int)m["lDeleted"] == 0 && (int)m["lActive"] != 0)
                .Select(m => (Guid)m["nSecurityGroupUID"]).ToList();
            return Store.Rows("SecurityGroupFieldLinks")
                .Where(l => groups.Contains((Guid)l["nSecurityGroupUID"]) && (int)l["lDeleted"] == 0 && (int)l["lActive"] != 0)
                .Select(l => SecurityFields.TryGetValue((Guid)l["nUCIDataUID"], out var field) ? field : null)
                .Where(f => f != null).Distinct()
                .Select(f => new GetSecuritySettingsForUser_Result { cField = f }).ToList();
        }

        /// <summary>
        /// The result sections of the asset's (by barcode) work orders of that number, one row each,
        /// with the run they were saved in (the group id in the section's extension row, cField050)
        /// and their ordinal in the procedure (cField049). Sections without a group id are left out.
        /// </summary>
        private List<GetWorkOrderSummary_Result> WorkOrderSummary(string assetNumber, string workOrderNumber)
        {
            var asset = Store.Query<Asset>("Assets").FirstOrDefault(a => a.cBarcode == assetNumber && a.lDeleted == 0);
            var callSheets = Store.Query<CallSheet>("CallSheets")
                .Where(c => asset != null && c.nAssetUID == asset.nAssetUID && c.cCallSheetNumber == workOrderNumber && c.lDeleted == 0)
                .ToDictionary(c => c.nCallSheetUID);
            var exes = Store.Query<CallSheetResultEx>("CallSheetResultExes").Where(x => x.lDeleted == 0).ToList();
            var procedures = Store.Query<Procedure>("Procedures");
            return Store.Query<CallSheetResult>("CallSheetResults")
                .Where(r => r.lDeleted == 0 && r.nCallSheetUID.HasValue && callSheets.ContainsKey(r.nCallSheetUID.Value))
                .Select(r => new { Result = r, Ex = exes.FirstOrDefault(x => x.nCallSheetResultUID == r.nCallSheetResultUID), CallSheet = callSheets[r.nCallSheetUID.Value] })
                .Where(r => !string.IsNullOrWhiteSpace(r.Ex?.cField050))
                .Select(r => new GetWorkOrderSummary_Result
                {
                    cAssetNumber = asset.cBarcode, nAssetUID = asset.nAssetUID,
                    cWorkOrderNumber = r.CallSheet.cCallSheetNumber, nWorkOrderUID = r.CallSheet.nCallSheetUID,
                    cProcedureName = procedures.FirstOrDefault(p => p.nProcedureUID == (r.Result.nProcedureUID ?? r.CallSheet.nProcedureUID))?.cProcedureName,
                    cProcedureSectionOrdinal = r.Ex.cField049, cResultGroupId = r.Ex.cField050, lLaunchedFromCalStudio = r.Ex.lField005,
                    cWorkOrderResultPassFail = r.Result.cStatus, cWorkOrderResultSection = r.Result.cDescription,
                    nWorkOrderResultUID = r.Result.nCallSheetResultUID, tWorkOrderResultDateTime = r.Result.tStartTime
                }).ToList();
        }

        /// <summary>
        /// The points of a result section with what a point holds (values as "value unit" text) and
        /// the numbered columns of its extension rows (Field001.. numeric, cField001.. text, lField001.. flags).
        /// </summary>
        private List<udf_GetMETCAL_Results_FullData_Result> ResultFullData(Guid callSheetResultUid)
        {
            var symbolOf = UnitSymbols();
            string Text(double? value, Guid? unit) => Measurement(value, symbolOf(unit));

            var rows = new List<udf_GetMETCAL_Results_FullData_Result>();
            foreach (var p in Store.Query<Point>("Points").Where(p => p.nCallSheetResultUID == callSheetResultUid && p.lDeleted == 0))
            {
                var row = new udf_GetMETCAL_Results_FullData_Result
                {
                    nPointUID = p.nPointUID, nPointOrdinal = p.nPointOrdinal, tPointDateTime = p.tPointDateTime, cPointLabel = p.cPointLabel,
                    cPointStatusFlags = p.cPointStatusFlags, cPointPassFailStatus = p.cPointPassFailStatus, cFunctionSelectCode = p.cFunctionSelectCode,
                    cPointDescription = p.cPointDescription, cRemarks = p.cRemarks, cOverrideRemarks = p.cOverrideRemarks, cDesignation = p.cDesignation,
                    cTagId = p.cTagId, nSetTime = p.nSetTime, cCondition = p.cCondition, nClaim = (double?)p.nClaim,
                    lAccredited = p.lAccredited, lPrinted = p.lPrinted, lUUTIsFixed = p.lUUTIsFixed, lOverride = p.lOverride, lHeader = p.lHeader,
                    UUT = Text(p.nUUT, p.nUUTUnitUID), Reference = Text(p.nReference, p.nReferenceUnitUID),
                    CardinalPoint = Text(p.nCardinalPoint, p.nCardinalPointUnitUID), Correction = Text(p.nCorrection, p.nCorrectionUnitUID),
                    UUTRange = Text(p.nUUTRange, p.nUUTRangeUnitUID), SystemAccuracy = Text(p.nSystemAccuracy, p.nSystemAccuracyUnitUID)
                };
                JObject numeric = PointRow("PointExNumerics", p.nPointUID), text = PointRow("PointExStrings", p.nPointUID), logical = PointRow("PointExLogicals", p.nPointUID);
                foreach (var column in typeof(udf_GetMETCAL_Results_FullData_Result).GetProperties())
                {
                    if (column.Name.StartsWith("Field"))
                        column.SetValue(row, Text((double?)numeric?["n" + column.Name], (Guid?)numeric?["n" + column.Name + "UnitUID"]));
                    else if (column.Name.StartsWith("cField"))
                        column.SetValue(row, (string)text?[column.Name]);
                    else if (column.Name.StartsWith("lField"))
                        column.SetValue(row, (int?)logical?[column.Name]);
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>The symbol of a unit by its uid (the Units set read once); null without a unit or for an unknown one.</summary>
        private Func<Guid?, string> UnitSymbols()
        {
            var units = Store.Query<Unit>("Units").ToDictionary(u => u.nUnitUID, u => u.cUnitSymbol);
            return unit => unit != null && units.TryGetValue(unit.Value, out var symbol) ? symbol : null;
        }

        /// <summary>The point's record in one of the sets of point details (tolerance, uncertainty, extension columns); null if none.</summary>
        private JObject PointRow(string set, Guid point) => Store.Rows(set).FirstOrDefault(r => (Guid?)r["nPointUID"] == point && (int?)r["lDeleted"] == 0);

        protected override List<JObject> SetRows(string set) => set == "vw_METCONNECT_RESULTS" ? ResultsView() : base.SetRows(set);

        /// <summary>The value columns of vw_METCONNECT_RESULTS (each with its "...Unit" column): the point set and column each is read from.</summary>
        private static readonly string[][] ResultsViewValues =
        {
            new[] { "CardinalPoint", "Points", "nCardinalPoint" }, new[] { "Reference", "Points", "nReference" }, new[] { "Dut", "Points", "nUUT" },
            new[] { "Error", "PointTolerances", "nError" }, new[] { "LowerLimit", "PointUncertainties", "nLowerLimit" },
            new[] { "UpperLimit", "PointUncertainties", "nUpperLimit" }, new[] { "GuardbandLowerLimit", "PointUncertainties", "nGuardBandLower" },
            new[] { "GuardbandUpperLimit", "PointUncertainties", "nGuardBandUpper" }, new[] { "ExpandedUncertainty", "PointUncertainties", "nUncertaintyExpanded" },
            new[] { "FixedQuantity", "PointExNumerics", "nField010" }, new[] { "DutResolution", "PointExNumerics", "nField028" },
            new[] { "VariableQuantity", "PointExNumerics", "nField029" }
        };

        /// <summary>
        /// The view vw_METCONNECT_RESULTS: one row per point of the results of work orders that are not deleted,
        /// with the point's texts, its values as invariant text and their units' symbols, the TUR and test step
        /// of its text columns, and the procedure section ordinal and run (group id) of its result's extension row.
        /// </summary>
        private List<JObject> ResultsView()
        {
            var symbolOf = UnitSymbols();
            var workOrders = new HashSet<Guid>(Store.Query<CallSheet>("CallSheets").Where(c => c.lDeleted == 0).Select(c => c.nCallSheetUID));
            var results = new HashSet<Guid>(Store.Query<CallSheetResult>("CallSheetResults")
                .Where(r => r.lDeleted == 0 && r.nCallSheetUID.HasValue && workOrders.Contains(r.nCallSheetUID.Value)).Select(r => r.nCallSheetResultUID));
            var exes = Store.Query<CallSheetResultEx>("CallSheetResultExes").Where(x => x.lDeleted == 0).ToList();
            var rows = new List<JObject>();
            foreach (var p in Store.Rows("Points").Where(p => (int?)p["lDeleted"] == 0 && results.Contains((Guid)p["nCallSheetResultUID"])))
            {
                Guid uid = (Guid)p["nPointUID"], result = (Guid)p["nCallSheetResultUID"];
                var ex = exes.FirstOrDefault(x => x.nCallSheetResultUID == result);
                var text = PointRow("PointExStrings", uid);
                var row = new JObject
                {
                    ["PointKey"] = uid.ToString(), ["ResultKey"] = result, ["Ordinal"] = (string)p["nPointOrdinal"],
                    ["Description"] = p["cPointDescription"], ["FSC"] = p["cFunctionSelectCode"], ["Remarks"] = p["cRemarks"],
                    ["Condition"] = (string)p["cCondition"] ?? string.Empty, ["PointPassFail"] = (string)p["cPointPassFailStatus"] ?? string.Empty,
                    ["TestStep"] = text?["cField009"], ["TUR"] = text?["cField011"], ["ProcedureTagOrdinal"] = ex?.cField049, ["ProcedureRunId"] = ex?.cField050
                };
                foreach (var value in ResultsViewValues)
                {
                    var source = value[1] == "Points" ? p : PointRow(value[1], uid);
                    row[value[0]] = ((double?)source?[value[2]])?.ToString(CultureInfo.InvariantCulture);
                    row[value[0] + "Unit"] = symbolOf((Guid?)source?[value[2] + "UnitUID"]);
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>The readings of a point: the reading with its unit as Measurement text, and its image address if it has one.</summary>
        private List<udf_GetPointReadings_Result> PointReadings(Guid pointUid)
        {
            var images = Store.Query<PointReadingImageUrls>("PointReadingImageUrls").Where(i => i.lDeleted == 0).ToList();
            return Store.Query<PointReading>("PointReadings").Where(r => r.nPointUID == pointUid && r.lDeleted == 0)
                .Select(r => new udf_GetPointReadings_Result
                {
                    Measurement = Measurement(r.nReading, r.cReadingUnit),
                    cImageUrl = images.FirstOrDefault(i => i.nPointReadingUID == r.nPointReadingUID)?.cImageUrl,
                    cReadingLabel = r.cReadingLabel, cReadingUnit = r.cReadingUnit, nPointReadingUID = r.nPointReadingUID,
                    nReadingOrdinal = r.nReadingOrdinal, tReadingDateTime = r.tReadingDateTime
                }).ToList();
        }

        /// <summary>A value as the result functions give it: "value unit" (invariant), the value alone without a unit, null without a value.</summary>
        private static string Measurement(double? value, string unit) =>
            value == null ? null : (value.Value.ToString(CultureInfo.InvariantCulture) + " " + unit).Trim();

        /// <summary>Each point of the test data, with its detail records, goes into the point tables.</summary>
        private void SaveTestData(JObject testData)
        {
            foreach (JObject point in (JArray)testData["Points"] ?? new JArray())
            {
                foreach (var part in point.Properties())
                {
                    string set = SetOfPart(part.Name);
                    if (set == null) continue;
                    var rows = part.Value is JArray array ? array.OfType<JObject>() : part.Value is JObject one ? new[] { one } : Enumerable.Empty<JObject>();
                    foreach (var row in rows)
                        if (!Store.Insert(set, row))
                            Store.Merge(set, Store.KeyOf(set, row), row);
                }
            }
        }

        private string SetOfPart(string name)
        {
            switch (name)
            {
                case "Point": return "Points";
                case "PointStatistic": return "PointStatistics";
                case "PointTolerance": return "PointTolerances";
                case "PointUncertainty": return "PointUncertainties";
                case "PointExLogical": return "PointExLogicals";
                case "PointExNumeric": return "PointExNumerics";
                case "PointExString": return "PointExStrings";
                case "PointReadings": return "PointReadings";
                case "PointReadingImageUrls": return "PointReadingImageUrls";
                default: return null;
            }
        }

        /// <summary>Index 5: server version and edition; 6: database size in MB. The identity of the database (1-4), which licences are bound to, is not given out.</summary>
        private bool DatabaseInfo(HttpListenerContext ctx, string index)
        {
            switch (index)
            {
                case "5":
                    Write(ctx, 200, "text/plain", "In-memory stand-in database (loopback)");
                    return true;
                case "6":
                    long bytes = Store.SetNames.Sum(s => (long)Store.Rows(s).Sum(r => r.ToString(Formatting.None).Length));
                    Write(ctx, 200, "text/plain", (bytes / (1024 * 1024)).ToString(CultureInfo.InvariantCulture));
                    return true;
                default:
                    throw new StandInException("Forbidden", "Licensing is not available on this service.", 403);
            }
        }

        private class PackageInfo
        {
            public Guid PackageHistoryUid { get; set; }
            public string WorkstationName { get; set; }
            public DateTime CheckOutDateUtc { get; set; }
            public string ServerUri { get; set; }
        }

        private void CreatePackage(PackageInfo info)
        {
            var workstation = Store.Query<Workstation>("Workstations").FirstOrDefault(w => w.cWorkstationName == info.WorkstationName);
            if (workstation == null)
            {
                workstation = new Workstation { nWorkstationUID = Guid.NewGuid(), cWorkstationName = info.WorkstationName, lActive = -1, tAddTime = DateTime.UtcNow, tUpdateTime = DateTime.UtcNow };
                Store.Add("Workstations", workstation);
            }
            Store.Add("PackageHistory", new PackageHistory
            {
                nPackageHistoryUID = info.PackageHistoryUid, nWorkstationUID = workstation.nWorkstationUID, cSourceName = info.ServerUri,
                tExportDate = info.CheckOutDateUtc, lActive = -1, tAddTime = DateTime.UtcNow, tUpdateTime = DateTime.UtcNow
            });
        }

        /// <summary>The workstation's package that is checked out and not checked in yet.</summary>
        private PackageHistory OpenPackage(string workstationName)
        {
            var workstation = Store.Query<Workstation>("Workstations").FirstOrDefault(w => w.cWorkstationName == workstationName);
            return workstation == null ? null : Store.Query<PackageHistory>("PackageHistory")
                .Where(p => p.nWorkstationUID == workstation.nWorkstationUID && p.tExportDate != null && p.tImportDate == null && p.lActive != 0 && p.lDeleted == 0)
                .OrderByDescending(p => p.tUpdateTime).FirstOrDefault();
        }

        /// <summary>
        /// The rows of a set updated since startDate, oldest first, at most maxRecordCount; when
        /// more remain, the X-Continuation header gives the update time to go on from.
        /// </summary>
        private void UpdatedRecords(HttpListenerContext ctx, string set, DateTime startDate, int maxRecordCount)
        {
            var rows = Store.Rows(set)
                .Select(r => new { Row = r, Updated = r["tUpdateTime"]?.ToObject<DateTime>(EntityStore.Serializer) ?? DateTime.MinValue })
                .Where(r => r.Updated >= startDate).OrderBy(r => r.Updated).ToList();
            var batch = rows.Take(maxRecordCount).ToList();
            if (rows.Count > batch.Count)
                ctx.Response.Headers["X-Continuation"] = rows[batch.Count].Updated.ToString("o", CultureInfo.InvariantCulture);
            WriteJson(ctx, 200, new JArray(batch.Select(r => r.Row)));
        }
    }
}
