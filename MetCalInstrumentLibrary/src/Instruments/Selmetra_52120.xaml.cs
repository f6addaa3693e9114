/*
 * Drives a WPF dialog for configuring an instrument record with two optional auxiliary devices.
 * PopulateControls reads the devices into two checkbox options, and Save rebuilds the auxiliary
 * list from those options. The two device-code constants tie the two directions together.
 * InitInstrumentControlData must succeed before PopulateControls runs. Save writes the asset,
 * alias and interface settings first, then persists the record.
 */
using System;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Metcal.i18n;
using MetCalInstrumentLibrary.GeneralControls;
using L = Metcal.i18n.L;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_52120.xaml
    /// </summary>
    public partial class Selmetra_52120 : InstrumentBase
    {
        /// <summary>
        /// Cast to DeviceCode both when writing and when matching stored entries, so a value
        /// changed here stops older records from being recognised.
        /// </summary>
        private const int F52120ACOIL3KA = 290;
        private const int F52120ACOIL6KA = 291;

        public Selmetra_52120()
        {
            InitializeComponent();
            DataContext = this;

            // TrimEnd(':') removes any trailing colons from the localized caption; option2 hides
            // its label so both options sit under this one caption.
            option1.LabelText = $@"{L.Instance.__(@"M_CE_SC_AUXILIARY_DEVICE").TrimEnd(':')}";
            option1.OptionText = @"52120A/COIL3KA";
            option2.OptionText = @"52120A/COIL6KA";
            option2.ShowLabel = System.Windows.Visibility.Collapsed;
            
            // Keeps the fscControl display in step with whichever remote interface is selected.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Instrument Overrides

        public override bool InitInstrumentControlData()
        {
            // Either setup failure returns false before lists or controls are filled, leaving the
            // dialog unpopulated.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            PopulateControls();
            return true;
        }

        /// <summary>
        /// Collect all the controls and write them to the selectedDevice's attributes
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Flags are reset to zero on every save; nothing in this dialog sets any.
            SelectedDevice.AttributeFlags = 0;

            // The list is cleared and rebuilt from the two checkboxes, so unchecking an option
            // removes its device and entries with other codes are not kept.
            SelectedDevice.AuxiliaryDevices.Clear();
            if (option1.IsChecked == true)
            {
                var aux = new AuxDevice {DeviceCode = (DeviceCode) F52120ACOIL3KA, AssetNumber = option1.AssetNumber, Name = @"Selmetra 52120A/COIL3KA"};
                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            if (option2.IsChecked == true)
            {
                var aux = new AuxDevice {DeviceCode = (DeviceCode) F52120ACOIL6KA, AssetNumber = option2.AssetNumber, Name = @"Selmetra 52120A/COIL6KA"};
                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            // The passed-in null and the parent window handle go straight to the shared save
            // routine, whose result is returned.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // Collects three trimmed asset numbers: the main instrument's and each option's,
            // whether or not the option is checked.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1.AssetNumber.Trim());
            AddAsset(option2.AssetNumber.Trim());
        }

        #endregion Instrument Overrides


        void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                foreach (var aux in SelectedDevice.AuxiliaryDevices)
                {
                    // Codes other than the two constants match no case and are ignored; options
                    // are only ever set to checked here, never cleared.
                    switch (aux.DeviceCode)
                    {
                        case (DeviceCode) F52120ACOIL3KA:
                            option1.IsChecked = true;
                            option1.AssetNumber = aux.AssetNumber;
                            break;
                        case (DeviceCode) F52120ACOIL6KA:
                            option2.IsChecked = true;
                            option2.AssetNumber = aux.AssetNumber;
                            break;
                    }
                }
            }
        }
        

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Refreshes the FSC information for the newly selected interface.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

    }
}
