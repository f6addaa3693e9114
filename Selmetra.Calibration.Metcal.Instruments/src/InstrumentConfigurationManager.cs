/*
 * Keeps one shared set of configured calibration instruments, loaded from and saved to a JSON
 * file, plus an optional temporary device list that takes over most lookups once it loads, until
 * ResetTemporaryConfiguration is called. Loading first rewrites legacy text, then deserializes it
 * with Json.NET, and falls back to line-by-line conversion when the text is not JSON. It then
 * migrates legacy communication settings and old model names, and may write the file back. Adding
 * or removing devices, changing the frequency reference or the lookup mode can save the
 * workstation list through the private SaveConfiguration and raise InstrumentUpdateEvent. It can
 * also pick a free GPIB or serial address when a proposed one is already taken.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Selmetra.Communications.Enumerations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Selmetra.Calibration.Metcal.Dialogs;
using Newtonsoft.Json;
using Metcal.i18n;
using System.Windows;

namespace Selmetra.Calibration.Metcal.Instruments
{
	/// <summary>
	/// The only instance is created in the static constructor and reached through Instance. Most
	/// lookups read the temporary list while UsingTemporaryConfiguration is true. DeviceExists and
	/// GetConfiguredDevice always read the workstation list. The alias, asset-number and
	/// frequency-reference queries return nothing in temporary mode.
	/// </summary>
	public class InstrumentConfigurationManager
    {
		#region Fields (Static)
		/// <summary>
		/// Assigned once at type initialization. The constructor is private, so every caller shares
		/// this object and its device lists.
		/// </summary>
		private static readonly InstrumentConfigurationManager _instance;
        /// <summary>
        /// Each inner list is one group of device codes. HasMutuallyExclusiveDevice reports a
        /// conflict when the queried code is in a group and any member of that group is configured.
        /// </summary>
        private static readonly List<List<DeviceCode>> _mutuallyExclusiveGroups;
		#endregion


		#region Constructor/Finalizer (Static)
		static InstrumentConfigurationManager()
        {
			// Created before _mutuallyExclusiveGroups is filled. The instance constructor only
			// logs, so it does not depend on the groups being ready.
			_instance = new InstrumentConfigurationManager();

			// List of device combinations that exist mutually exclusive to eachother
            _mutuallyExclusiveGroups = new List<List<DeviceCode>>
            {
                new List<DeviceCode>
                {
                    // Membership is checked with List.Contains on the enum value. A code left out
                    // of every group never conflicts with anything.
                    DeviceCode.Selmetra5100B,
                    DeviceCode.Selmetra5130A
                },
                new List<DeviceCode>
                {
                    DeviceCode.Selmetra9500B,
                    DeviceCode.Selmetra9500C,
                    DeviceCode.Wavetek9500
                },
                new List<DeviceCode>
                {
                    DeviceCode.HewlettPackardEPM_441A,
                    DeviceCode.HewlettPackardEPM_442A,
                    DeviceCode.HewlettPackardE4418A,
                    DeviceCode.HewlettPackardE4419A,
                    DeviceCode.AgilentE4418B,
                    DeviceCode.AgilentE4419B,
                    DeviceCode.AgilentN1913A,
                    DeviceCode.AgilentN1914A
                }
            };

			MCLogger.Log("InstrumentConfigurationManager");
        }

		#endregion


		#region Constructor/Finalizer (Private)
		/// <summary>
		/// Private, so no other code can create a second manager beside Instance.
		/// </summary>
		private InstrumentConfigurationManager()
        {
			MCLogger.Log("InstrumentConfigurationManager");
		}

		#endregion


		#region Events (Public)
		/// <summary>
		/// Raised after a successful load, a temporary load or reset, Reset, and saves or
		/// add/remove calls that ask for it. The sender is the manager. The arguments may be null,
		/// or an UploadConfigFilesEventArgs when the frequency reference or lookup mode is saved.
		/// </summary>
		public event EventHandler InstrumentUpdateEvent;
		#endregion


		#region Events (Private)
		/// <summary>
		/// The default argument means subscribers can receive null EventArgs, so handlers must not
		/// dereference it without a check.
		/// </summary>
		private void RaiseInstrumentUpdateEvent(EventArgs eventArgs = null)
        {
            InstrumentUpdateEvent?.Invoke(this, eventArgs);
        }
		#endregion


		#region Properties (Static/Public)
		public static InstrumentConfigurationManager Instance => _instance;
		#endregion


		#region Properties (Public)
		/// <summary>
		/// Set only by SetConfigurationFile and cleared by Reset. SaveConfiguration,
		/// ReloadConfiguration and RevertToEmptyFile all depend on it, and it can point at a file
		/// that does not exist yet.
		/// </summary>
		public FileInfo ConfigurationFile { get; private set; }

        /// <summary>
        /// Reset to false at the start of each load and set to true by ConvertInstrumentFormat.
        /// While true, DoPostLoadProcessing applies missing default comm settings to every device
        /// and resaves the file.
        /// </summary>
        public bool ConfigurationConverted { get; private set; }

        /// <summary>
        /// Becomes true only when LoadTemporaryConfiguration succeeds, and false again in
        /// ResetTemporaryConfiguration. While true, AddDevice, RemoveDevice and
        /// SetFrequencyReference return false without changing anything.
        /// </summary>
        public bool UsingTemporaryConfiguration { get; private set; }
		#endregion


		#region Fields (Private)
		/// <summary>
		/// Deserialize replaces this list object rather than refilling it, so callers should not
		/// keep a reference to it across a load.
		/// </summary>
		private List<Device> _workstationDevices = new List<Device>();
        /// <summary>
        /// Also replaced wholesale by Deserialize for temporary loads, and cleared by
        /// ResetTemporaryConfiguration and ConvertInstrumentFormat.
        /// </summary>
        private List<Device> _temporaryDevices = new List<Device>();

        /// <summary>
        /// Stored trimmed by SetFrequencyReferenceAccuracyLookupMode and written into the file by
        /// Serialize. It is emptied by Reset.
        /// </summary>
        private string _frequencyReferenceAccuracyLookupMode = string.Empty;
		#endregion


		#region Methods (Public)
		/// <summary>
		/// Looks only at the workstation list, even in temporary mode. The name match ignores case,
		/// and a null or blank name gives false.
		/// </summary>
		public bool DeviceExists(string deviceName)
        {
            return !string.IsNullOrWhiteSpace(deviceName) && _workstationDevices.Exists(d => d.Name.Equals(deviceName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// This function checks for the existence of a device
        /// </summary>
        /// <param name="deviceCode">The device code to check the existence of</param>
        /// <returns>True if a valid interface is found. Otherwise false.</returns>
        public bool DeviceExists(DeviceCode deviceCode)
        {
            // Undefined is rejected before any name lookup, so it never matches a device.
            if (deviceCode != DeviceCode.Undefined)
            {
                // Use the device name to check for device existence. This is so we can check for ANLD presence and not only one or the other.
                string deviceName = DeviceHelper.DeviceName(deviceCode);

                // Matches by the display name DeviceHelper gives for the code, not by the device's
                // own DeviceCode property.
                return DeviceExists(deviceName);
            }

            return false;
        }

        /// <summary>
        /// Gets the interface addresses of the specified type and does not consider secondary addresses.
        /// </summary>
        /// <param name="remoteInterface">The remote interface to filter on</param>
        /// <returns>A list of interface addresses</returns>
        public List<string> GetDeviceInterfaceAddresses(RemoteInterface remoteInterface)
        {
            // E3300 and E3600 both map to the Manual interface type. Any other value maps to
            // Undefined, so it matches only devices whose settings report Undefined.
            List<string> addresses = new List<string>();

            // Determine the type used by the InterfaceSettings
            Selmetra.Communications.Enumerations.InterfaceType target =
                remoteInterface == RemoteInterface.GPIB ? Selmetra.Communications.Enumerations.InterfaceType.Gpib :
                remoteInterface == RemoteInterface.Serial ? Selmetra.Communications.Enumerations.InterfaceType.Serial :
                (remoteInterface == RemoteInterface.E3300 || remoteInterface == RemoteInterface.E3600) ? Selmetra.Communications.Enumerations.InterfaceType.Manual :
                Selmetra.Communications.Enumerations.InterfaceType.Undefined;

            // Loop over all devices
            foreach (Device device in UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices)
            {
                // A device without settings compares null against the target and is skipped.
                if (device.InterfaceSettings?.InterfaceType == target)
                {
                    // The name GetName returns is the same key that GetDeviceByInterfaceAddress
                    // and ValidateUniqueCommAddress compare against.
                    addresses.Add(device.InterfaceSettings.GetName());
                }
            }

            // Done
            return addresses;
        }

        /// <summary>
        /// Gets the primary interface addresses of all devices
        /// </summary>
        /// <returns>A list of interface addresses</returns>
        public List<string> GetAllDeviceInterfaceAddresses()
        {
            // Duplicates are kept. ValidateUniqueCommAddress relies on this when it removes a
            // single occurrence of the address being edited.
            List<string> addresses = new List<string>();

            // Loop over all devices
            foreach (Device device in UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices)
            {
                // Make sure we have a valid interface settings
                if (device.InterfaceSettings != null)
                {
                    addresses.Add(device.InterfaceSettings.GetName());
                }
            }

            // Done
            return addresses;
        }

        /// <summary>
        /// Returns the device's own settings object, not a copy, so changes made by the caller
        /// alter the configured device.
        /// </summary>
        public IInterfaceSettings GetDeviceInterfaceSettingsByName(string name)
        {
            return GetDeviceByInterfaceAddress(name)?.InterfaceSettings;
        }

        /// <summary>
        /// Builds a copy through the copy constructor of the matching settings type. It returns
        /// null when no device has the name or when the settings are of none of the three handled
        /// types.
        /// </summary>
        public IInterfaceSettings GetCopyOfDeviceInterfaceSettingsByName(string name)
        {
            IInterfaceSettings settings = GetDeviceInterfaceSettingsByName(name);

            if ((settings as GpibSettings) is GpibSettings gpibSettings)
            {
                return new GpibSettings(gpibSettings);
            }
            if ((settings as SerialSettings) is SerialSettings serialSettings)
            {
                return new SerialSettings(serialSettings);
            }
            if ((settings as VisaSettings) is VisaSettings visaSettings)
            {
                return new VisaSettings(visaSettings);
            }

            return null;
        }

        /// <summary>
        /// The comparison uses string equality, so it is case-sensitive, unlike the name lookups.
        /// The first matching device in the active list wins.
        /// </summary>
        public Device GetDeviceByInterfaceAddress(string name)
        {
            return (UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices).FirstOrDefault(x => x.InterfaceSettings?.GetName() == name);
        }

        public List<Device> GetConfiguredDevices(bool includeHidden = false)
        {
            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;
            // Both branches return a new list, so callers may change it without touching the
            // manager's list. The Device objects are still shared.
            return includeHidden ? devices.ToList() : devices.Where(d => !d.IsHidden).ToList();
        }

        public int GetConfiguredDeviceCount(bool onlyPrimaryDevices = false)
        {
            // Hidden devices are always excluded because GetConfiguredDevices is called with its
            // default. For example, three devices, one hidden and one with an Undefined code,
            // count as 2, or 1 when onlyPrimaryDevices is true.
            return onlyPrimaryDevices ? GetConfiguredDevices().Count(d => d.DeviceCode != DeviceCode.Undefined) : GetConfiguredDevices().Count;
        }

        /// <summary>
        /// Reads the workstation list even in temporary mode. It returns null for Undefined or when
        /// no device has the mapped name.
        /// </summary>
        public Device GetConfiguredDevice(DeviceCode deviceCode)
        {
            if (deviceCode != DeviceCode.Undefined)
            {
                // Use the device name to check for device existence. This is so we can check for ANLD presence and not only one or the other.
                string deviceName = DeviceHelper.DeviceName(deviceCode);

                return _workstationDevices.FirstOrDefault(d => d.Name.Equals(deviceName, StringComparison.InvariantCultureIgnoreCase));
            }

            return null;
        }

        public Device GetConfiguredDevice(string deviceName)
        {
            // A null or blank name gives null without scanning the list.
            return !string.IsNullOrWhiteSpace(deviceName) ? _workstationDevices.FirstOrDefault(d => d.Name.Equals(deviceName, StringComparison.InvariantCultureIgnoreCase)) : null;
        }
        
        public List<AuxDevice> GetAuxiliaryDevices(DeviceCode deviceCode)
        {
            // A new list is returned, so it is empty rather than null when the code is Undefined
            // or the device is not configured.
            List<AuxDevice> auxDevices = new List<AuxDevice>();
            
            if (deviceCode != DeviceCode.Undefined)
            {
                Device device = GetConfiguredDevice(deviceCode);
                if (device != null)
                {
                    auxDevices.AddRange(device.AuxiliaryDevices);
                }
            }

            return auxDevices;
        }

        /// <summary>
        /// Returns Undefined when the parent code or channel is missing, when the parent has no
        /// auxiliary devices, or when no auxiliary device's ChannelOrGroup matches the channel,
        /// ignoring case.
        /// </summary>
        public DeviceCode GetAuxiliaryDeviceCode(DeviceCode deviceCode, string channel)
        {
            DeviceCode auxDevCode = DeviceCode.Undefined;

            if (deviceCode != DeviceCode.Undefined && !string.IsNullOrWhiteSpace(channel))
            {
                List<AuxDevice> auxDevs = GetAuxiliaryDevices(deviceCode);
                if (auxDevs != null && auxDevs.Count > 0)
                {
                    // Only the first auxiliary device whose channel or group matches is used.
                    AuxDevice auxDev = auxDevs.FirstOrDefault(c => c.ChannelOrGroup.Equals(channel, StringComparison.InvariantCultureIgnoreCase));

                    auxDevCode = auxDev == null ? DeviceCode.Undefined : auxDev.DeviceCode;
                }
            }

            return auxDevCode;
        }

        public List<Device> GetFrequencyReferenceDevices()
        {
            // Hidden devices are excluded. In temporary mode an empty list is returned, so the
            // temporary devices are never offered as a reference.
            return !UsingTemporaryConfiguration ? _workstationDevices.Where(d => d.CanBeFrequencyReference && !d.IsHidden).ToList() : new List<Device>();
        }

        /// <summary>
        /// Collects aliases from every workstation device in first-seen order. The Contains check
        /// drops exact duplicates but keeps entries that differ only in case.
        /// </summary>
        public List<string> GetAllAliases()
        {
            List<string> aliases = new List<string>();

            if (!UsingTemporaryConfiguration)
            {
                foreach (Device d in _workstationDevices)
                {
                    foreach (string alias in d.Aliases)
                    {
                        if (!aliases.Contains(alias))
                            aliases.Add(alias);
                    }
                }
            }

            return aliases;
        }

        /// <summary>
        /// Device asset numbers come first, then each device's auxiliary asset numbers in list
        /// order. Blank numbers are skipped, but duplicates are not removed.
        /// </summary>
        public List<string> GetAllAssetNumbers()
        {
            List<string> assetNumbers = new List<string>();

            if (!UsingTemporaryConfiguration)
            {
                // Add all device asset numbers
                assetNumbers.AddRange(_workstationDevices.Where(d => !string.IsNullOrWhiteSpace(d.AssetNumber)).Select(d => d.AssetNumber));

                // Add all auxiliary device asset numbers
                foreach (Device device in _workstationDevices)
                {
                    assetNumbers.AddRange(device.AuxiliaryDevices.Where(a => !string.IsNullOrWhiteSpace(a.AssetNumber)).Select(a => a.AssetNumber));
                }
            }

            return assetNumbers;
        }

        public bool HasMutuallyExclusiveDevice(DeviceCode deviceCode)
        {
            // The code itself counts as a member, so a code that is already configured also
            // reports true. For example, asking about Selmetra9500C while Wavetek9500 is
            // configured returns true.
            return _mutuallyExclusiveGroups.Any(group => group.Contains(deviceCode) && group.Any(devCode => DeviceExists(devCode)));
        }

        public bool ReloadConfiguration()
        {
			MCLogger.Log("InstrumentConfigurationManager.ReloadConfiguration");

			// With no file set, null reaches SetConfigurationFile, which returns false, so the
			// reload fails without touching the current devices.
			return LoadConfiguration(ConfigurationFile?.FullName);
        }

        /// <summary>
        /// Loads the workstation configuration from the given path and returns true only when
        /// devices were read. Post-load processing and the update event run only on success.
        /// </summary>
        public bool LoadConfiguration(string inputFile)
        {
			MCLogger.Log("InstrumentConfigurationManager.LoadConfiguration");
			MCLogger.Log($"    inputFile: {inputFile}");
            

            bool result = false;
            // Cleared before anything else, so a value from an earlier conversion does not leak
            // into this load's post-processing.
            ConfigurationConverted = false;

            try
            {
                // SetConfigurationFile only requires the directory to exist. ConfigurationFile can
                // therefore change to the new path even when the file is missing and the load
                // fails.
                if (SetConfigurationFile(inputFile))
                {
                    if (ConfigurationFile != null && File.Exists(ConfigurationFile.FullName))
                    {
                        // Existing communication interfaces are removed only once the file is
                        // known to exist. A missing file leaves both them and the device list
                        // untouched.
                        CommunicationManager.Instance.RemoveAllCommunicationsInterfaces();
                        
                        // Clear current settings
                        _workstationDevices.Clear();
                        // After this point the list is already empty. A blank file or malformed
                        // JSON leaves it empty and returns false.
                        MCLogger.Log($"Reading file '{ConfigurationFile.FullName}'...");

                        string fileText = File.ReadAllText(ConfigurationFile.FullName);
                        // The raw text is rewritten before parsing, so legacy property and type
                        // names in it deserialize into the current types.
                        DoPreLoadProcessing(ref fileText);

                        try
                        {
                            if (!string.IsNullOrWhiteSpace(fileText))
                            {
                                // Deserialize throws InvalidDataException for text that is not
                                // JSON, which sends control to the conversion fallback below.
                                result = Deserialize(fileText);
                            }
                        }
                        catch (Exception srlEx)
                        {
                            MCLogger.Log($"Failed to deserialize - Attempting to convert configuration file... ({srlEx.Message})");
                            // Only text that does not look like JSON is handed to the line-based
                            // converter. JSON that failed to parse is logged, and the result stays
                            // false.
                            if (!Conversion.IsJsonFormat(fileText))
                            {
                                result = ConvertInstrumentFormat(fileText);
                            }
                            else
                            {
                                MCLogger.Log($"Configuration file '{ConfigurationFile.FullName}' appears to contain malformed json data");
                            }
                        }
                    }
                    else
                    {
                        MCLogger.Log($"Configuration file '{ConfigurationFile?.FullName}' not found");
                    }
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                // Errors outside deserialization, such as file access failures or exceptions
                // thrown by the converter, are logged and rethrown to the caller.
                throw;
            }

            if (result)
            {
                // Post-processing may migrate devices and write the file back before subscribers
                // hear about the new configuration.
                DoPostLoadProcessing();
                RaiseInstrumentUpdateEvent();
            }
            return result;
        }

        /// <summary>
        /// Replaces the configuration file on disk with an empty one. It does not reload or clear
        /// the devices in memory. ConfigurationFile must be set, or the access before the try block
        /// throws.
        /// </summary>
        public bool RevertToEmptyFile(bool createBackup)
        {
            string inputFile = ConfigurationFile.FullName;
            try
            {
                if (createBackup)
                {
                    // Any earlier backup with the same name is deleted first, so only the most
                    // recent backup survives.
                    string backupFile = $"{inputFile}.bak";
                    if (File.Exists(backupFile))
                    {
                        MCLogger.Log($"Deleting old instrument configuration backup file {backupFile}...");
                        File.Delete(backupFile);
                    }
                    MCLogger.Log($"Renaming {inputFile} to {backupFile}...");
                    // File.Move fails when the configuration file does not exist. The catch below
                    // then logs the error and the method returns false.
                    File.Move(inputFile, backupFile);
                }
                else
                {
                    File.Delete(inputFile);
                }

                MCLogger.Log($"Creating empty instrument configuration file {inputFile}...");
                // Writes the same shape Serialize produces: an empty Devices array plus a lookup
                // mode, so a later LoadConfiguration deserializes it to zero devices.
                File.WriteAllText(inputFile, "{\"Devices\":[],\"FrequencyReferenceAccuracyLookupMode\":\"TIMEBASE\"}");

                return true;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
            }

            return false;
        }

        /// <summary>
        /// Switches lookups back to the workstation list, leaving the workstation devices and the
        /// file untouched.
        /// </summary>
        public void ResetTemporaryConfiguration()
        {
            _temporaryDevices.Clear();
            UsingTemporaryConfiguration = false;

            RaiseInstrumentUpdateEvent();
        }

        /// <summary>
        /// Fills only the temporary list from the given text. It neither reads nor writes the
        /// configuration file, does not touch communication interfaces and skips post-load
        /// processing.
        /// </summary>
        public bool LoadTemporaryConfiguration(string fileText)
        {
			MCLogger.Log("InstrumentConfigurationManager.LoadTemporaryConfiguration");

			bool result = false;
            // This flag is shared with the workstation load, so a temporary load also clears a
            // conversion recorded by an earlier load.
            ConfigurationConverted = false;

            try
            {
                // Clear current settings
                _temporaryDevices.Clear();

                try
                {
                    if (!string.IsNullOrWhiteSpace(fileText))
                    {
                        // With isTemporary, Deserialize leaves the frequency-reference lookup mode
                        // unchanged.
                        result = Deserialize(fileText, true);
                    }
                }
                catch(Exception srlEx)
                {
                    MCLogger.Log($"Failed to deserialize - Attempting to convert temporary configuration file... ({srlEx.Message})");
                    if (!Conversion.IsJsonFormat(fileText))
                    {
                        // Converted temporary devices are kept only in memory, because
                        // ConvertInstrumentFormat skips saving when isTemporary is true.
                        result = ConvertInstrumentFormat(fileText, true);
                    }
                    else
                    {
                        MCLogger.Log("Temporary configuration file appears to contain malformed json data");
                    }
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }

            if (result)
            {
                // The flag changes only on success. On failure it keeps its previous value,
                // although the temporary list was already cleared.
                UsingTemporaryConfiguration = true;
                RaiseInstrumentUpdateEvent();
            }
            return result;
        }

        public bool SaveConfiguration()
        {
			MCLogger.Log("InstrumentConfigurationManager.SaveConfiguration");

			// Always raises the update event, with null arguments, after a successful write.
			return SaveConfiguration(true);
        }

        /// <summary>
        /// Rebuilds the attribute name lists of a device and its auxiliary devices from their flag
        /// values. A null device or one with an Undefined code is left as it is.
        /// </summary>
        public void SetDeviceAttributes(Device device)
        {
			MCLogger.Log("InstrumentConfigurationManager.SetDeviceAttributes");
			MCLogger.Log($"  deviceName: {device?.Name}");
			

            if (device != null && device.DeviceCode != DeviceCode.Undefined)
            {
                device.Attributes = GetAttributesFromFlags(device.DeviceCode, device.AttributeFlags);

                foreach (AuxDevice auxDevice in device.AuxiliaryDevices)
                {
                    // Each auxiliary device is translated with its own DeviceCode, not the
                    // parent's.
                    auxDevice.Attributes = GetAttributesFromFlags(auxDevice.DeviceCode, auxDevice.AttributeFlags);
                }
            }
        }

        public Device GetFrequencyReference()
        {
            // Returns the first flagged workstation device. SetFrequencyReference keeps at most
            // one flagged, and null is returned in temporary mode.
            return !UsingTemporaryConfiguration ? _workstationDevices.FirstOrDefault(d => d.IsFrequencyReference) : null;
        }

        /// <summary>
        /// Clears the flag on every workstation device, then sets it on the device whose name
        /// equals deviceName exactly, with case counted. A null or blank name, or one that matches
        /// nothing, leaves no reference set. When save is true, the result is the save result.
        /// </summary>
        public bool SetFrequencyReference(string deviceName, bool save = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.SetFrequencyReference");
			MCLogger.Log($"  deviceName: {deviceName}");
			MCLogger.Log($"  save: {save}");
			

            if (UsingTemporaryConfiguration)
            {
                return false;
            }
            
            MCLogger.Log("Clearing current Frequency Reference...");
            // Clearing every flag first keeps at most one reference, even when the named device is
            // not found.
            _workstationDevices.ForEach(d => d.IsFrequencyReference = false);
            
            if (!string.IsNullOrWhiteSpace(deviceName))
            {
                Device device = _workstationDevices.FirstOrDefault(d => d.Name == deviceName);
                if (device != null)
                {
                    MCLogger.Log("Device found - setting as Frequency Reference...");
                    device.IsFrequencyReference = true;
                }
                else
                {
                    // The cleared state is still saved when save is true, so a mistyped name
                    // removes the existing reference from the file.
                    MCLogger.Log("Frequency Reference device not found!");
                }
            }

            // Save configuration
            return !save || SaveConfiguration(true, new UploadConfigFilesEventArgs());
        }

        public bool SetFrequencyReference(Device device, bool save = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.SetFrequencyReference");
			MCLogger.Log($"  device: {device?.Name}");
			MCLogger.Log($"  save: {save}");
			

            // Delegates by name, so a null device clears the reference, and another device with an
            // equal name gets flagged instead.
            return SetFrequencyReference(device?.Name, save);
        }

        public string GetFrequencyReferenceAccuracyLookupMode()
        {
            return _frequencyReferenceAccuracyLookupMode;
        }

        public bool SetFrequencyReferenceAccuracyLookupMode(string mode, bool save = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.SetFrequencyReferenceAccuracyLookupMode");
			MCLogger.Log($"  mode: {mode}");
			MCLogger.Log($"  save: {save}");
			

            // A null mode stays null. When save is true, the value is written to the file at once
            // and the event carries UploadConfigFilesEventArgs.
            _frequencyReferenceAccuracyLookupMode = mode?.Trim();

            // Save configuration
            return !save || SaveConfiguration(true, new UploadConfigFilesEventArgs());
        }

        /// <summary>
        /// Sets a service interval on the first top-level device with the asset number, or else on
        /// the first auxiliary device with it, in the active list. Value and unit are applied
        /// independently, and false means any part failed. Nothing is saved here.
        /// </summary>
        public bool UpdateDeviceInterval(string assetNumber, string interval, string intervalUnits)
        {
			MCLogger.Log("InstrumentConfigurationManager.UpdateDeviceInterval");
			MCLogger.Log($"  assetNumber: {assetNumber}");
			MCLogger.Log($"  interval: {interval}");
			MCLogger.Log($"  intervalUnits: {intervalUnits}");
			

            bool returnValue = true;

            // Verify that the asset number is specified
            if (string.IsNullOrWhiteSpace(assetNumber))
            {
                // A blank asset number throws instead of returning false.
                throw new ApplicationException("Asset number not specified");
            }

            // Find the specified device
            IDevice device = FindDeviceByAssetNumber(assetNumber);
            if(device == null)
            {
                device = FindAuxiliaryDeviceByAssetNumber(assetNumber);
            }
            
            // Update the interval
            if (device != null)
            {
                MCLogger.Log("Found device - setting interval: " + interval + " " + intervalUnits);
                // Initialize the interval
                if (device.Interval == null)
                {
                    // The Interval object is created even when both parses below fail, so a found
                    // device always ends up with a non-null Interval.
                    device.Interval = new Interval();
                }
                


                // Attempt to parse the value
                double parsedValue;
                // Parsing uses the current culture. For example, "12.5" shows the decimal warning
                // and stores 12, because the fraction is floored before the cast.
                if (double.TryParse(interval, out parsedValue))
                {
                    if (Math.Floor(parsedValue) != parsedValue)
                    {
                        MCMessageBox.ShowErrorDialog(L.Instance.__("ASSET_SERVICE_INTERVAL_CONTAINS_DECIMAL") + Environment.NewLine + Environment.NewLine +
                                                assetNumber + Environment.NewLine + interval + " " + intervalUnits, null);
                        parsedValue = Math.Floor(parsedValue);
                    }

                    // Assign the value
                    device.Interval.Value = (int)parsedValue;
                }
                else
                {
                    returnValue = false;
                }

                // Attempt to parse the value
                IntervalUOM parsedEnum;
                // Enum.TryParse is case-sensitive here and also accepts numeric strings. A valid
                // value with an unknown unit still keeps the new value.
                if (Enum.TryParse(intervalUnits, out parsedEnum))
                {
                    device.Interval.Unit = parsedEnum;
                }
                else
                {
                    returnValue = false;
                }
            }
            else
            {
                returnValue = false;
            }
            
            return returnValue;
        }

        /// <summary>
        /// Appends a device to the workstation list without checking for duplicates. A null device
        /// throws, and in temporary mode nothing is added.
        /// </summary>
        public bool AddDevice(Device device, bool save = true, bool raiseEvent = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.AddDevice");
			MCLogger.Log($"  device: {device?.Name}");
			MCLogger.Log($"  save: {save}");
			MCLogger.Log($"  raiseEvent: {raiseEvent}");
			

            if (UsingTemporaryConfiguration)
            {
                return false;
            }
            if (device == null)
            {
                throw new ApplicationException("Device cannot be null");
            }

            try
            {
                // The flag is cleared so an added device can never create a second frequency
                // reference.
                device.IsFrequencyReference = false;
                _workstationDevices.Add(device);
                
                if (save)
                {
                    // With save, the return value is the save result, and the event follows the
                    // raiseEvent flag inside SaveConfiguration.
                    return SaveConfiguration(raiseEvent);
                }

                if (raiseEvent)
                {
                    RaiseInstrumentUpdateEvent();
                }

                return true;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Removes the first entry that List.Remove considers equal to the device. It returns false
        /// when nothing was removed or in temporary mode, and a null device throws.
        /// </summary>
        public bool RemoveDevice(Device device, bool save = true, bool raiseEvent = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.RemoveDevice");
			MCLogger.Log($"  device: {device?.Name}");
			MCLogger.Log($"  save: {save}");
			MCLogger.Log($"  raiseEvent: {raiseEvent}");
			

            if (UsingTemporaryConfiguration)
            {
                return false;
            }
            if (device == null)
            {
                throw new ApplicationException("Device cannot be null");
            }

            try
            {
                // Saving and the event happen only when something was actually removed.
                if (_workstationDevices.Remove(device))
                {
                    if (save)
                    {
                        return SaveConfiguration(raiseEvent);
                    }

                    if (raiseEvent)
                    {
                        RaiseInstrumentUpdateEvent();
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }

            return false;
        }

        /// <summary>
        /// Looks up the device by asset number, ignoring case, and removes it through the overload
        /// with the event enabled. A blank number throws, and an unknown number returns false.
        /// </summary>
        public bool RemoveDevice(string assetNumber, bool save = true)
        {
			MCLogger.Log("InstrumentConfigurationManager.RemoveDevice");
			MCLogger.Log($"  assetNumber: {assetNumber}");
			MCLogger.Log($"  save: {save}");
			

            if (UsingTemporaryConfiguration)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(assetNumber))
            {
                throw new ApplicationException("Asset number cannot be undefined");
            }
            
            try
            {
                Device device = FindDeviceByAssetNumber(assetNumber);
                if (device != null)
                {
                    return RemoveDevice(device, save);
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }

            return false;
        }

        /// <summary>
        /// Searches the active list, ignoring case and skipping devices with blank names. A blank
        /// argument throws, so callers must check names first.
        /// </summary>
        public Device FindDeviceByName(string name)
        {
			MCLogger.Log("InstrumentConfigurationManager.FindDeviceByName");
			MCLogger.Log($"  name: {name}");
			

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ApplicationException("Name cannot be undefined");
            }

            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;
            
            try
            {
                return devices.FirstOrDefault(d => !string.IsNullOrWhiteSpace(d.Name) && d.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Same rules as FindDeviceByName, applied to top-level asset numbers only. Auxiliary
        /// devices are searched by FindAuxiliaryDeviceByAssetNumber.
        /// </summary>
        public Device FindDeviceByAssetNumber(string assetNumber)
        {
			MCLogger.Log("InstrumentConfigurationManager.FindDeviceByAssetNumber");
			MCLogger.Log($"  assetNumber: {assetNumber}");
			

            if (string.IsNullOrWhiteSpace(assetNumber))
            {
                throw new ApplicationException("Asset number cannot be undefined");
            }

            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;

            try
            {
                return devices.FirstOrDefault(d => !string.IsNullOrWhiteSpace(d.AssetNumber) && d.AssetNumber.Equals(assetNumber, StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Compares against the settings' ToString text rather than GetName, which the other
        /// address lookups use, ignoring case.
        /// </summary>
        public Device FindDeviceByInterfaceAddress(string address)
        {
			MCLogger.Log("InstrumentConfigurationManager.FindDeviceByInterfaceAddress");
			MCLogger.Log($"  address: {address}");
			

            if (string.IsNullOrWhiteSpace(address))
            {
                throw new ApplicationException("Interface address cannot be undefined");
            }

            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;

            try
            {
                return devices.FirstOrDefault(d => !string.IsNullOrWhiteSpace(d.InterfaceSettings?.ToString()) && d.InterfaceSettings.ToString().Equals(address, StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the first auxiliary device, scanning parents in list order, whose name matches,
        /// ignoring case. It returns null when none matches.
        /// </summary>
        public AuxDevice FindAuxiliaryDevice(string name)
        {
			MCLogger.Log("InstrumentConfigurationManager.FindAuxiliaryDevice");
			MCLogger.Log($"  name: {name}");
			

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ApplicationException("Device name cannot be undefined");
            }
            
            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;

            try
            {
                foreach (Device device in devices)
                {
                    AuxDevice auxDevice = device.AuxiliaryDevices.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a.Name) && a.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
                    if (auxDevice != null)
                    {
                        return auxDevice;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Searches auxiliary devices in the same parent order. UpdateDeviceInterval uses it after
        /// the top-level search finds nothing.
        /// </summary>
        public AuxDevice FindAuxiliaryDeviceByAssetNumber(string assetNumber)
        {
			MCLogger.Log("InstrumentConfigurationManager.FindAuxiliaryDeviceByAssetNumber");
			MCLogger.Log($"  assetNumber: {assetNumber}");
			

            if (string.IsNullOrWhiteSpace(assetNumber))
            {
                throw new ApplicationException("Asset number cannot be undefined");
            }
            
            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;
            
            try
            {
                foreach (Device device in devices)
                {
                    AuxDevice auxDevice = device.AuxiliaryDevices.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a.AssetNumber) && a.AssetNumber.Equals(assetNumber, StringComparison.InvariantCultureIgnoreCase));
                    if (auxDevice != null)
                    {
                        return auxDevice;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Clears all in-memory state and forgets the file path, but does not delete the file or
        /// remove communication interfaces. The update event fires twice, once from
        /// ResetTemporaryConfiguration and once here.
        /// </summary>
        public void Reset()
        {
			MCLogger.Log("InstrumentConfigurationManager.Reset");
			

            _workstationDevices.Clear();
            ConfigurationFile = null;
            ConfigurationConverted = false;

            _frequencyReferenceAccuracyLookupMode = string.Empty;
            
            ResetTemporaryConfiguration();

            RaiseInstrumentUpdateEvent();
        }

        /// <summary>
        /// This function checks to see if the serial port is being utilized.
        /// </summary>
        /// <param name="deviceName">Name of the device to check</param>
        /// <param name="serialPort">Port to check</param>
        /// <returns>True if the interface type is Serial and the serial port matches the port name. Otherwise false.</returns>
        public bool IsSerialPortUtilized(string deviceName, MetcalSerialPort serialPort)
        {
            // FindDeviceByName throws for a blank name, so this check throws instead of returning
            // false for one.
            Device dev = FindDeviceByName(deviceName);
            if (dev?.HasCommInterface == true)
            {
                // Matches only serial settings whose port string equals the port name
                // CommEnumHelper gives for the enum value. Other interface types give false.
                if ((dev.InterfaceSettings as SerialSettings)?.SerialPort == CommEnumHelper.GetPortName(serialPort))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks a proposed address against all configured addresses and, when it is taken and
        /// findUniqueAddress is true, changes the settings in place to a free one. It returns false
        /// only when finding a new address is refused or no free slot is left.
        /// </summary>
        public bool ValidateUniqueCommAddress(IInterfaceSettings settings, bool settingsExist, bool findUniqueAddress = true)
        {
            string address = settings.GetName();
            // For serial settings the address must be a MetcalSerialPort name, or Enum.Parse
            // throws. Special ports are always accepted, even when shared.
            if (settings.IsSerial && CommEnumHelper.IsSpecialSerialPort((MetcalSerialPort)System.Enum.Parse(typeof(MetcalSerialPort), address)))
            {
                return true;
            }

            List<string> deviceAddresses = GetAllDeviceInterfaceAddresses();

            // Remove existing settings
            if (settingsExist)
            {
                // When editing existing settings, one copy of their own address is removed so they
                // do not collide with themselves.
                deviceAddresses.Remove(address);
            }

            // Check existing devices to validate the proposed device address is unique
            if (deviceAddresses.Contains(address))
            {
                // Do not find unique address - fail
                if (!findUniqueAddress)
                {
                    return false;
                }
                // Find unique address
                else
                {

                    // GPIB addresses are treated as board:primary strings. Primary addresses
                    // already used on the same board are removed from the range 1 to 30.
                    GpibSettings gpibSettings = settings as GpibSettings;
                    if (gpibSettings != null)
                    {
                        string pattern = $@"{gpibSettings.BoardNumber}:\d+";
                        Regex regex = new Regex(pattern);

                        List<string> existingMatches = deviceAddresses.FindAll(x => regex.IsMatch(x));
                        List<int> possibleIncrements = Enumerable.Range(1, 30).ToList();
                        foreach (string addrMatch in existingMatches)
                        {
                            int value;
                            if (int.TryParse(addrMatch.Replace($"{gpibSettings.BoardNumber}:", string.Empty), out value))
                            {
                                possibleIncrements.Remove(value);
                            }
                        }

                        //no valid slots left 
                        if (!possibleIncrements.Any())
                        {
                            return false;
                        }

                        // The search starts one above the current primary address and wraps from
                        // 30 to 1. For example, with 0:5 and 0:6 taken and primary 5, it tries 6,
                        // then picks 7.
                        int incrementedAddress = gpibSettings.PrimaryAddress + 1;
                        while (!possibleIncrements.Contains(incrementedAddress))
                        {
                            incrementedAddress++;
                            //wrap to bottom
                            if (incrementedAddress > 30)
                            {
                                incrementedAddress = 1;
                            }
                        }

                        gpibSettings.PrimaryAddress = incrementedAddress;
                    }
                    else
                    {
                        SerialSettings serialSettings = settings as SerialSettings;
                        if (serialSettings != null)
                        {
                            // Serial addresses are taken as COM followed by a number. Numbers
                            // already used are removed from the range 1 to 256.
                            List<string> existingMatches = deviceAddresses.FindAll(x => x.StartsWith("COM"));

                            List<int> possibleIncrements = Enumerable.Range(1, 256).ToList();
                            foreach (string addrMatch in existingMatches)
                            {
                                int value;
                                if (int.TryParse(addrMatch.Replace("COM", string.Empty), out value))
                                {
                                    possibleIncrements.Remove(value);
                                }
                            }

                            //no valid slots left 
                            if (!possibleIncrements.Any())
                            {
                                return false;
                            }

                            // The current port must have the COMn form, or Convert.ToInt32 throws.
                            // For example, with COM3 and COM4 used, COM3 becomes COM5.
                            int incrementedAddress = Convert.ToInt32(serialSettings.SerialPort.Replace("COM", string.Empty)) + 1;
                            while (!possibleIncrements.Contains(incrementedAddress))
                            {
                                incrementedAddress++;
                                //wrap to bottom
                                if (incrementedAddress > 256)
                                {
                                    incrementedAddress = 1;
                                }
                            }

                            serialSettings.SerialPort = $"COM{incrementedAddress}";
                        }
                        else
                        {
                            VisaSettings visaSettings = settings as VisaSettings;
                            if (visaSettings != null)
                            {
                                if (deviceAddresses.Any(x => x.Equals(visaSettings.ResourceId, StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    // A VISA resource name cannot be generated, so a duplicate is
                                    // blanked and the method still returns true. Other settings
                                    // types are returned unchanged as valid.
                                    visaSettings.ResourceId = string.Empty;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }
		#endregion


		#region Methods (Private)
		/// <summary>
		/// Rewrites the raw file text with plain string replacements before parsing. It renames a
		/// legacy property to LegacyCommSettings and maps three legacy interface type names onto
		/// one settings type. Replacements apply anywhere in the text, including inside values.
		/// </summary>
		private void DoPreLoadProcessing(ref string fileText)
        {
			MCLogger.Log("DoPreLoadProcessing");

			// Check for and replace CommunicationInterface
			fileText = fileText.Replace("CommunicationInterface", "LegacyCommSettings");
            
            // Check for an empty Serial Terminator - Terminator is really an enum and should never be 0 (Stop Bits should be > 0)
            fileText = fileText.Replace("Terminator\":0", "Terminator\":3");
            
            // Old ICM with Comm Interfaces
            string oldStr = "Selmetra.Calibration.Metcal.Instruments.CommInterfaces.{0}, InstrumentConfigurationManager";
            // Old assembly-qualified type names, as Json.NET writes them with
            // TypeNameHandling.Auto, become this single type, so legacy files still deserialize.
            string newStr = "Selmetra.Calibration.Communications.CommSettings, CommunicationManager";

            fileText = fileText.Replace(string.Format(oldStr, "GPIB"), newStr);
            fileText = fileText.Replace(string.Format(oldStr, "Serial"), newStr);
            fileText = fileText.Replace(string.Format(oldStr, "Manual"), newStr);
        }

        /// <summary>
        /// Runs only after a successful LoadConfiguration. It converts legacy communication
        /// settings, applies default settings, migrates renamed models and links secondary
        /// settings. When anything changed, it writes the file once, without raising the event.
        /// </summary>
        private void DoPostLoadProcessing()
        {
            bool resave = false;

            List<Device> devices = UsingTemporaryConfiguration ? _temporaryDevices : _workstationDevices;
            foreach (Device device in devices)
            {
                // This is converted from legacy comm interface
                if(device.LegacyCommSettings != null)
                {
                    if (device.LegacyCommSettings.InterfaceType == Selmetra.Communications.Enumerations.InterfaceType.Serial)
                    {
                        int portNum;
                        // Numeric legacy ports 17 to 26 map to the custom ports CUST1 to CUST10,
                        // and 27 and above map to the generic serial port. Lower numbers such as
                        // "5" fall through and become "COM5".
                        if (int.TryParse(device.LegacyCommSettings.SerialPort, out portNum) && portNum >= 17)
                        {
                            device.LegacyCommSettings.SerialPort = portNum switch
                            {
                                17 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST1),
                                18 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST2),
                                19 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST3),
                                20 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST4),
                                21 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST5),
                                22 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST6),
                                23 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST7),
                                24 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST8),
                                25 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST9),
                                26 => CommEnumHelper.GetPortName(MetcalSerialPort.CUST10),
                                _ => CommEnumHelper.GetPortName(MetcalSerialPort.SERIALPORT)
                            };
                        }
                        else if (!device.LegacyCommSettings.SerialPort.StartsWith("COM", StringComparison.CurrentCultureIgnoreCase))
                        {
                            device.LegacyCommSettings.SerialPort = "COM" + device.LegacyCommSettings.SerialPort;
                        }
                    }

                    // Convert the CommInterface
                    device.InterfaceSettings = device.LegacyCommSettings.ToInterfaceSettings();
                    // LegacyCommSettings stays set after conversion, so the next check also
                    // applies defaults to this device.
                    resave = true;
                }

                // Apply missing default settings to converted devices
                if (device.LegacyCommSettings != null || ConfigurationConverted)
                {
                    // Defaults are looked up by device name and filled into the device's current
                    // interface settings.
                    CommunicationManager.Instance.ApplyMissingDefaultCommSettings(device.Name, device.InterfaceSettings);
                    resave = true;
                }

                // Need to make sure secondary devices DefaultSettingsLoaded are properly set to true as well
                if (device.InterfaceSettings != null)
                {
                    // Every device with settings is marked as having its defaults loaded,
                    // including secondary emulation devices.
                    device.InterfaceSettings.DefaultSettingsLoaded = true;
                    MCLogger.Log("DoPostLoadProcessing - DefaultSettingsLoaded for " + device.Name);
                }
                
            }

            // Handle the Datron model naming convention issue
            resave |= ConvertDatron9500();
            // Handle power sensor conversion - Need to update name and attribute
            resave |= ConvertE9300AndE9304PowerSensors();

            // LoadConfiguration raises the update event right after this, so the save here passes
            // false. ConvertDatron9500 may already have written the file itself.
            if (resave)
            {
                SaveConfiguration(false);
            }

            // Assign secondary pointers
            Device device9500 = FindDeviceByName("Selmetra 9500B");
            // Links the main 9500 device's settings to its emulation device's settings, or to null
            // when the emulation device is absent. This runs after any resave, on every load.
            if (device9500 != null)
            {
                device9500.InterfaceSettings.SecondarySettings = FindDeviceByName("Selmetra 9500 SG 5030 Emulation")?.InterfaceSettings;
            }

            Device deviceDatron9500 = FindDeviceByName("Datron 9500");
            if (deviceDatron9500 != null)
            {
                deviceDatron9500.InterfaceSettings.SecondarySettings = FindDeviceByName("Datron 9500 SG 5030 Emulation")?.InterfaceSettings;
            }
        }

        /// <summary>
        /// Finds the first auxiliary device whose name equals the legacy sensor name, ignoring
        /// case. It renames it to the base name and replaces its attributes with one name built
        /// from the base code and attribute. It returns true when a sensor was converted.
        /// </summary>
        private bool HandlePowerSensor(Device device, DeviceCode baseAuxDeviceCode, string powerSensorBaseName, string powerSensorName, DeviceAttribute attribute)
        {
            bool retVal = false;

            //Look For old Power sensor bad name
            AuxDevice powerSensor = device.AuxiliaryDevices.Find(d => d.Name.Equals(powerSensorName, StringComparison.OrdinalIgnoreCase));
            
            if (powerSensor != null)
            {
                retVal = true;
                MCLogger.Log("Aux Device :" + powerSensorName + " found - Removing it and adjusting Aux Device with correct base name and attributes");

                
                // Remove aux device from the device
                device.AuxiliaryDevices.Remove(powerSensor);
                // Update name to the correct base name
                powerSensor.Name = powerSensorBaseName;
                // Clear out Attributes and Add new sub type attribute
                GetAttributeName(baseAuxDeviceCode, attribute, out string attributeName);
                powerSensor.Attributes.Clear();
                // The entry is removed and added again, so a converted sensor moves to the end of
                // the auxiliary list.
                powerSensor.Attributes.Add(attributeName);
                // Add correct aux device
                device.AuxiliaryDevices.Add(powerSensor);
            }

            return retVal;
        }

        /// <summary>
        /// For each of four power meters present in the workstation list, converts four legacy
        /// sensor names into base models with an attribute. It returns true when any sensor
        /// changed, and leaves saving to DoPostLoadProcessing.
        /// </summary>
        private bool ConvertE9300AndE9304PowerSensors()
        {
            MCLogger.Log("ConvertE9300AndE9304PowerSensors");

            bool bRetVal = false;

            // Old bad Models - Convert to new base name with override attributes
            List<string> agilentDevices = new List<string>();
            agilentDevices.Add("Agilent E4418B");
            agilentDevices.Add("Agilent E4419B");
            agilentDevices.Add("Agilent N1913A");
            agilentDevices.Add("Agilent N1914A");

            foreach (string name in agilentDevices)
            {
                if (DeviceExists(name))
                {
                    MCLogger.Log("Device " + name + " exists.");
                    Device agilentPowerMeter = GetConfiguredDevice(name);

                    // Meters without auxiliary devices are skipped, because there is nothing to
                    // rename.
                    if (agilentPowerMeter.HasAuxDevices)
                    {
                        if (HandlePowerSensor(agilentPowerMeter, DeviceCode.AgilentE9300A, "Agilent E9300A", "Agilent E9300A-H24", DeviceAttribute.A53100_100MHZ_200MHZ))
                        {
                            bRetVal = true;
                        }

                        if (HandlePowerSensor(agilentPowerMeter, DeviceCode.AgilentE9300A, "Agilent E9300A", "Agilent E9300A-H25", DeviceAttribute.A53100_200MHZ_1_5GHZ))
                        {
                            bRetVal = true;
                        }

                        if (HandlePowerSensor(agilentPowerMeter, DeviceCode.AgilentE9304A, "Agilent E9304A", "Agilent E9304A-H18", DeviceAttribute.ACV))
                        {
                            bRetVal = true;
                        }

                        if (HandlePowerSensor(agilentPowerMeter, DeviceCode.AgilentE9304A, "Agilent E9304A", "Agilent E9304A-H19", DeviceAttribute.DCV))
                        {
                            bRetVal = true;
                        }
                    }
                }
            }

            return bRetVal;
        }
        /// <summary>
        /// When a Datron 9500 is configured with attribute B, it and its emulation device are
        /// removed, saving the file each time. If no Selmetra 9500B exists yet, the same objects
        /// are renamed, the B, C5 and 100 attributes are stripped and the devices are added back.
        /// Otherwise they are dropped.
        /// </summary>
        private bool ConvertDatron9500()
        {
            MCLogger.Log("ConvertDatron9500");
            bool returnValue = false;

            if (DeviceExists("Datron 9500"))
            {
                MCLogger.Log("Datron 9500 exists");
                Device datron9500SGEmulationDevice = null;

                Device datron9500Device = GetConfiguredDevice("Datron 9500");

                if (datron9500Device.Attributes.Contains("B"))
                {
                    MCLogger.Log("Datron 9500 exists with B Model chosen - removing this configured device");

                    // The file is written now, but the event is suppressed, because
                    // LoadConfiguration raises it once post-processing finishes.
                    RemoveDevice(datron9500Device, true, false);
                    returnValue = true;

                    if (DeviceExists("Datron 9500 SG 5030 Emulation"))
                    {
                        MCLogger.Log("Removing associated Datron 9500 SG 5030 Emulation device");
                        datron9500SGEmulationDevice = GetConfiguredDevice("Datron 9500 SG 5030 Emulation");
                        RemoveDevice(datron9500SGEmulationDevice, true, false);
                    }
                    else
                    {
                        MCLogger.Log("Datron 9500 SG 5030 emulation device was not found");
                    }

                    // Convert to Selmetra 9500B
                    if (!DeviceExists("Selmetra 9500B"))
                    {
                        datron9500Device.Name = "Selmetra 9500B";

                        if (datron9500Device.Attributes.Contains("B"))
                        {
                            datron9500Device.Attributes.Remove("B");
                        }

                        if (datron9500Device.Attributes.Contains("C5"))
                        {
                            datron9500Device.Attributes.Remove("C5");
                        }
                        if (datron9500Device.Attributes.Contains("100"))
                        {
                            datron9500Device.Attributes.Remove("100");
                        }

                        MCLogger.Log("Adding a Selmetra 9500B with Datron 9500 settings");
                        // AddDevice clears IsFrequencyReference, so a migrated device loses any
                        // frequency-reference role and goes to the end of the list.
                        AddDevice(datron9500Device, true, false);

                        if (datron9500SGEmulationDevice != null)
                        {
                            datron9500SGEmulationDevice.Name = "Selmetra 9500 SG 5030 Emulation";
                            MCLogger.Log("Adding a Selmetra 9500 SG Emulation Device with Datron 9500 SG 5030 settings");
                            AddDevice(datron9500SGEmulationDevice, true, false);
                        }
                    }
                    else
                    {
                        MCLogger.Log("Selmetra 9500B exists already in configured devices (No need to create one)");
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the workstation list and lookup mode to ConfigurationFile, overwriting it, even
        /// while a temporary configuration is active. It returns false when the path is unset, its
        /// directory is missing or serialization fails.
        /// </summary>
        private bool SaveConfiguration(bool raiseEvent, EventArgs eventArgs = null)
        {
            MCLogger.Log("InstrumentConfigurationManager.SaveConfiguration");
			MCLogger.Log($"  raiseEvent: {raiseEvent}");
			

            bool result = false;

            try
            {
                // Only the directory is checked. The file itself is created if it does not exist.
                if (ConfigurationFile != null && Directory.Exists(ConfigurationFile.DirectoryName))
                {
                    if (Serialize(out string serializedText))
                    {
                        MCLogger.Log($"Writing file '{ConfigurationFile.FullName}'...");

                        File.WriteAllText(ConfigurationFile.FullName, serializedText);
                        if (raiseEvent)
                        {
                            RaiseInstrumentUpdateEvent(eventArgs);
                        }
                        result = true;
                    }
                    else
                    {
                        MCLogger.Log("Unable to serialize the configured instruments");
                    }
                }
                else
                {
                    MCLogger.Log($"Configuration file '{ConfigurationFile?.FullName}' is invalid or the directory was not found.");
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Tests each flag bit from 1 up to 16384 and adds the attribute name DeviceHelper gives
        /// for the masked value. For example, flags 5 yield the names for bits 1 and 4, and bits at
        /// 32768 and above are ignored.
        /// </summary>
        private List<string> GetAttributesFromFlags(DeviceCode code, DeviceAttribute flags)
        {
            MCLogger.Log("InstrumentConfigurationManager.GetAttributesFromFlags");
            MCLogger.Log($"  code: {code}");
            MCLogger.Log($"  flags: {(int)flags}");
            

            List<string> attributes = new List<string>();

            for (int flag = 1; flag < 32768; flag *= 2)
            {
                if (GetAttributeName(code, (DeviceAttribute)((int)flags & flag), out string name))
                {
                    attributes.Add(name);
                }
            }

            return attributes;
        }

        private bool GetAttributeName(DeviceCode code, DeviceAttribute attribute, out string name)
        {
            MCLogger.Log("InstrumentConfigurationManager.GetAttributeName");
            MCLogger.Log($"  code: {code}");
            MCLogger.Log($"  attribute: {(int)attribute}");
            

            // True only for a non-blank name. HandlePowerSensor ignores this result and uses the
            // name as it is.
            name = DeviceHelper.AttributeName(code, attribute);
            MCLogger.Log("Attribute name: " + name);
            return !string.IsNullOrWhiteSpace(name);
        }
        
        /// <summary>
        /// Converts non-JSON configuration text line by line into the chosen list, replacing its
        /// contents. Lines the converter returns null for are skipped. Errors are logged and give
        /// false.
        /// </summary>
        private bool ConvertInstrumentFormat(string text, bool isTemporary = false)
        {
            MCLogger.Log("InstrumentConfigurationManager.ConvertInstrumentFormat");

            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            List<Device> devices = isTemporary ? _temporaryDevices : _workstationDevices;

            bool result = false;
            // Lines are split only on Environment.NewLine, so text with other line endings reaches
            // the converter as fewer, longer lines.
            string[] lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            MCLogger.Log($"Lines: {lines.Length}");
            try
            {
                devices.Clear();
                foreach (string line in lines)
                {
                    Device device = Conversion.ConvertLine(line);
                    if (device != null)
                    {
                        devices.Add(device);
                    }
                }
                
                ConfigurationConverted = true;
                if (!isTemporary)
                {
                    // The workstation path is switched to instrument_configuration.json in the
                    // same directory and saved there, so the old-format file is kept and later
                    // reloads use the JSON file.
                    SetConfigurationFile(System.IO.Path.Combine(ConfigurationFile.DirectoryName, "instrument_configuration.json"));
                    result = SaveConfiguration(true);
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
            }

            return result;
        }

        /// <summary>
        /// Accepts any path whose directory exists, whether or not the file does. It returns false
        /// for a blank path or a missing directory, leaving ConfigurationFile unchanged.
        /// </summary>
        private bool SetConfigurationFile(string path)
        {
            MCLogger.Log("InstrumentConfigurationManager.SetConfigurationFile");
            MCLogger.Log($"  path: {path}");
            

            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            bool result = false;

            FileInfo file = new FileInfo(path);
            if (file.Directory.Exists)
            {
                // The FileInfo is replaced only when the full path changes, so an unchanged path
                // keeps the existing object.
                if (file.FullName != ConfigurationFile?.FullName)
                {
                    ConfigurationFile = file;
                }

                result = true;
            }
            else
            {
                MCLogger.Log("Unable to set the configuration file. The directory does not exist: " + file.DirectoryName);
            }

            return result;
        }

        /// <summary>
        /// Parses JSON into the chosen list and returns true when the root object was read. The
        /// whole text is logged first.
        /// </summary>
        private bool Deserialize(string serializedString, bool isTemporary = false)
        {
            MCLogger.Log("InstrumentConfigurationManager.Deserialize");
            MCLogger.Log($"  serializedString: {serializedString}");
            

            bool result = false;

            if (!Conversion.IsJsonFormat(serializedString))
            {
                // Thrown on purpose: both loaders catch it and try the line-based converter for
                // non-JSON text.
                throw new InvalidDataException("The file is not in a valid JSON format.");
            }

            try
            {
                // Deserialize the text
                MCLogger.Log("Deserializing file...");

                // TypeNameHandling.Auto reads the type names Serialize writes, so interface-typed
                // values come back as their concrete types. Null values in the text are skipped,
                // so members keep their defaults.
                ConfiguredDevices devices = JsonConvert.DeserializeObject<ConfiguredDevices>(serializedString, new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    NullValueHandling = NullValueHandling.Ignore
                });

                if (devices != null)
                {
                    MCLogger.Log("Assigning result to ConfiguredDevices...");

                    if (isTemporary)
                    {
                        // The deserialized list replaces the field outright, and the temporary
                        // lookup mode is not read.
                        _temporaryDevices = devices.Devices;
                    }
                    else
                    {
                        _workstationDevices = devices.Devices;
                    }

                    if (!isTemporary)
                    {
                        // Passing false stores the mode without writing the file back during a
                        // load.
                        SetFrequencyReferenceAccuracyLookupMode(devices.FrequencyReferenceAccuracyLookupMode, false);
                    }

                    result = true;
                }
                else
                {
                    MCLogger.Log("WARNING: Information could not be deserialized!");
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Serializes the workstation list and lookup mode into the same root shape Deserialize
        /// reads. Any exception is logged and rethrown, so a false result never occurs.
        /// </summary>
        private bool Serialize(out string serializedString)
        {
            MCLogger.Log("InstrumentConfigurationManager.Serialize");
            

            serializedString = string.Empty;
            List<Device> devices = _workstationDevices;

            try
            {
                // Serialize the configured devices to Json notation
                MCLogger.Log("Serializing configured devices...");
                // TypeNameHandling.Auto writes a type name only where a value's runtime type
                // differs from its declared type, which Deserialize needs to rebuild interface
                // settings.
                serializedString = JsonConvert.SerializeObject(new ConfiguredDevices()
                {
                    Devices = devices,
                    FrequencyReferenceAccuracyLookupMode = _frequencyReferenceAccuracyLookupMode
                }, typeof(ConfiguredDevices), new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Auto
                });
                
                return true;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex);
                throw;
            }
        }
        #endregion
	}
}
