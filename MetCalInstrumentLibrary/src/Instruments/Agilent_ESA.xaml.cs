/*
 * Provides the configuration panel for a family of eight spectrum analyzer models, converting
 * between the device's attribute flags and a model picker plus six option check boxes.
 * InitInstrumentControlData must run first: after both setup checks pass it fills the common
 * lists, builds the model list with a default, and then PopulateControls decodes SelectedDevice's
 * flags into the bound properties. The property setters keep the options consistent: the selected
 * model decides whether the first option group is enabled, and Option4 gates Option7. Save writes
 * asset, alias and interface settings, rebuilds AttributeFlags from the current selections in
 * SaveAttributes, and then persists the device. Interface changes in the interfaces control are
 * passed on to the FSC control.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;
using Selmetra.Calibration.Communications;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Agilent_ESA.xaml
    /// </summary>
    public partial class Agilent_ESA : InstrumentBase
    {
        //Available models
        const string _e4401b = "E4401B";
        const string _e4402b = "E4402B";
        const string _e4403b = "E4403B";
        const string _e4404b = "E4404B";
        const string _e4405b = "E4405B";
        const string _e4407b = "E4407B";
        const string _e4408b = "E4408B";
        const string _e4411b = "E4411B";

        // NOTE: This file has been hard coded to handle the E4403 and E4408.  If more options are added things need to change here

        const int MODEL_OPTION = 0;

        private bool option1IsChecked;
        private bool option2IsChecked;
        private bool option4IsChecked;
        private bool option5IsChecked;
        private bool option6IsChecked;
        private bool option7IsChecked;
        /// <summary>
        /// True while the selected model is E4401B, E4402B, E4404B, E4405B or E4407B; the
        /// SelectedModel setter recomputes it after each change.
        /// </summary>
        private bool optionGroup1IsEnabled;
        /// <summary>
        /// Derived state: Option7 may be used only when the first option group is enabled and
        /// Option4 is checked.
        /// </summary>
        private bool option7IsEnabled;
        private ObservableCollection<string> availableModels;
        /// <summary>
        /// Holds "-1" instead of null, so string comparisons on the selected model never see a
        /// null.
        /// </summary>
        private string selectedModelOption;

        public Agilent_ESA()
        {
            InitializeComponent();
            // The XAML bindings resolve against this instance, so every property below must raise
            // PropertyChanged for the check boxes and picker to update.
            DataContext = this;
            interfacesControl.InterfaceChanged += this.InterfacesControl_InterfaceChanged;
        }

        #region Properties
        /// <summary>
        /// Set once by SetModelOptions; replacing the whole collection raises the change
        /// notification that the picker binds to.
        /// </summary>
        public ObservableCollection<string> AvailableModels
        {
            get
            {
                return availableModels;
            }
            private set
            {
                availableModels = value;
                NotifyPropertyChanged("AvailableModels");
            }
        }

        /// <summary>
        /// Each option property raises PropertyChanged with its own name; that string must match
        /// the property name or the bound check box will not refresh.
        /// </summary>
        public bool Option1IsChecked
        {
            get
            {
                return this.option1IsChecked;
            }
            set
            {
                this.option1IsChecked = value;
                NotifyPropertyChanged("Option1IsChecked");
            }
        }

        public bool Option2IsChecked
        {
            get
            {
                return this.option2IsChecked;
            }
            set
            {
                this.option2IsChecked = value;
                NotifyPropertyChanged("Option2IsChecked");
            }
        }

        public bool Option4IsChecked
        {
            get
            {
                return this.option4IsChecked;
            }
            set
            {
                this.option4IsChecked = value;
                NotifyPropertyChanged("Option4IsChecked");
                // Example: with E4402B selected (group enabled) and Option4 set true, Option7
                // becomes enabled; setting Option4 false disables Option7 and also unchecks it, so
                // no stale Option7 flag is saved.
                Option7IsEnabled = (OptionGroup1IsEnabled && Option4IsChecked);
                if (!Option7IsEnabled)
                {
                    Option7IsChecked = false;
                }
            }
        }

        public bool Option5IsChecked
        {
            get
            {
                return this.option5IsChecked;
            }
            set
            {
                this.option5IsChecked = value;
                NotifyPropertyChanged("Option5IsChecked");
            }
        }

        public bool Option6IsChecked
        {
            get
            {
                return this.option6IsChecked;
            }
            set
            {
                this.option6IsChecked = value;
                NotifyPropertyChanged("Option6IsChecked");
            }
        }

        public bool Option7IsChecked
        {
            get
            {
                return this.option7IsChecked;
            }
            set
            {
                this.option7IsChecked = value;
                NotifyPropertyChanged("Option7IsChecked");
            }
        }

        public bool Option7IsEnabled
        {
            get
            {
                return this.option7IsEnabled;
            }
            set
            {
                this.option7IsEnabled = value;
                NotifyPropertyChanged("Option7IsEnabled");
            }
        }

        public bool OptionGroup1IsEnabled
        {
            get
            {
                return this.optionGroup1IsEnabled;
            }
            set
            {
                this.optionGroup1IsEnabled = value;
                NotifyPropertyChanged("OptionGroup1IsEnabled");
            }
        }

        public string SelectedModel
        {
            get
            {
                return this.selectedModelOption;
            }
            set
            {
                // selectedModelOption is assigned only further down, so this checks the previous
                // model, while IsGroup1Item checks the incoming value.
                if (IsCurrentlyGroup1())
                {
                    if (!IsGroup1Item(value))
                    {
                        // Moving from a group-1 model to any other model clears options 1, 2, 5, 6
                        // and 7 and disables 7; Option4 keeps its value. Example: E4402B to
                        // E4403B.
                        Option1IsChecked = false;
                        Option2IsChecked = false;
                        Option5IsChecked = false;
                        Option6IsChecked = false;
                        Option7IsChecked = false;
                        Option7IsEnabled = false;
                    }
                }
                else
                {
                    if (IsGroup1Item(value))
                    {
                        // Moving into group 1 with Option4 already checked re-enables Option7.
                        // Example: E4411B to E4401B with Option4 on.
                        if (Option4IsChecked)
                        {
                            Option7IsEnabled = true;
                        }
                    }
                }

                // A null selection becomes "-1", which matches no model, so the group test fails
                // and SaveAttributes sets no model flags.
                this.selectedModelOption = value ?? "-1";
                NotifyPropertyChanged("SelectedModel");
                // Must run after the assignment above so the group state reflects the new model.
                this.OptionGroup1IsEnabled = IsCurrentlyGroup1();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepare the Agilent ESA instrument control tool so it can be displayed.
        /// </summary>
        /// <returns>True if data retrieval succeeds, false otherwise.</returns>
        public override bool InitInstrumentControlData()
        {
            // Either setup failure returns false before any list or control is filled.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            //Set up the common lists
            this.SetUpCommonLists();

            //Set up the list for the model picker
            SetModelOptions();

            //Populate the controls
            this.PopulateControls();
            // At this point SetModelOptions has set the default E4411B, and PopulateControls has
            // replaced it from the device flags whenever a device is selected.
            return true;
        }

        /// <summary>
        /// This method will get the data from the user control, validate it, and save it to the selected device.
        /// </summary>
        /// <returns>True if save is successful, false otherwise.</returns>
        public override bool Save()
        {
            //Save asset and alias settings
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);

            //Save interface settings data
            this.SaveInterfaceSettings(this.interfacesControl);

            //Save attributes
            this.SaveAttributes();

            // All three writes above must reach SelectedDevice before this call persists it; its
            // result becomes the result of Save.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Get the list of assets for this instrument
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            // Only the instrument's own asset number is registered.
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the stored selection, so inside the SelectedModel setter it reports the model
        /// being replaced.
        /// </summary>
        bool IsCurrentlyGroup1()
        {
            return this.SelectedModel == _e4401b || this.SelectedModel == _e4402b || this.SelectedModel == _e4404b || this.SelectedModel == _e4405b || this.SelectedModel == _e4407b;
        }

        /// <summary>
        /// Same model set as IsCurrentlyGroup1 but tests an argument; the two lists have to stay
        /// identical for the setter's transitions to be symmetric.
        /// </summary>
        bool IsGroup1Item(string model)
        {
            return model == _e4401b || model == _e4402b || model == _e4404b || model == _e4405b || model == _e4407b;
        }

        /// <summary>
        /// Populate the controls using the Reference Device
        /// </summary>
        void PopulateControls()
        {
            // Common controls are filled even without a device; the model and option decoding
            // below needs SelectedDevice.
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (SelectedDevice != null)
            {
                // Figure out model number
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Support30GhzPreAmp) != 0)
                {
                    // Preamp flags are tested in order and the first match wins; ESAOption1H67
                    // then splits each pair. Example: Support30GhzPreAmp with ESAOption1H67 gives
                    // E4402B, without it E4403B.
                    SelectedModel = ((SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1H67) != 0) ? _e4402b : _e4403b;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.SupportHardware50GHzPreAmp) != 0)
                {
                    // E4404B and E4405B are identified by their preamp flag alone; ESAOption1H67
                    // is not consulted, although SaveAttributes always sets it for them.
                    SelectedModel = _e4404b;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.SupportHardware110GHzPreAmp) != 0)
                {
                    SelectedModel = _e4405b;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.Support40GhzMWPreAmp) != 0)
                {
                    SelectedModel = ((SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1H67) != 0) ? _e4407b : _e4408b;
                }
                else
                {
                    // No preamp flag: ESAOption1H67 means E4401B, otherwise E4411B, which matches
                    // the flagless value SaveAttributes writes for E4411B.
                    SelectedModel = ((SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1H67) != 0) ? _e4401b : _e4411b;
                }

                // Setting SelectedModel first fixes OptionGroup1IsEnabled before the options are
                // applied; Option4 must precede Option7, because the Option4 setter can clear
                // Option7, and the stored Option7 flag is then restored.
                Option1IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1toz) != 0;
                Option2IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1tp5) != 0;
                Option4IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1toi) != 0;
                Option5IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1toh) != 0;
                Option6IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1to1) != 0;
                Option7IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ESAOption1tn1) != 0;
            }            
        }

        /// <summary>
        /// Save the attributes fro this instrument
        /// </summary>
        void SaveAttributes()
        {
            bool hasP30Ghz = false;
            bool hasP50Ghz = false;
            bool hasP110Ghz = false;
            bool hasP40GhzMW = false;
            bool hasP40Ghz = false;

            // Flags are rebuilt from zero, so any flag not set below is dropped from the device.
            SelectedDevice.AttributeFlags = 0;

            // SelectedModel is never null here because of the "-1" substitution; "-1" and E4411B
            // match no branch and add no model flag.
            if (SelectedModel.Equals(_e4401b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1H67;
            }
            else if (SelectedModel.Equals(_e4402b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1H67 | DeviceAttribute.Support30GhzPreAmp;
                hasP30Ghz = true;
            }
            else if (SelectedModel.Equals(_e4403b))
            {
                // E4403B and E4408B carry only their preamp flag and leave every hasP variable
                // false, so they never receive UsePreAmpForDC.
                SelectedDevice.AttributeFlags |= DeviceAttribute.Support30GhzPreAmp;
            }
            else if (SelectedModel.Equals(_e4404b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1H67 | DeviceAttribute.SupportHardware50GHzPreAmp;
                hasP50Ghz = true;
            }
            else if (SelectedModel.Equals(_e4405b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1H67 | DeviceAttribute.SupportHardware110GHzPreAmp;
                hasP110Ghz = true;
            }
            else if (SelectedModel.Equals(_e4407b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1H67 | DeviceAttribute.Support40GhzMWPreAmp;
                hasP40GhzMW = true;
            }
            else if (SelectedModel.Equals(_e4408b))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Support40GhzMWPreAmp;
            }

            if (Option1IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1toz;
            }

            if (Option2IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1tp5;
            }

            if (Option4IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1toi;
            }

            if (Option5IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1toh;
            }

            if (Option6IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1to1;
            }

            if (Option7IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ESAOption1tn1;
                // Option7 is the condition that lets E4402B and E4407B use the preamp for DC.
                hasP40Ghz = true;
            }

            // E4402B and E4407B get UsePreAmpForDC only with Option7, E4404B and E4405B always get
            // it, and other models never do. Example: E4407B with Option7 saves ESAOption1H67,
            // Support40GhzMWPreAmp, ESAOption1tn1 and UsePreAmpForDC.
            if (hasP30Ghz || hasP40GhzMW)
            {
                if (hasP40Ghz)
                {
                    SelectedDevice.AttributeFlags |= DeviceAttribute.UsePreAmpForDC;
                }
            }
            else
            {
                if (hasP50Ghz || hasP110Ghz)
                {
                    SelectedDevice.AttributeFlags |= DeviceAttribute.UsePreAmpForDC;
                }
            }
        }

        /// <summary>
        /// Set the model option the instrument
        /// </summary>
        void SetModelOption()
        {
            // Maps the selected model to its DeviceOptions name, stored in _options under key
            // MODEL_OPTION (0); a selection of "-1" adds nothing.
            switch (SelectedModel)
            {
                case _e4401b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4401B.ToString());
                    break;

                case _e4402b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4402B.ToString());
                    break;

                case _e4403b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4403B.ToString());
                    break;

                case _e4404b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4404B.ToString());
                    break;

                case _e4405b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4405B.ToString());
                    break;

                case _e4407b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4407B.ToString());
                    break;

                case _e4408b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4408B.ToString());
                    break;

                case _e4411b:
                    _options.Add(MODEL_OPTION, Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Agilent_E4411B.ToString());
                    break;
            }
        }

        /// <summary>
        /// Initialize data for the model picker
        /// </summary>
        void SetModelOptions()
        {
            //load up our local data set
            AvailableModels = new ObservableCollection<string>
                {
                    _e4401b,
                    _e4402b,
                    _e4403b,
                    _e4404b,
                    _e4405b,
                    _e4407b,
                    _e4408b,
                    _e4411b,
                };
            // Assigned through the property, so group state and Option7 enabling are evaluated;
            // PopulateControls overwrites this default when a device is selected.
            this.SelectedModel = _e4411b;
        }

        #endregion

        #region GPIB Goes To Aux2 User Control Event Handlers

        /// <summary>
        /// User control event handler to update FSC information
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the newly selected interface to the FSC control so the FSC information it
            // displays matches that interface.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
