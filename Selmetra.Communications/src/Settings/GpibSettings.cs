/*
 * Settings for one GPIB device: board number, primary address and optional secondary address. Each
 * has a range-checked setter that also raises change notices for itself and for AsString. Objects
 * come from defaults, from a copy, or from an address string parsed by
 * GpibHelper.ParseGpibAddress. Display text is built back through GpibHelper.GetFullAddress, for
 * example "0:05", or "0:25093" with a secondary address of 2. The timeout defaults to 15 s,
 * replacing the 2000 ms set by SettingsBase.
 */
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Newtonsoft.Json;
using System;

namespace Selmetra.Communications.Settings
{
    public class GpibSettings : SettingsBase
    {
        public GpibSettings()
        {
            BoardNumber = 0;
            PrimaryAddress = 1;
            SecondaryAddress = 0;
            HasSecondaryAddress = false;
            // Runs after the base constructor, so it overrides the base 2000 ms.
            Timeout = 15000; // Default timeout to 15 seconds for GPIB
        }

        public GpibSettings(GpibSettings settings)
        {
            // With a null source this returns early. PrimaryAddress then stays at its field
            // default of 0, which its own setter would reject.
            if (settings == null) return;
            BoardNumber = settings.BoardNumber;
            PrimaryAddress = settings.PrimaryAddress;
            SecondaryAddress = settings.SecondaryAddress;
            HasSecondaryAddress = settings.HasSecondaryAddress;
            Is4882Compliant = settings.Is4882Compliant;
            Timeout = settings.Timeout;
            CommandTerminator = settings.CommandTerminator;
            ResponseTerminator = settings.ResponseTerminator;
        }

        public GpibSettings(string settings)
        {
            // A blank string skips parsing, so the addresses keep their field defaults (primary
            // 0). A bad address throws from ParseGpibAddress. Any timeout is replaced with 15 s
            // afterwards.
            if (!string.IsNullOrWhiteSpace(settings)) ParseSettings(settings);
            Timeout = 15000; // Default timeout to 15 seconds for GPIB
        }

        public override InterfaceType InterfaceType => InterfaceType.GPIB;

        [JsonIgnore]
        public int MaxBoards => CommunicationConstants.GPIB_BOARD_NUM_MAX;

        #region Public Properties

        private int _primaryAddress;
        private int _secondaryAddress;
        private int _boardNumber;
        private bool _hasSecondaryAddress;

        public int BoardNumber
        {
            get
            {
                return _boardNumber;
            }
            set
            {
                // Accepts board numbers 0 to 99 and throws otherwise, before any field or
                // notification changes.
                if (value > CommunicationConstants.GPIB_BOARD_NUM_MAX || value < CommunicationConstants.GPIB_BOARD_NUM_MIN) throw new ArgumentOutOfRangeException("Invalid board number value");
                _boardNumber = value;
                NotifyPropertyChanged("BoardNumber");
                NotifyPropertyChanged("AsString");
            }
        }

        public int PrimaryAddress
        {
            get
            {
                return _primaryAddress;
            }
            set
            {
                // Accepts 1 to 30. Primary 0 is refused, as it is in GpibHelper.
                if (value <= 0 || value > CommunicationConstants.GPIB_ADDRESS_MAX) throw new ArgumentOutOfRangeException("Invalid primary address value");
                _primaryAddress = value;
                NotifyPropertyChanged("PrimaryAddress");
                NotifyPropertyChanged("AsString");
            }
        }

        public int SecondaryAddress
        {
            get
            {
                return _secondaryAddress;
            }
            set
            {
                // Accepts 0 to 30. The packed value with 96 added is never stored here, only the
                // raw secondary address.
                if ((value < 0) || (value > CommunicationConstants.GPIB_ADDRESS_MAX))
                {
                    throw new ArgumentOutOfRangeException("Invalid secondary address value");
                }
                _secondaryAddress = value;
                NotifyPropertyChanged("SecondaryAddress");
                NotifyPropertyChanged("AsString");
            }
        }
        
        public bool HasSecondaryAddress
        {
            get
            {
                return _hasSecondaryAddress;
            }
            set
            {
                _hasSecondaryAddress = value;
                NotifyPropertyChanged("HasSecondaryAddress");
            }
        }

        public bool Is4882Compliant { get; set; }

        #endregion		

        #region Public Methods		

        public override string GetName()
        {
            // The secondary address counts only when HasSecondaryAddress is set. Otherwise -1 is
            // passed, so board 0 and primary 5 give "0:05" whatever SecondaryAddress holds.
            return $"{BoardNumber}:{GpibHelper.GetFullAddress(PrimaryAddress,HasSecondaryAddress ? SecondaryAddress : -1)}";
        }

        public override string ToString()
        {
            string address = GetName();
            // Appends the name of a nested GpibSettings, for example "0:05 / 1:07". The nested
            // object's own SecondarySettings is not followed.
            var gpib = SecondarySettings as GpibSettings;
            if (gpib != null)
            {
                // Only support one level of recursion
                address += " / " + GetSecondaryName(gpib);
            }
            return address;
        }

        public string ToVerboseString()
        {
            // Same as ToString, with a "GPIB" prefix on each part, for example "IEEE-488: GPIB0:05
            // / GPIB1:07".
            string address = "IEEE-488: GPIB" + GetName();
            var gpib = SecondarySettings as GpibSettings;
            if (gpib != null)
            {
                // Only support one level of recursion
                address += " / GPIB" + GetSecondaryName(gpib);
            }
            return address;
        }

        public override void UpdateSettings(IInterfaceSettings settings)
        {
            var gpibSettings = settings as GpibSettings;
            if (gpibSettings != null)
            {
                // Copies only when the source is a GpibSettings; other types are ignored. Each
                // value passes through its validating setter, so a source whose PrimaryAddress is
                // still 0 throws part way through.
                BoardNumber = gpibSettings.BoardNumber;
                PrimaryAddress = gpibSettings.PrimaryAddress;
                SecondaryAddress = gpibSettings.SecondaryAddress;
                HasSecondaryAddress = gpibSettings.HasSecondaryAddress;
                Is4882Compliant = gpibSettings.Is4882Compliant;
                CommandTerminator = gpibSettings.CommandTerminator;
                ResponseTerminator = gpibSettings.ResponseTerminator;
                Timeout = gpibSettings.Timeout;
            }
        }

        /// <summary>
        /// Always true, because the setters already enforce the ranges.
        /// </summary>
        public override bool Validate() { return true; }

        #endregion

        #region Private Methods		

        private string GetSecondaryName(GpibSettings gpibSettings)
        {
            var address = $"{gpibSettings.BoardNumber}:{GpibHelper.GetFullAddress(gpibSettings.PrimaryAddress, gpibSettings.HasSecondaryAddress ? gpibSettings.SecondaryAddress : -1)}";

            return address;
        }

        private void ParseSettings(string settings)
        {
            int boardNum;
            byte primaryAddress;
            byte secondaryAddress;
            bool hasSecondaryAddress;

            // Bytes from the parser are widened to int and then range-checked again by the
            // setters.
            GpibHelper.ParseGpibAddress(settings, out boardNum, out primaryAddress, out secondaryAddress, out hasSecondaryAddress);

            BoardNumber = boardNum;
            PrimaryAddress = primaryAddress;
            SecondaryAddress = secondaryAddress;
            HasSecondaryAddress = hasSecondaryAddress;
        }

        #endregion
    }
}
