/*
 * Configuration dialog code for a calibrator with a scope option choice, an extended performance
 * checkbox and two optional auxiliary devices. InitInstrumentControlData runs the shared dialog
 * setup, fills the scope option list with none, 300 MHz and 600 MHz, then loads the device. The
 * attribute flags pick the scope option and checkbox, and the auxiliary device codes tick option1
 * or option2 with their asset numbers. Save reverses this, rebuilding the flags and auxiliary list
 * from the controls before storing the device through Zaltevik.Instruments. SetAssets records the
 * main, option1 and option2 asset numbers.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5500.xaml
    /// </summary>
    public partial class Selmetra_5500 : InstrumentBase
    {
        /// <summary>
        /// Display strings for the scope choices; Save and PopulateControls map them to and from
        /// the Scope_300MHz and Scope_600MHz flags.
        /// </summary>
        private const string _300MHz = "300 MHz";
        private const string _600MHz = "600 MHz";
        private const int SCOPE_OPTION = 0;
        /// <summary>
        /// Cast to DeviceCode to mark the option1 auxiliary device on both save and load, so the
        /// two sides must use the same value.
        /// </summary>
        private const int F5725A = 11;
        private string _selectedScopeOption;
        private ObservableCollection<string> _availableScopeOptions;
        private bool _optionExtendedPerformanceIsChecked;

        public Selmetra_5500()
        {
            InitializeComponent();
            DataContext = this;

            // option1's label comes from a localized string with its trailing colon removed, while
            // option2 shows no label.
            option1.LabelText = Zaltevik.i18n.L.Instance.__("M_CE_SC_AUXILIARY_DEVICE").TrimEnd(':');
            option1.OptionText = "5725A";

            option2.OptionText = "5500A/COIL";
            option2.ShowLabel = Visibility.Collapsed;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Properties

        public ObservableCollection<string> AvailableScopeOptions
        {
            get => _availableScopeOptions;
            private set
            {
                _availableScopeOptions = value;
                NotifyPropertyChanged(nameof(AvailableScopeOptions));
            }
        }

        public bool OptionExtendedPerformanceIsChecked
        {
            get => _optionExtendedPerformanceIsChecked;
            set
            {
                _optionExtendedPerformanceIsChecked = value;
                NotifyPropertyChanged(nameof(OptionExtendedPerformanceIsChecked));
            }
        }

        public string SelectedScopeOption
        {
            get => _selectedScopeOption;
            set
            {
                // A null selection is stored as "-1", so the string comparisons in Save never run
                // on null.
                _selectedScopeOption = value ?? "-1";
                NotifyPropertyChanged(nameof(SelectedScopeOption));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scope options are filled before PopulateControls, so the list holds its three entries
        /// before the device's selection is applied; returns false at the first failed setup step.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();
            this.SetScopeOptions();
            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            this.SaveInterfaceSettings(this.interfacesControl);
            // Flags are rebuilt from zero. When the selection is neither 300 MHz nor 600 MHz (for
            // example the none entry or "-1"), no scope flag is set.
            this.SelectedDevice.AttributeFlags = 0;

            if (this.SelectedScopeOption.Equals(_300MHz, StringComparison.OrdinalIgnoreCase))
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Scope_300MHz;
            }
            else if (this.SelectedScopeOption.Equals(_600MHz, StringComparison.InvariantCultureIgnoreCase))
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Scope_600MHz;
            }

            if(this.OptionExtendedPerformanceIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Scope_ExtendedPerformance;
            }

            // The auxiliary list is rebuilt from the two checkboxes, so an unchecked option
            // removes its device.
            this.SelectedDevice.AuxiliaryDevices.Clear();
            if(this.option1.IsChecked)
            {
                AuxDevice device = new AuxDevice()
                {
                    DeviceCode = (DeviceCode)F5725A,
                    AssetNumber = this.option1.AssetNumber,
                    Name = "Selmetra 5725A"
                };

                this.SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (this.option2.IsChecked)
            {
                // option2 is always saved with the AuxiliaryScope5520A code, though loading also
                // accepts AuxiliaryScope5500B.
                AuxDevice device = new AuxDevice()
                {
                    DeviceCode = DeviceCode.AuxiliaryScope5520A,
                    AssetNumber = this.option2.AssetNumber,
                    Name = "Selmetra 5500A/COIL"
                };

                this.SelectedDevice.AuxiliaryDevices.Add(device);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(
                    this.IsEditing,
                    this.SelectedDevice,
                    GetParentWindowHandle()
                    );
        }

        public override void SetAssets()
        {
            ClearAssets();

            AddAsset(this.assetInfoControl.AssetNumber.Trim());
            AddAsset(this.option1.AssetNumber.Trim());
            AddAsset(this.option2.AssetNumber.Trim());
        }

        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (this.SelectedDevice != null)
            {
                // Starts from the none entry, so a device with neither scope bit shows none. 300
                // MHz is tested first, so it wins if both bits are set.
                this.SelectedScopeOption = _englishNone;
                if ((this.SelectedDevice.AttributeFlags & DeviceAttribute.Scope_300MHz) != 0)
                {
                    this.SelectedScopeOption = _300MHz;
                }
                else if((this.SelectedDevice.AttributeFlags & DeviceAttribute.Scope_600MHz) != 0)
                {
                    this.SelectedScopeOption = _600MHz;
                }

                this.OptionExtendedPerformanceIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Scope_ExtendedPerformance) != 0;

                // Auxiliary devices with other codes are ignored. A checkbox already ticked stays
                // ticked, and if two devices match one option, the later asset number is kept.
                foreach(var auxDevice in this.SelectedDevice.AuxiliaryDevices)
                {
                    switch(auxDevice.DeviceCode)
                    {
                        case ((DeviceCode)F5725A):
                            option1.IsChecked = true;
                            option1.AssetNumber = auxDevice.AssetNumber;
                            break;
                        case DeviceCode.AuxiliaryScope5500B:
                        case DeviceCode.AuxiliaryScope5520A:
                            option2.IsChecked = true;
                            option2.AssetNumber = auxDevice.AssetNumber;
                            break;
                    }
                }
            }
        }

        private void SetScopeOptions()
        {
            AvailableScopeOptions = new ObservableCollection<string>()
            {
                _englishNone,
                _300MHz,
                _600MHz 
            };

            // The selection starts at none; PopulateControls then replaces it from the device's
            // flags.
            SelectedScopeOption = _englishNone;
        }

        #endregion

        #region Event Handlers

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the newly selected interface to the fsc control so that its information
            // follows the interface choice.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
