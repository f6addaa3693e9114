using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Anritsu_ML2438A.xaml
    /// </summary>
    public partial class Anritsu_ML2438A : InstrumentBase
    {
        #region Fields
        /// <summary>
        /// Group B rows in the shared dictionary begin at this key, so group A names and assets
        /// occupy keys from 1 up, and channel B entries start at 0x64 (100) and never collide with
        /// them.
        /// </summary>
        private const int START_KEY_GROUP_B_SENSORS = 0x64;
        const int _maxSensors = 0x8; // the num sensors per channel - a dual channel is 8, a single channel is only maximum 4
        #endregion

        #region Public Interface
        public Anritsu_ML2438A()
        {
            InitializeComponent();

            this.DataContext = this;
            this.powerSensorsGroupA.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            this.powerSensorsGroupB.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            // Each group shows half of _maxSensors, so 8 / 2 gives four sensor rows per channel.
            this.powerSensorsGroupA.MaxItemsToShow = _maxSensors / 2; // dual channel only can have 4 sensors available per channel
            this.powerSensorsGroupB.MaxItemsToShow = _maxSensors / 2; // dual channel only can have 4 sensors available per channel

            this.interfacesControl.InterfaceChanged += this.InterfacesControl_InterfaceChanged;
        }

        // Required base class methods and parameters

        /// <summary>
        /// Set up Instrument Config Update smart client page.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool InitInstrumentControlData()
        {
            // The base setup runs first. On failure the page stops before any instrument-specific
            // setup or population happens.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // When the instrument dialog setup fails, the lists and controls are left unpopulated
            // and the caller gets false.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_AnritsuML243XForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // The dropdown lists are filled before PopulateControls, so the groups already have
            // their items when the asset data is assigned.
            SetPowerSensorData();
            PopulateControls();

            return true;
        }

        /// <summary>
        /// Write Instrument Config Update data back to the MCC system.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool Save()
        {
            // Asset, alias and interface settings are written to SelectedDevice before the sensor
            // loop, and all of it reaches storage in the one SaveInstrument_ForIcm call below.
            SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            SaveInterfaceSettings(this.interfacesControl);

            // setup the instrument flags for this instrument
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            // collect all the power sensors asset IDs
            Dictionary<int, string> dataSource = new Dictionary<int, string>();
            // Group A is read with a key offset of 0 and group B with an offset of _maxSensors
            // (8), so both groups write into one dictionary without overlapping keys.
            this.powerSensorsGroupA.GetData(ref dataSource, 0);
            this.powerSensorsGroupB.GetData(ref dataSource, _maxSensors);

            // auxs are saved as pairs of two rows apart
            for (int key = 0; key < (_maxSensors * 2); key += 2)
            {
                // ensure auxillaries are saved correctly by specifying if they are the A or B channel
                SavePowerSensor(dataSource, key, key < (_maxSensors - 1) ? 1 : 2);
            }

            // Only this result is returned. The earlier save steps return nothing, so a failure
            // there does not show up here.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Assemble config update list of used assets.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            // The order is the instrument's own asset, then the eight group A rows, then the eight
            // group B rows. Each number is trimmed, so values that are padded with spaces give the
            // same asset.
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
        #endregion

        #region Private
        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            //Populate AUX Meters
            if (SelectedDevice != null)
            {

                // add the ASSET iD and NAME keys for the power sensor
                Dictionary<int, string> dataSource = new Dictionary<int, string>();
                // Group A keys count up from 1 in pairs, name then asset. The first sensor takes
                // keys 1 and 2, the second takes 3 and 4, and so on.
                int auxKeyA = 1;
                int auxKeyB = START_KEY_GROUP_B_SENSORS;
                // A sensor whose ChannelOrGroup is anything other than "1" goes to channel B, and
                // that includes every value besides "1", not only "2".
                foreach (AuxDevice device in SelectedDevice.AuxiliaryDevices)
                {
                    // Programmers note: the grouped controls are saved as a pair of INCREMENTING keys and VALUES, so we need to keep track of a key of counting in incrementing pairs as START and START+1. This allows us to determine if its a name or an asset ID as we iterate through the control's items
                    // Only populate channel A or B info only if populating CHANNEL A values, which have a 1 for the channel value. Show the A sensors in the 'A' group box and B sensors in the 'B' group box
                    if (device.ChannelOrGroup.Equals("1", StringComparison.OrdinalIgnoreCase))
                    {
                        // Two keys are used per device. If two sensors were ever given the same
                        // key, Dictionary.Add would throw.
                        dataSource.Add(auxKeyA++, DeviceHelper.DeviceName(device.DeviceCode));
                        dataSource.Add(auxKeyA++, device.AssetNumber);
                    }
                    else
                    {
                        dataSource.Add(auxKeyB++, DeviceHelper.DeviceName(device.DeviceCode));
                        dataSource.Add(auxKeyB++, device.AssetNumber);
                    }
                }

                // Both groups get the same dictionary. Group B is told where its keys start, and
                // AssetDataStartKey is set before AssetData so the start key is in place when the
                // data arrives.
                this.powerSensorsGroupA.AssetData = dataSource;
                this.powerSensorsGroupB.AssetDataStartKey = START_KEY_GROUP_B_SENSORS;
                this.powerSensorsGroupB.AssetData = dataSource;
            }
        }

        /// <summary>
        /// Sets the power sensor data for the dropdown lists
        /// </summary>
        private void SetPowerSensorData()
        {
            // Each group gets its own call to GetOption2Items rather than sharing one result.
            this.powerSensorsGroupA.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
            this.powerSensorsGroupB.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
        }

        /// <summary>
        /// FSC Interface has changed via the interface control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // The FSC information panel follows whichever remote interface is currently selected
            // in the interfaces control.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        #endregion
    }
}
