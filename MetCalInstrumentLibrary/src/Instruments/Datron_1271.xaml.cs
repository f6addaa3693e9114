/*
 * Drives an instrument configuration page whose XAML binds to the option properties here.
 * InitInstrumentControlData loads the setup data, labels the first option by device code and then
 * fills the check boxes from the stored attribute flags. Save stores asset, alias and interface
 * settings, rebuilds the flags from the check boxes and hands the device to the save call.
 * Option2IsChecked governs Option3: clearing it also clears and disables Option3.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Datron_1271.xaml
    /// </summary>
    public partial class Datron_1271 : InstrumentBase
    {
        #region Public Interface
        public Datron_1271()
        {
            InitializeComponent();

            // Bindings in the XAML resolve against this instance, so the Option properties below
            // must be raised through NotifyPropertyChanged to refresh the view.
            this.DataContext = this;

            // Keeps fscControl in step with whichever remote interface the user picks.
            this.interfacesControl.InterfaceChanged += this.InterfacesControl_InterfaceChanged;
        }

        private bool _option1IsChecked;
        public bool Option1IsChecked
        {
            get { return this._option1IsChecked; }
            set { this._option1IsChecked = value; NotifyPropertyChanged("Option1IsChecked"); }
        }

        private string _option1Text;
        public string Option1Text
        {
            get { return this._option1Text; }
            set { this._option1Text = value; NotifyPropertyChanged("Option1Text"); }
        }

        private bool _option2IsChecked;
        public bool Option2IsChecked
        {
            get { return this._option2IsChecked; }
            set 
            { 
                this._option2IsChecked = value;
                NotifyPropertyChanged("Option2IsChecked");
                // Option3 is only usable while Option2 is on, and Option3IsEnabled changes only
                // here. Unchecking Option2 forces Option3 off and disables it, while checking
                // Option2 enables Option3 but leaves it unchecked.
                if (value == false)
                {
                    Option3IsChecked = false;
                    Option3IsEnabled = false;
                }
                else
                {
                    Option3IsEnabled = true;
                }
            }
        }

        private bool _option3IsChecked;
        public bool Option3IsChecked
        {
            get { return this._option3IsChecked; }
            set { this._option3IsChecked = value; NotifyPropertyChanged("Option3IsChecked"); }
        }

        private bool _option3IsEnabled;
        public bool Option3IsEnabled
        {
            get { return this._option3IsEnabled; }
            set { this._option3IsEnabled = value; NotifyPropertyChanged("Option3IsEnabled"); }
        }

        // Required base class methods and parameters

        /// <summary>
        /// Set up Instrument Config Update smart client page.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool InitInstrumentControlData()
        {
            // Either setup step failing returns false before the lists or controls are touched.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();

            // For example, device code DATRON_PR1281 gives the label "Option 10 or 12" and any
            // other code gives "Option 10". Both cases map to the same Option10or12 flag in Save
            // and PopulateControls.
            Option1Text = Zaltevik.Instruments.GetDeviceCode(InstrumentName) == DeviceCode.DATRON_PR1281 ? "Option 10 or 12" : "Option 10";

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
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            // The flags were just reset to None, so unchecked options end up cleared. For example,
            // Option1 and Option3 checked gives Option10or12 | Option14.
            if (Option1IsChecked) { SelectedDevice.AttributeFlags |= DeviceAttribute.Option10or12; }
            if (Option2IsChecked) { SelectedDevice.AttributeFlags |= DeviceAttribute.Option11; }
            if (Option3IsChecked) { SelectedDevice.AttributeFlags |= DeviceAttribute.Option14; }

            // The page's save result is whatever this call returns.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Assemble config update list of used assets.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            // Only the main asset is listed, because this instrument has no auxiliary sensors.
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
        }
        #endregion

        #region Private
        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            // With no device the check boxes keep their current values.
            if (SelectedDevice != null)
            {
                this.Option1IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option10or12) != DeviceAttribute.None;
                // Option2 is applied before Option3, so the Option3 value read from the flags is
                // the one that remains.
                this.Option2IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option11) != DeviceAttribute.None;
                this.Option3IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Option14) != DeviceAttribute.None;
            }
        }

        /// <summary>
        /// FSC Interface has changed via the interface control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Each interface change pushes the newly current interface to fscControl.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        #endregion
    }
}
