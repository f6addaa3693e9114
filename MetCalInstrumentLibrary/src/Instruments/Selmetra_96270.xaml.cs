/*
 * Configuration panel for a 96270 instrument that edits a low-level attenuator flag, four
 * accessory checkboxes with asset numbers, and two groups of up to two power sensors each.
 * InitInstrumentControlData runs the setup checks, then rebuilds the shared ConfiguredInstruments
 * option list that SetPowerSensors hands to both groups' dropdowns, so those two calls keep that
 * order and run before PopulateControls reads SelectedDevice. PopulateControls sorts
 * AuxiliaryDevices into accessories or sensor groups by device code and ChannelOrGroup. Save
 * rebuilds the flags and AuxiliaryDevices from the controls and returns the result of the external
 * save call.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using MetCalInstrumentLibrary.GeneralControls;
using Zaltevik;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_96270.xaml
    /// </summary>
    public partial class Selmetra_96270 : InstrumentBase
    {
        /// <summary>
        /// Group B's sensor pairs start at this key in the dictionary it shares with group A, whose
        /// keys start at 1; PopulateControls gives this value to group B as its start key.
        /// </summary>
        private const int START_KEY_GROUP_B_SENSORS = 20;

        /// <summary>
        /// Bound to the low-level attenuator checkbox; Save turns it into the LowLevelAttenuator
        /// flag, and PopulateControls reads it back from that flag.
        /// </summary>
        private bool _lowLevelAttenuatorIsChecked;
        public bool LowLevelAttenuatorIsChecked
        {
            get { return _lowLevelAttenuatorIsChecked; }
            set
            {
                _lowLevelAttenuatorIsChecked = value;
                NotifyPropertyChanged("LowLevelAttenuatorIsChecked");
            }
        }

        /// <summary>
        /// Options 1 to 4 stand for the four accessory device codes handled at the end of
        /// PopulateControls' switch, in that order; each is ticked when a matching auxiliary device
        /// is loaded and, when ticked, is saved as one.
        /// </summary>
        private bool _option1IsChecked;
        public bool Option1IsChecked
        {
            get { return _option1IsChecked; }
            set
            {
                _option1IsChecked = value;
                NotifyPropertyChanged("Option1IsChecked");
            }
        }

        private bool _option2IsChecked;
        public bool Option2IsChecked
        {
            get { return _option2IsChecked; }
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged("Option2IsChecked");
            }
        }

        private bool _option3IsChecked;
        public bool Option3IsChecked
        {
            get { return _option3IsChecked; }
            set
            {
                _option3IsChecked = value;
                NotifyPropertyChanged("Option3IsChecked");
            }
        }

        private bool _option4IsChecked;
        public bool Option4IsChecked
        {
            get { return _option4IsChecked; }
            set
            {
                _option4IsChecked = value;
                NotifyPropertyChanged("Option4IsChecked");
            }
        }

        private const int _maxSensors = 4;

        public Selmetra_96270()
        {
            InitializeComponent();
            DataContext = this;
            // Both groups get the same label and show at most two sensors each, which matches the
            // two name/asset pairs per group that Save reads.
            powerSensorsGroupA.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupA.MaxItemsToShow = 2;
            powerSensorsGroupB.GroupLabel = L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroupB.MaxItemsToShow = 2;
            interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(InterfacesControl_InterfaceChanged);
        }

        #region => Abstracts

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            // A false result from this setup call aborts initialisation before any list is built.
            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // Must run before SetPowerSensors, which gives both dropdowns the list built here.
            CreateOptions1List();
            SetPowerSensors();
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Save the device specific stuff
            SelectedDevice.AttributeFlags = 0;
            // Flags were zeroed just above, so the attenuator bit is the only one this panel can
            // leave set; any other stored bit is cleared.
            if (LowLevelAttenuatorIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.LowLevelAttenuator;
            }
            // Clears AuxiliaryDevices and then adds the ticked accessories, so anything added to
            // that list before this call is lost; it therefore comes before the sensor entries are
            // saved.
            SaveAuxiliaryDeviceSettings();

            //We are storing the aux device asset... the power sensors in specific entries in the list.
            // 0 - 3 = 1st & 2nd of 1st group of power sensors and their assets numbers
            // 4 - 7 = 1st & 2nd of 2nd group of power sensors and their assets numbers
            Dictionary<int, string> sensorDictionary = new Dictionary<int, string>();
            powerSensorsGroupA.GetData(ref sensorDictionary, 0);
            powerSensorsGroupB.GetData(ref sensorDictionary, 4);
            
            // Each call starts at a name key with its asset at the next key; the last argument is
            // 1 for group A's slots and 2 for group B's, and on load PopulateControls sends
            // entries whose ChannelOrGroup is "1" to group A.
            SavePowerSensor(sensorDictionary, 0, 1);
            SavePowerSensor(sensorDictionary, 2, 1);
            SavePowerSensor(sensorDictionary, 4, 2);
            SavePowerSensor(sensorDictionary, 6, 2);

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // Nine entries are added: the instrument itself, the four accessories, then two sensor
            // slots per group, each trimmed of surrounding whitespace.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupA.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroupB.option2Asset.AssetNumber.Trim());
        }

        #endregion => Abstracts


        #region => Internals

        private void CreateOptions1List()
        {
            // Clears the shared list first so repeated initialisation starts over; the localized
            // none entry goes first, followed by one model name per sensor code, the same codes
            // PopulateControls accepts as sensors.
            ConfiguredInstruments.ClearOptions1List();

            ConfiguredInstruments.AddOption1Item(L.Instance.__("M_CE_LB_NONE"));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8481A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8482A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8841A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8842A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8845A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8846A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8901A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_8902A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_A40));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_A40A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_A40B));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_893A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80A_10));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_2284A));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80E_M));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80E_01));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80E_02));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80E_04));
            ConfiguredInstruments.AddOption1Item(Zaltevik.Instruments.GetModelName(DeviceCode.Selmetra_80E_10));
        }

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                LowLevelAttenuatorIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.LowLevelAttenuator) != 0;

                // Sensor pairs are keyed name first, then asset: the first group-1 sensor fills
                // keys 1 and 2, the first sensor of any other group fills 20 and 21, and the next
                // one fills 22 and 23.
                int keyA = 1; // key A = 1st Channel or Group (index 0 & 1)
                int keyB = START_KEY_GROUP_B_SENSORS; // key B = 2nd Channel or Group (index 20 & 21)
                var dictionary = new Dictionary<int, string>();
                foreach (var item in SelectedDevice.AuxiliaryDevices)
                {
                    switch (item.DeviceCode)
                    {
                        case DeviceCode.Selmetra_80E_M:
                        case DeviceCode.Selmetra_80E_01:
                        case DeviceCode.Selmetra_80E_02:
                        case DeviceCode.Selmetra_80E_04:
                        case DeviceCode.Selmetra_80E_10:
                        case DeviceCode.Selmetra_8481A:
                        case DeviceCode.Selmetra_8482A:
                        case DeviceCode.Selmetra_8841A:
                        case DeviceCode.Selmetra_8842A:
                        case DeviceCode.Selmetra_8845A:
                        case DeviceCode.Selmetra_8846A:
                        case DeviceCode.Selmetra_8901A:
                        case DeviceCode.Selmetra_8902A:
                        case DeviceCode.Selmetra_A40:
                        case DeviceCode.Selmetra_A40A:
                        case DeviceCode.Selmetra_A40B:
                        case DeviceCode.Selmetra_80A_10:
                        case DeviceCode.Selmetra_893A:
                        case DeviceCode.Selmetra_2284A:
                            string s = string.Empty;
                            // The display string is built from the device code and the sensor's
                            // own attribute flags; a sensor for which this returns false is left
                            // out of both groups.
                            if (Zaltevik.Instruments.GetPowerSensorListString(item.DeviceCode, item.AttributeFlags, ref s))
                            {
                                // Only "1", compared ignoring case, goes to group A; any other
                                // ChannelOrGroup value, such as "2", goes to group B.
                                if (item.ChannelOrGroup.Equals("1", StringComparison.OrdinalIgnoreCase))
                                {
                                    dictionary.Add(keyA++, s);
                                    dictionary.Add(keyA++, item.AssetNumber);
                                }
                                else
                                {
                                    dictionary.Add(keyB++, s);
                                    dictionary.Add(keyB++, item.AssetNumber);
                                }
                            }
                            break;
                        case DeviceCode.Selmetra_96040A_50:
                            // Each accessory code ticks its checkbox and restores its asset
                            // number; if the same code appears again, the later asset number
                            // overwrites the earlier one.
                            Option1IsChecked = true;
                            option1Asset.AssetNumber = item.AssetNumber;
                            break;
                        case DeviceCode.Selmetra_96040A_75:
                            Option2IsChecked = true;
                            option2Asset.AssetNumber = item.AssetNumber;
                            break;
                        case DeviceCode.Agilent_11667A:
                            Option3IsChecked = true;
                            option3Asset.AssetNumber = item.AssetNumber;
                            break;
                        case DeviceCode.Agilent_11667B:
                            Option4IsChecked = true;
                            option4Asset.AssetNumber = item.AssetNumber;
                            break;
                        // Other device codes are not shown in any control.
                        default:
                            break;
                    }
                }
                powerSensorsGroupA.AssetData = dictionary;
                // Both groups receive the same dictionary; group B's start key of 20 lets it pick
                // its own pairs out of it, while group A reads from the start.
                powerSensorsGroupB.AssetDataStartKey = START_KEY_GROUP_B_SENSORS;
                powerSensorsGroupB.AssetData = dictionary;
            }
        }

        /// <summary>
        /// Rebuilds the list with one AuxDevice per ticked accessory, in option order, each with a
        /// fixed display name and the asset number typed into its field; an unticked option adds
        /// nothing even if an asset number was entered.
        /// </summary>
        private void SaveAuxiliaryDeviceSettings()
        {
            SelectedDevice.AuxiliaryDevices.Clear();

            if (Option1IsChecked)
            {
                AuxDevice option = new AuxDevice()
                {
                    DeviceCode = DeviceCode.Selmetra_96040A_50,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Selmetra 96040A-50"
                };
                SelectedDevice.AuxiliaryDevices.Add(option);
            }
            if (Option2IsChecked)
            {
                AuxDevice option = new AuxDevice()
                {
                    DeviceCode = DeviceCode.Selmetra_96040A_75,
                    AssetNumber = option2Asset.AssetNumber,
                    Name = "Selmetra 96040A-75"
                };
                SelectedDevice.AuxiliaryDevices.Add(option);
            }
            if (Option3IsChecked)
            {
                AuxDevice option = new AuxDevice()
                {
                    DeviceCode = DeviceCode.Agilent_11667A,
                    AssetNumber = option3Asset.AssetNumber,
                    Name = "Agilent 11667A"
                };
                SelectedDevice.AuxiliaryDevices.Add(option);
            }
            if (Option4IsChecked)
            {
                AuxDevice option = new AuxDevice()
                {
                    DeviceCode = DeviceCode.Agilent_11667B,
                    AssetNumber = option4Asset.AssetNumber,
                    Name = "Agilent 11667B"
                };
                SelectedDevice.AuxiliaryDevices.Add(option);
            }
        }

        private void SetPowerSensors()
        {
            // Both dropdowns take the option list built by CreateOptions1List, so the two groups
            // offer the same sensors.
            powerSensorsGroupA.DropdownData = ConfiguredInstruments.GetOption1Items();
            powerSensorsGroupB.DropdownData = ConfiguredInstruments.GetOption1Items();
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Keeps the FSC display in step with whichever remote interface is now selected.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion => Internals
    }
}
