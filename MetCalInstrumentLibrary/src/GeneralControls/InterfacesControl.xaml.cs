using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Communications.UserInterface;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Metcal.i18n;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MetCalInstrumentLibrary.GeneralControls
{
    /// <summary>
    /// Interaction logic for InterfacesControl.xaml
    /// </summary>
    public partial class InterfacesControl : UserControl, INotifyPropertyChanged
    {
        private bool _settingsEnabled = true;
        private RemoteInterface _selectedInterfaceType;
        private ObservableCollection<InterfaceOptions> _supportedInterfaces;
        private bool _isEditing;

        public event RemoteInterfaceEventHandler InterfaceChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        public event RemoteInterfaceSettingsEventHandler InterfaceSettingsClosed;

        /// <summary>
        /// Holds the settings of the GPIB interface selected previously
        /// If user clicks on GPIB option, but doesn't change GPIB address, 
        /// we can use this Gpib settings object to revert to the old GPIB address
        /// </summary>
        private GpibSettings _initialGpibSettings;
        /// <summary>
        /// Holds the settings of the Serial interface selected previously
        /// If user clicks on Serial option, but doesn't change Serial port,
        /// we can use this SerialSettings object to revert to the old Serial port
        /// </summary>
        private SerialSettings _initialSerialSettings;
        /// <summary>
        /// Holds settings of the USBTMC interface selected previously
        /// If user clicks USBTMC option, but doesn't change USBTMC address,
        /// we can use this VisaSettings object to revert to the old USBTMC settings 
        /// </summary>
        private VisaSettings _initialUSBTMCSettings;
        /// <summary>
        /// Holds the VXI11 settings of the interface selected previously.
        /// If user clicks on VXI11 opton but doesn't change the VXI11 address,
        /// we can use this VisaSettings object to revert to the old VXI11 settings 
        /// </summary>
        private VisaSettings _initialVXI11Settings;

        public InterfacesControl()
        {
            InitializeComponent();
            DataContext = this;
        }

        public Device Device { get; set; }
        public Visibility ControlVisibility { get; set; }
        public bool SettingsEnabled
        {
            get
            {
                return _settingsEnabled;
            }
            set
            {
                _settingsEnabled = value;
                NotifyPropertyChanged("SettingsEnabled");
            }
        }
        public ObservableCollection<InterfaceOptions> SupportedInterfaces
        {
            get
            {
                return _supportedInterfaces;
            }
        }
        public bool IsUserConfiguredInstrument { private get; set; }
        public string RemoteInterfaceSettings
        {
            get
            {
                if (CurrentInterfaceSettings != null)
                {
                    return CurrentInterfaceSettings.ToAbbreviatedInterfaceString();
                }

                return string.Empty;
            }
        }

        public RemoteInterface SelectedInterfaceType
        {
            get
            {
                return _selectedInterfaceType;
            }
            set
            {
                if (_selectedInterfaceType != value)
                {
                    _selectedInterfaceType = value;
                    // The interface change is handled before the selection notification and before
                    // SettingsEnabled is set, so the handler's own SettingsEnabled result from
                    // address validation is overwritten here by the NONE check.
                    HandleInterfaceChanged(_selectedInterfaceType);
                    NotifyPropertyChanged("SelectedInterfaceType");
                    SettingsEnabled = SelectedInterfaceType != RemoteInterface.NONE;
                }
            }
        }

        public IInterfaceSettings CurrentInterfaceSettings
        {
            get
            {
                return Device?.InterfaceSettings;
            }
            set
            {
                Device.InterfaceSettings = value;
            }
        }

        public void SetIsEditing(bool value)
        {
            _isEditing = value;
        }

        private void SetSupportedInterfaces()
        {
            InterfaceOptions none = new InterfaceOptions
            {
                Name = L.Instance.__(RemoteInterface.NONE.GetEnumDescription()),
                Value = RemoteInterface.NONE
            };
            InterfaceOptions gpib = new InterfaceOptions
            {
                Name = L.Instance.__(RemoteInterface.GPIB.GetEnumDescription()),
                Value = RemoteInterface.GPIB
            };
            InterfaceOptions rs232 = new InterfaceOptions
            {
                Name = L.Instance.__(RemoteInterface.RS232.GetEnumDescription()),
                Value = RemoteInterface.RS232
            };
            InterfaceOptions usbtmc = new InterfaceOptions
            {
                Name = L.Instance.__(RemoteInterface.USBTMC.GetEnumDescription()),
                Value = RemoteInterface.USBTMC
            };
            InterfaceOptions vxi11 = new InterfaceOptions
            {
                Name = L.Instance.__(RemoteInterface.VXI11.GetEnumDescription()),
                Value = RemoteInterface.VXI11
            };

            ObservableCollection<InterfaceOptions> supportedInterfaces = new ObservableCollection<InterfaceOptions>
            {
                none,
                gpib,
                rs232,
                usbtmc,
                vxi11
            };

            // Editing an instrument with no interface settings hides the control and leaves the
            // interface list unset.
            if (_isEditing && CurrentInterfaceSettings == null)
            {
                // User tried to edit and there is no interface settings
                ControlVisibility = Visibility.Collapsed;
                return;
            }
            else if (_isEditing || !IsUserConfiguredInstrument)
            {
                // Not user configured or editing so we must not show None as an option
                supportedInterfaces.Remove(none);
            }

            // VXI11 and USBTMC only supported for user configured instruments
            if (!IsUserConfiguredInstrument)
            {
                supportedInterfaces.Remove(usbtmc);
                supportedInterfaces.Remove(vxi11);
            }

            // Missing mask keys leave the flags false, so every remaining interface stays
            // available; when both are set, serial_only wins.
            System.Collections.Generic.Dictionary<string, bool> value = Zaltevik.ConfiguredInstruments.GetInstrumentMask();
            value.TryGetValue("serial_only", out bool isSerial);
            value.TryGetValue("ieee488_only", out bool isIEEE);

            // check for serial-only or ieee488-only
            if (isSerial)
            {
                supportedInterfaces.Remove(gpib);
                supportedInterfaces.Remove(vxi11);
                supportedInterfaces.Remove(usbtmc);
            }
            else if (isIEEE)
            {
                supportedInterfaces.Remove(rs232);
                supportedInterfaces.Remove(vxi11);
                supportedInterfaces.Remove(usbtmc);
            }

            _supportedInterfaces = supportedInterfaces;
            NotifyPropertyChanged("SupportedInterfaces");
        }

        private void CaptureSettings(InterfaceType interfaceType)
        {
            switch (interfaceType)
            {
                // Store a local copy of the GPIB or Serial interface so that we can use them if the user changes interface then changes back to this interface,
                // We want to preserve the port and/or baud, and doing this allows us to support that requirement
                case InterfaceType.GPIB:
                    // The copy constructors receive null if the current settings are not of the
                    // matching type; what that does depends on those constructors.
                    _initialGpibSettings = new GpibSettings(CurrentInterfaceSettings as GpibSettings);
                    break;
                case InterfaceType.RS232:
                    _initialSerialSettings = new SerialSettings(CurrentInterfaceSettings as SerialSettings);
                    break;
                // Store a local copy of the USBTMC and VXI-11 settings so that we can use tem if the user changes interface then changes back to this interface
                // This is the USBTMC or VXI11 address the user may had had selected previously, now we want to preserve that address and we can do that
                case InterfaceType.VISA:
                    if (CurrentInterfaceSettings is VisaSettings visaSettings)
                    {
                        if (visaSettings.ResourceType == VisaResourceType.USBTMC)
                        {
                            _initialUSBTMCSettings = new VisaSettings(visaSettings);
                        }
                        else if (visaSettings.ResourceType == VisaResourceType.VXI11)
                        {
                            _initialVXI11Settings = new VisaSettings(visaSettings);
                        }
                    }
                    break;
                default:
                    MCLogger.Log($"CaptureSettings - Unsupported interface type: {interfaceType}");
                    break;
            }
        }

        private void HandleInterfaceChanged(RemoteInterface? remoteInterface)
        {
            if (!remoteInterface.HasValue)
            {
                return;
            }
            // determine whether to show aliases control on output config control
            bool showAliases = remoteInterface != RemoteInterface.NONE;
            // The outgoing interface's settings are captured before being replaced, so switching
            // away and back restores the earlier port, address or baud rather than the defaults.
            CaptureSettings(CurrentInterfaceSettings?.InterfaceType ?? InterfaceType.NONE);

            // get values from CommManager and instrument manager instances
            CommunicationManager commManager = CommunicationManager.Instance;
            InstrumentConfigurationManager instrumentConfigurationManager = InstrumentConfigurationManager.Instance;
            DefaultCommSettings defaultCommSettins = commManager.GetDefaultCommSettings(Device.Name, IsUserConfiguredInstrument);

            if (remoteInterface.HasValue)
            {
                switch (remoteInterface.Value)
                {
                    case RemoteInterface.GPIB:
                        // Settings are kept if already of the chosen type, else the captured
                        // snapshot is used, and only without one the instrument defaults.
                        CurrentInterfaceSettings = CurrentInterfaceSettings?.IsGpib == true ? CurrentInterfaceSettings : _initialGpibSettings ?? defaultCommSettins.ToInterfaceSettings(InterfaceType.GPIB);
                        break;
                    case RemoteInterface.RS232:
                        CurrentInterfaceSettings = CurrentInterfaceSettings?.IsSerial == true ? CurrentInterfaceSettings : _initialSerialSettings ?? defaultCommSettins.ToInterfaceSettings(InterfaceType.RS232);
                        break;
                    case RemoteInterface.USBTMC:
                        // The VISA branches compare resource type as well, since USBTMC and VXI11
                        // settings are both VisaSettings.
                        CurrentInterfaceSettings = (CurrentInterfaceSettings as VisaSettings)?.ResourceType == VisaResourceType.USBTMC ? CurrentInterfaceSettings : _initialUSBTMCSettings ?? defaultCommSettins.ToInterfaceSettings(InterfaceType.VISA);
                        break;
                    case RemoteInterface.VXI11:
                        CurrentInterfaceSettings = (CurrentInterfaceSettings as VisaSettings)?.ResourceType == VisaResourceType.VXI11 ? CurrentInterfaceSettings : _initialVXI11Settings ?? defaultCommSettins.ToInterfaceSettings(InterfaceType.VISA);
                        break;
                    default:
                        // remote is not used by this instrument, so reset its interface settings
                        CurrentInterfaceSettings = null;
                        break;
                }
            }


            NotifyPropertyChanged("RemoteInterfaceSettings");

            if (CurrentInterfaceSettings != null)
            {
                // validate communication address (ensure we can communicate with any attached instruments)
                if (!instrumentConfigurationManager.ValidateUniqueCommAddress(CurrentInterfaceSettings, _isEditing))
                {
                    MCMessageBox.ShowDialog(L.Instance.__("E_NO_AVAILABLE_COMM_ADDRESSES"), MBImage.Error);
                    SettingsEnabled = false;
                }
                else
                {
                    SettingsEnabled = true;
                }
            }
            RemoteInterfaceEventArgs args = new RemoteInterfaceEventArgs
            {
                CurrentInterface = remoteInterface.Value,
                ShowAliases = showAliases
            };
            InterfaceChanged?.Invoke(this, args);
        }

        public void InitializeControls()
        {
            // The supported list must be built before the selection is set so the combo box has a
            // matching entry.
            SetSupportedInterfaces();
            if (CurrentInterfaceSettings == null)
            {
                // Setting NONE here triggers the change handler, which also clears the device
                // settings; SettingsEnabled is then forced off.
                SelectedInterfaceType = RemoteInterface.NONE;
                SettingsEnabled = false;
                return;
            }

            if (CurrentInterfaceSettings.IsGpib)
            {
                SelectedInterfaceType = RemoteInterface.GPIB;
            }
            else if (CurrentInterfaceSettings.IsSerial)
            {
                SelectedInterfaceType = RemoteInterface.RS232;
            }
            else if (CurrentInterfaceSettings.IsVisa)
            {
                // Any VISA resource type other than VXI11 is shown as USBTMC.
                SelectedInterfaceType = (CurrentInterfaceSettings as VisaSettings).ResourceType == VisaResourceType.VXI11 ? RemoteInterface.VXI11 : RemoteInterface.USBTMC;
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CommSettings_Click(object sender, RoutedEventArgs e)
        {
            // get values from CommManager and instrument manager instances
            CommunicationManager commManager = CommunicationManager.Instance;
            InstrumentConfigurationManager instrumentConfigurationManager = InstrumentConfigurationManager.Instance;

            DefaultCommSettings defaultSetings = commManager.GetDefaultCommSettings(Device.Name, IsUserConfiguredInstrument);

            // The resource type is set from the current selection before the dialog opens, because
            // both VISA choices share one settings type.
            if (CurrentInterfaceSettings is VisaSettings visaSettings)
            {
                if (SelectedInterfaceType == RemoteInterface.USBTMC)
                {
                    visaSettings.ResourceType = VisaResourceType.USBTMC;
                }
                else if (SelectedInterfaceType == RemoteInterface.VXI11)
                {
                    visaSettings.ResourceType = VisaResourceType.VXI11;
                }
            }

            System.Collections.Generic.List<string> addresses = instrumentConfigurationManager.GetAllDeviceInterfaceAddresses();
            Window widow = new SettingsDialog(CurrentInterfaceSettings, defaultSetings, addresses, _isEditing, IsUserConfiguredInstrument, !commManager.SimulationMode)
            {
                Owner = Window.GetWindow(this)
            };
            // The dialog edits the device's settings object directly; listeners and the summary
            // text are refreshed after it closes whatever its result.
            widow.ShowDialog();

            RemoteInterfaceSettingsEventArgs args = new RemoteInterfaceSettingsEventArgs
            {
                InterfaceSettings = CurrentInterfaceSettings
            };

            InterfaceSettingsClosed?.Invoke(this, args);

            NotifyPropertyChanged("RemoteInterfaceSettings");
        }
    }
}
