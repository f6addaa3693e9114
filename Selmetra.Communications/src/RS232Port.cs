using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Text;
using Selmetra.Calibration.Logger;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using System.Text.RegularExpressions;

namespace Selmetra.Communications
{
    /// <summary>
    /// RS232Port is the communication port class which provides access and control
    /// methods to an RS232 serial communication port.
    /// </summary>
    internal class RS232Port : CommunicationPort
    {
        /// <summary>
        /// Constructor for RS232Port class.
        /// </summary>
        /// <param name="name">The name of the device or port within calibration software.</param>
        /// <param name="settings">Settings used to identify and configure a resource and its attributes.</param>
        public RS232Port(string name, SerialSettings settings)
        {
            Create(name, settings, _defaultBufferSize);
        }
        /// <summary>
        /// Constructor for RS232Port class.
        /// </summary>
        /// <param name="name">The name of the device or port within calibration software.</param>
        /// <param name="settings">Settings used to identify and configure a resource and its attributes.</param>
        /// <param name="bufferSize">The size of the serial internal buffer.</param>
        public RS232Port(string name, SerialSettings settings, int bufferSize)
        {
            Create(name, settings, bufferSize);
        }

        /// <summary>
        /// Sets/gets flag to enable/disable wake-up on data received event
        /// </summary>
        public bool EnableDataReceivedEvent
        {
            get => _enableDataReceivedEvent;
            set
            {
                // The event is attached only on a false-to-true change and detached only on a
                // true-to-false change. Setting the same value twice therefore never adds or
                // removes the handler twice. While the event is on, the longer delays rely on
                // WakeUp to cut the wait short.
                if (!_enableDataReceivedEvent & value)
                {
                    DelayRead = 100;
                    DelayRereadOnTimeout = 100;
                    commPort.DataReceived += DataReceivedHandler;
                    _enableDataReceivedEvent = true;
                }

                if (_enableDataReceivedEvent && !value)
                {
                    DelayRead = 10;
                    DelayRereadOnTimeout = 20;
                    commPort.DataReceived -= DataReceivedHandler;
                    _enableDataReceivedEvent = false;
                }
            }
        }
        /// <summary>
        /// Flushes the read buffer.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool FlushInputBuffer()
        {
            LogHelper.CommLogger?.Log($"FlushInputBuffer: port: {PortName}");

            if (commPort?.IsOpen ?? false)
            {
                // Nothing is discarded if the port is closed or null, yet true is still returned.
                commPort.DiscardInBuffer();
            }
            return true;
        }
        /// <summary>
        /// Sets the read timeout for this instance.
        /// </summary>
        /// <param name="timeout">The read timeout value in milliseconds.</param>
        public override void SetTimeout(int timeout)
        {
            LogHelper.CommLogger?.Log($"SetTimeout: port: {PortName} timeout: {timeout}ms");

            if (commPort == null)
            {
                return;
            }

            // A timeout of 0 means wait forever. SerialPort expresses this as -1, which the read
            // loops test for.
            commPort.ReadTimeout = timeout == 0 ? -1 : timeout;
        }
        /// <summary>
        /// Sets the terminator for the port
        /// </summary>
        /// <param name="terminator">New terminator. Can be up to 8 characters, including escape sequences</param>
        public override void SetTerminator(string terminator)
        {
            LogHelper.CommLogger?.Log($"SetTerminator: port: {PortName} terminator: {ConvertTerminatorToInteger(terminator)}");

            if (commPort == null)
            {
                return;
            }

            // A blank or whitespace terminator switches the read to ending on any control
            // character. NewLine still gets "\n", because SerialPort does not accept an empty
            // NewLine.
            _responseTerminatorUndefined = string.IsNullOrWhiteSpace(terminator);
            // Regex.Unescape turns escape text such as "\\r\\n" into the actual control
            // characters.
            commPort.NewLine = string.IsNullOrWhiteSpace(terminator) ? "\n" : Regex.Unescape(terminator);
        }

        /// <summary>
        /// Dispose the serial port and virtual port
        /// </summary>
        protected override void DisposePort()
        {
            LogHelper.CommLogger?.Log($"DisposePort: port: {PortName}");

            try
            {
                // Failures while closing are logged and swallowed, so disposing never throws from
                // here.
                commPort.Close();
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
            }
        }
        /// <summary>
        /// Write command to port
        /// </summary>
        /// <param name="cmd">Command to be written</param>
        /// <param name="errCode">Returned error code</param>
        /// <param name="errMsg">Returned error message string</param>
        /// <returns>Zero if successful, otherwise an error code</returns>
        protected override int Send(string cmd, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"Send: port: {PortName} command: {cmd}");
            LogHelper.CommLogger?.Log($"  Command bytes: {LogHelper.CommandToHexBytes(cmd)}");

            var result = 0;
            try
            {
                commPort.Write(cmd);
                return result;
            }
            catch (TimeoutException ex)
            {
                LogHelper.CommLogger?.Log(ex);

                // Return code 21 with errCode 1 marks a timeout. Every other failure returns 2
                // with errCode -1 and the exception message.
                result = CommunicationConstants.FCERR_TIMEOUT;
                errCode = 1;
                errMsg = "Write timeout";
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);

                result = 2;
                errCode = -1;
                errMsg = ex.Message;
                return result;
            }
            finally
            {
                // Parameters are cleared after each write, whether it succeeded or failed.
                // Per-command options such as BinaryRead therefore have to be set again before the
                // next send.
                ClearParameters();
            }
        }
        /// <summary>
        /// Write command to port
        /// </summary>
        /// <param name="cmd">Command to be written</param>
        /// <param name="count">Number of bytes to be sent</param>
        /// <param name="errCode">Returned error code</param>
        /// <param name="errMsg">Returned error message string</param>
        /// <returns>Zero if successful, otherwise an error code</returns>
        protected override int Send(byte[] cmd, int count, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"Send: port: {PortName} command: {Encoding.UTF8.GetString(cmd)}");
            LogHelper.CommLogger?.Log($"  Command bytes: {LogHelper.CommandToHexBytes(cmd, count)}");

            var result = 0;
            try
            {
                commPort.Write(cmd, 0, count);
                return result;
            }
            catch (TimeoutException ex)
            {
                LogHelper.CommLogger?.Log(ex);

                result = CommunicationConstants.FCERR_TIMEOUT;
                errCode = 1;
                errMsg = "Write timeout";
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);

                result = 2;
                errCode = -1;
                errMsg = ex.Message;
                return result;
            }
            finally
            {
                ClearParameters();
            }
        }
        /// <summary>
        /// Check whether a message is available in the receive buffer
        /// </summary>
        /// <param name="mav">Returned flag, true if bytes are waiting to be read</param>
        /// <param name="statusByte">Returned serial poll status byte</param>
        /// <param name="errCode">Returned error code</param>
        /// <param name="errMsg">Returned error message string</param>
        /// <returns>Always zero</returns>
        protected override int PollMav(ref bool mav, ref byte statusByte, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"PollMav: port: {PortName}");

            // Only the count of buffered bytes is checked. statusByte and the error outputs are
            // never set here.
            mav = commPort.BytesToRead > 0;
            LogHelper.CommLogger?.Log($"Mav: {mav}");

            return 0;
        }
        /// <summary>
        /// Read a binary block or a terminated response from the port
        /// </summary>
        /// <param name="arr">Return parameter.  Data read from port</param>
        /// <param name="eoi">True if terminator found</param>
        /// <param name="errCode">Returned error code</param>
        /// <param name="errMsg">Returned error message string</param>
        /// <returns>Zero if successful, otherwise an error code</returns>
        protected override int ReceiveByteArray(ref byte[] arr, ref bool eoi, ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"ReceiveByteArray: port: {PortName}");

            var result = 0;
            try
            {
                string final_read_string = string.Empty;

                var parm = Parameters.FirstOrDefault((x) => x.Key.Equals("BinaryRead", StringComparison.CurrentCultureIgnoreCase));
                // The binary path is taken only when a "BinaryRead" parameter exists and parses as
                // true. The key match ignores case, and any other value falls through to the
                // terminated read.
                if (!string.IsNullOrWhiteSpace(parm.Key) && bool.TryParse($"{parm.Value}", out var binaryRead) && binaryRead)
                {
                    // Perform "binary" read
                    
                    LogHelper.CommLogger?.Log("Performing binary read...");

                    var timeout = 1000;
                    var maxBytes = int.MaxValue;

                    parm = Parameters.FirstOrDefault((x) => x.Key.Equals("BinaryReadTimeout", StringComparison.CurrentCultureIgnoreCase));
                    if (!string.IsNullOrWhiteSpace(parm.Key))
                    {
                        // If the value does not parse, TryParse sets timeout to 0, not back to
                        // 1000. The loop then stops at the first 50 ms poll that shows no new
                        // bytes.
                        int.TryParse($"{parm.Value}", out timeout);
                    }

                    LogHelper.CommLogger?.Log($"Binary read timeout: {timeout}...");

                    parm = Parameters.FirstOrDefault((x) => x.Key.Equals("BinaryReadMaxBytes", StringComparison.CurrentCultureIgnoreCase));
                    if (!string.IsNullOrWhiteSpace(parm.Key))
                    {
                        // If the value does not parse, TryParse sets maxBytes to 0. The loop then
                        // stops at once and an empty array is returned.
                        int.TryParse($"{parm.Value}", out maxBytes);
                    }
                    LogHelper.CommLogger?.Log($"Binary read max bytes: {maxBytes}...");

                    var bytesToRead = 0;
                    var sw = new Stopwatch();
                    sw.Start();

                    LogHelper.CommLogger?.Log("Starting binary read...");

                    // The loop ends only when the byte count has not grown for longer than the
                    // timeout, or when the count has reached maxBytes. Each increase restarts the
                    // stopwatch, so a slow but steady stream keeps the read going. The timeout is
                    // measured from the last new byte, not from the start of the read.
                    while (true)
                    {
                        var bytes = commPort.BytesToRead;
                        if (bytes > bytesToRead)
                        {
                            bytesToRead = bytes;
                            sw.Restart();
                        }
                        else if (sw.ElapsedMilliseconds > timeout || bytesToRead >= maxBytes)
                        {
                            break;
                        }

                        Thread.Sleep(50);
                    }

                    sw.Stop();

                    // The loop can stop once the count reaches maxBytes while more bytes are
                    // buffered, so only maxBytes are taken. For example, with 5000 bytes waiting
                    // and maxBytes of 4096, 4096 bytes are read and the other 904 stay in the
                    // buffer unless FlushEnable discards them.
                    var bytesRead = bytesToRead > maxBytes ? maxBytes : bytesToRead;
                    LogHelper.CommLogger?.Log($"Finished binary read: bytes: {bytesRead}");

                    arr = new byte[bytesRead];
                    commPort.Read(arr, 0, bytesRead);
                }
                else
                {
                    // Perform "normal" read
                    
                    LogHelper.CommLogger?.Log($"Performing read one character at a time (using ReadChar(), timeout: {commPort.ReadTimeout}, terminator undefined: {_responseTerminatorUndefined}, NewLine: [{ConvertTerminatorToInteger(commPort.NewLine)}])...");

                    var sw = new Stopwatch();
                    sw.Start();

                    LogHelper.CommLogger?.Log("Waiting for incoming data...");

                    // This waits only until the first byte arrives. With ReadTimeout at -1 it
                    // never gives up on its own. If nothing arrives in time, an empty array is
                    // returned with code 0, not a timeout error.
                    while (commPort.BytesToRead == 0)
                    {
                        if (commPort.ReadTimeout != -1 && sw.ElapsedMilliseconds > commPort.ReadTimeout)
                        {
                            LogHelper.CommLogger?.Log("Timeout period exceeded - no incoming data received");
                            break;
                        }
                    }

                    if (commPort.BytesToRead > 0)
                    {
                        LogHelper.CommLogger?.Log($"Found incoming data ({commPort.BytesToRead} bytes in buffer)...");

                        // The stopwatch is restarted so that the character loop gets a full
                        // ReadTimeout after the first byte, separate from the time spent waiting.
                        sw.Restart();

                        // A ReadTimeout of -1 means no limit, so characters are read until a
                        // terminator or a -1 arrives. ReadChar can also throw TimeoutException on
                        // its own, which is returned as code 21.
                        while (commPort.ReadTimeout == -1 || sw.ElapsedMilliseconds < commPort.ReadTimeout)
                        {
                            var b = commPort.ReadChar();
                            LogHelper.CommLogger?.Log($"Read byte: [{b}]");
                            if (b == -1) break;

                            final_read_string += ((char)b).ToString();

                            // When no terminator is configured, any control character below 32
                            // ends the reply. Otherwise only the first character of NewLine is
                            // compared, so for a two-character terminator such as "\r\n" only '\r'
                            // is matched. One more character is then taken, if one is already
                            // buffered, so that the second character of the pair is kept.
                            if ((_responseTerminatorUndefined && b < 32) || (b == ConvertTerminatorToInteger(commPort.NewLine)))
                            {
                                LogHelper.CommLogger?.Log($"Found terminator character: [{b}] (Still in buffer: {commPort.BytesToRead})");

                                if (commPort.BytesToRead <= 0)
                                {
                                    break;
                                }

                                b = commPort.ReadChar();
                                if (b == -1) break;

                                LogHelper.CommLogger?.Log($"Fetched last character: [{b}]");

                                final_read_string += ((char)b).ToString();
                                break;
                            }
                        }
                    }
                    else
                    {
                        LogHelper.CommLogger?.Log($"No incoming data in buffer!");
                    }

                    sw.Stop();
                    
                    LogHelper.CommLogger?.Log($"Finished read one character at a time: bytes: {final_read_string.Length} response: '{final_read_string}'");

                    arr = new byte[final_read_string.Length];
                    arr = Encoding.UTF8.GetBytes(final_read_string);
                }

                // eoi is set to true on every successful return, whether or not a terminator was
                // actually seen.
                eoi = true;
                // With FlushEnable set, bytes left after the reply are discarded, including any
                // beyond maxBytes in a binary read. This keeps them from being taken as the start
                // of the next reply.
                if (FlushEnable)
                {
                    commPort.DiscardInBuffer();
                }
                return result;
            }
            catch (TimeoutException ex)
            {
                LogHelper.CommLogger?.Log(ex);
                LogHelper.CommLogger?.Log($"(Received: '{Encoding.UTF8.GetString(arr ?? new byte[0])}')", LogMessageVerbosity.Normal);

                result = CommunicationConstants.FCERR_TIMEOUT;
                errCode = 1;
                errMsg = "Read timeout";
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                LogHelper.CommLogger?.Log($"(Received: '{Encoding.UTF8.GetString(arr ?? new byte[0])}')", LogMessageVerbosity.Normal);

                result = 2;
                errCode = -1;
                errMsg = ex.Message;
                return result;
            }
        }
        /// <summary>
        /// Clear the port
        /// </summary>
        /// <param name="errCode">Returned error code</param>
        /// <param name="errMsg">Returned error message string</param>
        protected override int ClearPort(ref int errCode, ref string errMsg)
        {
            LogHelper.CommLogger?.Log($"ClearPort: port: {PortName}");

            try
            {
                // Output is discarded before input. Any failure, including a port that closes at
                // the same moment, is reported as code 2.
                if (commPort?.IsOpen ?? false)
                {
                    commPort.DiscardOutBuffer();
                    commPort.DiscardInBuffer();
                }

                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.CommLogger?.Log(ex);
                errCode = -1;
                errMsg = "Cannot flush buffer";
                return 2;
            }
        }

        /// <summary>
        /// Nothing needs configuring for a serial port.
        /// </summary>
        /// <returns>Always true.</returns>
        internal override bool ConfigureAttributes(IInterfaceSettings settings)
        {
            return true;
        }


        const int _defaultBufferSize = 4096;
        bool _enableDataReceivedEvent = false;
        bool _responseTerminatorUndefined = false;
        protected SerialPort commPort;
        protected string commErr;
        protected int defaultReadTimeout = 5;
        protected int defaultWriteTimeout = 1000;

        /// <summary>
        /// The order matters here. OpenComm needs PortName for its logging. SetTerminator and
        /// SetTimeout need commPort to exist, and they return without doing anything if it is null.
        /// The event comes last, so that the handler is attached to a port that is already open.
        /// </summary>
        void Create(string name, SerialSettings settings, int bufferSize)
        {
            LogHelper.CommLogger?.Log($"Create: port: {name} settings: {settings}");

            InterfaceLockId = -1;
            // If the name is blank, the device name falls back to the hardware port name from the
            // settings.
            PortName = string.IsNullOrWhiteSpace(name) ? settings.SerialPort : name;
            OpenComm(settings, bufferSize);
            SetTerminator(settings.ResponseTerminator);
            SetTimeout(settings.Timeout);
            // This also sets DelayRead and DelayRereadOnTimeout to 100, because the field starts
            // as false.
            EnableDataReceivedEvent = true;
        }

        /// <summary>
        /// Event handler for port data received event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            WakeUp();
        }

        /// <summary>
        /// Open a serial port
        /// </summary>
        /// <param name="settings">A serial settings structure</param>
        /// <returns>Zero if opened, -1 if the previous connection could not be closed</returns>
        int OpenComm(SerialSettings settings, int bufferSize)
        {
            LogHelper.CommLogger?.Log($"OpenComm: port: {PortName} settings: {settings} bufferSize: {bufferSize}");

            commErr = string.Empty;
            if (commPort == null)
            {
                commPort = new SerialPort();
                // The buffer size is applied only when a new SerialPort is created. On a reopen,
                // the earlier size is kept.
                commPort.ReadBufferSize = bufferSize;
            }
            else
            {
                // An open port must be closed before its settings are changed. If the close fails,
                // the method returns -1 and leaves the old settings in place.
                if (commPort.IsOpen)
                {
                    try
                    {
                        commPort.Close();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.CommLogger?.Log(ex);
                        commErr = ex.Message;
                        return -1;
                    }
                }
            }

            commPort.PortName = settings.SerialPort;
            commPort.BaudRate = settings.BaudRate;
            commPort.Parity = settings.Parity;
            commPort.DataBits = settings.DataBits;
            commPort.StopBits = settings.StopBits;
            commPort.Handshake = settings.Handshake;
            commPort.DtrEnable = settings.DtrEnable;
            commPort.RtsEnable = settings.RtsEnable;

            _responseTerminatorUndefined = string.IsNullOrWhiteSpace(settings.ResponseTerminator);
            commPort.NewLine = _responseTerminatorUndefined ? "\n" : Regex.Unescape(settings.ResponseTerminator);

            // A timeout of zero or below becomes -1 (infinite) for both directions. SerialPort
            // rejects other negative values.
            commPort.WriteTimeout = settings.Timeout <= 0 ? -1 : settings.Timeout;
            commPort.ReadTimeout = settings.Timeout <= 0 ? -1 : settings.Timeout;

            commPort.Open();
            // Both buffers are emptied right after opening, so that bytes left over from before
            // the open are not read as a reply.
            commPort.DiscardOutBuffer();
            commPort.DiscardInBuffer();

            FlushEnable = settings.FlushEnable;
            return 0;
        }
    }
}
