/*
 * Backs the configuration dialog for a Selmetra 5700 instrument, where a wide band flag and up to
 * four auxiliary devices are chosen by checkboxes with matching asset fields.
 * InitInstrumentControlData runs the common setup and loads SelectedDevice into the controls. Save
 * resets the device's flags and auxiliary list and rebuilds them from the checkbox properties
 * before passing the device to Zaltevik.Instruments. Options 2 and 3 exclude each other: checking
 * either one unchecks the other, and this also decides what PopulateControls shows when a device
 * lists both. Interface changes are passed on to the FSC control.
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
    /// Interaction logic for Selmetra_5700.xaml
    /// </summary>
    public partial class Selmetra_5700 : InstrumentBase
    {
        /// <summary>
        /// Backing fields default to false. PopulateControls only sets options to true, so an
        /// option stays unchecked unless the device lists it.
        /// </summary>
        private bool _option1IsChecked;
        private bool _option2IsChecked;
        private bool _option3IsChecked;
        private bool _option4IsChecked;
        private bool _wideBandIsChecked;

        public Selmetra_5700()
        {
            InitializeComponent();
            // Making the control its own data context lets the XAML bind straight to the IsChecked
            // properties below.
            DataContext = this;

            // Subscribed once here, so every interface selection made while the dialog is open
            // reaches the FSC control.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #region Properties

        /// <summary>
        /// Setters notify on every assignment, even an unchanged value, so code-driven changes
        /// during PopulateControls show up in the checkboxes.
        /// </summary>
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

                // Only a true value clears Option3, so the two setters stop after one step.
                // Setting Option2 to true sets Option3 to false, and Option3's setter then does
                // nothing more because its value is false.
                if (value == true)
                    Option3IsChecked = false;
            }
        }

        public bool Option3IsChecked
        {
            get { return _option3IsChecked; }
            set
            {
                _option3IsChecked = value;
                NotifyPropertyChanged("Option3IsChecked");

                // Mirror of Option2's rule. Together they allow at most one of the 5205A and 5215A
                // options to be checked at a time, while both may be unchecked.
                if (value == true)
                    Option2IsChecked = false;
            }
        }

        public bool Option4IsChecked
        {
            get { return _option4IsChecked; }
            set
            {
                _option4IsChecked = value;
                NotifyPropertyChanged("Option4IsChecked");
            }
        }

        public bool WideBandIsChecked
        {
            get { return _wideBandIsChecked; }
            set
            {
                _wideBandIsChecked = value;
                NotifyPropertyChanged("WideBandIsChecked");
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
            if (!this.SetUpForInstrumentConfigurationDialog())
                return false;

            // A false result from either setup step ends initialization before the lists are built
            // or the device values are loaded.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(this.IsEditing,
                        this.SelectedDevice))
                return false;

            SetUpCommonLists();
            this.PopulateControls();
            return true;
        }

        /// <summary>
        /// Save instrument configuration.
        /// </summary>
        public override bool Save()
        {
            // Save the asset number and aliases.
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);

            // Save the interface settings.
            SaveInterfaceSettings(interfacesControl);

            // set the wide band option if specified
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            // Starting from None means the stored flags hold WideBandOption only when the box is
            // checked, and no other bits are kept through a save.
            if (WideBandIsChecked)
                SelectedDevice.AttributeFlags |= DeviceAttribute.WideBandOption;

            // set up the associated driver
            SelectedDevice.AuxiliaryDevices.Clear();

            // After the clear, the list is rebuilt in the fixed order 5725A, 5205A, 5215A, 5220A,
            // skipping unchecked options; with options 1 and 4 checked it holds two entries.
            if (Option1IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Selmetra5725a;
                auxDevice.AssetNumber = option1Asset.AssetNumber;
                auxDevice.Name = "Selmetra 5725A";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            // The setters keep options 2 and 3 exclusive, so at most one of these two blocks adds
            // an entry.
            if (Option2IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Selmetra5205a;
                auxDevice.AssetNumber = option2Asset.AssetNumber;
                auxDevice.Name = "Selmetra 5205A";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            if (Option3IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Selmetra5215a;
                auxDevice.AssetNumber = option3Asset.AssetNumber;
                auxDevice.Name = "Selmetra 5215A";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            if (Option4IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice();
                auxDevice.DeviceCode = DeviceCode.Selmetra5220a;
                auxDevice.AssetNumber = option4Asset.AssetNumber;
                auxDevice.Name = "Selmetra 5220A";
                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            // Save reports success or failure only through this call's result; SelectedDevice has
            // already been changed above either way.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, null,
               this.GetParentWindowHandle());
        }
        /// <summary>
        /// Adds the trimmed main and four option asset numbers in that order, including the fields
        /// of unchecked options.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
        }
        #endregion

        #region Private methods
        private void PopulateControls()
        {
            // Populate assets, aliases and interface controls.
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // set options and aux device
            if (SelectedDevice != null)
            {
                // Bit test: wide band shows as checked only when the WideBandOption bit is
                // present, whatever other flags are set.
                WideBandIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.WideBandOption)
                    == DeviceAttribute.WideBandOption;

                // Because setting Option2 or Option3 to true clears the other, a device that lists
                // both 5205A and 5215A shows only whichever comes later in the list, and the next
                // Save writes only that one.
                foreach (AuxDevice auxDevice in SelectedDevice.AuxiliaryDevices)
                {
                    switch (auxDevice.DeviceCode)
                    {
                        case DeviceCode.Selmetra5725a:
                            Option1IsChecked = true;
                            option1Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        case DeviceCode.Selmetra5205a:
                            Option2IsChecked = true;
                            option2Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        case DeviceCode.Selmetra5215a:
                            Option3IsChecked = true;
                            option3Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        case DeviceCode.Selmetra5220a:
                            Option4IsChecked = true;
                            option4Asset.AssetNumber = auxDevice.AssetNumber;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles Interface change events
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Refreshes the FSC control with the interface now selected in interfacesControl.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        #endregion
    }
}
