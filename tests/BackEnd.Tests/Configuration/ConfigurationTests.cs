/*
 * Checks the configuration managers against real files in a per-test folder: the runtime
 * metcal.ini through MetcalConfigurationManager, the user instruments ini, and the instrument
 * list, including the conversion of a legacy line file into JSON. Each test writes its input,
 * loads it, changes values, saves and loads again to see what reached the disk. The managers are
 * shared single instances, which is why the class sits in the Runtime session collection, whose
 * tests xUnit does not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Configuration.Exceptions;
using Selmetra.Calibration.Metcal.Configuration.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Selmetra.Communications.Settings;
using Xunit;

namespace BackEnd.Tests.Configuration
{
    /// <summary>
    /// The runtime configuration (metcal.ini through MetcalConfigurationManager) and the configured
    /// instruments (InstrumentConfigurationManager, DeviceHelper, the legacy line conversion).
    /// </summary>
    [Collection("Runtime session")]
    public class ConfigurationTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));

        public ConfigurationTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void MetcalIni_LoadsValidatesReportsAndSaves()
        {
            var shared = Directory.CreateDirectory(Path.Combine(_dir, "shared")).FullName;
            var ini = Path.Combine(_dir, "metcal.ini");
            // The file mixes a bad number (acc_overlap=abc), a sensor frequency range, a language,
            // the runtime mode and two developer switches, and leaves out required keys such as
            // workdir.
            File.WriteAllLines(ini, new[]
            {
                "[startup]", "shareddir=" + shared, "acc_overlap=abc", "N5532A-504=1MHz-2GHz",
                "[language]", "UILanguage=DE",
                "[runtime]", "mode=demo",
                "[dev]", "TraceComm=ON", "TraceGpib=off"
            });
            var mcm = MetcalConfigurationManager.Instance;

            // Required settings are missing from this file, so the load reports false but keeps the values.
            Assert.False(mcm.LoadSettings(ini));
            // Each problem is queued as a message; a missing required key is named by its section
            // and key.
            Assert.Contains("The value abc for AccuracyOverlap cannot be interpreted as a floating point value.", mcm.MessageQueue);
            Assert.Contains("(Section: startup Key: workdir)", mcm.MessageQueue);
            Assert.Equal(shared, mcm.SharedDirectory);
            Assert.Equal("DE", mcm.UiLanguage);
            Assert.Equal("demo", mcm.SimulationMode);
            // ON enables a developer key; off, like a key the file lacks, leaves it disabled.
            Assert.True(mcm.IsDevSupportEnabledForKey("TraceComm"));
            Assert.False(mcm.IsDevSupportEnabledForKey("TraceGpib"));
            Assert.False(mcm.IsDevSupportEnabledForKey("Unknown"));
            // 1MHz-2GHz lies inside the 504 sensor's limits, so the range is OK.
            Assert.Equal(FrequencyRangeStatus.OK, mcm.AgilentN5532A_504_FrequencyRange.Status);

            // The bad value was replaced by its default and written back to the file.
            Assert.Equal(10.0, mcm.AccuracyOverlap);
            Assert.Contains("acc_overlap=10.0", File.ReadAllText(ini));

            // The setter rejects an unknown mode name with ArgumentException, and the rejected
            // assignment leaves IsUiDirty false.
            Assert.Throws<ArgumentException>(() => mcm.SimulationMode = "fake");
            Assert.False(mcm.IsUiDirty);
            mcm.SimulationMode = SimulationModeHelper.SIMULATION_MODE_REAL_STR;
            mcm.AgilentN5532A_518_FrequencyRange = new FrequencyRange(PowerSensors.AgilentN5532A_518, "20MHz-18GHz");
            Assert.True(mcm.IsUiDirty);
            Assert.True(mcm.SaveSettings());

            mcm.LoadSettings(ini);
            Assert.Equal("real", mcm.SimulationMode);
            // Whole numbers are written back with one decimal, so 20MHz-18GHz reads as
            // 20.0MHz-18.0GHz.
            Assert.Equal("20.0MHz-18.0GHz", mcm.AgilentN5532A_518_FrequencyRange.ToString());
        }

        [Fact]
        public void FrequencyRange_FlagsOutOfRangeAndRejectsBadInput()
        {
            var range = new FrequencyRange(PowerSensors.AgilentN5532A_504, "10kHz-5GHz");
            // Both limits fall outside the 504 sensor's span, so the status combines both flags
            // and the message names the 4.2GHz upper limit; a reversed range gives InvalidRange
            // instead of an exception.
            Assert.Equal(FrequencyRangeStatus.LowerOutOfRange | FrequencyRangeStatus.UpperOutOfRange, range.Status);
            Assert.Contains("cannot be greater than 4.2GHz", range.StatusMessage);
            Assert.Equal(FrequencyRangeStatus.InvalidRange, new FrequencyRange(PowerSensors.PS_526, "2GHz-1GHz").Status);

            // Text that is not two frequencies joined by a dash, or that uses another unit, throws
            // FrequencyRangeInputException.
            Assert.Throws<FrequencyRangeInputException>(() => new FrequencyRange(PowerSensors.AgilentN5532A_550, "1GHz"));
            Assert.Throws<FrequencyRangeInputException>(() => new FrequencyRange(PowerSensors.AgilentN5532A_550, "1GHz-2Volt"));
        }

        [Fact]
        public void UserConfiguredInstruments_LoadChangeAndSave()
        {
            var file = Path.Combine(_dir, "user_instruments.ini");
            File.WriteAllLines(file, new[] { "[My Meter]", "model=M1" });
            var manager = UserConfiguredInstrumentsManager.Instance;

            Assert.True(manager.LoadSettings(file));
            // An existing key is overwritten and an unknown section is created.
            Assert.True(manager.AddOrUpdateSetting("My Meter", "model", "M2"));
            Assert.True(manager.AddOrUpdateSetting("Other Meter", "model", "X9"));
            Assert.True(manager.SaveSettings());

            Assert.True(manager.LoadSettings(file));
            // Section and key lookups ignore case.
            Assert.True(manager.TryGetValue("my meter", "MODEL", out var model));
            Assert.Equal("M2", model);
            Assert.True(manager.TryGetValue("Other Meter", "model", out var other));
            Assert.Equal("X9", other);
        }

        [Fact]
        public void UserConfiguredInstruments_SaveWritesNullValueAsEmpty()
        {
            var file = Path.Combine(_dir, "user_instruments.ini");
            File.WriteAllLines(file, new[] { "[My Meter]", "model=M1" });
            var manager = UserConfiguredInstrumentsManager.Instance;

            Assert.True(manager.LoadSettings(file));
            // A null value is accepted, saved as an empty value and read back as an empty string;
            // the save also clears IsDirty.
            Assert.True(manager.AddOrUpdateSetting("My Meter", "asset", null));
            Assert.True(manager.SaveSettings());
            Assert.False(manager.IsDirty);

            Assert.True(manager.LoadSettings(file));
            Assert.True(manager.TryGetValue("My Meter", "asset", out var asset));
            Assert.Equal(string.Empty, asset);
        }

        [Fact]
        public void FrequencyRange_KeepsAllTypedDecimals()
        {
            Assert.Equal("2.25GHz-4.125GHz", new FrequencyRange(PowerSensors.AgilentN5532A_550, "2.25GHz-4.125GHz").ToString());
        }

        [Fact]
        public void InstrumentConfiguration_ConvertsLegacyFileAndSavesChanges()
        {
            // The older line format: address (or COM port, or ':' for manual), name, (attributes), {asset}.
            var legacy = Path.Combine(_dir, "instrument.cfg");
            // Three device lines follow the # comment line: a GPIB device at 05 with attributes,
            // asset and an alias after @, a device on COM3, and a manual one.
            File.WriteAllText(legacy, string.Join(Environment.NewLine,
                "# workstation instruments",
                "05:Agilent 53131A (030, 124) {A-100} @COUNTER",
                "COM3:Selmetra 5520A {A-200}",
                ":Manual Decade Box {A-300}"));
            var icm = InstrumentConfigurationManager.Instance;

            Assert.True(icm.LoadConfiguration(legacy));
            // Loading the legacy file converts it and ConfigurationConverted says so; loading the
            // JSON result later reports false.
            Assert.True(icm.ConfigurationConverted);
            var counter = icm.GetConfiguredDevice(DeviceCode.Agilent53131A);
            Assert.Equal("A-100", counter.AssetNumber);
            Assert.Equal(new[] { "030", "124" }, counter.Attributes);
            Assert.Equal(new[] { "COUNTER" }, counter.Aliases);
            Assert.Equal(5, ((GpibSettings)counter.InterfaceSettings).PrimaryAddress);
            Assert.Equal("COM3", ((SerialSettings)icm.GetConfiguredDevice("Selmetra 5520A").InterfaceSettings).SerialPort);
            // A line starting with a bare ':' gets no communication interface.
            Assert.False(icm.FindDeviceByAssetNumber("A-300").HasCommInterface);

            // Changes go to the JSON file the conversion wrote.
            Assert.True(icm.UpdateDeviceInterval("A-200", "12", "Months"));
            icm.RemoveDevice("A-300");
            Assert.True(icm.LoadConfiguration(Path.Combine(_dir, InstrumentConstants.DEFAULT_FILENAME)));
            Assert.False(icm.ConfigurationConverted);
            Assert.Equal(2, icm.GetConfiguredDeviceCount());
            Assert.Equal("12 Months", icm.FindDeviceByAssetNumber("A-200").Interval.ToString());
            // The device is found by board 0 and address 05, and its name keeps the two-digit
            // address.
            Assert.Equal("05", ((GpibSettings)icm.FindDeviceByInterfaceAddress("0:05").InterfaceSettings).GetName().Split(':')[1]);
        }

        [Fact]
        public void InstrumentConfiguration_ConvertsEachAuxiliaryDeviceOfALegacyLine()
        {
            var legacy = Path.Combine(_dir, "instrument.cfg");
            // Names after the first comma become auxiliary devices of the main one, in the order
            // written.
            File.WriteAllText(legacy, "05:Agilent 53131A,Sensor A,Sensor B");
            var icm = InstrumentConfigurationManager.Instance;

            Assert.True(icm.LoadConfiguration(legacy));
            Assert.Equal(new[] { "Sensor A", "Sensor B" }, icm.GetConfiguredDevice(DeviceCode.Agilent53131A).AuxiliaryDevices.Select(a => a.Name));
        }

        [Fact]
        public void DeviceHelper_NamesCodesAndAttributes()
        {
            Assert.Equal("Agilent 53131A", DeviceHelper.DeviceName(DeviceCode.Agilent53131A));
            // Attribute codes are looked up per device: 030 maps to BUNDESWEHR, 124 maps back to
            // its own name, and an unknown 999 gives UNDEFINED rather than throwing.
            Assert.Equal(DeviceAttribute.BUNDESWEHR, DeviceHelper.AttributeCode(DeviceCode.Agilent53131A, "030"));
            Assert.Equal("124", DeviceHelper.AttributeName(DeviceCode.Agilent53131A, DeviceHelper.AttributeCode(DeviceCode.Agilent53131A, "124")));
            Assert.Equal(DeviceAttribute.UNDEFINED, DeviceHelper.AttributeCode(DeviceCode.Agilent53131A, "999"));
            Assert.True(DeviceHelper.IsPowerSensor(DeviceCode.HewlettPackard_8480D));
            Assert.True(DeviceHelper.Is700PressureModule(DeviceCode.Selmetra700P05));
            Assert.False(DeviceHelper.IsPowerSensor(DeviceCode.Agilent53131A));
        }
    }
}
