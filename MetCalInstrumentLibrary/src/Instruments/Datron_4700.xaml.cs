/*
 * Backs a WPF configuration view whose bindings resolve against this object, and turns two option
 * check boxes plus a dependent scanner option into device attribute flags and an auxiliary device
 * entry. InitInstrumentControlData must run before the view is used: it stops at the first failing
 * setup step, and otherwise fills the controls from SelectedDevice through PopulateControls. Save
 * rebuilds the flags and the auxiliary list from the properties instead of merging them with the
 * stored values, then hands the device to Zaltevik.Instruments.SaveInstrument_ForIcm. The scanner
 * option depends on the resistance-and-current option, because clearing the latter also clears the
 * former.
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
    /// Interaction logic for Datron_4700.xaml
    /// </summary>
    public partial class Datron_4700 : InstrumentBase, System.Windows.Markup.IComponentConnector
    {
        private bool _resistanceAndCurrentIsChecked;
        private bool _option1IsChecked;
        private bool _option1000VoltRangeIsChecked;

        public Datron_4700(  )
        {
            InitializeComponent();
            // Setting DataContext to this instance lets the XAML bindings find the Option
            // properties below.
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

        public bool Option1000VoltRangeIsChecked
        {
            get { return _option1000VoltRangeIsChecked; }

            set
            {
                _option1000VoltRangeIsChecked = value;
                NotifyPropertyChanged( "Option1000VoltRangeIsChecked" );
            }
        }

        /// <summary>
        /// Turning this off also turns Option1IsChecked off, so a save made after unchecking it
        /// never carries the scanner without resistance and current. Option1Enabled is notified
        /// here because it has no setter and is computed from this value.
        /// </summary>
        public bool OptionResistanceAndCurrentIsChecked
        {
            get { return _resistanceAndCurrentIsChecked; }

            set
            {
                _resistanceAndCurrentIsChecked = value;

                if( !value )
                {
                    Option1IsChecked = false;
                }

                NotifyPropertyChanged( "OptionResistanceAndCurrentIsChecked" );
                NotifyPropertyChanged( "Option1Enabled" );
            }
        }

        /// <summary>
        /// Read-only; its change notification is raised by the OptionResistanceAndCurrentIsChecked
        /// setter.
        /// </summary>
        public bool Option1Enabled
        {
            get { return OptionResistanceAndCurrentIsChecked; }
        }

        /// <summary>
        /// Returns false as soon as either setup step fails, leaving lists and controls unfilled;
        /// the common lists are set up before the controls are populated.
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

            // Flags are reset and rebuilt only from the check boxes, so any stored flag without an
            // option here is dropped. Example: stored HighVoltRange and Resistance with only the
            // 1000 V box checked saves as HighVoltRange alone.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (Option1000VoltRangeIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HighVoltRange;
            }

            // One check box sets two flags; PopulateControls reads it back as checked only when
            // both are present.
            if (OptionResistanceAndCurrentIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Resistance;
                SelectedDevice.AttributeFlags |= DeviceAttribute.DcCurrent;
            }

            // The list is cleared on every save, so afterwards it holds at most the one scanner
            // entry and any other auxiliary devices are removed.
            SelectedDevice.AuxiliaryDevices.Clear();

            if (Option1IsChecked)
            {
                AuxDevice auxDevice = new AuxDevice
                {
                    DeviceCode = DeviceCode.Scanner,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Datron 4600"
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

            // With no SelectedDevice only the common controls are filled and the options keep
            // their current values.
            if (SelectedDevice != null)
            {
                Option1000VoltRangeIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.HighVoltRange) != 0);

                // A device with only one of Resistance or DcCurrent loads unchecked here and so
                // loses that flag on the next Save.
                OptionResistanceAndCurrentIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.Resistance) != 0) && ((SelectedDevice.AttributeFlags & DeviceAttribute.DcCurrent) != 0);

                // Only the first auxiliary device is inspected, and Option1IsChecked is set after
                // the resistance option because a false resistance value would otherwise clear it
                // again.
                AuxDevice auxDevice = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                       
                if( auxDevice != null && auxDevice.DeviceCode == DeviceCode.Scanner  )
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
