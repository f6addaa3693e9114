/*
 * Tests of ConMetcalStorage against a MetConnectServer that listens on a free loopback port and is
 * seeded with records. Each seeded record is also a key that later assertions look up. xUnit
 * builds a new instance for every test, so the constructor seeds a fresh server and Dispose tears
 * it down, and no test sees another test's records. Each test first logs on through Connect, then
 * calls the storage, and checks what was written by querying the server's Store directly.
 * MessageBoxes.Answered wraps the calls that show dialogs, so that those dialogs close and their
 * texts can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using MetConnect.Export.Views;
using MetConnect.Storage;
using MetConnectService;
using Metcal.Storage;
using ODataStandIn;
using RaldeNor;
using Xunit;
using Clipboard = System.Windows.Clipboard;
using File = System.IO.File;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.MetConnect
{
    /// <summary>ConMetcalStorage, created as the runtime creates it, against the MetConnect stand-in on loopback.</summary>
    public class MetConnectStorageTests : IDisposable
    {
        /// <summary>
        /// The admin's id is fixed because UserId is compared with its string form after logon; the
        /// other ids below are new for each test instance.
        /// </summary>
        private static readonly Guid AdminUid = new Guid("915F9722-3175-4E4D-A571-4A478E8E5172");
        /// <summary>
        /// The constructor seeds records under these ids, and tests read them back by them, such as
        /// _tpdUid for GetLegacyProcName.
        /// </summary>
        private readonly Guid _techUid = Guid.NewGuid();
        private readonly Guid _assetUid = Guid.NewGuid();
        private readonly Guid _procedureUid = Guid.NewGuid();
        private readonly Guid _tpdUid = Guid.NewGuid();
        /// <summary>
        /// The instance owns the server and the storage, and Dispose releases both.
        /// </summary>
        private readonly MetConnectServer _server;
        private readonly ConMetcalStorage _storage;

        public MetConnectStorageTests()
        {
            // The URL comes from a free port, so runs in parallel do not collide; the server is
            // only started after seeding.
            _server = new MetConnectServer($"http://127.0.0.1:{StandInServer.FreePort()}/");
            _server.AddUser(AdminUid, "admin", "secret", "Ada", "Admin");
            _server.AddUser(_techUid, "tech", "pw", "Tom", "Tech");
            // The field "Manage Users" is linked to group Techs, and tech is a member of that
            // group, so the tech's security settings resolve to exactly that one field.
            Guid group = Guid.NewGuid(), field = Guid.NewGuid();
            _server.SecurityFields[field] = "Manage Users";
            _server.Store.Add("SecurityGroups", ConExtensions.ToSecurityGroup("Techs", group));
            _server.Store.Add("SecurityGroupMembers", ConExtensions.ToSecurityGroupMember(group, _techUid));
            _server.Store.Add("SecurityGroupFieldLinks", ConExtensions.ToSecurityGroupFieldLinks(group, field));
            var serviceType = Guid.NewGuid();
            // Every seeded record carries lActive = -1, and the service type's id is what ties the
            // asset's service to it.
            _server.Store.Add("ServiceTypes", new ServiceType { nServiceTypeUID = serviceType, cServiceType = "Calibration", cServiceName = "Calibration", lActive = -1 });
            _server.Store.Add("Assets", new Asset { nAssetUID = _assetUid, cBarcode = "A-100", cSerialNumber = "SN1", cModelNumber = "8846A", lActive = -1 });
            // An interval of 12 "Months" is expected to read back as RecallInterval 12 with units
            // "m".
            _server.Store.Add("AssetServices", new AssetService { nAssetServiceUID = Guid.NewGuid(), nAssetUID = _assetUid, nServiceTypeUID = serviceType, cInterval = "12", cIntervalUOM = "Months", lActive = -1 });
            _server.Store.Add("Procedures", new Procedure { nProcedureUID = _procedureUid, cProcedureName = "8846A Verify", cProcedureType = "Calibration", lActive = -1 });
            // This links the default to the procedure, so looking up the default's uid yields the
            // procedure's name "8846A Verify".
            _server.Store.Add("TypeProcedureDefaults", new TypeProcedureDefault { nTypeProcedureDefaultUID = _tpdUid, nProcedureUID = _procedureUid, lActive = -1 });
            // The server starts only after all records are in place, so every request it answers
            // sees the full seed.
            _server.Start();

            // As Zaltevik.RunTime creates the configured back end: (url, browser language, chunk size, editor).
            _storage = (ConMetcalStorage)Activator.CreateInstance(typeof(ConMetcalStorage), _server.BaseUrl, "en-US", 100, false);
        }

        /// <summary>
        /// The storage is released before the server whose URL it was built with.
        /// </summary>
        public void Dispose()
        {
            _storage.Dispose();
            _server.Dispose();
        }

        /// <summary>Signs in to the service (version and database checks, unit cache) and logs the user on.</summary>
        private bool Connect(string user, string password, out string error)
        {
            // The error is preset because, when SignIn fails, && skips Connect and its out value
            // would never be set.
            error = "sign-in failed";
            // Sign-in always runs before logon, with the password passed through Encrypted; "WS1"
            // is the workstation name that the mobile test later checks out.
            return _storage.SignIn(null, null) && _storage.Connect(user, Encrypted(password), "WS1", false, IntPtr.Zero, out error);
        }

        /// <summary>A calibration of the asset on work order WO-1, run for five minutes with the 8846A procedure.</summary>
        private ConCalibration NewCalibrationRun(IAsset asset)
        {
            // The work order given is "WO-1"; the saved run is later found under that asset
            // barcode and work order.
            var calibration = (ConCalibration)_storage.NewCalibration(asset, "WO-1", null);
            calibration.ProcedureUsed = "8846A Verify";
            // Start is set five minutes before stop, both in UTC, giving the run a positive
            // duration.
            calibration.StartDateTime = DateTime.UtcNow.AddMinutes(-5);
            calibration.StopDateTime = DateTime.UtcNow;
            return calibration;
        }

        [Fact]
        public void LogsOnUsersAndReadsPermissions()
        {
            // A wrong password for a known user fails and still returns a message.
            Assert.False(Connect("admin", "wrong", out string wrong));
            Assert.False(string.IsNullOrEmpty(wrong));
            // An unknown user fails as well.
            Assert.False(Connect("nobody", "pw", out _));

            // No licence is installed and the licence side refuses: only the admin gets in.
            Assert.False(Connect("tech", "pw", out string unlicensed));
            // Refusal for lack of a licence also produces a non-empty error.
            Assert.False(string.IsNullOrEmpty(unlicensed));

            Assert.True(Connect("admin", "secret", out string error), error);
            Assert.Equal(AdminUid.ToString(), _storage.UserId);
            Assert.Contains("Ada", _storage.UserFullName);
            // The last-login time is read from the server's store, which shows that logon wrote
            // back to the user record.
            Assert.NotNull(_server.Store.Query<User>("Users").Single(u => u.nUserUID == AdminUid).tLastLogin);

            // After SetSecurityConfiguration(true), SecurityConfig lists the seeded field name.
            _storage.SetSecurityConfiguration(true);
            Assert.Contains("Manage Users", _storage.SecurityConfig);
            // The tech's settings come only through group membership, since no setting is linked
            // to the user directly.
            Assert.Equal(new[] { "Manage Users" }, _storage.GetSecuritySettingsForUser(_techUid).Select(s => s.cField));
        }

        [Fact]
        public void ReadsAnAssetItsProcedureAndIntervals()
        {
            Assert.True(Connect("admin", "secret", out string error), error);

            IAsset asset = _storage.GetAsset("A-100");
            Assert.Equal("SN1", asset.SerialNumber);
            Assert.Equal("8846A", asset.Model);
            // "Months" is mapped to the unit letter "m".
            Assert.Equal(12, asset.RecallInterval);
            Assert.Equal("m", asset.RecallIntervalUnits);
            Assert.Equal("8846A Verify", _storage.GetLegacyProcName(_tpdUid.ToString()));

            // The new interval is written to the server; GetAssetByUid then rereads it, and
            // "Weeks" comes back as "w".
            Assert.True(_storage.SaveAssetIntervalInfo(new AssetIntervalInfo { AssetUID = _assetUid, Interval = "6", IntervalUnits = "Weeks" }));
            IAsset again = _storage.GetAssetByUid(_assetUid);
            Assert.Equal(6, again.RecallInterval);
            Assert.Equal("w", again.RecallIntervalUnits);
        }

        [Fact]
        public void SavesACalibrationWithItsPointsAndReadsThemBack()
        {
            Assert.True(Connect("admin", "secret", out string error), error);
            IAsset asset = _storage.GetAsset("A-100");

            // Results are handed to the storage first; SaveCalibration then saves the run, and the
            // checks follow the save.
            var calibration = NewCalibrationRun(asset);
            var result = new Result { RowNum = 1, TestStartTime = calibration.StartDateTime.Value, TestDesc = "DCV 10 V", TestStatus = "Pass", Fsc = "ACC" };
            result.UutInd.Number = "10.0002"; result.UutInd.Unit = "V";
            result.SysActual.Number = "10.0000"; result.SysActual.Unit = "V";
            _storage.SaveResults(calibration, new List<Result> { result });
            _storage.SaveCalibration(calibration, 1);

            // The results are keyed by the call sheet's uid, not by the text "WO-1".
            string workOrder = calibration.CallSheet.nCallSheetUID.ToString();
            Assert.Equal(1, _storage.GetResultRowCountForCal(workOrder));
            Assert.Equal("ACC", _storage.GetResultData(workOrder, "fsc", 1));
            // One result row gives exactly one Point and one CallSheetResult, whose status is
            // taken from TestStatus.
            Assert.Single(_server.Store.Query<Point>("Points"));
            Assert.Equal("Pass", _server.Store.Query<CallSheetResult>("CallSheetResults").Single().cStatus);

            // A service that errors on every try of the points' post: the save fails, and the user is told so.
            _server.TestDataError = 500;
            // A second run is started with the server failing; the same result object is reused.
            var failing = NewCalibrationRun(asset);
            _storage.SaveResults(failing, new List<Result> { result });
            // Record.Exception returns the thrown exception instead of failing the test, while
            // Answered closes each message box and collects its text.
            var (failure, messages) = MessageBoxes.Answered(() => Record.Exception(() => _storage.SaveCalibration(failing, 1)));
            Assert.IsType<System.Net.WebException>(failure);
            Assert.Single(messages);
            // The point count is still one, so the failed save added no points.
            Assert.Single(_server.Store.Query<Point>("Points"));
        }

        [Fact]
        public void ResultsTab_ReadsTheRunsSummaryPointsAndReadings_AndSavesAnEditedReading()
        {
            Assert.True(Connect("admin", "secret", out string error), error);
            // This is the same run as above, plus one raw reading that carries a unit prefix.
            var calibration = NewCalibrationRun(_storage.GetAsset("A-100"));
            var result = new Result { RowNum = 1, TestStartTime = calibration.StartDateTime.Value, TestDesc = "DCV 10 V", TestStatus = "Pass", Fsc = "ACC" };
            result.UutInd.Number = "10.0002"; result.UutInd.Unit = "V";
            // The reading is saved as prefix "m" with unit "V", and the results tab reads it back
            // as "mV".
            var raw = new ResultsRaw { RowNum = 1, ReadingTime = calibration.StartDateTime, Label = "first" };
            raw.Reading.Number = "10.0001"; raw.Reading.UnitPrefix = "m"; raw.Reading.Unit = "V";
            _storage.SaveResults(calibration, new List<Result> { result });
            _storage.SaveResultsRaw(calibration, new List<ResultsRaw> { raw });
            _storage.SaveCalibration(calibration, 1);

            // The run on the work order, with its one section.
            var run = Assert.Single(_storage.GetWorkOrderSummary("A-100", "WO-1"));
            Assert.Equal("8846A Verify", run.ProcedureName);
            var section = Assert.Single(run.ResultSummaries);
            // The single section is named "MET/CAL Results", and its pass/fail follows the
            // result's status.
            Assert.Equal("MET/CAL Results", section.WorkOrderResultSection);
            Assert.Equal("Pass", section.WorkOrderResultPassFail);

            // The section's point, and the point's reading.
            var point = Assert.Single(_storage.GetWorkOrderFullResults(section.WorkOrderResultUID));
            Assert.Equal("DCV 10 V", point.PointDescription);
            Assert.Equal(("10.0002", "V"), (point.DUT, point.DUTUnit));
            // PointUID is nullable; Value is safe to read here because the point came from a saved
            // run.
            var reading = Assert.Single(_storage.GetWorkOrderResultPointReading(point.PointUID.Value));
            Assert.Equal(("10.0001", "mV", "first"), (reading.Reading, reading.ReadingUnit, reading.ReadingLabel));

            // An edited reading is saved and read back, its unit split into prefix and base unit as when it was saved.
            var unit = _server.Store.Query<PointReading>("PointReadings").Single().nReadingUnitUID;
            // The unit id was captured before the edit, so the comparison after the save shows
            // that the unit was left unchanged.
            reading.ReadingLabel = "edited";
            Assert.True(_storage.UpdateWorkOrderResultPointReadings(new List<Selmetra.Calibration.Metcal.WorkOrderResultPointReading> { reading }));
            Assert.Equal("edited", Assert.Single(_storage.GetWorkOrderResultPointReading(point.PointUID.Value)).ReadingLabel);
            // An unchanged unit id means "mV" was split back into "m" and "V" and matched to the
            // same unit record.
            Assert.Equal(unit, _server.Store.Query<PointReading>("PointReadings").Single().nReadingUnitUID);
        }

        /// <summary>
        /// The results tab's Apply sends every edited point in one call; each point is looked up on the same
        /// context, so a later lookup must not overwrite the pending edit of an earlier one.
        /// </summary>
        [Fact]
        public void ResultsTab_SavesEditsOfSeveralPointsInOneCall()
        {
            Assert.True(Connect("admin", "secret", out string error), error);
            var calibration = NewCalibrationRun(_storage.GetAsset("A-100"));
            // Two rows are saved, so their descriptions are "DCV 1" and "DCV 2".
            _storage.SaveResults(calibration, Enumerable.Range(1, 2).Select(row => new Result
                { RowNum = row, TestStartTime = calibration.StartDateTime.Value, TestDesc = "DCV " + row, TestStatus = "Pass" }).ToList());
            _storage.SaveCalibration(calibration, 1);

            var section = _storage.GetWorkOrderSummary("A-100", "WO-1").Single().ResultSummaries.Single();
            var points = _storage.GetWorkOrderFullResults(section.WorkOrderResultUID);
            Assert.Equal(2, points.Count);
            foreach (var point in points)
            {
                point.Remarks = "checked " + point.PointDescription;
                // Both points get a new remark and are flagged dirty before the single update
                // call.
                point.IsPointsDirty = true;
            }

            Assert.True(_storage.UpdateWorkOrderFullResults(points));
            // The remarks are sorted so that the check does not depend on the order of the stored
            // points.
            Assert.Equal(new[] { "checked DCV 1", "checked DCV 2" },
                _server.Store.Query<Point>("Points").Select(p => p.cRemarks).OrderBy(r => r));
        }

        /// <summary>
        /// A saved calibration exported as the results tab does it, in the formats the user chose in the export
        /// settings dialog: a text file (header, one line per point) and a PDF, named in the closing message, whose
        /// folder goes to the clipboard.
        /// </summary>
        [Fact]
        public void ExportOfASavedCalibration_WritesTheFormatsTheSettingsAllow()
        {
            Assert.True(Connect("admin", "secret", out string error), error);
            var calibration = (ConCalibration)_storage.NewCalibration(_storage.GetAsset("A-100"), "WO-1", null);
            calibration.StartDateTime = DateTime.UtcNow.AddMinutes(-5);
            calibration.StopDateTime = DateTime.UtcNow;
            var results = new List<Result>();
            // Two points are created, with UUT readings of 1.0001 V and 10.0002 V.
            foreach (var (row, volts) in new[] { (1, "1.0001"), (2, "10.0002") })
            {
                var result = new Result { RowNum = row, TestStartTime = calibration.StartDateTime.Value, TestDesc = "DCV " + row, TestStatus = "Pass", Fsc = "ACC", Condition = "" };
                result.UutInd.Number = volts; result.UutInd.Unit = "V";
                results.Add(result);
            }
            _storage.SaveResults(calibration, results);
            _storage.SaveCalibration(calibration, 1);
            var run = Assert.Single(_storage.GetWorkOrderSummary("A-100", "WO-1"));

            // The user chooses text and PDF in the export settings, which are stored.
            IExportStorage export = _storage;
            // Stored export settings of "{}" choose no format, so CanExport is false until the
            // user picks one.
            _server.Store.Add("SystemDefaults", new SystemDefault { nSystemDefaultUID = Guid.NewGuid(), cProperty = "Export Settings", mNotes = "{}", lActive = -1 });
            Assert.False(export.CanExport(run.ResultGroupKey.ToString()));
            // The dialog starts from the settings read back from storage; picking BOTH in its one
            // ComboBox and writing the result back makes CanExport true.
            var dialog = new ExportSettingsDialog(null, ExportHelper.DeserializeExportSettings(export.ReadExportSettingsJson()));
            ((StackPanel)dialog.Content).Children.OfType<ComboBox>().Single().SelectedItem = ExportOption.BOTH;
            Assert.True(export.WriteExportSettingsJson(ExportHelper.SerializeExportSettings(dialog.GetSettings())));
            Assert.True(export.CanExport(run.ResultGroupKey.ToString()));

            // A unique temp folder isolates the export, and the finally block deletes it
            // recursively.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var (_, messages) = MessageBoxes.Answered(() =>
                {
                    // The files are written under a "Results" subfolder of the given folder.
                    export.ExportSavedResults(run.WorkOrderNumber, run.AssetKey, run.ResultGroupKey.ToString(), dir, true);
                    return true;
                });
                // Exactly one message box is shown, and it names both files.
                var summary = Assert.Single(messages);
                var files = Directory.GetFiles(Path.Combine(dir, "Results"));
                string text = files.Single(f => f.EndsWith(".csv")), pdf = files.Single(f => f.EndsWith(".pdf"));
                var lines = File.ReadAllLines(text);
                // Four lines are expected: two header lines, the second being the column row, and
                // then one line per point.
                Assert.Equal(4, lines.Length);
                Assert.StartsWith("ResultKey|PointKey|Ordinal|Description|", lines[1]);
                // Among the pipe-separated fields, index 3 is the description and index 10 is the
                // UUT reading.
                Assert.Equal(new[] { "DCV 1", "DCV 2" }, lines.Skip(2).Select(l => l.Split('|')[3]));
                Assert.Equal(new[] { "1.0001", "10.0002" }, lines.Skip(2).Select(l => l.Split('|')[10]));
                // The PDF is read as text only to check its start and end markers.
                var bytes = File.ReadAllText(pdf);
                Assert.StartsWith("%PDF", bytes);
                Assert.EndsWith("%%EOF", bytes.TrimEnd());
                Assert.Contains(text, summary);
                Assert.Contains(pdf, summary);
                // The clipboard holds the Results folder path.
                Assert.Equal(Path.Combine(dir, "Results"), Clipboard.GetText());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MobileCallsOfCheckOutAndCheckIn()
        {
            Assert.True(Connect("admin", "secret", out string error), error);
            IMobileStorage mobile = _storage;
            // A second, unseeded server receives the records posted from the first server.
            using (var local = new MetConnectServer($"http://127.0.0.1:{StandInServer.FreePort()}/"))
            {
                local.Start();
                // A null URL and the second server's URL both report version 1.
                Assert.Equal(1, mobile.GetServiceVersion(null));
                Assert.Equal(1, mobile.GetServiceVersion(local.BaseUrl));
                // The reported UTC time must lie within one minute of the local clock.
                Assert.True(Math.Abs((mobile.GetServiceDateTimeUtc(local.BaseUrl) - DateTime.UtcNow).TotalMinutes) < 1);

                // Check-out: the package of this workstation, with the licence it takes along.
                Guid package = Guid.NewGuid(), licence = Guid.NewGuid();
                // A fixed UTC time lets the stored check-out time be compared exactly after
                // ToUniversalTime.
                var checkOut = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
                mobile.CreatePackageHistoryRecord(null, "WS1", checkOut, package);
                mobile.StoreLicenseUid(null, package, licence);
                // Creating the package history record puts WS1 in the checked-out state.
                Assert.True(mobile.GetWorkstationCheckOutState(null, "WS1"));
                // Of the returned tuple, Item1 is the licence, Item3 the check-out time and Item4
                // the package.
                var info = mobile.GetPackageHistoryInfo("WS1");
                Assert.Equal(licence, info.Item1);
                Assert.Equal(checkOut, info.Item3.ToUniversalTime());
                Assert.Equal(package, info.Item4);

                // The server's records go to the workstation's own service.
                string json = mobile.GetUpdatedRecords("Assets", DateTime.MinValue, 10, out DateTime next);
                // With DateTime.MinValue as the start, the next marker comes back as MinValue.
                Assert.Equal(DateTime.MinValue, next);
                // The JSON from the first server is posted to the second, which then holds asset
                // A-100.
                mobile.PostUpdatedRecords(local.BaseUrl, "Assets", json);
                Assert.Equal("A-100", local.Store.Query<Asset>("Assets").Single().cBarcode);

                // Check-in closes the package.
                Assert.True(mobile.UpdatePackageHistoryRecord(null, package, DateTime.UtcNow));
                Assert.False(mobile.GetWorkstationCheckOutState(null, "WS1"));
                Assert.Null(mobile.GetPackageHistoryInfo("WS1"));
            }
        }
    }
}
