using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Metcal.i18n;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Datron_4200.xaml
    /// </summary>
    public partial class Datron_4200 : InstrumentBase
    {
        #region Public Interface
        public Datron_4200()
        {
            InitializeComponent();

            this.DataContext = this;

            this.interfacesControl.InterfaceChanged += this.InterfacesControl_InterfaceChanged;
        }

        private bool _optionCurrentChecked;
        public bool OptionCurrentChecked
        {
            get { return this._optionCurrentChecked; }
            set { this._optionCurrentChecked = value; this.NotifyPropertyChanged("OptionCurrentChecked"); }
        }

        // Required base class methods and parameters

        /// <summary>
        /// Set up Instrument Config Update smart client page.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // This instrument uses the dialog setup for IEEE-only instruments.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            PopulateControls();

            return true;
        }

        /// <summary>
        /// Write Instrument Config Update data back to the MCC system.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool Save()
        {
            SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            SaveInterfaceSettings(this.interfacesControl);

            // setup the instrument flags for this instrument
            SelectedDevice.AttributeFlags = (DeviceAttribute)6;
            // Every auxiliary device is removed on save, so this instrument is always stored with
            // no auxiliaries.
            SelectedDevice.AuxiliaryDevices.Clear();

            // The Current checkbox maps to the Option14 bit, which is added on top of the base
            // flags set above.
            if (OptionCurrentChecked) { SelectedDevice.AttributeFlags |= DeviceAttribute.Option14; }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Assemble config update list of used assets.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
        }
        #endregion

        #region Private
        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (SelectedDevice != null)
            {
                // The Current box is ticked only when the Option14 bit is set in the stored flags.
                OptionCurrentChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option14) != DeviceAttribute.None;
            }
        }

        /// <summary>
        /// FSC Interface has changed via the interface control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // The FSC information panel follows whichever remote interface is currently selected
            // in the interfaces control.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        #endregion
    }
}
