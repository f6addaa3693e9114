/*
 * Backs a WPF settings control for one instrument by setting itself as its own DataContext,
 * loading a stored device record into bound properties and writing those properties back on save.
 * InitInstrumentControlData must run first: it builds the wideband list, then PopulateControls
 * maps the device's attribute flags and auxiliary-device records onto the wideband selection,
 * check boxes and option asset fields. Save reverses that mapping by rebuilding the flags and the
 * auxiliary-device list from scratch before passing the device to the shared save routine. The
 * check-box setters form a dependency chain: channel 1 gates channel 2 and both coils, channel 2
 * gates channel 3, and a checked coil excludes channel 2.
 */
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5730.xaml
    /// </summary>
    public partial class Selmetra_5730 : InstrumentBase
    {
        // String variables for the wideband oscilloscope options
        private const string _30MHz = "30 MHz";
        /// <summary>
        /// PopulateControls maps the stored flags to these display texts, while Save matches only
        /// the substrings "30" and "50" in the selection, so any new text must keep those digits.
        /// </summary>
        private const string _50MHz = "50 MHz";
        private const int WIDEBAND_OPTION = 0;

        // Select list options for the multiproduct calibrator device codes
        private const int F5725A = 11;
        /// <summary>
        /// DeviceCode values, compared as ints, that identify auxiliary records; the F52120A code
        /// is shared by up to three records, which only ChannelOrGroup "1", "2" or "3" tells apart.
        /// </summary>
        private const int F52120A = 289;
        private const int F52120ACOIL3KA = 290;
        private const int F52120ACOIL6KA = 291;

        /// <summary>
        /// Source for the wideband drop-down; SetWidebandOptions replaces the whole collection
        /// rather than editing it.
        /// </summary>
        private ObservableCollection<string> _availableWidebandOptions;
        private string _selectedWidebandOption;

        /// <summary>
        /// Backing fields for the check boxes; the IsChecked setters below change one another's
        /// IsChecked and IsEnabled values to keep the combinations consistent.
        /// </summary>
        private bool _channel1IsChecked;
        private bool _channel2IsChecked;
        private bool _channel2IsEnabled;
        private bool _channel3IsChecked;
        private bool _channel3IsEnabled;
        private bool _coil3kaIsChecked;
        private bool _coil6kaIsChecked;
        private bool _coil3kaIsEnabled;
        private bool _coil6kaIsEnabled;

        private const int MAX52120A_5730A = 3;
        /// <summary>
        /// Class constructor
        /// </summary>
        public Selmetra_5730()
        {
            InitializeComponent();
            // XAML bindings resolve against this instance, so every setter must raise
            // NotifyPropertyChanged with the exact property name for the view to refresh.
            DataContext = this;

            // Keeps the FSC information in step with whichever interface the user picks.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        /// <summary>
        /// List of drop-down items for the display
        /// </summary>
        public ObservableCollection<string> AvailableWidebandOptions
        {
            get { return _availableWidebandOptions; }
            private set
            {
                _availableWidebandOptions = value;
                // Notification is needed because the list instance itself is swapped, not just its
                // items.
                NotifyPropertyChanged("AvailableWidebandOptions");
            }
        }

        private bool _option5725AIsChecked;

        public bool Option5725AIsChecked
        {
            get { return _option5725AIsChecked; }
            set
            {
                _option5725AIsChecked = value;
                NotifyPropertyChanged("Option5725AIsChecked");
            }
        }

        /// <summary>
        /// Indicates if the check box for channel 1 is checked.
        /// </summary>
        public bool Channel1IsChecked
        {
            get { return _channel1IsChecked; }
            set
            {
                _channel1IsChecked = value;
                NotifyPropertyChanged("Channel1IsChecked");

                if (value)
                {
                    // Checking channel 1 only makes its dependents available; it never checks
                    // them.
                    Coil6kIsEnabled = Coil3kIsEnabled =  Channel2IsEnabled = true;
                    
                }
                else
                {
                    // Chained assignments run right to left: Channel3IsChecked is cleared first,
                    // then Channel2IsChecked, whose setter turns both coil enables back on, then
                    // each coil, whose setter sets Channel2IsEnabled to true.
                    Coil6kIsChecked = Coil3kIsChecked = Channel2IsChecked = Channel3IsChecked = false;
                    // This must follow the line above, because it overrides the enables those
                    // setters just restored and leaves every dependent both unchecked and
                    // disabled.
                    Coil6kIsEnabled = Coil3kIsEnabled = Channel2IsEnabled = Channel3IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Indicates if the check box for channel 2 is checked.
        /// </summary>
        public bool Channel2IsChecked
        {
            get { return _channel2IsChecked; }
            set
            {
                _channel2IsChecked = value;
                NotifyPropertyChanged("Channel2IsChecked");

                if (value)
                {
                    // Channel 2 and the coils are mutually exclusive, so checking channel 2 locks
                    // both coils out.
                    Coil3kIsEnabled = Coil6kIsEnabled = false;
                    Channel3IsEnabled = true;
                }
                else
                {
                    // This re-enables the coils even when channel 1 is off; Channel1IsChecked's
                    // false branch relies on disabling them again afterwards. Unchecking channel 2
                    // also clears and locks channel 3.
                    Coil3kIsEnabled = Coil6kIsEnabled = true; 
                    Channel3IsEnabled = Channel3IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Indicates if the check box for channel 3 is checked.
        /// </summary>
        public bool Channel3IsChecked
        {
            get { return _channel3IsChecked; }
            set
            {
                _channel3IsChecked = value;
                NotifyPropertyChanged("Channel3IsChecked");
            }
        }

        /// <summary>
        /// Indicates if the check box for channel 2 is enabled.
        /// </summary>
        public bool Channel2IsEnabled
        {
            get { return _channel2IsEnabled; }
            set
            {
                _channel2IsEnabled = value;
                NotifyPropertyChanged("Channel2IsEnabled");
            }
        }

        /// <summary>
        /// Indicates if the check box for channel 3 is enabled.
        /// </summary>
        public bool Channel3IsEnabled
        {
            get { return _channel3IsEnabled; }
            set
            {
                _channel3IsEnabled = value;
                NotifyPropertyChanged("Channel3IsEnabled");
            }
        }

        /// <summary>
        /// Indicates if the check box for coil 3k is checked.
        /// </summary>
        public bool Coil3kIsChecked
        {
            get { return _coil3kaIsChecked; }
            set
            {
                _coil3kaIsChecked = value;
                NotifyPropertyChanged("Coil3kIsChecked");

                if (value)
                {
                    // Assigning false to Channel2IsChecked runs its setter, which clears channel 3
                    // and sets both coil enables to true, so this coil stays usable.
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else
                {
                    // Channel 2 returns only when neither coil is checked. For example, with 3k
                    // and 6k both checked, unchecking 3k keeps channel 2 disabled until 6k is
                    // unchecked too.
                    if (Coil6kIsChecked)
                    {
                        Channel2IsEnabled = Channel2IsChecked = false;
                    }
                    else
                    {
                        Channel2IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if the check box for coil 3k is enabled
        /// </summary>
        public bool Coil3kIsEnabled
        {
            get { return _coil3kaIsEnabled; }
            set
            {
                _coil3kaIsEnabled = value;
                NotifyPropertyChanged("Coil3kIsEnabled");
            }
        }

        /// <summary>
        /// Indicates if the check box for coil 6k is checked.
        /// </summary>
        public bool Coil6kIsChecked
        {
            get { return _coil6kaIsChecked; }
            set
            {
                _coil6kaIsChecked = value;
                NotifyPropertyChanged("Coil6kIsChecked");

                if (value)
                {
                    Channel2IsEnabled = Channel2IsChecked = false;
                }
                else
                {
                    // Mirrors the 3k coil setter: channel 2 stays locked while the other coil is
                    // still checked.
                    if (Coil3kIsChecked)
                    {
                        Channel2IsEnabled = Channel2IsChecked = false;
                    }
                    else
                    {
                        Channel2IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if the check box for coil 6k is enabled.
        /// </summary>
        public bool Coil6kIsEnabled
        {
            get { return _coil6kaIsEnabled; }
            set
            {
                _coil6kaIsEnabled = value;
                NotifyPropertyChanged("Coil6kIsEnabled");
            }
        }

        /// <summary>
        /// Publicly accessible property referencing the selected
        /// wideband option
        /// </summary>
        public string SelectedWidebandOption
        {
            get { return _selectedWidebandOption; }
            set
            {
                // A null selection is stored as "-1", which contains neither "30" nor "50", so
                // Save sets no wideband flag for it.
                _selectedWidebandOption = value ?? "-1";
                NotifyPropertyChanged("SelectedWidebandOption");
            }
        }

        /// <summary>
        /// Initializes the control data based on whether the control is to be used to edit an existing settings record 
        /// or to add a new one.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            // Steps run in order and stop at the first failure, so the lists are built only for a
            // device the shared setup accepted.
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            // This must come before PopulateControls, because it resets the selection to the
            // default that PopulateControls then overwrites with the stored choice.
            SetWidebandOptions();
            PopulateControls();
            return true;
        }

        /// <summary>
        /// Saves the current edit fields.
        /// </summary>
        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);
            // The whole flag word is zeroed and then at most one wideband flag is set, so
            // switching from 30 to 50 MHz cannot leave both set.
            SelectedDevice.AttributeFlags = 0;
            // This relies on the selection having been assigned at least once, as
            // SetWidebandOptions does; until then the backing field is null.
            if (SelectedWidebandOption.Contains("30"))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Flag1;
            }
            else if (SelectedWidebandOption.Contains("50"))
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.Flag2;
            }

            // Runs after the flags and before SaveInstrument_ForIcm, so the device handed over
            // carries the rebuilt auxiliary list.
            SaveAuxiliaryDeviceSettings();

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// Adds the asset numbers of the asset control fields
        /// </summary>
        public override void SetAssets()
        {
            // Clearing first keeps repeated calls from piling up duplicate entries. Assets are
            // added in a fixed order: the main asset, then option assets 1 to 6.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(option5Asset.AssetNumber.Trim());
            AddAsset(option6Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// Populate controls for the selected device
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // Any needed population of the controls that is particular to this instrument.
                if ((SelectedDevice.AttributeFlags & DeviceAttribute.Flag1) != 0)
                {
                    // Flag1 is tested first, so a record with both flags set shows as 30 MHz.
                    SelectedWidebandOption = _30MHz;
                }
                else if ((SelectedDevice.AttributeFlags & DeviceAttribute.Flag2) != 0)
                {
                    SelectedWidebandOption = _50MHz;
                }
                else
                {
                    SelectedWidebandOption = _englishNone;
                }

                // Each record is matched by code and codes not listed fall through to default.
                // Because each check-box setter changes other check boxes, the result depends on
                // record order. SaveAuxiliaryDeviceSettings writes channel 1 before the coils and
                // channel 2, and channel 2 before channel 3, so read back in that order each
                // parent is set before its dependents.
                foreach (AuxDevice auxDevice in SelectedDevice.AuxiliaryDevices)
                {
                    switch ((int) auxDevice.DeviceCode)
                    {
                        case F5725A:
                            Option5725AIsChecked = true;
                            option1Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        // Special case of 52120A X 3
                        case F52120A:
                            // A ChannelOrGroup that is not a number, or is a number other than 1,
                            // 2 or 3, is skipped and fills no field.
                            if (int.TryParse(auxDevice.ChannelOrGroup, out int groupNumber))
                            {
                                switch (groupNumber)
                                {
                                    case 1:
                                        Channel1IsChecked = true;
                                        option2Asset.AssetNumber = auxDevice.AssetNumber;
                                        break;

                                    case 2:
                                        Channel2IsChecked = true;
                                        option5Asset.AssetNumber = auxDevice.AssetNumber;
                                        break;

                                    case 3:
                                        Channel3IsChecked = true;
                                        option6Asset.AssetNumber = auxDevice.AssetNumber;
                                        break;
                                }
                            }
                            break;

                        case F52120ACOIL3KA:
                            Coil3kIsChecked = true;
                            option3Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        case F52120ACOIL6KA:
                            Coil6kIsChecked = true;
                            option4Asset.AssetNumber = auxDevice.AssetNumber;
                            break;

                        default:
                                break;
                    }
                }
            }
        }

        /// <summary>
        /// Discards every existing auxiliary record, including any whose code this control does not
        /// handle, then adds one record per checked box with the matching option asset number.
        /// </summary>
        private void SaveAuxiliaryDeviceSettings()
        {
            //  Save Aux Devices
            SelectedDevice.AuxiliaryDevices.Clear();

            if (Option5725AIsChecked)
            {
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F5725A,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Selmetra 5725A"
                };

                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            // The append order (channel 1, coils, channel 2, channel 3) matches the dependency
            // order PopulateControls needs when it replays the records.
            if (Channel1IsChecked)
            {
                // ChannelOrGroup must stay the text of the integer that PopulateControls parses
                // back to choose the channel check box.
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F52120A,
                    AssetNumber = option2Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "1"
                };

                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Coil3kIsChecked)
            {
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F52120ACOIL3KA,
                    AssetNumber = option3Asset.AssetNumber,
                    Name = "Selmetra 52120A/COIL3KA"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Coil6kIsChecked)
            {
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F52120ACOIL6KA,
                    AssetNumber = option4Asset.AssetNumber,
                    Name = "Selmetra 52120A/COIL6KA"
                };
                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Channel2IsChecked)
            {
                // Shares the F52120A code with channels 1 and 3; only ChannelOrGroup "2" routes
                // this record back to Channel2IsChecked and option5Asset.
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F52120A,
                    AssetNumber = option5Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "2"
                };

                SelectedDevice.AuxiliaryDevices.Add(device);
            }

            if (Channel3IsChecked)
            {
                // Group "3" routes back to Channel3IsChecked and option6Asset; on load it is shown
                // as checked only if channel 2 was applied before it.
                var device = new AuxDevice
                {
                    DeviceCode = (DeviceCode)F52120A,
                    AssetNumber = option6Asset.AssetNumber,
                    Name = "Selmetra 52120A",
                    ChannelOrGroup = "3"
                };

                SelectedDevice.AuxiliaryDevices.Add(device);
            }
        }

        /// <summary>
        /// Sets wideband display options available to the user.
        /// </summary>
        private void SetWidebandOptions()
        {
            // _englishNone comes first, so it is both the first entry in the list and the default
            // selection set just below.
            AvailableWidebandOptions = new ObservableCollection<string>()
            {
                _englishNone,
                _30MHz,
                _50MHz
            };

            // This default applies to new records; for an existing device, PopulateControls
            // replaces it with the choice its flags encode.
            SelectedWidebandOption = _englishNone;
        }

        /// <summary>
        /// Handle changing of interfaces by updating the FSC information.
        /// </summary>
        private void InterfacesControl_InterfaceChanged(object sender, Selmetra.Calibration.Communications.RemoteInterfaceEventArgs e)
        {
            // Passes only the newly selected interface; the FSC control reads whatever it needs
            // from that object.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
