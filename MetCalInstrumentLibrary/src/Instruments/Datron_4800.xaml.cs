/*
 * Backs the configuration dialog for a Datron 4800 entry, where six option checkboxes each map to
 * one attribute flag and a seventh records an attached Datron 4600 auxiliary device. The checkbox
 * setters keep dependencies: clearing Option 10, 20 or 40 clears the options that rely on it.
 * Read-only enabled properties tell the view which boxes may be ticked, and
 * UpdateEnabledProperties refreshes them. InitInstrumentControlData loads the boxes from the
 * stored flags and auxiliary list, and Save rebuilds both from the boxes.
 */
using System;
using System.Linq;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Datron_4800
    {
        #region "Constructors"

        public Datron_4800()
        {
            InitializeComponent();
            // Binding source for every option and enabled property, so their notifications reach
            // the checkboxes.
            DataContext = this;
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        
        #endregion

        #region "Public Properties"

        private bool _option1IsChecked;
        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged("Option1IsChecked");
            }
        }
        
        private bool _option10IsChecked;
        /// <summary>
        /// Clearing this clears Options 30, 40 and 50 whatever Option 20 holds. Clearing 40 in turn
        /// clears Option1 through its own setter. Example: with 10, 40 and 1 checked, unchecking 10
        /// leaves all three unchecked.
        /// </summary>
        public bool Option10IsChecked
        {
            get { return _option10IsChecked; }
            set
            {
                _option10IsChecked = value;
                NotifyPropertyChanged("Option10IsChecked");

                // if Opt 10 is off, turn off these other options
                if (!value)
                {
                    Option30IsChecked = false;
                    Option40IsChecked = false;
                    Option50IsChecked = false;
                }

                // Also runs when set to true, so the dependent boxes become enabled as soon as
                // this is checked.
                UpdateEnabledProperties();
            }
        }
        
        private bool _option20IsChecked;
        /// <summary>
        /// Clearing this always clears Option 70, which needs Option 20 alone. It clears 30, 40 and
        /// 50 only when Option 10 is also off, since either 10 or 20 keeps those enabled. Example:
        /// with 10 off, unchecking 20 leaves none of 30, 40, 50 or 70 checked.
        /// </summary>
        public bool Option20IsChecked
        {
            get { return _option20IsChecked; }
            set
            {
                _option20IsChecked = value;
                NotifyPropertyChanged("Option20IsChecked");

                // if Opt 20 is off, turn off option 70, and options 30/40/50 when Opt 10 is also off
                if (!value)
                {
                    Option70IsChecked = false;
                    if (!Option10IsChecked)
                    {
                        Option30IsChecked = false;
                        Option40IsChecked = false;
                        Option50IsChecked = false;
                    }
                }

                UpdateEnabledProperties();
            }
        }
        
        private bool _option30IsChecked;
        /// <summary>
        /// No enabled property reads this option, so its setter neither cascades nor refreshes
        /// enabled states; the same holds for Options 50 and 70.
        /// </summary>
        public bool Option30IsChecked
        {
            get { return _option30IsChecked; }
            set
            {
                _option30IsChecked = value;
                NotifyPropertyChanged("Option30IsChecked");
            }
        }
        
        private bool _option40IsChecked;
        /// <summary>
        /// Option1 is enabled only while this is checked, so clearing this clears Option1 and the
        /// refresh below disables that box.
        /// </summary>
        public bool Option40IsChecked
        {
            get { return _option40IsChecked; }
            set
            {
                _option40IsChecked = value;
                NotifyPropertyChanged("Option40IsChecked");

                // if Opt 40 is off, turn off this other option
                if (!value)
                    Option1IsChecked = false;

                UpdateEnabledProperties();
            }
        }
        
        private bool _option50IsChecked;
        public bool Option50IsChecked
        {
            get { return _option50IsChecked; }
            set
            {
                _option50IsChecked = value;
                NotifyPropertyChanged("Option50IsChecked");
            }
        }
        
        private bool _option70IsChecked;
        public bool Option70IsChecked
        {
            get { return _option70IsChecked; }
            set
            {
                _option70IsChecked = value;
                NotifyPropertyChanged("Option70IsChecked");
            }
        }
        
        /// <summary>
        /// These enabled properties are computed from the checkbox states and have no backing
        /// field. They only notify the view when UpdateEnabledProperties raises their names.
        /// </summary>
        public bool Option1IsEnabled
        {
            get { return Option40IsChecked; }
        }
        
        public bool Option30IsEnabled
        {
            // Options 30, 40 and 50 share one rule: enabled when Option 10 or Option 20 is
            // checked.
            get { return Option10IsChecked || Option20IsChecked; }
        }
        
        public bool Option40IsEnabled
        {
            get { return Option10IsChecked || Option20IsChecked; }
        }
        
        public bool Option50IsEnabled
        {
            get { return Option10IsChecked || Option20IsChecked; }
        }

        public bool Option70IsEnabled
        {
            get { return Option20IsChecked; }
        }

        #endregion

        #region "Public Methods"

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
                return false;

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
                return false;

            SetUpCommonLists();
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // set the attribute flags
            SelectedDevice.AttributeFlags = (DeviceAttribute)0;

            // Flags start from zero above, so each checked option adds exactly one bit. For
            // example, Options 10 and 30 alone save NoOutputWhileChanging_A | Cmd_S5OU, and any
            // other flag the device held is dropped.
            if (Option10IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.NoOutputWhileChanging_A;

            if (Option20IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.Cmd_OSH1OSO;

            if (Option30IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.Cmd_S5OU;

            if (Option40IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.Vac_Power;

            if (Option50IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.SystemStandby_Function;

            if (Option70IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.T5075;

            //handle the 4600
            SelectedDevice.AuxiliaryDevices.Clear();

            // The auxiliary list was cleared just above, so a checked Option1 saves one
            // Datron_4xxx entry carrying the option asset number, and an unchecked one saves none.
            if (Option1IsChecked)
            {
                var aux = new AuxDevice
                {
                    DeviceCode = DeviceCode.Datron_4xxx,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Datron 4600"
                };

                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {  
            ClearAssets();

            // Registers the main asset number and then the 4600's, each trimmed.
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
        }
        
        #endregion

        #region "Private Methods"

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // Each box is only set to true, so no clearing cascade fires while loading. A flag
            // stored without its parent, such as Cmd_S5OU without Option 10 or 20, leaves its box
            // checked but disabled.
            if (SelectedDevice != null)
            {
                // populate the option check boxes
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.NoOutputWhileChanging_A) != 0)
                    Option10IsChecked = true;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Cmd_OSH1OSO) != 0)
                    Option20IsChecked = true;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Cmd_S5OU) != 0)
                    Option30IsChecked = true;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Vac_Power) != 0)
                    Option40IsChecked = true;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.SystemStandby_Function) != 0)
                    Option50IsChecked = true;

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.T5075) != 0)
                    Option70IsChecked = true;

                //handle auxiliary devices - there should only be one, the Datron 4600
                var aux = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                // Only the first auxiliary entry is read, and it must carry the Datron_4xxx code
                // to check Option1 and fill its asset field.
                if (aux != null && aux.DeviceCode == DeviceCode.Datron_4xxx)
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = aux.AssetNumber;
                }
            }
        }
        
        /// <summary>
        /// Called by the setters of Options 10, 20 and 40, the only options an enabled property
        /// reads. It raises all five notifications each time, not just the affected ones.
        /// </summary>
        private void UpdateEnabledProperties()
        {
            // update the properties that control whether the checkboxes that are
            // dependent on other checkboxes are enabled or not
            NotifyPropertyChanged("Option1IsEnabled");
            NotifyPropertyChanged("Option30IsEnabled");
            NotifyPropertyChanged("Option40IsEnabled");
            NotifyPropertyChanged("Option50IsEnabled");
            NotifyPropertyChanged("Option70IsEnabled");
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the interface just selected to fscControl.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        
        #endregion
    }
}
