using Selmetra.Calibration.Communications;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class HP_535X : InstrumentBase
    {
        #region Constructors

        public HP_535X()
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

        bool _LimiterOptionIsChecked;

        public bool LimiterOptionIsChecked
        {
            get => _LimiterOptionIsChecked;
            set
            {
                _LimiterOptionIsChecked = value;
                NotifyPropertyChanged(nameof(LimiterOptionIsChecked));
            }
        }


        #endregion Properties

        #region Methods

        /// <summary>
        /// This is the override of the common init method.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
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
            // The limiter option is kept in the FiveAMPS flag. Load and save must use the same
            // bit.
            if (LimiterOptionIsChecked)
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
                LimiterOptionIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.FiveAMPS) != 0;
            }
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Options here do not touch the FSC list, so the interface refresh is all this handler
        /// does.
        /// </summary>
        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion Event Handlers
    }
}
