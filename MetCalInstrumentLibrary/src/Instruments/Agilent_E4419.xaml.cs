/*
 * Configuration dialog code for a power meter with two groups of power sensor selectors, A and B,
 * and a rear power reference checkbox. InitInstrumentControlData prepares the dialog through the
 * base class and Zaltevik.Instruments, fills the sensor dropdowns, then loads the selected device
 * into the controls. Save goes the other way: it rebuilds the device's attribute flags and
 * auxiliary device list from the controls, then hands the device to Zaltevik.Instruments to store.
 * SetAssets gathers the main asset number and the asset number of each sensor slot. Changing the
 * remote interface refreshes the fsc control.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Agilent_E4419.xaml
    /// </summary>
    public partial class Agilent_E4419 : InstrumentBase
    {
        /// <summary>
        /// Dictionary key where group B's sensor entries begin when loading; group A's entries
        /// start at 1, so both groups can share one dictionary.
        /// </summary>
        private const int START_KEY_GROUP_B_SENSORS = 100;
        /// <summary>
        /// Sensor slots per group; Save walks _maxSensors * 2 = 16 key positions.
        /// </summary>
        private const int _maxSensors = 8;
        private bool _rearPowerRefIsChecked;

        public Agilent_E4419()
        {
            InitializeComponent();
            DataContext = this;

            powerSensorsGroupA.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupB.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupA.MaxItemsToShow = 4;
            powerSensorsGroupB.MaxItemsToShow = 4;
            powerSensorsGroupA.RemoveSimilarItems = true;
            powerSensorsGroupB.RemoveSimilarItems = true;

            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
            
        }

        #region Properties

        public bool RearPowerRefIsChecked
        {
            get => _rearPowerRefIsChecked;
            set
            {
                _rearPowerRefIsChecked = value;
                NotifyPropertyChanged(nameof(RearPowerRefIsChecked));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false as soon as either setup step fails, leaving the lists and controls
        /// unfilled; the sensor dropdowns are filled before the saved device is loaded into them.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if(!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if(!Zaltevik.Instruments.SetupInstrumentDialog_AgilentE441XForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();
            this.SetPowerSensorData();
            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            this.SaveInterfaceSettings(this.interfacesControl);
            // Flags are rebuilt from zero, so a cleared checkbox removes the rear reference bit,
            // and any bit not set below is dropped.
            this.SelectedDevice.AttributeFlags = 0;

            if (this.RearPowerRefIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.PowerMeter_RearPowerReference;
            }

            // The auxiliary list is emptied and then refilled from the sensor groups, so sensors
            // removed in the dialog are not kept.
            this.SelectedDevice.AuxiliaryDevices.Clear();
            var selectedSensors = new Dictionary<int, string>();
            // Group A writes its selections with a key offset of 0 and group B with an offset of
            // 8, both into the same dictionary.
            this.powerSensorsGroupA.GetData(ref selectedSensors, 0);
            this.powerSensorsGroupB.GetData(ref selectedSensors, 8);
            int bayNum;

            // Steps through the even keys 0 to 14; bayNum is 1 while key is below 7, so keys 0, 2,
            // 4 and 6 save to bay 1 and keys 8 through 14 save to bay 2.
            for (int key = 0; key < (_maxSensors * 2); key += 2)
            {
                bayNum = key < (_maxSensors - 1) ? 1 : 2;
                this.SavePowerSensor(selectedSensors, key, bayNum);
            }

            // Save returns whatever this store call returns.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(
                    this.IsEditing,
                    this.SelectedDevice,
                    GetParentWindowHandle()
                    );
        }

        public override void SetAssets()
        {
            ClearAssets();

            // Collects 17 asset numbers, each trimmed: the instrument's own and the eight option
            // slots of each sensor group.
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option1Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option2Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option3Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option4Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option5Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option6Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option7Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupA.option8Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option1Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option2Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option3Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option4Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option5Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option6Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option7Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroupB.option8Asset.AssetNumber.Trim());
        }

        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            if (this.SelectedDevice != null)
            {
                // This only ever sets the box to true; if the bit is clear, the box keeps whatever
                // value it already had.
                if ((this.SelectedDevice.AttributeFlags & DeviceAttribute.PowerMeter_RearPowerReference) != 0)
                {
                    this.RearPowerRefIsChecked = true;
                }

                Dictionary<int, string> AssetDeviceData = new Dictionary<int, string>();
                // Each sensor takes two consecutive keys, its list string and then its asset
                // number. Two channel 1 sensors fill keys 1 to 4, and one sensor on any other
                // channel fills keys 100 and 101.
                var chan1PosKey = 1;
                var chan2PosKey = START_KEY_GROUP_B_SENSORS;
                foreach (AuxDevice auxDevice in this.SelectedDevice.AuxiliaryDevices)
                {
                    // Sensors with no device code, or whose code and flags give no list string,
                    // are skipped and use no keys.
                    if (auxDevice.DeviceCode != DeviceCode.None)
                    {
                        var listIndexString = string.Empty;
                        if (Zaltevik.Instruments.GetPowerSensorListString(auxDevice.DeviceCode, auxDevice.AttributeFlags, ref listIndexString))
                        {
                            // A channel of "1", matched ignoring case, goes to group A; every
                            // other channel value goes to group B.
                            if (auxDevice.ChannelOrGroup.Equals("1", StringComparison.OrdinalIgnoreCase))
                            {
                                AssetDeviceData.Add(chan1PosKey++, listIndexString);
                                AssetDeviceData.Add(chan1PosKey++, auxDevice.AssetNumber);
                            }
                            else
                            {
                                AssetDeviceData.Add(chan2PosKey++, listIndexString);
                                AssetDeviceData.Add(chan2PosKey++, auxDevice.AssetNumber);
                            }
                        }
                    }
                }

                // Both groups get the same dictionary, and group B is given start key 100 before
                // its data is assigned.
                powerSensorsGroupA.AssetData = AssetDeviceData;

                powerSensorsGroupB.AssetDataStartKey = START_KEY_GROUP_B_SENSORS;
                powerSensorsGroupB.AssetData = AssetDeviceData;
            }
        }

        private void SetPowerSensorData()
        {
            // Both groups take their dropdown items from the same source; this runs before
            // PopulateControls, so the lists are in place when saved sensors are assigned.
            this.powerSensorsGroupA.DropdownData = ConfiguredInstruments.GetOption2Items();
            this.powerSensorsGroupB.DropdownData = ConfiguredInstruments.GetOption2Items();
        }

        #endregion

        #region Event Handlers

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the newly selected interface to the fsc control so that its information
            // follows the interface choice.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
