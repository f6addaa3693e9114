using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Metcal.Storage;
using Selmetra.Calibration.DataTransfer;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Vellavan.Client;
using VellavanServer;
using Xunit;
using File = Vellavan.Client.File;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Vellavan
{
    /// <summary>
    /// The asset-management server stand-in (stubs/VellavanServer) on a free loopback port, with a lab, a
    /// technician, units and formats, an asset with its type, default procedure and calibration interval, a
    /// standard, an open work order and a prompt; and the storage back end made as the runtime makes it.
    /// </summary>
    public sealed class VellavanFixture : IDisposable
    {
        /// <summary>
        /// The same password registers the user, signs in, and is passed to DbOn.
        /// </summary>
        public const string Password = "s3cret";
        /// <summary>
        /// All ids are new for each fixture, so nothing depends on fixed values.
        /// </summary>
        public readonly Guid Facility = Guid.NewGuid(), User = Guid.NewGuid(), Type = Guid.NewGuid(), Procedure = Guid.NewGuid(),
            ProcFile = Guid.NewGuid(), Tpd = Guid.NewGuid(), Asset = Guid.NewGuid(), Standard = Guid.NewGuid(), WorkOrder = Guid.NewGuid(),
            Volt = Guid.NewGuid(), Calibration = Guid.NewGuid();
        /// <summary>
        /// One format for each scale from 0 to 3; the index is the scale.
        /// </summary>
        public readonly Guid[] FormatsByScale = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
        /// <summary>
        /// A date-only UTC value three months ahead, compared to the asset's next maintenance date.
        /// </summary>
        public readonly DateTime NextDue = DateTime.UtcNow.Date.AddMonths(3);
        /// <summary>
        /// These bytes are stored on the server as the procedure file and compared with the
        /// downloaded copy.
        /// </summary>
        public readonly byte[] Pxe = PxeFile();

        public VellavanFixture()
        {
            // The storage checks the server's endpoint version against the program's "VellavanVersion" setting (App.config).
            Assert.Equal("3", ConfigurationManager.AppSettings["VellavanVersion"]);
            // The work-order notes prompt is turned off process-wide before the storage is used.
            MetcalConfigurationManager.Instance.ShowWorkOrderNotesPrompt = false;

            // ApiVersion 3 matches the "VellavanVersion" setting asserted above.
            Server = new VellavanStandIn("http://127.0.0.1:" + VellavanStandIn.FreePort() + "/") { ApiVersion = 3 };
            var s = Server.Store;
            var now = DateTime.UtcNow;
            // lActive -1 marks a record active; the Ohm unit below has 0 and is expected to be
            // left out of the unit cache.
            s.Add("Facilities", new Facility { nFacilityUID = Facility, cFacilityName = "Main Lab", lActive = -1 });
            Server.AddUser(new User { nUserUID = User, cUsername = "terry", cFirstName = "Terry", cLastName = "Tech", lActive = -1 }, Password, Facility);
            s.Add("Units", new Unit { nUnitUID = Volt, cPrefix = "", cBaseUnit = "V", cUnitSymbol = "V", nCode = 'V', nConversionFactor = 0, lActive = -1 });
            s.Add("Units", new Unit { nUnitUID = Guid.NewGuid(), cPrefix = "", cBaseUnit = "Ohm", cUnitSymbol = "Ohm", nCode = 'O', nConversionFactor = 0, lActive = 0 });
            for (int i = 0; i < FormatsByScale.Length; i++)
                s.Add("Formats", new Format { nFormatUID = FormatsByScale[i], nScale = i, cFormatUI = "0." + new string('0', i), lActive = -1 });
            // A second scale-2 format added after the first; the cache keeps the first one.
            s.Add("Formats", new Format { nFormatUID = Guid.NewGuid(), nScale = 2, cFormatUI = "#.00", lActive = -1 });
            s.Add("ServiceTypes", new ServiceType { nServiceTypeUID = Calibration, cServiceType = "Calibration", lActive = -1 });
            // File, procedure and type default are chained: the procedure names the file as its
            // template, and the default links the asset type to the procedure.
            s.Add("Files", new File { nFileUID = ProcFile, cFileName = "8846A.pxe", cFileType = "PXE", iFile = Pxe, lActive = -1 });
            s.Add("Procedures", new Procedure { nProcedureUID = Procedure, cProcedureName = "8846A Verify", cRevision = "1", nAttTemplateUID = ProcFile, lActive = -1, tAddTime = now });
            s.Add("TypeProcedureDefaults", new TypeProcedureDefault { nTypeProcedureDefaultUID = Tpd, nTypeUID = Type, nProcedureUID = Procedure, cMaintenanceType = "Calibration", lActive = -1 });
            s.Add("Assets", new Asset { nAssetUID = Asset, nTypeUID = Type, cBarcode = "A-100", cSerialNumber = "SN-7", cModelNumber = "8846A", cDescription = "DMM", lActive = -1 });
            s.Add("Assets", new Asset { nAssetUID = Standard, nTypeUID = Guid.NewGuid(), cBarcode = "STD-1", cModelNumber = "5522A", lActive = -1 });
            // The service gives the asset a 12-month interval and the due date; it comes back as
            // RecallInterval 12 with units "m".
            var service = AssetService.CreateAssetService(Guid.NewGuid(), Guid.NewGuid(), Asset, Calibration, -1, 0, 0, 0, Facility, User, now, Facility, User, now, now);
            service.cInterval = "12";
            service.cIntervalUOM = "Months";
            service.tNextMaintDate = NextDue;
            s.Add("AssetServices", service);
            // The open work order WO-1 for the asset, whose uid is WorkOrder.
            var wo = CallSheet.CreateCallSheet(false, false, false, WorkOrder, WorkOrder, Asset, Type, Facility, 0, 0, -1, 0, 0, 0, Facility, User, now, Facility, User, now, now);
            wo.cCallSheetNumber = "WO-1";
            wo.lClosed = 0;
            s.Add("CallSheets", wo);
            s.Add("Category", new Category { nCategoryUID = Guid.NewGuid(), cType = "Labor", cDescription = "MET/CAL", lActive = -1 });
            // Prompt "PRE", looked up as "PRE_PROMPT", with keys TEMP and HUM bound to work-order
            // fields.
            var prompt = new PromptDto("PRE", "PRE_PROMPT", null);
            prompt.Fields.Add(new PromptFieldDto(1, "CallSheets", "cTemperature", "TEMP", 0, 0, 0));
            prompt.Fields.Add(new PromptFieldDto(2, "CallSheets", "cHumidity", "HUM", 0, 0, 0));
            PromptUid = Server.AddPrompt(prompt);
            Server.Start();

            // As the runtime creates its back end (RunTime.CreateStorage): url, browser language, chunk size, editor.
            var type = System.Type.GetType("Vellavan.Storage.MtsMetcalStorage, Vellavan.Storage", true);
            Storage = (IMetcalStorage)Activator.CreateInstance(type, Server.BaseUrl, "en", 100, false);

            // Signing in happens once per storage.
            SignedIn = Storage.SignIn(Credentials(Password), Facility.ToString());
        }

        public bool SignedIn { get; }

        public VellavanStandIn Server { get; }
        public IMetcalStorage Storage { get; }
        public Guid PromptUid { get; }

        public string Credentials(string password) => VellavanStandIn.Credentials("terry", password);

        /// <summary>A procedure package (.pxe, a zip) with one compiled procedure.</summary>
        private static byte[] PxeFile()
        {
            using (var zip = new Ionic.Zip.ZipFile())
            using (var stream = new MemoryStream())
            {
                zip.AddEntry("8846A.mc", new byte[] { 1, 2, 3 });
                // The zip is saved to memory, and its bytes are taken before the stream is
                // disposed.
                zip.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads a non-public instance property of the storage by reflection; used for the Units
        /// and Formats caches.
        /// </summary>
        public object Private(string name) =>
            Storage.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Storage);

        public void Dispose()
        {
            // The storage is disposed before the server it talks to.
            Storage.Dispose();
            Server.Dispose();
        }
    }

    [Collection("Runtime session")]
    public class VellavanStorageTests : IClassFixture<VellavanFixture>
    {
        private readonly VellavanFixture _f;

        public VellavanStorageTests(VellavanFixture fixture)
        {
            // The same fixture instance serves every test in this class.
            _f = fixture;
        }

        [Fact]
        public void SignIn_CachesActiveUnitsAndFormats()
        {
            Assert.True(_f.SignedIn);
            Assert.False(string.IsNullOrEmpty(_f.Storage.AccessToken));
            Assert.Equal(_f.User.ToString(), _f.Storage.UserId);
            Assert.Equal("Terry Tech", _f.Storage.UserFullName);
            Assert.Equal("Main Lab", _f.Storage.ActiveFacilityName);

            // Only active units are cached; formats by scale, the first one of a scale kept.
            var units = (IList<Unit>)_f.Private("Units");
            // Only the active volt unit is cached; the inactive Ohm unit is not.
            Assert.Equal(new[] { _f.Volt }, units.Select(u => u.nUnitUID));
            var formats = (IDictionary<int, Guid>)_f.Private("Formats");
            // Scale 2 maps to the first scale-2 format, not the "#.00" one added later.
            Assert.Equal(_f.FormatsByScale, Enumerable.Range(0, 4).Select(i => formats[i]));
        }

        [Fact]
        public void GetAsset_ReadsTheAssetWithItsRecallIntervalAndDefaultProcedure()
        {
            // Assets are looked up by barcode.
            var asset = _f.Storage.GetAsset("A-100");
            Assert.Equal("SN-7", asset.SerialNumber);
            Assert.Equal("8846A", asset.Model);
            Assert.Equal(12, asset.RecallInterval);
            Assert.Equal("m", asset.RecallIntervalUnits);
            Assert.Equal(_f.NextDue, asset.NextMaintDate);
            // With the due date three months ahead, the asset counts as in calibration; an unknown
            // barcode gives null.
            Assert.True(_f.Storage.AssetInCal("A-100"));
            Assert.Null(_f.Storage.GetAsset("NO-SUCH"));

            // The method is found by reflection with an exact string-parameter signature; given
            // the type default's id, it returns the procedure uid and the procedure's file uid.
            var uids = (Tuple<string, string>)_f.Storage.GetType().GetMethod("GetProcedureAndFileUids", new[] { typeof(string) })
                .Invoke(_f.Storage, new object[] { _f.Tpd.ToString() });
            Assert.Equal(_f.Procedure.ToString(), uids.Item1);
            Assert.Equal(_f.ProcFile.ToString(), uids.Item2);
        }

        /// <summary>The program's logon (DbOn) with the credentials its command line hands over ("auth=").</summary>
        [Fact]
        public void DbOn_SignsInWithTheCommandLinesCredentials_AndRefusesAWrongPassword()
        {
            var mcm = MetcalConfigurationManager.Instance;
            var saved = (mcm.MetConnectServerUrl, mcm.VellaVanServerUrl);
            // The MetConnect URL is emptied and the asset-management URL set, so DbOn uses this
            // server; both are put back in finally.
            mcm.MetConnectServerUrl = string.Empty;
            mcm.VellaVanServerUrl = _f.Server.BaseUrl;
            var engine = new Zaltevik.RunTime(new CommandRunner(new EventAggregator()));
            try
            {
                // A wrong password fails and leaves no storage registered.
                Assert.False(engine.DbOn("-n A-100 auth=" + _f.Credentials("wrong")));
                Assert.Null(McRegistry.MetcalStorage);
                Assert.True(engine.DbOn("-n A-100 auth=" + _f.Credentials(VellavanFixture.Password)));
                Assert.Equal("terry", engine.GetCurrentUserName());
            }
            finally
            {
                engine.DbOff();
                (mcm.MetConnectServerUrl, mcm.VellaVanServerUrl) = saved;
            }
        }

        /// <summary>
        /// Runs the job with the storage as the session's and a valid metcal.ini of the asset-management back end
        /// (its folders a new temporary one), then puts back the metcal.ini that was there.
        /// </summary>
        private void InSession(Action job)
        {
            // Every folder key in the ini points at one new temporary folder.
            string dir = Path.Combine(Path.GetTempPath(), "vellavan-" + Guid.NewGuid().ToString("N")), ini = MetcalPath.MetcalIni;
            string saved = System.IO.File.Exists(ini) ? System.IO.File.ReadAllText(ini) : null;
            Directory.CreateDirectory(dir);
            // An empty instr.cfg exists because "config=" points at it.
            System.IO.File.WriteAllText(Path.Combine(dir, "instr.cfg"), string.Empty);
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            System.IO.File.WriteAllText(ini, string.Join("\r\n", "[startup]", "shareddir=" + dir, "accdir=" + dir, "correctdir=" + dir, "helpdir=" + dir,
                "workdir=" + dir, "procdir=" + dir, "config=" + Path.Combine(dir, "instr.cfg"), "varfile=" + Path.Combine(dir, "var.dat"), "port=none",
                "fail_prompt=", "pass_prompt=", "prompt=", "ptitle_l=L", "ptitle_r=R", "storage=vellavan", "systype=1", "oot_lim=100", "pass100=0",
                "tur_lim=-1", "WrkstationID=Bench1", ""));
            // The settings must load for the session to be valid; MessageQueue is the failure
            // message.
            Assert.True(MetcalConfigurationManager.Instance.LoadSettings(ini), MetcalConfigurationManager.Instance.MessageQueue);
            // The fixture's signed-in storage becomes the session's storage.
            McRegistry.MetcalStorage = _f.Storage;
            try
            {
                job();
            }
            finally
            {
                // Cleanup runs in reverse: clear the storage and command line, restore or delete
                // the ini, then remove the folder.
                McRegistry.MetcalStorage = null;
                Zaltevik.Cmd.Clear();
                if (saved != null) System.IO.File.WriteAllText(ini, saved);
                else System.IO.File.Delete(ini);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The start from a work-order system (-n asset -w work order) as the bootstrapper calls it; with the
        /// asset type's procedure (-t), the procedure picked for it is downloaded from the server and selected.
        /// </summary>
        [Fact]
        public void WorkOrderStart_SelectsTheCommandLinesAssetAndItsOpenWorkOrder_AndDownloadsTheTypesProcedure()
        {
            InSession(() =>
            {
                var engine = new Zaltevik.RunTime(new CommandRunner(new EventAggregator()));
                Zaltevik.Cmd.Parse(new[] { "-n", "A-100", "-w", "WO-1" });
                // With -n and -w only, the asset and its open work order are selected; 1 means
                // selected.
                Assert.Equal(1, engine.SelectAssetViaWorkOrder());
                Assert.Equal("WO-1", CommonTools.WorkOrderNumber);

                Zaltevik.Cmd.Parse(new[] { "-n", "A-100", "-w", "WO-1", "-t", _f.Tpd.ToString() });
                _f.Server.QueuePick("metcal/FindProcedure", _f.Tpd.ToString());
                Assert.Equal(1, engine.SelectAssetViaWorkOrder());
                Assert.Equal("8846A.pxe", Path.GetFileName(engine.SelectedProcedureName));
                // The selected procedure is a local file holding exactly the .pxe bytes stored on
                // the server.
                Assert.Equal(_f.Pxe, System.IO.File.ReadAllBytes(engine.SelectedProcedureName));

                Zaltevik.Cmd.Parse(new[] { "-n", "NO-SUCH", "-w", "WO-1" });
                // An unknown asset gives 0.
                Assert.Equal(0, engine.SelectAssetViaWorkOrder());
            });
        }

        /// <summary>The workstation's metcal.ini on the server: stored (a second time over the first), listed, read back and deleted.</summary>
        [Fact]
        public void WorkstationConfigFiles_AreStoredListedReadBackAndDeleted()
        {
            InSession(() =>
            {
                // Read before storing, so it can be compared after the retrieve overwrites the
                // file.
                string text = System.IO.File.ReadAllText(MetcalPath.MetcalIni);
                Assert.Equal(Zaltevik.RunTime.Stored, Zaltevik.RunTime.PersistConfigFiles("PC-1", "Bench 1", "first"));
                // Storing for the same computer and workstation a second time leaves a single
                // entry.
                Assert.Equal(Zaltevik.RunTime.Stored, Zaltevik.RunTime.PersistConfigFiles("PC-1", "Bench 1", "again"));
                var item = Assert.Single(Zaltevik.RunTime.GetWorkstationConfigfilesList()).Value;
                Assert.Equal(("PC-1", "Bench 1"), (item.ComputerName, item.WorkstationName));

                System.IO.File.WriteAllText(MetcalPath.MetcalIni, "changed");
                // Retrieving writes the stored text back over the changed metcal.ini.
                Assert.Equal(Zaltevik.RunTime.Stored, Zaltevik.RunTime.RetrieveConfigFiles("PC-1", "Bench 1", false));
                Assert.Equal(text, System.IO.File.ReadAllText(MetcalPath.MetcalIni));

                Assert.Equal(Zaltevik.RunTime.Success, Zaltevik.RunTime.DeleteConfigurationFiles("PC-1", "Bench 1"));
                Assert.Empty(Zaltevik.RunTime.GetWorkstationConfigfilesList());
                // After deleting, the list is empty and retrieving returns Failure.
                Assert.Equal(Zaltevik.RunTime.Failure, Zaltevik.RunTime.RetrieveConfigFiles("PC-1", "Bench 1", false));
            });
        }

        [Fact]
        public void SaveCalibration_WritesResultsPointsReadingsAndStandards_AndReadsThemBack()
        {
            var asset = _f.Storage.GetAsset("A-100");
            // NewCalibration is called by reflection with the asset, the work order's id and null.
            var cal = (ICalibration)_f.Storage.GetType().GetMethod("NewCalibration").Invoke(_f.Storage, new object[] { asset, _f.WorkOrder.ToString(), null });
            cal.StartDateTime = DateTime.Now.AddMinutes(-5);
            cal.StopDateTime = DateTime.Now;
            cal.ProcedureUsed = "8846A Verify";
            cal.Rev = "1";
            cal.TPDUid = _f.Tpd.ToString();
            // Standards, results and raw readings are saved before SaveCalibration.
            _f.Storage.SaveStandards(cal, new List<IAsset> { _f.Storage.GetAsset("STD-1") });
            var result = new Result { RowNum = 1, TestStartTime = DateTime.Now, Fsc = "VSET", TestStatus = "PASS", ResultType = "MEAS", Tur = "4.5" };
            // "10.002" has scale 3, so the point gets FormatsByScale[3]; the volt unit is already
            // cached.
            result.UutInd = new ResultValue { Number = "10.002", Unit = "V", UnitPrefix = "" };
            // No "mA" unit exists on the server, so saving creates one with base unit A and prefix
            // m.
            result.SysActual = new ResultValue { Number = "10.00", Unit = "A", UnitPrefix = "m" };
            _f.Storage.SaveResults(cal, new List<Result> { result });
            _f.Storage.SaveResultsRaw(cal, new List<ResultsRaw> { new ResultsRaw { RowNum = 1, Reading = new ResultValue { Number = "10.001", Unit = "V" } } });
            // The raw reading 10.001 becomes the point's reading on the server.
            _f.Storage.SaveCalibration(cal, 0);

            // Read back through the storage: one point on the run's result, its function and UUT value.
            var wo = _f.WorkOrder.ToString();
            // Read back by the work order id: one result row.
            Assert.Equal(1, _f.Storage.GetResultRowCountForCal(wo));
            Assert.Equal("VSET", _f.Storage.GetResultData(wo, "fsc", 1));

            // On the server: the point uses the cached volt unit and a new "mA" unit; its reading and the standard are there.
            var point = _f.Server.Store.Query<Point>("Points").Single();
            Assert.Equal(_f.Volt, point.nUUTUnitUID);
            Assert.Equal(_f.FormatsByScale[3], point.nUUTFormatUID);
            var milliamp = _f.Server.Store.Query<Unit>("Units").Single(u => u.cBaseUnit == "A" && u.cPrefix == "m");
            Assert.Equal(milliamp.nUnitUID, point.nReferenceUnitUID);
            Assert.Equal(10.001, _f.Server.Store.Query<PointReading>("PointReadings").Single(r => r.nPointUID == point.nPointUID).nReading);
            Assert.Contains(Tuple.Create(_f.WorkOrder, _f.Standard), _f.Server.StandardLinks);
            // The work order gets the procedure the type default points to.
            Assert.Equal(_f.Procedure, _f.Server.Store.Query<CallSheet>("CallSheets").Single(c => c.nCallSheetUID == _f.WorkOrder).nProcedureUID);
            // The results' extension rows, added in the same save as their results, are linked to them as stored.
            var results = _f.Server.Store.Query<CallSheetResult>("CallSheetResults").Select(r => r.nCallSheetResultUID).ToList();
            Assert.All(_f.Server.Store.Query<CallSheetResultEx>("CallSheetResultEx"), x => Assert.Contains(x.nCallSheetResultUID, results));
        }

        [Fact]
        public void ResultToPoint_StoresTheTurAsWritten_WhateverTheCulture()
        {
            // German culture uses a comma as the decimal separator.
            InCulture(new CultureInfo("de-DE"), () =>
            {
                // A fresh converter and an empty work order, with the fixture's storage cast to
                // its concrete type.
                var point = new global::Vellavan.Storage.ResultToPoint();
                point.TransformResult(new CallSheet(), new Result { RowNum = 1, Fsc = "VSET", Tur = "4.5" }, (global::Vellavan.Storage.MtsMetcalStorage)_f.Storage);
                // "4.5" is stored as 4.5, not 45, under German culture.
                Assert.Equal(4.5, point.PointExNumeric.nField030);
            });
        }

        [Fact]
        public void Prompts_AreFoundAndFilledThroughThePromptStorage_AndWrittenToTheWorkOrder()
        {
            // The storage also implements IPromptStorage.
            var prompts = (IPromptStorage)_f.Storage;
            // Queues the prompt's uid as the answer to the next metcal/FindPrompt request.
            _f.Server.QueuePick("metcal/FindPrompt", _f.PromptUid.ToString());
            Assert.Equal("PRE", prompts.FindPrompt("PRE_PROMPT"));

            var asset = _f.Storage.GetAsset("A-100");
            var cal = (ICalibration)_f.Storage.GetType().GetMethod("NewCalibration").Invoke(_f.Storage, new object[] { asset, _f.WorkOrder.ToString(), null });
            // The text is "KEY = value" lines; each key is matched against the prompt's fields.
            var values = _f.Storage.Prompt(cal, asset, "PRE", "TEMP = 23\r\nHUM = 45\r\nOTHER = 1", true, true, out bool cancelled);
            Assert.False(cancelled);
            // Each value is keyed by the field's key and paired with "Table.Field"; OTHER has no
            // field and is dropped.
            Assert.Equal(new KeyValuePair<string, string>("CallSheets.cTemperature", "23"), values["TEMP"]);
            Assert.Equal(new KeyValuePair<string, string>("CallSheets.cHumidity", "45"), values["HUM"]);
            Assert.False(values.ContainsKey("OTHER"));
            var wo = _f.Server.Store.Query<CallSheet>("CallSheets").Single(c => c.nCallSheetUID == _f.WorkOrder);
            // The entered values are also written to the work order on the server.
            Assert.Equal("23", wo.cTemperature);
            Assert.Equal("45", wo.cHumidity);
        }
    }
}
