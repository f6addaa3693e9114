/*
 * Configuration dialog for the PM 6690 counter. The user chooses one of three input-range options,
 * and the dialog stores it as an OPT_B flag on the selected device. InitInstrumentControlData
 * performs the shared setup, fills a fixed option list with none as the default, then restores the
 * stored choice from the device flags. Save turns the selection back into a flag and returns the
 * shared save result. Interface changes update the FSC control.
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
    /// Interaction logic for Selmetra_PM_6690.xaml
    /// </summary>
    public partial class Selmetra_PM_6690 : InstrumentBase
    {
        // Selmetra 6690 - Option
        private const string _opt6XX = "PM 6690/6xx (100 MHz - 3 GHz)";
        /// <summary>
        /// Save and PopulateControls compare against these exact texts, so they must stay distinct.
        /// </summary>
        private const string _opt7XX = "PM 6690/7xx (200 MHz - 8 GHz)";
        private const string _opt8XX = "PM 6690/8xx (200 MHz - 20 GHz)";

        private ObservableCollection<string> _availableOptions;
        private string _selectedOption;
        private string _optionLabel;

        public Selmetra_PM_6690()
        {
            InitializeComponent();

            DataContext = this;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;    // monitor interface changes
        }

        public string SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // A null value is stored as "-1", which matches no option, so Save can still call
                // Equals and adds no flag.
                _selectedOption = value ?? "-1";

                NotifyPropertyChanged("SelectedOption");
            }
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
            set
            {
                _optionLabel = value;
                NotifyPropertyChanged("OptionLabel");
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

            // Running this before PopulateControls lets the restored flag replace the none default
            // rather than be replaced by it.
            SetDropDownOptions();

            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // The flags are reset to None and at most one option flag is added. _opt6XX maps to
            // OPT_B1, _opt7XX to OPT_B2 and _opt8XX to OPT_B4, and PopulateControls reads back the
            // same pairs.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (SelectedOption.Equals(_opt6XX))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_B1;
            else if (SelectedOption.Equals(_opt7XX))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_B2;
            else if (SelectedOption.Equals(_opt8XX))
                SelectedDevice.AttributeFlags |= DeviceAttribute.OPT_B4;

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            // After ClearAssets, the trimmed asset number is the only asset recorded.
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
                // The checks run in B1, B2, B4 order and the first hit wins, so a device with both
                // OPT_B2 and OPT_B4 shows _opt7XX. With no B flag it shows none.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_B1) == DeviceAttribute.OPT_B1)
                    SelectedOption = _opt6XX;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_B2) == DeviceAttribute.OPT_B2)
                    SelectedOption = _opt7XX;
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.OPT_B4) == DeviceAttribute.OPT_B4)
                    SelectedOption = _opt8XX;
                else
                    SelectedOption = _englishNone;
            }
        }

        // Populate options drop down list
        private void SetDropDownOptions()
        {
            // Unlike the other counters, every instrument name gets the same none-plus-three list.
            AvailableOptions = new ObservableCollection<string> { _englishNone,
                                                                   _opt6XX,
                                                                   _opt7XX,
                                                                   _opt8XX };

            // The channel C label comes from the localized key, run through the i18nRemoveColon
            // converter.
            OptionLabel = new i18nRemoveColon().Convert(null,null,L.Instance.__("M_CE_SC_CHANNEL_C"),null).ToString();

            // Set None as default
            SelectedOption = _englishNone;
        }

        #endregion
    }
}
