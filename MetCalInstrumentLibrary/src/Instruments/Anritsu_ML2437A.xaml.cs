using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Metcal.i18n;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Anritsu_ML2437A.xaml
    /// </summary>
    public partial class Anritsu_ML2437A : InstrumentBase
    {
        #region Fields
        /// <summary>
        /// This single-channel page uses the same constant of 8 to size the keys it walks through
        /// in Save and the eight rows in SetAssets.
        /// </summary>
        const int _maxSensors = 0x8; // the num sensors per channel - a dual channel is 8, a single channel is only maximum 4
        #endregion

        #region Public Interface
        public Anritsu_ML2437A()
        {
            InitializeComponent();

            this.DataContext = this;
            this.powerSensorsGroup.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");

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

            // This uses the same dialog setup as the ML2438A page.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_AnritsuML243XForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // The dropdown lists are filled before PopulateControls, so the group already has its
            // items when the asset data is assigned.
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
            SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            SaveInterfaceSettings(this.interfacesControl);

            // setup the instrument flags for this instrument
            SelectedDevice.AttributeFlags = DeviceAttribute.None;

            // collect all the power sensors asset IDs
            Dictionary<int, string> dataSource = new Dictionary<int, string>();
            // There is only one group, so it is read with a key offset of 0.
            this.powerSensorsGroup.GetData(ref dataSource, 0);

            // auxs are saved as pairs of two rows apart
            for (int key = 0; key < (_maxSensors * 2); key += 2)
            {
                // all auxillaries of this single channel instrument are saved on channel A
                SavePowerSensor(dataSource, key, 1);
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
            // The order is the instrument's own asset, then the eight sensor rows. Each number is
            // trimmed before it is added.
            AddAsset(this.assetInfoControl.AssetNumber.Trim());

            AddAsset(this.powerSensorsGroup.option1Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option2Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option3Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option4Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option5Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option6Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option7Asset.AssetNumber.Trim());
            AddAsset(this.powerSensorsGroup.option8Asset.AssetNumber.Trim());
        }
        #endregion

        #region Private
        private void PopulateControls()
        {
            PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            //Populate AUX Meters
            if (SelectedDevice != null)
            {
                // add the ASSET ID and NAME keys for the power sensor
                Dictionary<int, string> dataSource = new Dictionary<int, string>();
                // Keys count up from 1 in pairs, name then asset, for every auxiliary device. Here
                // ChannelOrGroup is never checked, so every device is shown in the one group.
                int auxKey = 1;
                foreach (AuxDevice device in SelectedDevice.AuxiliaryDevices)
                {
                    // Programmers note: the grouped controls are saved as a pair of INCREMENTING keys and VALUES, so we need to keep track of a key of counting in incrementing pairs as START and START+1. This allows us to determine if its a name or an asset ID as we iterate through the control's items
                    dataSource.Add(auxKey++, DeviceHelper.DeviceName(device.DeviceCode));
                    dataSource.Add(auxKey++, device.AssetNumber);
                }

                // AssetData is set only when SelectedDevice is not null. With a null device, the
                // group keeps whatever data it had before.
                this.powerSensorsGroup.AssetData = dataSource;
            }
        }

        /// <summary>
        /// Sets the power sensor data for the dropdown lists
        /// </summary>
        private void SetPowerSensorData()
        {
            // The power sensor dropdown is filled from GetOption2Items.
            this.powerSensorsGroup.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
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
