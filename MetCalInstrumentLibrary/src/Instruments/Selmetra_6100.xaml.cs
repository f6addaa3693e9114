/*
 * Backs a WPF configuration dialog for a 6100-series instrument. It loads the selected device's
 * attribute flags and auxiliary device list into bindable properties, lets the user choose a
 * current option and a coil option for each of the four phases (L1, L2, L3, N), and writes those
 * choices back on save. InitInstrumentControlData must run first: it fills the option lists and
 * resets every selection to none, and only then populates the controls from the stored device, so
 * stored values replace the defaults. Save rebuilds the flags and the auxiliary list from empty.
 * L1 is the main unit itself, while L2 to N each become a secondary auxiliary device plus an
 * optional coil controller, and these are matched again on load by their channel strings.
 */
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Selmetra_6100 : InstrumentBase
    {
        #region Constants
        private const int L1_CURRENT_OPTION = 1;
        private const int L2_CURRENT_OPTION = 2;
        private const int L3_CURRENT_OPTION = 3;
        private const int N_CURRENT_OPTION = 4;

        /// <summary>
        /// Display texts for the current options. PopulateControls assigns them, and the save path
        /// recognises them only by the substrings "50" and "80", so renaming them must keep those
        /// substrings.
        /// </summary>
        private const string _50A = "50A";
        private const string _80A = "80A";
        #region CurrentConst
        /// <summary>
        /// Phase indices 0 to 3 drive the loops in SaveAuxiliaryDeviceSettings and
        /// PopulateControls. The literal case labels 0 to 3 in PopulateControls depend on these
        /// exact values.
        /// </summary>
        private const int L1 = 0;
        private const int L2 = 1;
        private const int L3 = 2;
        private const int N = 3;
        #endregion
        #endregion

        #region Private Data Members
        /// <summary>
        /// Item sources for the coil and current combo boxes, rebuilt by SetCoilOptions and
        /// SetCurrentOptions.
        /// </summary>
        private ObservableCollection<string> _coilOptions;
        private ObservableCollection<string> _currentOptions;

        /// <summary>
        /// One current selection per phase, index 1 being L1. Once SetCurrentOptions has run, the
        /// setters hold _englishNone rather than null.
        /// </summary>
        private string _selectedCurrentOption1;
        private string _selectedCurrentOption2;
        private string _selectedCurrentOption3;
        private string _selectedCurrentOption4;

        /// <summary>
        /// One coil selection per phase. Each holds either _englishNone or a model-number text from
        /// CoilOptions.
        /// </summary>
        private string _selectedCoilOption1;
        private string _selectedCoilOption2;
        private string _selectedCoilOption3;
        private string _selectedCoilOption4;

        /// <summary>
        /// Option2IsChecked to Option4IsChecked decide whether phases L2, L3 and N get a secondary
        /// auxiliary device on save. The energy counter choice maps to DeviceAttribute.EnergyCount.
        /// </summary>
        private bool _optionEnergyCounterIsChecked;
        private bool _option1IsChecked;
        private bool _option2IsChecked;
        private bool _option3IsChecked;
        private bool _option4IsChecked;
        #endregion

        #region Constructor
        public Selmetra_6100()
        {
            InitializeComponent();
            // Binding to the control itself lets the XAML bind directly to the properties below,
            // which raise NotifyPropertyChanged.
            this.DataContext = this;
            // Keeps fscControl in step with whichever remote interface the user picks.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Like the other properties here, the setter raises the change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public bool OptionEnergyCounterIsChecked
        {
            get => _optionEnergyCounterIsChecked;
            set
            {
                _optionEnergyCounterIsChecked = value;
                NotifyPropertyChanged(nameof(OptionEnergyCounterIsChecked));
            }
        }
        public bool Option1IsChecked
        {
            get => _option1IsChecked;
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged(nameof(Option1IsChecked));
            }
        }

        public bool Option2IsChecked
        {
            get => _option2IsChecked;
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged(nameof(Option2IsChecked));
            }
        }

        public bool Option3IsChecked
        {
            get => _option3IsChecked;
            set
            {
                _option3IsChecked = value;
                NotifyPropertyChanged(nameof(Option3IsChecked));
            }
        }

        public bool Option4IsChecked
        {
            get => _option4IsChecked;
            set
            {
                _option4IsChecked = value;
                NotifyPropertyChanged(nameof(Option4IsChecked));
            }
        }

        public ObservableCollection<string> CurrentOptions
        {
            get => _currentOptions;
            set
            {
                _currentOptions = value;
                NotifyPropertyChanged(nameof(CurrentOptions));
            }
        }

        /// <summary>
        /// A null from the binding is stored as _englishNone, so the Equals and Contains calls in
        /// the save path receive a string.
        /// </summary>
        public string SelectedCurrentOption1
        {
            get => _selectedCurrentOption1;
            set
            {
                _selectedCurrentOption1 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCurrentOption1));
            }
        }

        public string SelectedCurrentOption2
        {
            get => _selectedCurrentOption2;
            set
            {
                _selectedCurrentOption2 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCurrentOption2));
            }
        }

        public string SelectedCurrentOption3
        {
            get => _selectedCurrentOption3;
            set
            {
                _selectedCurrentOption3 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCurrentOption3));
            }
        }

        public string SelectedCurrentOption4
        {
            get => _selectedCurrentOption4;
            set
            {
                _selectedCurrentOption4 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCurrentOption4));
            }
        }

        /// <summary>
        /// The setter is private, so only SetCoilOptions replaces this list. CurrentOptions, by
        /// contrast, has a public setter.
        /// </summary>
        public ObservableCollection<string> CoilOptions
        {
            get => _coilOptions;
            private set
            {
                _coilOptions = value;
                NotifyPropertyChanged(nameof(CoilOptions));
            }
        }

        public string SelectedCoilOption1
        {
            get => _selectedCoilOption1;
            set
            {
                _selectedCoilOption1 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCoilOption1));
            }
        }

        public string SelectedCoilOption2
        {
            get => _selectedCoilOption2;
            set
            {
                _selectedCoilOption2 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCoilOption2));
            }
        }

        public string SelectedCoilOption3
        {
            get => _selectedCoilOption3;
            set
            {
                _selectedCoilOption3 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCoilOption3));
            }
        }

        public string SelectedCoilOption4
        {
            get => _selectedCoilOption4;
            set
            {
                _selectedCoilOption4 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedCoilOption4));
            }
        }
        #endregion

        #region Public Overrides
        /// <summary>
        /// Returns false at the first failed prerequisite and leaves the controls unpopulated. The
        /// options and selections are reset to none before PopulateControls runs, so values read
        /// from the device are not overwritten afterwards.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            //Check prereqs
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }
            //Get Instrument properties
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }
            // The common lists are set up before the option lists are built from InstrumentName
            // and before anything is populated.
            SetUpCommonLists();
            SetCoilOptions();
            SetCurrentOptions();
            PopulateControls();

            return true;
        }

        

        /// <summary>
        /// Persists the dialog. Asset, alias and interface settings are written first, then the
        /// flags are rebuilt, then the auxiliary devices, and finally the instrument is saved.
        /// </summary>
        public override bool Save()
        {
            // Save the specific items for the 6100
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Flags start from zero, so an option the user cleared does not survive from an
            // earlier save. The energy counter bit is ORed in here, and
            // SaveAuxiliaryDeviceSettings adds the L1 current bits later, so it must run after
            // this reset.
            SelectedDevice.AttributeFlags = 0;
            //option energy counter
            if (OptionEnergyCounterIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.EnergyCount;
            }

            SaveAuxiliaryDeviceSettings();

            // The method returns the result of the instrument save call, which receives the parent
            // window handle.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice,null, GetParentWindowHandle());

        }

        /// <summary>
        /// Rebuilds the asset list in a fixed order: the main asset, the secondary option assets
        /// for L2 to N, then the four coil assets. Each asset number is trimmed of surrounding
        /// whitespace.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(coilOption1Asset.AssetNumber.Trim());
            AddAsset(coilOption2Asset.AssetNumber.Trim());
            AddAsset(coilOption3Asset.AssetNumber.Trim());
            AddAsset(coilOption4Asset.AssetNumber.Trim());
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Clears the auxiliary list and recreates it phase by phase. L1 is handled inline because
        /// its current option becomes flags on SelectedDevice itself. L2 to N are delegated to
        /// SaveCurrentAndCoilSettings. For example, with Option3 checked, "80A" selected and coil
        /// none, one device is added with currentControllerCode, the channel mapped from phase 2,
        /// and the X80_Option flag.
        /// </summary>
        private void SaveAuxiliaryDeviceSettings()
        {
            SelectedDevice.AuxiliaryDevices.Clear();
            // The secondary device code is derived once from the main device code and is shared by
            // every phase.
            DeviceCode currentControllerCode = Zaltevik.Instruments.Get_6100_AuxDeviceCode(SelectedDevice.DeviceCode);
            for (int phase = L1; phase <= N; phase++)
            {
                switch (phase)
                {
                    case L1:
                        if(!SelectedCoilOption1.Equals(_englishNone))
                        {
                            // Any coil text containing "5500A" selects the standard coil
                            // controller code. Every other text that is not none, including a
                            // model number without that substring, selects the high variant.
                            DeviceCode CoilControllerCode = SelectedCoilOption1.Contains("5500A") ?
                                DeviceCode.Internal_Option5500A_CoilController : DeviceCode.Internal_Option5500A_CoilControllerHigh;
                            // The coil channel comes from a separate mapping from the
                            // secondary-device channel. PopulateControls uses the same two
                            // mappings to sort loaded devices back into phases.
                            int phaseChannel = Zaltevik.Instruments.Get6100PhaseIndexToCoilConfigChan(phase);

                            // The asset number is stored as entered, untrimmed, and the channel is
                            // written as a decimal string. PopulateControls compares against that
                            // string form.
                            AuxDevice auxDevice = new AuxDevice
                            {
                                DeviceCode = CoilControllerCode,
                                AssetNumber = coilOption1Asset.AssetNumber,
                                Name = DeviceHelper.DeviceName(CoilControllerCode),
                                ChannelOrGroup = string.Format("{0}", phaseChannel)
                            };
                            SelectedDevice.AuxiliaryDevices.Add(auxDevice);
                        }
                        // "50" is tested before "80". So "50A" sets HiCurrentOption, "80A" sets
                        // X80_Option, and none sets neither bit.
                        if(SelectedCurrentOption1.Contains("50"))
                        {
                            SelectedDevice.AttributeFlags |= DeviceAttribute.HiCurrentOption;
                        }
                        else if (SelectedCurrentOption1.Contains("80"))
                        {
                            SelectedDevice.AttributeFlags |= SelectedDevice.DeviceCode == DeviceCode.Metcal_6105A ? DeviceAttribute.X80_Option : DeviceAttribute.X80_Option;
                        }
                        break;
                    case L2:  
                        SaveCurrentAndCoilSettings(Option2IsChecked,option2Asset.AssetNumber,
                            SelectedCurrentOption2,SelectedCoilOption2,coilOption2Asset.AssetNumber,
                            currentControllerCode,phase);
                        break;
                    case L3:                    
                        SaveCurrentAndCoilSettings(Option3IsChecked, option3Asset.AssetNumber,
                            SelectedCurrentOption3, SelectedCoilOption3, coilOption3Asset.AssetNumber,
                            currentControllerCode, phase);
                        break;
                    case N:
                        SaveCurrentAndCoilSettings(Option4IsChecked, option4Asset.AssetNumber,
                            SelectedCurrentOption4, SelectedCoilOption4, coilOption4Asset.AssetNumber,
                            currentControllerCode, phase);
                        break;
                }
            }
        }
        /// <summary>
        /// Adds nothing when the phase's option box is unchecked. A coil chosen for an unchecked
        /// phase is therefore not saved, and Toggle_Unchecked clears those selections anyway.
        /// </summary>
        private void SaveCurrentAndCoilSettings(bool isChecked, string assetNumber, 
                string currOpt, string coilOpt, string coilAssetNumber, DeviceCode code, int phase)
        {
            if (isChecked)
            {
                // Mapping the phase index to a channel gives the ChannelOrGroup string that
                // PopulateControls matches on load.
                int phaseChannel = Zaltevik.Instruments.Get6100PhaseIndexToSecondaryDeviceConfigChan(phase);
                AuxDevice auxDevice = new AuxDevice
                {
                    DeviceCode = code,
                    AssetNumber = assetNumber,
                    Name = DeviceHelper.DeviceName(code),
                    ChannelOrGroup = string.Format("{0}", phaseChannel)
                };
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
                // The current option becomes flags on this auxiliary device rather than on the
                // main device, using the same "50" before "80" test as L1.
                if(currOpt.Contains("50"))
                {
                    auxDevice.AttributeFlags |= DeviceAttribute.HiCurrentOption;
                }
                else if (currOpt.Contains("80"))
                {
                    auxDevice.AttributeFlags |= SelectedDevice.DeviceCode == DeviceCode.Metcal_6105A ? DeviceAttribute.X80_Option : DeviceAttribute.X80_Option;
                }
                // A coil controller is written only when a coil is chosen, and it gets its own
                // channel mapping for the same phase.
                if (!coilOpt.Equals(_englishNone))
                {
                    DeviceCode CoilControllerCode = coilOpt.Contains("5500A") ?
                        DeviceCode.Internal_Option5500A_CoilController : DeviceCode.Internal_Option5500A_CoilControllerHigh;
                    phaseChannel = Zaltevik.Instruments.Get6100PhaseIndexToCoilConfigChan(phase);

                    // The variable is reused for the coil device. The secondary device has already
                    // been added to the list.
                    auxDevice = new AuxDevice
                    {
                        DeviceCode = CoilControllerCode,
                        AssetNumber = coilAssetNumber,
                        Name = DeviceHelper.DeviceName(CoilControllerCode),
                        ChannelOrGroup = string.Format("{0}", phaseChannel)
                    };
                    SelectedDevice.AuxiliaryDevices.Add(auxDevice);
                }           
            }
        }

        /// <summary>
        /// Turns a stored device code back into the text shown in the coil combo box, falling back
        /// to "None" when no model number is found.
        /// </summary>
        private string GetCoilType(DeviceCode code)
        {
            string coilType = DeviceHelper.ModelNumber(code);
            if (string.IsNullOrEmpty(coilType))
            {
                coilType = "None";
            }
            return coilType;
        }
        /// <summary>
        /// Loads the stored device into the controls. Common controls come first, then the flags
        /// for L1's current option, then each auxiliary device, dispatched by its code and matched
        /// to a phase by channel string.
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);
            //more to populate if the device is an inherited instrument type
            if (SelectedDevice != null)
            {
                DeviceCode code = SelectedDevice.DeviceCode;
                // The energy counter box is ticked exactly when the EnergyCount bit is set.
                OptionEnergyCounterIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.EnergyCount) != 0) ? true : false;

                //need to check isInternal and then the attribute flags to determine the current option present on the main instrument
                if(code == DeviceCode.Metcal_6100A)
                {
                    // The 6100A branch reads only X80_Option, matching its current list, which
                    // offers 80A but not 50A.
                    if ((SelectedDevice.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                    {
                        SelectedCurrentOption1 = _80A;
                    }
                }
                else
                {
                    // For the other models HiCurrentOption wins over X80_Option. If both bits are
                    // set, the selection shows 50A.
                    if((SelectedDevice.AttributeFlags & DeviceAttribute.HiCurrentOption) != 0)
                    {
                        SelectedCurrentOption1 = _50A;
                    }
                    else if ((SelectedDevice.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                    {
                        SelectedCurrentOption1 = _80A;
                    }
                }
                //go thru the aux devices
                foreach (AuxDevice aux in SelectedDevice.AuxiliaryDevices)
                {
                    DeviceCode currCode = aux.DeviceCode;
                    string assetNumber = aux.AssetNumber;
                    string groupChannel = aux.ChannelOrGroup;
                    switch (currCode)
                    {
                        case DeviceCode.Internal_Option1921_Channel1:
                        case DeviceCode.Internal_Option1921_Channel1_HC:
                        case DeviceCode.Internal_Option1921_Channel1_8:
                            // Secondary devices are searched only from L2 to N, because the save
                            // path never writes one for L1. The case labels 1, 2 and 3 correspond
                            // to L2, L3 and N.
                            for (int phase = L2; phase <= N; phase++)
                            {
                                // The stored channel string is compared with the mapped channel's
                                // ToString form, which matches the decimal string.Format output
                                // used on save.
                                if(groupChannel == Zaltevik.Instruments.Get6100PhaseIndexToSecondaryDeviceConfigChan(phase).ToString())
                                {
                                    switch(phase)
                                    {
                                        case 1:
                                            // Finding a matching device ticks the phase's option
                                            // box and restores its asset number.
                                            Option2IsChecked = true;
                                            option2Asset.AssetNumber = assetNumber;
                                            //get current option
                                            if (code == DeviceCode.Metcal_6100A)
                                            {
                                                if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                                {
                                                    SelectedCurrentOption2 = _80A;
                                                }                                               
                                            }
                                            // This check runs for every model, after the 6100A
                                            // check. If both flags are set, the later assignment
                                            // leaves 50A.
                                            if((aux.AttributeFlags & DeviceAttribute.HiCurrentOption) != 0)
                                            {                                               
                                                SelectedCurrentOption2 = _50A;
                                            }
                                            else if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                            {                                               
                                                SelectedCurrentOption2 = _80A;
                                            }
                                            break;
                                        case 2:
                                            Option3IsChecked = true;
                                            option3Asset.AssetNumber = assetNumber;
                                            //get current option
                                            if (code == DeviceCode.Metcal_6100A)
                                            {
                                                if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                                {
                                                    SelectedCurrentOption3 = _80A;
                                                }
                                            }
                                            // Same precedence as L2: HiCurrentOption is read
                                            // first, and X80_Option only when the HiCurrentOption
                                            // bit is absent.
                                            if ((aux.AttributeFlags & DeviceAttribute.HiCurrentOption) != 0)
                                            {
                                                SelectedCurrentOption3 = _50A;
                                            }
                                            else if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                            {
                                                SelectedCurrentOption3 = _80A;
                                            }
                                            break;
                                        case 3:
                                            Option4IsChecked = true;
                                            option4Asset.AssetNumber = assetNumber;
                                            //get current option
                                            if (code == DeviceCode.Metcal_6100A)
                                            {
                                                if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                                {
                                                    SelectedCurrentOption4 = _80A;
                                                }
                                            }
                                            // Same precedence as L2 and L3, applied to the N
                                            // phase.
                                            if ((aux.AttributeFlags & DeviceAttribute.HiCurrentOption) != 0)
                                            {
                                                SelectedCurrentOption4 = _50A;
                                            }
                                            else if ((aux.AttributeFlags & DeviceAttribute.X80_Option) != 0)
                                            {
                                                SelectedCurrentOption4 = _80A;
                                            }
                                            break;
                                    }
                                }
                            }
                            break;
                        case DeviceCode.Model_5500A_Current_Coil:
                        case DeviceCode.Model_5520A_Current_Coil:
                        case DeviceCode.Internal_Option5500A_CoilController:
                        case DeviceCode.Internal_Option5500A_CoilControllerHigh:
                            // Coils are matched across all four phases, including L1. The two
                            // current-coil model codes are accepted here although the save path
                            // writes only controller codes, so such entries still load into the
                            // coil selections.
                            for (int phase = L1; phase <= N; phase++)
                            {
                                if (groupChannel == Zaltevik.Instruments.Get6100PhaseIndexToCoilConfigChan(phase).ToString())
                                {
                                    // The coil text is taken from the stored code, so it shows as
                                    // selected only if it equals an entry in CoilOptions.
                                    string coil = GetCoilType(currCode);
                                    switch (phase)
                                    {
                                        case 0:
                                            SelectedCoilOption1 = coil;
                                            coilOption1Asset.AssetNumber = assetNumber;
                                            break;
                                        case 1:
                                            SelectedCoilOption2 = coil;
                                            coilOption2Asset.AssetNumber = assetNumber;
                                            break;
                                        case 2:
                                            SelectedCoilOption3 = coil;
                                            coilOption3Asset.AssetNumber = assetNumber;
                                            break;
                                        case 3:
                                            SelectedCoilOption4 = coil;
                                            coilOption4Asset.AssetNumber = assetNumber;
                                            break;
                                    }
                                }
                            }  
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Offers none plus the model numbers of the two coil controller codes, the same codes the
        /// save path maps back to. It then resets all four coil selections to none.
        /// </summary>
        private void SetCoilOptions()
        {
            CoilOptions = new ObservableCollection<string>
            {
                _englishNone, DeviceHelper.ModelNumber(DeviceCode.Internal_Option5500A_CoilController),
                 DeviceHelper.ModelNumber(DeviceCode.Internal_Option5500A_CoilControllerHigh)
            };
            // A chained assignment sets all four coil selections to _englishNone.
            SelectedCoilOption1 = SelectedCoilOption2 = SelectedCoilOption3 = SelectedCoilOption4 = _englishNone;
        }

        /// <summary>
        /// Chooses the current list by instrument name, ignoring case: the 6100A name gets none and
        /// 80A, and the 6100B and 6105A names get none, 50A and 80A. Any other name keeps the
        /// existing list but still resets the selections. An empty name skips everything.
        /// </summary>
        private void SetCurrentOptions()
        {
            if(!string.IsNullOrEmpty(InstrumentName))
            {
                if(InstrumentName.Equals("Selmetra 6100A",StringComparison.OrdinalIgnoreCase))
                {
                    CurrentOptions = new ObservableCollection<string>
                    {
                        _englishNone, _80A
                    };
                }
                else if(InstrumentName.Equals("Selmetra 6100B", StringComparison.OrdinalIgnoreCase)
                    || InstrumentName.Equals("Selmetra 6105A", StringComparison.OrdinalIgnoreCase))
                {
                    CurrentOptions = new ObservableCollection<string>
                    {
                        _englishNone, _50A, _80A
                    };
                }
                // All four current selections are reset to none whenever the name is not empty, so
                // PopulateControls starts from none.
                SelectedCurrentOption1 = SelectedCurrentOption2 = SelectedCurrentOption3 = SelectedCurrentOption4 = _englishNone;
            }
        }
        #endregion

        /// <summary>
        /// When an option box is unticked, that phase's coil and current selections go back to
        /// none. Button names other than option2 to option4 are ignored.
        /// </summary>
        private void Toggle_Unchecked(object sender, RoutedEventArgs e)
        {
            switch (((ToggleButton)sender).Name)
            {
                case "option2":
                    // The chained assignment sets SelectedCurrentOption2 and then
                    // SelectedCoilOption2 to the same _englishNone value.
                    SelectedCoilOption2 = SelectedCurrentOption2 = _englishNone;
                    break;
                case "option3":
                    SelectedCoilOption3 = SelectedCurrentOption3 = _englishNone;
                    break;
                case "option4":
                    SelectedCoilOption4 = SelectedCurrentOption4 = _englishNone;
                    break;
            }
        }

        /// <summary>
        /// Forwards the newly selected interface to fscControl so its displayed information follows
        /// the interface selection.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, Selmetra.Calibration.Communications.RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

    }
}
