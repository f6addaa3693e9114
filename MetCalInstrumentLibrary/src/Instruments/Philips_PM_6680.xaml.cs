/*
 * Configuration dialog for the Philips PM 6680 counters. The user chooses one channel-C prescaler
 * option, and the dialog stores it as one of the OPT_A flags on the selected device.
 * InitInstrumentControlData runs the shared setup, fills the drop-down according to the instrument
 * name, defaults it to none, then restores the stored choice from the device flags. Save clears
 * the flags and sets the flag matching SelectedOption before calling the shared save routine.
 * Remote-interface changes are forwarded to the FSC control.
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
    /// Interaction logic for Philips_PM_6680.xaml
    /// </summary>
    public partial class Philips_PM_6680 : InstrumentBase
    {
        // Philips 6680 - Option
        private const string _opt1 = "PM 9621 (0.07 - 1.3 GHz)";
        /// <summary>
        /// These strings are both the drop-down text and the values Save matches against, so they
        /// must stay unique.
        /// </summary>
        private const String _opt2 = "PM 9624 (0.10 - 2.7 GHz)";
        private const String _opt3 = "PM 9625 (0.15 - 4.2 GHz)";
        private const string _opt4 = "PM 9638 (0.30 - 8.0 GHz)";

        private ObservableCollection<string> _availableOptions;
        private string _selectedOption;
        private string _optionLabel;

        public Philips_PM_6680()
        {
            InitializeComponent();

            // The XAML bindings resolve against this instance, so the property names passed to
            // NotifyPropertyChanged must match the bound paths.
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
                // Mapping null to "-1" keeps SelectedOption non-null, so SelectedOption.Equals in
                // Save never runs on null, and "-1" selects no flag.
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

            // The option list and its none default are set here, before PopulateControls overrides
            // the selection from the stored flags.
            SetDropDownOptions();

            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Clearing first means a saved device carries only the single OPT_A flag chosen here,
            // or none at all.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (SelectedOption.Equals(_opt1))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_A1;
            else if (SelectedOption.Equals(_opt2))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_A2;
            else if (SelectedOption.Equals(_opt3))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_A3;
            else if (SelectedOption.Equals(_opt4))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_A4;

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            // Clearing first leaves the trimmed asset number from assetInfoControl as the only
            // asset.
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }

        #endregion

        #region Event Handlers

        // Update FSC control based on remote interface changes
        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // The FSC control is refreshed with the interface now selected, so its details follow
            // every switch.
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
                // The first set flag in A1 to A4 order decides the selection. For example, OPT_A3
                // alone gives _opt3, and no A flag gives the none entry.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_A1) == DeviceAttribute.OPT_A1)
                    SelectedOption = _opt1;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_A2) == DeviceAttribute.OPT_A2)
                    SelectedOption = _opt2;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_A3) == DeviceAttribute.OPT_A3)
                    SelectedOption = _opt3;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_A4) == DeviceAttribute.OPT_A4)
                    SelectedOption = _opt4;
                else
                    SelectedOption = _englishNone;
            }
        }

        // Populate options drop down list
        private void SetDropDownOptions()
        {
            // Set up drop down option label
            OptionLabel = new i18nRemoveColon().Convert(null,null,L.Instance.__("M_CE_SC_CHANNEL_C"),null).ToString();

            // PM 6680 lists _opt1 to _opt3, while PM 6681 and PM 6685 add _opt4. For any other
            // name, AvailableOptions is left unchanged, which is still null on first setup.
            if (InstrumentName == "Philips PM 6680")
                AvailableOptions = new ObservableCollection<string> { _englishNone,
                                                                      _opt1,
                                                                      _opt2,
                                                                      _opt3 };
            else if (InstrumentName == "Philips PM 6681" ||
                     InstrumentName == "Philips PM 6685")
                AvailableOptions = new ObservableCollection<string> { _englishNone,
                                                                      _opt1,
                                                                      _opt2,
                                                                      _opt3,
                                                                      _opt4 };

            // Set None as default
            SelectedOption = _englishNone;
        }

        #endregion
    }
}
