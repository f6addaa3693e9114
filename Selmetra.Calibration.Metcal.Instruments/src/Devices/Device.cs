using System.Collections.Generic;
using Newtonsoft.Json;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Communications.Interfaces;

namespace Selmetra.Calibration.Metcal.Instruments.Devices
{
    /// <summary>
    /// A primary instrument of the workstation configuration, with its communication settings
    /// (null for a manual instrument), aliases and auxiliary devices.
    /// </summary>
    public class Device : DeviceBase
    {
        public Device() { }

        /// <summary>A new device of the given (system or user-configured) instrument name.</summary>
        public Device(string name, bool isUserDefined)
        {
            Name = name;
            IsUserDefined = isUserDefined;
        }

        public bool IsUserDefined { get; set; }

        /// <summary>Manual for a standard without remote interface (the manual-standard page).</summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>Whether the configured-instruments list shows the device expanded.</summary>
        [JsonIgnore]
        public bool Expanded { get; set; }

        public IInterfaceSettings InterfaceSettings { get; set; }

        /// <summary>
        /// Communication settings in the older form (the "CommunicationInterface" of old files); they
        /// are turned into InterfaceSettings when the file is loaded.
        /// </summary>
        public CommSettings LegacyCommSettings { get; set; }

        public List<string> Aliases { get; set; } = new List<string>();
        public List<AuxDevice> AuxiliaryDevices { get; set; } = new List<AuxDevice>();
        public bool IsHidden { get; set; }
        public bool IsFrequencyReference { get; set; }
        public bool CanBeFrequencyReference { get; set; }

        [JsonIgnore]
        public bool HasCommInterface => InterfaceSettings != null;

        [JsonIgnore]
        public bool HasAuxDevices => AuxiliaryDevices != null && AuxiliaryDevices.Count > 0;
    }

    /// <summary>
    /// An auxiliary device (option, head, coil, sensor ...) of a primary instrument; ChannelOrGroup
    /// is the channel or group it is fitted to.
    /// </summary>
    public class AuxDevice : DeviceBase
    {
        public string ChannelOrGroup { get; set; }
    }
}
