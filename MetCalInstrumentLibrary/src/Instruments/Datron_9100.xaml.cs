/*
 * Backs a WPF configuration panel for a Datron 9100 instrument record, binding its checkboxes and
 * scope-option list to properties on the same object. InitInstrumentControlData prepares the base
 * state, fills the scope list with a default, and then loads the panel from SelectedDevice's
 * attribute flags and auxiliary devices. Save works the other way: it stores the asset, alias and
 * interface settings, rebuilds AttributeFlags and the auxiliary-device list from the properties,
 * and passes the device to SaveInstrument_ForIcm. SetAssets reports the main and option asset
 * numbers, and the interface-changed handler keeps the FSC control in step with the chosen
 * interface.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System;
using System.Collections.ObjectModel;
using System.Linq;


namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Datron_9100.xaml
    /// </summary>
    public partial class Datron_9100 : InstrumentBase
    {
        #region constructor, loaded

        /// <summary>
        /// Initializes a new instance of the <see cref="Datron_9100"/> class.
        /// </summary>
        public Datron_9100() : base()
        {
            // InitializeComponent creates the named XAML controls, so it must run before
            // interfacesControl is used below.
            this.InitializeComponent();

            //Set the DataContext
            this.DataContext = this;

            // Each interface change is forwarded to InterfacesControl_InterfaceChanged, which
            // refreshes the FSC control.
            this.interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion

        #region Constants
        /// <summary>
        /// These strings are both the entries in the scope list and the values matched in Save and
        /// PopulateControls, so the list and the stored flags stay tied to the same text.
        /// </summary>
        private const string _scopeOption250MHz = "Option 250 (250 MHz)";
        private const string _scopeOption600MHz = "Option 600 (600 MHz)";
        #endregion

        #region properties
        private bool _optionPowerIsChecked;
        public bool OptionPowerIsChecked
        {
            get
            {
                return _optionPowerIsChecked;
            }
            set
            {
                _optionPowerIsChecked = value;
                this.NotifyPropertyChanged("OptionPowerIsChecked");
            }
        }

        private bool _optionResistanceIsChecked;
        public bool OptionResistanceIsChecked
        {
            get
            {
                return _optionResistanceIsChecked;
            }
            set
            {
                _optionResistanceIsChecked = value;
                this.NotifyPropertyChanged("OptionResistanceIsChecked");
            }
        }

        private ObservableCollection<string> _availableScopeOptions;
        public ObservableCollection<string> AvailableScopeOptions
        {
            get
            {
                return _availableScopeOptions;
            }
            private set
            {
                _availableScopeOptions = value;
                this.NotifyPropertyChanged("AvailableScopeOptions");
            }
        }

        private string _selectedScopeOption;
        public string SelectedScopeOption
        {
            get
            {
                return _selectedScopeOption;
            }
            set
            {
                // Null becomes "-1", so the Equals calls in Save never run on null; "-1" matches
                // neither scope constant, so no scope flag is saved.
                _selectedScopeOption = value != null ? value : "-1";
                this.NotifyPropertyChanged("SelectedScopeOption");
            }
        }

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
        #endregion

        #region Setup Instrument Api
        /// <summary>
        /// Each step runs only if the one before it succeeded; the first failure returns false and
        /// skips the rest.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            //Init the base fields so they are available for the following method calls
            if (!this.SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();

            // This has to come before PopulateControls, because SetScopeOptions resets the
            // selection to the default and would overwrite a scope option loaded from the device.
            this.SetScopeOptions();

            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);

            this.SaveInterfaceSettings(this.interfacesControl);

            // Flags are rebuilt from zero, so an option that was cleared on the panel is also
            // removed from the device.
            this.SelectedDevice.AttributeFlags = 0;
            // The selection equals at most one constant, so at most one scope flag is set; the
            // default entry adds neither.
            if (SelectedScopeOption.Equals(_scopeOption250MHz, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Scope250;
            }
            else if (SelectedScopeOption.Equals(_scopeOption600MHz, StringComparison.InvariantCultureIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Scope600;
            }

            if (OptionPowerIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Power;
            }
            if (OptionResistanceIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Option_Resistance;
            }

            // The list is cleared and refilled, so a saved device carries either no auxiliary
            // device or exactly one.
            this.SelectedDevice.AuxiliaryDevices.Clear();
            if (Option1IsChecked)
            {
                // The code is always written as DatronOption200, so a device that was loaded with
                // Datron1200_200A is stored as DatronOption200 once it is saved again.
                AuxDevice auxDevice1 = new AuxDevice
                {
                    DeviceCode = DeviceCode.DatronOption200,
                    AssetNumber = this.option1Asset.AssetNumber,
                    Name = "Datron 9100 Opt200"
                };
                this.SelectedDevice.AuxiliaryDevices.Add(auxDevice1);
            }
            
            return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
            // The option asset number is added even when Option1IsChecked is false.
            AddAsset(this.option1Asset.AssetNumber.Trim());
        }

        #endregion

        #region setup instrument

        private void PopulateControls()
        {
            this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (this.SelectedDevice != null)
            {

                // The 250 MHz flag is tested first, so if both scope flags are set the panel shows
                // 250 MHz; if neither is set, the default chosen in SetScopeOptions stays.
                if ((this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_Scope250) != 0)
                {
                    SelectedScopeOption = _scopeOption250MHz;
                }
                else if ((this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_Scope600) != 0)
                {
                    SelectedScopeOption = _scopeOption600MHz;
                }

                this.OptionPowerIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_Power) != 0;
                this.OptionResistanceIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Option_Resistance) != 0;

                // Only the first auxiliary device is checked; any later ones never set the option
                // checkbox.
                AuxDevice optionDevice = this.SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                if (optionDevice != null &&
                    ((optionDevice.DeviceCode == DeviceCode.DatronOption200) || (optionDevice.DeviceCode == DeviceCode.Datron1200_200A)))
                {
                    this.Option1IsChecked = true;
                    this.option1Asset.AssetNumber = optionDevice.AssetNumber;
                }
            }
        }

        private void SetScopeOptions()
        {
            this.AvailableScopeOptions = new ObservableCollection<string>
                                             {
                                                 _englishNone,
                                                 _scopeOption250MHz,
                                                 _scopeOption600MHz
                                             };
            // This default is what Save sees when no option is loaded or picked, and it produces
            // no scope flag.
            this.SelectedScopeOption = _englishNone;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// The newly selected interface is passed on so the FSC control reflects the remote
        /// connection.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            //Make sure FSC Info is up to date for remote data.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
