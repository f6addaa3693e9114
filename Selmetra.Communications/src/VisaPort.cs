/*
 * Wraps a VISA instrument session as a CommunicationPort by calling into VisaDll for opening,
 * reading, writing, serial polling, clearing and attribute access. Create opens one
 * resource-manager session held in a static field and shared by every instance, then opens this
 * instance's device handle (deviceId), sizes the receive buffer and applies the terminator and
 * timeout. Every I/O method translates a raw VISA status into an ErrorCodes value plus errCode and
 * errMsg, and returns 0 on success. SetTerminator and SetTimeout cache the last value applied, so
 * repeated calls with the same value do not touch the device. DisposePort must run last: it
 * unhooks service-request notification before closing the handle.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Selmetra.Calibration.Logger;
using NationalInstruments.Visa;

namespace Selmetra.Communications
{
   internal class VisaPort : CommunicationPort
   {
      /// <summary>
      /// 32768 bytes; a reply longer than the buffer comes back in pieces, each ending with
      /// VI_SUCCESS_MAX_CNT and eoi false.
      /// </summary>
      const int _defaultBufferSize = 32 * 1024;

      // Error codes
      private const int VI_HNDLR = 2; // 'VI_INTR_HANDLER'
      /// <summary>
      /// Keeps the low 16 bits of a status for errCode; for example VI_ERROR_TMO &amp; 0xffff gives
      /// 0x15, which is 21.
      /// </summary>
      private const uint VI_errmask = 0xffff;
      private const uint VI_SUCCESS_TERM_CHAR = 0x3FFF0005;
      private const uint VI_SUCCESS_MAX_CNT = 0x3FFF0006;
      private const uint VI_ATTR_SEND_END_EN = 0x3FFF0016;
      private const uint VI_ATTR_TERMCHAR = 0x3FFF0018;
      private const uint VI_ATTR_TMO_VALUE = 0x3FFF001A;
      private const uint VI_ATTR_IO_PROT = 0x3FFF001C;
      private const uint VI_ATTR_ASRL_BAUD = 0x3FFF0021;
      private const uint VI_ATTR_ASRL_DATA_BITS = 0x3FFF0022;
      private const uint VI_ATTR_ASRL_PARITY = 0x3FFF0023;
      private const uint VI_ATTR_ASRL_STOP_BITS = 0x3FFF0024;
      private const uint VI_ATTR_ASRL_FLOW_CNTRL = 0x3FFF0025;
      private const uint VI_ATTR_SUPPRESS_END_EN = 0x3FFF0036;
      private const uint VI_ATTR_TERMCHAR_EN = 0x3FFF0038;
      private const uint VI_ATTR_ASRL_AVAIL_NUM = 0x3FFF00AC;
      private const uint VI_ATTR_ASRL_CTS_STATE = 0x3FFF00AE;
      private const uint VI_ATTR_ASRL_DCD_STATE = 0x3FFF00AF;
      private const uint VI_ATTR_ASRL_DSR_STATE = 0x3FFF00B1;
      private const uint VI_ATTR_ASRL_DTR_STATE = 0x3FFF00B2;
      private const uint VI_ATTR_ASRL_END_IN = 0x3FFF00B3;
      private const uint VI_ATTR_ASRL_END_OUT = 0x3FFF00B4;
      private const uint VI_ATTR_ASRL_REPLACE_CHAR = 0x3FFF00BE;
      private const uint VI_ATTR_ASRL_RI_STATE = 0x3FFF00BF;
      private const uint VI_ATTR_ASRL_RTS_STATE = 0x3FFF00C0;
      private const uint VI_ATTR_ASRL_XON_CHAR = 0x3FFF00C1;
      private const uint VI_ATTR_ASRL_XOFF_CHAR = 0x3FFF00C2;
      private const uint VI_ATTR_INTF_TYPE = 0x3FFF0171;
      private const uint VI_EVENT_SERVICE_REQ = 0x3FFF200B;
      /// <summary>
      /// Statuses compared as uint that are at or above this value are treated as failures;
      /// completion codes such as VI_SUCCESS_TERM_CHAR lie below it.
      /// </summary>
      private const uint VI_ERROR = 0xBFFF0000;
      private const uint VI_ATTR_RSRC_CLASS = 0xBFFF0001;
      private const uint VI_ATTR_RSRC_NAME = 0xBFFF0002;
      private const uint VI_ERROR_TMO = 0xBFFF0015;
      private const uint VI_ERROR_NLISTENERS = 0xBFFF005F;
      private const uint VI_ERROR_RSRC_NFOUND = 0xBFFF0011;
      private const uint VI_ERROR_INV_OBJECT = 0xBFFF000E;
      private const uint VI_ERROR_INV_PARAMETER = 0xBFFF0078;
      private const uint VI_ERROR_CONN_LOST = 0xBFFF00A6;
      /// <summary>
      /// Passed as the access mode to viOpen in Create.
      /// </summary>
      private const int VI_LOAD_CONFIG = 4;
      /// <summary>
      /// Used for VI_ATTR_ASRL_END_IN on ASRL ports when no terminator is set, and for
      /// VI_ATTR_ASRL_END_OUT on every serial configuration.
      /// </summary>
      private const int VI_ASRL_END_NONE = 0;
      private const int VI_ASRL_END_TERMCHAR = 2;
      #region Fields
      /// <summary>
      /// Receive buffer reused by every ReceiveByteArray call; each reply is copied out of it, so
      /// callers never hold a reference to it.
      /// </summary>
      private byte[] _buffer;
      /// <summary>
      /// Passed by ref to both viInstallHandler and viUninstallHandler, so the same field pairs the
      /// two calls.
      /// </summary>
      private int _userHandle;
      /// <summary>
      /// Holds the callback for as long as the handler is installed, so the delegate stays
      /// reachable while native code can still call it.
      /// </summary>
      private VisaDll.NotifyCallback _cbDelegate;
      /// <summary>
      /// Tracks whether the service-request handler is installed; the EnableNotify setter uses it
      /// so that repeated on or off requests do nothing.
      /// </summary>
      private bool _enableNotify;
      private bool _clearOnStartup;

      // No way to inspect current terminator or timeout setting. So we keep track of it.
      private int _currentTerminator = int.MinValue;
      /// <summary>
      /// Starts at int.MinValue, like _currentTerminator, so the first SetTimeout or SetTerminator
      /// call always writes the attribute.
      /// </summary>
      private int _currentTimeout = int.MinValue;
      /// <summary>
      /// Static resource-manager handle shared by all instances; 0 means it is not yet open, and
      /// Create opens it once.
      /// </summary>
      protected static int session;
      /// <summary>
      /// This instance's device handle from viOpen; DisposePort resets it to 0 after closing so a
      /// second dispose skips viClose.
      /// </summary>
      protected int deviceId;
      #endregion

      /// <summary>
      /// Configures or initializes a new instance of the VisaPort class
      /// </summary>
      /// <param name="name">The Port Name</param>
      /// <param name="settings">Serial settings object with the configuration of the port</param>
      public VisaPort(string name, VisaSettings settings)
      {
         // All set-up lives in Create, so both constructors open the device and can throw
         // SelmetraCommException.
         Create(name, settings, _defaultBufferSize);
      }

      /// <summary>
      /// Configures or initializes a new instance of the VisaPort class
      /// </summary>
      /// <param name="name">The Port Name</param>
      /// <param name="settings">Serial settings object with the configuration of the port</param>
      /// <param name="bufferSize">sets the read buffer size</param>
      public VisaPort(string name, VisaSettings settings, int bufferSize)
      {
         // bufferSize becomes the largest number of bytes a single viRead can return.
         Create(name, settings, bufferSize);
      }

      #region Properties
      /// <inheritdoc />
      public int BufferSize
      {
         get
         {
            return _buffer.Length;
         }

         set
         {
            // Allocates a fresh array, discarding any data held in the old one.
            _buffer = new byte[value];
         }
      }

      /// <inheritdoc />
      public uint IOTimeout
      {
         get
         {
            const uint attribute = VI_ATTR_TMO_VALUE;
            uint returnValue;

            // Reads VI_ATTR_TMO_VALUE straight from the device and throws when the status is
            // non-zero, including completion codes.
            var error = GetAttribute(attribute, out returnValue);

            if (error != 0)
            {
               throw new SelmetraCommException("Error getting timeout value") { ErrorCode = error };
            }

            return returnValue;
         }

         set
         {
            // Writes straight through and does not update _currentTimeout, which SetTimeout
            // compares against before it writes.
            uint attribute = VI_ATTR_TMO_VALUE;

            var error = SetAttribute(attribute, value);

            if (error != 0)
            {
               throw new SelmetraCommException("Error setting timeout value") { ErrorCode = error };
            }
         }
      }

      /// <inheritdoc />
      public override bool EnableNotify
      {
         get
         {
            return _enableNotify;
         }

         set
         {
            // Turn on
            if (!_enableNotify && value)
            {
               // Installs the handler first and enables the event second; turning off runs the
               // reverse order. Return statuses are not checked, and _enableNotify flips either
               // way.
               _cbDelegate = CbNotify;
               VisaDll.viInstallHandler(deviceId, VI_EVENT_SERVICE_REQ, _cbDelegate, ref _userHandle);
               // VI_HNDLR selects callback delivery, so service requests arrive through CbNotify.
               VisaDll.viEnableEvent(deviceId, VI_EVENT_SERVICE_REQ, VI_HNDLR, 0);
               _enableNotify = true;
            }

            // Turn off
            if (_enableNotify && !value)
            {
               // Disabling before uninstalling keeps events from reaching a handler that is being
               // removed.
               VisaDll.viDisableEvent(deviceId, VI_EVENT_SERVICE_REQ, VI_HNDLR);
               VisaDll.viUninstallHandler(deviceId, VI_EVENT_SERVICE_REQ, _cbDelegate, ref _userHandle);
               _enableNotify = false;
            }
         }
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Sets the specified VISA attribute.
      /// </summary>
      /// <param name="attribute">The Attribute to set.</param>
      /// <param name="attrState">The Attribute Value.</param>
      public uint SetAttribute(uint attribute, int attrState)
      {
         LogHelper.CommLogger?.Log($"SetAttribute (int): device: {deviceId} attribute: {attribute} attrState: {attrState}");

         // Returns the raw VISA status, 0 on success, and does not throw; callers decide what
         // counts as failure.
         return VisaDll.viSetAttribute_Int32(deviceId, attribute, attrState);
      }

      /// <summary>
      /// Sets the specified VISA attribute.
      /// </summary>
      /// <param name="attribute">The Attribute to set.</param>
      /// <param name="attrState">The Attribute Value.</param>
      public uint SetAttribute(uint attribute, uint attrState)
      {
         LogHelper.CommLogger?.Log($"SetAttribute (unit): device: {deviceId} attribute: {attribute} attrState: {attrState}");
         
         return VisaDll.viSetAttribute_UInt32(deviceId, attribute, attrState);
      }

      /// <summary>
      /// Gets the specified VISA attribute.
      /// </summary>
      /// <param name="attribute">The Attribute to get.</param>
      /// <param name="attrState">The Attribute Value.</param>
      public uint GetAttribute(uint attribute, out int attrState)
      {
         LogHelper.CommLogger?.Log($"GetAttribute (int): device: {deviceId} attribute: {attribute}");
         // The out value is only meaningful when the returned status is 0.
         return VisaDll.viGetAttribute_Int32(deviceId, attribute, out attrState);
      }

      /// <summary>
      /// Gets the specified VISA attribute.
      /// </summary>
      /// <param name="attribute">The Attribute to get.</param>
      /// <param name="attrState">The Attribute Value.</param>
      public uint GetAttribute(uint attribute, out uint attrState)
      {
         LogHelper.CommLogger?.Log($"GetAttribute (uint): device: {deviceId} attribute: {attribute}");
         
         return VisaDll.viGetAttribute_UInt32(deviceId, attribute, out attrState);
      }
      #endregion

      #region Protected Methods
      /// <summary>
      /// Returns true without touching the device.
      /// </summary>
      public override bool FlushInputBuffer()
      {
         // flush implicit with receive call
         return true;
      }

      /// <Inheritdoc />
      public override void SetTerminator(string terminator)
      {
         int term;

         term = ConvertTerminatorToInteger(terminator);

         LogHelper.CommLogger?.Log($"SetTerminator: device: {deviceId} terminator: {term}");

         // The comparison uses the cache, which is updated before the attributes are written and
         // whose write results are not checked. A repeat call with the same value therefore does
         // nothing, even if an earlier write failed.
         if (term != _currentTerminator)
         {
            _currentTerminator = term;

            // 0 means no terminator: the terminator character is left as it is and end-of-read
            // detection is turned off below.
            if (term != 0)
            {
               // Set terminator
               ConfigureAttribute(VI_ATTR_TERMCHAR, (uint)term);
            }

            // The branch depends on PortName rather than the resource id, so a custom name that
            // does not start with ASRL takes the TERMCHAR_EN branch. For example, "\n" converted
            // to 10 sets TERMCHAR to 10 and END_IN to VI_ASRL_END_TERMCHAR on ASRL.
            if (PortName.StartsWith("ASRL", StringComparison.InvariantCultureIgnoreCase))
            {
               //Use ASRL end result
               ConfigureAttribute(VI_ATTR_ASRL_END_IN, (uint)(term == 0 ? VI_ASRL_END_NONE : VI_ASRL_END_TERMCHAR));
            }
            else
            {
               // use 488.2
               ConfigureAttribute(VI_ATTR_TERMCHAR_EN, (uint)(term == 0 ? 0 : 1));
            }
         }
      }

      /// <inheritdoc />
      public override void SetTimeout(int timeout)
      {
         LogHelper.CommLogger?.Log($"SetTimeout: device: {deviceId} timeout: {timeout}ms");

         // Skips the write when the value is unchanged. The value is passed on in milliseconds; a
         // negative int wraps when cast to uint.
         if (timeout != _currentTimeout)
         {
            _currentTimeout = timeout;

            ConfigureAttribute(VI_ATTR_TMO_VALUE, (uint)timeout);
         }
      }

      /// <inheritdoc />
      protected override void DisposePort()
      {
         LogHelper.CommLogger?.Log($"DisposePort: device: {deviceId}");

         // Turn off notify if it is enabled
         EnableNotify = false;

         // EnableNotify is cleared first so the handler is removed while deviceId is still a valid
         // handle.
         if (deviceId != 0)
         {
            VisaDll.viClose(deviceId);
            deviceId = 0;
         }
      }

      /// <inheritdoc />
      protected override int Send(string cmd, ref int errCode, ref string errMsg)
      {
         LogHelper.CommLogger?.Log($"Send: device: {deviceId} cmd: {cmd}");

         int retCount = 0;
         int retVal = 0;

         // retCount receives the number of bytes actually written.
         var error = VisaDll.viWrite(deviceId, cmd, ref retCount);

         ClearParameters();    // clear the state variables read by CQ spectrum analyzers

         // A short write counts as a failure even when the status is 0; errCode is then 0 and the
         // message ends in "Code: 0".
         var transmitError = (error >= VI_ERROR) || (cmd.Length != retCount);
         var timeout = error == VI_ERROR_TMO;
         var connectionError = error == VI_ERROR_INV_OBJECT ||
                              error == VI_ERROR_INV_PARAMETER ||
                              error == VI_ERROR_CONN_LOST ||
                              error == VI_ERROR_NLISTENERS ||
                              error == VI_ERROR_RSRC_NFOUND;
            
         if (transmitError)
         {
            // errCode carries only the masked low part of the status, while the message below
            // shows the full status in hex.
            errCode = Convert.ToInt32(error & VI_errmask);
            LogHelper.CommLogger?.Log($"errCode: {errCode}");

            // The connection check comes first, so VI_ERROR_NLISTENERS is reported as BusIoError;
            // timeouts come next, and any other failure falls to GenericWriteError.
            if (connectionError)
            {
               retVal = (int)ErrorCodes.BusIoError;
               errMsg = "Invalid VISA session";
            }
            else if (timeout)
            {
               retVal = (int)ErrorCodes.WriteTimeoutException;
               errMsg = " Write timeout";
            }
            else
            {
               retVal = (int)ErrorCodes.GenericWriteError;
               errMsg = " Error in 'viWrite', ";

               if (error == VI_ERROR_NLISTENERS)
               {
                  errMsg += "No listeners detected at this address";
               }
               else
               {
                  errMsg += $"Code: {error:X}";
               }
            }
         }
         return retVal;
      }

      /// <inheritdoc />
      protected override int Send(byte[] cmd, int count, ref int errCode, ref string errMsg)
      {
         // The log line reads cmd[0], so cmd must hold at least one element or an index exception
         // is thrown before anything is written.
         LogHelper.CommLogger?.Log($"Send: device: {deviceId} cmd[0]: {cmd[0]} count: {count}");

         int retCount = 0;
         int retVal = 0;

         var error = VisaDll.viBufWrite(deviceId, cmd, count, ref retCount);

         ClearParameters();    // clear the state variables read by CQ spectrum analyzers

         // Compared with count rather than cmd.Length, so only the first count bytes are sent and
         // checked.
         var transmitError = (error >= VI_ERROR) || (count != retCount);
         var timeout = error == VI_ERROR_TMO;
         var connectionError = error == VI_ERROR_INV_OBJECT ||
                              error == VI_ERROR_INV_PARAMETER ||
                              error == VI_ERROR_CONN_LOST ||
                              error == VI_ERROR_NLISTENERS ||
                              error == VI_ERROR_RSRC_NFOUND;

         if (transmitError)
         {
            errCode = Convert.ToInt32(error & VI_errmask);
            LogHelper.CommLogger?.Log($"errCode: {errCode}");

            if (connectionError)
            {
               retVal = (int)ErrorCodes.BusIoError;
               errMsg = "Invalid VISA session";
            }
            else if (timeout)
            {
               retVal = (int)ErrorCodes.WriteTimeoutException;
               errMsg = " Write timeout";
            }
            else
            {
               retVal = (int)ErrorCodes.GenericWriteError;
               errMsg = " Error in 'viWrite', ";

               if (error == VI_ERROR_NLISTENERS)
               {
                  errMsg += "No listeners detected at this address";
               }
               else
               {
                  errMsg += $"Code: {error:X}";
               }
            }

         }
         return retVal;
      }

      /// <inheritdoc />
      protected override int PollMav(ref bool mav, ref byte statusByte, ref int errCode, ref string errMsg)
      {
         LogHelper.CommLogger?.Log($"PollMav: device: {deviceId}");
         
         short stb = 0;
         int retVal = 0;

         // Reads the status byte through a serial poll; stb is a short and only its low 8 bits are
         // kept.
         var error = VisaDll.viReadSTB(deviceId, ref stb);

         // statusByte and mav are set even when the poll fails, and then come from whatever stb
         // holds.
         statusByte = Convert.ToByte(stb & 0xFF);
         mav = (statusByte & MavMask) != 0;

         LogHelper.CommLogger?.Log($"Mav: {mav}");

         // The flag named timeout is true for any status above VI_ERROR and gates all error
         // reporting; the flag named readError picks the serial-poll timeout branch.
         var timeout = error > VI_ERROR;
         var readError = error == VI_ERROR_TMO;
         var connectionError = error == VI_ERROR_INV_OBJECT ||
                              error == VI_ERROR_INV_PARAMETER ||
                              error == VI_ERROR_CONN_LOST ||
                              error == VI_ERROR_NLISTENERS ||
                              error == VI_ERROR_RSRC_NFOUND;

         // Branches in the same order as Send: connection errors first, then VI_ERROR_TMO, then a
         // generic poll error that includes the full status in hex.
         if (timeout)
         {
            errCode = Convert.ToInt32(error & VI_errmask);
            LogHelper.CommLogger?.Log($"errCode: {errCode}");

            if (connectionError)
            {
               retVal = (int)ErrorCodes.BusIoError;
               errMsg = "Invalid VISA session";
            }
            else if (readError) 
            {
               retVal = (int)ErrorCodes.SerialPollTimeout;
               errMsg = "Serial poll timeout";
            }
            else
            {
               retVal = (int)ErrorCodes.SerialPollError;
               errMsg = $"Serial poll error, code: {error:X}";
            }
         }
         return retVal;
      }

      /// <inheritdoc />
      protected override int ReceiveByteArray(ref byte[] arr, ref bool eoi, ref int errCode, ref string errMsg)
      {
         LogHelper.CommLogger?.Log($"ReceiveByteArray: device: {deviceId}");

         int returnCount = 0;
         int retVal = 0;
            
         // Reads at most _buffer.Length bytes; returnCount receives the number actually read.
         var error = VisaDll.viRead(deviceId, _buffer, _buffer.Length, ref returnCount);


         // Only plain success, VI_SUCCESS_MAX_CNT and VI_SUCCESS_TERM_CHAR count as a good read;
         // any other status, warnings included, is reported as an error.
         var readError = !((error == 0) || (error == VI_SUCCESS_MAX_CNT || error == VI_SUCCESS_TERM_CHAR));
         // eoi is false for VI_SUCCESS_MAX_CNT, which means the buffer filled before the message
         // ended, so the caller must read again for the rest.
         eoi = error == 0 || error == VI_SUCCESS_TERM_CHAR;
         var timeout = error == VI_ERROR_TMO;
         var connectionError = error == VI_ERROR_INV_OBJECT ||
                              error == VI_ERROR_INV_PARAMETER ||
                              error == VI_ERROR_CONN_LOST ||
                              error == VI_ERROR_NLISTENERS ||
                              error == VI_ERROR_RSRC_NFOUND;

         if (readError)
         {
            errCode = Convert.ToInt32(error & VI_errmask);

            LogHelper.CommLogger?.Log($"errCode: {errCode}");

            if (connectionError)
            {
               retVal = (int)ErrorCodes.BusIoError;
               errMsg = "Invalid VISA session";
            }
            else if (timeout)
            {
               retVal = (int)ErrorCodes.ReadTimeoutException;
               errMsg = " Read timeout";
            }
            else
            {
               retVal = (int)ErrorCodes.GenericReadError;
               errMsg = $" Error in 'viRead', code: {error:X}";
            }
         }
         else
         {
            // Copies only the bytes received, so a 5-byte reply into the 32768-byte buffer yields
            // a 5-element array. On error arr is left unchanged.
            arr = new byte[returnCount];
            Array.Copy(_buffer, arr, returnCount);
         }

         return retVal;
      }

      /// <inheritdoc />
      protected override int ClearPort(ref int errCode, ref string errMsg)
      {
         LogHelper.CommLogger?.Log($"ClearPort: device: {deviceId}");

         int retVal = 0;
         var error = VisaDll.viClear(deviceId);

         // Unlike the other methods, any non-zero status, including a completion code, counts as a
         // failure here.
         if (error != 0)
         {
            retVal = (int)ErrorCodes.GenericResetError;
            errCode = Convert.ToInt32(error & VI_errmask);
            errMsg = $"Error in viClear, code: {error:X}";
         }
         return retVal;
      }
      #endregion

      #region Internal Methods

      /// <summary>
      /// Reads the current value first and writes only when it differs, so a matching value costs
      /// one read and no write. Returns false if the read fails, without trying the write.
      /// </summary>
      internal bool ConfigureAttribute(uint attribute, uint attrState)
      {
         LogHelper.CommLogger?.Log($"ConfigureAttribute: device: {deviceId} attribute: {attribute} attrState: {attrState}");

         // Always uses the uint overloads, so int-typed attributes go through the unsigned calls.
         if (GetAttribute(attribute, out uint retVal) != 0)
         {
            return false;
         }

         bool ret = true;

         // When the values already match, the method returns true without calling SetAttribute.
         if (retVal != attrState)
         {
            ret = (SetAttribute(attribute, attrState) == 0);
         }

         return ret;
      }

      /// <summary>
      /// Returns true only when every serial attribute was read and, if needed, written
      /// successfully. The terminator and timeout results are not part of it, and any exception is
      /// logged and turned into false.
      /// </summary>
      internal override bool ConfigureAttributes(IInterfaceSettings settings)
      {
         LogHelper.CommLogger?.Log($"ConfigureAttributes: settings: {settings}");

         try
         {
            var rvalue = true;
            uint retVal;         //Used for Debuggging.

            //
            // Always set termination
            //
            SetTerminator(settings.ResponseTerminator);

            //
            // Always timeout
            //
            SetTimeout(settings.Timeout);

            //
            // Configure serial specific attributes
            //
            if (settings is SerialSettings serialSettings)
            {
               LogHelper.CommLogger?.Log("Configuring Serial attributes...");

               //
               // Configure base serial attributes
               //
               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_BAUD, (uint)serialSettings.BaudRate);
               // &= on bool does not short-circuit, so each later attribute is still attempted
               // after an earlier one fails, and rvalue ends false if any failed.
               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_DATA_BITS, (uint)serialSettings.DataBits);
               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_PARITY, (uint)serialSettings.Parity);

               // Configure Serial 'Stop Bits'
               uint param1;
               // Maps StopBits to the values shown, tenths of a bit per the inline comments; None
               // and any unknown value fall back to 10.
               switch (serialSettings.StopBits)
               {
                  case StopBits.One:
                     param1 = 10; // 1
                     break;

                  case StopBits.OnePointFive:
                     param1 = 15; // 1.5
                     break;

                  case StopBits.Two:
                     param1 = 20; // 2.0
                     break;

                  default: // default
                     param1 = 10; // 1
                     break;
               }

               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_STOP_BITS, param1);

               // Configure Serial 'Handshake'
               switch (serialSettings.Handshake)
               {
                  case Handshake.XOnXOff:
                     param1 = 1;
                     break;   // VI_ASRL_FLOW_XON_XOFF

                  case Handshake.RequestToSend:
                     param1 = 2;
                     break;   // VI_ASRL_FLOW_RTS_CTS

                  case Handshake.RequestToSendXOnXOff:
                     param1 = 3;
                     break;   // VI_ASRL_FLOW_XON_XOFF | VI_ASRL_FLOW_RTS_CTS

                  case Handshake.None:
                     // With no handshake, DtrEnable chooses between 4 and 0; every other unlisted
                     // value gives 0.
                     param1 = serialSettings.DtrEnable ? (uint)4 : 0;   // DtrEnable boolean
                     break;

                  default:
                     param1 = 0;
                     break;
               }

               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_FLOW_CNTRL, param1);

               // Termination
               rvalue &= ConfigureAttribute(VI_ATTR_ASRL_END_OUT, VI_ASRL_END_NONE);
               // For serial ports, output end marking and TERMCHAR_EN are both switched off; read
               // termination stays under VI_ATTR_ASRL_END_IN, set by SetTerminator.
               rvalue &= ConfigureAttribute(VI_ATTR_TERMCHAR_EN, 0);

               // Print Configuration
               if (!rvalue)
               {
                  LogHelper.CommLogger?.Log("Error configuring one or more serial attributes!");
               }

               GetAttribute(VI_ATTR_RSRC_NAME, out retVal);
               GetAttribute(VI_ATTR_INTF_TYPE, out retVal);
               GetAttribute(VI_ATTR_RSRC_CLASS, out retVal);
               GetAttribute(VI_ATTR_SEND_END_EN, out retVal);
               GetAttribute(VI_ATTR_SUPPRESS_END_EN, out retVal);
               GetAttribute(VI_ATTR_ASRL_END_IN, out retVal);
               GetAttribute(VI_ATTR_ASRL_END_OUT, out retVal);
               GetAttribute(VI_ATTR_ASRL_REPLACE_CHAR, out retVal);
               GetAttribute(VI_ATTR_IO_PROT, out retVal);
               GetAttribute(VI_ATTR_ASRL_XON_CHAR, out retVal);
               GetAttribute(VI_ATTR_ASRL_XOFF_CHAR, out retVal);
               GetAttribute(VI_ATTR_ASRL_RTS_STATE, out retVal);
               GetAttribute(VI_ATTR_ASRL_CTS_STATE, out retVal);
               GetAttribute(VI_ATTR_ASRL_DSR_STATE, out retVal);
               GetAttribute(VI_ATTR_ASRL_DTR_STATE, out retVal);
            }

            return rvalue;
         }
         catch (Exception ex)
         {
            // Uses settings.AllSettings in the message; if settings itself is null, this line
            // throws out of the catch.
            LogHelper.CommLogger?.Log($"Error configuring attributes using '{settings.AllSettings}': {ex.Message}");
            return false;
         }
      }

      /// <summary>
      /// Returns the raw VISA status as an int rather than an ErrorCodes value and does not log
      /// failures; statusByte gets the full 16-bit stb, sign-extended.
      /// </summary>
      internal int ReadSTB(ref int statusByte)
      {
         LogHelper.CommLogger?.Log($"ReadSTB: device: {deviceId}");
         
         short tempStb = 0;

         uint err = VisaDll.viReadSTB(deviceId, ref tempStb);

         statusByte = tempStb;
         LogHelper.CommLogger?.Log($"stb: {tempStb}");
         return (int)err;
      }

      #endregion

      /// <summary>
      /// Native callback installed by EnableNotify: it calls WakeUp only for a service request on
      /// this instance's deviceId and returns 0 for every event.
      /// </summary>
      private uint CbNotify(int vid, uint eventType, uint context, ref int userHandle)
      {
         if (vid == deviceId && eventType == VI_EVENT_SERVICE_REQ)
         {
            WakeUp();
         }

         // Sleeps 1 ms on the callback thread before returning, whatever the event.
         Thread.Sleep(1);
         return 0;
      }

      /// <summary>
      /// Order matters here: the resource manager must be open before viOpen, and deviceId must be
      /// valid before BufferSize, SetTerminator and SetTimeout run. Any open or clear failure
      /// throws SelmetraCommException with the raw status as ErrorCode.
      /// </summary>
      private void Create(string name, VisaSettings settings, int bufferSize)
      {
         LogHelper.CommLogger?.Log($"Create: name: {name} settings: {settings} bufferSize: {bufferSize}");

         // Store settings
         PortName = string.IsNullOrWhiteSpace(name) ? settings.ResourceId : name;
         // Passed to viOpen as its open timeout; it is separate from settings.Timeout, which is
         // applied at the end.
         var timeout = 300;

         // Open Visa resource manager session if we need to
         if (session == 0)
         {
            // Runs only while the static session is 0, so only the first instance to get here
            // opens it and later ones reuse it.
            var retVal = VisaDll.viopenDefaultRM(ref session);

            if (retVal >= VI_ERROR)
            {
               throw new SelmetraCommException("Cannot open Visa session") { ErrorCode = retVal };
            }
         }

         // Open Visa address
         var status = VisaDll.viOpen(session, settings.ResourceId, VI_LOAD_CONFIG, timeout, ref deviceId);

         // viOpen always uses settings.ResourceId; name only changes PortName, which SetTerminator
         // checks.
         if (status >= VI_ERROR)
         {
            var msg = $"Could not open Visa device at address {settings.ResourceId}";

            if ((status == VI_ERROR_NLISTENERS) || (status == VI_ERROR_RSRC_NFOUND))
            {
               msg = msg + Environment.NewLine + "No devices detected at this address";
            }

            throw new SelmetraCommException(msg) { ErrorCode = status };
         }

         // Clear the device
         if (_clearOnStartup)
         {
            status = VisaDll.viClear(deviceId);
            if (status >= VI_ERROR)
            {
               var msg = $"Could not clear Visa device at address {settings.ResourceId}";

               if (status == VI_ERROR_NLISTENERS)
               {
                  msg = msg + Environment.NewLine + "No listeners detected at this address";
               }

               throw new SelmetraCommException(msg) { ErrorCode = status };
            }
         }

         // Initial setup
         BufferSize = bufferSize;

         // GPIB resources get a lock id of the board number plus 10, so board 2 gives 12; every
         // other resource type gets -1.
         if (settings.ResourceId.StartsWith("GPIB", StringComparison.InvariantCultureIgnoreCase))
         {
            GpibHelper.ParseGpibAddress(settings.ResourceId, out int board, out byte primary, out byte secondary, out bool use488_2);
            InterfaceLockId = board + 10;
         }
         else
         {
            InterfaceLockId = -1;
         }

         //We need to Negate the Enable Poll if we're using ASRL.
         if (settings.ResourceId.StartsWith("ASRL", StringComparison.InvariantCultureIgnoreCase))
         {
            // Polling is switched off for every resource id that starts with ASRL,
            // case-insensitively.
            EnablePoll = false;
         }

         // Both caches still hold int.MinValue here, so these calls always write the terminator
         // and timeout attributes.
         SetTerminator(settings.ResponseTerminator);
         SetTimeout(settings.Timeout);
      }
   }
}
