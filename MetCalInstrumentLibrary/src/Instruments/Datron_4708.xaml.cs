/*
 * Backs a WPF configuration view for an instrument whose DC and AC voltage options gate a
 * resistance-and-current option, which in turn gates a scanner option. The gating works as a
 * chain: clearing both voltage options clears resistance and current through
 * CheckResistanceCurrentOption, and that setter clears the scanner option.
 * InitInstrumentControlData must run first; it returns false at the first failing setup step and
 * otherwise loads the check boxes from SelectedDevice's attribute flags and first auxiliary
 * device. Save does the reverse, rebuilding the flags and the auxiliary list from scratch before
 * passing the device to Zaltevik.Instruments.SaveInstrument_ForIcm.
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
    /// Interaction logic for Datron_4708.xaml
    /// </summary>
    public partial class Datron_4708 : InstrumentBase, System.Windows.Markup.IComponentConnector
    {
        private bool _resistanceAndCurrentIsChecked;
        private bool _option1IsChecked;
        private bool _optionDCVoltageIsChecked;
        private bool _optionACVoltageIsChecked;

        public Datron_4708(  )
        {
            InitializeComponent( );
            // Setting DataContext to this instance lets the XAML bindings resolve the option
            // properties.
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
        /// Each voltage setter stores its value first and then calls CheckResistanceCurrentOption,
        /// so the dependent option is rechecked against the new value on every change.
        /// </summary>
        public bool OptionDCVoltageIsChecked
        {
            get { return _optionDCVoltageIsChecked; }

            set
            {
                _optionDCVoltageIsChecked = value;
                NotifyPropertyChanged( "OptionDCVoltageIsChecked" );

                CheckResistanceCurrentOption();
            }
        }

        public bool OptionACVoltageIsChecked
        {
            get { return _optionACVoltageIsChecked; }

            set
            {
                _optionACVoltageIsChecked = value;
                NotifyPropertyChanged("OptionACVoltageIsChecked");

                CheckResistanceCurrentOption();
            }
        }

        /// <summary>
        /// Turning this off also turns Option1IsChecked off; Option1Enabled is notified here
        /// because it is computed from this value.
        /// </summary>
        public bool OptionResistanceAndCurrentIsChecked
        {
            get { return _resistanceAndCurrentIsChecked; }

            set
            {
                _resistanceAndCurrentIsChecked = value;

                if (!value)
                {
                    Option1IsChecked = false;
                }

                NotifyPropertyChanged("OptionResistanceAndCurrentIsChecked");
                NotifyPropertyChanged("Option1Enabled");
            }
        }

        /// <summary>
        /// True while at least one voltage option is checked; its notification comes from
        /// CheckResistanceCurrentOption, not from a setter.
        /// </summary>
        public bool OptionResistanceAndCurrentIsEnabled
        {
            get { return OptionDCVoltageIsChecked || OptionACVoltageIsChecked; }
        }

        public bool Option1Enabled
        {
            get { return OptionResistanceAndCurrentIsChecked; }
        }

        /// <summary>
        /// Returns false as soon as either setup step fails; only when both succeed are the lists
        /// built and the controls populated.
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

            // Flags are rebuilt from the check boxes alone. Example: DC and resistance checked
            // with AC off saves HighDcV, Resistance and DcCurrent, and a stored HighAcV is
            // dropped.
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            if (OptionDCVoltageIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HighDcV;
            }

            if (OptionACVoltageIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HighAcV;
            }

            // One check box sets two flags; PopulateControls treats it as checked only when both
            // are present.
            if (OptionResistanceAndCurrentIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Resistance;
                SelectedDevice.AttributeFlags |= DeviceAttribute.DcCurrent;
            }

            // Cleared on every save, so the list ends with at most the one scanner entry and any
            // other auxiliary devices are removed.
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

            if (SelectedDevice != null)
            {

               // The voltage options are loaded before resistance and current because each
               // assignment runs CheckResistanceCurrentOption, which can clear resistance and
               // current while both voltage values are still false; loading resistance afterwards
               // keeps the stored value.
               OptionDCVoltageIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.HighDcV) != 0);
               OptionACVoltageIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.HighAcV) != 0);

               // A device with only one of Resistance or DcCurrent loads unchecked and so loses
               // that flag on the next Save.
               OptionResistanceAndCurrentIsChecked = ((SelectedDevice.AttributeFlags & DeviceAttribute.Resistance) != 0) && ((SelectedDevice.AttributeFlags & DeviceAttribute.DcCurrent) != 0);

                // Only the first auxiliary device is inspected, and Option1IsChecked is set last
                // so that the resistance setter above cannot clear it afterwards.
                AuxDevice auxDevice = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                       
                if( auxDevice != null && auxDevice.DeviceCode == DeviceCode.Scanner  )
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = auxDevice.AssetNumber;                            
                }
            }
        }

        /// <summary>
        /// With both voltage options off, this goes through the property setter, so
        /// Option1IsChecked is cleared as well. Both notifications are raised even when nothing was
        /// cleared, so the bindings re-read the checked and enabled state after every voltage
        /// change.
        /// </summary>
        private void CheckResistanceCurrentOption()
        {
            if( !OptionDCVoltageIsChecked && !OptionACVoltageIsChecked )
            {
                OptionResistanceAndCurrentIsChecked = false;
            }

            NotifyPropertyChanged("OptionResistanceAndCurrentIsChecked");
            NotifyPropertyChanged("OptionResistanceAndCurrentIsEnabled");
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
