using System;
using System.IO;
using System.Linq;
using System.Text;
using Metcal.Storage;
using MetConnect.Storage;
using MetConnectService;
using Newtonsoft.Json.Linq;
using ODataStandIn;
using RaldeNor;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Xunit;
using Zaltevik.Mobile;
using Zaltevik.Mobile.Helpers;
using Zaltevik.Mobile.Steps;
using File = System.IO.File;
using L = Metcal.i18n.L;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Mobile
{
    /// <summary>
    /// Part 005: the check-out and check-in (MetConnectMobile, whose steps run on its ProcessManager), against
    /// ConMetcalStorage and two MetConnect stand-ins on loopback: the server and the mobile workstation's own
    /// (local) service; the message each ends with is answered. metcal.ini and its backup live where the
    /// program keeps them (MetcalPath); the test puts back what was there.
    /// </summary>
    [Collection("Runtime session")]
    public class MobileTests : IDisposable
    {
        private static readonly Guid Admin = new Guid("915F9722-3175-4E4D-A571-4A478E8E5172");
        private static readonly DateTime LongAgo = DateTime.UtcNow.AddDays(-2);

        private readonly MetConnectServer _server = new MetConnectServer($"http://127.0.0.1:{StandInServer.FreePort()}/");
        private readonly MetConnectServer _local = new MetConnectServer($"http://127.0.0.1:{StandInServer.FreePort()}/");
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mobile-" + Guid.NewGuid().ToString("N"));
        private readonly string _shared;
        private readonly string _iniText;
        private readonly string _mcm = Path.Combine(MetcalPath.ProgramDataSelmetra, "metcal.mcm");
        private readonly string _savedIni;
        private readonly string[] _programData;
        private readonly Guid _asset = Guid.NewGuid();
        private ConMetcalStorage _db;

        public MobileTests()
        {
            _server.Start();
            _local.Start();

            // The server's share: only the whitelisted Procedures folder (and the top-level files) go to the workstation.
            _shared = Path.Combine(_dir, "shared");
            Directory.CreateDirectory(Path.Combine(_shared, "Procedures"));
            Directory.CreateDirectory(Path.Combine(_shared, "Help"));
            Directory.CreateDirectory(Path.Combine(_shared, "Config"));
            File.WriteAllText(Path.Combine(_shared, "Procedures", "dmm.mc"), "procedure");
            File.WriteAllText(Path.Combine(_shared, "Help", "help.txt"), "help");
            File.WriteAllText(Path.Combine(_shared, "Config", "instr.cfg"), "");
            File.WriteAllText(Path.Combine(_shared, "Config", "var.dat"), "");

            Directory.CreateDirectory(Path.GetDirectoryName(MetcalPath.MetcalIni));
            _savedIni = File.Exists(MetcalPath.MetcalIni) ? File.ReadAllText(MetcalPath.MetcalIni) : null;
            _programData = Directory.GetDirectories(MetcalPath.ProgramDataSelmetra);
            // Paths below the share in the program's own (Windows) form; MONO_IOMAP maps them.
            string s = _shared + @"\";
            _iniText = string.Join(Environment.NewLine, "[startup]", "shareddir=" + _shared, "accdir=" + s + "Config", "correctdir=" + s + "Config",
                "helpdir=" + s + "Help", "workdir=" + s + "Procedures", "procdir=" + s + "Procedures", "config=" + s + @"Config\instr.cfg", "varfile=" + s + @"Config\var.dat",
                "port=none", "fail_prompt=", "pass_prompt=", "prompt=", "ptitle_l=L", "ptitle_r=R", "storage=metconnect", "systype=1",
                "oot_lim=100", "pass100=0", "tur_lim=-1", "WrkstationID=Bench1", "metconnect=" + _server.BaseUrl, "");
            File.WriteAllText(MetcalPath.MetcalIni, _iniText);
            MetcalConfigurationManager.Instance.LoadSettings(MetcalPath.MetcalIni);
            _iniText = File.ReadAllText(MetcalPath.MetcalIni);

            MobileSettings.LocalServiceUri = _local.BaseUrl;
            MobileSettings.MetcalSharedFolder = _shared;
            MobileSettings.SharedDirectoriesToCopy = "Procedures";
            MobileSettings.BatchSize = 2;
            MobileSettings.MaxTimeDifferenceSeconds = 10;
            MobileSettings.LastCheckOutDateUtc = DateTime.MinValue;
            MobileSettings.LicenseUid = Guid.Empty;
            MobileSettings.PackageHistoryUid = Guid.Empty;
        }

        public void Dispose()
        {
            _db?.Dispose();
            _server.Dispose();
            _local.Dispose();
            if (_savedIni != null) File.WriteAllText(MetcalPath.MetcalIni, _savedIni);
            else File.Delete(MetcalPath.MetcalIni);
            File.Delete(_mcm);
            foreach (var dir in Directory.GetDirectories(MetcalPath.ProgramDataSelmetra).Except(_programData))
                Directory.Delete(dir, true);
            Directory.Delete(_dir, true);
        }

        private static Asset Asset(Guid uid, string serial, DateTime updated) =>
            new Asset { nAssetUID = uid, cID = "A-" + serial, cSerialNumber = serial, lActive = -1, tAddTime = updated, tUpdateTime = updated };

        /// <summary>The server's records: the admin and three assets with one update time, one of them with a work order.</summary>
        private void SeedServer()
        {
            _server.AddUser(Admin, "admin", "secret");
            _server.Store.Add("Assets", Asset(_asset, "100", LongAgo));
            _server.Store.Add("Assets", Asset(Guid.NewGuid(), "101", LongAgo));
            _server.Store.Add("Assets", Asset(Guid.NewGuid(), "102", LongAgo));
            _server.Store.Add("CallSheets", new CallSheet { nCallSheetUID = Guid.NewGuid(), nAssetUID = _asset, cCallSheetNumber = "WO-1", lActive = -1, tUpdateTime = LongAgo });
        }

        /// <summary>As the runtime does at log-on: the storage for the configured service, connected with the user's encrypted password.</summary>
        private ConMetcalStorage Logon(MetConnectServer service, string user, string password)
        {
            var db = new ConMetcalStorage(service.BaseUrl);
            var encrypted = Encrypted(password);
            Assert.True(db.SignIn(null, null));
            Assert.True(db.Connect(user, encrypted, Environment.MachineName, false, IntPtr.Zero, out string error), error);
            return _db = db;
        }

        [Fact]
        public void CheckOut_StopsAtTheFirstFailingStep_WithItsMessage()
        {
            SeedServer();
            MobileSettings.MetcalSharedFolder = Path.Combine(_dir, "missing");

            var db = Logon(_server, "admin", "secret");
            var (done, messages) = MessageBoxes.Answered(() => MetConnectMobile.CheckOut(db));

            Assert.False(done);
            // The message names the failed step, then gives its message.
            Assert.Equal(string.Format(L.Instance.__("MOBILE_CHECK_OUT_FAILED"), new VerifyEnvironmentForCheckOut().Name) + Environment.NewLine
                + L.Instance.__("MOBILE_ERROR_METCAL_SHARED_DIR_NOT_FOUND"), Assert.Single(messages));
            // No later step ran: nothing reached the workstation's service.
            Assert.Empty(_local.Store.Rows("Assets"));
            Assert.Empty(_local.Store.Rows("PackageHistory"));
        }

        [Fact]
        public void CheckOut_BringsRecordsAndSharedFilesToTheWorkstation_AndNeedsALicenceToFinish()
        {
            SeedServer();

            var db = Logon(_server, "admin", "secret");
            var (done, messages) = MessageBoxes.Answered(() => MetConnectMobile.CheckOut(db));

            // The records came down in batches of two; the three assets share one update time, so the batch grew.
            Assert.Equal(3, _local.Store.Rows("Assets").Count);
            Assert.Equal("WO-1", Assert.Single(_local.Store.Query<CallSheet>("CallSheets")).cCallSheetNumber);
            Assert.Contains(_local.Store.Query<User>("Users"), u => u.cUsername == "admin");
            // The workstation's service now names the server it was checked out from.
            Assert.Equal(_server.SoftwareSerialNumber, Assert.Single(_local.Store.Query<Server>("Servers")).cExportAction);
            // The shared files were copied and metcal.ini pointed at the copy and the local service ...
            var config = MetcalConfigurationManager.Instance;
            Assert.StartsWith(MetcalPath.ProgramDataSelmetra, config.SharedDirectory);
            Assert.Equal(_local.BaseUrl, config.MetConnectServerUrl);
            Assert.Equal("Bench1_Mobile", config.WorkstationId);
            // ... but an admin session holds no licence to reserve for offline use, so the last step fails
            // and every step is rolled back: the copy, the package record and metcal.ini's changes are gone.
            Assert.False(done);
            var message = Assert.Single(messages);
            Assert.StartsWith(string.Format(L.Instance.__("MOBILE_CHECK_OUT_FAILED"), new CleanUpForCheckOut().Name), message);
            Assert.EndsWith(L.Instance.__("MOBILE_ERROR_FAILED_RESERVE_LICENSE"), message);
            Assert.False(Directory.Exists(config.SharedDirectory));
            Assert.Empty(_local.Store.Rows("PackageHistory"));
            Assert.Equal(_iniText, File.ReadAllText(MetcalPath.MetcalIni));
            Assert.False(File.Exists(_mcm));
        }

        [Fact]
        public void CheckIn_UploadsTheChangedRecordsAndRemovesTheSharedFiles()
        {
            // What a licensed check-out leaves: the server's reserved licence; on the workstation the open
            // package (server address, licence), its copy of the records (three assets changed since, at one
            // time, so the upload batch of two must grow), the local shared copy that metcal.ini points at,
            // and the backup of the server's metcal.ini.
            var licence = Guid.NewGuid();
            var package = Guid.NewGuid();
            var workstation = Guid.NewGuid();
            var checkedOut = DateTime.UtcNow.AddHours(-1);
            _server.Store.Add("LicenseDetails", LicenseDetail.CreateLicenseDetail(licence, Admin, Environment.MachineName, "MET/CAL", "Runtime",
                checkedOut, "LICENSE_RESERVED", -1, 0, 0, 0, Guid.Empty, Guid.Empty, checkedOut, Guid.Empty, Guid.Empty, checkedOut, checkedOut, 1));
            var assets = new[] { _asset, Guid.NewGuid(), Guid.NewGuid() };
            var now = DateTime.UtcNow;
            foreach (var asset in assets)
            {
                _server.Store.Add("Assets", Asset(asset, "100", LongAgo));
                _local.Store.Add("Assets", Asset(asset, "100-R", now));
            }
            var localServer = _local.Store.Rows("Servers").Single();
            _local.Store.Merge("Servers", _local.Store.KeyOf("Servers", localServer), new JObject { ["cExportAction"] = _server.SoftwareSerialNumber });
            _local.Store.Add("Workstations", new Workstation { nWorkstationUID = workstation, cWorkstationName = Environment.MachineName, lActive = -1, tUpdateTime = LongAgo });
            _local.Store.Add("PackageHistory", new PackageHistory { nPackageHistoryUID = package, nWorkstationUID = workstation, cSourceName = _server.BaseUrl,
                iPackageImage = Encoding.UTF8.GetBytes(licence.ToString()), tExportDate = checkedOut, lActive = -1, tUpdateTime = checkedOut });
            var copy = Directory.CreateDirectory(Path.Combine(_dir, "copy", "Procedures")).Parent.FullName;
            File.WriteAllText(Path.Combine(copy, "Procedures", "dmm.mc"), "procedure");
            File.Copy(MetcalPath.MetcalIni, _mcm);
            MetcalConfigurationManager.Instance.SharedDirectory = copy;
            Assert.True(MetcalConfigurationManager.Instance.SaveSettings());

            // No log-on: none of the check-in's calls needs a session (and an admin may not log on to a mobile workstation).
            var db = _db = new ConMetcalStorage(_local.BaseUrl);
            var (done, messages) = MessageBoxes.Answered(() => MetConnectMobile.CheckIn(db));

            Assert.True(done, string.Join(Environment.NewLine, messages));
            Assert.Equal(new[] { "MOBILE_CHECK_IN_COMPLETE" }, messages);
            var uploaded = _server.Store.Query<Asset>("Assets");
            Assert.Equal(3, uploaded.Count);
            Assert.All(uploaded, a => Assert.Equal("100-R", a.cSerialNumber));
            // The package is closed on both services and the licence is free again on the server.
            Assert.NotNull(Assert.Single(_server.Store.Query<PackageHistory>("PackageHistory")).tImportDate);
            Assert.NotNull(Assert.Single(_local.Store.Query<PackageHistory>("PackageHistory")).tImportDate);
            Assert.Empty(_server.Store.Rows("LicenseDetails"));
            // The shared copy is gone and the server's metcal.ini is back.
            Assert.False(Directory.Exists(copy));
            Assert.Equal(_iniText, File.ReadAllText(MetcalPath.MetcalIni));
            Assert.False(File.Exists(_mcm));
        }
    }
}
