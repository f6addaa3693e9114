/*
 * Backs a configuration dialog for one instrument record that has three option checkboxes.
 * InitInstrumentControlData runs the shared dialog setup and then the instrument setup call. Only
 * if both succeed does it fill the common lists and load the checkboxes from the device's
 * AttributeFlags. Save writes the asset, alias and interface settings, rebuilds AttributeFlags
 * from the checkboxes and hands the device to SaveInstrument_ForIcm. Changing the interface
 * refreshes fscControl.
 */
using Selmetra.Calibration.Communications;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class HP_5335A : InstrumentBase
    {
        #region Constructors

        public HP_5335A()
        {
            InitializeComponent();
            // Bindings in the view resolve against this instance, so the Option properties below
            // drive the checkboxes.
            DataContext = this;

            //
            // Event connects.
            //
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructors

        #region Properties

        bool _option1IsChecked;
        /// <summary>
        /// Each Option setter raises NotifyPropertyChanged, so values assigned in PopulateControls
        /// show up in the bound checkboxes.
        /// </summary>
        public bool Option1IsChecked
        {
            get => _option1IsChecked;
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged(nameof(Option1IsChecked));
            }
        }


        bool _option2IsChecked;
        public bool Option2IsChecked
        {
            get => _option2IsChecked;
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged(nameof(Option2IsChecked));
            }
        }


        bool _option3IsChecked;
        public bool Option3IsChecked
        {
            get => _option3IsChecked;
            set
            {
                _option3IsChecked = value;
                NotifyPropertyChanged(nameof(Option3IsChecked));
            }
        }


        #endregion Properties

        #region Methods

        public override bool InitInstrumentControlData()
        {
            // The shared setup must succeed before the instrument setup runs; either failure
            // returns false and leaves the controls unpopulated.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                SetUpCommonLists();
                PopulateControls();
                return true;
            }

            return false;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            //
            // Save the AttributeFlags.
            //
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            // AttributeFlags was reset to None just above, so only checked boxes contribute bits;
            // boxes 1 and 3 checked give Unused1 | Unused3, and a cleared box drops its earlier
            // flag.
            if (Option1IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Unused1;
            }

            if (Option2IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Unused2;
            }

            if (Option3IsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Unused3;
            }

            // The result of this call is the result of Save.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// This gathers the asset numbers that we do not want to be able to have added.
        /// It is public so that we can refresh the list of assets when the global availability changes.
        /// </summary>
        public override void SetAssets()
        {
            // The list is cleared first so it holds only the current, trimmed asset number.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }


        /// <summary>
        /// Populate all of the dropdown and controlled data.
        /// </summary>
        void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // With no device, the checkboxes keep their current values, false by default.
            if (SelectedDevice != null)
            {
                //
                // Handle the AttributeFlags.
                //
                Option1IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Unused1) != 0;
                Option2IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Unused2) != 0;
                Option3IsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Unused3) != 0;
            }
        }

        #endregion Methods

        #region Event Handlers

        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the newly selected interface so the FSC information matches it.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion Event Handlers
    }
}
