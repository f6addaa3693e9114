/*
 * Code-behind for a PSA-series analyzer configuration dialog. It maps the device's attribute flag
 * bits to a model choice and option checkboxes, and maps its auxiliary devices to a power meter
 * choice and up to four sensor rows; Save rebuilds both from the controls.
 * InitInstrumentControlData must run before anything else, because it fills the model, sensor and
 * power meter lists that the property setters and PopulateControls rely on. SelectedDevice and the
 * base-class _englishNone value are shared by almost every method, and the setters of
 * Option233IsChecked and SelectedPowerMeter also enable, disable or reset the sensor group as a
 * side effect.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Agilent_PSA.xaml
    /// </summary>
    [SuppressMessage("Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
    public partial class Agilent_PSA : InstrumentBase
    {
        #region Private Members
        /// <summary>
        /// These display strings are also the mapping keys: PopulateControls assigns them from flag
        /// bits and SaveSelectedModel compares against them, ignoring case, to set the bits back.
        /// Editing one text changes both directions at once.
        /// </summary>
        private const string _e4440a = "E4440A (26.5 GHz)";
        private const string _e4443a = "E4443A (6.7 GHz)";
        private const string _e4445a = "E4445A (13.2 GHz)";
        private const string _e4446a = "E4446A (44.0 GHz)";
        private const string _e4447a = "E4447A (42.98 GHz)";
        private const string _e4448a = "E4448A (50. GHz)";

        private const int MODEL_OPTION = 0;

        private const int POWER_METER = 1;
        private const int POWER_METER_ASSET = 100;

        private const int START_SENSOR_KEY = 2;

        /// <summary>
        /// Caps the sensor rows shown and bounds the Save loop: 4 sensors times 2 keys gives keys 0
        /// to 7, visited at 0, 2, 4 and 6.
        /// </summary>
        private const int _maxSensors = 4;

        /// <summary>
        /// Each backing field mirrors one option bit of SelectedDevice.AttributeFlags, read in
        /// PopulateControls and written in SaveOptions.
        /// </summary>
        private bool _option233IsChecked;
        private bool _option107IsChecked;
        private bool _option123IsChecked;
        private bool _option226IsChecked;
        private bool _option110IsChecked;
        private bool _option1DSIsChecked;

        private ObservableCollection<string> _availableModels;
        private ObservableCollection<string> _availablePowerMeters;

        private string _selectedPowerMeter;
        private string _selectedModelOption;
        #endregion

        #region Constructors
        public Agilent_PSA()
        {
            InitializeComponent();
            // Binding to itself lets the XAML bind directly to AvailableModels, SelectedModel, the
            // option flags and the power meter properties.
            DataContext = this;

            powerSensorsGroup.GroupLabel = Zaltevik.i18n.L.Instance.__("M_CE_SC_POWER_SENSOR");
            powerSensorsGroup.MaxItemsToShow = _maxSensors;
            // When the user switches interfaces, the new interface is passed to fscControl so its
            // information stays current.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        #endregion

        #region Public Properties
        public ObservableCollection<string> AvailableModels
        {
            get => _availableModels;
            // The setter replaces the whole collection and raises a change notice, so the bound
            // list picks up the new instance.
            private set
            {
                _availableModels = value;
                NotifyPropertyChanged("AvailableModels");
            }
        }

        public ObservableCollection<string> AvailablePowerMeters
        {
            get => _availablePowerMeters;
            private set
            {
                _availablePowerMeters = value;
                NotifyPropertyChanged("AvailablePowerMeters");
            }
        }

        public bool Option107IsChecked
        {
            get => _option107IsChecked;
            set
            {
                _option107IsChecked = value;
                NotifyPropertyChanged("Option107IsChecked");
            }
        }

        public bool Option110IsChecked
        {
            get => _option110IsChecked;
            set
            {
                _option110IsChecked = value;
                NotifyPropertyChanged("Option110IsChecked");
            }
        }

        public bool Option123IsChecked
        {
            get => _option123IsChecked;
            set
            {
                _option123IsChecked = value;
                NotifyPropertyChanged("Option123IsChecked");
            }
        }

        public bool Option1DSIsChecked
        {
            get => _option1DSIsChecked;
            set
            {
                _option1DSIsChecked = value;
                NotifyPropertyChanged("Option1DSIsChecked");
            }
        }

        public bool Option226IsChecked
        {
            get => _option226IsChecked;
            set
            {
                _option226IsChecked = value;
                NotifyPropertyChanged("Option226IsChecked");
            }
        }

        /// <summary>
        /// Unchecking resets the power meter to the first list entry, and that entry's own setter
        /// logic also runs. AvailablePowerMeters must already be filled by SetPowerMeters, or
        /// indexing [0] fails. Checking the box does not enable the sensors; that happens only when
        /// a meter other than _englishNone is selected.
        /// </summary>
        public bool Option233IsChecked
        {
            get => _option233IsChecked;
            set
            {
                _option233IsChecked = value;
                NotifyPropertyChanged("Option233IsChecked");
                // If powermeter not present, no power sensor items allowed 
                if (!_option233IsChecked)
                {
                    SelectedPowerMeter = AvailablePowerMeters[0];
                    powerSensorsGroup.ResetViewableItems();
                    powerSensorsGroup.IsEnabled = false;
                }

            }
        }

        public string SelectedModel
        {
            get => _selectedModelOption;
            set
            {
                // Null becomes "-1", so SaveSelectedModel can call Equals without a null check;
                // "-1" matches no model and no model bit is saved.
                _selectedModelOption = value ?? "-1";
                NotifyPropertyChanged("SelectedModel");
            }
        }

        public string SelectedPowerMeter
        {
            get => _selectedPowerMeter;

            set
            {
                // Null becomes _englishNone. Choosing none empties and disables the sensor rows
                // and clears the meter's asset number; any other value re-enables the rows.
                _selectedPowerMeter = value ?? _englishNone;
                NotifyPropertyChanged("SelectedPowerMeter");
                // If powermeter not present, no power sensor items allowed 
                if (_selectedPowerMeter.Equals(_englishNone))
                {
                    powerSensorsGroup.ResetViewableItems();
                    powerSensorsGroup.IsEnabled = false;
                    combo1Asset.AssetNumber = string.Empty;
                }
                else
                {
                    powerSensorsGroup.IsEnabled = true;
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false and stops at the first failing setup step. Otherwise it loads the common
        /// lists, model list, sensor list and meter list before PopulateControls, because the
        /// setters PopulateControls triggers read AvailablePowerMeters and powerSensorsGroup.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog()) return false;

            if (!Zaltevik.Instruments.SetupInstrumentDialog_AgilentPSAForIcm(IsEditing, SelectedDevice))
                return false;

            SetUpCommonLists();
            SetModelOptions();
            SetSensorModules();
            SetPowerMeters();
            PopulateControls();

            return true;
        }

        /// <summary>
        /// A failed precondition returns false before SelectedDevice is touched. After that, flags
        /// and auxiliary devices are rebuilt from scratch on every save.
        /// </summary>
        public override bool Save()
        {
            if (!CheckPreconditions())
                return false;

            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);
            // Zeroing first means SaveSelectedModel and SaveOptions only OR in bits, and a bit
            // that was loaded but is now unchecked is dropped. Any other bits on the device are
            // cleared as well.
            SelectedDevice.AttributeFlags = 0;
            SaveSelectedModel();
            SaveOptions();
            // If option 233 is off or no meter is chosen, the device is saved with no auxiliary
            // devices, so any sensors listed on screen are discarded.
            SelectedDevice.AuxiliaryDevices.Clear();
            if (Option233IsChecked && !string.IsNullOrEmpty(SelectedPowerMeter) && SelectedPowerMeter != _englishNone)
            {
                DeviceCode pwrMeterCode = Zaltevik.Instruments.GetDeviceCode(SelectedPowerMeter);
                AuxDevice aux = new AuxDevice
                {
                    DeviceCode = pwrMeterCode,
                    AssetNumber = combo1Asset.AssetNumber,
                    Name = SelectedPowerMeter
                };
                SelectedDevice.AuxiliaryDevices.Add(aux);
                Dictionary<int, string> assetData = new Dictionary<int, string>();

                // GetData fills the dictionary with name and asset pairs, in the same even/odd key
                // layout PopulateControls builds. The loop passes 0, 2, 4 and 6, making one
                // SavePowerSensor call per possible sensor row.
                powerSensorsGroup.GetData(ref assetData);
                for (int deviceIndex = 0; deviceIndex < (_maxSensors * 2); deviceIndex += 2)
                {
                    SavePowerSensor(assetData, deviceIndex);
                }
            }

            // The result of the external save call becomes the result of Save.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Rebuilds the asset list from six trimmed asset numbers: the instrument, the power meter
        /// and the four sensor rows, including empty ones.
        /// </summary>
        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(combo1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option1Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option2Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option3Asset.AssetNumber.Trim());
            AddAsset(powerSensorsGroup.option4Asset.AssetNumber.Trim());
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The warning appears when a meter other than _englishNone is selected but no sensor row
        /// has a choice. This check does not look at Option233IsChecked.
        /// </summary>
        private bool CheckPreconditions()
        {
            bool result = true;

            if (!string.IsNullOrEmpty(SelectedPowerMeter) && SelectedPowerMeter != _englishNone && CountOfSensorModules() < 1)
            {
                // Invalid combination of PSA and Power Meter w/o a sensor module
                MCMessageBox.ShowDialog("E_CE_N5531_NO_SENSOR_MODULE", MBImage.Warning);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Counts the four sensor dropdowns whose choice is neither empty nor _englishNone, so the
        /// result is between 0 and 4. For example, rows 1 and 3 filled gives 2.
        /// </summary>
        private int CountOfSensorModules()
        {
            int count = 0;

            if (!string.IsNullOrEmpty(powerSensorsGroup.SelectedDropDownOption1) &&
                powerSensorsGroup.SelectedDropDownOption1 != _englishNone)
            {
                count++;
            }

            if (!string.IsNullOrEmpty(powerSensorsGroup.SelectedDropDownOption2) &&
                powerSensorsGroup.SelectedDropDownOption2 != _englishNone)
            {
                count++;
            }

            if (!string.IsNullOrEmpty(powerSensorsGroup.SelectedDropDownOption3) &&
                powerSensorsGroup.SelectedDropDownOption3 != _englishNone)
            {
                count++;
            }

            if (!string.IsNullOrEmpty(powerSensorsGroup.SelectedDropDownOption4) &&
                powerSensorsGroup.SelectedDropDownOption4 != _englishNone)
            {
                count++;
            }

            return count;
        }

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            // With no SelectedDevice, only the common controls are filled and the model stays at
            // the E4440A default from SetModelOptions.
            if (SelectedDevice != null)
            {
                // Set model option based on loaded info
                if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa26G) != 0)
                {
                    // The chain tests bits in a fixed order (26G, 6G, 14G, 44G, 43G, 50G), and the
                    // first set bit wins. If none is set, the earlier default model remains.
                    SelectedModel = _e4440a;
                }
                else if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa6G) != 0)
                {
                    SelectedModel = _e4443a;
                }
                else if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa14G) != 0)
                {
                    SelectedModel = _e4445a;
                }
                else if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa44G) != 0)
                {
                    SelectedModel = _e4446a;
                }
                else if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa43G) != 0)
                {
                    SelectedModel = _e4447a;
                }
                else if (((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa50G) != 0)
                {
                    SelectedModel = _e4448a;
                }

                // Each checkbox takes its own bit. Assigning false to Option233IsChecked runs its
                // setter, which resets the meter and disables the sensor rows.
                Option107IsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa107) != 0;
                Option110IsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa110) != 0;
                Option123IsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa123) != 0;
                Option226IsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa226) != 0;
                Option233IsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa233) != 0;
                Option1DSIsChecked = ((long)SelectedDevice.AttributeFlags & (int)Selmetra.Calibration.Metcal.Instruments.Enums.DeviceOptions.Psa1ds) != 0;

                if (Option233IsChecked)
                {
                    Dictionary<int, string> assetData = new Dictionary<int, string>();
                    // Sensors are stored as pairs: name at an even key, asset at the next odd key.
                    // Two N5532 sensors produce keys 0 to 3.
                    int nextAssetKey = 0;

                    foreach (AuxDevice aux in SelectedDevice.AuxiliaryDevices)
                    {
                        // If more than one auxiliary device is an N5531S meter, the last one read
                        // sets the meter name and asset number.
                        if (DeviceHelper.IsAgilentN5531SPowerMeter(aux.DeviceCode))
                        {
                            SelectedPowerMeter = DeviceHelper.DeviceName(aux.DeviceCode);
                            combo1Asset.AssetNumber = aux.AssetNumber;
                        }
                        else if (DeviceHelper.IsAgilentN5532Series(aux.DeviceCode))
                        {
                            // Power Sensors
                            assetData.Add(nextAssetKey++, Zaltevik.Instruments.GetN5532ASensorName(aux.DeviceCode));
                            assetData.Add(nextAssetKey++, aux.AssetNumber);
                        }
                    }

                    // The start key is 0 to match the keys built above, which begin at 0.
                    powerSensorsGroup.AssetDataStartKey = 0;
                    powerSensorsGroup.AssetData = assetData;
                }
            }
        }

        /// <summary>
        /// Only sets bits and never clears them, so it depends on Save having zeroed AttributeFlags
        /// first.
        /// </summary>
        private void SaveOptions()
        {
            if (Option107IsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa107;
            }
            if (Option110IsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa110;
            }
            if (Option123IsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa123;
            }
            if (Option226IsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa226;
            }
            if (Option233IsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa233;
            }
            if (Option1DSIsChecked)
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa1ds;
            }
        }

        /// <summary>
        /// The reverse of the mapping in PopulateControls: at most one model bit is added. A value
        /// of "-1" or any unmatched text adds none.
        /// </summary>
        private void SaveSelectedModel()
        {
            if (SelectedModel.Equals(_e4440a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa26G;
            }
            else if (SelectedModel.Equals(_e4443a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa6G;
            }
            else if (SelectedModel.Equals(_e4445a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa14G;
            }
            else if (SelectedModel.Equals(_e4446a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa44G;
            }
            else if (SelectedModel.Equals(_e4447a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa43G;
            }
            else if (SelectedModel.Equals(_e4448a, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDevice.AttributeFlags |= (DeviceAttribute)DeviceOptions.Psa50G;
            }
        }

        /// <summary>
        /// The default of E4440A applies only until PopulateControls, which runs later, applies a
        /// model bit found on the loaded device.
        /// </summary>
        private void SetModelOptions()
        {
            AvailableModels = new ObservableCollection<string>
            {
                _e4440a, _e4443a, _e4445a, _e4446a, _e4447a, _e4448a
            };

            SelectedModel = _e4440a;
        }
        /// <summary>
        /// Selecting the first entry runs the SelectedPowerMeter setter, which enables or disables
        /// the sensor rows to match. The configured list must not be empty, or indexing [0] fails.
        /// </summary>
        private void SetPowerMeters()
        {
            List<string> powerMeters = Zaltevik.ConfiguredInstruments.GetOption1Items();

            AvailablePowerMeters = new ObservableCollection<string>(powerMeters);

            SelectedPowerMeter = AvailablePowerMeters[0];
        }

        /// <summary>
        /// These items become the choices in each of the four sensor dropdowns of
        /// powerSensorsGroup.
        /// </summary>
        private void SetSensorModules()
        {
            List<string> items = Zaltevik.ConfiguredInstruments.GetOption2Items();

            powerSensorsGroup.DropdownData = items;
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
        #endregion
    }
}
