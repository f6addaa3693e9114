/*
 * Configures a power meter device and up to eight power sensors spread over four sensor group
 * controls, A to D. InitInstrumentControlData prepares the device and fills the group dropdowns.
 * It then loads the stored auxiliary devices into one dictionary that all four groups receive,
 * each with its own start key. During editing, a shared handler counts configured sensors across
 * all groups and disables empty slots once eight are set. Save rebuilds the device's attribute
 * flags and auxiliary device list from the checkboxes and groups, reading groups C and D only when
 * the USB ports option is checked. It then hands the device to the library for storing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MetCalInstrumentLibrary.GeneralControls;

using Zaltevik;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System.Linq;
using MetCalInstrumentLibrary.Helpers;
using i18n = Metcal.i18n;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// This is a very unique control.  The Power Meter has 4 groups/banks to select options from.  However there are 2 levels of 
    /// channels in the power meter (4 groups of 4).  The software shows the user all 8 options right up front, and acheives this by
    /// organizing the 4 groups together in the parent control window.
    /// </summary>
    public partial class Agilent_N1914A
    {
        /// <summary>
        /// Backing fields for the two checkbox properties: Save turns them into device attribute
        /// flags, and PopulateControls sets them from those flags.
        /// </summary>
        private bool _rearPowerRefIsChecked;
        private bool _usbPortsIsChecked;
        /// <summary>
        /// First dictionary keys for each group's loaded sensor data in PopulateControls. Each
        /// sensor takes two consecutive keys, so group A starts at 1 and group B at 100.
        /// </summary>
        private const int START_KEY_GROUP_A_SENSORS = 1;
        private const int START_KEY_GROUP_B_SENSORS = 100;
        private const int START_KEY_GROUP_C_SENSORS = 200;
        private const int START_KEY_GROUP_D_SENSORS = 300;
        /// <summary>
        /// Limit on configured sensors summed over all four groups. Save also uses it as a stride,
        /// giving each group MAX_SENSORS * 2 = 16 dictionary slots.
        /// </summary>
        private const int MAX_SENSORS = 8;
        /// <summary>
        /// Slots each group shows, so the four groups offer 32 slots, of which only MAX_SENSORS may
        /// be filled at once.
        /// </summary>
        private const int MAX_SENSORS_PER_GROUP = 8;

        public Agilent_N1914A()
        {
            InitializeComponent();

            // Bindings resolve against this control's own properties, such as
            // RearPowerRefIsChecked and AdditionalChannelsEnabled.
            DataContext = this;

            powerSensorsGroupA.GroupLabel = i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupB.GroupLabel = i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupC.GroupLabel = i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupD.GroupLabel = i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");

            powerSensorsGroupA.MaxItemsToShow = powerSensorsGroupB.MaxItemsToShow = powerSensorsGroupC.MaxItemsToShow = powerSensorsGroupD.MaxItemsToShow = MAX_SENSORS_PER_GROUP;
            powerSensorsGroupA.RemoveSimilarItems = powerSensorsGroupB.RemoveSimilarItems = powerSensorsGroupC.RemoveSimilarItems = powerSensorsGroupD.RemoveSimilarItems = true;
            // When the selected interface changes, fscControl is updated with the new interface.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        public bool RearPowerRefIsChecked
        {
            get
            {
                return _rearPowerRefIsChecked;
            }
            set
            {
                _rearPowerRefIsChecked = value;
                NotifyPropertyChanged("RearPowerRefIsChecked");
            }
        }

        public bool UsbPortsIsChecked
        {
            get
            {
                return _usbPortsIsChecked;
            }
            set
            {
                _usbPortsIsChecked = value;
                NotifyPropertyChanged("UsbPortsIsChecked");
                // AdditionalChannelsEnabled reads the same field, so its change is raised here
                // too.
                NotifyPropertyChanged("AdditionalChannelsEnabled");
            }
        }

        public bool AdditionalChannelsEnabled
        {
            get
            {
                return _usbPortsIsChecked;
            }
        }

        public Visibility PowerSensorsGroupBVisibility
        {
            get
            {
                // Hidden when the device name contains "1913" and Visible otherwise, including
                // when no device is selected; Hidden keeps the group's layout space.
                return SelectedDevice?.Name.Contains("1913") == true ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public override bool InitInstrumentControlData()
        {
            // Steps run in order and stop at the first failure; when false is returned,
            // InstrumentViewer does not show the dialog.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_AgilentN191xForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();

            // Dropdown data and event handlers are set before PopulateControls hands the stored
            // sensor data to the groups.
            SetPowerSensorData();

            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // First save instrument settings.

            SelectedDevice.AttributeFlags = 0;

            // The flags were just reset to 0, so any other flag bits are dropped on save, and an
            // unchecked box leaves its flag cleared.
            if (RearPowerRefIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HasRearPowerRef;
            }

            if (UsbPortsIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.HasAdditionalUsbChannel;
            }

            // Now the power sensors

            SelectedDevice.AuxiliaryDevices.Clear();

            // Each group writes its slots into this dictionary from the offset given: A at 0, B at
            // 16, C at 32 and D at 48.
            Dictionary<int, string> powerSensors = new Dictionary<int, string>();

            powerSensorsGroupA.GetData(ref powerSensors, 0);
            powerSensorsGroupB.GetData(ref powerSensors, MAX_SENSORS * 2);

            // Without the USB ports option, groups C and D are not read, so keys 32 to 63 are
            // absent from the dictionary.
            if (UsbPortsIsChecked)
            {
                powerSensorsGroupC.GetData(ref powerSensors, MAX_SENSORS * 4);
                powerSensorsGroupD.GetData(ref powerSensors, MAX_SENSORS * 6);
            }

            // The index walks 0, 2, …, 62 in pairs, and index / 16 + 1 gives the channel. For
            // example, index 18 gives 18 / 16 = 1, so channel 2, and index 48 gives channel 4.
            for (int index = 0; index < MAX_SENSORS * 4 * 2; index += 2)
            {
                SavePowerSensor(powerSensors, index, Convert.ToInt32(index / (MAX_SENSORS * 2) + 1));
            }

            // The device is stored using the window handle of this control's parent.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // The list is rebuilt from scratch: the main asset number, then all eight slots of
            // each of the four groups, each trimmed, whether or not groups C and D are in use.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());

            AddAsset(powerSensorsGroupA.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option5Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option6Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option7Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option8Asset.AssetNumber.Trim());

            AddAsset(powerSensorsGroupB.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option5Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option6Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option7Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option8Asset.AssetNumber.Trim());

            AddAsset(powerSensorsGroupC.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option5Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option6Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option7Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupC.option8Asset.AssetNumber.Trim());

            AddAsset(powerSensorsGroupD.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option5Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option6Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option7Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupD.option8Asset.AssetNumber.Trim());
        }

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // Checkboxes are only set true here; an absent flag leaves the checkbox as it was.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.HasRearPowerRef) != 0)
                {
                    RearPowerRefIsChecked = true;
                }

                if ((SelectedDevice.AttributeFlags & DeviceAttribute.HasAdditionalUsbChannel) != 0)
                {
                    UsbPortsIsChecked = true;
                }

                // Power sensor assets and identified sensors must be twice as long
                // because they are paired together, like a dictionary.

                int keyA = START_KEY_GROUP_A_SENSORS;
                // Each group's running key starts at its constant and advances by two per sensor;
                // for example, two channel "2" sensors take keys 100 to 103.
                int keyB = START_KEY_GROUP_B_SENSORS;
                int keyC = START_KEY_GROUP_C_SENSORS;
                int keyD = START_KEY_GROUP_D_SENSORS;

                Dictionary<int, string> powerSensorInfoData = new Dictionary<int, string>();

                foreach (AuxDevice auxDevice in SelectedDevice.AuxiliaryDevices)
                {
                    // Sensors with DeviceCode.None, or for which no list string can be built, are
                    // left out and take no keys.
                    if (auxDevice.DeviceCode != DeviceCode.None)
                    {
                        string friendlyListString = string.Empty;
                        if (Zaltevik.Instruments.GetPowerSensorListString(auxDevice.DeviceCode, auxDevice.AttributeFlags, ref friendlyListString))
                        {
                            // ChannelOrGroup values "1", "2" and "3" map to groups A, B and C, and
                            // any other value goes to group D. In each pair the list string comes
                            // first and the asset number second.
                            if (auxDevice.ChannelOrGroup.Equals("1", StringComparison.OrdinalIgnoreCase))
                            {
                                powerSensorInfoData.Add(keyA++, friendlyListString);
                                powerSensorInfoData.Add(keyA++, auxDevice.AssetNumber);
                            }
                            else if (auxDevice.ChannelOrGroup.Equals("2", StringComparison.OrdinalIgnoreCase))
                            {
                                powerSensorInfoData.Add(keyB++, friendlyListString);
                                powerSensorInfoData.Add(keyB++, auxDevice.AssetNumber);
                            }
                            else if (auxDevice.ChannelOrGroup.Equals("3", StringComparison.OrdinalIgnoreCase))
                            {
                                powerSensorInfoData.Add(keyC++, friendlyListString);
                                powerSensorInfoData.Add(keyC++, auxDevice.AssetNumber);
                            }
                            else
                            {
                                powerSensorInfoData.Add(keyD++, friendlyListString);
                                powerSensorInfoData.Add(keyD++, auxDevice.AssetNumber);
                            }
                        }
                    }
                }

                // The same dictionary goes to all four groups. B, C and D are each given their
                // group's start key, while A's start key is not set here.
                powerSensorsGroupA.AssetData = powerSensorInfoData;
                powerSensorsGroupB.AssetDataStartKey = START_KEY_GROUP_B_SENSORS;
                powerSensorsGroupB.AssetData = powerSensorInfoData;
                powerSensorsGroupC.AssetDataStartKey = START_KEY_GROUP_C_SENSORS;
                powerSensorsGroupC.AssetData = powerSensorInfoData;
                powerSensorsGroupD.AssetDataStartKey = START_KEY_GROUP_D_SENSORS;
                powerSensorsGroupD.AssetData = powerSensorInfoData;
            }
        }

        private void SetPowerSensorData()
        {
            // Groups A and B list the Option2 items, and C and D the Option1 items.
            powerSensorsGroupA.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
            powerSensorsGroupB.DropdownData = Zaltevik.ConfiguredInstruments.GetOption2Items();
            powerSensorsGroupC.DropdownData = Zaltevik.ConfiguredInstruments.GetOption1Items();
            powerSensorsGroupD.DropdownData = Zaltevik.ConfiguredInstruments.GetOption1Items();

            powerSensorsGroupA.ItemConfiguredEvent += PowerSensorConfiguredEventHandler;
            powerSensorsGroupB.ItemConfiguredEvent += PowerSensorConfiguredEventHandler;
            powerSensorsGroupC.ItemConfiguredEvent += PowerSensorConfiguredEventHandler;
            powerSensorsGroupD.ItemConfiguredEvent += PowerSensorConfiguredEventHandler;
        }

        private void PowerSensorConfiguredEventHandler(object sender, EventArgs e)
        {
            // Counts over all groups. For example, 5 in A and 3 in B give 8, which disables
            // unconfigured slots everywhere; removing one brings the total to 7 and enables them
            // again.
            int totalItems = powerSensorsGroupA.ItemsConfigured + powerSensorsGroupB.ItemsConfigured + powerSensorsGroupC.ItemsConfigured + powerSensorsGroupD.ItemsConfigured;
            powerSensorsGroupA.EnableUnconfiguredItems(totalItems < MAX_SENSORS ? true : false);
            powerSensorsGroupB.EnableUnconfiguredItems(totalItems < MAX_SENSORS ? true : false);
            powerSensorsGroupC.EnableUnconfiguredItems(totalItems < MAX_SENSORS ? true : false);
            powerSensorsGroupD.EnableUnconfiguredItems(totalItems < MAX_SENSORS ? true : false);
        }

        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
