/*
 * Code-behind for a general instrument configuration page. InitInstrumentControlData runs the
 * shared dialog setup, then a Zaltevik setup step, then the common list setup and control
 * population, and returns false at the first step that fails. Save writes the asset, alias and
 * interface values to SelectedDevice and then hands the device to Zaltevik. Interface changes from
 * interfacesControl refresh fscControl and show or hide the alias panel.
 */
using Selmetra.Calibration.Communications;
using Zaltevik;
using MetCalInstrumentLibrary.GeneralControls;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for GeneralInstrument.xaml.
    /// </summary>
    public partial class GeneralInstrument
    {
        #region Local Variables

        private Visibility _aliasPanelVisibility;

        #endregion Local Variables

        #region Constructor

        public GeneralInstrument()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this instance, so properties such as
            // AliasPanelVisibility update through NotifyPropertyChanged.
            DataContext = this;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructor

        #region Properties

        public Visibility AliasPanelVisibility
        {
            get => _aliasPanelVisibility;
            set
            {
                _aliasPanelVisibility = value;
                NotifyPropertyChanged(nameof(AliasPanelVisibility));
            }
        }

        #endregion Properties

        #region InstrumentBase Overrides

        public override bool InitInstrumentControlData()
        {
            // The help topic is set before any setup step, so it is in place even when
            // initialization returns false.
            SetHelpTopic();

            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_GeneralForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // The flag is passed on before PopulateControls, so interfacesControl already holds it
            // when the common controls are filled in.
            interfacesControl.IsUserConfiguredInstrument = IsUserConfiguredInstrument;
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
        }

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);
        }

        private void SetHelpTopic()
        {
            HelpID = IsUserConfiguredInstrument ? 4524 : 4523;
        }

        #endregion InstrumentBase Overrides

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
            // ShowAliases from the event chooses the panel state: true gives Visible, and false
            // gives Collapsed, which also frees the panel's layout space.
            AliasPanelVisibility = e.ShowAliases ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
