using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using Selmetra.Calibration.Logger;
using Selmetra.Communications;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;

namespace Selmetra.Communications
{
    /// <summary>
    /// A communication port providing a high-level interface for easy communication
    /// to the configured instrument over a serial, GPIB or VISA interface.
    /// </summary>
    public class CommunicationBase : ICommunicationInterface, INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// A null port means closed. IsOpen and the ?? false returns all depend on this, so every
        /// failure path in Open resets it to null.
        /// </summary>
        private CommunicationPort _port;
        private string _lastErrorMessage = string.Empty;
        private IInterfaceSettings _settings;
        private uint _lastErrorCode;
        private string _lastCommand;
        private string _lastResponse;
        private string _status;
        /// <summary>
        /// 0x8000 is 32768 bytes. It is read only when a port is created, so SetBufferSize takes
        /// effect on the next Open after a Close.
        /// </summary>
        private int _bufferSize = 0x8000; // 32KB;

        #endregion

        #region Public Methods
        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            // The caller name fills in the property name, so each setter raises the event for
            // itself.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The Type of the Interface.
        /// </summary>
        public InterfaceType InterfaceType => Settings?.InterfaceType ?? InterfaceType.Manual;

        /// <summary>
        /// Whether or not the Interface has been initialized.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Name of the Interface.
        /// </summary>
        public string Name => Settings?.GetName() ?? InterfaceType.ToString();

        /// <summary>
        /// Whether or not the Interface is a GPIB Interface.
        /// </summary>
        public bool IsGpib => (InterfaceType == InterfaceType.GPIB);

        /// <summary>
        /// Whether or not the Interface port is Open.
        /// </summary>
        public bool IsOpen => (_port != null);

        /// <summary>
        ///  Whether or not the Interface is a Serial Interface.
        /// </summary>
        public bool IsSerial => (InterfaceType == InterfaceType.Serial);

        /// <summary>
        /// Whether or not the Interface is a Visa Interface.
        /// </summary>
        public bool IsVisa => (InterfaceType == InterfaceType.VISA);

        /// <summary>
        /// The InterfaceSettings of the Interface.
        /// </summary>
        public IInterfaceSettings Settings 
        { 
            get => _settings; 
            set 
            { 
                _settings = value; 
                NotifyPropertyChanged(); 
            } 
        }

        /// <summary>
        /// The last error message from the port.
        /// </summary>
        public string LastErrorMessage 
        { 
            get => _lastErrorMessage; 
            private set 
            { 
                _lastErrorMessage = value; 
                NotifyPropertyChanged(); 
            } 
        }

        /// <summary>
        /// The last error code from the port.
        /// </summary>
        public uint LastErrorCode 
        { 
            get => _lastErrorCode; 
            private set 
            { 
                _lastErrorCode = value; 
                NotifyPropertyChanged(); 
            } 
        }

        /// <summary>
        /// The last command sent to the port.
        /// </summary>
        public string LastCommand 
        { 
            get => _lastCommand;
            private set 
            { 
                _lastCommand = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The last response received from the port.
        /// </summary>
        public string LastResponse 
        {
            get => _lastResponse;
            private set
            {
                _lastResponse = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The Status Message of the port.
        /// </summary>
        public string StatusMessage 
        {
            get => _status; 
            private set
            {
                _status = value;
                // Each status change is also written to the comm log at Fine verbosity.
                LogHelper.CommLogger?.Log("Port Status: " + _status, LogMessageVerbosity.Detailed);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The list of default parameters to apply with the command port.
        /// </summary>
        public Dictionary<string, object> Parameters => _port.Parameters;

        /// <summary>
        /// Clears parameters from the port layer.
        /// </summary>
        public void ClearParameters()
        {
            // This throws if the port is not open.
            _port.ClearParameters();
        }

        /// <summary>
        /// Configures the port with the specified attribute settings.
        /// </summary>
        /// <param name="settings"> the attribute settings to apply to the port.</param>
        /// <returns>true if the operation succeeds, false otherwise.</returns>
        public bool ConfigureAttributes(IInterfaceSettings settings)
        {
            // With no open port this returns false and applies nothing.
            return (_port?.ConfigureAttributes(settings) ?? false);
        }

        /// <summary>
        /// Configures the communication port settings with the specified InterfaceSettings implemention.
        /// </summary>
        /// <param name="settings">the interface specific settings to apply to port</param>
        public void ConfigureCommSettings(IInterfaceSettings settings)
        {
            // This throws if settings is null, because AllSettings is read before anything is
            // checked.
            LogHelper.CommLogger?.Log("ConfigureCommSettings: settings: " + settings.AllSettings, LogMessageVerbosity.Detailed);

            StatusMessage = "Configuring...";
            Settings = settings;
            // This marks the interface as usable by Open. No port is created here.
            IsInitialized = true;
        }

        /// <summary>
        /// Configures the communication port settings with basic inputs
        /// </summary>
        /// <param name="interfaceType">the interface port type</param>
        /// <param name="spec">port specification like GPIB(0:18) or COM1:9600,N,8,1</param>
        /// <param name="commandTerminator">the terminator to use after the command is sent</param>
        /// <param name="responseTerminator">the terminator expected at the end of the port response message</param>
        /// <param name="timeout">the port timeout</param>
        public void ConfigureCommSettings(InterfaceType interfaceType, string spec = "", string commandTerminator = null, string responseTerminator = null, int timeout = int.MinValue)
        {
            LogHelper.CommLogger?.Log($"ConfigureCommSettings: type: {interfaceType} spec: {spec} cmdTerm: {commandTerminator} respTerm: {responseTerminator} timeout: {timeout}", LogMessageVerbosity.Detailed);

            StatusMessage = "Configuring...";

            // Settings are rebuilt when the type changes or a spec is given. With an empty spec
            // and the same type, the existing settings are kept and only the overrides below are
            // applied.
            if ((Settings?.InterfaceType != interfaceType) || (!String.IsNullOrWhiteSpace(spec)))
                Settings = GetSettings(interfaceType, spec);

            // GetSettings returns null for Manual or unknown types, so the overrides are skipped.
            // IsInitialized is still set, but Open rejects Manual.
            if (Settings != null)
            {
                if (commandTerminator != null)
                    Settings.CommandTerminator = commandTerminator;

                if (responseTerminator != null)
                    Settings.ResponseTerminator = responseTerminator;

                // int.MinValue is the sentinel for "no timeout given", so that exact value can
                // never be set through this overload.
                if (timeout != int.MinValue)
                    Settings.Timeout = timeout;
            }

            IsInitialized = true;
        }

        /// <summary>
        /// Flushes the input buffer of the open port.
        /// </summary>
        /// <returns>true if the operation succeeds, false otherwise.</returns>
        public bool FlushInputBuffer()
        {
            LogHelper.CommLogger?.Log($"FlushInputBuffer", LogMessageVerbosity.Detailed);

            StatusMessage = "Flushing input buffer...";
            // False when no port is open.
            return (_port?.FlushInputBuffer() ?? false);
        }

        /// <summary>
        /// Opens the port based on the current configured settings.
        /// </summary>
        /// <returns>true if the operation succeeds, false otherwise.</returns>
        public bool Open()
        {
            LogHelper.CommLogger?.Log($"Open", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;

            // Validation runs before the Manual/initialized check, so null settings report a
            // validation failure rather than a configuration one.
            if (!(Settings?.Validate() ?? false))
            {
                LastErrorMessage = "Validation of settings failed.";
                return false;
            }

            StatusMessage = "Opening...";
            if (InterfaceType == InterfaceType.Manual || (!IsInitialized))
            {
                LastErrorMessage = "Port cannot be opened because it is not configured properly or the settings have not been initialized.";
                return false;
            }

            try
            {
                // If a port already exists, Open makes no new one and reports success.
                if (_port == null)
                {
                    _port = GetPortInstance();

                    if (_port == null)
                    {
                        LastErrorMessage = "Failed to open port. Check the port settings for proper configuration.";
                        return false;
                    }

                    // Port constructors report some failures through LastErrorCode instead of
                    // throwing. A nonzero code discards the instance so IsOpen stays false.
                    if (_port.LastErrorCode != 0)
                    {
                        LastErrorCode = _port.LastErrorCode;
                        LastErrorMessage = _port.LastErrorMessage;
                        _port = null;
                        return false;
                    }
                }
            }
            catch (SelmetraCommException fce)
            {
                LastErrorMessage = fce.Message;
                LastErrorCode = fce.ErrorCode;
                _port = null;
                return false;
            }
            catch (Exception e)
            {
                LastErrorMessage = e.Message;
                // Only SelmetraCommException carries a code, so other exceptions leave the code at
                // zero with the message set.
                LastErrorCode = 0;
                _port = null;
                return false;
            }
            StatusMessage = "Open";
            return true;
        }

        /// <summary>
        /// Closes the active port.
        /// </summary>
        /// <returns>true if the operation succeeds, false otherwise.</returns>
        public bool Close()
        {
            LogHelper.CommLogger?.Log($"Close", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Closing...";

            try
            {
                // The port is nulled only if Dispose succeeds. If Dispose throws, the port stays
                // referenced and IsOpen remains true.
                _port?.Dispose();
                _port = null;
            }
            catch (Exception x)
            {
                LogHelper.CommLogger?.Log(x, true);
                LastErrorMessage = x.Message;
                return false;
            }
            StatusMessage = "Closed";
            return true;
        }

        /// <summary>
        /// Performs a query of the specified command ASCII string to the
        /// port and retrieves a response from the port, if any. The response
        /// string is NULL terminated and will have the response terminator
        /// removed from the end of the response string.
        /// </summary>
        /// <param name="command">The command string to send to the port.</param>
        /// <param name="response">The ASCII response, if any follows the command.</param>
        /// <param name="retry">True to retry for major errors. False to not retry.</param>
        /// <returns>0 if successful. See Status enumeration list for error codes.</returns>
        public int Query(string command, out string response, bool retry)
        {
            LogHelper.CommLogger?.Log($"Query: command: {command} retry: {retry}", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Querying...";

            // Terminator, timeout, poll and flush settings are copied to the port before every
            // transfer, so changes to Settings apply without reopening.
            ConfigurePort();

            LastCommand = command;
            // Throws NullReferenceException when the port is not open, because ConfigurePort does
            // nothing without a port.
            int retval = _port.QueryBlocking(command, out response, retry);
            LastResponse = response;

            LastErrorCode = _port.LastErrorCode;
            LastErrorMessage = _port.LastErrorMessage;

            StatusMessage = "Query complete";
            return retval;
        }

        /// <summary>
        /// Sends data portions of non-query command strings to the port.
        /// This overload sends the command with possible retry.
        ///
        /// These are typically configuration commnads. An example of a non-query
        /// command is sending an end of line terminator to the port.
        ///
        /// These commands are designed to be sent to a port and never
        /// require a response. If the command query type sent here
        /// has a respone from the port, the port response is discarded.
        /// </summary>
        /// <param name="command">Command string to send to the port.</param>
        /// <param name="retry">True to retry for recoverable errors, False to not retry.</param>
        /// <returns> 0 upon success.  See Status enumeration list for error codes.</returns>
        public int Send(string command, bool retry)
        {
            LogHelper.CommLogger?.Log($"Send: command: {command} retry: {retry}", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Sending...";

            ConfigurePort();

            LastCommand = command;
            int retval = _port.SendBlocking(command, retry);

            LastErrorCode = _port.LastErrorCode;
            LastErrorMessage = _port.LastErrorMessage;

            StatusMessage = "Send complete";
            return retval;
        }

        /// <summary>
        /// Sends data portions of non-query commands to the port.
        /// This "Write Blocking" overload sends the command with no response requests.
        /// </summary>
        /// <param name="command">The "Write" command string to send to the port.</param>
        /// <param name="count">The count of bytes in the Byte Array.</param>
        /// <param name="retry">True to retry for major errors. False to not retry.</param>
        /// <returns> 0 if successful. Otherwise, see Status enumeration list for error codes.</returns>
        public int Send(byte[] command, int count, bool retry)
        {
            // Binary commands are logged and stored as LastCommand in hex form, using only the
            // first count bytes.
            var strCmd = LogHelper.CommandToHexBytes(command, count);
            LogHelper.CommLogger?.Log($"Send: command: {strCmd} count: {count} retry: {retry}", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Sending...";

            ConfigurePort();

            LastCommand = strCmd;
            int retval = _port.SendBlocking(command, count, retry);

            LastErrorCode = _port.LastErrorCode;
            LastErrorMessage = _port.LastErrorMessage;

            StatusMessage = "Send complete";
            return retval;
        }

        /// <summary>
        /// Performs a receive of the port, and retrieves a response from the port, if any. The response
        /// string is NULL terminated and will have the response terminator
        /// removed from the end of the response string.
        /// </summary>
        /// <param name="response">The ASCII response, if any follows the command.</param>
        /// <param name="retry">True to retry for major errors. False to not retry.</param>
        /// <returns>0 if successful. See Status enumeration list for error codes.</returns>
        public int Receive(out string response, bool retry)
        {
            LogHelper.CommLogger?.Log($"Receive: retry: {retry}", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Receiving...";

            ConfigurePort();

            // An empty command makes the blocking query only read, with no write first.
            int retval = _port.QueryBlocking(string.Empty, out response, retry);
            LastResponse = response;

            LastErrorCode = _port.LastErrorCode;
            LastErrorMessage = _port.LastErrorMessage;

            StatusMessage = "Receive complete";
            return retval;
        }

        /// <summary>
        /// Performs a receive of the port, and retrieves a binary response from the port, if any.
        /// </summary>
        /// <param name="response">The Binary response, if any is expected from the port.</param>
        /// <param name="retry">True to retry for major errors. False to not retry.</param>
        /// <returns>0 if successful. See Status enumeration list for error codes.</returns>
        public int ReceiveBinary (out byte[] response, bool retry)
        {
            LogHelper.CommLogger?.Log($"ReceiveBinary: retry: {retry}", LogMessageVerbosity.Detailed);

            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            StatusMessage = "Receiving binary...";

            ConfigurePort();

            int retval = _port.QueryBlockingBinary(string.Empty, out response, retry);
            // This throws if the port returns a null response. Binary data that is not valid UTF-8
            // becomes replacement characters in LastResponse only.
            LastResponse = Encoding.UTF8.GetString(response);

            LastErrorCode = _port.LastErrorCode;
            LastErrorMessage = _port.LastErrorMessage;

            StatusMessage = "Receive complete";
            return retval;
        }

        /// <summary>
        /// Enables or disables the port-level, IEEE-488.1 GPIB-compliant serial poll.
        /// IEEE 488.1 status byte handling. This is typically used only in
        /// direct-connect GPIB applications. In GPIB word/expander applications where the host uses
        /// a serial interface, polling is typically disabled this way.
        ///
        /// Set enablePoll true for direct-connect GPIB applications to
        /// automatically check the instrument status byte is set after
        /// a query is completed.
        ///
        /// Note that this port property is forced off if the connection
        /// type is not GPIB or the communication library type is not NI-488.2.
        /// </summary>
        /// <param name="state"> True enables the poll, False disables it. </param>
        public void SetEnablePoll(bool state)
        {
            LogHelper.CommLogger?.Log($"SetEnablePoll: state: {state}", LogMessageVerbosity.Detailed);

            if (_port == null)
                throw new SelmetraCommException("Failed to set EnablePoll - port is not configured.");

            // The value holds only until the next transfer, because ConfigurePort overwrites
            // EnablePoll from GpibSettings.Is4882Compliant on GPIB.
            _port.EnablePoll = state;
        }

        /// <summary>
        /// Enable or disable stripping of CrLf on query responses. Default is to strip them off.
        ///
        /// You should not change this setting unless you really know what you are doing.
        /// Some instruments return a CrLf inside the data record.
        /// A CrLf is part of a sending a command to an instrument at the end of the string that constitutes a command.
        /// </summary>
        /// <param name="state">True enables the stripping, False disables it</param>
        public void SetStripCrLf(bool state)
        {
            LogHelper.CommLogger?.Log($"SetStripCrLf: state: {state}", LogMessageVerbosity.Detailed);

            if (_port == null)
                throw new SelmetraCommException("Failed to set StripCrLf - port is not configured.");

            _port.StripCrLf = state;
        }

        /// <summary>
        /// Configure various GPIB port attributes (e.g. VI_ATTR_TMO_VALUE).
        /// </summary>
        /// <param name="option"> Option ID (e.g. VI_ATTR_TMO_VALUE).</param>
        /// <param name="value"> Option value (e.g. 5000.</param>
        public void GpibConfigureAttribute(int option, int value)
        {
            LogHelper.CommLogger?.Log($"GpibConfigureAttribute: option: {option} value: {value}", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            // This tests the port type, not just IsOpen, so an open non-GPIB port triggers Open.
            // Open then returns true without replacing that port.
            if (!(_port is GpibPort) && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).ConfigureAttribute(option, value);
        }

        /// <summary>
        /// Performs the GPIB Device Clear sequence. Initiaties the GPIB "SDC" - Selective Device Clear.
        ///
        /// Note that the SDC sequence only works on a Selected Device, make sure the instrument is selected
        /// on the bus before sending in the SDC.
        /// </summary>
        public void GpibDeviceClear()
        {
            LogHelper.CommLogger?.Log($"GpibDeviceClear", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            // The remaining GPIB and VISA calls test only IsOpen before casting. They rely on the
            // type check above matching the type of the port already created.
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).SendDeviceClear();
        }

        /// <summary>
        /// Places device in remote -- Port interface enable remote control.
        /// </summary>
        public void GpibEnableRemote()
        {
            LogHelper.CommLogger?.Log($"GpibEnableRemote", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).EnableRemote();
        }

        /// <summary>
        /// Places device to local and unlocks control.
        /// </summary>
        public void GpibGoToLocal()
        {
            LogHelper.CommLogger?.Log($"GpibGoToLocal", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).SendGoToLocal();
        }

        /// <summary>
        /// Places instrument interface to local lockout.
        /// </summary>
        public void GpibLocalLockOut()
        {
            LogHelper.CommLogger?.Log($"GpibLocalLockOut", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).SendLocalLockOut();
        }

        /// <summary>
        /// Reads the instrument status byte.
        /// </summary>
        /// <returns>instrument status byte</returns>
        public int GpibSerialPoll()
        {
            LogHelper.CommLogger?.Log($"GpibSerialPoll", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            return (_port as GpibPort).SerialPoll();
        }

        /// <summary>
        /// Reads the instrument status byte more slowly (typically every second) when the instrument
        /// status byte does not change rapidly and the host needs to save bus activity, or the instrument
        /// takes a long time to execute a commadn (nn).
        /// </summary>
        /// <param name="delay">Inter-poll delay in millisecond.</param>
        /// <returns>the instrument's status byte</returns>
        public int GpibSerialPollSlow(int delay)
        {
            LogHelper.CommLogger?.Log($"GpibSerialPollSlow", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            // The delay is passed through unchecked.
            return (_port as GpibPort).SerialPollSlow(delay);
        }

        /// <summary>
        /// Sends assert trigger command to the instrument.
        /// </summary>
        public void GpibTrigger()
        {
            LogHelper.CommLogger?.Log($"GpibTrigger", LogMessageVerbosity.Detailed);

            if (!IsGpib) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            (_port as GpibPort).SendTrigger();
        }

        /// <summary>
        /// Reads the instrument status byte over the VISA interface.
        /// </summary>
        public int VisaReadSTB(ref int statusByte)
        {
            LogHelper.CommLogger?.Log($"VisaReadSTB", LogMessageVerbosity.Detailed);

            if (!IsVisa) throw new SelmetraCommException("Not applicable to current interface type");
            if (!IsOpen && !Open()) throw new SelmetraCommException("Unable to open port");

            return (_port as VisaPort).ReadSTB(ref statusByte);
        }

        /// <summary>
        /// Allows space for a larger input buffer, default is 32k
        /// </summary>
        /// <param name="bufferSize"> Input buffer size  </param>
        public void SetBufferSize(int bufferSize)
        {
            // Has no effect on an open port. The value is read only in GetPortInstance.
            _bufferSize = bufferSize;
        }
        #endregion
        #region Private Methods
        private void ConfigurePort()
        {
            LogHelper.CommLogger?.Log($"ConfigurePort", LogMessageVerbosity.Detailed);

            if (_port != null)
            {
                // Terminator and timeout are pushed here only for VISA and serial. GPIB ports keep
                // the values given at construction.
                if (IsVisa || IsSerial)
                {
                    _port.SetTerminator(Settings.ResponseTerminator);
                    _port.SetTimeout(Settings.Timeout);
                }
                if (IsGpib)
                {
                    // GPIB settings are assumed to be GpibSettings. Any other implementation makes
                    // gs null and throws here.
                    GpibSettings gs = Settings as GpibSettings;
                    _port.EnablePoll = gs.Is4882Compliant;
                }
                _port.FlushEnable = Settings.FlushEnable;
            }
        }

        private CommunicationPort GetPortInstance()
        {
            LogHelper.CommLogger?.Log($"GetPortInstance", LogMessageVerbosity.Detailed);

            // Errors are reset here so that Open can read any constructor error from the new port
            // itself.
            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
            switch (InterfaceType)
            {
                case InterfaceType.Serial:
                    // The casts assume the settings object matches InterfaceType. A mismatch
                    // throws InvalidCastException, which Open catches.
                    return new RS232Port(string.Empty, (SerialSettings)Settings, _bufferSize);

                case InterfaceType.GPIB:
                    return new GpibPort(string.Empty, (GpibSettings)Settings, _bufferSize);

                case InterfaceType.VISA:
                    return new VisaPort(string.Empty, (VisaSettings)Settings, _bufferSize);

                default:
                    // Manual and unknown types produce no port. Open reports this as a settings
                    // failure.
                    return null;
            }
        }

        private IInterfaceSettings GetSettings(InterfaceType type, string spec)
        {
            LogHelper.CommLogger?.Log($"GetSettings: type: {type} : spec: {spec}", LogMessageVerbosity.Detailed);

            switch (type)
            {
                case InterfaceType.Serial:
                    return new SerialSettings(spec);

                case InterfaceType.GPIB:
                    return new GpibSettings(spec);

                case InterfaceType.VISA:
                    return new VisaSettings(spec);

                default:
                    // Manual and unknown types give null settings. Name and InterfaceType then
                    // fall back to Manual.
                    return null;
            }
        }
        #endregion
    }
}
