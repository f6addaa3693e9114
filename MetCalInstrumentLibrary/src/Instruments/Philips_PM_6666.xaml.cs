/*
 * Configuration dialog code for an instrument with one option checkbox, stored as the
 * PowerMeter_AutoZero attribute flag. InitInstrumentControlData runs the IEEE-only common dialog
 * setup and loads the device into the controls. Save writes the flag back and stores the device
 * through Zaltevik.Instruments, and SetAssets records only the instrument's own asset number.
 * Changing the remote interface refreshes the fsc control.
 */
using Selmetra.Calibration.Communications;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Philips_PM_6666.xaml
    /// </summary>
    public partial class Philips_PM_6666 : InstrumentBase
    {
        private bool _option1IsChecked;

        public Philips_PM_6666()
        {
            InitializeComponent();
            DataContext = this;
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;

        }

        #region Properties

        public bool Option1IsChecked
        {
            get => _option1IsChecked;
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged(nameof(Option1IsChecked));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false at the first failed setup step, and populates the controls only once both
        /// setup calls succeed.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if(!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if(!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();
            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            this.SaveInterfaceSettings(this.interfacesControl);
            // Resetting the flags to 0 first means an unchecked Option1 clears
            // PowerMeter_AutoZero, and no other bit survives the save.
            this.SelectedDevice.AttributeFlags = 0;

            if (this.Option1IsChecked)
            {
                this.SelectedDevice.AttributeFlags |= Selmetra.Calibration.Metcal.Instruments.Enums.DeviceAttribute.PowerMeter_AutoZero;
            }

            // Save returns whatever this store call returns.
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

        }

        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (this.SelectedDevice != null)
            {
                // The checkbox is set from the bit in both directions, so a device without
                // PowerMeter_AutoZero shows it unchecked.
                this.Option1IsChecked = (this.SelectedDevice.AttributeFlags & Selmetra.Calibration.Metcal.Instruments.Enums.DeviceAttribute.PowerMeter_AutoZero) != 0;
            }
        }

        #endregion

        #region Event Handlers

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
