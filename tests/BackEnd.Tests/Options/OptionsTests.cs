/*
 * Follows the options dialog and the instrument library through the code under their WPF pages:
 * the dialog's view model and the configuration manager it edits, the mapping from instrument
 * names to pages and the instrument set-up and save calls, and the RunTime calls that store, list,
 * retrieve and delete workstation configuration files. Each instance gets its own temporary
 * directory. The class also receives the dialog's close events and counts them, so the tests can
 * check when Ok and Cancel close the dialog. The configuration managers and
 * McRegistry.MetcalStorage are process-wide singletons. The class runs in the serial "Runtime
 * session" collection, and the workstation test puts back the storage and metcal.ini it replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Caliburn.Micro;
using MetCalInstrumentLibrary.Helpers;
using MetCalInstrumentLibrary.Instruments;
using MetCalOptions.ViewModels;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Communications.Settings;
using Xunit;
using Zaltevik;

namespace BackEnd.Tests.Options
{
    /// <summary>
    /// The options dialog (MetCalOptions) and the instrument library (MetCalInstrumentLibrary). Their pages are WPF
    /// controls, which don't run here, so each job is followed through the code under the pages:
    /// the dialog's view model, the configuration manager the pages write, the page mapping and the
    /// instrument set-up layer the instrument pages call, and the run time calls of the workstation page.
    /// </summary>
    [Collection("Runtime session")]
    public class OptionsTests : IDisposable, IHandle<EventCloseOptionsDialog>
    {
        /// <summary>
        /// A unique name per instance, so tests never share files; it is created in the constructor
        /// and deleted with its contents in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Counts the EventCloseOptionsDialog events that reach Handle once the test has subscribed
        /// this instance to the runner.
        /// </summary>
        private int _closed;

        public OptionsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Called by the event aggregator for each close event published after
        /// runner.Subscribe(this).
        /// </summary>
        public void Handle(EventCloseOptionsDialog message) => _closed++;

        /// <summary>
        /// One flow through the dialog: load, change, Cancel, change, Ok, then the run time's apply
        /// and discard events.
        /// </summary>
        [Fact]
        public void OptionsDialog_LoadsPagesFromConfiguration_ChangeMarksDirty_OkSaves_CancelLeavesFile()
        {
            var ini = Path.Combine(_dir, "metcal.ini");
            // Three settings are enough for the pages read here; the file is read back after
            // loading to get the text that a Cancel must leave untouched.
            File.WriteAllLines(ini, new[] { "[startup]", "rsm=3", "MaxSafeDCV=30.0", "WrkstationID=Bench 1" });
            var mcm = MetcalConfigurationManager.Instance;
            mcm.LoadSettings(ini);
            string saved = File.ReadAllText(ini);

            // A fresh aggregator means only this test's subscriptions receive the events it
            // raises.
            var runner = new CommandRunner(new EventAggregator());
            runner.Subscribe(this);
            var editor = new OptionsDialogViewModel(runner, true);
            // The constructor flag decides the page count: 13 pages with true, 12 with false.
            Assert.Equal(13, editor.OptionItems.Count);
            Assert.Equal(12, new OptionsDialogViewModel(runner, false).OptionItems.Count);
            // Selecting a page by its area returns true, but the page is not created by being
            // selected.
            Assert.True(editor.SelectOptionItemArea("Instruments"));
            Assert.Equal("Instruments", editor.SelectedOptionItem.Area);
            Assert.False(editor.SelectedOptionItem.IsCreated);
            // What the Results, Safety and Workstation pages show.
            Assert.Equal(3, mcm.ResultSaveMode);
            Assert.Equal(30.0, mcm.DCVoltageSafetyThreshold);
            Assert.Equal("Bench 1", mcm.WorkstationId);
            Assert.False(editor.IsDirty);

            // The Results page writes its combo box value straight into the configuration.
            mcm.ResultSaveMode = 1;
            Assert.True(editor.IsDirty);
            // Cancel puts the manager back to the loaded value, leaves the file alone and closes
            // the dialog once.
            editor.Cancel();
            Assert.False(editor.IsDirty);
            Assert.Equal(3, mcm.ResultSaveMode);
            Assert.Equal(saved, File.ReadAllText(ini));
            Assert.Equal(1, _closed);

            // The Safety page rounds to one decimal place; OK saves through the configuration manager.
            mcm.DCVoltageSafetyThreshold = 42.5;
            editor.Ok();
            Assert.False(editor.IsDirty);
            Assert.Equal(2, _closed);
            mcm.LoadSettings(ini);
            Assert.Equal(42.5, mcm.DCVoltageSafetyThreshold);
            Assert.Equal(3, mcm.ResultSaveMode);
            // The change check is false for the program that saved the file and true when asked
            // for another program's name.
            Assert.False(mcm.ConfigurationFileChanged(CommonTools.CurrentAppName));
            Assert.True(mcm.ConfigurationFileChanged("SomeOtherProgram"));

            // The run time's Configure tab applies and discards through the runner's events.
            var runtime = new OptionsDialogViewModel(runner, false);
            mcm.WorkstationId = "Bench 2";
            // Discard reloads the stored WorkstationId, and Apply writes the new one to the file;
            // neither closes the dialog, so the count stays 2.
            runner.TriggerEvent(new EventDiscardConfigChanges());
            Assert.Equal("Bench 1", mcm.WorkstationId);
            mcm.WorkstationId = "Bench 2";
            runner.TriggerEvent(new EventApplyConfigChanges());
            Assert.Contains("WrkstationID=Bench 2", File.ReadAllText(ini));
            Assert.Equal(2, _closed);
        }

        /// <summary>
        /// An empty device list is loaded into the configuration singleton, so each instrument test
        /// starts with no configured devices and saves to this file.
        /// </summary>
        private static string NewConfiguration(string dir)
        {
            var file = Path.Combine(dir, "instruments.json");
            File.WriteAllText(file, "{\"Devices\":[],\"FrequencyReferenceAccuracyLookupMode\":\"TIMEBASE\"}");
            Assert.True(InstrumentConfigurationManager.Instance.LoadConfiguration(file));
            return file;
        }

        /// <summary>What the add dialog and the instrument's page do: the page comes from the mapping, the device is set up and saved.</summary>
        private static Device Add(string name, string page, bool userConfigured = false, Action<Device> onPage = null)
        {
            // The mapping gives the page's control type; its name must match the expected page and
            // the type must derive from InstrumentBase.
            Assert.Equal(page, InstrumentDialogMapping.GetInstrumentControl(name, userConfigured).Name);
            Assert.True(typeof(InstrumentBase).IsAssignableFrom(InstrumentDialogMapping.GetInstrumentControl(name, userConfigured)));
            var device = new Device(name, userConfigured);
            // Set-up must come before saving; for IEEE-488 instruments it assigns the interface
            // settings, including a free address.
            Assert.True(Instruments.SetupForInstrumentConfigurationDialogForIcm(false, device));
            // Any distinct text works as the asset number; the 5500A's value is compared again
            // once the file has been reloaded.
            device.AssetNumber = "A-" + name.GetHashCode().ToString("X");
            // The optional callback stands for whatever the instrument's page changes before
            // saving, such as a user-configured interface.
            onPage?.Invoke(device);
            // Manual standards have their own save call; all other instruments save through the
            // general one, given a zero window handle.
            bool saved = Instruments.IsAManualStandardInstrument(name)
                ? Instruments.SaveInstrument_ManualStandardForIcm(false, device)
                : Instruments.SaveInstrument_ForIcm(false, device, IntPtr.Zero);
            Assert.True(saved);
            return device;
        }

        /// <summary>
        /// Adds one instrument of each kind, reloads the file and checks the devices and their
        /// interface settings, then deletes one instrument.
        /// </summary>
        [Fact]
        public void AddingInstrumentsOfEachKind_BuildsTheirPagesAndSavesThemWithInterfaceSettings()
        {
            string file = NewConfiguration(_dir);
            var icm = InstrumentConfigurationManager.Instance;
            // Builds the lists of instruments that can still be added; it is called again after
            // the additions to show that configured ones drop out.
            Instruments.SetupAvailableInstrumentList();
            Assert.Contains("Selmetra 8508A", AvailableInstruments.GetAllAvailableInstruments());
            Assert.Contains("Selmetra A40/A40A Shunt...", AvailableInstruments.GetAllAvailableInstruments());
            Assert.Contains("Selmetra A40-1A", SubListInstruments.GetAllA40Shunts());

            // IEEE-488 instruments get GPIB settings at free addresses.
            var calibrator = Add("Selmetra 5500A", "Selmetra_5500");
            var dmm = Add("Selmetra 8508A", "Selmetra_8508");
            Assert.Equal(DeviceCode.Selmetra5500A, calibrator.DeviceCode);
            var calibratorGpib = Assert.IsType<GpibSettings>(calibrator.InterfaceSettings);
            Assert.NotEqual(calibratorGpib.PrimaryAddress, Assert.IsType<GpibSettings>(dmm.InterfaceSettings).PrimaryAddress);
            // A serial-only instrument: RS-232 settings, and the interfaces control may offer only RS-232.
            Add("Selmetra 5080A", "Selmetra_5080");
            // After the 5080A is added, the mask reports the serial-only case.
            Assert.True(ConfiguredInstruments.GetInstrumentMask()["serial_only"]);
            // A user configured instrument: its page sets the interface the user chose.
            Add("My Meter", "GeneralInstrument", true, d => d.InterfaceSettings = new SerialSettings { SerialPort = "COM7", BaudRate = 19200 });
            // A manual standard has no interface.
            Add("Selmetra A40-1A", "ManualStandard");
            // The 9500's SG 5030 emulation is a hidden second GPIB device on the same board.
            var sg5030 = new Device("Selmetra 9500 SG 5030 Emulation", false) { IsHidden = true };
            var scope = new Device("Selmetra 9500B", false);
            Assert.Equal("Selmetra_9500", InstrumentDialogMapping.GetInstrumentControl(scope.Name).Name);
            Assert.True(Instruments.SetupForInstrumentConfigurationDialogForIcm(false, scope));
            Assert.True(Instruments.SetupInstrumentDialog_Selmetra9500ForIcm(false, scope, sg5030));
            Assert.True(Instruments.SaveInstrument_ForIcm(false, scope, sg5030, IntPtr.Zero));

            // Everything is in the configuration file with its interface settings.
            Assert.True(icm.LoadConfiguration(file));
            var devices = icm.GetConfiguredDevices(true);
            // Seven devices when hidden ones count: 5500A, 8508A, 5080A, My Meter, A40-1A, 9500B
            // and its emulation; six without the hidden one.
            Assert.Equal(7, devices.Count);
            Assert.Equal(calibratorGpib.PrimaryAddress, ((GpibSettings)icm.FindDeviceByName("Selmetra 5500A").InterfaceSettings).PrimaryAddress);
            Assert.Equal(calibrator.AssetNumber, icm.FindDeviceByName("Selmetra 5500A").AssetNumber);
            Assert.IsType<SerialSettings>(icm.FindDeviceByName("Selmetra 5080A").InterfaceSettings);
            var meter = icm.FindDeviceByName("My Meter");
            Assert.True(meter.IsUserDefined);
            Assert.Equal("COM7", ((SerialSettings)meter.InterfaceSettings).SerialPort);
            var shunt = icm.FindDeviceByName("Selmetra A40-1A");
            Assert.Null(shunt.InterfaceSettings);
            Assert.Equal(DeviceType.Manual, shunt.DeviceType);
            var hidden = icm.FindDeviceByName("Selmetra 9500 SG 5030 Emulation");
            Assert.True(hidden.IsHidden);
            // The emulation has a GPIB address of its own, different from the 9500B's.
            Assert.NotEqual(((GpibSettings)icm.FindDeviceByName("Selmetra 9500B").InterfaceSettings).PrimaryAddress, ((GpibSettings)hidden.InterfaceSettings).PrimaryAddress);
            Assert.Equal(6, icm.GetConfiguredDevices(false).Count);

            // Configured instruments are no longer offered; deleting the 9500 removes its emulation too.
            Instruments.SetupAvailableInstrumentList();
            Assert.DoesNotContain("Selmetra 8508A", AvailableInstruments.GetAllAvailableInstruments());
            Assert.DoesNotContain("Selmetra A40-1A", SubListInstruments.GetAllA40Shunts());
            Assert.True(Instruments.DeleteInstrumentForIcm(icm.FindDeviceByName("Selmetra 9500B")));
            Assert.True(icm.LoadConfiguration(file));
            // Deleting the 9500B removes two devices, the 9500B and its emulation, which leaves
            // five of seven.
            Assert.Equal(5, icm.GetConfiguredDevices(true).Count);
        }

        /// <summary>A back end that keeps the workstations' configuration files (what the Vellavan and MetConnect storages do over their servers).</summary>
        public class ConfigFileBackEnd : MarshalByRefObject
        {
            /// <summary>
            /// Stored file text and its list entry, keyed by workstation name, an underscore and
            /// the computer name; the proxy builds the same key for upload and delete.
            /// </summary>
            public readonly Dictionary<string, (ConfigFileItem Item, string Text)> Files = new Dictionary<string, (ConfigFileItem, string)>();

            public object DownloadConfigFile(string dest, string computerName, string friendlyName)
            {
                // Returns null when nothing is stored under the key; otherwise it writes the
                // stored text to dest and returns true.
                if (!Files.TryGetValue(friendlyName + "_" + computerName, out var file)) return null;
                File.WriteAllText(dest, file.Text);
                return true;
            }

            /// <summary>
            /// The notes-only overload gives the same result as the full download; notesOnly is not
            /// used.
            /// </summary>
            public object DownloadConfigFile(string dest, string computerName, string friendlyName, bool notesOnly) => DownloadConfigFile(dest, computerName, friendlyName);
        }

        /// <summary>
        /// Lets the back end appear as IMetcalStorage without implementing it: the transparent
        /// proxy routes each call on the interface to Invoke.
        /// </summary>
        private class StorageProxy : RealProxy, IRemotingTypeInfo
        {
            private readonly ConfigFileBackEnd _backEnd;

            public StorageProxy(ConfigFileBackEnd backEnd) : base(typeof(ConfigFileBackEnd)) => _backEnd = backEnd;

            /// <summary>
            /// TypeName is a member of IRemotingTypeInfo, which the remoting runtime uses with
            /// CanCastTo to decide casts of the transparent proxy.
            /// </summary>
            public string TypeName { get; set; } = typeof(ConfigFileBackEnd).AssemblyQualifiedName;

            /// <summary>
            /// Accepting IMetcalStorage is what makes the cast in the workstation test succeed;
            /// other types pass only if ConfigFileBackEnd converts to them.
            /// </summary>
            public bool CanCastTo(Type type, object o) => type == typeof(IMetcalStorage) || type.IsAssignableFrom(typeof(ConfigFileBackEnd));

            /// <summary>
            /// Three storage calls are handled by name, reading their arguments by position; any
            /// other call is passed to the back end by reflection with the same arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "GetWorkstationConfigFileList":
                        // The listing is keyed like Files, with each stored ConfigFileItem as the
                        // value.
                        result = _backEnd.Files.ToDictionary(f => f.Key, f => f.Value.Item);
                        break;
                    case "UploadConfigFile":
                        // Arguments by position: 0 is the file to read, 1 the computer, 2 the
                        // workstation; a second upload for the same pair replaces the first.
                        var item = new ConfigFileItem { ComputerName = (string)call.Args[1], WorkstationName = (string)call.Args[2], LastUpdated = DateTime.Now };
                        _backEnd.Files[item.WorkstationName + "_" + item.ComputerName] = (item, File.ReadAllText((string)call.Args[0]));
                        result = true;
                        break;
                    case "DeleteConfigFiles":
                        // Here argument 0 is the computer and 1 the workstation, so the key is
                        // built in reverse order to match upload; the result is whether an entry
                        // was removed.
                        result = _backEnd.Files.Remove((string)call.Args[1] + "_" + (string)call.Args[0]);
                        break;
                    default:
                        result = call.MethodBase.Invoke(_backEnd, call.Args);
                        break;
                }
                // The result goes back to the caller with no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>A workstation's metcal.ini with every required setting.</summary>
        private string[] CompleteIni(string workstation, int resultSaveMode)
        {
            // One empty file serves as both the instrument configuration and the variable file the
            // settings name.
            string file = Path.Combine(_dir, "variables.txt");
            File.WriteAllText(file, string.Empty);
            // Every required setting is present, so the loaded file is complete; only the
            // workstation name and rsm differ between workstations.
            return new[]
            {
                "[startup]", "WrkstationID=" + workstation, "rsm=" + resultSaveMode, "storage=vellavan", "systype=1", "tur_lim=4.0",
                "oot_lim=100.0", "pass100=0", "port=none", "prompt=", "pass_prompt=", "fail_prompt=", "ptitle_l=L", "ptitle_r=R",
                "accdir=" + _dir, "correctdir=" + _dir, "helpdir=" + _dir, "shareddir=" + _dir, "workdir=" + _dir, "config=" + file, "varfile=" + file
            };
        }

        /// <summary>
        /// Uses the proxy storage to store two workstations, pick one as this computer, try an
        /// unknown one and delete one, then puts back the previous storage and metcal.ini.
        /// </summary>
        [Fact]
        public void WorkstationSelection_ListsPicksAndDeletesWorkstations()
        {
            var mcm = MetcalConfigurationManager.Instance;
            string metcalIni = MetcalPath.MetcalIni;
            Directory.CreateDirectory(Path.GetDirectoryName(metcalIni));
            string before = File.Exists(metcalIni) ? File.ReadAllText(metcalIni) : null;
            // The real storage and metcal.ini are saved first and put back in the finally block,
            // whatever the outcome.
            var savedStorage = McRegistry.MetcalStorage;
            var backEnd = new ConfigFileBackEnd();
            try
            {
                McRegistry.MetcalStorage = (IMetcalStorage)new StorageProxy(backEnd).GetTransparentProxy();
                // Two workstations have stored their configuration.
                foreach (var (computer, workstation) in new[] { ("PC-A", "Bench A"), ("PC-B", "Bench B") })
                {
                    // PC-A is written with rsm 1 and PC-B with rsm 3, so retrieving Bench B can be
                    // recognised by its value of 3.
                    File.WriteAllLines(metcalIni, CompleteIni(workstation, computer == "PC-A" ? 1 : 3));
                    // The test treats a return of 1 as success.
                    Assert.Equal(1, RunTime.PersistConfigFiles(computer, workstation, ""));
                }
                // Entries are listed as workstation@computer and sorted, so the comparison doesn't
                // depend on dictionary order.
                var listed = RunTime.GetWorkstationConfigfilesList().Values.Select(c => c.WorkstationName + "@" + c.ComputerName).OrderBy(x => x);
                Assert.Equal(new[] { "Bench A@PC-A", "Bench B@PC-B" }, listed);

                // Imitating Bench B: its configuration is loaded, then stored as this computer's (the workstation page's steps).
                Assert.Equal(1, RunTime.RetrieveConfigFiles("PC-B", "Bench B", true));
                Assert.Equal("Bench B", mcm.WorkstationId);
                Assert.Equal(3, mcm.ResultSaveMode);
                Assert.Equal(1, RunTime.PersistConfigFiles(Environment.MachineName, mcm.WorkstationId, CommonTools.WorkstationNotes));
                Assert.Contains(RunTime.GetWorkstationConfigfilesList().Values, c => c.ComputerName == Environment.MachineName && c.WorkstationName == "Bench B");

                // A workstation that isn't stored can't be picked; a deleted one is no longer listed.
                Assert.NotEqual(1, RunTime.RetrieveConfigFiles("PC-X", "Nowhere", true));
                // Deleting returns a non-negative count, and PC-A's entry is gone from the list.
                Assert.True(RunTime.DeleteConfigurationFiles("PC-A", "Bench A") >= 0);
                Assert.DoesNotContain(RunTime.GetWorkstationConfigfilesList().Values, c => c.ComputerName == "PC-A");
            }
            finally
            {
                McRegistry.MetcalStorage = savedStorage;
                // metcal.ini is deleted if it did not exist before; otherwise its old text is
                // written back and reloaded so the singleton matches it.
                if (before == null) File.Delete(metcalIni); else { File.WriteAllText(metcalIni, before); mcm.LoadSettings(metcalIni); }
            }
        }

        [Fact]
        public void SG5030EmulationAddress_FromAddressZeroWithNoneFree_Ends()
        {
            // A start at address 0 (what a null address converts to); only the main device's address is in the list.
            var search = Task.Run(() => GeneralHelper.GetSG5030EmulationAddress("00", "05", new ObservableCollection<string> { "05" }));
            Assert.True(search.Wait(10000));
            // From a start of "00", with only the main device's "05" listed as used, the expected
            // address is "30".
            Assert.Equal("30", search.Result);
        }
    }
}
