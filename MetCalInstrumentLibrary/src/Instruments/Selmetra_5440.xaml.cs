using System;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;

namespace MetCalInstrumentLibrary.Instruments
{
	public partial class Selmetra_5440 : InstrumentBase
	{

        /// <summary>
        /// constructor
        /// </summary>
		public Selmetra_5440()
		{
			this.InitializeComponent();
			DataContext = this;
            // The support list follows the chosen remote interface; the handler is attached here
            // before any change can be raised.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        /// <summary>
        /// Related to an optional device that is installed into the primary device creating a specialized combination device
        /// This property is True if the 5440 has the optional 5520A functionality installed
        /// and false if it does not.
        /// </summary>
        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged( "Option1IsChecked" );
            }
        }
        private bool _option1IsChecked = false;

        /// <summary>
        /// Initializes the instrument dialog controls with instrument data.
        /// If the initialization succeeds return true. If the user
        /// canceled operation return false
        /// </summary>
        /// <returns></returns>
        public override bool InitInstrumentControlData()
        {
            if ( !SetUpForInstrumentConfigurationDialog() )
                return false;  // fatal error - the Instrument and the prototype were not loaded.

            // The IEEE-only setup is used for this instrument.
            if ( Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm( IsEditing, SelectedDevice ) )
            {
                SetUpCommonLists();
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
            SaveAssetAndAliasSettings( assetInfoControl, aliasControl );
            SaveInterfaceSettings( interfacesControl );

            // Flags and add-on units are rebuilt from scratch on every save, so an unchecked
            // option removes a previously saved add-on.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            SelectedDevice.AuxiliaryDevices.Clear();

            // The add-on takes its asset number from the option's own asset control.
            if ( Option1IsChecked )
            {
                AuxDevice Selmetra5520A = new AuxDevice();
                Selmetra5520A.DeviceCode = DeviceCode.Selmetra5520;
                Selmetra5520A.AssetNumber = option1Asset.AssetNumber;
                Selmetra5520A.Name = "Selmetra 5520A";
                SelectedDevice.AuxiliaryDevices.Add( Selmetra5520A );
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm( IsEditing, SelectedDevice, null, GetParentWindowHandle() );
        }

        /// <summary>
        /// adds the correct assets to the list
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset( assetInfoControl.AssetNumber.Trim() );
            // The option asset is added even when the option is unchecked.
            AddAsset( option1Asset.AssetNumber.Trim() );
        }

        /// <summary>
        /// helper function to make the code easier to read
        /// populates the controls from the referenced device object
        /// ensure that the correct assets are there
        /// </summary>
        void PopulateControls()
        {
            PopulateCommonControls( assetInfoControl, aliasControl, interfacesControl );

            if ( SelectedDevice != null )
            {
                // A saved 5520A add-on ticks the option and restores its asset number; other
                // add-on codes are ignored.
                foreach ( AuxDevice aux in SelectedDevice.AuxiliaryDevices )
                {
                    if ( aux.DeviceCode == DeviceCode.Selmetra5520 )
                    {
                        Option1IsChecked = true;
                        option1Asset.AssetNumber = aux.AssetNumber;
                    }
                }
            }
        }

        private void InterfacesControl_InterfaceChanged( object sender, Selmetra.Calibration.Communications.RemoteInterfaceEventArgs e )
        {
            fscControl.UpdateFscInfo( e.CurrentInterface );
        }
	}
}
