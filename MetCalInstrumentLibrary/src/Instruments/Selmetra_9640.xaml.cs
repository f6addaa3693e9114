/*
 * Backs a WPF configuration panel for a Selmetra 9640 instrument record, with checkboxes for two
 * auxiliary heads, a frequency-counter option and a low-phase-noise option.
 * InitInstrumentControlData hides the low-phase-noise box for other instrument names, prepares the
 * base state and loads the panel. The panel is loaded from SelectedDevice's attribute flags and
 * from its auxiliary-device list, matched by device code. Save refuses to continue unless at least
 * one head is checked; otherwise it stores the common settings, rebuilds the flags and the
 * auxiliary list, and hands the device to SaveInstrument_ForIcm. SetAssets reports all three asset
 * numbers.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_9640.xaml
    /// </summary>
    public partial class Selmetra_9640 : InstrumentBase
    {
        #region constructor, loaded

        /// <summary>
        /// Initializes a new instance of the <see cref="Selmetra_9640"/> class.
        /// </summary>
        public Selmetra_9640() : base()
        {
            this.InitializeComponent();

            //Set the DataContext
            this.DataContext = this;

            // Interface changes are routed to the handler below, which refreshes the FSC control.
            this.interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The enum's default value is Visible, so the checkbox shows unless
        /// InitInstrumentControlData collapses it.
        /// </summary>
        private Visibility _lowPhaseNoiseVisibility;
        public Visibility LowPhaseNoiseVisibility
        {
            get
            {
                return _lowPhaseNoiseVisibility;
            }
            set
            {
                _lowPhaseNoiseVisibility = value;
                this.NotifyPropertyChanged("LowPhaseNoiseVisibility");
            }
        }
        /// <summary>
        /// Option1 stands for the Selmetra9640A_50Aux device and Option2 for the
        /// Selmetra9640A_75Aux device, as both Save and PopulateControls map them.
        /// </summary>
        private bool _option1IsChecked;
        public bool Option1IsChecked
        {
            get
            {
                return _option1IsChecked;
            }
            set
            {
                _option1IsChecked = value;
                this.NotifyPropertyChanged("Option1IsChecked");
            }
        }
        private bool _option2IsChecked;
        public bool Option2IsChecked
        {
            get
            {
                return _option2IsChecked;
            }
            set
            {
                _option2IsChecked = value;
                this.NotifyPropertyChanged("Option2IsChecked");
            }
        }

        private bool _optionFreqCounterIsChecked;
        public bool OptionFreqCounterIsChecked
        {
            get
            {
                return _optionFreqCounterIsChecked;
            }
            set
            {
                _optionFreqCounterIsChecked = value;
                this.NotifyPropertyChanged("OptionFreqCounterIsChecked");
            }
        }
        private bool _optionLowPhaseNoiseIsChecked;
        public bool OptionLowPhaseNoiseIsChecked
        {
            get
            {
                return _optionLowPhaseNoiseIsChecked;
            }
            set
            {
                _optionLowPhaseNoiseIsChecked = value;
                this.NotifyPropertyChanged("OptionLowPhaseNoiseIsChecked");
            }
        }
        #endregion

        #region Setup Instrument Api
        public override bool InitInstrumentControlData()
        {
            // Low Phase Noise is shown only for the "Selmetra 9640A" name, compared
            // case-insensitively; any other instrument name using this panel hides the checkbox.
            if (!this.InstrumentName.Equals("Selmetra 9640A", StringComparison.OrdinalIgnoreCase))
            {
                this.LowPhaseNoiseVisibility = Visibility.Collapsed;
            }

            // A failure here or in the next step returns false, and the panel is left unpopulated.
            if (!this.SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();

            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            // The check runs before anything is written, so a refused save changes no settings on
            // the device.
            if (!Option1IsChecked && !Option2IsChecked)
            {
                MCMessageBox.ShowDialog("E_CE_9640_CONFIG_LVL_HEAD", null);
                return false;
            }

            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);

            this.SaveInterfaceSettings(this.interfacesControl);

            // Starting from zero means only these two options survive a save; any other flag the
            // device had is dropped.
            this.SelectedDevice.AttributeFlags = 0;
            if (this.OptionFreqCounterIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Option_FrequencyCounter;
            }

            if (this.OptionLowPhaseNoiseIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Option_LowPhaseNoise;
            }

            // After clearing, the list holds zero, one or two devices, one per checked head and in
            // head order.
            this.SelectedDevice.AuxiliaryDevices.Clear();
            if (this.Option1IsChecked)
            {
                AuxDevice auxDevice1 = new AuxDevice
                {
                    DeviceCode = DeviceCode.Selmetra9640A_50Aux,
                    AssetNumber = this.option1Asset.AssetNumber,
                    Name = "Selmetra 9640A-50"
                };
                this.SelectedDevice.AuxiliaryDevices.Add(auxDevice1);
            }

            if (this.Option2IsChecked)
            {
                AuxDevice auxDevice2 = new AuxDevice
                {
                    DeviceCode = DeviceCode.Selmetra9640A_75Aux,
                    AssetNumber = this.option2Asset.AssetNumber,
                    Name = "Selmetra 9640A-75"
                };
                this.SelectedDevice.AuxiliaryDevices.Add(auxDevice2);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// All three numbers are added whether or not their heads are checked.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
            AddAsset(this.option1Asset.AssetNumber.Trim());
            AddAsset(this.option2Asset.AssetNumber.Trim());
        }

        #endregion

        #region setup instrument

        private void PopulateControls()
        {
            this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (this.SelectedDevice != null)
            {
                this.OptionFreqCounterIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_FrequencyCounter) != 0;
                // This is loaded from the flags even when the checkbox is hidden, and Save writes
                // it back unchanged.
                this.OptionLowPhaseNoiseIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_LowPhaseNoise) != 0;

                // Devices with other codes are ignored. If a code repeats, the last one's asset
                // number wins. Checkboxes are only ever set to true here, so a head that is
                // missing keeps its current state.
                foreach (AuxDevice auxDev in this.SelectedDevice.AuxiliaryDevices)
                {
                    switch (auxDev.DeviceCode)
                    {
                        case DeviceCode.Selmetra9640A_50Aux:
                            {
                                this.Option1IsChecked = true;
                                this.option1Asset.AssetNumber = auxDev.AssetNumber;
                                break;
                            }
                        case DeviceCode.Selmetra9640A_75Aux:
                            {
                                this.Option2IsChecked = true;
                                this.option2Asset.AssetNumber = auxDev.AssetNumber;
                                break;
                            }
                    }
                }
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Keeps the FSC information in line with the interface selected in interfacesControl.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            //Make sure FSC Info is up to date for remote data.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
