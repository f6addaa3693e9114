/*
 * Backs a WPF dialog that configures a Datron 9500 device together with a hidden companion device,
 * "Datron 9500 SG 5030 Emulation", which shares its GPIB board. InitInstrumentControlData finds or
 * creates the companion and links the two interface settings. It then builds the model and
 * active-head lists, loads the controls from the device's attribute flags and auxiliary devices,
 * and picks an emulation address. Save checks that the emulation address differs from the device
 * address, rebuilds the flags and the per-channel auxiliary devices from the controls, and copies
 * the address and board to the companion. The properties raise change notifications for the XAML
 * bindings, and changing the model adds or removes the 9560 head from every channel list.
 */
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Selmetra.Communications.Settings;
using Metcal.i18n;
using MetCalInstrumentLibrary.GeneralControls;
using MetCalInstrumentLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Datron_9500.xaml
    /// </summary>
    public partial class Datron_9500 : InstrumentBase
    {
        /// <summary>
        /// Index into SelectionChangedEventArgs.AddedItems in Model_SelectionChanged, which picks
        /// the first newly selected model.
        /// </summary>
        private const int MODEL_OPTION = 0;

        /// <summary>
        /// Serves both as a model string and as the head name; it equals the
        /// ActiveHeadInstrumentName entry for Datron_9560, so the Contains and Remove calls in
        /// Model_SelectionChanged match the item that SetUpActiveHeads adds.
        /// </summary>
        private const string _9560 = "9560";
        /// <summary>
        /// Model strings offered in AvailableModels. SaveSelectedModelOption maps 600, 1100 and
        /// 3200 to attribute flags. 400 has no flag and is the fallback PopulateControls uses when
        /// none of those flags is set.
        /// </summary>
        private const string _9500_400 = "9500/400";
        private const string _9500_600 = "9500/600";
        private const string _9500_1100 = "9500/1100";
        private const string _9500_3200 = "9500/3200";

        /// <summary>
        /// Replaced as a whole by LoadSG5030IEEEAddresses each time the dialog opens or the
        /// interface settings close.
        /// </summary>
        private ObservableCollection<string> _availableSG5030IEEEAddresses;
        private string _selectedSG5030EmulationAddress;

        //Head channel options 1 through 5 plus None and Channel 5 option selections.
        private ObservableCollection<string> _availableActiveHeadChannel1;
        private ObservableCollection<string> _availableActiveHeadChannel2;
        private ObservableCollection<string> _availableActiveHeadChannel3;
        private ObservableCollection<string> _availableActiveHeadChannel4;
        private ObservableCollection<string> _availableActiveHeadChannel5;
        private string _selectedActiveHeadChannel1;
        private string _selectedActiveHeadChannel2;
        private string _selectedActiveHeadChannel3;
        private string _selectedActiveHeadChannel4;
        private string _selectedActiveHeadChannel5;

        //Model selections
        private bool _channel5OptionIsChecked;
        private bool _highStabilityIsChecked;
        private Visibility _highStabilityVisibility;
        private Visibility _highStabilityLabelVisibility;
        private Visibility _channel5OptionVisibility;
        private Visibility _channel5OptionLabelVisibility;
        private ObservableCollection<string> _availableModels;
        private string _selectedModel;

        /// <summary>
        /// Maps a head's display name to its device code for SaveActiveHeadInfo; it must stay the
        /// exact inverse of ActiveHeadInstrumentName. The trigger cable key is a localized string,
        /// resolved once when the dialog is constructed. Looking up a name that is not a key throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, DeviceCode> ActiveHeadInstrumentCode = new Dictionary<string, DeviceCode>()
        {
            { L.Instance.__("M_CE_LB_TRIGGER_CABLE"), DeviceCode.Trigger_Cable },
            { "9510", DeviceCode.Datron_9510 },
            { "9520", DeviceCode.Datron_9510_9520_Ac_Only },
            { "9530", DeviceCode.Datron_9530_9531 },
            { "9550", DeviceCode.Datron_9550 },
            { "9560", DeviceCode.Datron_9560 },
        };

        /// <summary>
        /// Maps a stored device code back to its display name. SetUpActiveHeads uses it to fill the
        /// head list, and PopulateControls uses it to show saved auxiliary devices. A code missing
        /// from this map throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<DeviceCode, string> ActiveHeadInstrumentName = new Dictionary<DeviceCode, string>()
        {
            { DeviceCode.Trigger_Cable, L.Instance.__("M_CE_LB_TRIGGER_CABLE") },
            { DeviceCode.Datron_9510, "9510" },
            { DeviceCode.Datron_9510_9520_Ac_Only, "9520" },
            { DeviceCode.Datron_9530_9531, "9530" },
            { DeviceCode.Datron_9550, "9550" },
            { DeviceCode.Datron_9560, "9560" },
        };

        /// <summary>
        /// Both options start enabled, and Model_SelectionChanged sets them back to true on every
        /// model change.
        /// </summary>
        private bool _channel5OptionIsEnabled = true;
        private bool _highStabilityIsEnabled = true;

        /// <summary>
        /// Setting DataContext to the dialog itself makes the XAML bindings resolve against the
        /// properties below. The two handlers keep the FSC info and the emulation address in step
        /// with interface edits.
        /// </summary>
        public Datron_9500()
        {
            InitializeComponent();

            DataContext = this;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
            interfacesControl.InterfaceSettingsClosed += InterfacesControl_InterfaceSettingsClosed;
        }

        /// <summary>
        /// Each setter here and below stores the value and then calls NotifyPropertyChanged with
        /// the property's own name. The string must match the property name exactly, or bound
        /// controls will not refresh.
        /// </summary>
        public bool Channel5OptionIsEnabled
        {
            get 
            { 
                return _channel5OptionIsEnabled; 
            }
            set 
            {
                _channel5OptionIsEnabled = value;
                NotifyPropertyChanged("Channel5OptionIsEnabled");
            }
        }

        public bool HighStabilityOptionIsEnabled
        {
            get
            {
                return _highStabilityIsEnabled;
            }
            set
            {
                _highStabilityIsEnabled = value;
                NotifyPropertyChanged("HighStabilityOptionIsEnabled");
            }
        }

        /// <summary>
        /// Visibility.Visible is the enum's zero value, so these visibility fields read Visible
        /// until a setter changes them.
        /// </summary>
        public Visibility HighStabilityOptionVisibility
        {
            get
            {
                return _highStabilityVisibility ;
            }
            set
            {
                _highStabilityVisibility = value;
                NotifyPropertyChanged("HighStabilityOptionVisibility");
            }
        }

        public Visibility HighStabilityLabelVisibility
        {
            get
            {
                return _highStabilityLabelVisibility;
            }
            set
            {
                _highStabilityLabelVisibility = value;
                NotifyPropertyChanged("HighStabilityLabelVisibility");
            }
        }

        public Visibility Channel5OptionVisibility
        {
            get
            {
                return _channel5OptionVisibility;
            }
            set
            {
                _channel5OptionVisibility = value;
                NotifyPropertyChanged("Channel5OptionVisibility");
            }
        }

        public Visibility Channel5OptionLabelVisibility
        {
            get
            {
                return _channel5OptionLabelVisibility;
            }
            set
            {
                _channel5OptionLabelVisibility = value;
                NotifyPropertyChanged("Channel5OptionLabelVisibility");
            }
        }

        /// <summary>
        /// PopulateControls sets this before it reads the auxiliary devices. When the stored flag
        /// is off, the clearing below runs first, and the saved head assets are then written back
        /// over it.
        /// </summary>
        public bool Channel5OptionIsChecked
        {
            get
            {
                return _channel5OptionIsChecked;
            }

            set
            {
                _channel5OptionIsChecked = value;

                // Only the asset boxes are cleared; the head selections for channels 2 to 5 stay
                // as they are, but SaveActiveHeadInfo ignores them while this option is off.
                if (!_channel5OptionIsChecked)
                {
                    //If the user removes the 5th Channel selection then the asset numbers of heads 2 through 5 are cleared.
                    option2Asset.AssetNumber = string.Empty;
                    option3Asset.AssetNumber = string.Empty;
                    option4Asset.AssetNumber = string.Empty;
                    option5Asset.AssetNumber = string.Empty;
                }

                NotifyPropertyChanged("Channel5OptionIsChecked");
            }
        }

        public bool HighStabilityOptionIsChecked
        {
            get
            {
                return _highStabilityIsChecked;
            }

            set
            {
                _highStabilityIsChecked = value;
                NotifyPropertyChanged("HighStabilityOptionIsChecked");
            }
        }

        /// <summary>
        /// A null value, such as a combo box sends when its item source is replaced, is stored as
        /// "-1". That string matches no case in SaveSelectedModelOption, so no model flag gets set.
        /// </summary>
        public string SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            set
            {
                _selectedModel = value ?? "-1";

                NotifyPropertyChanged("SelectedModel");
            }
        }

        /// <summary>
        /// Only SetModelOptions replaces this list; the setter's notification rebinds the model
        /// combo box.
        /// </summary>
        public ObservableCollection<string> AvailableModels
        {
            get
            {
                return _availableModels;
            }

            private set
            {
                _availableModels = value;
                NotifyPropertyChanged("AvailableModels");
            }
        }

        /// <summary>
        /// Each channel has its own collection instance, so Model_SelectionChanged can add or
        /// remove 9560 in each list separately.
        /// </summary>
        public ObservableCollection<string> AvailableActiveHeadChannel1
        {
            get
            {
                return _availableActiveHeadChannel1;
            }

            private set
            {
                _availableActiveHeadChannel1 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel1");
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel2
        {
            get
            {
                return _availableActiveHeadChannel2;
            }

            private set
            {
                _availableActiveHeadChannel2 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel2");
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel3
        {
            get
            {
                return _availableActiveHeadChannel3;
            }

            private set
            {
                _availableActiveHeadChannel3 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel3");
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel4
        {
            get
            {
                return _availableActiveHeadChannel4;
            }

            private set
            {
                _availableActiveHeadChannel4 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel4");
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel5
        {
            get
            {
                return _availableActiveHeadChannel5;
            }

            private set
            {
                _availableActiveHeadChannel5 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel5");
            }
        }
        /// <summary>
        /// A null value falls back to _englishNone. This lets Model_SelectionChanged call Equals
        /// without a null check, and SaveActiveHeadInfo then treats the channel as having no head.
        /// </summary>
        public string SelectedActiveHeadChannel1
        {
            get
            {
                return _selectedActiveHeadChannel1;
            }
            set
            {
                _selectedActiveHeadChannel1 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel1");
            }
        }

        public string SelectedActiveHeadChannel2
        {
            get
            {
                return _selectedActiveHeadChannel2;
            }
            set
            {
                _selectedActiveHeadChannel2 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel2");
            }
        }

        public string SelectedActiveHeadChannel3
        {
            get
            {
                return _selectedActiveHeadChannel3;
            }
            set
            {
                _selectedActiveHeadChannel3 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel3");
            }
        }

        public string SelectedActiveHeadChannel4
        {
            get
            {
                return _selectedActiveHeadChannel4;
            }
            set
            {
                _selectedActiveHeadChannel4 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel4");
            }
        }

        public string SelectedActiveHeadChannel5
        {
            get
            {
                return _selectedActiveHeadChannel5;
            }
            set
            {
                _selectedActiveHeadChannel5 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel5");
            }
        }

        /// <summary>
        /// Save passes this string to Convert.ToInt32, so it must hold a plain integer, for example
        /// "07", which becomes 7. It is also compared as text with the device address formatted
        /// with "D2".
        /// </summary>
        public string SelectedSG5030EmulationAddress
        {
            get
            {
                return _selectedSG5030EmulationAddress;
            }
            set
            {
                _selectedSG5030EmulationAddress = value;
                NotifyPropertyChanged("SelectedSG5030EmulationAddress");
            }
        }

        public ObservableCollection<string> AvailableSG5030IEEEAddresses
        {
            get
            {
                return _availableSG5030IEEEAddresses;
            }

            // Unlike the other list properties, this setter is public.
            set
            {
                _availableSG5030IEEEAddresses = value;
                NotifyPropertyChanged("AvailableSG5030IEEEAddresses");
            }
        }

        /// <summary>
        /// The call order matters. SetUpActiveHeads fills the shared option list before
        /// SetActiveHeadChannelOptions copies it. SetModelOptions and SetActiveHeadChannelOptions
        /// set defaults that PopulateControls then overwrites from the device. The address list
        /// must exist before an emulation address is chosen from it. Any false return stops the
        /// setup.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // When editing, reuse the existing SG 5030 emulation; otherwise create a new hidden one.
            if (IsEditing)
            {
                // When editing, the companion is found by its fixed name; if it is absent, the
                // null check below ends setup with false.
                SecondaryDevice = InstrumentConfigurationManager.Instance.FindDeviceByName("Datron 9500 SG 5030 Emulation");
            }
            else
            {
                // A new companion is only created here; Save is what registers it with the
                // configuration manager.
                SecondaryDevice = new Device("Datron 9500 SG 5030 Emulation", false) { IsHidden = true };
            }

            if (SecondaryDevice == null)
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_Datron9500ForIcm(IsEditing, SelectedDevice, SecondaryDevice))
            {
                return false;
            }

            if (!IsEditing)
            {
                // The interface object for the primary instrument needs to connect to the interface object of emulation instrument.
                SelectedDevice.InterfaceSettings.SecondarySettings = SecondaryDevice.InterfaceSettings;
            }

            SetUpCommonLists();
            SetUpActiveHeads();
            SetModelOptions();
            SetActiveHeadChannelOptions();
            LoadSG5030IEEEAddresses();
            PopulateControls();

            // Both interface settings are cast to GpibSettings, and their primary addresses are
            // formatted as two-digit strings, for example 5 becomes "05", before the helper picks
            // an address from the available list.
            GpibSettings sg5030Settings = SecondaryDevice.InterfaceSettings as GpibSettings;

            SelectedSG5030EmulationAddress = GeneralHelper.GetSG5030EmulationAddress(
                    sg5030Settings.PrimaryAddress.ToString("D2"),
                    (SelectedDevice.InterfaceSettings as GpibSettings).PrimaryAddress.ToString("D2"),
                    AvailableSG5030IEEEAddresses);

            return true;
        }

        public override bool Save()
        {
            // Refuse to save when the DUT GPIB address matches the SG 5030 emulation address.
            if (SelectedSG5030EmulationAddress == (interfacesControl.CurrentInterfaceSettings as GpibSettings).PrimaryAddress.ToString("D2"))
            {
                MCMessageBox.ShowDialog("E_DEV_DUPADDR_U", (Window)null);

                return false;
            }

            // Asset, alias and interface settings are saved before the flags are rebuilt.
            SaveAssetAndAliasSettings( assetInfoControl, aliasControl);
            SaveInterfaceSettings( interfacesControl);

            // The flags are reset to None and then rebuilt from the controls, so any flag set
            // before is dropped unless a control sets it again. For example, model 9500/1100 with
            // the channel 5 option checked gives Option_11ohm | Option_Channel5.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            SaveSelectedModelOption();

            //Finally lets check the Option 5 checkbox
            if (Channel5OptionIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Channel5;
            }

            if (HighStabilityOptionIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Option_High_Stability;
            }

            // Clearing first and re-adding channels 1 to 5 means a head removed in the dialog
            // leaves no auxiliary device behind.
            SelectedDevice.AuxiliaryDevices.Clear();
            SaveActiveHeadInfo(1, SelectedActiveHeadChannel1, option1Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(2, SelectedActiveHeadChannel2, option2Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(3, SelectedActiveHeadChannel3, option3Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(4, SelectedActiveHeadChannel4, option4Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(5, SelectedActiveHeadChannel5, option5Asset.AssetNumber.Trim());

            // Update the SG 5030 emulation IEEE.
            (SecondaryDevice.InterfaceSettings as GpibSettings).PrimaryAddress = Convert.ToInt32(SelectedSG5030EmulationAddress);
            (SecondaryDevice.InterfaceSettings as GpibSettings).BoardNumber = (SelectedDevice.InterfaceSettings as GpibSettings).BoardNumber;

            // An edited companion is already registered, so it is added only when new; it is added
            // before the final save call receives both devices.
            if (!IsEditing)
            {
                // Add this if it wasn't already found.
                InstrumentConfigurationManager.Instance.AddDevice(SecondaryDevice, false, true);
            }

            // The result of this final save call becomes the dialog's save result.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, SecondaryDevice, GetParentWindowHandle());
        }

        /// <summary>
        /// Collects the asset numbers of the instrument and its active heads.
        /// </summary>
        public override void SetAssets()
        {
            // Lists the instrument's asset first, then channels 1 to 5 in order. Channels 2 to 5
            // are included even when the channel 5 option is off; in that case their boxes were
            // emptied by the Channel5OptionIsChecked setter.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(option5Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// Adds at most one auxiliary device for a channel. The channel number is stored as text,
        /// for example ch 3 becomes "3", which PopulateControls parses back with int.TryParse. An
        /// empty head, or _englishNone in any letter case, adds nothing. Any other name must be a
        /// key of ActiveHeadInstrumentCode, or the indexer throws.
        /// </summary>
        private void SaveActiveHeadInfo(int ch, string head, string asset)
        {
            //Channels 2 through 5 are only saved when the Channel 5 option is checked.
            if (ch == 1 || Channel5OptionIsChecked)
            {
                //Set the Active head info.
                if (!string.IsNullOrEmpty(head) && !head.Equals(_englishNone, StringComparison.OrdinalIgnoreCase))
                {
                    var deviceCodeFound = ActiveHeadInstrumentCode[head];

                    if (deviceCodeFound != DeviceCode.None)
                    {
                        var newAuxDevice = new AuxDevice
                        {
                            DeviceCode = deviceCodeFound,
                            AssetNumber = asset,
                            Name = DeviceHelper.DeviceName(deviceCodeFound),
                            ChannelOrGroup = $"{ch}"
                        };

                        SelectedDevice.AuxiliaryDevices.Add(newAuxDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Sets at most one model flag, using OR on top of the reset done in Save. 9500/400 and the
        /// "-1" placeholder match no case and leave the flags unchanged.
        /// </summary>
        private void SaveSelectedModelOption()
        {
            switch (SelectedModel)
            {
                case _9500_600:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.Option_6ohm;
                    break;

                case _9500_1100:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.Option_11ohm;
                    break;

                case _9500_3200:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Autoranging;
                    break;
            }
        }

        /// <summary>
        /// After the interface settings dialog closes, the board number is copied to the emulation
        /// settings through the SecondarySettings link. The address list is then rebuilt and an
        /// emulation address is chosen again, so a changed device address can move the emulation
        /// address.
        /// </summary>
        private void InterfacesControl_InterfaceSettingsClosed(object sender, Selmetra.Calibration.Communications.RemoteInterfaceSettingsEventArgs e)
        {
            // Copy the board number over to the embedded instrument.
            GpibSettings dut_sts_settings = SelectedDevice.InterfaceSettings as GpibSettings;
            GpibSettings emulator_sts_settings = (dut_sts_settings as SettingsBase).SecondarySettings as GpibSettings;

            emulator_sts_settings.BoardNumber = dut_sts_settings.BoardNumber;

            LoadSG5030IEEEAddresses();

            SelectedSG5030EmulationAddress = GeneralHelper.GetSG5030EmulationAddress(
                emulator_sts_settings.PrimaryAddress.ToString("D2"),
                dut_sts_settings.PrimaryAddress.ToString("D2"),
                AvailableSG5030IEEEAddresses);
        }

        /// <summary>
        /// Builds a new collection rather than editing the old one; the property setter's
        /// notification makes the bound list refresh.
        /// </summary>
        private void LoadSG5030IEEEAddresses()
        {
            GpibSettings dut_sts_settings = SelectedDevice.InterfaceSettings as GpibSettings;
            GpibSettings emulator_sts_settings = (dut_sts_settings as SettingsBase).SecondarySettings as GpibSettings;

            AvailableSG5030IEEEAddresses = new ObservableCollection<string>(
                GeneralHelper.GetAvailableSG5030IEEEAddresses(IsEditing, dut_sts_settings, emulator_sts_settings));
        }

        /// <summary>
        /// The model is decoded by precedence. Option_6ohm wins over Option_11ohm, which wins over
        /// Option_Autoranging, and with none of them set the model is 9500/400.
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                Channel5OptionIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option_Channel5) != 0;
                HighStabilityOptionIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option_High_Stability) != 0;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Option_6ohm) != 0)
                {
                    SelectedModel = _9500_600;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.Option_11ohm) != 0)
                {
                    SelectedModel = _9500_1100;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.Option_Autoranging) != 0)
                {
                    SelectedModel = _9500_3200;
                }
                else
                {
                    SelectedModel = _9500_400;
                }

                // Get the Active Head info.
                for (int i = 0; i < SelectedDevice.AuxiliaryDevices.Count; i++)
                {
                    var activeHeadName = ActiveHeadInstrumentName[SelectedDevice.AuxiliaryDevices[i].DeviceCode];
                    var deviceAsset = SelectedDevice.AuxiliaryDevices[i].AssetNumber;

                    //Assign the Active Head Model and Asset.
                    if (int.TryParse(SelectedDevice.AuxiliaryDevices[i].ChannelOrGroup, out int channel))
                    {
                        switch (channel)
                        {
                            case 1:
                                SelectedActiveHeadChannel1 = activeHeadName;
                                option1Asset.AssetNumber = deviceAsset;
                                break;

                            case 2:
                                SelectedActiveHeadChannel2 = activeHeadName;
                                option2Asset.AssetNumber = deviceAsset;
                                break;

                            case 3:
                                SelectedActiveHeadChannel3 = activeHeadName;
                                option3Asset.AssetNumber = deviceAsset;
                                break;

                            case 4:
                                SelectedActiveHeadChannel4 = activeHeadName;
                                option4Asset.AssetNumber = deviceAsset;
                                break;

                            case 5:
                                SelectedActiveHeadChannel5 = activeHeadName;
                                option5Asset.AssetNumber = deviceAsset;
                                break;

                            default:
                                MCLogger.Log($"PopulateControls: Unsupported auxiliary device: {activeHeadName} (Index: {i + 1})");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each channel gets its own copy of the shared option list, and every selection resets to
        /// _englishNone. PopulateControls runs afterwards and overrides these defaults with the
        /// stored heads.
        /// </summary>
        private void SetActiveHeadChannelOptions()
        {
            var channelOptions = Zaltevik.ConfiguredInstruments.GetOption1Items();

            AvailableActiveHeadChannel1 = new ObservableCollection<string>(channelOptions);
            AvailableActiveHeadChannel2 = new ObservableCollection<string>(channelOptions);
            AvailableActiveHeadChannel3 = new ObservableCollection<string>(channelOptions);
            AvailableActiveHeadChannel4 = new ObservableCollection<string>(channelOptions);
            AvailableActiveHeadChannel5 = new ObservableCollection<string>(channelOptions);
            SelectedActiveHeadChannel1 = _englishNone;
            SelectedActiveHeadChannel2 = _englishNone;
            SelectedActiveHeadChannel3 = _englishNone;
            SelectedActiveHeadChannel4 = _englishNone;
            SelectedActiveHeadChannel5 = _englishNone;
        }

        /// <summary>
        /// Defaults to 9500/400 so that a new device has a model that sets no model flag.
        /// </summary>
        private void SetModelOptions()
        {
            AvailableModels = new ObservableCollection<string>() { _9500_400, _9500_600, _9500_1100, _9500_3200 };

            SelectedModel = _9500_400;
        }

        /// <summary>
        /// Rebuilds the shared option list that SetActiveHeadChannelOptions copies. It starts with
        /// _englishNone, then the trigger cable and the 9510, 9520, 9530 and 9550 heads.
        /// </summary>
        private void SetUpActiveHeads()
        {
            Zaltevik.ConfiguredInstruments.ClearOptions1List();

            Zaltevik.ConfiguredInstruments.AddOption1Item(_englishNone);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Trigger_Cable]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Datron_9510]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Datron_9510_9520_Ac_Only]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Datron_9530_9531]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Datron_9550]);

            // The 9560 head is only offered when the autoranging attribute is present.
            if (SelectedDevice.Attributes.Contains(DeviceHelper.AttributeName(SelectedDevice.DeviceCode, DeviceAttribute.Option_Autoranging)))
            {
                Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Datron_9560]);
            }
        }

        /// <summary>
        /// Passes the newly chosen interface to the FSC control so its display matches.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, Selmetra.Calibration.Communications.RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        /// <summary>
        /// When a new model is selected, add or remove the 9560 as an option for the active head channels based on the model.
        /// Also, reset any selections that are no longer available.
        /// Also, keep the Option 5 and High Stability options visible and enabled.
        /// </summary>
        private void Model_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Option 3200 if selected.
            if (e.AddedItems[MODEL_OPTION].ToString().Equals(_9500_3200))
            {
                if (!AvailableActiveHeadChannel1.Contains(_9560))
                {
                    AvailableActiveHeadChannel1.Add(_9560);
                }

                if (!AvailableActiveHeadChannel2.Contains(_9560))
                {
                    AvailableActiveHeadChannel2.Add(_9560);
                }

                if (!AvailableActiveHeadChannel3.Contains(_9560))
                {
                    AvailableActiveHeadChannel3.Add(_9560);
                }

                if (!AvailableActiveHeadChannel4.Contains(_9560))
                {
                    AvailableActiveHeadChannel4.Add(_9560);
                }

                if (!AvailableActiveHeadChannel5.Contains(_9560))
                {
                    AvailableActiveHeadChannel5.Add(_9560);
                }
            }
            else // Not a Model 3200 so remove and clear the selected active head channel if 9560 was selected.
            {
                // Selections are reset before the items are removed, so no channel is left
                // pointing at an entry that is gone; the setter's notification updates the bound
                // combo box.
                if (SelectedActiveHeadChannel1.Equals(_9560))
                {
                    SelectedActiveHeadChannel1 = _englishNone;
                }

                if (SelectedActiveHeadChannel2.Equals(_9560))
                {
                    SelectedActiveHeadChannel2 = _englishNone;
                }

                if (SelectedActiveHeadChannel3.Equals(_9560))
                {
                    SelectedActiveHeadChannel3 = _englishNone;
                }

                if (SelectedActiveHeadChannel4.Equals(_9560))
                {
                    SelectedActiveHeadChannel4 = _englishNone;
                }

                if (SelectedActiveHeadChannel5.Equals(_9560))
                {
                    SelectedActiveHeadChannel5 = _englishNone;
                }

                if (AvailableActiveHeadChannel1.Contains(_9560))
                {
                    AvailableActiveHeadChannel1.Remove(_9560);
                }

                if (AvailableActiveHeadChannel2.Contains(_9560))
                {
                    AvailableActiveHeadChannel2.Remove(_9560);
                }

                if (AvailableActiveHeadChannel3.Contains(_9560))
                {
                    AvailableActiveHeadChannel3.Remove(_9560);
                }

                if (AvailableActiveHeadChannel4.Contains(_9560))
                {
                    AvailableActiveHeadChannel4.Remove(_9560);
                }

                if (AvailableActiveHeadChannel5.Contains(_9560))
                {
                    AvailableActiveHeadChannel5.Remove(_9560);
                }
            }


            // Keep both options enabled and visible.
            Channel5OptionIsEnabled = true;
            HighStabilityOptionIsEnabled = true;

            HighStabilityOptionVisibility = HighStabilityLabelVisibility = Visibility.Visible;
            Channel5OptionVisibility = Channel5OptionLabelVisibility = Visibility.Visible;
        }

    }
}
