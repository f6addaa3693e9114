/*
 * Settings for a VISA instrument, identified by a single resource string. Setting ResourceId also
 * derives ResourceType from its prefix: USB gives USBTMC, TCPIP gives VXI11, and anything else
 * gives Undefined. ResourceType is not serialized but is restored whenever ResourceId is assigned.
 * Terminators and timeout keep the SettingsBase defaults unless copied from another object.
 */
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Interfaces;
using Newtonsoft.Json;
using System;

namespace Selmetra.Communications.Settings
{
    public class VisaSettings : SettingsBase
    {
        public VisaSettings()
        {
            ResourceId = string.Empty;
        }

        public VisaSettings(VisaSettings settings)
        {
            if (settings == null) return;
            ResourceId = settings.ResourceId;
            Timeout = settings.Timeout;
            CommandTerminator = settings.CommandTerminator;
            ResponseTerminator = settings.ResponseTerminator;
        }

        public VisaSettings(string settings)
        {
            // The whole string is taken as the resource id without parsing. A blank string leaves
            // ResourceId null, and the setter never runs.
            if (!string.IsNullOrWhiteSpace(settings)) ResourceId = settings;
        }

        public override InterfaceType InterfaceType => InterfaceType.VISA;

        #region Public Properties

        private string _resourceId;
        public string ResourceId
        {
            get { return _resourceId; }
            set
            {
                _resourceId = value;
                // Reset first, so changing from a USB id to an unknown prefix does not leave
                // USBTMC behind. The prefix test ignores case, and a null id stays Undefined.
                ResourceType = VisaResourceType.Undefined;
                if (_resourceId?.StartsWith("USB", StringComparison.InvariantCultureIgnoreCase) ?? false) ResourceType = VisaResourceType.USBTMC;
                else if (_resourceId?.StartsWith("TCPIP", StringComparison.InvariantCultureIgnoreCase) ?? false) ResourceType = VisaResourceType.VXI11;

                NotifyPropertyChanged("ResourceId");
                NotifyPropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Settable directly, but the next ResourceId assignment overwrites it.
        /// </summary>
        [JsonIgnore]
        public VisaResourceType ResourceType { get; set; }

        #endregion

        #region Public Methods

        public override string GetName()
        {
            return ResourceId;
        }

        public override string ToString()
        {
            return GetName();
        }

        public string ToVerboseString()
        {
            string name;
            // Prefixes the id with "USBTMC: " or "VXI-11: " by resource type. Undefined types show
            // the bare id.
            switch (ResourceType)
            {
                case VisaResourceType.USBTMC:
                    name = "USBTMC: " + GetName();
                    break;
                case VisaResourceType.VXI11:
                    name = "VXI-11: " + GetName();
                    break;
                default:
                    name = GetName();
                    break;
            }
            return name;
        }

        public override void UpdateSettings(IInterfaceSettings settings)
        {
            var visaSettings = settings as VisaSettings;
            if (visaSettings != null)
            {
                ResourceId = visaSettings.ResourceId;
                CommandTerminator = visaSettings.CommandTerminator;
                ResponseTerminator = visaSettings.ResponseTerminator;
                Timeout = visaSettings.Timeout;
            }
        }

        public override bool Validate()
        {
            // The only check is that an id is present; its format is not examined.
            return !string.IsNullOrWhiteSpace(ResourceId);
        }

        #endregion
    }
}
