/*
 * Backs the configuration dialog for a Selmetra 5080 instrument, mapping four checkboxes and two
 * auxiliary asset fields onto the selected device record. InitInstrumentControlData prepares the
 * dialog and loads the device into the controls. Save writes the controls back into the same
 * SelectedDevice before handing it to Zaltevik.Instruments for storage. The checkbox properties
 * are the shared state between the two paths: PopulateControls sets them from the device's
 * attribute flags and auxiliary device list, and Save reads them to rebuild both from scratch.
 * Changes to the remote interface are passed on to the FSC control as they happen.
 */
using System.Windows;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using MetCalInstrumentLibrary.GeneralControls;
using System;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5080.xaml
    /// </summary>
    public partial class Selmetra_5080 : InstrumentBase
    {
        /// <summary>
        /// Backing fields for the bound checkbox properties. They start false, which
        /// PopulateControls relies on because it only ever sets them to true.
        /// </summary>
        private bool _megOhmOptionIsChecked;
        private bool _option1IsChecked;
        private bool _option2IsChecked;
        private bool _scopeOptionIsChecked;

        public Selmetra_5080()
        {
            InitializeComponent();
            // Making the control its own data context lets the XAML bind directly to the IsChecked
            // properties below.
            DataContext = this;

            // Subscribed once here, so the FSC control follows every interface selection made
            // while the dialog is open.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Properties

        /// <summary>
        /// Each setter raises the change notification unconditionally, so values assigned in code
        /// during PopulateControls reach the bound checkboxes.
        /// </summary>
        public bool MegOhmOptionIsChecked
        {
            get { return _megOhmOptionIsChecked; }
            set
            {
                _megOhmOptionIsChecked = value;
                NotifyPropertyChanged("MegOhmOptionIsChecked");
            }
        }

        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged("Option1IsChecked");
            }
        }

        public bool Option2IsChecked
        {
            get { return _option2IsChecked; }
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged("Option2IsChecked");
            }
        }

        public bool ScopeOptionIsChecked
        {
            get { return _scopeOptionIsChecked; }
            set
            {
                _scopeOptionIsChecked = value;
                NotifyPropertyChanged("ScopeOptionIsChecked");
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Set up the configuration dialog for the selected instrument and
        /// populate the controls.
        /// </summary>
        /// <returns>True if initialization was successful.  
        /// Otherwise, false.</returns>
        public override bool InitInstrumentControlData()
        {
            // The steps run in order and stop at the first failure; when false is returned, the
            // common lists and controls are never filled.
            if (!this.SetUpForInstrumentConfigurationDialog())
                return false;

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentSerialOnlyForIcm(this.IsEditing, 
                this.SelectedDevice))
                return false;

            // Common lists are set up before PopulateControls so the shared controls have their
            // choices in place when the device values are loaded into them.
            SetUpCommonLists();
            this.PopulateControls();
            return true;
        }

        /// <summary>
        /// Save instrument configuration.
        /// </summary>
        public override bool Save()
        {
            // Save the asset number and aliases
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);

            // Save the interface settings.
            SaveInterfaceSettings(interfacesControl);

            // set the megohm option if specified
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            // Because the flags were reset to None first, the stored flags end up matching exactly
            // the checked boxes; for example, with only the scope box checked the result is
            // RequiresScopeOption alone.
            if (MegOhmOptionIsChecked)
                SelectedDevice.AttributeFlags |= DeviceAttribute.RequiresMegohmOption;

            if (ScopeOptionIsChecked)
                SelectedDevice.AttributeFlags |= DeviceAttribute.RequiresScopeOption;

            // set up the associated driver
            SelectedDevice.AuxiliaryDevices.Clear();

            // The list was just cleared, so each save writes at most one 5500A entry and one 9100
            // entry, taking the asset numbers from the option fields as typed, without trimming.
            if (Option1IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Selmetra5500a;
                auxDevice.AssetNumber = option1Asset.AssetNumber;
                auxDevice.Name = "Selmetra 5500A/COIL";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            if (Option2IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Datron9100_200;
                auxDevice.AssetNumber = option2Asset.AssetNumber;
                auxDevice.Name = "Datron 9100 Opt200";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            // The result of the whole save is whatever this call returns; the edits to
            // SelectedDevice above have already been made either way.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, null,
              this.GetParentWindowHandle());
        }
        /// <summary>
        /// Rebuilds the asset list from scratch with trimmed text from the main asset field and
        /// both option fields, whether or not the options are checked.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
        }
        #endregion

        private void PopulateControls()
        {
            // Populate assets, aliases and interface controls.
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // set options and aux device
            if (SelectedDevice != null)
            {
                // Bit test: the option counts as set only when the RequiresMegohmOption bit is
                // present, whatever other flags the device carries.
                MegOhmOptionIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.RequiresMegohmOption)
                    == DeviceAttribute.RequiresMegohmOption;

                ScopeOptionIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.RequiresScopeOption)
                  == DeviceAttribute.RequiresScopeOption;

                // Entries with any other device code are ignored; if the list holds two entries
                // with the same code, the later entry's asset number is the one shown.
                foreach (AuxDevice auxDevice in SelectedDevice.AuxiliaryDevices)
                {
                    switch (auxDevice.DeviceCode)
                    {
                        case DeviceCode.Selmetra5500a:
                            Option1IsChecked = true;
                            option1Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        case DeviceCode.Datron9100_200:
                            Option2IsChecked = true;
                            option2Asset.AssetNumber = auxDevice.AssetNumber;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles interface change events
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Refreshes the FSC control with the interface now selected in interfacesControl.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
