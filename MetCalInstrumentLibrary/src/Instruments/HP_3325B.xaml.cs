/*
 * Configuration dialog code for a source with a rear input option. InitInstrumentControlData
 * prepares the dialog through the base class and Zaltevik.Instruments and loads the device into
 * the controls. Save writes the checkbox back as a device attribute flag and stores the device,
 * and SetAssets records only the instrument's own asset number. Changing the remote interface
 * refreshes the fsc control.
 */
using Selmetra.Calibration.Communications;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for HP_3325B.xaml
    /// </summary>
    public partial class HP_3325B : InstrumentBase
    {
        private bool _rearInputOption1IsChecked;

        public HP_3325B()
        {
            InitializeComponent();
            DataContext = this;
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Properties

        public bool RearInputOption1IsChecked
        {
            get => _rearInputOption1IsChecked;
            set
            {
                _rearInputOption1IsChecked = value;
                NotifyPropertyChanged(nameof(RearInputOption1IsChecked));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stops with false at the first setup call that fails; lists are set up and controls
        /// populated only after both calls succeed.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if(!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if(!Zaltevik.Instruments.SetupInstrumentDialog_HP325BForIcm(this.IsEditing, this.SelectedDevice))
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
            // Flags are reset before the checkbox is applied, so an unchecked box clears
            // Source_RearInput and any other bit the device carried is dropped.
            this.SelectedDevice.AttributeFlags = 0;

            if (this.RearInputOption1IsChecked)
            {
                this.SelectedDevice.AttributeFlags |= Selmetra.Calibration.Metcal.Instruments.Enums.DeviceAttribute.Source_RearInput;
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
                // The checkbox follows the bit both ways: it is set when Source_RearInput is
                // present and cleared when it is not.
                this.RearInputOption1IsChecked = (this.SelectedDevice.AttributeFlags & Selmetra.Calibration.Metcal.Instruments.Enums.DeviceAttribute.Source_RearInput) != 0;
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
