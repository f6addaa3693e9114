using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MetCalInstrumentLibrary.GeneralControls;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Communications;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Agilent_E4418.xaml
    /// </summary>
    public partial class Agilent_E4418 : InstrumentBase
    {
        #region Attributes

        private bool _rearPowerRefIsChecked;

        const int _maxSensors = 8;

        #endregion

        #region Constructor

        public Agilent_E4418()
        {
            InitializeComponent();
            DataContext = this;
            // The label is a localised resource key, not display text.
            powerSensorsGroup.GroupLabel = Zaltevik.i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");
            // Set before any data is loaded so the group applies it from the first population.
            powerSensorsGroup.RemoveSimilarItems = true;
            // Keeps the FSC panel in step with the interface the user picks.
            this.interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion

        #region GPIB Goes To Aux2 User Control Event Handlers

        /// <summary>
        /// User control event handler to update FSC information
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion

        #region Properties

        public bool RearPowerRefIsChecked
        {
            get
            {
                return this._rearPowerRefIsChecked;
            }
            set
            {
                this._rearPowerRefIsChecked = value;
                NotifyPropertyChanged("RearPowerRefIsChecked");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepare the Agilent_E4418 instrument control tool so it can be displayed.
        /// </summary>
        /// <returns>True if data retrieval succeeds, false otherwise.</returns>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_AgilentE441XForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            //Set up the common lists
            this.SetUpCommonLists();

            //Set up the power sensor data
            this.SetPowerSensorData();

            // Reset to GPIB - pull the RS232 defaults - helps with RS232 display when migration is needed as that code path is not finished.
            if (SelectedDevice != null && SelectedDevice.DeviceCode >= DeviceCode.Agilent_E4418A && SelectedDevice.DeviceCode <= DeviceCode.Agilent_E4419B)
            {
                // The null-conditional leaves devices without interface settings unchanged.
                if (SelectedDevice.InterfaceSettings?.InterfaceType == Selmetra.Communications.Enumerations.InterfaceType.RS232)
                {
                    // An RS232 setting is replaced. If the device's default is also RS232, a new
                    // GpibSettings is used. Otherwise the default settings are converted and used,
                    // so the screen never opens showing RS232 for the E4418A to E4419B range.
                    SelectedDevice.InterfaceSettings = Selmetra.Calibration.Communications.CommunicationManager.Instance.GetDefaultCommSettings(SelectedDevice.Name).InterfaceType == Selmetra.Communications.Enumerations.InterfaceType.RS232 ? (Selmetra.Communications.Interfaces.IInterfaceSettings)new Selmetra.Communications.Settings.GpibSettings() : Selmetra.Calibration.Communications.CommunicationManager.Instance.GetDefaultCommSettings(SelectedDevice.Name).ToInterfaceSettings();
                }
            }

            //Populate the controls, after the reset so the interfaces control shows and keeps GPIB
            this.PopulateControls();

            return true;
        }

        /// <summary>
        /// This method will get the data from the user control and save it to the selected device.
        /// </summary>
        /// <returns>True if save is successful, false otherwise.</returns>
        public override bool Save()
        {
            //Save asset and alias settings
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);

            //Save interface settings data
            this.SaveInterfaceSettings(this.interfacesControl);

            // The flags are rebuilt from the UI on every save. Any flag this screen does not show
            // is cleared.
            SelectedDevice.AttributeFlags = 0;

            if (RearPowerRefIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Aux2RearPowerReference;
            }

            // Now save the power sensors
            SelectedDevice.AuxiliaryDevices.Clear();

            Dictionary<int, string> sensorsData = new Dictionary<int, string>();

            //Get the power sensor data
            powerSensorsGroup.GetData(ref sensorsData);

            // Save two sensors per loop
            for (int i = 0; i < (_maxSensors * 2); i += 2)
            {
                // Each call handles one slot as a pair of keys, so i runs 0, 2, 4 … 14, giving
                // eight slots (_maxSensors * 2 = 16 keys). SavePowerSensor decides how to read the
                // pair at index i.
                SavePowerSensor(sensorsData, i);
            }

            // Save the instrument
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Get the list of assets for this instrument
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            // Each of the eight sensor slots adds its asset number, including blank ones, after
            // the instrument's own asset.
            AddAsset(powerSensorsGroup.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option5Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option6Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option7Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option8Asset.AssetNumber.Trim());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Populate the controls using the Reference Device
        /// </summary>
        void PopulateControls()
        {            
            this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (SelectedDevice != null)
            {
                // Checks only one bit and sets the box to true. Because the field starts false, it
                // stays unchecked unless the flag is present.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Aux2RearPowerReference) != 0)
                {
                    RearPowerRefIsChecked = true;
                }

                int powerSensorPosition = 1;
                int powerSensorAuxPosition = 100;

                Dictionary<int, string> sensors = new Dictionary<int, string>();
               
                // Add to pertitent sensor list
                foreach (AuxDevice dev in SelectedDevice.AuxiliaryDevices)
                {
                    // Entries with DeviceCode.None, or whose code has no power sensor list string,
                    // are left out of the displayed slots.
                    if (dev.DeviceCode != DeviceCode.None)
                    {
                        string friendlyDeviceName = string.Empty;
                        if (Zaltevik.Instruments.GetPowerSensorListString(dev.DeviceCode, dev.AttributeFlags, ref friendlyDeviceName))
                        {
                            if (dev.ChannelOrGroup.Equals("1", StringComparison.OrdinalIgnoreCase) == true)
                            {
                                // Sensors on channel "1" take ascending keys from 1, two per
                                // sensor (name, then asset), so the first sensor uses keys 1 and 2
                                // and the second uses 3 and 4.
                                sensors.Add(powerSensorPosition++, friendlyDeviceName); ;
                                sensors.Add(powerSensorPosition++, dev.AssetNumber);
                            }
                            else
                            {
                                // Sensors on any other channel start at key 100, which keeps them
                                // apart from the channel "1" keys. Two sensors both on channel "1"
                                // simply take the next pair of keys.
                                sensors.Add(powerSensorAuxPosition++, friendlyDeviceName); ;
                                sensors.Add(powerSensorAuxPosition++, dev.AssetNumber);
                            }
                        }                    
                    }
                }

                // Populate the sensor data
                this.powerSensorsGroup.AssetData = sensors;
            }            
        }

        /// <summary>
        /// Initialize data for the power sensors
        /// </summary>
        void SetPowerSensorData()
        {
            //Set the dropdown data of the power sensors combo boxes
            this.powerSensorsGroup.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
        }

        #endregion

    }
}
