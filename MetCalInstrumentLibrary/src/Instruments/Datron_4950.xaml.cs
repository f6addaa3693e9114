/*
 * Backs a WPF configuration view with a single option, an auxiliary scanner entry of code
 * ScannerFor4950 that is stored with its own asset number. InitInstrumentControlData must run
 * first: it returns false at the first failing setup step, and otherwise fills the common controls
 * and reads the scanner from the device's first auxiliary entry. Save writes the shared asset,
 * alias and interface settings, rebuilds the auxiliary list from the check box, and returns the
 * result of Zaltevik.Instruments.SaveInstrument_ForIcm.
 */
using System.Linq;
using System.Windows;

using MetCalInstrumentLibrary.GeneralControls;

using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Datron_4950.xaml
    /// </summary>
    public partial class Datron_4950 : InstrumentBase, System.Windows.Markup.IComponentConnector
    {
        private bool _option1IsChecked;

        public Datron_4950(  )
        {
            InitializeComponent();
            // Setting DataContext to this instance lets the XAML bindings resolve
            // Option1IsChecked.
            DataContext = this;

            // Keeps fscControl in step with whichever interface is picked in interfacesControl.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;          
        }

        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }

            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged( "Option1IsChecked" );
            }
        }

        /// <summary>
        /// Stops at the first failing setup step, leaving lists and controls unfilled; on success
        /// the lists are built before the controls are populated.
        /// </summary>
        public override bool InitInstrumentControlData(  )
        {
            if( !SetUpForInstrumentConfigurationDialog( ) )
            {
                return false;
            }

            if( !Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice) )
            {
                return false;
            }

            SetUpCommonLists( );
            PopulateControls( );

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // No option on this view maps to a flag, so every save leaves AttributeFlags at None
            // whatever was stored before.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            // Cleared on every save, so the list ends with at most the single scanner entry and
            // any other auxiliary devices are removed.
            SelectedDevice.AuxiliaryDevices.Clear();
            if (Option1IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice
                {
                    DeviceCode = DeviceCode.ScannerFor4950,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Datron 4953"
                };

                SelectedDevice.AuxiliaryDevices.Add(auxDevice);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Both asset numbers are added trimmed; the option one is added even when Option1IsChecked
        /// is false.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();

            AddAsset(assetInfoControl.AssetNumber.Trim() );
            AddAsset(option1Asset.AssetNumber.Trim() );
        }

        private void PopulateControls(  )
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if( SelectedDevice != null )
            {
                // Only the first auxiliary device is inspected; if it is missing or has another
                // code, Option1IsChecked and the option asset number are left unchanged.
                AuxDevice auxDevice = SelectedDevice.AuxiliaryDevices.FirstOrDefault();

                if( auxDevice != null && auxDevice.DeviceCode == DeviceCode.ScannerFor4950 )
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = auxDevice.AssetNumber;                            
                }
            }
        }

        /// <summary>
        /// Passes the newly selected interface to fscControl so its display matches.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, Selmetra.Calibration.Communications.RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
