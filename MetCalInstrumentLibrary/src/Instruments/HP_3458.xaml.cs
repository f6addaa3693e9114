/*
 * Code-behind for the HP 3458 configuration page, which adds one HV check box to the common asset,
 * alias and interface controls. Initialization uses Zaltevik's IEEE-only setup and returns false
 * at the first step that fails. PopulateControls reads HVIsChecked from the HP3458A_HV bit of
 * SelectedDevice.AttributeFlags, and Save writes it back, so the box round-trips through the
 * device. Interface changes only refresh fscControl.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using MetCalInstrumentLibrary.GeneralControls;
using System.Diagnostics.CodeAnalysis;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for HP_3458A.xaml.
    /// </summary>
    public partial class HP_3458
    {
        #region Local Variables

        private bool _HVIsChecked;

        #endregion Local Variables

        #region Constructor

        public HP_3458()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this instance's properties, such as
            // HVIsChecked.
            DataContext = this;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructor

        #region Properties

        public bool HVIsChecked
        {
            get => _HVIsChecked;
            set
            {
                _HVIsChecked = value;
                NotifyPropertyChanged("HVIsChecked");
            }
        }

        #endregion Properties

        #region InstrumentBase Overrides

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // This is the IEEE-only variant of the common setup, unlike the general setup used on
            // the Selmetra page.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Flags are reset to None first, so clearing the box removes HP3458A_HV and no earlier
            // attribute bit survives a save. Only the HV bit can be set again below.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (HVIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HP3458A_HV;
            }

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

            if (SelectedDevice != null)
            {
                // A nonzero result of the mask means the bit is set. With no SelectedDevice, the
                // box keeps its current value.
                HVIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.HP3458A_HV) != DeviceAttribute.None);
            }
        }

        #endregion InstrumentBase Overrides

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
