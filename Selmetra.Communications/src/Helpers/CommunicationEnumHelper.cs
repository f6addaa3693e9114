/*
 * Converts between System.IO.Ports serial enums and the short text codes in
 * CommunicationConstants, in both directions. The To-string methods let SerialSettings.ToString
 * build a "port:baud,parity,databits,stopbits,handshake" line, and the From-string methods let
 * SerialSettings.ParseSettings read it back. Handshake is the odd one out: one code sets three
 * properties (Handshake, DtrEnable, RtsEnable), so it is written from the enum plus the DTR flag
 * and read back through ConfigureHandshakeSettings, which changes the settings object directly.
 * Unknown input falls back to defaults when reading, and an enum value outside the listed cases
 * becomes an empty string when writing.
 */
using System.IO.Ports;
using Selmetra.Communications.Settings;

namespace Selmetra.Communications.Helpers
{
    public static class CommunicationEnumHelper
    {
        #region Parity
        /// <summary>
        /// Each case takes the first letter of the enum name: None gives "N", Even "E", Odd "O",
        /// Mark "M", Space "S". These match the PARITY_ constants, so GetParityFromString reads the
        /// result back to the same value.
        /// </summary>
        public static string GetParityString(this Parity parity)
        {
            string setting;
            switch (parity)
            {
                case Parity.None:
                    setting = Parity.None.ToString()[0].ToString();
                    break;
                case Parity.Even:
                    setting = Parity.Even.ToString()[0].ToString();
                    break;
                case Parity.Odd:
                    setting = Parity.Odd.ToString()[0].ToString();
                    break;
                case Parity.Mark:
                    setting = Parity.Mark.ToString()[0].ToString();
                    break;
                case Parity.Space:
                    setting = Parity.Space.ToString()[0].ToString();
                    break;
                default:
                    setting = string.Empty;
                    break;
            }
            return setting;
        }

        public static Parity GetParityFromString(string parity)
        {
            Parity setting;
            // Trimmed and upper-cased, so " e " reads as Even. A null argument throws here. Any
            // text that matches no code gives Parity.None rather than an error.
            switch (parity.Trim().ToUpper())
            {
                case CommunicationConstants.PARITY_EVEN:
                    setting = Parity.Even;
                    break;
                case CommunicationConstants.PARITY_NONE:
                    setting = Parity.None;
                    break;
                case CommunicationConstants.PARITY_MARK:
                    setting = Parity.Mark;
                    break;
                case CommunicationConstants.PARITY_ODD:
                    setting = Parity.Odd;
                    break;
                case CommunicationConstants.PARITY_SPACE:
                    setting = Parity.Space;
                    break;
                default:
                    setting = Parity.None;
                    break;
            }
            return setting;
        }

        #endregion

        #region StopBits
        /// <summary>
        /// Returns the constant text for each stop-bit value, for example OnePointFive gives "1.5".
        /// That is the exact text GetStopBitsFromString expects.
        /// </summary>
        public static string GetStopBitsString(this StopBits stopBits)
        {
            string setting;
            switch (stopBits)
            {
                case StopBits.None:
                    setting = CommunicationConstants.STOPBITS_NONE;
                    break;
                case StopBits.One:
                    setting = CommunicationConstants.STOPBITS_ONE;
                    break;
                case StopBits.OnePointFive:
                    setting = CommunicationConstants.STOPBITS_ONEPOINTFIVE;
                    break;
                case StopBits.Two:
                    setting = CommunicationConstants.STOPBITS_TWO;
                    break;
                default:
                    setting = string.Empty;
                    break;
            }
            return setting;
        }

        public static StopBits GetStopBitsFromString(string stopBits)
        {
            // Unsupported stop bit values are set to 1 (the default)
            StopBits setting;
            // The match is on exact trimmed text, so "1.50" or "2.0" fall to the default and read
            // as StopBits.One.
            switch (stopBits.Trim())
            {
                case CommunicationConstants.STOPBITS_NONE:
                    setting = StopBits.None;
                    break;
                case CommunicationConstants.STOPBITS_ONE:
                    setting = StopBits.One;
                    break;
                case CommunicationConstants.STOPBITS_ONEPOINTFIVE:
                    setting = StopBits.OnePointFive;
                    break;
                case CommunicationConstants.STOPBITS_TWO:
                    setting = StopBits.Two;
                    break;
                default:
                    setting = StopBits.One;
                    break;
            }
            return setting;
        }

        #endregion

        #region Handshakes
        /// <summary>
        /// The result depends on dtrEnable only when the handshake is None: None with DTR on gives
        /// "D", and without it gives "N". This mirrors the "D" case in ConfigureHandshakeSettings,
        /// so the pair round-trips.
        /// </summary>
        public static string GetHandshakeString(this Handshake handshake,bool dtrEnable)
        {
            string setting;
            switch (handshake)
            {
                case Handshake.RequestToSend:
                    setting = CommunicationConstants.METCAL_HANDSHAKE_RTSCTS;
                    break;
                case Handshake.RequestToSendXOnXOff:
                    setting = CommunicationConstants.METCAL_HANDSHAKE_RTSONOFF;
                    break;
                case Handshake.XOnXOff:
                    setting = CommunicationConstants.METCAL_HANDSHAKE_XONXOFF;
                    break;
                case Handshake.None:
                    setting = dtrEnable ? CommunicationConstants.METCAL_HANDSHAKE_DTRDSR : CommunicationConstants.METCAL_HANDSHAKE_NONE;
                    break;
                default:
                    setting = string.Empty;
                    break;
            }
            return setting;
        }

        /// <summary>
        /// This function stores the handshake setting and the RTS/DTR settings,
        /// which are derived from the handshake setting
        /// </summary>
        public static bool ConfigureHandshakeSettings(SerialSettings settings, string handshake)
        {
            // Returns false and leaves the settings unchanged on null settings or a blank code.
            // SerialSettings relies on this and sets "N" beforehand, so a bad code keeps that
            // default.
            if (settings == null || string.IsNullOrWhiteSpace(handshake)) return false;
            // The comparison is case-sensitive. SerialSettings upper-cases the code before
            // calling, so "x" from a settings string still reaches the XOnXOff case.
            switch (handshake)
            {
                case CommunicationConstants.METCAL_HANDSHAKE_RTSONOFF:
                    settings.Handshake = Handshake.RequestToSendXOnXOff;
                    settings.DtrEnable = false;
                    settings.RtsEnable = true;
                    break;
                case CommunicationConstants.METCAL_HANDSHAKE_RTSCTS:
                    settings.Handshake = Handshake.RequestToSend;
                    settings.DtrEnable = false;
                    settings.RtsEnable = true;
                    break;
                case CommunicationConstants.METCAL_HANDSHAKE_XONXOFF:
                    settings.Handshake = Handshake.XOnXOff;
                    settings.DtrEnable = false;
                    settings.RtsEnable = false;
                    break;
                case CommunicationConstants.METCAL_HANDSHAKE_DTRDSR:
                    settings.Handshake= Handshake.None;
                    settings.DtrEnable = true;
                    settings.RtsEnable = false;
                    break;
                case CommunicationConstants.METCAL_HANDSHAKE_NONE:
                    settings.Handshake = Handshake.None;
                    settings.DtrEnable = false;
                    settings.RtsEnable = false;
                    break;
                default:
                    return false;
            }
            return true;
        }
        #endregion
    }
}
