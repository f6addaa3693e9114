using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;

using MetCalInstrumentLibrary.GeneralControls;

using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Communications.Settings;

namespace MetCalInstrumentLibrary.Instruments
{
    // note that this device is not going to use the GPIB InterfaceControl
    // and there are never any aliases, thus there is no use of the InterfaceControl or the InterfacesPanel or the AliasControl

    public partial class Selmetra_525Module : InstrumentBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public Selmetra_525Module()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// identifies available calibrators from which the device can be attached - it can only be one at a time
        /// </summary>
        public ObservableCollection<String> AvailableCalibrators
        {
            get { return _availableCalibrators; }
            private set
            {
                _availableCalibrators = value;
                NotifyPropertyChanged("AvailableCalibrators");
            }
        }
        private ObservableCollection<String> _availableCalibrators;

        /// <summary>
        /// identifies the currently selected calibrator - there is only one
        /// </summary>
        public String SelectedCalibrator
        {
            get { return _selectedCalibrator; }
            set
            {
                // A null selection is stored as "-1" rather than null, so the string comparisons
                // in SetFSCListMods never see null; "-1" matches no known calibrator name.
                _selectedCalibrator = value == null ? "-1" : value; // -1 is invalid if no calibrators are available as a special case
                // The port follows the calibrator, and the serial settings are updated right away,
                // so changing the combo box changes which port the module is saved with.
                _selectedCalibratorPort = CalibratorToEnum( _selectedCalibrator );
                ( SelectedDevice.InterfaceSettings as SerialSettings ).SerialPort = CommEnumHelper.GetPortName( _selectedCalibratorPort );
                // The support list is recomputed on every selection change so it always matches
                // the current calibrator.
                SetFSCListMods();
                NotifyPropertyChanged("SelectedCalibrator");
            }
        }
        private String _selectedCalibrator;
        private MetcalSerialPort _selectedCalibratorPort;

        /// <summary>
        /// Initializes the instrument dialog controls with instrument data.
        /// If the initialization succeeds return true. If the user
        /// canceled operation return false
        /// </summary>
        /// <returns></returns>
        public override bool InitInstrumentControlData()
        {
            if ( !SetUpForInstrumentConfigurationDialog() )
                return false;  //fatal error - the Instrument and prototype are not loaded

            // The serial-only setup is used because this device is always reached through the host
            // calibrator's serial port.
            if ( Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentSerialOnlyForIcm( IsEditing, SelectedDevice ) )
            {
                SetUpCommonLists();
                SetCalibratorOptions();
                // This runs after SetCalibratorOptions so the list reflects the initial selection,
                // which is set on the field without firing the property setter.
                SetFSCListMods();

                // PopulateControls may replace the selection with the calibrator matching the
                // saved port, and that runs the support-list update again.
                PopulateControls();

                return true;
            }
            else
            {

               return false;
            }
        }

        /// <summary>
        /// Saves the instrument configuration information.
        /// If the save succeeds return true.
        /// If the user canceled operation return false.
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            SaveAssetAndAliasSettings( assetInfoControl, null );

            // A device saved with a non-serial interface is reset to serial defaults, or to fresh
            // serial settings when the default type is None, before saving.
            if ( !SelectedDevice.InterfaceSettings.IsSerial )
            {
                // this deals with going from IEEE to serial where things will be wrong (example: 5522B <--> 5522A)
                DefaultCommSettings settings = CommunicationManager.Instance.GetDefaultCommSettings( SelectedDevice.Name, false );
                SelectedDevice.InterfaceSettings = settings.InterfaceType == Selmetra.Communications.Enumerations.InterfaceType.None
                    ? new Selmetra.Communications.Settings.SerialSettings()
                    : settings.ToInterfaceSettings( Selmetra.Communications.Enumerations.InterfaceType.Serial );
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm( IsEditing, SelectedDevice, null,
                GetParentWindowHandle() );
        }

        /// <summary>
        /// adds the correct assets to the list
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset( assetInfoControl.AssetNumber.Trim() );
        }

        private Boolean Is700PressureModule()
        {
            // The match ignores case, so any device name starting with "Selmetra 700" counts as a
            // 700-series pressure module.
            return (SelectedDevice.Name.StartsWith( Selmetra700, true, System.Globalization.CultureInfo.InvariantCulture ));
        }

        /// <summary>
        /// A 5520A or 5522A port counts as taken if either a 525A or a 525B already uses it, so a
        /// taken port is not offered twice.
        /// </summary>
        private void GetSpecialCOMportUtilization(out Boolean Com5520Utilized, out Boolean Com5522Utilized)
        {
            Com5520Utilized = InstrumentConfigurationManager.Instance.IsSerialPortUtilized( "Selmetra 525A", MetcalSerialPort.Com5520 );
            if ( !Com5520Utilized )
            {
                Com5520Utilized = InstrumentConfigurationManager.Instance.IsSerialPortUtilized( "Selmetra 525B", MetcalSerialPort.Com5520 );
            }

            Com5522Utilized = InstrumentConfigurationManager.Instance.IsSerialPortUtilized( "Selmetra 525A", MetcalSerialPort.Com5522 );
            if ( !Com5522Utilized )
            {
                Com5522Utilized = InstrumentConfigurationManager.Instance.IsSerialPortUtilized( "Selmetra 525B", MetcalSerialPort.Com5522 );
            }
        }

        private void SetCalibratorOptions()
        {
            AvailableCalibrators = new ObservableCollection<String>();

            if ( InstrumentConfigurationManager.Instance.FindDeviceByName( "Selmetra 525A" ) != null )
                AvailableCalibrators.Add( "Selmetra 525A" );

            if ( InstrumentConfigurationManager.Instance.FindDeviceByName( "Selmetra 525B" ) != null )
                AvailableCalibrators.Add( "Selmetra 525B" );

            if ( InstrumentConfigurationManager.Instance.FindDeviceByName( "Selmetra 7526A" ) != null )
                AvailableCalibrators.Add( "Selmetra 7526A" );

            // The 5520A and 5522A are offered only for 700-series modules, and only while their
            // special port is free.
            if ( Is700PressureModule() )
            {
                Boolean Com5520Utilized;
                Boolean Com5522Utilized;

                GetSpecialCOMportUtilization( out Com5520Utilized, out Com5522Utilized );

                if ( InstrumentConfigurationManager.Instance.FindDeviceByName( "Selmetra 5520A" ) != null && !Com5520Utilized )
                    AvailableCalibrators.Add( "Selmetra 5520A" );

                if ( InstrumentConfigurationManager.Instance.FindDeviceByName( "Selmetra 5522A" ) != null && !Com5522Utilized )
                    AvailableCalibrators.Add( "Selmetra 5522A" );
            }

            // The field is written directly, not through the property, so no port update or
            // support-list change happens here; with no calibrators the selection is empty.
            _selectedCalibrator = (AvailableCalibrators.Count > 0 ) ? AvailableCalibrators[0] : string.Empty;

            // A new module takes the first available calibrator's port, while an existing one
            // keeps its saved port until PopulateControls maps it back.
            if ( !IsEditing )
            {
                _selectedCalibratorPort = CalibratorToEnum( _selectedCalibrator );
                ( SelectedDevice.InterfaceSettings as SerialSettings ).SerialPort = CommEnumHelper.GetPortName( _selectedCalibratorPort );
            }
        }

        private MetcalSerialPort CalibratorToEnum(string calibrator)
        {
            // Null, empty or whitespace names map to Undefined, so an empty selection leaves the
            // port undefined.
            if ( string.IsNullOrWhiteSpace( calibrator ) )
                return MetcalSerialPort.Undefined;

            if ( calibrator == "Selmetra 525A" )
                return MetcalSerialPort.MC3;
            else if ( calibrator == "Selmetra 525B" )
                return MetcalSerialPort.MC4;
            else if ( calibrator == "Selmetra 7526A" )
                return MetcalSerialPort.MC5;
            else if ( calibrator == "Selmetra 5520A" )
                return MetcalSerialPort.Com5520;
            else if ( calibrator == "Selmetra 5522A" )
                return MetcalSerialPort.Com5522;
            else
                return (MetcalSerialPort)Enum.Parse( typeof(MetcalSerialPort), _selectedCalibrator );
        }

        /// <summary>
        /// helper function to make the code easier to read
        /// populates the controls from the referenced device object
        /// ensure that the correct assets are there
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls( assetInfoControl, null, null );

            if ( SelectedDevice != null )
            {
                // The saved port name picks the calibrator, reversing CalibratorToEnum; setting
                // the property also rewrites the port and support list.
                switch (CommEnumHelper.GetMetcalSerialPortFromPortName( (SelectedDevice.InterfaceSettings as SerialSettings).SerialPort ) )
                {
                    case MetcalSerialPort.MC3: SelectedCalibrator = "Selmetra 525A"; break;
                    case MetcalSerialPort.MC4: SelectedCalibrator = "Selmetra 525B"; break;
                    case MetcalSerialPort.MC5: SelectedCalibrator = "Selmetra 7526A"; break;
                    case MetcalSerialPort.Com5520: SelectedCalibrator = "Selmetra 5520A"; break;
                    case MetcalSerialPort.Com5522: SelectedCalibrator = "Selmetra 5522A"; break;
                    // An unknown port is only logged, and the selection made by
                    // SetCalibratorOptions stays.
                    default:
                        MCLogger.Log("Selmetra_525Modules: PopulateControls() Invalid serial port assigned", LogVerbosity.Normal);
                        break;
                }
            }
        }

        private void SetFSCListMods()
        {
            // For 525A, 525B, 5520A or 5522A hosts, the 7526A entry is removed and only the module
            // entry (P700 or P525) is added.
            if ( SelectedCalibrator.Equals( "Selmetra 525A" ) || SelectedCalibrator.Equals( "Selmetra 525B" ) || SelectedCalibrator.Equals( "Selmetra 5520A" ) || SelectedCalibrator.Equals( "Selmetra 5522A" ) )
            {
                fscControl.RemoveFscItem( FSC_7526A );

                if (Is700PressureModule() )
                    fscControl.AddFscItem( FSC_700 );
                else
                    fscControl.AddFscItem( FSC_525 );
            }

            // A 7526A host gets both the module entry and the 7526A entry.
            if ( SelectedCalibrator.Equals( "Selmetra 7526A" ) )
            {
                if ( Is700PressureModule() )
                    fscControl.AddFscItem( FSC_700 );
                else
                    fscControl.AddFscItem( FSC_525 );

                fscControl.AddFscItem( FSC_7526A );
            }
        }

        // Constants.
        private const String Selmetra700 = "Selmetra 700";
        private const String FSC_525 = "P525";
        private const String FSC_700 = "P700";
        private const String FSC_7526A = "7526A";

    }

}
