/*
 * Code-behind for a WPF dialog that configures a multifunction calibrator record: it sets itself
 * as its own DataContext, so the XAML binds to the checkbox, enabled-state, visibility and
 * scope-option properties below, and each setter raises NotifyPropertyChanged.
 * InitInstrumentControlData runs the shared dialog setup, fills the scope-option list from
 * InstrumentName, then loads the screen from SelectedDevice's attribute flags and auxiliary-device
 * list. Save does the reverse: it rebuilds the FSC flag and the auxiliary-device list from the
 * screen state and passes the device to the shared save call. The Channel and Coil setters cascade
 * into each other. Channel 1 gates Channel 2 and both coils, Channel 2 gates Channel 3, and either
 * coil locks Channel 2 out.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Selmetra_5550 : InstrumentBase
    {
        /// <summary>
        /// These three strings are both the items shown in the scope-option list and the keys Save
        /// matches with Contains("600"), Contains("1100") and Contains("2100"), so any new wording
        /// must keep those digits.
        /// </summary>
        private const string _600MHz = "600 MHz";
        private const string _1100MHz = "1100 MHz";
        private const string _2100MHz = "2100 MHz";
        private ObservableCollection<string> _availableScopeOptions;
        private string _selectedScopeOption;
        private bool _channel1IsChecked;
        private bool _channel2IsChecked;
        private bool _channel2IsEnabled;
        private bool _channel3IsChecked;
        private bool _channel3IsEnabled;
        private bool _coil3kaIsChecked;
        private bool _coil6kaIsChecked;
        private bool _coil3kaIsEnabled;
        private bool _coil6kaIsEnabled;
        private bool _option5500CoilIsChecked;
        private bool _option9100Opt200IsChecked;
        private bool _optionCoil10IsChecked;
        private bool _optionCoil50IsChecked;
        /// <summary>
        /// Starts as Visible, the enum's zero value; PopulateControls collapses it for the 5500A
        /// device code.
        /// </summary>
        private Visibility _scopeOptionVisibility;
        public Selmetra_5550()
        {
            InitializeComponent();
            // With DataContext set to this instance, the XAML bindings resolve against the
            // properties of this class.
            DataContext = this;
            // Keeps the FSC control in step with the interface the user picks in
            // interfacesControl.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        public Visibility ScopeOptionVisibility
        {
            get => _scopeOptionVisibility;
            private set
            {
                _scopeOptionVisibility = value;
                NotifyPropertyChanged(nameof(ScopeOptionVisibility));
            }
        }

        public ObservableCollection<string> AvailableScopeOptions
        {
            get => _availableScopeOptions;
            private set
            {
                _availableScopeOptions = value;
                NotifyPropertyChanged(nameof(AvailableScopeOptions));
            }
        }

        /// <summary>
        /// Checking enables Channel 2 and both coils, while Channel 3 stays disabled until Channel
        /// 2 is checked. Unchecking clears and disables every dependent.
        /// </summary>
        public bool Channel1IsChecked
        {
            get => _channel1IsChecked;
            set
            {
                _channel1IsChecked = value;
                NotifyPropertyChanged(nameof(Channel1IsChecked));
                if (_channel1IsChecked)
                {
                    // A chained assignment runs right to left, so Channel2IsEnabled is set before
                    // Coil6kIsEnabled.
                    Coil6kIsEnabled = Channel2IsEnabled = true;
                    Coil3kIsEnabled = true;
                }
                else
                {
                    // The unchecks run through the other setters and re-enable things.
                    // Channel2IsChecked = false sets both coils enabled, and Coil3kIsChecked =
                    // false then sets Channel2IsEnabled = true. The disable lines that follow must
                    // stay after these, or Channel 2 and the coils would end up enabled with
                    // Channel 1 off.
                    Coil6kIsChecked = Channel2IsChecked = Channel3IsChecked = false;
                    Coil3kIsChecked = false;
                    Coil6kIsEnabled = Channel2IsEnabled = Channel3IsEnabled = false;
                    Coil3kIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Channel 2 and the coils exclude each other. Checking Channel 2 disables both coils and
        /// opens Channel 3, and unchecking it re-enables the coils and clears and disables Channel
        /// 3.
        /// </summary>
        public bool Channel2IsChecked
        {
            get => _channel2IsChecked;
            set
            {
                _channel2IsChecked = value;
                NotifyPropertyChanged(nameof(Channel2IsChecked));
                if (_channel2IsChecked)
                {
                    Coil3kIsEnabled = Coil6kIsEnabled = false;
                    Channel3IsEnabled = true;
                }
                else
                {
                    // This re-enables the coils even when Channel 1 is off. The Channel 1 setter
                    // relies on disabling them again after it unchecks Channel 2.
                    Coil3kIsEnabled = Coil6kIsEnabled = true;
                    Channel3IsEnabled = Channel3IsChecked = false;
                }
            }
        }

        public bool Channel2IsEnabled
        {
            get => _channel2IsEnabled;
            set
            {
                _channel2IsEnabled = value;
                NotifyPropertyChanged(nameof(Channel2IsEnabled));
            }
        }

        public bool Channel3IsChecked
        {
            get => _channel3IsChecked;
            set
            {
                _channel3IsChecked = value;
                NotifyPropertyChanged(nameof(Channel3IsChecked));
            }
        }

        public bool Channel3IsEnabled
        {
            get => _channel3IsEnabled;
            set
            {
                _channel3IsEnabled = value;
                NotifyPropertyChanged(nameof(Channel3IsEnabled));
            }
        }

        /// <summary>
        /// Channel 2 stays available only while neither coil is checked. Unchecking this coil while
        /// Coil 6k is still checked keeps Channel 2 locked.
        /// </summary>
        public bool Coil3kIsChecked
        {
            get => _coil3kaIsChecked;
            set
            {
                _coil3kaIsChecked = value;
                NotifyPropertyChanged(nameof(Coil3kIsChecked));
                if (value)
                {
                    // Setting Channel2IsChecked to false runs its setter, which also clears and
                    // disables Channel 3 and re-enables both coils. So checking a coil with
                    // Channel 2 and 3 on leaves only Channel 1 and the coils.
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else if (Coil6kIsChecked)
                {
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else
                {
                    Channel2IsEnabled = true;
                }
            }
        }

        public bool Coil3kIsEnabled
        {
            get => _coil3kaIsEnabled;
            set
            {
                _coil3kaIsEnabled = value;
                NotifyPropertyChanged(nameof(Coil3kIsEnabled));
            }
        }

        /// <summary>
        /// Mirror of Coil3kIsChecked with the roles of the two coils swapped.
        /// </summary>
        public bool Coil6kIsChecked
        {
            get => _coil6kaIsChecked;
            set
            {
                _coil6kaIsChecked = value;
                NotifyPropertyChanged(nameof(Coil6kIsChecked));
                if (value)
                {
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else if (Coil3kIsChecked)
                {
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else
                {
                    Channel2IsEnabled = true;
                }
            }
        }

        public bool Coil6kIsEnabled
        {
            get => _coil6kaIsEnabled;
            set
            {
                _coil6kaIsEnabled = value;
                NotifyPropertyChanged(nameof(Coil6kIsEnabled));
            }
        }

        public bool Option5500CoilIsChecked
        {
            get => _option5500CoilIsChecked;
            set
            {
                _option5500CoilIsChecked = value;
                NotifyPropertyChanged(nameof(Option5500CoilIsChecked));
            }
        }

        public bool Option9100Opt200IsChecked
        {
            get => _option9100Opt200IsChecked;
            set
            {
                _option9100Opt200IsChecked = value;
                NotifyPropertyChanged(nameof(Option9100Opt200IsChecked));
            }
        }

        public bool OptionCoil10IsChecked
        {
            get => _optionCoil10IsChecked;
            set
            {
                _optionCoil10IsChecked = value;
                NotifyPropertyChanged(nameof(OptionCoil10IsChecked));
            }
        }

        public bool OptionCoil50IsChecked
        {
            get => _optionCoil50IsChecked;
            set
            {
                _optionCoil50IsChecked = value;
                NotifyPropertyChanged(nameof(OptionCoil50IsChecked));
            }
        }

        /// <summary>
        /// A null from the binding is stored as "-1". That value matches none of Save's Contains
        /// tests, so Save then sets no FSC flag.
        /// </summary>
        public string SelectedScopeOption
        {
            get => _selectedScopeOption;
            set
            {
                _selectedScopeOption = value ?? "-1";
                NotifyPropertyChanged(nameof(SelectedScopeOption));
            }
        }

        /// <summary>
        /// Returns false if either setup step fails, and then no list or control is filled.
        /// SetScopeOptions has to run before PopulateControls because it resets SelectedScopeOption
        /// to _englishNone, which PopulateControls then overwrites from the stored flags.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            var success = SetUpForInstrumentConfigurationDialog();
            if (!success)
            {
                return false;
            }

            if (Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(IsEditing, SelectedDevice))
            {
                SetUpCommonLists();
                SetScopeOptions();
                PopulateControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);
            // The flags are rebuilt from zero, so after this method they hold at most one FSC bit
            // and no other bit set here.
            SelectedDevice.AttributeFlags = 0;
            // The first match wins, in the order 600, 1100, 2100. For example, "1100 MHz" fails
            // the "600" test and sets FSC1100.
            if (SelectedScopeOption.Contains("600"))
            {
                SelectedDevice!.AttributeFlags |=DeviceAttribute.FSC600;
            }
            else if (SelectedScopeOption.Contains("1100"))
            {
                SelectedDevice!.AttributeFlags |= DeviceAttribute.FSC1100;
            }
            else if (SelectedScopeOption.Contains("2100"))
            {
                SelectedDevice!.AttributeFlags |=DeviceAttribute.FSC2100;
            }

            SaveAuxiliaryDeviceSettings();
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Asset numbers are added in a fixed order: the main asset first, then option1Asset
        /// through option9Asset, each trimmed of surrounding spaces.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(option5Asset.AssetNumber.Trim());
            AddAsset(option6Asset.AssetNumber.Trim());
            AddAsset(option7Asset.AssetNumber.Trim());
            AddAsset(option8Asset.AssetNumber.Trim());
            AddAsset(option9Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// The common controls are filled first. The device-specific state is loaded only when
        /// SelectedDevice is not null.
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);
            if (SelectedDevice != null)
            {
                // A 5500A record hides the scope-option selector, but its stored FSC flag is still
                // mapped below.
                if (SelectedDevice!.DeviceCode == DeviceCode.Selmetra_5500A)
                {
                    ScopeOptionVisibility = Visibility.Collapsed;
                }
                // If more than one FSC bit is set, the lowest bandwidth tested first wins. With no
                // FSC bit set, the selection falls back to _englishNone.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.FSC600) != 0)
                {
                    SelectedScopeOption = _600MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.FSC1100) != 0)
                {
                    SelectedScopeOption = _1100MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.FSC2100) != 0)
                {
                    SelectedScopeOption = _2100MHz;
                }
                else
                {
                    SelectedScopeOption = _englishNone;
                }

                // Each record checks its option through the property setter, so the cascades run
                // as records load in list order. Device codes not listed in the switch are
                // ignored.
                foreach (AuxDevice ad in SelectedDevice.AuxiliaryDevices)
                {
                    switch (ad.DeviceCode)
                    {
                        // Option slots map to devices as follows: option1 to COIL10, option2 to
                        // COIL50, option3 to the 5500A coil and option4 to 9100 Opt200. For the
                        // 52120 family, option5 is channel 1, option6 is COIL3KA, option7 is
                        // COIL6KA, option8 is channel 2 and option9 is channel 3.
                        // SaveAuxiliaryDeviceSettings uses the same slots.
                        case DeviceCode.Selmetra_5520_COIL10:
                            OptionCoil10IsChecked = true;
                            option1Asset.AssetNumber = ad.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_5520_COIL50:
                            OptionCoil50IsChecked = true;
                            option2Asset.AssetNumber = ad.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_5500A_COIL:
                            Option5500CoilIsChecked = true;
                            option3Asset.AssetNumber = ad.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_9100Opt200:
                            Option9100Opt200IsChecked = true;
                            option4Asset.AssetNumber = ad.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_52120:
                            // ChannelOrGroup is text. A 52120 record is applied only when it
                            // parses to 1, 2 or 3, and other values or non-numeric text are
                            // skipped.
                            if (int.TryParse(ad.ChannelOrGroup, out var channel))
                            {
                                switch (channel)
                                {
                                    case 1:
                                        Channel1IsChecked = true;
                                        option5Asset.AssetNumber = ad.AssetNumber;
                                        break;
                                    case 2:
                                        Channel2IsChecked = true;
                                        option8Asset.AssetNumber = ad.AssetNumber;
                                        break;
                                    case 3:
                                        Channel3IsChecked = true;
                                        option9Asset.AssetNumber = ad.AssetNumber;
                                        break;
                                }
                            }

                            break;
                        case DeviceCode.Selmetra_52120_COIL3KA:
                            Coil3kIsChecked = true;
                            option6Asset.AssetNumber = ad.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_52120_COIL6KA:
                            Coil6kIsChecked = true;
                            option7Asset.AssetNumber = ad.AssetNumber;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The list is cleared and rebuilt from the checkboxes, so an option that is unchecked at
        /// save time loses its record and asset number. Each record takes its asset number from the
        /// option control paired with it in PopulateControls.
        /// </summary>
        private void SaveAuxiliaryDeviceSettings()
        {
            SelectedDevice.AuxiliaryDevices.Clear();
            if (OptionCoil10IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_5520_COIL10, AssetNumber = option1Asset.AssetNumber, Name = "Selmetra 55XXA/COIL 10"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (OptionCoil50IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_5520_COIL50,
                    AssetNumber = option2Asset.AssetNumber,
                    Name = "Selmetra 55XXA/COIL 50"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Option5500CoilIsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_5500A_COIL, AssetNumber = option3Asset.AssetNumber, Name = "Selmetra 5500A/COIL"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Option9100Opt200IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_9100Opt200,
                    AssetNumber = option4Asset.AssetNumber,
                    Name = "Datron 9100 Opt200"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            // Channels 1, 2 and 3 share the 52120 device code and differ only by ChannelOrGroup
            // "1", "2" or "3", which PopulateControls parses back to pick the checkbox.
            if (Channel1IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_52120,
                    AssetNumber = option5Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "1"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Coil3kIsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_52120_COIL3KA, AssetNumber = option6Asset.AssetNumber, Name = "Selmetra 52120A/COIL3KA"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Coil6kIsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_52120_COIL6KA, AssetNumber = option7Asset.AssetNumber, Name = "Selmetra 52120A/COIL6KA"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Channel2IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_52120,
                    AssetNumber = option8Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "2"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Channel3IsChecked)
            {
                AuxDevice device = new()
                {
                    DeviceCode = DeviceCode.Selmetra_52120,
                    AssetNumber = option9Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "3"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }
        }

        /// <summary>
        /// The choice of scope options depends on the exact model name, ignoring case. The 5540A
        /// offers none or 600 MHz, the 5550A adds 1100 MHz and the 5560A adds 2100 MHz. Any other
        /// or empty name leaves AvailableScopeOptions as it was.
        /// </summary>
        private void SetScopeOptions()
        {
            // This resets the selection before the list is rebuilt, so a model with no matching
            // name still has a defined selection.
            SelectedScopeOption = _englishNone;
            if (!string.IsNullOrEmpty(InstrumentName))
            {
                if (InstrumentName.Equals("Selmetra 5540A", StringComparison.InvariantCultureIgnoreCase))
                {
                    AvailableScopeOptions = new ObservableCollection<string> { _englishNone, _600MHz };
                }
                else if (InstrumentName.Equals("Selmetra 5550A", StringComparison.InvariantCultureIgnoreCase))
                {
                    AvailableScopeOptions = new ObservableCollection<string> { _englishNone, _600MHz, _1100MHz };
                }
                else if (InstrumentName.Equals("Selmetra 5560A", StringComparison.InvariantCultureIgnoreCase))
                {
                    AvailableScopeOptions = new ObservableCollection<string> { _englishNone, _600MHz, _1100MHz, _2100MHz };
                }
            }
        }

        /// <summary>
        /// The newly selected interface is passed to fscControl so it can refresh the FSC details
        /// it shows.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
