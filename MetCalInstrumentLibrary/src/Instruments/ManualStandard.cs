using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Communications;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class ManualStandard : InstrumentBase
    {
        #region Constructors

        public ManualStandard()
        {
            InitializeComponent();
            DataContext = this;
        }

        #endregion Constructors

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

            if (!Zaltevik.Instruments.SetupInstrumentDialog_ManualStandardForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            SetHelpTopic();

            // A manual standard has no remote interface, so the FSC list is set once for NONE. No
            // interface control is shown to change it later.
            fscControl.UpdateFscInfo(RemoteInterface.NONE);

            PopulateControls();
            return true;
        }

        public override bool Save()
        {
            // Null is passed for the alias and interface controls because this page shows neither
            // of them.
            SaveAssetAndAliasSettings(assetInfoControl, null);
            SaveInterfaceSettings(null);

            return Zaltevik.Instruments.SaveInstrument_ManualStandardForIcm(IsEditing, SelectedDevice);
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
            // Only the asset control exists on this page, so no alias or interface controls are
            // populated.
            PopulateCommonControls(assetInfoControl);
        }

        void SetHelpTopic()
        {
            HelpID = 4437;
        }


        #endregion Methods
    }
}
