using System;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;

namespace MetCalInstrumentLibrary.Instruments
{
	public partial class Selmetra_5200 : InstrumentBase
	{

        /// <summary>
        /// constructor
        /// </summary>
		public Selmetra_5200()
		{
			this.InitializeComponent();
			DataContext = this;
            // The support list is refreshed whenever the remote interface changes.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        /// <summary>
        /// Related to an optional device that is installed into the primary device creating a specialized combination device
        /// This property is True if the 5200 has the optional 5205A functionality installed
        /// and false if it does not.
        /// </summary>
        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged( "Option1IsChecked" );
                // Options 1 and 2 exclude each other: ticking one clears the other. Clearing never
                // re-ticks, so the recursion stops after one step.
                if ( value )
                    Option2IsChecked = false;
            }
        }
        private bool _option1IsChecked;

        /// <summary>
        /// Related to an optional device that is installed into the primary device creating a specialized combination device
        /// This property is True if the 5200 has the optional 5215A functionality installed
        /// and false if it does not.
        /// </summary>
        public bool Option2IsChecked
        {
            get { return _option2IsChecked; }
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged( "Option2IsChecked" );
                // Mirrors Option1IsChecked: ticking option 2 clears option 1, and only option 2
                // stays set.
                if ( value )
                    Option1IsChecked = false;
            }
        }
        private bool _option2IsChecked;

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

            // Flags and add-on units are cleared before rebuilding, so the saved list holds only
            // the options ticked now.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            SelectedDevice.AuxiliaryDevices.Clear();

            if ( Option1IsChecked )
            {
                AuxDevice Selmetra5205A = new AuxDevice();
                Selmetra5205A.DeviceCode = DeviceCode.Selmetra5205;
                Selmetra5205A.AssetNumber = option1Asset.AssetNumber;
                Selmetra5205A.Name = "Selmetra 5205A";
                SelectedDevice.AuxiliaryDevices.Add( Selmetra5205A );
            }

            // Since the options exclude each other, at most one add-on is normally saved.
            if ( Option2IsChecked )
            {
                AuxDevice Selmetra5215A = new AuxDevice();
                Selmetra5215A.DeviceCode = DeviceCode.Selmetra5215;
                Selmetra5215A.AssetNumber = option2Asset.AssetNumber;
                Selmetra5215A.Name = "Selmetra 5215A";
                SelectedDevice.AuxiliaryDevices.Add( Selmetra5215A );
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
            AddAsset( option1Asset.AssetNumber.Trim() );
            // Both option asset numbers are added whatever the option state, so an unchecked
            // option's asset still enters the list.
            AddAsset( option2Asset.AssetNumber.Trim() );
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
                foreach ( AuxDevice aux in SelectedDevice.AuxiliaryDevices )
                {
                    // If saved data held both add-ons, the later one in the list wins, because
                    // ticking it clears the other; its asset number still loads.
                    switch ( aux.DeviceCode )
                    {
                        case DeviceCode.Selmetra5205:
                            Option1IsChecked = true;
                            option1Asset.AssetNumber = aux.AssetNumber;
                            break;
                        case DeviceCode.Selmetra5215:
                            Option2IsChecked = true;
                            option2Asset.AssetNumber = aux.AssetNumber;
                            break;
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
