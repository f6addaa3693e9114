/*
 * Configuration panel for a 5790 instrument that loads the device's stored attribute flags and
 * auxiliary devices into a wideband choice and eight shunt slots, and writes the user's choices
 * back. InitInstrumentControlData must run first: it stops at the first failed setup step, then
 * builds the wideband list and the shunt dropdowns before PopulateControls fills them from
 * SelectedDevice. Save rebuilds AttributeFlags and AuxiliaryDevices from scratch out of the
 * current control state, then hands the device to the external save call and returns that call's
 * result. Changes of remote interface are passed on to the FSC control.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using MetCalInstrumentLibrary.GeneralControls;
using Zaltevik;
using Metcal.i18n;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5790.xaml
    /// </summary>
    public partial class Selmetra_5790 : InstrumentBase
    {
        #region => Consts
        private const int WIDEBAND_OPTION = 0;

        /// <summary>
        /// Each label is both the text shown in the wideband list and the key that Save and
        /// PopulateControls match exactly to pick a DeviceAttribute flag, so changing a label's
        /// text changes which setting it maps to in both places.
        /// </summary>
        private const string _30MHz = "30 MHz";
        private const string _50MHz = "50 MHz";
        private const string _50MHzAF = "50 MHz/AF";
        #endregion => Consts
        #region => Variables & accessors

        private ObservableCollection<string> _availableWidebandOptions;
        public ObservableCollection<string> AvailableWidebandOptions
        {
            get { return _availableWidebandOptions; }
            private set
            {
                _availableWidebandOptions = value;
                NotifyPropertyChanged("AvailableWidebandOptions");
            }
        }

        private string _selectedWidebandOption;
        public string SelectedWidebandOption
        {
            get { return _selectedWidebandOption; }
            set
            {
                // After any assignment a null is stored as "-1", which matches none of the option
                // labels, so Save's Equals calls never run on null and no wideband flag gets set.
                _selectedWidebandOption = value ?? "-1";
                NotifyPropertyChanged("SelectedWidebandOption");
            }
        }

        #endregion => Variables & accessors

        private const int _maxSensors = 8;

        public Selmetra_5790()
        {
            InitializeComponent();
            // Binds the XAML to this control's own properties, such as AvailableWidebandOptions
            // and SelectedWidebandOption.
            DataContext = this;
            shuntGroup.GroupLabel = L.Instance.__("M_CE_SC_SHUNT");
            interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(InterfacesControl_InterfaceChanged);
        }

        #region => Abstracts

        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_Selmetra5790BForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            SetWidebandOptions();
            SetShuntOptions();
            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Save the device specific stuff
            SelectedDevice.AttributeFlags = 0;
            // Flags were zeroed just above, so only the one bit matching the current choice
            // survives; for example, switching from 30 MHz to the none entry clears TVCWideband,
            // and "-1" sets nothing.
            if (SelectedWidebandOption.Equals(_30MHz))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.TVCWideband;
            }
            else if (SelectedWidebandOption.Equals(_50MHz))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.WidebandModule;
            }
            else if (SelectedWidebandOption.Equals(_50MHzAF))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Spare1;
            }

            // The list is rebuilt only from the shunt slots, so entries PopulateControls never
            // shows, such as Generic_Device ones, are dropped on save.
            SelectedDevice.AuxiliaryDevices.Clear();

            //We are storing the shunts in specific entries in the list.
            // 0 & 1 = 1st shunt and its asset number
            // 2 & 3 = 2nd shunt and its asset number
            // all out to 14 & 15
            Dictionary<int, string> shuntDictionary = new Dictionary<int, string>();
            shuntGroup.GetData(ref shuntDictionary, 0);
            // Slots are read in order, so AuxiliaryDevices ends up in slot order with no gaps; for
            // example, shunts only in slots 1 and 3 give a two-item list.
            SaveShunt(shuntDictionary, 0);
            SaveShunt(shuntDictionary, 2);
            SaveShunt(shuntDictionary, 4);
            SaveShunt(shuntDictionary, 6);
            SaveShunt(shuntDictionary, 8);
            SaveShunt(shuntDictionary, 10);
            SaveShunt(shuntDictionary, 12);
            SaveShunt(shuntDictionary, 14);

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // Nine entries are added: the instrument's own asset number, then one per shunt slot
            // in slot order, each trimmed of surrounding whitespace.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(shuntGroup.option1Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option2Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option3Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option4Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option5Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option6Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option7Asset.AssetNumber.Trim());
            AddAsset(shuntGroup.option8Asset.AssetNumber.Trim());

        }

        #endregion => Abstracts

        #region => Internals

        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // Checked in the order TVCWideband, WidebandModule, Spare1, so if several bits are
                // set the first one wins; Save only ever writes one of them.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.TVCWideband) != 0)
                {
                    SelectedWidebandOption = _30MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.WidebandModule) != 0)
                {
                    SelectedWidebandOption = _50MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.Spare1) != 0)
                {
                    SelectedWidebandOption = _50MHzAF;
                }
                else
                {
                    SelectedWidebandOption = _englishNone;
                }

                // Shunts go in as name/asset pairs on consecutive keys starting at 1; two valid
                // shunts give 1=name, 2=asset, 3=name, 4=asset.
                int start_key = 1;
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                foreach (var item in SelectedDevice.AuxiliaryDevices)
                {
                    // valid shunts
                    if (item.DeviceCode != DeviceCode.Generic_Device)
                    {
                        // Generic_Device entries are skipped without using up a key, and the shown
                        // name comes from DeviceHelper.DeviceName rather than the stored Name.
                        dictionary.Add(start_key++, DeviceHelper.DeviceName(item.DeviceCode));
                        dictionary.Add(start_key++, item.AssetNumber);
                    }
                }
                shuntGroup.AssetData = dictionary;
            }
        }

        /// <summary>
        /// Adds one AuxDevice for the slot whose name is at key and whose asset is at key + 1. A
        /// missing key or a null or empty name adds nothing, and a missing asset key gives an empty
        /// asset number. The device code is looked up from the name; for example, {0: name, 1:
        /// asset} yields one entry carrying both.
        /// </summary>
        internal void SaveShunt(Dictionary<int, string> shunts, int key)
        {
            if (shunts.Keys.Contains(key))
            {
                string shuntName = shunts[key] ?? string.Empty;
                if (!string.IsNullOrEmpty(shuntName))
                {
                    DeviceCode deviceCode = Zaltevik.Instruments.GetDeviceCode(shuntName);
                    string assetNumber = shunts.Keys.Contains(key + 1) ? shunts[key + 1] : string.Empty;
                    AuxDevice item = new AuxDevice() 
                        { 
                            DeviceCode = deviceCode, 
                            AssetNumber = assetNumber, 
                            Name = shuntName 
                        };
                    SelectedDevice.AuxiliaryDevices.Add(item);
                }
            }
        }

        private void SetShuntOptions()
        {
            shuntGroup.DropdownData = ConfiguredInstruments.GetOption1Items();
        }

        private void SetWidebandOptions()
        {
            AvailableWidebandOptions = new ObservableCollection<string>()
            {
                _englishNone,
                _30MHz,
                _50MHz,
                _50MHzAF
            };
            // Starts at the none entry; PopulateControls then overrides it from the stored flags.
            SelectedWidebandOption = _englishNone;
        }

        /// <summary>
        /// Keeps the FSC display in step with whichever remote interface is now selected.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion => Internals
    }
}
