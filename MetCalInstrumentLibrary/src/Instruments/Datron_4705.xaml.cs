/*
 * Backs the configuration dialog for a Datron 4705 entry, whose one choice is whether a Datron
 * 4600 is attached as an auxiliary device. InitInstrumentControlData prepares the dialog, then
 * fills the shared controls and that checkbox from the stored auxiliary list. Save writes the
 * shared settings back and assigns a fixed set of attribute flags that no checkbox affects. It
 * then rebuilds the auxiliary list from the checkbox and calls the save routine. Interface changes
 * are forwarded to fscControl.
 */
using System;
using System.Linq;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Datron_4705
    {

        #region "Constructors"

        public Datron_4705()
        {
            InitializeComponent();
            // Binding source for Option1IsChecked, whose setter notifies the bound checkbox.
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
        
        #endregion

        #region "Public Methods"

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
                return false;

            // A failed setup step returns false before any list or control is filled.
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

            // all attribute flags for 4700 series
            SelectedDevice.AttributeFlags = DeviceAttribute.SHO
                                            | DeviceAttribute.SCO
                                            | DeviceAttribute.S5
                                            | DeviceAttribute.Cmd_OSP2OS
                                            | DeviceAttribute.Cmd_OSF1OS
                                            | DeviceAttribute.NoOutputWhileChanging_A;


            //handle the 4600
            SelectedDevice.AuxiliaryDevices.Clear();

            // The flags assigned above are the same on every save, and PopulateControls never
            // reads them back, so nothing in this dialog changes them. The auxiliary list was
            // cleared first, so a checked box yields exactly one entry coded Datron_4xxx and named
            // Datron 4600, carrying the option asset number.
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

            // The save routine's bool result becomes this method's result.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();

            // Registers the main asset number and then the 4600's, each trimmed, after clearing
            // any earlier list.
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
        }
        
        #endregion

        #region "Private Methods"

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                //handle auxiliary devices - there should only be one, the Datron 4600
                var aux = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                // Matches on the Datron_4xxx code of the first auxiliary entry only. Any other
                // first entry, or none, leaves the box unchecked and the asset field as it was.
                if (aux != null && aux.DeviceCode == DeviceCode.Datron_4xxx)
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = aux.AssetNumber;
                }
            }
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the interface just selected to fscControl.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        
        #endregion
    }
}
