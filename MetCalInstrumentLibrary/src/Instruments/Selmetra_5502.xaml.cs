/*
 * Configuration page that adds a scope-option list and two auxiliary-device options, option1 and
 * option2, to the common asset, alias and interface controls. InitInstrumentControlData builds the
 * scope list from InstrumentName before PopulateControls maps the FiveFiveXXA option bits and
 * AuxiliaryDevices of SelectedDevice back onto the controls. Save reverses that mapping,
 * rebuilding the flags and the auxiliary list from scratch, and then hands the device to Zaltevik.
 * SetAssets registers the main asset number and both option asset numbers.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using Metcal.i18n;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5502.xaml.
    /// </summary>
    public partial class Selmetra_5502
    {
        #region Constants

        /// <summary>
        /// These display strings are shared by the scope list, PopulateControls and Save. Save
        /// matches the selection against them ignoring case, so changing a text changes which flag
        /// gets saved.
        /// </summary>
        private const string _300MHz = "300 MHz";
        private const string _600MHz = "600 MHz";
        private const string _1100MHz = "1100 MHz";
        /// <summary>
        /// SCOPE_OPTION is unused.
        /// </summary>
        private const int SCOPE_OPTION = 0;

        #endregion Constants

        #region Local Variables

        private string _selectedScopeOption;
        private ObservableCollection<string> _availableScopeOptions;

        #endregion Local Variables

        #region Constructor

        public Selmetra_5502()
        {
            InitializeComponent();
            DataContext = this;

            // Trailing colons are removed from the translated label. Only option1 shows a label,
            // because option2's label is collapsed below.
            option1.LabelText = L.Instance.__("M_CE_SC_AUXILIARY_DEVICE").TrimEnd(':');
            option1.OptionText = "5500A/COIL";

            option2.OptionText = "9100 Opt 200";
            option2.ShowLabel = System.Windows.Visibility.Collapsed;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructor

        #region Properties

        public ObservableCollection<string> AvailableScopeOptions
        {
            get => _availableScopeOptions;
            private set
            {
                _availableScopeOptions = value;
                NotifyPropertyChanged("AvailableScopeOptions");
            }
        }

        public string SelectedScopeOption
        {
            get => _selectedScopeOption;
            set
            {
                // Null is stored as "-1" so that Save can call Equals without a null check. "-1"
                // matches none of the three texts, so no scope flag is saved for it.
                _selectedScopeOption = value ?? "-1";
                NotifyPropertyChanged("SelectedScopeOption");
            }
        }

        #endregion Properties

        #region InstrumentBase Overrides

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // SetScopeOptions resets the selection to _englishNone before PopulateControls, so a
            // saved option bit can then replace it.
            SetScopeOptions();
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Starting from None drops every earlier attribute bit, and at most one scope bit is
            // set again, chosen by the first text that matches. For example, "600 MHz" sets only
            // FiveFiveXXA_Opt_06_Installed, and _englishNone sets none.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (SelectedScopeOption.Equals(_300MHz, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.FiveFiveXXA_Opt_03_Installed;
            }
            else if (SelectedScopeOption.Equals(_600MHz, StringComparison.InvariantCultureIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.FiveFiveXXA_Opt_06_Installed;
            }
            else if (SelectedScopeOption.Equals(_1100MHz, StringComparison.InvariantCultureIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.FiveFiveXXA_Opt_11_Installed;
            }

            // The list is rebuilt from the two check boxes, so an unchecked option is dropped and
            // each checked one is added once with its current asset number.
            SelectedDevice.AuxiliaryDevices.Clear();

            if (option1.IsChecked)
            {
                // This is always saved with FiveFiveXXA_AND_COIL, even when the device was loaded
                // with the Series III oven-and-coil code that PopulateControls also maps to
                // option1.
                var device = new AuxDevice { DeviceCode = DeviceCode.FiveFiveXXA_AND_COIL, AssetNumber = option1.AssetNumber, Name = "Selmetra 5500A/COIL" };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }
            if (option2.IsChecked)
            {
                var device = new AuxDevice { DeviceCode = DeviceCode.Datron_9100_With_Opt_200, AssetNumber = option2.AssetNumber, Name = "Datron 9100 Opt200" };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            AddAsset(assetInfoControl.AssetNumber.Trim());
            // Both option asset numbers are added whether or not their boxes are checked.
            AddAsset(option1.AssetNumber.Trim()); // 5500
            AddAsset(option2.AssetNumber.Trim()); // 9100-200
        }

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // This picks up editing.
                SelectedScopeOption = _englishNone;

                // The bits are tested in the order 300, 600, 1100 MHz, so if several are set the
                // lowest frequency wins.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.FiveFiveXXA_Opt_03_Installed) != DeviceAttribute.None)
                {
                    SelectedScopeOption = _300MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.FiveFiveXXA_Opt_06_Installed) != DeviceAttribute.None)
                {
                    SelectedScopeOption = _600MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.FiveFiveXXA_Opt_11_Installed) != DeviceAttribute.None)
                {
                    SelectedScopeOption = _1100MHz;
                }

                // Each known code checks its option and copies its asset number, and other codes
                // are ignored. A later match for the same option overwrites the earlier asset
                // number.
                foreach (AuxDevice ad in SelectedDevice.AuxiliaryDevices)
                {
                    switch (ad.DeviceCode)
                    {
                        case DeviceCode.Selmetra_5500A_Series_III_Measurement_Multiproduct_Calibrator_With_Oven_and_Coil:
                        case DeviceCode.FiveFiveXXA_AND_COIL:
                            option1.IsChecked = true;
                            option1.AssetNumber = ad.AssetNumber;
                            break;

                        case DeviceCode.Datron_9100_With_Opt_200:
                            option2.IsChecked = true;
                            option2.AssetNumber = ad.AssetNumber;
                            break;
                    }
                }
            }
        }

        #endregion InstrumentBase Overrides

        private void SetScopeOptions()
        {
            // With a null or empty InstrumentName, neither the list nor the selection is changed.
            if (!string.IsNullOrEmpty(InstrumentName))
            {
                // The list starts with _entrada _englishNone, and a name matching none of the
                // three models keeps only that entry. For "Selmetra 5522A" the list becomes
                // _englishNone, 600 MHz, 1100 MHz.
                AvailableScopeOptions = new ObservableCollection<string> { _englishNone };

                if (InstrumentName.Equals("Selmetra 5502A", StringComparison.OrdinalIgnoreCase))
                {
                    AvailableScopeOptions.Add(_300MHz);
                    AvailableScopeOptions.Add(_600MHz);
                }
                else if (InstrumentName.Equals("Selmetra 5520A", StringComparison.OrdinalIgnoreCase))
                {
                    AvailableScopeOptions.Add(_300MHz);
                    AvailableScopeOptions.Add(_600MHz);
                    AvailableScopeOptions.Add(_1100MHz);
                }
                else if (InstrumentName.Equals("Selmetra 5522A", StringComparison.OrdinalIgnoreCase))
                {
                    AvailableScopeOptions.Add(_600MHz);
                    AvailableScopeOptions.Add(_1100MHz);
                }

                SelectedScopeOption = _englishNone;
            }
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Interface changes refresh only fscControl and leave the scope and auxiliary options
            // unchanged.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
