/*
 * Backs the configuration dialog for an Anritsu ML2530 entry, whose one checkbox records whether
 * an Anritsu MA2540A is attached as an auxiliary device. InitInstrumentControlData prepares the
 * dialog, then loads the shared controls and the checkbox from the stored device. Save writes the
 * shared settings back, zeroes the attribute flags and rebuilds the auxiliary list from the
 * checkbox before calling the save routine.
 */
using System;
using System.Linq;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Anritsu_ML2530
    {
        #region "Constructors"

        public Anritsu_ML2530()
        {
            InitializeComponent();
            // Makes this object the binding source, so Option1IsChecked notifications reach the
            // bound checkbox.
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
            // Each setup step can fail, and a false result returns before any list or control is
            // filled.
            if (!SetUpForInstrumentConfigurationDialog())
                return false;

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

            // attribute flags
            SelectedDevice.AttributeFlags = (DeviceAttribute)0;

            //handle the MA2540A
            SelectedDevice.AuxiliaryDevices.Clear();

            // The auxiliary list was cleared just above. An unchecked box saves no auxiliary
            // entry, and a checked one saves exactly one MA2540A entry carrying the option asset
            // number. The attribute flags were zeroed above, so no flag survives a save of this
            // model.
            if (Option1IsChecked)
            {
                var aux = new AuxDevice
                {
                    DeviceCode = DeviceCode.Anritsu_MA2540A,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Anritsu MA2540A"
                };

                SelectedDevice.AuxiliaryDevices.Add(aux);
            }


            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {           
            // Rebuilds the asset list from scratch: the main asset number, then the MA2540A asset
            // number, each trimmed.
            ClearAssets();

            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
        }
        
        #endregion

        #region "Private Methods"

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // Only the first auxiliary entry is read, and only an Anritsu_MA2540A code checks the
            // box. Otherwise the box keeps its default false and the asset field is left as it
            // was.
            if (SelectedDevice != null)
            {
                // populate the option check boxes

                //handle auxiliary devices - there should only be one, the MA2540A
                var aux = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                if (aux != null && aux.DeviceCode == DeviceCode.Anritsu_MA2540A)
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = aux.AssetNumber;
                }
            }
        }
        
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the interface just selected to fscControl so it follows the interface choice.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        
        #endregion
    }
}
