using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Selmetra.Communications.Settings;
using MetCalInstrumentLibrary.GeneralControls;
using MetCalInstrumentLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using L = Metcal.i18n.L;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_9500.xaml
    /// </summary>
    public partial class Selmetra_9500 : InstrumentBase
    {
        /// <summary>
        /// Index for the model selection dropdown control
        /// </summary>
        private const int MODEL_OPTION = 0;
        /// <summary>
        ///  Constant to represent the full name of the 9560 active head for string comparison
        ///  This represents the string that will appear in the combobox.
        /// </summary>
        private const String _9560 = "9560";
        /// <summary>
        ///  Constant to represent the full name of the 9500B fixed model string for string comparison
        ///  This represents the string that will appear in the combobox.
        /// </summary>
        private const String _9500B_600 = "9500B/600";
        /// <summary>
        ///  Constant to represent the full name of the 9500B/1100 fixed model string for string comparison
        ///  This represents the string that will appear in the combobox.
        /// </summary>
        private const String _9500B_1100 = "9500B/1100";
        /// <summary>
        ///  Constant to represent the full name of the 9500B/3200 fixed model string for string comparison
        ///  This represents the string that will appear in the combobox.
        /// </summary>
        private const String _9500B_3200 = "9500B/3200";



        /// <summary>
        /// Collection of available GPIB addresses for the SG5030 emulation device.
        /// </summary>
        private ObservableCollection<String> _availableSG5030IEEEAddresses; // Colection of installed GPIB adresses.
        /// <summary>
        /// The GPIB address selected for the SG5030 emulation device.
        /// </summary>
        private String _selectedSG5030EmulationAddress; // String containing the address selected for the emulation GPIB address.



        /// <summary>
        /// Collection of Active Heads that can be installed on Channel 1
        /// </summary>
        private ObservableCollection<String> _availableActiveHeadChannel1;
        /// <summary>
        /// Collection of Active Heads that can be installed on Channel 2
        /// </summary>
        private ObservableCollection<String> _availableActiveHeadChannel2;
        /// <summary>
        /// Collection of Active Heads that can be installed on Channel 3
        /// </summary>
        private ObservableCollection<String> _availableActiveHeadChannel3;
        /// <summary>
        /// Collection of Active Heads that can be installed on Channel 4
        /// </summary>
        private ObservableCollection<String> _availableActiveHeadChannel4;
        /// <summary>
        /// Collection of Active Heads that can be installed on Channel 5
        /// </summary>
        private ObservableCollection<String> _availableActiveHeadChannel5;
        /// <summary>
        /// The selected Active Head for Channel 1
        /// </summary>
        private String _selectedActiveHeadChannel1;
        /// <summary>
        /// The selected Active Head for Channel 2
        /// </summary>
        private String _selectedActiveHeadChannel2;
        /// <summary>
        /// The selected Active Head for Channel 3
        /// </summary>
        private String _selectedActiveHeadChannel3;
        /// <summary>
        /// The selected Active Head for Channel 4
        /// </summary>
        private String _selectedActiveHeadChannel4;
        /// <summary>
        /// The selected Active Head for Channel 5
        /// </summary>
        private String _selectedActiveHeadChannel5;
        /// <summary>
        /// Name of Instrument from string to employ DeviceCode
        /// </summary>
        private readonly Dictionary<String, DeviceCode> ActiveHeadInstrumentCode = new Dictionary<String, DeviceCode>() { { L.Instance.__("M_CE_LB_TRIGGER_CABLE"), DeviceCode.TriggerCable }, { "9510", DeviceCode.Selmetra9510 }, { "9520", DeviceCode.Selmetra9520 }, { "9530", DeviceCode.Selmetra9530 }, { "9550", DeviceCode.Selmetra9550 }, { "9560", DeviceCode.Selmetra9560 } };
        /// <summary>
        /// Name of Instrument from DeviceCode to employ as string
        /// </summary>
        private readonly Dictionary<DeviceCode, string> ActiveHeadInstrumentName = new Dictionary<DeviceCode, String>() { { DeviceCode.TriggerCable, L.Instance.__("M_CE_LB_TRIGGER_CABLE") }, { DeviceCode.Selmetra9510, "9510" }, { DeviceCode.Selmetra9520, "9520" }, { DeviceCode.Selmetra9530, "9530" }, { DeviceCode.Selmetra9550, "9550" }, { DeviceCode.Selmetra9560, "9560" } };



        /// <summary>
        /// Collection of model options for the 9500
        /// </summary>
        private ObservableCollection<String> _availableModels;
        /// <summary>
        /// The selected model option (600, 1100, or 3200 MHz)
        /// </summary>
        private String _selectedModel;



        /// <summary>
        /// Initializes a new instance of the <see cref="Selmetra_9500"/> class.
        /// </summary>
        public Selmetra_9500()
        {
            InitializeComponent();

            // Set our data context to our view
            DataContext = this;

            // Add handlers for the interfaces control
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
            interfacesControl.InterfaceSettingsClosed += InterfacesControl_InterfaceSettingsClosed;
        }



        /// <summary>
        /// Returns the currently selected model option
        /// </summary>
        [SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "Default does what we want")]
        public String SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                // A null selection, for example while the combo box's item list is being replaced,
                // is stored as "-1", which falls through to 600 MHz when saved.
                _selectedModel = value ?? "-1";
                NotifyPropertyChanged("SelectedModel");
            }
        }
        /// <summary>
        /// Collection of available model options
        /// </summary>
        public ObservableCollection<String> AvailableModels
        {
            get { return _availableModels; }
            private set
            {
                _availableModels = value;
                NotifyPropertyChanged("AvailableModels");
            }
        }
        /// <summary>
        /// Collection of available Active Heads (Options) that can be installed on Channel 1
        /// </summary>
        public ObservableCollection<String> AvailableActiveHeadChannel1
        {
            get { return _availableActiveHeadChannel1; }
            private set
            {
                _availableActiveHeadChannel1 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel1");
            }
        }
        /// <summary>
        /// Collection of available Active Heads (Options) that can be installed on Channel 2
        /// </summary>
        public ObservableCollection<String> AvailableActiveHeadChannel2
        {
            get { return _availableActiveHeadChannel2; }
            private set
            {
                _availableActiveHeadChannel2 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel2");
            }
        }
        /// <summary>
        /// Collection of available Active Heads (Options) that can be installed on Channel 3
        /// </summary>
        public ObservableCollection<String> AvailableActiveHeadChannel3
        {
            get { return _availableActiveHeadChannel3; }
            private set
            {
                _availableActiveHeadChannel3 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel3");
            }
        }
        /// <summary>
        /// Collection of available Active Heads (Options) that can be installed on Channel 4
        /// </summary>
        public ObservableCollection<String> AvailableActiveHeadChannel4
        {
            get { return _availableActiveHeadChannel4; }
            private set
            {
                _availableActiveHeadChannel4 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel4");
            }
        }
        /// <summary>
        /// Collection of available Active Heads (Options) that can be installed on Channel 5
        /// </summary>
        public ObservableCollection<String> AvailableActiveHeadChannel5
        {
            get { return _availableActiveHeadChannel5; }
            private set
            {
                _availableActiveHeadChannel5 = value;
                NotifyPropertyChanged("AvailableActiveHeadChannel5");
            }
        }
        /// <summary>
        /// The active head currently selected for Channel 1
        /// </summary>
        public String SelectedActiveHeadChannel1
        {
            get { return _selectedActiveHeadChannel1; }
            set
            {
                // A null from the combo box is stored as "None" so that Model_SelectionChanged can
                // call Equals on the field without a null check.
                _selectedActiveHeadChannel1 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel1");
            }
        }
        /// <summary>
        /// The active head currently selected for Channel 2
        /// </summary>
        public String SelectedActiveHeadChannel2
        {
            get { return _selectedActiveHeadChannel2; }
            set
            {
                _selectedActiveHeadChannel2 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel2");
            }
        }
        /// <summary>
        /// The active head currently selected for Channel 3
        /// </summary>
        public String SelectedActiveHeadChannel3
        {
            get { return _selectedActiveHeadChannel3; }
            set
            {
                _selectedActiveHeadChannel3 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel3");
            }
        }
        /// <summary>
        /// The active head currently selected for Channel 4
        /// </summary>
        public String SelectedActiveHeadChannel4
        {
            get { return _selectedActiveHeadChannel4; }
            set
            {
                _selectedActiveHeadChannel4 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel4");
            }
        }
        /// <summary>
        /// The active head currently selected for Channel 5
        /// </summary>
        public String SelectedActiveHeadChannel5
        {
            get { return _selectedActiveHeadChannel5; }
            set
            {
                _selectedActiveHeadChannel5 = value ?? _englishNone;
                NotifyPropertyChanged("SelectedActiveHeadChannel5");
            }
        }
        /// <summary>
        /// The selected IEEE address of the secondary device
        /// </summary>
        public String SelectedSG5030EmulationAddress
        {
            get { return _selectedSG5030EmulationAddress; }
            set
            {
                _selectedSG5030EmulationAddress = value;
                NotifyPropertyChanged("SelectedSG5030EmulationAddress");
            }
        }
        /// <summary>
        /// The collection of available IEEE addresses configured in NI
        /// </summary>
        public ObservableCollection<String> AvailableSG5030IEEEAddresses
        {
            get { return _availableSG5030IEEEAddresses; }
            set
            {
                _availableSG5030IEEEAddresses = value;
                NotifyPropertyChanged("AvailableSG5030IEEEAddresses");
            }
        }



        /// <summary>
        /// <see cref="InstrumentBase.InitInstrumentControlData"/>
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // The SG 5030 emulation is kept as a hidden secondary device
            if (IsEditing)
            {
                SecondaryDevice = InstrumentConfigurationManager.Instance.FindDeviceByName("Selmetra 9500 SG 5030 Emulation");
            }
            else
            {
                SecondaryDevice = new Device("Selmetra 9500 SG 5030 Emulation", false) { IsHidden = true };
            }

            // The lookup returns null if no device with that name exists, and the dialog then
            // fails to open.
            if (SecondaryDevice == null)
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_Selmetra9500ForIcm(IsEditing, SelectedDevice, SecondaryDevice))
            {
                return false;
            }

            // The new device's settings are linked as the primary's secondary settings; the
            // interface-settings handler and address loading read them through this link and would
            // fail on null without it.
            if (!IsEditing)
            {
                SelectedDevice.InterfaceSettings.SecondarySettings = SecondaryDevice.InterfaceSettings;
            }

            // Order matters: SetUpActiveHeads fills the shared option list that
            // SetActiveHeadChannelOptions copies, and PopulateControls must run last so stored
            // values overwrite the defaults those two set.
            SetUpCommonLists();
            SetUpActiveHeads();
            SetModelOptions();
            SetActiveHeadChannelOptions();
            LoadSG5030IEEEAddresses();
            PopulateControls();

            // Addresses are passed as two-digit strings to match the entries of the
            // available-address list.
            SelectedSG5030EmulationAddress = GeneralHelper.GetSG5030EmulationAddress((SecondaryDevice.InterfaceSettings as GpibSettings).PrimaryAddress.ToString("D2"), (SelectedDevice.InterfaceSettings as GpibSettings).PrimaryAddress.ToString("D2"), AvailableSG5030IEEEAddresses);

            return true;
        }

        /// <summary>
        /// <see cref="InstrumentBase.Save"/>
        /// </summary>
        public override bool Save()
        {
            // The emulation address and the instrument's own address are both compared as
            // two-digit strings (address 5 becomes "05"), so the same GPIB address on both devices
            // is rejected before anything is saved.
            if (SelectedSG5030EmulationAddress == (interfacesControl.CurrentInterfaceSettings as GpibSettings).PrimaryAddress.ToString("D2"))
            {
                MCMessageBox.ShowDialog("E_DEV_DUPADDR_U");
                return false;
            }

            // Assets and Interfaces
            base.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            base.SaveInterfaceSettings(this.interfacesControl);

            // Model
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            // The model is saved before the heads, but nothing here removes a 9560 head from the
            // selection other than Model_SelectionChanged.
            SaveSelectedModelOption();

            // Active Heads (Options)
            SelectedDevice.AuxiliaryDevices.Clear();
            SaveActiveHeadInfo(1, this.SelectedActiveHeadChannel1, this.option1Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(2, this.SelectedActiveHeadChannel2, this.option2Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(3, this.SelectedActiveHeadChannel3, this.option3Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(4, this.SelectedActiveHeadChannel4, this.option4Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(5, this.SelectedActiveHeadChannel5, this.option5Asset.AssetNumber.Trim());

            // 2nd Device
            (SecondaryDevice.InterfaceSettings as GpibSettings).PrimaryAddress = Convert.ToInt32(SelectedSG5030EmulationAddress);
            (SecondaryDevice.InterfaceSettings as GpibSettings).BoardNumber = (SelectedDevice.InterfaceSettings as GpibSettings).BoardNumber;

            // A new hidden device is registered only on first creation; when editing it was found
            // by name and already exists.
            if (!IsEditing)
            {
                InstrumentConfigurationManager.Instance.AddDevice(SecondaryDevice, false, true);
            }

            // Primary and secondary are saved together so that both devices keep matching
            // addresses and board numbers.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, SecondaryDevice, GetParentWindowHandle());
        }

        /// <summary>
        /// Adds serial numbers for instrument to a list to display.
        /// </summary>
        public override void SetAssets()
        {
            // Clear our list of assets
            ClearAssets();

            // This adds all the serial numbers from the UI
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
            AddAsset(this.option1Asset.AssetNumber.Trim());
            AddAsset(this.option2Asset.AssetNumber.Trim());
            AddAsset(this.option3Asset.AssetNumber.Trim());
            AddAsset(this.option4Asset.AssetNumber.Trim());
            AddAsset(this.option5Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// Adds the active head selected for a channel to the auxiliary devices
        /// of the selected device.
        /// </summary>
        /// <param name="ch">Channel number</param>
        /// <param name="head">Name of the selected active head</param>
        /// <param name="asset">Asset number of the active head</param>
        private void SaveActiveHeadInfo(int ch, String head, String asset)
        {
            // Channels left at "None", or never set, produce no auxiliary device, so the saved
            // device only lists channels that actually carry a head or trigger cable.
            if (String.IsNullOrEmpty(head) || head.Equals(_englishNone, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The head string must be a key of ActiveHeadInstrumentCode, so every item offered in
            // the channel lists other than "None" has to appear in that dictionary; an unlisted
            // string throws KeyNotFoundException here partway through Save, after earlier channels
            // were already added.
            DeviceCode code = ActiveHeadInstrumentCode[head];
            // A code of zero is treated as no device and adds nothing.
            if (code != 0)
            {
                AuxDevice auxDevice = new AuxDevice()
                {
                    DeviceCode = code,
                    AssetNumber = asset,
                    Name = DeviceHelper.DeviceName(code),
                    ChannelOrGroup = String.Format("{0}", ch)
                };
                // Each call only appends, so the collection grows by one entry per configured
                // channel; it is not cleared here before the five channels are saved.
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }
        }

        /// <summary>
        /// Saves the selected model option based on the currently selected item
        /// from the model selection dropdown.
        /// </summary>
        [SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "Default does what we want")]
        private void SaveSelectedModelOption()
        {
            switch (SelectedModel)
            {
                case _9500B_1100:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.UpTo1100MHz;
                    break;
                case _9500B_3200:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.UpTo3200MHz;
                    break;
                default:
                    SelectedDevice.AttributeFlags |= DeviceAttribute.UpTo600MHz;
                    break;
            }
        }

        /// <summary>
        /// Handles the event when the interfaceSettings are closed.
        /// </summary>
        private void InterfacesControl_InterfaceSettingsClosed(Object sender, RemoteInterfaceSettingsEventArgs e)
        {
            var PrimarySettings = (SelectedDevice.InterfaceSettings as GpibSettings);
            var SecondarySettings = (PrimarySettings.SecondarySettings as GpibSettings);

            // After the user edits the interface, the emulation device is moved onto the primary's
            // board so both remain on the same bus.
            SecondarySettings.BoardNumber = PrimarySettings.BoardNumber; // We set to Primary device's board number.

            // The address list depends on the primary's current settings and is rebuilt before the
            // selection is chosen again.
            LoadSG5030IEEEAddresses();

            SelectedSG5030EmulationAddress = GeneralHelper.GetSG5030EmulationAddress(SecondarySettings.PrimaryAddress.ToString("D2"), PrimarySettings.PrimaryAddress.ToString("D2"), AvailableSG5030IEEEAddresses);
        }

        /// <summary>
        /// Reads the secondary device IEEE address from NI and parses in to the collection
        /// The device collection colection of strings available GPIB addresses.
        /// </summary>
        private void LoadSG5030IEEEAddresses()
        {
            var PrimarySettings = (SelectedDevice.InterfaceSettings as GpibSettings);
            var SecondarySettings = (PrimarySettings.SecondarySettings as GpibSettings); // Slave device

            AvailableSG5030IEEEAddresses = new ObservableCollection<String>(Helpers.GeneralHelper.GetAvailableSG5030IEEEAddresses(IsEditing, PrimarySettings, SecondarySettings));
        }

        /// <summary>
        /// Fills out the fields (or controls) on the UI based on
        /// the existing configured device.
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (SelectedDevice != null)
            {
                // Set up the dropdown list for 600/1100/3200 MHz.
                if (SelectedDevice.AttributeFlags != DeviceAttribute.None)
                {
                    // The widest range is tested first, so if more than one flag is set, the
                    // highest one wins.
                    if ((SelectedDevice.AttributeFlags & DeviceAttribute.UpTo3200MHz) != 0)
                    {
                        SelectedModel = _9500B_3200;
                    }
                    else if ((SelectedDevice.AttributeFlags & DeviceAttribute.UpTo1100MHz) != 0)
                    {
                        SelectedModel = _9500B_1100;
                    }
                    else
                    {
                        SelectedModel = _9500B_600;
                    }
                }

                // Auxiliary Devices (Channel Options)
                for (int i = 0; i < SelectedDevice.AuxiliaryDevices.Count; i++)
                {
                    // Every stored auxiliary DeviceCode must be a key of ActiveHeadInstrumentName,
                    // otherwise this lookup throws before the channel number is even checked.
                    String headName = ActiveHeadInstrumentName[SelectedDevice.AuxiliaryDevices[i].DeviceCode];
                    String assetNumber = SelectedDevice.AuxiliaryDevices[i].AssetNumber;
                    int channel;

                    // ChannelOrGroup is written by SaveActiveHeadInfo as the plain channel number,
                    // for example "3"; anything that does not parse as an integer is skipped
                    // rather than shown.
                    if (!int.TryParse(SelectedDevice.AuxiliaryDevices[i].ChannelOrGroup, out channel))
                    {
                        continue;
                    }

                    // Only channels 1 to 5 have controls; any other number is logged and left off
                    // the screen, so a later Save will not write it back.
                    switch (channel)
                    {
                        case 1:
                            SelectedActiveHeadChannel1 = headName;
                            option1Asset.AssetNumber = assetNumber;
                            break;
                        case 2:
                            SelectedActiveHeadChannel2 = headName;
                            option2Asset.AssetNumber = assetNumber;
                            break;
                        case 3:
                            SelectedActiveHeadChannel3 = headName;
                            option3Asset.AssetNumber = assetNumber;
                            break;
                        case 4:
                            SelectedActiveHeadChannel4 = headName;
                            option4Asset.AssetNumber = assetNumber;
                            break;
                        case 5:
                            SelectedActiveHeadChannel5 = headName;
                            option5Asset.AssetNumber = assetNumber;
                            break;
                        default:
                            MCLogger.Log($"PopulateControls: Unsupported auxiliary device: {headName} (Index: {i + 1})");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Set up the Channel options based on the supported active-head
        /// types for the 9500.
        /// </summary>
        private void SetActiveHeadChannelOptions()
        {
            // Each channel gets its own copy, so adding or removing 9560 on one list does not
            // affect the shared source list.
            List<String> options1 = Zaltevik.ConfiguredInstruments.GetOption1Items();

            AvailableActiveHeadChannel1 = new ObservableCollection<String>(options1);
            AvailableActiveHeadChannel2 = new ObservableCollection<String>(options1);
            AvailableActiveHeadChannel3 = new ObservableCollection<String>(options1);
            AvailableActiveHeadChannel4 = new ObservableCollection<String>(options1);
            AvailableActiveHeadChannel5 = new ObservableCollection<String>(options1);

            // Every channel starts at "None"; PopulateControls later replaces this only for
            // channels that have a stored device.
            SelectedActiveHeadChannel1 = _englishNone;
            SelectedActiveHeadChannel2 = _englishNone;
            SelectedActiveHeadChannel3 = _englishNone;
            SelectedActiveHeadChannel4 = _englishNone;
            SelectedActiveHeadChannel5 = _englishNone;
        }

        /// <summary>
        /// Sets the model options for the 9500 - which are 600MHz, 1.1GHz, and 3.2GHz.
        /// These use the typical string format that you would see (i.e. "9500B/600")
        /// </summary>
        private void SetModelOptions()
        {
            AvailableModels = new ObservableCollection<String> { _9500B_600,_9500B_1100,_9500B_3200 };
            
            //Default to 600MHz (commonly used type)
            SelectedModel = _9500B_600;
        }

        /// <summary>
        /// Sets up the available active heads in the Option1 list based upon
        /// supported options. 
        /// </summary>
        private void SetUpActiveHeads()
        {
            // The option list is shared and cleared first so that items from a previously opened
            // dialog do not carry over.
            Zaltevik.ConfiguredInstruments.ClearOptions1List();
            Zaltevik.ConfiguredInstruments.AddOption1Item(_englishNone);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.TriggerCable]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Selmetra9510]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Selmetra9520]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Selmetra9530]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Selmetra9550]);

            // Add 9560 if the 3200 MHz option is present.
            if (SelectedDevice.Attributes.Contains(DeviceHelper.AttributeName(SelectedDevice.DeviceCode, DeviceAttribute.UpTo3200MHz)))
            {
                Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.Selmetra9560]);
            }
        }

        /// <summary>
        /// Interfaces control has raised the interface change event.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(Object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        /// <summary>
        /// Handles the event when the model changes. If 9500B/3200
        /// is selected, 9560 is added to the list of possible active heads;
        /// otherwise it is removed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Allow 9560 Active Head to be chosen only if 3200 MHz.
            if (e.AddedItems[0].ToString().Equals(_9500B_3200))
            {
                // Contains guards against adding 9560 twice when 3200 is selected repeatedly or
                // was already offered from the stored attributes.
                if (!_availableActiveHeadChannel1.Contains(_9560))
                {
                    AvailableActiveHeadChannel1.Add(_9560);
                }
                if (!_availableActiveHeadChannel2.Contains(_9560))
                {
                    AvailableActiveHeadChannel2.Add(_9560);
                }
                if (!_availableActiveHeadChannel3.Contains(_9560))
                {
                    AvailableActiveHeadChannel3.Add(_9560);
                }
                if (!_availableActiveHeadChannel4.Contains(_9560))
                {
                    AvailableActiveHeadChannel4.Add(_9560);
                }
                if (!_availableActiveHeadChannel5.Contains(_9560))
                {
                    AvailableActiveHeadChannel5.Add(_9560);
                }
            }
            // Remove 9560 as an option for active head if not 3200 MHz and remove it if selected.
            else
            {
                // The selection is cleared before the item is removed, so no channel is left
                // holding a head that is no longer in its list.
                if (_selectedActiveHeadChannel1.Equals(_9560))
                {
                    SelectedActiveHeadChannel1 = _englishNone;
                }
                if (_selectedActiveHeadChannel2.Equals(_9560))
                {
                    SelectedActiveHeadChannel2 = _englishNone;
                }
                if (_selectedActiveHeadChannel3.Equals(_9560))
                {
                    SelectedActiveHeadChannel3 = _englishNone;
                }
                if (_selectedActiveHeadChannel4.Equals(_9560))
                {
                    SelectedActiveHeadChannel4 = _englishNone;
                }
                if (_selectedActiveHeadChannel5.Equals(_9560))
                {
                    SelectedActiveHeadChannel5 = _englishNone;
                }
                if (_availableActiveHeadChannel1.Contains(_9560))
                {
                    AvailableActiveHeadChannel1.Remove(_9560);
                }
                if (_availableActiveHeadChannel2.Contains(_9560))
                {
                    AvailableActiveHeadChannel2.Remove(_9560);
                }
                if (_availableActiveHeadChannel3.Contains(_9560))
                {
                    AvailableActiveHeadChannel3.Remove(_9560);
                }
                if (_availableActiveHeadChannel4.Contains(_9560))
                {
                    AvailableActiveHeadChannel4.Remove(_9560);
                }
                if (_availableActiveHeadChannel5.Contains(_9560))
                {
                    AvailableActiveHeadChannel5.Remove(_9560);
                }
            }
        }
    }
}
