using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Communications.UserInterface;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Communications;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Metcal.i18n;
using NationalInstruments.NI4882;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Selmetra.Calibration.Communications
{
    /// <summary>
    /// This class is responsible for managing all communication interface related operations. This includes serial port management,
    /// GPIB management, and VISA management. It uses a Singleton pattern to ensure only one instance 
    /// of the class is created. This is because we are dealing with underlying communication ports/handlers that can only be opened/used
    /// by a single instance of the class at a time. This class also handles lookups for default communication settings based off of
    /// a settings file that is loaded by the calling program. This class also updates the @UI.CommInterfaceInfo window to display
    /// current communication interface and status information.
    /// </summary>
    public class CommunicationManager
    {
        // Singleton instance
        private static readonly CommunicationManager _instance = new CommunicationManager();
        /// <summary>
        /// One interface per id string, matched exactly and case-sensitively, so "COM1" and "com1"
        /// become two separate entries. The dictionary is static, so every caller shares the same
        /// entries.
        /// </summary>
        private static readonly Dictionary<string, ICommunicationInterface> _commInstances = new Dictionary<string, ICommunicationInterface>();
        private const string _configFilename = "instrument_default_comm_settings.json";
        private static Selmetra.Calibration.Communications.UserInterface.CommInterfaceInfo _commInterfaceInfoWindow = null;
        private static bool _gpibBoardsQueried = false;
        private static bool _isGpibDriverInstalled = false;
        private static bool _gpibDriverChecked = false;
        private static bool _isVisaDriverInstalled = false;
        private static bool _visaDriverChecked = false;
        private static bool _simulationMode = false;
        /// <summary>
        /// These demo ids are returned in simulation mode in place of VISA search results.
        /// </summary>
        private static List<string> _demoSerialResourceIds = new List<string> { "ASRL1::INSTR", "ASRL2::INSTR", "ASRL4::INSTR", "ASRL16::INSTR", "ASRL25::INSTR", "ASRL112::INSTR" };
        private static List<string> _demoGpibResourceIds = new List<string> { "GPIB0::8::INSTR", "GPIB0::13::INSTR", "GPIB0::16::INSTR", "GPIB0::22::INSTR", "GPIB1::4::INSTR", "GPIB1::8::INSTR" };
        private static List<string> _demoUsbtmcResourceIds = new List<string> { "USB0::0x56AB::0x0254::472564AEFE34::INSTR", "USB0::0x0021::0x1234::547654DDC23A::INSTR", "USB0::0xAAF5::0xB452::B563742FEC54::INSTR", "USB0::0x987D::0x12B4::78096FED7707::INSTR", "USB0::0x5643::0x2624::BD876DC45A54::INSTR" };
        private static List<string> _demoTcpipResourceIds = new List<string> { "TCPIP0::192.168.0.25::1000::SOCKET", "TCPIP0::192.168.0.54::1101::SOCKET", "TCPIP0::192.168.0.234::TEST1::INSTR", "TCPIP0::192.168.0.113::TEST2::INSTR", "TCPIP0::192.168.0.153::TEST3::INSTR" };
        /// <summary>
        /// Demo listeners use the same "board:address" format as the real GPIB listener search.
        /// </summary>
        private static List<string> _demoGpibListeners = new List<string> { "0:08", "0:13", "0:16", "0:22", "1:04", "1:08" };

        static CommunicationManager()
        {
            // The static constructor runs before the singleton field is used, so LogHelper gets
            // its logger before any interface is created.
            MCLogger.Log("CommunicationManager");

            // Shared communication helpers log through LogHelper, so its logger is pointed at
            // MCLogger here.
            LogHelper.CommLogger = MCLogger.Instance;
        }

        /// <summary>
        /// A custom class that holds GPIB board and associated status information.
        /// </summary>
        public class GpibBoardInfo
        {
            /// <summary>
            /// GPIB Board
            /// </summary>
            public Board Board { get; set; }
            /// <summary>
            /// Indicates whether the board has been successfully configured
            /// </summary>
            public bool Configured { get; set; }
        }

        // Configuration settings related to device communication
        private string _configurationFile = string.Empty;
        private Dictionary<string, DefaultCommSettings> _defaultCommSettings = new Dictionary<string, DefaultCommSettings>();

        // GPIB board and associated information
        private readonly List<GpibBoardInfo> _gpibBoardInfo = new List<GpibBoardInfo>();

        #region EVENTS

        /// <summary>
        /// Event that is raised when the GPIB board enumeration is updated
        /// </summary>
        public event EventHandler GpibBoardEnumerationUpdateEvent;
        /// <summary>
        /// Raises the GPIB Board UpdateEventHandler
        /// </summary>
        /// <param name="eventArgs">Default EventArgs</param>
        private void RaiseGpibBoardEnumerationUpdateEvent(EventArgs eventArgs = null)
        {
            // Listeners receive null EventArgs when none are passed.
            GpibBoardEnumerationUpdateEvent?.Invoke(this, eventArgs);
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Default constructor - private due to Singleton pattern
        /// </summary>
        private CommunicationManager()
        {
            MCLogger.Log("CommunicationManager");
        }

        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Creates a singleton instance of the CommunicationManager class
        /// </summary>
        public static CommunicationManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// If true, the @UI.CommInterfaceInfo window will be displayed showing all instantiated communication 
        /// interfaces and their states
        /// </summary>
        public bool ShowInterfacesDialog { get; set; } = false;

        /// <summary>
        /// Determines whether the GPIB board will use DMA for communication. This should generally
        /// only be set during initialization.
        /// </summary>
        public bool GpibUseDma { get; set; } = false;

        /// <summary>
        /// Returns the number of found GPIB boards
        /// </summary>
        public int GpibBoardCount
        {
            get
            {
                // The first read triggers a forced enumeration. Later reads return the cached
                // count until _gpibBoardsQueried is reset.
                if (!_gpibBoardsQueried)
                    return this.GpibEnumerateBoards(true);
                else
                    return this._gpibBoardInfo.Count;
            }
        }

        /// <summary>
        /// Returns the simulation mode setting
        /// </summary>
        public bool SimulationMode
        {
            get { return _simulationMode; }
            set
            {
                if (value != _simulationMode)
                {
                    _simulationMode = value;

                    // If turning off sim mode, clean up demo boards
                    if (!_simulationMode)
                    {
                        // Interfaces are removed before the real boards are requeried, so no
                        // interface created in simulation mode survives into real-hardware mode.
                        RemoveAllCommunicationsInterfaces();

                        // Requery real boards
                        try
                        {
                            GpibEnumerateBoards(true);
                        }
                        catch { }
                    }

                    // This runs after the requery, so the next read of GpibBoardCount enumerates
                    // again. That covers both directions: leaving simulation mode and entering it.
                    _gpibBoardsQueried = false;
                }
            }
        }

        /// <summary>
        /// Returns whether the GPIB driver is installed
        /// </summary>
        public bool IsGpibDriverInstalled
        {
            get
            {
                if (!_gpibDriverChecked)
                {
                    // The result is cached for the life of the process. A driver installed after
                    // the first check is not detected until restart.
                    _isGpibDriverInstalled = IsDriverInstalled("NationalInstruments.NI4882", "NationalInstruments.NI4882.dll");
                    _gpibDriverChecked = true;
                }

                return _isGpibDriverInstalled;
            }
        }

        /// <summary>
        /// Returns whether the VISA driver is installed
        /// </summary>
        public bool IsVisaDriverInstalled
        {
            get
            {
                if (!_visaDriverChecked)
                {
                    // This is cached the same way as the GPIB check: the file system is only
                    // looked at once.
                    _isVisaDriverInstalled = IsDriverInstalled("NationalInstruments.Visa", "NationalInstruments.Visa.dll");
                    _visaDriverChecked = true;
                }

                return _isVisaDriverInstalled;
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// This method updates given interface settings when necessary and missing.
        /// </summary>
        /// <param name="deviceName">The device name corresponding to the settings to update</param>
        /// <param name="settings">The device communication interface settings</param>
        public void ApplyMissingDefaultCommSettings(string deviceName, IInterfaceSettings settings)
        {
            if (settings == null)
                return;

            var defaultCommSettings = GetDefaultCommSettings(deviceName: deviceName);

            // A device with no entry in the settings file yields InterfaceType.None, and the
            // settings are then left untouched.
            if (defaultCommSettings != null && defaultCommSettings.InterfaceType != InterfaceType.None)
            {
                // The terminators and timeout are always overwritten with the defaults, unlike the
                // GPIB addresses below, which are only filled when zero.
                settings.CommandTerminator = CommEnumHelper.GetTerminatorCharacter(defaultCommSettings.CommandTerminator);
                settings.ResponseTerminator = CommEnumHelper.GetTerminatorCharacter(defaultCommSettings.ResponseTerminator);
                settings.Timeout = defaultCommSettings.Timeout;

                // The casts assume IsSerial and IsGpib agree with the concrete settings type. If
                // they do not, the cast yields null and the assignment throws.
                if(settings.IsSerial)
                {
                    (settings as SerialSettings).BaudRate = (int)defaultCommSettings.BaudRate;
                    (settings as SerialSettings).DataBits = (int)defaultCommSettings.DataBits;
                    (settings as SerialSettings).Parity = defaultCommSettings.Parity;
                    (settings as SerialSettings).StopBits = defaultCommSettings.StopBits;
                    CommEnumHelper.ConfigureHandshakeSettings((settings as SerialSettings), defaultCommSettings.HandShake);
                }
                else if(settings.IsGpib)
                {
                    var gpibSettings =(settings as GpibSettings);

                    // Zero is treated as "not set", so an address of 0 is always replaced with the
                    // default.
                    if (gpibSettings.PrimaryAddress == 0)
                        gpibSettings.PrimaryAddress = defaultCommSettings.PrimaryAddress;

                    if (gpibSettings.SecondaryAddress == 0)
                        gpibSettings.SecondaryAddress = defaultCommSettings.SecondaryAddress;

                    // The secondary-address flag is always cleared, even when a secondary address
                    // was just copied in.
                    gpibSettings.HasSecondaryAddress = false;
                }
            }
        }

        /// <summary>
        /// This method returns an existing communications interface instance or returns a new one, if it doesn't exist
        /// </summary>
        /// <param name="id">The interface id (in MISC ASRLX::INSTR/SOCKET format, COMX format or GPIBX::X format)</param>
        /// <returns>An @Communications.ICommunicationInterface object</returns>
        public ICommunicationInterface GetCommunicationsInterface(string id)
        {
            MCLogger.Log("GetCommunicationsInterface");
            MCLogger.Log(" Id: " + id);

            // Create new communication interface if it doesn't already exist
            if (_commInstances.ContainsKey(id))
                return _commInstances[id];
            else
            {
                try
                {
                    MCLogger.Log("Creating new communications interface...");

                    // Create new CommunicationBase instance
                    var commInterface = new CommunicationBase();

                    // Set the communication interface type based on the ID pattern match
                    if (id.IndexOf("COM", StringComparison.CurrentCultureIgnoreCase) >= 0 && !id.Contains("::"))
                    {
                        commInterface.Settings = new SerialSettings(id);
                    }
                    else if (id.Contains("::"))
                    {
                        commInterface.Settings = new VisaSettings(id);
                    }
                    else if (id.Contains(":"))
                    {
                        commInterface.Settings = new GpibSettings(id);
                    }
                    else
                        throw new ArgumentException("Interface type not supported");

                    // New interfaces start uninitialized, and the caller is responsible for
                    // opening and initializing them.
                    commInterface.IsInitialized = false;

                    // Add communication interface to dictionary
                    _commInstances.Add(id, commInterface);

                    // Show interface information (if enabled)
                    ShowAllCommunicationInterfaces();

                    return (ICommunicationInterface)commInterface;
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex, true);
                    // The exception is rethrown after logging, and nothing is added to the
                    // dictionary for an id that failed.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a list of @Communications.ICommunicationInterface instance keys in the @Communications.CommunicationsManager dictionary collection
        /// </summary>
        /// <returns>List of @string instance keys</returns>
        public List<string> GetCommInstanceKeys()
        {
            return _commInstances.Keys.ToList();
        }

        /// <summary>
        /// This method returns the default communication settings for a given device based on the device name.
        /// </summary>
        /// <param name="deviceName">The name of the device</param>
        /// <param name="isUserConfigured">Indicates whether the instrument is user configurable in regards to communications settings</param>
        /// <returns>CommSettings</returns>
        public DefaultCommSettings GetDefaultCommSettings(string deviceName, bool isUserConfigured = false)
        {
            MCLogger.Log("GetDefaultCommSettings");
            MCLogger.Log(" deviceName: " + deviceName);
            MCLogger.Log($" isUserConfigured: {isUserConfigured}");

            // A user-configured device always gets a fresh UserConfigured object, whatever the
            // file contains.
            if (isUserConfigured)
                return new DefaultCommSettings(InterfaceType.UserConfigured);

            // Unknown or missing device names return a fresh InterfaceType.None object, never
            // null.
            if (!_defaultCommSettings.ContainsKey(deviceName))
                return new DefaultCommSettings(InterfaceType.None);
            else
                return _defaultCommSettings[deviceName];
        }

        /// <summary>
        /// This method performs GPIB cleanup. During this routine the library cleans up all GPIB related resources.
        /// All NI4882 boards, devices, etc. are cleaned up during this routine as well.
        /// IMPORTANT NOTE: Only call this method when program ends. It is irreversable and the NI4882 service needs
        /// to be restarted to return to an operational state.
        /// </summary>
        public void GpibCleanup()
        {
            MCLogger.Log("GpibCleanup");

            // Return if driver isn't installed
            if (!_isGpibDriverInstalled)
                return;

            try
            {
                GpibClearBoards();
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
            }

            // Reset states
            _gpibBoardsQueried = false;
        }

        /// <summary>
        /// This method enumerates all GPIB boards in the system
        /// </summary>
        /// <param name="requery">Forces requery of GPIB boards (used when GPIB board configurations have been changed by user)</param>
        /// <returns>Number of GPIB boards found by the library</returns>
        public int GpibEnumerateBoards(bool requery = false)
        {
            MCLogger.Log("GpibEnumerateBoards");

            // In simulation mode this reports one board but never fills _gpibBoardInfo, so
            // index-based members that are not themselves short-circuited for simulation find an
            // empty list.
            if (SimulationMode)
            {
                _gpibBoardsQueried = true;
                return 1;
            }

            // Return existing result if already queried and not requerying
            if (_gpibBoardsQueried && !requery)
                return _gpibBoardInfo.Count;

            _gpibBoardsQueried = true;
            // Existing boards are disposed and the list is emptied before probing, so list indexes
            // always equal board numbers.
            GpibClearBoards();

            int boardNumber = 0;

            // We must use Exception handling here because FindBoards in the GPIB library doesn't tell us how many boards are installed
            // and requires constant catching of exceptions when a GPIB board number is invalid.
            while (true)
            {
                // Boards are probed from 0 upward until the library rejects a number. For example,
                // with boards 0 and 1 installed, the probe of board 2 throws ArgumentException and
                // the method returns 2.
                try
                {
                    Board board = new Board(boardNumber);

                    MCLogger.Log($"GPIB board found: Board Number: {boardNumber} Serial Number: {board.SerialNumber}", LogVerbosity.Debug);
                    // Boards start unconfigured, and GpibConfigureAllBoards must set Configured
                    // before listener searches and timeout or SRQ calls will accept the board.
                    _gpibBoardInfo.Add(new GpibBoardInfo { Board = board, Configured = false });
                }
                // An ArgumentException is thrown when an invalid GPIB board number is discovered which indicates we should stop
                catch (ArgumentException)
                {      
                    MCLogger.Log($"GPIB boards found: {boardNumber}", LogVerbosity.Debug);

                    // Subscribers are notified on both the normal end of enumeration and the error
                    // path.
                    RaiseGpibBoardEnumerationUpdateEvent();
                    return _gpibBoardInfo.Count;
                }
                // Any other error, we should bail out
                catch (Exception ex)
                {      
                    // LogAndThrowException always throws, so the next two lines never run.
                    // Enumeration fails with a CommunicationsException, and the boards found so
                    // far stay in the list.
                    LogAndThrowException("Error enumerating GPIB board " + boardNumber + ": " + ex.Message, ex);
                    RaiseGpibBoardEnumerationUpdateEvent();
                    return _gpibBoardInfo.Count;
                }

                boardNumber++;
            }
        }

        /// <summary>
        /// This method gets all listeners on all boards
        /// </summary>
        /// <returns>A List of resource strings (ex. 0:08, 0:13, 1:09 - where BoardNumber:DeviceAddress)</returns>
        public List<string> GpibGetAllListeners()
        {
            MCLogger.Log("GpibGetAllListeners");

            if (SimulationMode)
            {
                // The shared demo list instance is returned, not a copy, so changes made by a
                // caller appear in later results.
                return _demoGpibListeners;
            }

            // Sanity check
            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated yet");

            var addresses = new List<string>();

            // GpibBoardCount is re-read on every iteration, and the loop index is used both as
            // board number and list index.
            for (int boardNumber = 0; boardNumber < GpibBoardCount; boardNumber++)
            {
                // Only search the board if it is configured
                if (_gpibBoardInfo[boardNumber].Configured)
                    addresses.AddRange(GpibFindListenersOnBoard(boardNumber));
            }

            return addresses;
        }

        /// <summary>
        /// This method gets all listeners on a specified board
        /// </summary>
        /// <param name="boardNumber">The board number to search</param>
        /// <returns>A List of resource strings (ex. 0:08, 0:13, 1:09 - where BoardNumber:DeviceAddress)</returns>
        public List<string> GpibGetBoardListeners(int boardNumber)
        {
            MCLogger.Log("GpibGetBoardListeners");
            MCLogger.Log("  boardNumber: " + boardNumber);

            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated");

            // Negative board numbers are not rejected here, so the list indexer throws instead.
            if(GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");
            
            if (!_gpibBoardInfo[boardNumber].Configured)
                throw new CommunicationsException($"GPIB board {boardNumber} has not been configured");

            return GpibFindListenersOnBoard(boardNumber);
        }

        /// <summary>
        /// This method determines whether a specified listener exists on a specified board
        /// </summary>
        /// <param name="boardNumber">The GPIB board number to search</param>
        /// <param name="primaryAddress">The primary address of the listener to find</param>
        /// <param name="secondaryAddress">The secondary address of the listener to find (optional)</param>
        /// <returns></returns>
        public bool GpibFindListener(int boardNumber, int primaryAddress, int secondaryAddress = -1)
        {
            MCLogger.Log("GpibFindListener");
            MCLogger.Log("  boardNumber: " + boardNumber);
            MCLogger.Log("  primaryAddress: " + primaryAddress);
            MCLogger.Log("  secondaryAddress: " + secondaryAddress);

            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated");

            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            // Primary addresses accepted are 1 to 30. Board configuration gives the controller
            // primary address 0.
            if (primaryAddress <= 0 || primaryAddress > 30)
                throw new ArgumentOutOfRangeException($"Primary address {primaryAddress} is out of range");

            // A value of -1 means no secondary address. Any other value must be 0 to 30.
            if (secondaryAddress != -1)
            {
                if (secondaryAddress < 0 || secondaryAddress > 30)
                    throw new ArgumentOutOfRangeException($"Secondary address {secondaryAddress} is out of range");
            }

            if (!_gpibBoardInfo[boardNumber].Configured)
                throw new CommunicationsException($"GPIB board {boardNumber} has not been configured");

            // Search the board index for the requested listener
            return GpibFindListenersOnBoard(boardNumber).Contains(boardNumber.ToString() + ":" + GpibHelper.GetFullAddress(primaryAddress, secondaryAddress));
        }

        /// <summary>
        /// This method initializes GPIB boards by configuring the settings for each discovered GPIB board
        /// </summary>
        /// <returns>True if successful, otherwise False</returns>
        /// <exception cref="CommunicationsException"></exception>
        public bool GpibConfigureAllBoards()
        {
            MCLogger.Log("GpibConfigureAllBoards");

            // In simulation mode no board is touched, and success is reported.
            if (SimulationMode)
            {
                return true;
            }

            // Sanitiy check
            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated yet");

            // retryCount is shared by every pass, so the fourth board failure in total returns
            // false. Each failure re-enumerates, which replaces every GpibBoardInfo with
            // Configured false, so the next pass starts again from board 0.
            int retryCount = 0;
            // This do/while loop attempts to configure the boards and RETRIES if a GPIB issue has caused the boards to need reconfigured
            do
            {
                bool rerun = false;

                for (int i = 0; i < GpibBoardCount; i++)
                {
                    Board board = _gpibBoardInfo[i].Board;

                    try
                    {
                        GpibConfigureBoard(board);
                        // Configured is only set after every setting on the board succeeded.
                        _gpibBoardInfo[i].Configured = true;
                    }
                    // Exception was likely thrown because GPIB boards need to be reconfigured, so we try again.
                    catch
                    {
                        retryCount++;
                        const int maxRetryCount = 3;
                        if (retryCount > maxRetryCount)
                            return false;

                        rerun = true;
                        // GPIB boards need to be reconfigured, powercycle/reset board
                        GpibEnumerateBoards(true);
                        // The break leaves the for loop, so the do loop starts a new pass over all
                        // boards.
                        break;
                    }
                }
                if (!rerun)
                    break;
            } while (true);

            return true;
        }

        /// <summary>
        /// This method instructs all devices on the specified board to go to local mode
        /// </summary>
        /// <param name="boardNumber">The GPIB board number</param>
        public void GpibGoToLocal(int boardNumber)
        {
            MCLogger.Log("GpibGoToLocal");
            MCLogger.Log("  boardNumber: " + boardNumber);

            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated");

            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            Board board = _gpibBoardInfo[boardNumber].Board;

            try
            {
                board.EnableLocal();
            }
            catch (Exception ex)
            {
                LogAndThrowException($"Error setting all devices on GPIB board {boardNumber} to local mode: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// This method initializes the GPIB boards in the system. This should be called after @GpibConfigureBoards has been called.
        /// </summary>
        /// <returns>True if success, otherwise false</returns>
        /// <exception cref="CommunicationsException"></exception>
        public bool GpibInitializeAllBoards()
        {
            MCLogger.Log("GpibInitializeAllBoards");

            // Sanity check
            if (GpibBoardCount == 0)
                throw new CommunicationsException("No GPIB boards found or GPIB boards have not been enumerated yet");

            // The loop stops at the first board that fails. Boards after it are not initialized.
            foreach (var boardInfo in _gpibBoardInfo)
            {
                if (!GpibInitializeBoard(boardInfo.Board))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// This method initializes the specified GPIB board
        /// </summary>
        /// <param name="boardNumber">The number of the board to initialize</param>
        /// <returns>True if success, otherwise false</returns>
        public bool GpibInitializeBoard(int boardNumber)
        {
            MCLogger.Log("GpibInitializeBoard");
            MCLogger.Log("  boardNumber: " + boardNumber);

            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            Board board = _gpibBoardInfo[boardNumber].Board;

            return GpibInitializeBoard(board);
        }

        /// <summary>
        /// This method sets the GPIB timeout for a specified GPIB board
        /// </summary>
        /// <param name="boardNumber">The GPIB boad number</param>
        /// <param name="timeoutSetting">The timeout value (as an integer) 
        /// @NationalInstruments.NI4882.TimeoutValue enum</param>
        /// <returns>True if success, otherwise false</returns>
        public bool GpibSetBoardTimeout(int boardNumber, int timeoutSetting)
        {
            MCLogger.Log("GpibSetBoardTimeout");
            MCLogger.Log("  boardNumber: " + boardNumber);
            MCLogger.Log("  timeoutSetting: " + timeoutSetting);

            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            if (!_gpibBoardInfo[boardNumber].Configured)
                throw new CommunicationsException($"GPIB board {boardNumber} has not been configured");

            TimeoutValue timeout;
            try
            {
                // Convert the timeout integer to the corresponding @NationalInstruments.NI4882.TimeoutValue enum
                timeout = (TimeoutValue)Enum.Parse(typeof(TimeoutValue), $"{timeoutSetting}");

                MCLogger.Log("Timeout: " + timeout);
            }
            catch (Exception)
            {
                // A non-numeric or out-of-range string ends up here as an ArgumentException. The
                // original exception is not kept.
                throw new ArgumentException("Invalid timeout setting: " + timeoutSetting);
            }

            Board board = _gpibBoardInfo[boardNumber].Board;
            try
            {
                // Returns true only when the timeout actually changed. When it already had that
                // value, the method falls through and returns false.
                if (board.IOTimeout != timeout)
                {
                    board.IOTimeout = timeout;
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogAndThrowException($"Error setting timeout on GPIB board {boardNumber}: {ex.Message}", ex);
            }

            return false;
        }

        /// <summary>
        /// This method checks for SRQ on a specified board
        /// </summary>
        /// <param name="boardNumber">The board number to check</param>
        /// <returns>True if SRQ found, otherwise false</returns>
        public bool GpibTestBoardSrq(int boardNumber)
        {
            MCLogger.Log("GpibTestBoardSrq");
            MCLogger.Log("  boardNumber: " + boardNumber);

            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            if (!_gpibBoardInfo[boardNumber].Configured)
                throw new CommunicationsException($"GPIB board {boardNumber} has not been configured");

            Board board = _gpibBoardInfo[boardNumber].Board;

            bool result = false;
            try
            {
                // Any library error is rethrown as a CommunicationsException, so false always
                // means no SRQ was pending.
                result = board.CheckForSrq();
            }
            catch (Exception ex)
            {
                LogAndThrowException($"Error checking for SRQ on GPIB board {boardNumber}: {ex.Message}", ex);
            }
            
            MCLogger.Log($"GpibTestBoardSrq result: {result}");
            return result;
        }

        /// <summary>
        /// This method checks whether a serial port exists (has been enumerated by the system)
        /// </summary>
        /// <param name="portName">The name of the serial port to check</param>
        /// <returns>True if the port exists, otherwise false</returns>
        public bool SerialPortExists(string portName)
        {
            MCLogger.Log("SerialPortExists");
            MCLogger.Log(" portName: " + portName);

            return SerialHelper.SerialPortExists(portName);
        }

        /// <summary>
        /// This method loads the CommInterfaces configuration file containing default communication
        /// interface settings from the @path folder. The calling program typically calls this
        /// method to use a different config file than the default one.
        /// </summary>
        /// <param name="path">The path containing the configuration file</param>
        public void LoadDefaultCommSettingsConfigurationFile(string path)
        {
            // _configFilename is joined onto the given folder, so path must be a folder, not a
            // file.
            _configurationFile = Path.Combine(path, _configFilename);
            LoadDefaultDeviceCommSettings();
        }

        /// <summary>
        /// This method removes all existing communications interfaces
        /// </summary>
        public void RemoveAllCommunicationsInterfaces()
        {
            MCLogger.Log("RemoveAllCommunicationsInterfaces");
            MCLogger.Log("  Count: " + _commInstances.Count);

            // Each pass removes the current first key, which avoids changing the dictionary while
            // enumerating it. The loop ends once RemoveCommunicationsInterface has removed every
            // key.
            while(_commInstances.Any())
            {
                var instance = _commInstances.First();
                MCLogger.Log("  Removing " + instance.Key);
                RemoveCommunicationsInterface(instance.Key);
            }

            ShowAllCommunicationInterfaces();
        }

        /// <summary>
        /// This methid removes all existing communications interfaces by type (GPIB, TCPIP, USBTMC, etc.)
        /// </summary>
        /// <param name="type"></param>
        public void RemoveAllCommunicationInterfacesByType(ResourceIDType type)
        {
            MCLogger.Log("RemoveAllCommunicationsInterfacesByType");
            MCLogger.Log("  Types: " + type);
            MCLogger.Log("  Count: " + _commInstances.Count);
          
            var resourceIds = new List<string>();

            // Get GPIB InterfaceIds
            if (type.HasFlag(ResourceIDType.Gpib))
                resourceIds.AddRange(VisaGetGpibResourceIds());

            // Get USBTMC InterfaceIds
            if (type.HasFlag(ResourceIDType.Usbtmc))
                resourceIds.AddRange(VisaGetUsbtmcResourceIds());

            // Get Serial InterfaceIds
            if (type.HasFlag(ResourceIDType.Serial))
                resourceIds.AddRange(VisaGetSerialResourceIds());

            // Get TCPIP InterfaceIds
            if (type.HasFlag(ResourceIDType.Tcpip))
                resourceIds.AddRange(VisaGetTcpipResourceIds());

            // Overlapping results from several flags would otherwise try to remove the same id
            // twice.
            resourceIds = resourceIds.Distinct().ToList();

            // Only keys that exactly match a VISA resource id are removed. Interfaces created
            // under "COMx" or "board:address" ids are left in place.
            foreach (var resourceId in resourceIds)
            {
                if (_commInstances.ContainsKey(resourceId))
                {
                    MCLogger.Log("  Removing " + resourceId);
                    RemoveCommunicationsInterface(resourceId);
                }
            }

            ShowAllCommunicationInterfaces();
        }

        /// <summary>
        /// This method removes a communications interface by id. The interface port is closed
        /// if open and the interface references are removed. Call this method for interfaces
        /// that are no longer needed.
        /// </summary>
        /// <param name="id">The id of the communications interface instance</param>
        public void RemoveCommunicationsInterface(string id)
        {
            MCLogger.Log("RemoveCommunicationsInterface");
            MCLogger.Log(" Id: " + id);

            // Remove communication interface from dictionary (if exists)
            if (!string.IsNullOrWhiteSpace(id) && _commInstances.ContainsKey(id))
            {
                MCLogger.Log("Communications interface found - closing port and removing interface...");

                var instance = _commInstances[id];

                // Close communications instance
                try
                {
                    // Close errors are logged and swallowed, so the entry is always removed even
                    // when closing fails.
                    if (instance != null && instance.IsOpen)
                        instance.Close();
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex, true);
                }

                // Remove existing instance
                _commInstances.Remove(id);

                // Show remaining interface information (if enabled)
                ShowAllCommunicationInterfaces();
            }
            else
                MCLogger.Log("Communications interface not found");
        }

        /// <summary>
        /// This method allows the user to select a communication interface address from a list
        /// of addresses. This method presents the user with a dialog and then returns whatever
        /// they select from that dialog as the return value.
        /// </summary>
        /// <param name="addresses">A collection of found addresses</param>
        /// <param name="deviceName">The device name shown in the dialog</param>
        public string SelectInterfaceAddress(List<string> addresses, string deviceName)
        {
            MCLogger.Log("SelectInterfaceAddress");

            // Show user dialog for address selection
            var nl = string.IsNullOrWhiteSpace(deviceName) ? string.Empty : Environment.NewLine + deviceName;
            var addressDialog = new SelectAddressDialog(addresses, L.Instance.__("COMM_SELECT_ADDRESS") + nl);
            addressDialog.Owner = WindowHelper.MainWindow;
            if (addressDialog.ShowDialog() == true)
                return addressDialog.SelectedAddress;
            else
                return string.Empty;
        }

        public string SelectInterfaceType(List<string> interfaces)
        {
            MCLogger.Log("SelectInterfaceType");

            // Show user dialog for interface type selection
            var interfaceDialog = new SelectAddressDialog(interfaces, L.Instance.__("M_VISA_SELECT_UUT_INTERFACE_TYPE"));
            // Preselects the first entry. An empty list throws here before any dialog is shown.
            interfaceDialog.SelectedAddress = interfaces[0];
            interfaceDialog.Owner = WindowHelper.MainWindow;
            if (interfaceDialog.ShowDialog() == true)
                return interfaceDialog.SelectedAddress;
            else
                return string.Empty;
        }

        /// <summary>
        /// This method displays a dialog showing all existing instantiated communication
        /// interfaces and their states.
        /// </summary>
        public void ShowAllCommunicationInterfaces()
        {
            MCLogger.Log("ShowAllCommunicationInterfaces");
            MCLogger.Log("  ShowInterfacesDialog: " + ShowInterfacesDialog);

            // When ShowInterfacesDialog is false, nothing is created, updated or closed.
            if (ShowInterfacesDialog)
            {
                if(_commInstances.Any())
                {
                    if(_commInterfaceInfoWindow == null)
                    {
                        MCLogger.Log("Creating new Communication Interfaces window...");
                        _commInterfaceInfoWindow = new UserInterface.CommInterfaceInfo();
                    }

                    MCLogger.Log("Updating/showing Communication Interfaces window...");
                    _commInterfaceInfoWindow.Update(_commInstances.Values.ToList());
                    _commInterfaceInfoWindow.Show();
                }
                else
                {
                    // The window is closed and dropped once no interfaces remain, so the next
                    // interface creates a fresh window.
                    MCLogger.Log("Closing Communication Interfaces window...");
                    _commInterfaceInfoWindow?.Close();
                    _commInterfaceInfoWindow = null;
                }
            }
        }
        /// <summary>
        /// This method initializes the VISA resource manager
        /// </summary>
        public bool VisaInitializeResourceManager()
        {
            MCLogger.Log("VisaInitializeResourceManager");

            try
            {
                string result;
                // Errors other than SelmetraCommException are not caught here and propagate
                // unlogged.
                VisaHelper.InitializeResourceManager(out result);
                MCLogger.Log("VISA Interface Details: " + result, LogVerbosity.Debug);
                return true;
            }
            catch (SelmetraCommException ex)
            {
                MCLogger.Log(ex, true);
                throw;
            }
        }

        /// <summary>
        /// This method closes the VISAresource manager
        /// </summary>
        public bool VisaCloseResourceManager()
        {
            MCLogger.Log("VisaCloseResourceManager");

            try
            {
                VisaHelper.CloseResourceManager();
                return true;
            }
            catch (SelmetraCommException ex)
            {
                MCLogger.Log(ex, true);
                throw;
            }
        }

        /// <summary>
        /// This method enables the VISA resource manager to search for all Addresses. 
        /// </summary>
        /// <returns>List of string resources addresses</returns>
        public List<string> VisaGetAllResourceIds()
        {
            MCLogger.Log("VisaGetAllResourceIds");

            try
            {
                // In simulation mode a new combined list is built, unlike the per-type getters,
                // which return the shared demo lists.
                if (_simulationMode)
                {
                    var ids = new List<string>();
                    ids.AddRange(_demoSerialResourceIds);
                    ids.AddRange(_demoGpibResourceIds);
                    ids.AddRange(_demoUsbtmcResourceIds);
                    ids.AddRange(_demoTcpipResourceIds);

                    return ids;
                }
                else
                    return RemoveNonInstrumentResourceIds(VisaHelper.GetResourceIds("?*"));
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// This method enables the VISA resource manager to search for all GPIB Addresses. 
        /// </summary>
        /// <returns>List of string resources addresses</returns>
        public List<string> VisaGetGpibResourceIds()
        {
            MCLogger.Log("VisaGetGpibResourceIds");

            try
            {          
                if (_simulationMode)
                {
                    return _demoGpibResourceIds;
                }
                else
                    return RemoveNonInstrumentResourceIds(VisaHelper.GetResourceIds("GPIB?*"));
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// This method enables the VISA resource manager to search for all Serial Addresses. 
        /// </summary>
        /// <returns>List of string resources addresses</returns>
        public List<string> VisaGetSerialResourceIds()
        {
            MCLogger.Log("VisaGetSerialResourceIds");

            try
            {
                if (_simulationMode)
                {
                    return _demoSerialResourceIds;
                }
                else
                    return RemoveNonInstrumentResourceIds(VisaHelper.GetResourceIds("ASRL?*"));
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// This method enables the VISA resource manager to search for all TCPIP Addresses. 
        /// </summary>
        /// <returns>List of string resources addresses</returns>
        public List<string> VisaGetTcpipResourceIds()
        {
            MCLogger.Log("VisaGetTcpipResourceIds");

            try
            {
                if (_simulationMode)
                {
                    return _demoTcpipResourceIds;
                }
                else
                    return RemoveNonInstrumentResourceIds(VisaHelper.GetResourceIds("TCPIP?*"));
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// This method enables the VISA resource manager to search for all Usbtmc Addresses.
        /// </summary>
        /// <returns>List of string resources addresses</returns>
        public List<string> VisaGetUsbtmcResourceIds()
        {
            MCLogger.Log("VisaGetUsbtmcResourceIds");

            try
            {
                if (_simulationMode)
                {
                    return _demoUsbtmcResourceIds;
                }
                else
                    return RemoveNonInstrumentResourceIds(VisaHelper.GetResourceIds("USB?*"));
            }
            catch
            {
                return new List<string>();
            }
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// This method filters out resource IDs so that only valid instruments interfaces.
        /// This is to filter out interfaces that aren't supported (USB Device for Selmetra DAQ6510 for example)
        /// </summary>
        /// <param name="resourceIds">Collection of resource ids</param>
        /// <returns>Collection of valid instrument resources ids that can be communicated with</returns>
        private List<string> RemoveNonInstrumentResourceIds(IEnumerable<string> resourceIds)
        {
            MCLogger.Log("RemoveNonInstrumentResourceIds");

            var subResourceIds = new List<string>();

            foreach (var resourceId in resourceIds)
            {
                MCLogger.Log("  Processing " + resourceId + "...");

                // Only take instruments here, not ethernet interfaces, etc.
                if (resourceId.EndsWith("::INSTR", StringComparison.InvariantCultureIgnoreCase)
                    ||
                    resourceId.EndsWith("::SOCKET", StringComparison.InvariantCultureIgnoreCase))
                {
                    subResourceIds.Add(resourceId);
                }
            }

            return subResourceIds;
        }

        /// <summary>
        /// This method configures a GPIB board
        /// </summary>
        /// <param name="board"></param>
        /// <exception cref="ArgumentException"></exception>
        private void GpibConfigureBoard(Board board)
        {
            MCLogger.Log("GpibConfigureBoard");

            // Only a null board is rejected here. Errors from the property setters are rethrown as
            // CommunicationsException.
            if (board == null)
                throw new ArgumentException("GPIB board not instantiated");

            try
            {
                MCLogger.Log($"  board SerialNumber: {board.SerialNumber}", LogVerbosity.Debug);
                // The controller takes primary address 0, which is why device searches only accept
                // addresses from 1 up.
                board.PrimaryAddress = 0;     // Set primary address
                board.SecondaryAddress = 0;   // Set secondary address
                board.SetEndOnWrite = true;   // Terminate write operations with EOI
                board.UseAutomaticSerialPolling = false;    // Ensure no auto serial polls are being performed
                board.IsSystemController = true;            // The GPIB card will be the System Controller

                // Remote enable is asserted before the read and write termination settings below
                // are applied.
                board.SetRemoteEnableLine();  // Asserts the remote enabled line on all GPIB devices

                board.TerminateReadOnEndOfString = false;  // The Read method ignores the EOS when it is in secondary address 0.
                board.SetEndOnEndOfString = false;         // Do not use the EOS when writing commands to SELMETRA instrument
                board.EndOfStringComparison = EndOfStringComparison.SevenBit; // Only compare first seven bits of EOS character received
                board.EndOfStringCharacter = 0;  // EOS character to use

                board.ParallelPollConfigurationMode = ParallelPollConfigurationMode.None; // Ensure parallel polling is not enabled
                board.BusTiming = BusTimingType.t10us;  // Set minimum leaving time to 10 microseconds to be conservative
                // DMA follows GpibUseDma at configuration time only. Changing the property later
                // has no effect until the boards are configured again.
                board.UseDma = GpibUseDma;              // Use DMA to transfer data (if true)
                board.EnableLocalLockout = false;       // Do not lockout access to GPIB devices

                board.ParallelPollTimeoutValue = ParallelPollTimeoutValue.timeoutNone; // Set the timer used for parallel polling
                board.EndBitIsNormal = true;            // Data sent with control lines deasserted is the whole string.

                // Use T30s (30 second) timeout
                board.IOTimeout = TimeoutValue.T30s;    // Set the IO timeout duration to 30 seconds
            }
            catch (Exception e)
            {
                LogAndThrowException($"Error configuring GPIB board: " + e.Message, e);
            }
        }

        /// <summary>
        /// This method resets all GPIB boards. Note: GpibEnumerateBoards should be called after this method
        /// to requery GPIB boards after a GPIB reset so that the library can obtain the new handles. 
        /// </summary>
        private void GpibClearBoards()
        {
            MCLogger.Log("GpibClearBoards");

            // Dispose errors are logged per board, and the loop continues so every board gets a
            // dispose attempt.
            foreach (var boardInfo in _gpibBoardInfo)
            {
                try
                {
                    boardInfo.Board.Dispose();
                }
                catch (GpibException ex)
                {
                    MCLogger.Log($"GPIB Error clearing GPIB board (Error Code: {ex.ErrorCode})", LogVerbosity.Error);
                    MCLogger.Log(ex, true);
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex, true);
                }
            }

            // Re-initialize board resources
            _gpibBoardInfo.Clear();
        }

        /// <summary>
        /// This method initializes the GPIB board. Devices on the board are also initialized to stop any
        /// preexisting activity and to allow the library to communicate with the devices.
        /// </summary>
        /// <param name="board">The board to initialize</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        private bool GpibInitializeBoard(Board board)
        {
            MCLogger.Log("GpibInitializeBoard");

            if (board == null)
                throw new ArgumentException("GPIB board not instantiated");

            MCLogger.Log($"  board SerialNumber: {board.SerialNumber}", LogVerbosity.Debug);

            try
            {
                // Stop all devices attached to this board if active
                board.SendInterfaceClear();
                board.EnableRemote();
            }
            catch (Exception e)
            {
                LogAndThrowException($"Error configuring GPIB board: " + e.Message, e);
            }

            // Failures throw instead of returning false, so this method only ever returns true.
            return true;
        }

        /// <summary>
        /// This method determines whether a board has found listeners
        /// </summary>
        /// <param name="boardNumber">The board number to search</param>
        /// <returns>Collection of resource strings for each listener found</returns>
        private List<string> GpibFindListenersOnBoard(int boardNumber)
        {
            MCLogger.Log("GpibFindListenersOnBoard");
            MCLogger.Log("  boardNumber: " + boardNumber);

            // This is re-checked here because public callers reach this method by different paths.
            if (GpibBoardCount <= boardNumber)
                throw new ArgumentOutOfRangeException($"Board number {boardNumber} is out of range");

            if (!_gpibBoardInfo[boardNumber].Configured)
                throw new CommunicationsException($"GPIB board {boardNumber} has not been configured");

            List<string> resourceStrings = new List<string>();
            Board board = _gpibBoardInfo[boardNumber].Board;
            AddressCollection listeners = null;

            try
            {
                // Find listeners on this board.
                // NOTE: This will throw an InvalidOperationException if no listeners were found! (bad library)
                listeners = board.FindListeners();
            }
            catch (InvalidOperationException)
            {
                // Swallow - no listeners detected on the ENTIRE bus, so there are none on this board
                MCLogger.Log($"GPIB board number {boardNumber} threw an InvalidOperationException, which typically means there are no listeners detected on the board. Continuing...", LogVerbosity.Debug);
            }
            catch (Exception ex)
            {
                LogAndThrowException($"Error finding listeners on GPIB board {boardNumber}: {ex.Message}", ex);
            }

            if (listeners != null)
            {
                foreach (var listener in listeners)
                {
                    // Entries that are not Address objects are skipped.
                    if (listener is Address)
                    {
                        Address listenerAddress = (Address)listener;
                        string listenerAddressFull = GpibHelper.GetFullAddress(listenerAddress);

                        MCLogger.Log($"Found listener on GPIB board {boardNumber}: Primary: {listenerAddress.PrimaryAddress} Secondary: {listenerAddress.SecondaryAddress} Full Address: {listenerAddressFull}");
                        // For example, board 1 with a listener at full address "08" gives "1:08".
                        resourceStrings.Add(boardNumber.ToString() + ":" + listenerAddressFull);
                    }
                }
            }

            return resourceStrings;
        }

        /// <summary>
        /// This method logs and throws a CommunicationsException.
        /// </summary>
        /// <param name="message">The log message</param>
        /// <param name="ex">The original exception</param>
        private void LogAndThrowException(string message, Exception ex)
        {
            // The error code stays 0 unless the cause is a GpibException.
            int errorCode = 0;
            GpibException gpibException = ex as GpibException;
            if(gpibException != null)
            {
                MCLogger.Log($"GPIB {message} (Error Code: {gpibException.ErrorCode})", LogVerbosity.Error);
                errorCode = (int)gpibException.ErrorCode;
            }
            else
            {
                MCLogger.Log(message, LogVerbosity.Error);
            }
          
            MCLogger.Log(ex, true);

            #pragma warning disable CA2200
            // This always throws, so code after a call to this method never runs.
            throw new CommunicationsException(message, errorCode, ex);
            #pragma warning restore CA2200
        }

        /// <summary>
        /// This method loads the configuration file containing all default device communication settings
        /// </summary>
        private void LoadDefaultDeviceCommSettings()
        {
            MCLogger.Log("LoadDefaultDeviceCommSettings");

            // Check for existence of file
            if (!File.Exists(_configurationFile))
            {
                MCLogger.Log("Device communication settings file not found: " + _configurationFile + "...", LogVerbosity.Error);
                // The settings are cleared before throwing, so a missing file leaves no defaults
                // from an earlier load.
                _defaultCommSettings = new Dictionary<string, DefaultCommSettings>();
                // A missing file throws to the caller, unlike a read or parse error below, which
                // is only logged.
                throw new Exception("The required file " + _configurationFile + " was not found. Locate a copy of this file and place it in the location indicated.");
            }

            // Otherwise, read in the file and deserialize it
            try
            {
                MCLogger.Log("Reading device communication settings file: " + _configurationFile, LogVerbosity.Debug);
                string text = File.ReadAllText(_configurationFile);

                MCLogger.Log("Deserializing file...", LogVerbosity.Debug);
                // The whole dictionary is replaced on success. Device names are the JSON keys and
                // must match deviceName exactly.
                _defaultCommSettings = JsonConvert.DeserializeObject<Dictionary<string, DefaultCommSettings>>(text,
                new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    NullValueHandling = NullValueHandling.Ignore
                });

                MCLogger.Log("Default device communication settings successfully loaded", LogVerbosity.Debug);
            }
            catch (Exception ex)
            {
                // Parse and read errors are logged only, and the previously loaded settings stay
                // in effect.
                MCLogger.Log(ex, true);
            }
        }

        /// <summary>
        /// Returns false when the folder or file is missing, or when the highest version found is
        /// below minimumRequiredVersion.
        /// </summary>
        private bool IsDriverInstalled(string subDirectory, string fileName, Version minimumRequiredVersion = null)
        {
            MCLogger.Log("IsDriverInstalled");
            MCLogger.Log("  subDirectory: " + subDirectory, LogVerbosity.Debug);
            MCLogger.Log("  fileName: " + fileName, LogVerbosity.Debug);

            bool isDriverInstalled = false;
            Version assemblyVerion = null;

            // The driver is searched for under the .NET 4 GAC_MSIL folder, where each version has
            // its own subfolder.
            var rootPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Microsoft.NET", "assembly", "GAC_MSIL", subDirectory);
            MCLogger.Log("Root path: " + rootPath, LogVerbosity.Debug);
            if (Directory.Exists(rootPath))
            {
                foreach (var directory in Directory.GetDirectories(rootPath))
                {
                    MCLogger.Log("Checking directory: " + directory, LogVerbosity.Debug);
                    var filePath = Path.Combine(directory, fileName);
                    if (File.Exists(filePath))
                    {
                        isDriverInstalled = true;

                        var currentVersion = AssemblyName.GetAssemblyName(filePath).Version;
                        MCLogger.Log($"Found file: {filePath} Version: {currentVersion}", LogVerbosity.Debug);

                        // The highest version found across all subfolders is kept.
                        if (assemblyVerion == null || currentVersion > assemblyVerion)
                            assemblyVerion = currentVersion;
                    }
                }

                // The version check only applies when a minimum was given and a file was found.
                // Otherwise, finding the file is enough.
                if (minimumRequiredVersion != null && assemblyVerion != null && assemblyVerion < minimumRequiredVersion)
                {
                    MCLogger.Log($"File version {assemblyVerion} is less than minimum required version {minimumRequiredVersion}", LogVerbosity.Debug);
                    isDriverInstalled = false;
                 }
            }

            return isDriverInstalled;
        }
        #endregion
    }
}
