/*
 * Configuration dialog for the Agilent 53131 family. The user picks one input-channel option from
 * a drop-down, and the dialog stores that choice as a single option flag on the selected device.
 * InitInstrumentControlData runs the shared setup, then builds the option list with its default,
 * then reads the device's stored flags back into SelectedOption. Save reverses this by turning
 * SelectedOption into a flag before handing the device to the shared save routine. An
 * interface-change handler keeps the FSC control in step with the remote interface.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;
using Metcal.i18n;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Agilent_53131.xaml
    /// </summary>
    public partial class Agilent_53131 : InstrumentBase
    {
        // Agilent 53131 - Option
        private const string _opt15 = "Opt. 015 (100 MHz to 1.5 GHz)";
        /// <summary>
        /// Save and PopulateControls both compare SelectedOption against these display strings, so
        /// each text must stay distinct for the flag mapping to hold.
        /// </summary>
        private const string _opt30 = "Opt. 030 (100 MHz to 3 GHz)";
        private const string _opt50 = "Opt. 050 (200 MHz to 5 GHz)";
        private const string _opt124 = "Opt. 124 (200 MHz to 12.4 GHz)";

        private ObservableCollection<string> _availableOptions;
        private string _selectedOption;
        private string _optionLabel;

        public Agilent_53131()
        {
            InitializeComponent();

            // Binding the control to itself lets the XAML resolve AvailableOptions, OptionLabel
            // and SelectedOption directly on this class.
            DataContext = this;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;    // monitor interface changes
        }

        public ObservableCollection<string> AvailableOptions
        {
            get { return _availableOptions; }
            private set
            {
                _availableOptions = value;
                NotifyPropertyChanged("AvailableOptions");
            }
        }

        public string OptionLabel
        {
            get { return _optionLabel; }
            private set
            {
                _optionLabel = value;
                NotifyPropertyChanged("OptionLabel");
            }
        }

        public string SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // A null selection becomes "-1". That matches no option constant, so
                // SelectedOption.Equals in Save still runs and stores no option flag.
                _selectedOption = value ?? "-1";

                NotifyPropertyChanged("SelectedOption");
            }
        }

        #region Overrides

        public override bool InitInstrumentControlData()
        {
            //Get Parent Handle before we do any UI manipulation.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            //Sets up Instrument name, asset, barcode, aliases...
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();

            // This must run before PopulateControls. It resets the selection to none, and
            // PopulateControls then replaces that default with the option held in the device's
            // flags; in the reverse order every edited device would show none.
            SetDropDownOptions();

            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Resetting to None drops any flag the device already carried, and the else-if chain
            // then adds at most one option flag. For example, choosing _opt30 leaves exactly
            // OPT_D2, while the none entry leaves None.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (SelectedOption.Equals(_opt15))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_D1;
            else if (SelectedOption.Equals(_opt30))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_D2;
            else if (SelectedOption.Equals(_opt50))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_D3;
            else if (SelectedOption.Equals(_opt124))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_D4;

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            // Because the list is cleared first, it holds only this one trimmed asset number after
            // each call.
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }

        #endregion

        #region Event Handlers

        // Update FSC control based on remote interface changes
        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion

        #region Private Methods

        // Populate all controls
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // Flags are tested in D1 to D4 order and the first match wins, so a device with
                // both OPT_D2 and OPT_D3 shows _opt30. When SelectedDevice is null, the default
                // from SetDropDownOptions stays.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_D1) == DeviceAttribute.OPT_D1)
                    SelectedOption = _opt15;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_D2) == DeviceAttribute.OPT_D2)
                    SelectedOption = _opt30;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_D3) == DeviceAttribute.OPT_D3)
                    SelectedOption = _opt50;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_D4) == DeviceAttribute.OPT_D4)
                    SelectedOption = _opt124;
                else
                    SelectedOption = _englishNone;
            }
        }

        // Populate options drop down list
        private void SetDropDownOptions()
        {
            // Only the exact name "Agilent 53181A" gets the 1.5 GHz entry and the channel 2 label.
            // Every other name gets the list without _opt15 and the channel 3 label.
            if (InstrumentName == "Agilent 53181A")
            {
                AvailableOptions = new ObservableCollection<string> { _englishNone,
                                                                      _opt15,
                                                                      _opt30,
                                                                      _opt50,
                                                                      _opt124 };
                // The label is the localized text for the key, run through the i18nRemoveColon
                // converter and turned into a string.
                OptionLabel = new i18nRemoveColon().Convert(null, null, L.Instance.__("M_CE_SC_CHANNEL_2"), null).ToString();
            }
            else
            {
                AvailableOptions = new ObservableCollection<string> { _englishNone,
                                                                      _opt30,
                                                                      _opt50,
                                                                      _opt124 };
                OptionLabel = new i18nRemoveColon().Convert(null, null, L.Instance.__("M_CE_SC_CHANNEL_3"), null).ToString();
            }

            // Set None as default
            SelectedOption = _englishNone;
        }

        #endregion
    }
}
