/*
 * Shows a window that edits the communication settings of one GPIB, serial or VISA interface as a
 * grid of key/value rows, and writes accepted edits back into the IInterfaceSettings object passed
 * in. ConfigureSettings builds the rows for the interface type from that object, and
 * ConfigureAdvancedSettings then appends terminator, IEEE 488.2 and timeout rows. Combo box and
 * text box handlers write each edit into its row's Value. Choosing another board, port or resource
 * ID saves the type-specific values into the settings object, rebuilds every row from it and
 * copies the typed advanced values back. Test and Close both run ValidateAndSaveSettings first, so
 * the settings object is already changed before the dialog result is known.
 */
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Metcal.i18n;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace Selmetra.Calibration.Communications.UserInterface
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : Window, INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Row keys: every lookup finds a row by Setting.Key with FirstOrDefault, so each key
        /// should appear at most once in GridItems. They must be constants because
        /// comboBox_SelectionChanged uses some of them as switch case labels.
        /// </summary>
        private const string _boardNumberKey = "BoardNumber";
        private const string _primaryAddressKey = "PrimaryAddress";
        private const string _ieee4882CompliantKey = "IEEE4882Compliant";
        private const string _serialPortKey = "SerialPort";
        private const string _baudRateKey = "BaudRate";
        private const string _parityKey = "Parity";
        private const string _dataBitsKey = "DataBits";
        private const string _stopBitsKey = "StopBits";
        private const string _flowControlKey = "FlowControl";
        private const string _resourceIdKey = "ResourceId";
        private const string _timeoutKey = "Timeout";
        private const string _commandTerminatorKey = "CommandTerminator";
        private const string _responseTerminatorKey = "ResponseTerminator";

        /// <summary>
        /// Upper limit, in characters, on the command and response terminator text that
        /// ValidateAdvancedSettings accepts. A four-character entry passes and a five-character
        /// entry fails.
        /// </summary>
        private const int MaxTerminatorSize = 4;

        #endregion

        #region Private Readonly Variables

        /// <summary>
        /// Controls whether ConfigureAdvancedSettings adds the terminator and IEEE 488.2 rows, and
        /// whether ValidateAdvancedSettings and SaveAdvancedSettings look at them. The timeout row
        /// does not depend on it.
        /// </summary>
        private readonly bool _showAdvancedSettings;
        private readonly bool _showTestButton;
        /// <summary>
        /// When true, GetAllAvailableAddressesForCurrentBoard frees the original address on the
        /// original board, so the device being edited can keep its own address.
        /// </summary>
        private readonly bool _isEditing;

        /// <summary>
        /// Board and address as they were when the dialog opened. They are captured only for GPIB
        /// settings and are not updated after a save.
        /// </summary>
        private int _origGpibBoardNum;
        private int _origGpibAddressNum;

        private readonly IInterfaceSettings _settings;
        private readonly DefaultCommSettings _defaultSettings;
        /// <summary>
        /// Addresses already taken, as "board:address" strings, for example "0:05". Only entries
        /// whose address part is written with two digits match the "D2" list of candidate
        /// addresses.
        /// </summary>
        private readonly List<string> _usedAddresses;

        #endregion

        #region Private Variables

        /// <summary>
        /// Backing list for the grid. Rebuilds replace it with a new list rather than editing it in
        /// place, which is why handlers keep the old reference to copy values from.
        /// </summary>
        private List<Setting> _gridItems;
        private bool _enableTestButton = true;
        /// <summary>
        /// Filled once in the constructor for GPIB and left empty for other types. It is not
        /// refreshed when rows are rebuilt, so the board choices stay fixed while the dialog is
        /// open.
        /// </summary>
        private List<int> _availableGpibBoards = new List<int>();
        /// <summary>
        /// Starts empty so that ErrorMessageVisibility begins as Collapsed.
        /// </summary>
        private string _errorMessage = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor that accepts the IInterfaceSettings object and advanced settings flag
        /// </summary>
        public SettingsDialog(IInterfaceSettings settings, DefaultCommSettings defaultSettings, List<string> usedAddresses,
            bool isEditing, bool showAdvancedSettings, bool showTestButton)
        {
            MCLogger.Log("SettingsDialog");
            MCLogger.Log($"  settings: {settings}");
            MCLogger.Log($"  showAdvancedSettings: {showAdvancedSettings}");
            MCLogger.Log($"  showTestButton: {showTestButton}");

            _settings = settings;
            _defaultSettings = defaultSettings;
            _usedAddresses = usedAddresses;
            _isEditing = isEditing;
            _showAdvancedSettings = showAdvancedSettings;
            _showTestButton = showTestButton;

            // Only GPIB settings need the original board and address and the list of available
            // boards. The board list must be loaded before ConfigureSettings builds the board row
            // and validates against it.
            if (_settings is GpibSettings gpibSettings)
            {
                _origGpibBoardNum = gpibSettings.BoardNumber;
                _origGpibAddressNum = gpibSettings.PrimaryAddress;
                _availableGpibBoards = InterfacesInfo.GetAllAvailableIEEEBoardNumbers();
            }

            MCLogger.Log($"  defaultSettings: {_defaultSettings}");

            // InitializeComponent must run before ConfigureSettings, which sets Title, and before
            // the button fields are used to attach handlers below.
            InitializeComponent();

            // The window binds to itself, so the grid, error text and button states follow the
            // PropertyChanged notifications raised by the property setters.
            DataContext = this;

            ConfigureSettings();

            // These window adjustments are reapplied each time the window is activated, not only
            // once when it opens.
            Activated += (source, args) =>
            {
                this.BringToTop();
                this.DisableCloseButton();
                this.RemoveControlBox();
            };

            // Validation and save run before the test dialog opens, so the test uses the edited
            // values. Those values are already written into the caller's settings object even if
            // the dialog is later left without a true result.
            btnTestCommunications.Click += (source, args) =>
            {
                if (ValidateAndSaveSettings())
                {
                    new TestSettingsDialog(_settings) { Owner = Window.GetWindow(this) }.ShowDialog();
                }
            };

            // DialogResult is set to true only after every row validated and saved. On failure the
            // dialog stays open and ErrorMessage shows the reason.
            btnClose.Click += (source, args) =>
            {
                if (!ValidateAndSaveSettings()) return;

                DialogResult = true;

                Close();
            };
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the visibility of the error message
        /// </summary>
        public Visibility ErrorMessageVisibility
        {
            // Visible only when ErrorMessage has non-whitespace text, so resetting it to an empty
            // string hides the message area.
            get
            {
                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets an error message that is shown if the settings are not valid or there are some issues attempting communication using the supplied settings parameters.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            // The setter raises change notifications for both ErrorMessage and
            // ErrorMessageVisibility, because visibility is computed and has no setter of its own.
            set
            {
                _errorMessage = value;
                MCLogger.Log("Error Message: " + _errorMessage);
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(ErrorMessageVisibility));
            }
        }

        /// <summary>
        /// Gets the grid column header text for Name
        /// </summary>
        public string GridColNameHeader => L.Instance.__("Name");

        /// <summary>
        /// Gets the grid column header text for Value
        /// </summary>
        public string GridColValueHeader => L.Instance.__("Value");

        /// <summary>
        /// Gets the visibility status of the Test button.
        /// </summary>
        public Visibility ShowTestButton
        {
            get
            {
                // Hidden rather than Collapsed, so the button's layout space is kept when it is
                // not shown.
                if (!_showTestButton)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// A bool value that returns whether the Test Button should be enabled.
        /// </summary>
        public bool EnableTestButton
        {
            get => _enableTestButton;
            set
            {
                _enableTestButton = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A list of GridItems to be shown to allow editing of the communication settings.
        /// </summary>
        public List<Setting> GridItems
        {
            get => _gridItems;
            set
            {
                _gridItems = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// an argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Rebuilds every row from the current state of _settings, sets the window title and runs
        /// the type check. It is called from the constructor and again after a board, port or
        /// resource ID change.
        /// </summary>
        private void ConfigureSettings()
        {
            MCLogger.Log("ConfigureSettings");

            var validationError = string.Empty;

            switch (_settings.InterfaceType)
            {
                // The GPIB address row is built without options, so this first check reports that
                // no addresses are available until UpdateGpibAddresses fills them in.
                case InterfaceType.Gpib:
                    Title = L.Instance.__("COMM_GPIB_SETTINGS");
                    GridItems = ConfigureGpibSettings();

                    // The validators reset the error and enable the Test button when they start,
                    // so a failure has to disable the button again here.
                    if (!ValidateGpibConfiguration(out validationError))
                    {
                        ErrorMessage = validationError;
                        EnableTestButton = false;
                    }
                    break;
                // Serial has no check at this point. ConfigureSerialSettings sets EnableTestButton
                // itself, depending on whether the port is a special one.
                case InterfaceType.Serial:
                    Title = L.Instance.__("COMM_SERIAL_SETTINGS");
                    GridItems = ConfigureSerialSettings();
                    break;
                case InterfaceType.Visa:
                    Title = L.Instance.__("COMM_VISA_SETTINGS");
                    GridItems = ConfigureVisaSettings();

                    // The VISA check runs only when the VISA path produced rows. It runs before
                    // the timeout row is appended below.
                    if (GridItems != null && GridItems.Count > 0 && !ValidateVisaConfiguration(out validationError))
                    {
                        ErrorMessage = validationError;
                        EnableTestButton = false;
                    }
                    break;
            }

            // Runs after the type-specific rows exist, because it copies them and appends its own
            // rows to the end.
            ConfigureAdvancedSettings();
        }

        /// <summary>
        /// Appends the IEEE 488.2 row (GPIB only), the two terminator rows, and the timeout row,
        /// which is always added. It works on a copy and sets GridItems to null before assigning
        /// the extended list, so the grid receives a reset before the new rows arrive.
        /// </summary>
        private void ConfigureAdvancedSettings()
        {
            var gridItems = GridItems.ToList();

            GridItems = null;

            if (_showAdvancedSettings)
            {
                if (_settings is GpibSettings gpibSettings)
                {
                    // The row Value is the plain "Yes" or "No" key rather than the localized text,
                    // and SaveAdvancedSettings compares against "Yes".
                    gridItems.Add(new Setting
                    {
                        Key = _ieee4882CompliantKey,
                        LocalizedName = L.Instance.__("COMM_IEEE_4882_COMPLIANT"),
                        Value = gpibSettings.Is4882Compliant ? "Yes" : "No",
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>
                        {
                            new Item("No", L.Instance.__("No")),
                            new Item("Yes", L.Instance.__("Yes"))
                        },
                        AllowEditing = true
                    });
                }

                gridItems.Add(new Setting
                {
                    Key = _commandTerminatorKey,
                    LocalizedName = L.Instance.__("COMM_COMMAND_TERMINATOR"),
                    Value = _settings.CommandTerminator,
                    ShowComboBox = false,
                    AllowEditing = true
                });

                gridItems.Add(new Setting
                {
                    Key = _responseTerminatorKey,
                    LocalizedName = L.Instance.__("COMM_RESPONSE_TERMINATOR"),
                    Value = _settings.ResponseTerminator,
                    ShowComboBox = false,
                    AllowEditing = true
                });
            }

            // The timeout is shown as text and checked later as an unsigned integer in
            // milliseconds by ValidateAdvancedSettings.
            gridItems.Add(new Setting
            {
                Key = _timeoutKey,
                LocalizedName = L.Instance.__("COMM_TIMEOUT_MSEC"),
                Value = $"{_settings.Timeout}",
                ShowComboBox = false,
                AllowEditing = true

            });

            GridItems = gridItems;
        }

        /// <summary>
        /// Builds the board and primary address rows. The board row can be edited only when at
        /// least one board was found. The address row gets no options here: UpdateGpibAddresses
        /// supplies them and its editability.
        /// </summary>
        private List<Setting> ConfigureGpibSettings()
        {
            MCLogger.Log("ConfigureGpibSettings");

            var gridItems = new List<Setting>();

            if (_settings is GpibSettings gpibSettings)
            {
                gridItems.Add(
                    new Setting
                    {
                        Key = _boardNumberKey,
                        LocalizedName = L.Instance.__("COMM_BOARD_NUMBER"),
                        Value = $"{gpibSettings.BoardNumber}",
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_availableGpibBoards.ConvertAll(i => new Item($"{i}"))),
                        AllowEditing = _availableGpibBoards.Count > 0
                    });

                gridItems.Add(new Setting
                {
                    Key = _primaryAddressKey,
                    LocalizedName = L.Instance.__("COMM_PRIMARY_ADDRESS"),
                    Value = $"{gpibSettings.PrimaryAddress:D2}",
                    ShowComboBox = true
                });
            }

            return gridItems;
        }

        /// <summary>
        /// Returns false with a localized message when the board cannot be used or no address can
        /// be chosen. Any exception is turned into its message and counted as a failure.
        /// </summary>
        private bool ValidateGpibConfiguration(out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                ResetErrorMessage();

                EnableTestButton = true;

                var boardNumSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_boardNumberKey));

                // && binds tighter than ||, so the board fails when it cannot be edited, or when
                // its value parses and is not in the list. With boards [0, 1], the value "2"
                // fails. A value that does not parse passes this check.
                if (boardNumSetting != null && (!boardNumSetting.AllowEditing || int.TryParse(boardNumSetting.Value, out var boardNumVal) && !_availableGpibBoards.Contains(boardNumVal)))
                {
                    errorMessage = L.Instance.__("COMM_GPIB_BOARD_NOT_AVAILABLE");
                    return false;
                }

                var addrSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_primaryAddressKey));

                // An address row with null or empty options fails. This is always the case before
                // UpdateGpibAddresses has run for the current rows.
                if (addrSetting != null &&
                    (!addrSetting.AllowEditing || addrSetting.Options == null || addrSetting.Options?.Count == 0))
                {
                    errorMessage = L.Instance.__("COMM_GPIB_NO_ADDRESSES_AVAILABLE");
                    return false;
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails when no resource IDs were found or none is selected. The options are checked
        /// first, so an empty options list always gives the "not found" message.
        /// </summary>
        private bool ValidateVisaConfiguration(out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                ResetErrorMessage();

                EnableTestButton = true;

                var resourceIdSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_resourceIdKey));

                if (resourceIdSetting != null)
                {
                    if (resourceIdSetting.Options == null || resourceIdSetting.Options?.Count == 0)
                    {
                        errorMessage = L.Instance.__("COMM_NO_VISA_RESOURCE_IDS_FOUND");
                        return false;
                    }

                    if (string.IsNullOrWhiteSpace(resourceIdSetting.Value))
                    {
                        errorMessage = L.Instance.__("COMM_VISA_RESOURCE_ID_MISSING");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the free addresses 01 to 30 for the board in the grid. For example, on board 0
        /// with used entries ["0:05", "1:07"], only "05" is removed. When editing on the original
        /// board, the original address stays available. The prefix includes the colon, so board 1
        /// does not match "11:05".
        /// </summary>
        private List<string> GetAllAvailableAddressesForCurrentBoard()
        {
            var allAddresses = Enumerable.Range(1, 30).Select(n => n.ToString("D2")).ToList();

            var curBoardNum = GetGpibBoardNumber();

            // The colon in the prefix keeps board numbers that share leading digits apart. The
            // text after the colon is compared exactly with the "D2" strings.
            var usedAddresses = _usedAddresses.Where(x => x.StartsWith($"{curBoardNum}:")).Select(t => t.Substring($"{curBoardNum}:".Length)).ToList();

            if (_isEditing && curBoardNum == _origGpibBoardNum)
            {
                usedAddresses.Remove(_origGpibAddressNum.ToString("D2"));
            }

            var addresses = allAddresses.Except(usedAddresses).ToList();

            return addresses;
        }

        /// <summary>
        /// Builds the port row and, for ordinary ports, the baud, parity, data bit, stop bit and
        /// flow control rows, each offering the supported values from _defaultSettings. For a
        /// special port only the port row is built and the Test button is disabled.
        /// </summary>
        private List<Setting> ConfigureSerialSettings()
        {
            MCLogger.Log("ConfigureSerialSettings");

            var gridItems = new List<Setting>();

            if (_settings is SerialSettings serialSettings)
            {
                var serialPorts = InterfacesInfo.GetAllAvailableCOMPorts();

                gridItems.Add(
                    new Setting
                    {
                        Key = _serialPortKey,
                        LocalizedName = L.Instance.__("M_CE_SC_SERIAL_PORT"),
                        Value = ((MetcalSerialPort)Enum.Parse(typeof(MetcalSerialPort), serialSettings.SerialPort, true)).GetEnumDescription(),
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(serialPorts.ConvertAll(s => new Item(s))),
                        AllowEditing = serialPorts.Count > 0
                    });

                // Special ports get none of the line settings rows, and SaveSerialSettings skips
                // those fields for them as well.
                if (!CommEnumHelper.IsSpecialSerialPort(CommEnumHelper.GetMetcalSerialPortFromPortName(serialSettings.SerialPort)))
                {
                    EnableTestButton = true;

                    gridItems.Add(new Setting
                    {
                        Key = _baudRateKey,
                        LocalizedName = L.Instance.__("COMM_BAUD_RATE"),
                        Value = $"{serialSettings.BaudRate}",
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_defaultSettings.SupportedBaudRates.ConvertAll(b => new Item($"{(int)b}"))),
                        AllowEditing = _defaultSettings.SupportedBaudRates.Count > 0
                    });

                    gridItems.Add(new Setting
                    {
                        Key = _parityKey,
                        LocalizedName = L.Instance.__("COMM_PARITY"),
                        Value = CommunicationEnumHelper.GetParityString(serialSettings.Parity),
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_defaultSettings.SupportedParities.ConvertAll(p => new Item(CommunicationEnumHelper.GetParityString(p)))),
                        AllowEditing = _defaultSettings.SupportedParities.Count > 0
                    });

                    gridItems.Add(new Setting
                    {
                        Key = _dataBitsKey,
                        LocalizedName = L.Instance.__("COMM_DATA_BITS"),
                        Value = $"{serialSettings.DataBits}",
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_defaultSettings.SupportedDataBits.ConvertAll(d => new Item($"{(int)d}"))),
                        AllowEditing = _defaultSettings.SupportedDataBits.Count > 0
                    });

                    gridItems.Add(new Setting
                    {
                        Key = _stopBitsKey,
                        LocalizedName = L.Instance.__("COMM_STOP_BITS"),
                        Value = CommunicationEnumHelper.GetStopBitsString(serialSettings.StopBits),
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_defaultSettings.SupportedStopBits.ConvertAll(s => new Item(CommunicationEnumHelper.GetStopBitsString(s)))),
                        AllowEditing = _defaultSettings.SupportedStopBits.Count > 0
                    });

                    gridItems.Add(new Setting
                    {
                        Key = _flowControlKey,
                        LocalizedName = L.Instance.__("COMM_FLOW_CONTROL"),
                        Value = CommEnumHelper.GetHandshakeOptions(serialSettings.Handshake, serialSettings.DtrEnable).GetEnumDescription(),
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(_defaultSettings.SupportedHandshakeOptions.ConvertAll(h => new Item(h.GetEnumDescription()))),
                        AllowEditing = _defaultSettings.SupportedHandshakeOptions.Count > 0
                    });
                }
                else
                {
                    EnableTestButton = false;
                }
            }

            return gridItems;
        }

        private List<Setting> ConfigureVisaSettings()
        {
            MCLogger.Log("ConfigureVisaSettings");

            var gridItems = new List<Setting>();

            if (_settings is VisaSettings visaSettings)
            {
                // The list of resource IDs depends on the resource type: VXI-11 resources for
                // VXI11, USBTMC resources for every other type.
                var availableResourceIds = visaSettings.ResourceType == VisaResourceType.VXI11 ? InterfacesInfo.GetAllAvailableVXI11ResourceIds() :
                    InterfacesInfo.GetAllAvailableUSBTMCResourceIds();

                gridItems.Add(
                    new Setting
                    {
                        Key = _resourceIdKey,
                        LocalizedName = L.Instance.__("COMM_VISA_RESOURCE_ID"),
                        Value = visaSettings.ResourceId,
                        ShowComboBox = true,
                        Options = new ObservableCollection<Item>(availableResourceIds.ConvertAll(s => new Item(s))),
                        AllowEditing = availableResourceIds.Any()
                    });
            }

            return gridItems;
        }

        /// <summary>
        /// Checks the advanced rows first and stops before anything is written if they fail,
        /// showing all collected messages. Otherwise it writes the type-specific rows and then the
        /// advanced rows into _settings. An unknown interface type counts as a failure.
        /// </summary>
        private bool ValidateAndSaveSettings()
        {
            MCLogger.Log("ValidateAndSaveSettings");

            ResetErrorMessage();

            var validationErrors = new StringBuilder();

            if (!ValidateAdvancedSettings(ref validationErrors))
            {
                ErrorMessage = validationErrors.ToString().Trim();

                return false;
            }

            bool saveFailed;

            switch (_settings.InterfaceType)
            {
                case InterfaceType.Gpib:
                    // Because of the short-circuit, the advanced rows are saved only after the
                    // type-specific save returns true.
                    saveFailed = !SaveGpibSettings() || !SaveAdvancedSettings();
                    break;
                case InterfaceType.Serial:
                    saveFailed = !SaveSerialSettings() || !SaveAdvancedSettings();
                    break;
                case InterfaceType.Visa:
                    saveFailed = !SaveVisaSettings() || !SaveAdvancedSettings();
                    break;
                default:
                    saveFailed = true;
                    break;
            }

            return !saveFailed;
        }

        /// <summary>
        /// Writes the board and address parsed from the rows, falling back to 0 and 1.
        /// comboBox_SelectionChanged calls it before a rebuild so that the new board number is read
        /// back from _settings.
        /// </summary>
        private bool SaveGpibSettings()
        {
            MCLogger.Log("SaveGpibSettings");

            if (_settings is GpibSettings gpibSettings)
            {
                gpibSettings.BoardNumber = GetGpibBoardNumber();
                gpibSettings.PrimaryAddress = GetPrimaryAddress();
            }

            return true;
        }

        /// <summary>
        /// Returns defaultValue when the settings are not GPIB, the grid is missing, the row is
        /// absent or its text does not parse as an integer.
        /// </summary>
        private int GetGpibItemValueViaKey(string key, int defaultValue)
        {
            var value = defaultValue;

            if (_settings is GpibSettings && _gridItems != null)
            {
                var item = _gridItems.FirstOrDefault(i => i.Key.Equals(key));

                // A failed TryParse sets value to 0, so the default has to be assigned again.
                // Without that, bad text for the address would save 0 instead of 1.
                if (item != null && !int.TryParse(item.Value, out value))
                {
                    value = defaultValue;
                }
            }

            return value;

        }

        /// <summary>
        /// Same fallback pattern as the GPIB reader, for any interface type and parsed as unsigned.
        /// Text such as "-5" or "abc" gives the default.
        /// </summary>
        private uint GetTimeoutItemValueViaKey(string key, uint defaultValue)
        {
            var value = defaultValue;

            if (_gridItems != null)
            {
                var item = _gridItems.FirstOrDefault(i => i.Key.Equals(key));

                if (item != null && !uint.TryParse(item.Value, out value))
                {
                    value = defaultValue;
                }
            }

            return value;

        }

        private int GetGpibBoardNumber()
        {
            return GetGpibItemValueViaKey(_boardNumberKey, 0);
        }

        private int GetPrimaryAddress()
        {
            return GetGpibItemValueViaKey(_primaryAddressKey, 1);
        }

        /// <summary>
        /// ValidateAdvancedSettings has already rejected text that does not parse, so during a save
        /// the 2000 ms default applies only when the timeout row is absent.
        /// </summary>
        private uint GetTimeout()
        {
            return GetTimeoutItemValueViaKey(_timeoutKey, 2000);
        }

        /// <summary>
        /// The port is written first because the special-port check below reads the newly saved
        /// port name. Line settings are written only for ordinary ports, so for a special port the
        /// existing values are left unchanged.
        /// </summary>
        private bool SaveSerialSettings()
        {
            MCLogger.Log("SaveSerialSettings");

            if (_settings is SerialSettings serialSettings)
            {
                var serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_serialPortKey));

                if (serialSetting != null)
                {
                    serialSettings.SerialPort = CommEnumHelper.GetPortName(serialSetting.Value.GetValueFromDescription<MetcalSerialPort>());
                }

                if (!CommEnumHelper.IsSpecialSerialPort(CommEnumHelper.GetMetcalSerialPortFromPortName(serialSettings.SerialPort)))
                {
                    serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_baudRateKey));

                    if (serialSetting != null)
                    {
                        // The baud and data bit rows hold numeric option text such as "9600",
                        // built from the supported values in ConfigureSerialSettings.
                        serialSettings.BaudRate = int.Parse(serialSetting.Value);
                    }

                    serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_parityKey));

                    if (serialSetting != null)
                    {
                        serialSettings.Parity = CommunicationEnumHelper.GetParityFromString(serialSetting.Value);
                    }


                    serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_dataBitsKey));

                    if (serialSetting != null)
                    {
                        serialSettings.DataBits = int.Parse(serialSetting.Value);
                    }

                    serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_stopBitsKey));

                    if (serialSetting != null)
                    {
                        serialSettings.StopBits = CommunicationEnumHelper.GetStopBitsFromString(serialSetting.Value);
                    }

                    serialSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_flowControlKey));

                    if (serialSetting != null)
                    {
                        HandshakeOptions handshakeOption = serialSetting.Value.GetValueFromDescription<HandshakeOptions>();

                        CommEnumHelper.ConfigureHandshakeSettings(serialSettings, handshakeOption);
                    }
                }
            }

            return true;
        }

        private bool SaveVisaSettings()
        {
            MCLogger.Log("SaveVisaSettings");

            if (_settings is VisaSettings visaSettings)
            {
                var resourceIdSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_resourceIdKey));

                if (resourceIdSetting != null)
                {
                    visaSettings.ResourceId = resourceIdSetting.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// Collects every failure instead of stopping at the first one, so one message can list
        /// problems with both terminators and the timeout. Terminators are checked only when
        /// advanced settings are shown.
        /// </summary>
        private bool ValidateAdvancedSettings(ref StringBuilder validationErrors)
        {
            MCLogger.Log("ValidateAdvancedSettings");

            var validationPassed = true;

            if (_showAdvancedSettings)
            {
                var setting = _gridItems.FirstOrDefault(i => i.Key.Equals(_commandTerminatorKey));

                if (setting != null && setting.Value.Length > MaxTerminatorSize)
                {
                    validationErrors.AppendLine($"{L.Instance.__("COMM_COMMAND_TERMINATOR_CHAR_VALIDATION_ERROR")}");
                    validationPassed = false;
                }

                setting = _gridItems.FirstOrDefault(i => i.Key.Equals(_responseTerminatorKey));

                if (setting != null && setting.Value.Length > MaxTerminatorSize)
                {
                    validationErrors.AppendLine($"{L.Instance.__("COMM_RESPONSE_TERMINATOR_CHAR_VALIDATION_ERROR")}");
                    validationPassed = false;
                }
            }

            var timeoutSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_timeoutKey));

            // Only whole numbers from 0 to uint.MaxValue pass. For example "1500" passes, while
            // "1.5" and "-1" fail.
            if (timeoutSetting != null && !uint.TryParse(timeoutSetting.Value, out _))
            {
                validationErrors.AppendLine(L.Instance.__("COMM_TIMEOUT_VALIDATION_ERROR"));
                validationPassed = false;
            }

            return validationPassed;
        }

        /// <summary>
        /// Terminators and the IEEE 488.2 flag are written only when advanced settings are shown.
        /// The timeout is always written from the timeout row.
        /// </summary>
        private bool SaveAdvancedSettings()
        {
            MCLogger.Log("SaveAdvancedSettings");

            if (_showAdvancedSettings)
            {
                var setting = _gridItems.FirstOrDefault(i => i.Key.Equals(_commandTerminatorKey));

                if (setting != null)
                {
                    _settings.CommandTerminator = setting.Value;
                }

                setting = _gridItems.FirstOrDefault(i => i.Key.Equals(_responseTerminatorKey));

                if (setting != null)
                {
                    _settings.ResponseTerminator = setting.Value;
                }

                if (_settings is GpibSettings gpibSettings)
                {
                    setting = _gridItems.FirstOrDefault(i => i.Key.Equals(_ieee4882CompliantKey));

                    if (setting != null)
                    {
                        gpibSettings.Is4882Compliant = setting.Value.Equals("Yes", StringComparison.CurrentCultureIgnoreCase);
                    }
                }
            }

            _settings.Timeout = (int)GetTimeout();

            return true;
        }

        /// <summary>
        /// Copies the selected value into the row, then rebuilds the grid when a board, port or
        /// resource ID change affects which rows or options should exist. Selections that equal the
        /// saved value, and selections in other rows, only update the row.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                if (comboBox.DataContext is Setting setting)
                {
                    // A null selection leaves the row unchanged, so clearing a combo box does not
                    // wipe its value.
                    if (comboBox.SelectedValue == null) return;

                    var newValue = comboBox.SelectedValue.ToString();

                    setting.Value = newValue;

                    switch (setting.Key)
                    {
                        case _boardNumberKey:

                            // update the addresses if the primary address has no options list yet or a different board number was selected
                            if (_gridItems.FirstOrDefault(i => i.Key.Equals(_primaryAddressKey))?.Options == null ||
                                _settings is GpibSettings gpibSettings && gpibSettings.BoardNumber.ToString() != setting.Value)
                            {
                                // The old list is kept because ConfigureSettings replaces
                                // _gridItems with new rows that hold the values from _settings,
                                // not the values typed in. The order matters: save, rebuild,
                                // restore typed values, then fill the address options, which also
                                // revalidates.
                                var previousItems = _gridItems;
                                SaveGpibSettings();
                                ConfigureSettings();
                                RestoreAdvancedValues(previousItems);
                                UpdateGpibAddresses();
                            }
                            break;

                        case _serialPortKey:
                            // Compares port names, so choosing the port that is already saved does
                            // not rebuild. A switch between special and ordinary ports removes or
                            // adds the line settings rows.
                            if (_settings is SerialSettings serialSettings && serialSettings.SerialPort !=
                                CommEnumHelper.GetPortName(setting.Value.GetValueFromDescription<MetcalSerialPort>()))
                            {
                                // selected a different serial port so update the settings
                                var previousSerialItems = _gridItems;
                                SaveSerialSettings();
                                ConfigureSettings();
                                RestoreAdvancedValues(previousSerialItems);

                            }
                            break;

                        case _resourceIdKey:
                            // Choosing a different resource ID saves it and rebuilds, so the VISA
                            // check runs again against the new value.
                            if (_settings is VisaSettings visaSettings && visaSettings.ResourceId != setting.Value)
                            {
                                // selected a different resource id so update the fields
                                var previousVisaItems = _gridItems;
                                SaveVisaSettings();
                                ConfigureSettings();
                                RestoreAdvancedValues(previousVisaItems);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Refills the address options for the current board, keeping the same collection when one
        /// exists. If the current address is no longer free it moves to the first free one. For
        /// example, with "01" used on board 0 and the value "01", the value becomes "02". With no
        /// free addresses the value becomes empty and the row cannot be edited.
        /// </summary>
        private void UpdateGpibAddresses()
        {
            Setting primaryAddressSetting = _gridItems.FirstOrDefault(i => i.Key.Equals(_primaryAddressKey));

            if (primaryAddressSetting != null)
            {
                var addresses = GetAllAvailableAddressesForCurrentBoard().ConvertAll(i => new Item(i ?? ""));

                if (primaryAddressSetting.Options == null)
                {
                    primaryAddressSetting.Options = new ObservableCollection<Item>();
                }
                else
                {
                    primaryAddressSetting.Options.Clear();
                }

                foreach (var address in addresses)
                {
                    primaryAddressSetting.Options.Add(address);
                }

                // Options built from a single string are matched by LocalizedName, which holds the
                // two-digit address text.
                if (!primaryAddressSetting.Options.Any(x => x.LocalizedName == primaryAddressSetting.Value))
                {
                    primaryAddressSetting.Value = primaryAddressSetting.Options.FirstOrDefault()?.LocalizedName ?? string.Empty;
                }

                primaryAddressSetting.AllowEditing = primaryAddressSetting.Options.Count > 0;
            }

            // Revalidating also clears the earlier "no addresses" error and enables the Test
            // button when the board and address are now usable.
            if (!ValidateGpibConfiguration(out var validationError))
            {
                ErrorMessage = validationError;
                EnableTestButton = false;
            }
        }

        /// <summary>
        /// Copies the typed advanced and timeout values from the previous rows into the rebuilt
        /// rows, so a rebuild does not discard them.
        /// </summary>
        private void RestoreAdvancedValues(List<Setting> previousItems)
        {
            // Only keys that exist in both the old and new rows are copied. The IEEE 488.2 and
            // terminator rows exist only with advanced settings, and the IEEE row only for GPIB.
            foreach (var key in new[] { _ieee4882CompliantKey, _commandTerminatorKey, _responseTerminatorKey, _timeoutKey })
            {
                var previous = previousItems?.FirstOrDefault(i => i.Key.Equals(key));
                var current = _gridItems?.FirstOrDefault(i => i.Key.Equals(key));

                if (previous != null && current != null)
                {
                    current.Value = previous.Value;
                }
            }
        }

        /// <summary>
        /// Text boxes write every keystroke into the row, so validation and saving always read the
        /// latest text without a separate commit step.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (textBox.DataContext is Setting setting)
                {
                    setting.Value = textBox.Text;
                }
            }
        }

        private void ResetErrorMessage()
        {
            ErrorMessage = string.Empty;
        }

        #endregion
    }
}
