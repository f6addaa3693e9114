using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using NationalInstruments.NI4882;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Settings;
using Selmetra.Communications.Interfaces;
using Selmetra.Calibration.Logger;
namespace Selmetra.Communications
{
    /// <summary>
    /// This class implements the Gpib port.
    /// </summary>
    internal class GpibPort : CommunicationPort
    {
        #region Constant Declarations
        private const int _defaultBufferSize = 4096;
        private const int _defaultDelayNotify = 5;
        #endregion

        #region Field Declarations
        private Board _board = null;
        private Device _device = null;
        private static readonly List<GpibPort> _notifyList = new List<GpibPort>();
        private static readonly object _lockList = new object();
        private bool _enableNotify;
        /// <summary>
        /// The amount of time to wait after a GPIB notification call back, before re-enabling the notification
        /// </summary>
        public static int DelayNotify { get; set; } = _defaultDelayNotify;
        /// <summary>
        /// The notification event we are interested in.
        /// </summary>
        private static readonly GpibStatusFlags _notifyMask = GpibStatusFlags.Srqi;
        /// <summary>
        /// The GPIB address to use for the connection.
        /// </summary>
        protected byte gpibAddress;
        /// <summary>
        /// The GPIB secondary address (or 0 if none) to use for the connection.
        /// </summary>
        protected byte gpibSecondaryAddress;
        /// <summary>
        /// The GPIB board number to use for the connection.
        /// </summary>
        protected int gpibBoard;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GpibPort"/> class.
        /// </summary>
        /// <param name="name">Name for the new connection, or empty string to use default.</param>
        /// <param name="settings">The connection settings for the new connection.</param>
        public GpibPort(string name, GpibSettings settings)
        {
            this.Create(name, settings, _defaultBufferSize);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpibPort"/> class.
        /// </summary>
        /// <param name="name">Name for the new connection, or empty string to use default.</param>
        /// <param name="settings">The connection settings for the new connection.</param>
        /// <param name="bufferSize">The new buffer size in bytes (defaults to 4096 if not specified).</param>
        public GpibPort(string name, GpibSettings settings, int bufferSize)
        {
            this.Create(name, settings, bufferSize);
        }

        /// <summary>
        /// Gets the NI Board object.
        /// </summary>
        public Board NIBoard { get { return this._board; } }

        /// <summary>
        /// Gets or sets a value indicating whether notifications are enabled for this connection.
        /// </summary>
        public override bool EnableNotify
        {
            get { return this._enableNotify; }
            set
            {
                // Only an off-to-on transition does anything, so setting true twice never adds
                // this port to _notifyList twice.
                if (!this._enableNotify && value)
                {
                    //lets turn it on
                    lock (_lockList)
                    {
                        // Each board gets one NI notify callback. It is registered when the first
                        // port on this board number enables notification, and moves to the next
                        // port if that one leaves. The count is taken
                        // before this port is added, so the order of these two steps matters.
                        if (NotifyCount(this.gpibBoard) == 0)
                        {
                            this._board.Notify(_notifyMask, CbNotify, null);
                        }
                        // This Add runs under _lockList, so CbNotify never walks the list while it
                        // is changing.
                        _notifyList.Add(this);
                    }
                    this._enableNotify = true;
                }
                // The remove comes before the count. When the last port on this board leaves, the
                // count drops to zero and the board callback is cleared with a zero mask.
                if (this._enableNotify && !value)
                {
                    //lets turn it off
                    lock (_lockList)
                    {
                        bool owner = _notifyList.First(x => x.gpibBoard == this.gpibBoard) == this;
                        _notifyList.Remove(this);
                        if (NotifyCount(this.gpibBoard) == 0)
                        {
                            this._board.Notify(0, CbNotify, null);
                        }
                        else if (owner)
                        {
                            this._board.Notify(0, CbNotify, null);
                            _notifyList.First(x => x.gpibBoard == this.gpibBoard)._board.Notify(_notifyMask, CbNotify, null);
                        }
                    }
                    this._enableNotify = false;
                }
            }
        }

        /// <summary>
        /// Handles a NI-488.2 notification callback.
        /// </summary>
        /// <param name="sender">Sender of the callback.</param>
        /// <param name="notifyData">Notification data.</param>
        public static void CbNotify(object sender, NotifyData notifyData)
        {
            // The lock is held while waking ports, so EnableNotify cannot add or remove a port
            // during the loop.
            lock (_lockList)
            {
                GpibPort source = _notifyList.FirstOrDefault(x => sender.Equals(x.NIBoard));
                foreach (GpibPort gp in _notifyList)
                {
                    if (source != null && gp.gpibBoard == source.gpibBoard)
                    {
                        gp.WakeUp();
                    }
                }
            }
            // The pause and the re-enable mask re-arm the SRQ notification after each callback.
            // The next notification can therefore arrive no sooner than DelayNotify milliseconds
            // after the wake-ups.
            Thread.Sleep(DelayNotify);
            notifyData.SetReenableMask(_notifyMask);
        }

        #region ICommuncationPort Interface
        /// <summary>
        /// Flushes the connection
        /// </summary>
        /// <returns></returns>
        public override bool FlushInputBuffer()
        {
            // DO NOTHING
            return true;
        }

        /// <summary>
        /// Sets the device I/O timeout, rounded up to the next NI timeout step.
        /// </summary>
        public override void SetTimeout(int timeout)
        {
            if (this._device != null) this._device.IOTimeout = ConvertTimeout(timeout);
        }

        /// <summary>
        /// Reads end on EOI, so the GPIB port keeps no terminator.
        /// </summary>
        public override void SetTerminator(string terminator)
        {
            // DO NOTHING
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Closes the connection.
        /// </summary>
        protected override void DisposePort()
        {
            LogHelper.CommLogger?.Log("DisposePort");
            // Notification is turned off before the board is released, because turning it off may
            // call _board.Notify to drop the board callback.
            if (this._board != null)
            {
                this.EnableNotify = false;
                this._board = null;
            }
        }

        /// <summary>
        /// Sends a string to the instrument.
        /// </summary>
        /// <param name="cmd">The string to send to the instrument.</param>
        /// <param name="errCode">The error code associated with possible error.</param>
        /// <param name="errMsg">The error message returned.</param>
        /// <returns>Returns Success = 0  Failure = 1.</returns>
        protected override int Send(string cmd, ref int errCode, ref string errMsg)
        {
            int rtn = 0;
            LogHelper.CommLogger?.Log($"Send: board: ({this._board}) device: ({this._device}) cmd: {cmd}");
            try
            {
                // Parameters are matched by key without regard to case. An unknown or unparsable
                // value leaves mode at None.
                KeyValuePair<string, object> param = this.Parameters.FirstOrDefault(x => x.Key.Equals("DataTerminationMode", StringComparison.CurrentCultureIgnoreCase));
                DataTerminationMode mode = DataTerminationMode.None;
                if (!string.IsNullOrWhiteSpace(param.Key) && Enum.TryParse(string.Format("{0}", param.Value), out DataTerminationMode tmpMode))
                {
                    mode = tmpMode;
                }
                LogHelper.CommLogger?.Log($"DataTerminationMode: {mode}");
                // The data goes through the board with this port's address, not through _device.
                // This still works when _device was never created.
                this._board.Write(new Address(this.gpibAddress, this.gpibSecondaryAddress), cmd, mode);
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                errCode = Convert.ToInt32(gex.ErrorCode);
                errMsg = gex.Message;
                // This error code is reported as Timeout, and every other GPIB error as a
                // communication error.
                rtn = (errCode == 6) ? (int)TestResult.Timeout : (int)TestResult.ErrorCommunicatingWithInstrument;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                errMsg = ex.Message;
                errCode = Convert.ToInt32(new GpibStatus().ThreadError);
            }
            finally
            {
                // ClearParameters runs in finally, so a termination mode set for this call never
                // carries over to the next send, even after an error.
                this.ClearParameters();
            }
            return rtn;
        }

        /// <summary>
        /// Sends a byte array to the instrument.
        /// </summary>
        /// <param name="cmd">The byte array to send.</param>
        /// <param name="count">the number of bytes to send.</param>
        /// <param name="errCode">The error code associated with possible error.</param>
        /// <param name="errMsg">The error message returned.</param>
        /// <returns>Returns Success = 0  Failure = 1.</returns>
        protected override int Send(byte[] cmd, int count, ref int errCode, ref string errMsg)
        {
            int rtn = (int)TestResult.Success;
            LogHelper.CommLogger?.Log($"Send: board: ({this._board}) device: ({this._device}) cmd[0]: {cmd[0]} count: {count}");
            try
            {
                KeyValuePair<string, object> param = this.Parameters.FirstOrDefault(x => x.Key.Equals("DataTerminationMode", StringComparison.CurrentCultureIgnoreCase));
                DataTerminationMode mode = DataTerminationMode.None;
                if (!string.IsNullOrWhiteSpace(param.Key) && Enum.TryParse(string.Format("{0}", param.Value), out DataTerminationMode tmpMode))
                {
                    mode = tmpMode;
                }
                LogHelper.CommLogger?.Log($"DataTerminationMode: {mode}");
                this._board.Write(new Address(this.gpibAddress, this.gpibSecondaryAddress), cmd.Take(count).ToArray(), mode);
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                errCode = Convert.ToInt32(gex.ErrorCode);
                errMsg = gex.Message;
                rtn = (errCode == 6) ? (int)TestResult.Timeout : (int)TestResult.ErrorCommunicatingWithInstrument;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                errMsg = ex.Message;
                errCode = Convert.ToInt32(new GpibStatus().ThreadError);
            }
            finally
            {
                // The parameters are cleared on every path, just as in the string overload.
                this.ClearParameters();
            }
            return rtn;
        }

        /// <summary>
        /// Polls the instrument to check for the MAV (Message Available) bit in the status byte.
        /// </summary>
        /// <param name="mav">True if the MAV bit is set.</param>
        /// <param name="statusByte">The status byte returned by the instrument.</param>
        /// <param name="errCode">The error code associated with any error.</param>
        /// <param name="errMsg">The error message returned.</param>
        /// <returns>Returns Success = 0  Failure = 1.</returns>
        protected override int PollMav(ref bool mav, ref byte statusByte, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log("PollMav");
            int rtn = 0;
            try
            {
                // The serial poll result is narrowed to a byte. MAV is true when any bit of
                // MavMask is set in it.
                statusByte = Convert.ToByte(this._board.SerialPoll(new Address(gpibAddress, gpibSecondaryAddress)));
                mav = ((statusByte & this.MavMask) != 0);
                LogHelper.CommLogger?.Log($"Mav: {mav}");
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                errCode = Convert.ToInt32(gex.ErrorCode);
                // EABO is reported as a Timeout with a fixed message, and all other GPIB errors
                // pass on the library message.
                if (gex.ErrorCode == GpibError.EABO)
                {
                    rtn = (int)TestResult.Timeout;
                    errMsg = "Serial poll timeout";
                }
                else
                {
                    errMsg = gex.Message;
                    rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                errMsg = ex.Message;
                errCode = Convert.ToInt32(new GpibStatus().ThreadError);
            }
            return rtn;
        }

        /// <summary>
        /// Reads bytes from the instrument.
        /// </summary>
        /// <param name="arr">Returns the bytes read.</param>
        /// <param name="eoi">Returns True if EOI is true.</param>
        /// <param name="errCode">The error code associated with any error.</param>
        /// <param name="errMsg">The error message returned.</param>
        /// <returns>Returns Success = 0  Failure = 1.</returns>
        protected override int ReceiveByteArray(ref byte[] arr, ref bool eoi, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"ReceiveByteArray: board: {this._board} device: {this._device}");
            int rtn = 0;
            try
            {
                KeyValuePair<string, object> param = this.Parameters.FirstOrDefault(x => x.Key.Equals("TerminationByte", StringComparison.CurrentCultureIgnoreCase));
                // A value of -1 means no termination byte was given, and any negative value reads
                // without one. A non-numeric value also counts as not given.
                int terminationByte = -1;
                if (!string.IsNullOrWhiteSpace(param.Key) && Int32.TryParse(string.Format("{0}", param.Value), out int tmpTermByte))
                {
                    terminationByte = tmpTermByte;
                }
                LogHelper.CommLogger?.Log($"TerminationByte: {terminationByte}");

                if (terminationByte < 0)
                {
                    arr = this._board.ReadByteArray(new Address(this.gpibAddress, this.gpibSecondaryAddress));
                }
                else
                {
                    arr = this._board.ReadByteArray(new Address(this.gpibAddress, this.gpibSecondaryAddress), this._board.DefaultBufferSize, terminationByte);
                }
                GpibStatus gpibStatus = new GpibStatus();
                // EOI is taken from the thread status left by the read just above, so no other NI
                // call may run between the read and this line.
                eoi = ((Convert.ToInt32(gpibStatus.ThreadStatus) & Convert.ToInt32(GpibStatusFlags.End)) != 0);
                LogHelper.CommLogger?.Log($"eoi: {eoi}");
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                // On failure, arr still holds whatever the caller passed in, so the logged text is
                // not data from this read.
                LogHelper.CommLogger?.Log("(Received: '" + Encoding.UTF8.GetString(arr ?? new byte[0]) + "')", LogMessageVerbosity.Normal);

                errCode = Convert.ToInt32(gex.ErrorCode);
                errMsg = gex.Message;
                // EABO counts as a timeout here, the same as in PollMav.
                rtn = (gex.ErrorCode == GpibError.EABO) ? (int)TestResult.Timeout : (int)TestResult.ErrorCommunicatingWithInstrument;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                LogHelper.CommLogger?.Log("(Received: '" + Encoding.UTF8.GetString(arr ?? new byte[0]) + "')", LogMessageVerbosity.Normal);

                rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                errMsg = ex.Message;
                errCode = Convert.ToInt32(new GpibStatus().ThreadError);
            }
            return rtn;
        }

        /// <summary>
        /// Clears the device buffer and stops any pending operations.
        /// </summary>
        /// <param name="errCode">The error code associated with any error.</param>
        /// <param name="errMsg">The error message returned.</param>
        /// <returns>Returns Success = 0  Failure = 1.</returns>
        protected override int ClearPort(ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"ClearPort: board: {this._board} device: {this._device}");
            int rtn = (int)TestResult.Success;
            try
            {
                // This clears the device through the board by address, so it works even when
                // _device is null.
                this._board.Clear(new Address(this.gpibAddress, this.gpibSecondaryAddress));
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                rtn = (int)TestResult.ErrorCommunicatingWithInstrument;
                errMsg = ex.Message + "\r\nCannot clear device";
            }
            return rtn;
        }

        internal override bool ConfigureAttributes(IInterfaceSettings settings)
        {
            // do nothing
            return true;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Configures the specified NI-488.2 attribute for a GPIB board.
        /// </summary>
        /// <param name="option">The option to set.</param>
        /// <param name="value">The value to set the option to.</param>
        internal void ConfigureAttribute(int option, int value)
        {
            // Option and value are passed through to the board unchecked.
            LogHelper.CommLogger?.Log($"ConfigureAttribute: board: {this._board} device: {this._device} option: {option} value: {value}");
            if (this._board == null)
            {
                throw new SelmetraCommException("GPIB board not configured");
            }
            try
            {
                this._board.SetConfigurationOption(option, value);
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Enable remote.
        /// </summary>
        internal void EnableRemote()
        {
            LogHelper.CommLogger?.Log($"EnableRemote: board: {this._board} device: {this._device}");
            if (this._board == null)
            {
                throw new SelmetraCommException("GPIB board not configured");
            }
            try
            {
                this._board.EnableRemote(new Address(this.gpibAddress, this.gpibSecondaryAddress));
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Send a device clear.
        /// </summary>
        internal void SendDeviceClear()
        {
            LogHelper.CommLogger?.Log($"SendDeviceClear: board: {this._board} device: {this._device}");
            // Device-level commands need _device. It stays null when Create found no listener, so
            // these methods throw in that case.
            if (this._device == null)
            {
                throw new SelmetraCommException("Device not configured");
            }
            try
            {
                this._device.Clear();
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Send go to local.
        /// </summary>
        internal void SendGoToLocal()
        {
            LogHelper.CommLogger?.Log($"SendGoToLocal: board: {this._board} device: {this._device}");
            if (this._device == null)
            {
                throw new SelmetraCommException("Device not configured");
            }
            try
            {
                this._device.GoToLocal();
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Send local lockout.
        /// </summary>
        internal void SendLocalLockOut()
        {
            LogHelper.CommLogger?.Log($"SendLocalLockOut: board: {this._board} device: {this._device}");
            if (this._board == null)
            {
                throw new SelmetraCommException("GPIB board not configured");
            }
            try
            {
                this._board.SetRemoteWithLockout(new Address(this.gpibAddress, this.gpibSecondaryAddress));
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Send a trigger.
        /// </summary>
        internal void SendTrigger()
        {
            LogHelper.CommLogger?.Log($"SendTrigger: board: {this._board} device: {this._device}");
            if (this._device == null)
            {
                throw new SelmetraCommException("Device not configured");
            }
            try
            {
                this._device.Trigger();
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Serial polls the device and returns the status byte.
        /// </summary>
        /// <returns>The serial poll byte.</returns>
        internal int SerialPoll()
        {
            LogHelper.CommLogger?.Log($"SerialPoll: board: {this._board} device: {this._device}");
            if (this._board == null)
            {
                throw new SelmetraCommException("GPIB board not configured");
            }
            try
            {
                return (int)this._board.SerialPoll(new Address(this.gpibAddress, this.gpibSecondaryAddress));
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }

        /// <summary>
        /// Serial polls the device with raw bus commands, pausing before serial poll mode is disabled.
        /// </summary>
        /// <param name="delay">The number of milliseconds to pause.</param>
        /// <returns>The serial poll byte.</returns>
        internal int SerialPollSlow(int delay)
        {
            LogHelper.CommLogger?.Log($"SerialPollSlow: board: {this._board} device: {this._device}");
            if (this._board == null)
            {
                throw new SelmetraCommException("GPIB board not configured");
            }
            try
            {
                // REQUEST STATUS
                byte[] cmd1 = { 0x3F, (byte)(0x20 + this.gpibAddress), 0x18 }; //UNL LAD SPE

                // These raw bus commands unlisten all, address the device to talk (0x20 plus the
                // primary address), and enable serial poll. Only the primary address is used in
                // this sequence.
                this._board.SendCommands(cmd1);

                // GET RESPONSE
                byte[] resp = this._board.ReadByteArray(new Address(this.gpibAddress, this.gpibSecondaryAddress), 1, 256);

                // TURN OFF STATUS MODE
                System.Threading.Thread.Sleep(delay);
                // Serial poll is disabled and the device untalked only after the pause. The device
                // is held in poll mode for that time. Any exception before this point leaves the
                // bus in serial poll mode.
                byte[] cmd2 = { 0x19, 0x5F }; //SPD UNT
                this._board.SendCommands(cmd2);

                // The first byte read is the status byte. Reading it throws if nothing came back.
                return resp[0];
            }
            catch (GpibException gex)
            {
                LogHelper.CommLogger?.Log(gex);
                throw new SelmetraCommException(gex);
            }
        }
        #endregion

        #region Private Methods
        private void Create(string name, GpibSettings settings, int bufferSize)
        {
            LogHelper.CommLogger?.Log($"Create: name: {name} settings: {settings} bufferSize: {bufferSize}");
            // port name: name or "GPIBn:xx"
            this.PortName = string.IsNullOrWhiteSpace(name) ? string.Format("GPIB{0}:{1:D2}", settings.BoardNumber, settings.PrimaryAddress) : name;
            this.gpibBoard = settings.BoardNumber;
            this.gpibAddress = (byte)settings.PrimaryAddress;
            // A secondary address is stored with 0x60 added, as the bus expects. For example,
            // secondary 5 is stored as 0x65 (101), and 0 means none.
            this.gpibSecondaryAddress = !settings.HasSecondaryAddress ? (byte)0 : (byte)(settings.SecondaryAddress + 0x60);
            if (this._board == null)
            {
                LogHelper.CommLogger?.Log(string.Format("Creating new GPIB board: {0}", this.gpibBoard));
                this._board = new Board(this.gpibBoard);
            }
            // When no listener is found, the constructor does not throw. It sets LastErrorCode and
            // LastErrorMessage and returns with _device null, while _board is still created.
            if (!this.ListenerExists(this._board, this.gpibAddress, this.gpibSecondaryAddress))
            {
                this.LastErrorCode = (uint)TestResult.ErrorOpeningCommunicationPort;
                // The 0x60 offset is taken back off so the message shows the secondary address as
                // configured.
                string sec = (this.gpibSecondaryAddress == 0) ? string.Empty : string.Format(" (secondary address {0})", this.gpibSecondaryAddress - 0x60);
                this.LastErrorMessage = string.Format("No listener found at address {0}{1} on board {2}.", this.gpibAddress, sec, this.gpibBoard);
                return;
            }
            LogHelper.CommLogger?.Log(String.Format("Creating new GPIB device: Primary Address: {0} Secondary Address: {1}", this.gpibAddress, this.gpibSecondaryAddress));
            this._device = new Device(this.gpibBoard, new Address(this.gpibAddress, this.gpibSecondaryAddress));
            this._device.DefaultBufferSize = bufferSize;
            this._board.DefaultBufferSize = bufferSize;
            // The board number is used as the lock id, so all ports on one board share an
            // interface lock.
            this.InterfaceLockId = gpibBoard;
        }

        /// <summary>
        /// Returns false when the board is null, when the bus scan fails, or when the address is
        /// not found. It throws when an address is out of range.
        /// </summary>
        private bool ListenerExists(Board board, byte primaryAddress, byte secondaryAddress)
        {
            LogHelper.CommLogger?.Log($"ListenerExists: board: ({board}) primaryAddress: {primaryAddress} secondaryAddress: {secondaryAddress}");
            // ListenerExists returns True if the specified device is present on the bus.
            if (board == null)
            {
                return false;
            }
            // validate the primary and secondary addresses
            if ((primaryAddress <= 0) || (primaryAddress > CommunicationConstants.GPIB_ADDRESS_MAX))
            {
                throw new Exception(string.Format("Primary address out of range: {0}", primaryAddress));
            }
            if (secondaryAddress != 0)
            {
                // The range 96 to 126 holds the stored, offset secondary addresses, which are 0 to
                // 30 before the offset.
                if ((secondaryAddress < CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET) || (secondaryAddress > CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET + CommunicationConstants.GPIB_ADDRESS_MAX))
                {
                    throw new Exception(string.Format("Secondary address out of range: {0}", secondaryAddress - 0x60));
                }
            }
            AddressCollection collection;
            try
            {
                //Send the InterFaceClear command to initialize the bus, and address all of the instruments on the bus to a known state.
                LogHelper.CommLogger?.Log("  Sending InterfaceClear command...");
                // The interface clear resets every instrument on this board, not just the target,
                // each time a port is created.
                board.SendInterfaceClear();
                LogHelper.CommLogger?.Log("  Finding listeners...");
                collection = board.FindListeners();
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                return false;
            }
            if (collection != null)
            {
                // GetFullAddress receives -1 when there is no secondary address, so both sides of
                // the comparison are formatted the same way.
                string addressString = Helpers.GpibHelper.GetFullAddress(primaryAddress, (int)((secondaryAddress == 0) ? -1 : secondaryAddress));
                LogHelper.CommLogger?.Log("  Looking for address: " + addressString);
                foreach (object address in collection)
                {
                    // Entries that are not Address objects are skipped.
                    if (address is Address)
                    {
                        Address tmpAddress = (Address)address;
                        string listenerAddressString = Helpers.GpibHelper.GetFullAddress(tmpAddress);
                        LogHelper.CommLogger?.Log(string.Format("  Analyzing listener found: {0} (Pri: {1} Sec: {2})", listenerAddressString, tmpAddress.PrimaryAddress, tmpAddress.SecondaryAddress));
                        if (addressString.Equals(listenerAddressString))
                        {
                            LogHelper.CommLogger?.Log("  Listener found!");
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This rounds a timeout in milliseconds up to the next NI step. For example, 250 gives
        /// T300ms and 1001 gives T3s. Zero or less gives None, and anything above 300000 gives
        /// T1000s.
        /// </summary>
        private TimeoutValue ConvertTimeout(int timeout)
        {
            if (timeout <= 0)
            {
                return TimeoutValue.None;
            }
            else if (timeout <= 1)
            {
                return TimeoutValue.T1ms;
            }
            else if (timeout <= 3)
            {
                return TimeoutValue.T3ms;
            }
            else if (timeout <= 10)
            {
                return TimeoutValue.T10ms;
            }
            else if (timeout <= 30)
            {
                return TimeoutValue.T30ms;
            }
            else if (timeout <= 100)
            {
                return TimeoutValue.T100ms;
            }
            else if (timeout <= 300)
            {
                return TimeoutValue.T300ms;
            }
            else if (timeout <= 1000)
            {
                return TimeoutValue.T1s;
            }
            else if (timeout <= 3000)
            {
                return TimeoutValue.T3s;
            }
            else if (timeout <= 10000)
            {
                return TimeoutValue.T10s;
            }
            else if (timeout <= 30000)
            {
                return TimeoutValue.T30s;
            }
            else if (timeout <= 100000)
            {
                return TimeoutValue.T100s;
            }
            else if (timeout <= 300000)
            {
                return TimeoutValue.T300s;
            }
            else
            {
                return TimeoutValue.T1000s;
            }
        }

        /// <summary>
        /// Ports are counted by board number, the same way CbNotify matches them. Callers
        /// must hold _lockList.
        /// </summary>
        private static int NotifyCount(int boardNumber)
        {
            LogHelper.CommLogger?.Log($"NotifyCount: board: {boardNumber}");
            int count = 0;
            foreach (GpibPort np in _notifyList)
            {
                if (boardNumber == np.gpibBoard)
                {
                    count++;
                }
            }
            return count;
        }
        #endregion
    }
}
