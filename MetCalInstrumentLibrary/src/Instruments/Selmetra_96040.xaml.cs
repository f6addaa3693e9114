/*
 * Backs the configuration dialog for an instrument that can carry two optional auxiliary devices,
 * each shown as a checkbox with an asset number. Loading maps stored auxiliary entries onto the
 * options by device code. Saving clears that list and adds one entry per checked option before
 * handing the record to the shared save routine. Interface changes are forwarded to the FSC
 * display.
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
    /// Interaction logic for Selmetra_96040.xaml
    /// </summary>
    public partial class Selmetra_96040 : InstrumentBase
    {
        /// <summary>
        /// These codes serve as both the stored DeviceCode and the switch labels in
        /// PopulateControls, so both sides must use the same values.
        /// </summary>
        private const int F96040A_50 = 299;
        private const int F96040A_75 = 300;

        public Selmetra_96040()
        {
            InitializeComponent();
            DataContext = this;

            // The localized caption loses any trailing colon; the second option's label is
            // collapsed so one caption covers both options.
            option1.LabelText = $@"{L.Instance.__(@"M_CE_SC_AUXILIARY_DEVICE").TrimEnd(':')}";
            option1.OptionText = @"96040-50";
            option2.OptionText = @"96040-75";
            option2.ShowLabel = System.Windows.Visibility.Collapsed;
            
            // Subscribed once in the constructor so every later interface change updates
            // fscControl.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Instrument Overrides

        public override bool InitInstrumentControlData()
        {
            // A false result from either setup call ends initialisation before SetUpCommonLists
            // and PopulateControls run.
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

            // Always zeroed on save, since no control in this dialog maps to a flag.
            SelectedDevice.AttributeFlags = 0;

            // Rebuilding from scratch means the saved list holds at most these two devices, one
            // per checked option, in option order.
            SelectedDevice.AuxiliaryDevices.Clear();
            if (option1.IsChecked == true)
            {
                var aux = new AuxDevice {DeviceCode = (DeviceCode) F96040A_50, AssetNumber = option1.AssetNumber, Name = @"Selmetra 96040A-50"};
                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            if (option2.IsChecked == true)
            {
                var aux = new AuxDevice {DeviceCode = (DeviceCode) F96040A_75, AssetNumber = option2.AssetNumber, Name = @"Selmetra 96040A-75"};
                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            // Returns the shared routine's result, so the caller learns whether the record was
            // stored.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // Registers the main asset number and both option asset numbers, trimmed, regardless
            // of the checkbox states.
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
                    // Each stored entry with a known code checks its option and copies its asset
                    // number; if one code appears twice, the later asset number wins.
                    switch (aux.DeviceCode)
                    {
                        case (DeviceCode) F96040A_50:
                            option1.IsChecked = true;
                            option1.AssetNumber = aux.AssetNumber;
                            break;
                        case (DeviceCode) F96040A_75:
                            option2.IsChecked = true;
                            option2.AssetNumber = aux.AssetNumber;
                            break;
                    }
                }
            }
        }
        

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the current interface on to the FSC control.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

    }
}
