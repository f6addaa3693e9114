/*
 * Names the system instruments and prepares, stores and removes devices for the instrument
 * configuration pages, working through InstrumentConfigurationManager and CommunicationManager.
 * Names come from DeviceHelper, and a lazily built name-to-code map gives the reverse lookup; the
 * group rules in SubListInstruments decide manual standards and the shunt lists. The option lists
 * and interface mask live as shared static state in ConfiguredInstruments. The general page set-up
 * clears both lists and sets the mask; the instrument-specific set-ups then refill lists or, in
 * two cases, overwrite the mask, so the general one has to run first. Saving and deleting then
 * change the workstation configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Metcal.i18n;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;

namespace Zaltevik
{
    /// <summary>
    /// The instrument set-up layer behind the instrument configuration pages (MetCalInstrumentLibrary): it names
    /// the system instruments, prepares a device for its page (device code, default interface
    /// settings, option lists, interface mask) and adds, saves or deletes it in the workstation's
    /// instrument configuration (InstrumentConfigurationManager).
    /// </summary>
    public static class Instruments
    {
        /// <summary>
        /// Serves both as the limit reported to the pages and as the wrap point when the SG 5030
        /// emulation is moved to the next GPIB address.
        /// </summary>
        private const int MaxGpibAddress = 30;
        /// <summary>
        /// Built on the first GetDeviceCode call and kept for the life of the process; null until
        /// then.
        /// </summary>
        private static Dictionary<string, DeviceCode> _codesByName;
        /// <summary>
        /// Set by InitializeInstruments and passed as the parent window when a manual standard is
        /// saved; it stays IntPtr.Zero if InitializeInstruments was never called.
        /// </summary>
        private static IntPtr _mainWindowHandle;

        /// <summary>
        /// Distinct drops repeated values, such as enum members that share a number, so each code
        /// is visited once; Undefined is left out so it never appears in lists or the name map.
        /// </summary>
        internal static IEnumerable<DeviceCode> AllDeviceCodes =>
            Enum.GetValues(typeof(DeviceCode)).Cast<DeviceCode>().Distinct().Where(c => c != DeviceCode.Undefined);

        #region Names and codes

        /// <summary>The display name of a system instrument ("Selmetra 5500A").</summary>
        public static string GetModelName(DeviceCode deviceCode)
        {
            // For a code without a library name, the fallback is the enum member name with
            // underscores turned into spaces, e.g. a member Foo_Bar becomes "Foo Bar". Undefined
            // keeps whatever DeviceName returned, which may be empty.
            string name = DeviceHelper.DeviceName(deviceCode);
            return string.IsNullOrEmpty(name) && deviceCode != DeviceCode.Undefined ? deviceCode.ToString().Replace('_', ' ') : name;
        }

        /// <summary>The code of a system instrument by its name; Undefined for any other name.</summary>
        public static DeviceCode GetDeviceCode(string name)
        {
            // The map is built from GetModelName, so it matches the names shown in the lists,
            // including the fallback names.
            if (_codesByName == null)
            {
                var map = new Dictionary<string, DeviceCode>(StringComparer.OrdinalIgnoreCase);
                foreach (DeviceCode code in AllDeviceCodes)
                {
                    string model = GetModelName(code);
                    // When two codes share a display name, the first one in enum order keeps the
                    // name and later ones cannot be found by name.
                    if (!string.IsNullOrEmpty(model) && !map.ContainsKey(model))
                    {
                        map.Add(model, code);
                    }
                }
                _codesByName = map;
            }
            // The lookup ignores case and surrounding spaces; null, an empty name or an unknown
            // name gives Undefined.
            return name != null && _codesByName.TryGetValue(name.Trim(), out DeviceCode found) ? found : DeviceCode.Undefined;
        }

        public static string GetN5532ASensorName(DeviceCode deviceCode) => GetModelName(deviceCode);

        /// <summary>
        /// The cast accepts any number: 2 gives "IEEE1A", while a number with no member, such as
        /// 99, gives "99".
        /// </summary>
        public static string GetFscName(uint address) => ((FSCGlobalVariableStartAddress)address).ToString();

        /// <summary>The FSCs a system instrument answers over the given IEEE-488 interface.</summary>
        public static List<string> GetSystemInstrumentFscList(DeviceCode deviceCode, RemoteInterface remoteInterface)
        {
            List<string> fscs = new List<string>();
            // A device without an IEEE-488 interface gets an empty list. Otherwise it gets one
            // entry: IEEE1A over USB, IEEE1 on any other interface.
            if (DeviceHelper.HasIEEE488Interface(deviceCode))
            {
                fscs.Add(GetFscName((uint)(remoteInterface == RemoteInterface.IEEE488_OverUsb ? FSCGlobalVariableStartAddress.IEEE1A : FSCGlobalVariableStartAddress.IEEE1)));
            }
            return fscs;
        }

        /// <summary>Highest GPIB primary address.</summary>
        public static int GetMaxAddrValue() => MaxGpibAddress;

        /// <summary>Highest standard serial port number (COM1..COMn).</summary>
        public static int GetMaxStdPortValue() => (int)MetcalSerialPort.COM256;

        /// <summary>
        /// A null name is treated as empty for the group test and gives Undefined for the code
        /// test, so the result is false unless the library counts Undefined as a manual standard.
        /// </summary>
        public static bool IsAManualStandardInstrument(string instrumentName)
        {
            string group = SubListInstruments.GroupOf(instrumentName ?? string.Empty);
            // The group strings must match the SubListInstruments.Groups entries exactly, or these
            // groups stop counting as manual standards.
            return DeviceHelper.IsSystemManualStandard(GetDeviceCode(instrumentName)) ||
                   group == "Selmetra 742A Std Resistor..." || group == "Selmetra A55 Thermal Converter..." || group == "Hart 512x RTD Simulator...";
        }

        /// <summary>The list text of a power sensor ("name" or "name attribute").</summary>
        public static bool GetPowerSensorListString(DeviceCode deviceCode, DeviceAttribute attributes, ref string listString)
        {
            // Returns false and leaves listString unchanged when the code is not a power sensor.
            if (!DeviceHelper.IsPowerSensor(deviceCode))
            {
                return false;
            }
            // With no attribute, or when the attribute has no name, the text is just the model
            // name; otherwise the model name, a space and the attribute name.
            string attributeName = attributes == DeviceAttribute.None ? string.Empty : DeviceHelper.AttributeName(deviceCode, attributes);
            listString = string.IsNullOrEmpty(attributeName) ? GetModelName(deviceCode) : $"{GetModelName(deviceCode)} {attributeName}";
            return true;
        }

        /// <summary>The inverse of GetPowerSensorListString.</summary>
        public static bool GetPowerSensorCodeAndAttributes(string listString, ref DeviceCode deviceCode, ref DeviceAttribute attributes)
        {
            // First tries the whole text as a sensor name without an attribute, then looks for a
            // sensor name followed by a space.
            string text = (listString ?? string.Empty).Trim();
            DeviceCode code = GetDeviceCode(text);
            if (DeviceHelper.IsPowerSensor(code))
            {
                deviceCode = code;
                attributes = DeviceAttribute.None;
                return true;
            }
            // Sensors are tried in enum order and the first whose name plus a space starts the
            // text wins; the remainder after that space is turned back into the attribute. The ref
            // arguments stay unchanged when the method returns false.
            foreach (DeviceCode sensor in AllDeviceCodes.Where(DeviceHelper.IsPowerSensor))
            {
                string name = GetModelName(sensor);
                if (text.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                {
                    deviceCode = sensor;
                    attributes = DeviceHelper.AttributeCode(sensor, text.Substring(name.Length + 1));
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Selmetra 6100 phases

        /// <summary>Phases: 0 = L1, 1 = L2, 2 = L3, 3 = N. A phase's coil is configured on channel 10, 20, 30, 40.</summary>
        public static int Get6100PhaseIndexToCoilConfigChan(int phase) => (phase + 1) * 10;

        /// <summary>The secondary units (L2, L3, N) are configured on channels 2, 3, 4 (distinct from the coils).</summary>
        public static int Get6100PhaseIndexToSecondaryDeviceConfigChan(int phase) => phase + 1;

        /// <summary>The code of the auxiliary (secondary) 6100 unit that goes with the main unit.</summary>
        public static DeviceCode Get_6100_AuxDeviceCode(DeviceCode mainDeviceCode) =>
            mainDeviceCode == DeviceCode.Selmetra6100B || mainDeviceCode == DeviceCode.Selmetra6105A ? DeviceCode.Selmetra6101B : DeviceCode.Selmetra6101A;

        #endregion

        #region Dialog set-up

        /// <summary>
        /// Only stores the handle; nothing else in this class is set up here.
        /// </summary>
        public static void InitializeInstruments(IntPtr mainWindowHandle)
        {
            _mainWindowHandle = mainWindowHandle;
        }

        public static void SetupAvailableInstrumentList() => AvailableInstruments.Setup();

        /// <summary>
        /// True when a 525A or a 525B is already configured; otherwise it shows a warning naming
        /// both hosts ("A / B") and returns false. A 700 module has no such check.
        /// </summary>
        public static bool IsOKToAdd525PressureModule() => IsOKToAddModule(DeviceCode.Selmetra525A, DeviceCode.Selmetra525B);

        public static bool IsOKToAdd700PressureModule() => true;

        private static bool IsOKToAddModule(params DeviceCode[] hosts)
        {
            // Only one configured host is needed to allow the module.
            if (hosts.Any(InstrumentConfigurationManager.Instance.DeviceExists))
            {
                return true;
            }
            MCMessageBox.ShowDialog($"{L.Instance.__("E_CE_NO_PRESSURE_CALIBRATOR")} {string.Join(" / ", hosts.Select(GetModelName))}", MBImage.Warning);
            return false;
        }

        /// <summary>
        /// Prepares the device for its page: a new device gets its code, and (unless it is a manual
        /// standard) default interface settings at a free address; the option lists are cleared and
        /// the interface mask set from what the instrument supports.
        /// </summary>
        public static bool SetupForInstrumentConfigurationDialogForIcm(bool isEditing, Device device)
        {
            // A null device returns false before the option lists and mask are touched.
            if (device == null)
            {
                return false;
            }
            // Both lists are emptied so that options from the previously configured instrument do
            // not carry over to this page.
            ConfiguredInstruments.ClearOptions1List();
            ConfiguredInstruments.ClearOptions2List();

            // When editing, the stored device code and interface settings are kept; only a new
            // device gets a code and default settings.
            if (!isEditing)
            {
                // A user-defined device never gets a system code, so it has no IEEE-488 or RS-232
                // flags and its mask comes out false/false.
                device.DeviceCode = device.IsUserDefined ? DeviceCode.Undefined : GetDeviceCode(device.Name);
                if (!device.IsUserDefined && IsAManualStandardInstrument(device.Name))
                {
                    device.DeviceType = DeviceType.Manual;
                    // A manual standard has no remote interface, so any settings already on the
                    // device are dropped.
                    device.InterfaceSettings = null;
                }
                else if (device.InterfaceSettings == null)
                {
                    device.InterfaceSettings = DefaultInterfaceSettings(device);
                }
            }

            bool ieee = DeviceHelper.HasIEEE488Interface(device.DeviceCode);
            bool serial = DeviceHelper.HasRS232Interface(device.DeviceCode);
            // Serial only when the instrument has RS-232 without IEEE-488, and IEEE only in the
            // opposite case; an instrument with both interfaces or with neither gets false for
            // both.
            ConfiguredInstruments.SetInstrumentMask(serial && !ieee, ieee && !serial);
            return true;
        }

        private static IInterfaceSettings DefaultInterfaceSettings(Device device)
        {
            // The communication defaults for the device's name come first; the per-interface
            // fallback below applies only to system instruments that have none.
            DefaultCommSettings defaults = CommunicationManager.Instance.GetDefaultCommSettings(device.Name, device.IsUserDefined);
            IInterfaceSettings settings = defaults.ToInterfaceSettings();
            if (settings == null && !device.IsUserDefined)
            {
                // GPIB is chosen before serial, so an instrument with both interfaces gets GPIB
                // defaults.
                if (DeviceHelper.HasIEEE488Interface(device.DeviceCode))
                {
                    settings = new DefaultCommSettings(InterfaceType.GPIB).ToInterfaceSettings();
                }
                else if (DeviceHelper.HasRS232Interface(device.DeviceCode))
                {
                    settings = new DefaultCommSettings(InterfaceType.Serial).ToInterfaceSettings();
                }
            }
            // A failed address check is only logged; the settings are still returned and used.
            if (settings != null && !InstrumentConfigurationManager.Instance.ValidateUniqueCommAddress(settings, false, true))
            {
                MCLogger.Log($"No free interface address for {device.Name}");
            }
            return settings;
        }

        public static bool SetupInstrumentDialog_CommonInstrumentForIcm(bool isEditing, Device device) => device != null;

        /// <summary>
        /// The mask is overwritten even when device is null, because the null check comes after it.
        /// </summary>
        public static bool SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(bool isEditing, Device device)
        {
            ConfiguredInstruments.SetInstrumentMask(false, true);
            return device != null;
        }

        public static bool SetupInstrumentDialog_CommonInstrumentSerialOnlyForIcm(bool isEditing, Device device)
        {
            ConfiguredInstruments.SetInstrumentMask(true, false);
            return device != null;
        }

        public static bool SetupInstrumentDialog_GeneralForIcm(bool isEditing, Device device) => device != null;

        public static bool SetupInstrumentDialog_ManualStandardForIcm(bool isEditing, Device device) => device != null;

        public static bool SetupInstrumentDialog_HP325BForIcm(bool isEditing, Device device) => device != null;

        public static bool SetupInstrumentDialog_SelmetraPM630xForIcm(bool isEditing, Device device) => device != null;

        /// <summary>E4418/E4419 and the EPM meters: option 2 lists their power sensors.</summary>
        public static bool SetupInstrumentDialog_AgilentE441XForIcm(bool isEditing, Device device)
        {
            // Each FillOptions call replaces the chosen list, so this page's option 2 holds only
            // these sensors, after a leading "none" entry.
            FillOptions(2, c => DeviceHelper.IsHewlettPackard8480PowerSensor(c) || DeviceHelper.IsAgilentESeries(c) || DeviceHelper.IsAgilentN8480Series(c));
            return device != null;
        }

        /// <summary>N1913A/N1914A: option 2 the channel sensors, option 1 the USB (U2000) sensors.</summary>
        public static bool SetupInstrumentDialog_AgilentN191xForIcm(bool isEditing, Device device)
        {
            FillOptions(2, c => DeviceHelper.IsHewlettPackard8480PowerSensor(c) || DeviceHelper.IsAgilentESeries(c) || DeviceHelper.IsAgilentN8480Series(c));
            FillOptions(1, DeviceHelper.IsAgilentU2000Series);
            return device != null;
        }

        /// <summary>Anritsu ML243xA: option 2 lists the Anritsu sensors.</summary>
        public static bool SetupInstrumentDialog_AnritsuML243XForIcm(bool isEditing, Device device)
        {
            FillOptions(2, c => DeviceHelper.IsPowerSensor(c) && GetModelName(c).StartsWith("Anritsu"));
            return device != null;
        }

        /// <summary>Agilent PSA/ESA: option 1 the power meters it can use, option 2 the N5532 sensor modules.</summary>
        public static bool SetupInstrumentDialog_AgilentPSAForIcm(bool isEditing, Device device)
        {
            // Option 1 holds the EPM meters, E4418B, E4419B, N1913A and N1914A; option 2 holds the
            // N5532 sensor modules.
            FillOptions(1, c => DeviceHelper.IsEPM(c) || c == DeviceCode.AgilentE4418B || c == DeviceCode.AgilentE4419B ||
                                c == DeviceCode.AgilentN1913A || c == DeviceCode.AgilentN1914A);
            FillOptions(2, DeviceHelper.IsAgilentN5532Series);
            return device != null;
        }

        /// <summary>Selmetra 5790B: option 1 lists the A40/A40A shunts.</summary>
        public static bool SetupInstrumentDialog_Selmetra5790BForIcm(bool isEditing, Device device)
        {
            // This list is built here instead of by FillOptions, so the shunts keep enum order and
            // are not sorted; "none" is still the first entry.
            ConfiguredInstruments.ClearOptions1List();
            ConfiguredInstruments.AddOption1Item(L.Instance.__("M_CE_LB_NONE"));
            // The group text must match SubListInstruments.Groups exactly, or the shunt list is
            // left with only "none".
            foreach (string shunt in AllDeviceCodes.Select(GetModelName).Where(n => SubListInstruments.GroupOf(n) == "Selmetra A40/A40A Shunt...").Distinct())
            {
                ConfiguredInstruments.AddOption1Item(shunt);
            }
            return device != null;
        }

        public static bool SetupInstrumentDialog_Selmetra9500ForIcm(bool isEditing, Device device, Device secondaryDevice) =>
            SetupSG5030Emulation(isEditing, device, secondaryDevice);

        public static bool SetupInstrumentDialog_Datron9500ForIcm(bool isEditing, Device device, Device secondaryDevice) =>
            SetupSG5030Emulation(isEditing, device, secondaryDevice);

        /// <summary>
        /// The 9500's SG 5030 emulation is a hidden second GPIB device on the 9500's board; a new one
        /// gets the next free address.
        /// </summary>
        private static bool SetupSG5030Emulation(bool isEditing, Device device, Device secondaryDevice)
        {
            // Both devices are needed; without either of them the page cannot be set up.
            if (device == null || secondaryDevice == null)
            {
                return false;
            }
            // Only a new secondary device without settings, whose main device is on GPIB, gets
            // settings here; in every other case the existing settings are kept.
            if (!isEditing && secondaryDevice.InterfaceSettings == null && device.InterfaceSettings is GpibSettings primary)
            {
                secondaryDevice.DeviceCode = GetDeviceCode(secondaryDevice.Name);
                // The emulation shares the main unit's GPIB board and starts from the main unit's
                // address, before a free address is looked for.
                var settings = new GpibSettings { BoardNumber = primary.BoardNumber, PrimaryAddress = primary.PrimaryAddress };
                InstrumentConfigurationManager.Instance.ValidateUniqueCommAddress(settings, false, true);
                // If the address is still the main unit's after the check, it moves to the next
                // address and wraps after the maximum: 5 becomes 6, and 30 becomes 30 % 30 + 1 =
                // 1.
                if (settings.PrimaryAddress == primary.PrimaryAddress)
                {
                    settings.PrimaryAddress = primary.PrimaryAddress % MaxGpibAddress + 1;
                }
                secondaryDevice.InterfaceSettings = settings;
            }
            // Success means the secondary device ends up with GPIB settings, whether set above or
            // already there.
            return secondaryDevice.InterfaceSettings is GpibSettings;
        }

        private static void FillOptions(int list, Func<DeviceCode, bool> filter)
        {
            // Codes without a display name are dropped, duplicate names are merged, and the rest
            // are sorted by name.
            List<string> items = AllDeviceCodes.Where(filter).Select(GetModelName).Where(n => !string.IsNullOrEmpty(n)).Distinct().OrderBy(n => n).ToList();
            items.Insert(0, L.Instance.__("M_CE_LB_NONE"));
            // List number 1 fills option 1; any other number fills option 2.
            if (list == 1)
            {
                ConfiguredInstruments.ClearOptions1List();
                items.ForEach(ConfiguredInstruments.AddOption1Item);
            }
            else
            {
                ConfiguredInstruments.ClearOptions2List();
                items.ForEach(ConfiguredInstruments.AddOption2Item);
            }
        }

        #endregion

        #region Save, cancel, delete

        /// <summary>
        /// Stores the configured device: a new one (and its hidden secondary device) is added to
        /// the workstation configuration, an edited one is written back; the file is saved.
        /// </summary>
        public static bool SaveInstrument_ForIcm(bool isEditing, Device device, Device secondaryDevice, IntPtr parentWindow)
        {
            if (device == null)
            {
                return false;
            }
            InstrumentConfigurationManager icm = InstrumentConfigurationManager.Instance;
            // Attributes are set before the device is added or saved, so they are part of what is
            // stored.
            icm.SetDeviceAttributes(device);

            // The hidden secondary device is added only if it is not configured yet, so saving an
            // edit again does not add it twice.
            if (secondaryDevice != null && !icm.GetConfiguredDevices(true).Contains(secondaryDevice))
            {
                icm.SetDeviceAttributes(secondaryDevice);
                icm.AddDevice(secondaryDevice, false, false);
            }

            // An edited device that is already configured is saved in place. A new device, or an
            // edited one no longer in the configuration, is added instead.
            bool saved = isEditing && icm.GetConfiguredDevices(true).Contains(device) ? icm.SaveConfiguration() : icm.AddDevice(device);
            if (!saved)
            {
                // The error names the device; the caller gets the same false result.
                MCMessageBox.ShowDialog($"{L.Instance.__("E_CE_SAVE_INSTRUMENT_FAILED")} {device.Name}", MBImage.Error);
            }
            return saved;
        }

        /// <summary>
        /// Saves an instrument that has no secondary device.
        /// </summary>
        public static bool SaveInstrument_ForIcm(bool isEditing, Device device, IntPtr parentWindow) =>
            SaveInstrument_ForIcm(isEditing, device, null, parentWindow);

        /// <summary>A manual standard has no interface.</summary>
        public static bool SaveInstrument_ManualStandardForIcm(bool isEditing, Device device)
        {
            if (device == null)
            {
                return false;
            }
            device.DeviceType = DeviceType.Manual;
            device.InterfaceSettings = null;
            // The handle stored by InitializeInstruments is used here, because this entry point is
            // not given a parent window.
            return SaveInstrument_ForIcm(isEditing, device, null, _mainWindowHandle);
        }

        /// <summary>
        /// Cancel of an edit: nothing was stored yet (the page saves only on OK) and the page has
        /// already put the interface settings back, so there is nothing left to undo here.
        /// </summary>
        public static void CancelConfigurationDialogForIcm(Device device, Device secondaryDevice)
        {
            // Only logs; a null device shows as an empty name in the log.
            MCLogger.Log($"CancelConfigurationDialogForIcm: {device?.Name}");
        }

        /// <summary>
        /// Removes the device, its communication interface and a hidden secondary device that shares
        /// its interface, and saves the configuration.
        /// </summary>
        public static bool DeleteInstrumentForIcm(Device device)
        {
            if (device == null)
            {
                return false;
            }
            InstrumentConfigurationManager icm = InstrumentConfigurationManager.Instance;
            // Hidden devices are found by their secondary settings, which they share by reference
            // with this device's settings.
            IInterfaceSettings secondarySettings = device.InterfaceSettings?.SecondarySettings;
            if (secondarySettings != null)
            {
                // ToList takes a snapshot before removing, so the configured-device list is not
                // enumerated while it changes.
                foreach (Device hidden in icm.GetConfiguredDevices(true).Where(d => d.IsHidden && d.InterfaceSettings == secondarySettings).ToList())
                {
                    // Each interface is removed by its name before its device is removed.
                    CommunicationManager.Instance.RemoveCommunicationsInterface(hidden.InterfaceSettings.GetName());
                    icm.RemoveDevice(hidden, false, false);
                }
            }
            if (device.InterfaceSettings != null)
            {
                CommunicationManager.Instance.RemoveCommunicationsInterface(device.InterfaceSettings.GetName());
            }
            // The result reflects only the removal of the main device; removing hidden devices and
            // interfaces gives no result here.
            return icm.RemoveDevice(device);
        }

        #endregion
    }
}
