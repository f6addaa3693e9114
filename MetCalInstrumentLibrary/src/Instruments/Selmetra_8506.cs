using Selmetra.Calibration.Communications;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Selmetra_8506 : InstrumentBase
    {
        #region Constructors

        public Selmetra_8506()
        {
            InitializeComponent();
            DataContext = this;

            //
            // Event connects.
            //
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructors

        #region Properties

        bool _rangeAC1000VoltsIsChecked;

        public bool RangeAC1000VoltsIsChecked
        {
            get => _rangeAC1000VoltsIsChecked;
            set
            {
                _rangeAC1000VoltsIsChecked = value;
                NotifyPropertyChanged(nameof(RangeAC1000VoltsIsChecked));
            }
        }


        #endregion Properties

        #region Methods

        /// <summary>
        /// This is the override of the common init method.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            // Nothing is populated unless both the dialog setup and the IEEE device setup succeed;
            // if either fails, the method returns false.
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
            // This page stores the AC 1000 V range choice in the FiveAMPS flag. PopulateControls
            // must test the same flag or the saved choice will not show on reload.
            if (RangeAC1000VoltsIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.FiveAMPS;
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// This gathers the asset numbers that we do not want to be able to have added.
        /// It is public so that we can refresh the list of assets when the global availability changes.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }

        /// <summary>
        /// Populate all of the dropdown and controlled data.
        /// </summary>
        void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                //
                // Handle the AttributeFlags.
                //
                RangeAC1000VoltsIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.FiveAMPS) != 0;
            }
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// No options here change the FSC list, so only the interface-based refresh is needed.
        /// </summary>
        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion Event Handlers
    }
}
