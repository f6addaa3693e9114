/*
 * Backs the configuration dialog for a Clarke-Hess 5500 entry, where one option checkbox maps to a
 * single attribute flag rather than to an auxiliary device. InitInstrumentControlData prepares the
 * dialog, then fills the shared controls and the checkbox from the stored flags. Save writes the
 * shared settings back and rebuilds the flags from the checkbox before calling the save routine.
 * Interface changes are forwarded to fscControl.
 */
using System;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class ClarkeHess_5500
    {
        #region "Constructors"

        public ClarkeHess_5500()
        {
            InitializeComponent();
            DataContext = this;
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        
        #endregion

        #region "Public Properties"
        
        private bool _option5500_2IsChecked;
        public bool Option5500_2IsChecked
        {
            get { return _option5500_2IsChecked; }
            set
            {
                _option5500_2IsChecked = value;
                NotifyPropertyChanged("Option5500_2IsChecked");
            }
        }
        
        #endregion

        #region "Public Methods"

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
                return false;

            // A failed setup returns false before SetUpCommonLists or PopulateControls run.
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

            // Flags were reset to zero just above, so the saved value is either Cmd_OP1_5520 alone
            // or zero. Any other flag the device held is dropped.
            if (Option5500_2IsChecked)
                SelectedDevice.AttributeFlags = SelectedDevice.AttributeFlags | DeviceAttribute.Cmd_OP1_5520;

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            // Only the main asset number is registered, trimmed; this model has no auxiliary
            // asset.
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }
        
        #endregion

        #region "Private Methods"

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // The bit is tested with a mask, so other flags on the device don't affect the
            // checkbox. The box is only ever set to true here and otherwise keeps its default.
            if (SelectedDevice != null)
            {
                // populate the option check boxes
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Cmd_OP1_5520) != 0)
                    Option5500_2IsChecked = true;
            }
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        
        #endregion
    }
}
