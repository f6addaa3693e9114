/*
 * Extension methods that translate the program's serial port, terminator and handshake enums into
 * text or System.IO.Ports forms, and back. Port and terminator texts come from per-member
 * attributes read by reflection, falling back to the member name. Handshake options are expressed
 * as single letters (X, H, R, D, N), both in GetHandshakeOptionsString and in
 * ConfigureHandshakeSettings, which hands the letter to CommunicationEnumHelper. Handshake
 * conversion tells DtrDsr apart from None only through the dtrEnable flag.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO.Ports;

using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Settings;

namespace Selmetra.Calibration.Communications.Helpers
{
    public static class CommEnumHelper
    {

        public static String GetPortName(this MetcalSerialPort value)
        {
            // Looks up the enum field named by the value. An undefined value has no such field, so
            // the ?. chain yields null and the value's own text is returned. A member without
            // PortNameAttribute also returns its own name.
            PortNameAttribute[] attributes = value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(PortNameAttribute), false) as PortNameAttribute[];
            return (attributes != null && attributes.Any()) ? attributes.FirstOrDefault()?.Value : value.ToString();
        }

        /// <summary>
        /// Scans the members in declaration order and returns the first match. A member with
        /// PortNameAttribute matches only on that attribute's Value, never on its field name; one
        /// without it matches on its name. Comparison is case-sensitive, and no match throws
        /// ArgumentException for portName.
        /// </summary>
        public static MetcalSerialPort GetMetcalSerialPortFromPortName(this string portName)
        {
            foreach (FieldInfo field in typeof(MetcalSerialPort).GetFields())
            {
	            if (Attribute.GetCustomAttribute(field, typeof(PortNameAttribute)) is PortNameAttribute)
	            {
		            if (((PortNameAttribute) Attribute.GetCustomAttribute(field, typeof(PortNameAttribute))).Value == portName)
		            {
			            return (MetcalSerialPort) field.GetValue(null);
		            }
	            }
	            else if (field.Name == portName)
	            {
		            return (MetcalSerialPort)field.GetValue(null);
	            }
            }

            throw new ArgumentException("Not found.", "portName");
        }

        public static bool IsSpecialSerialPort(this MetcalSerialPort port)
        {
            // True only for values 0x101 through 0x10A inclusive: 0x100 fails the strict lower
            // bound, while 0x10A passes.
            if (((int)port > 0x100) && ((int)port <= 0x10A))
            {
                return true;
            }
            else return false;
        }

        public static String GetTerminatorCharacter(this Terminator value)
        {
            // Uses the same reflection lookup as GetPortName, but with
            // TerminatorCharacterAttribute; members without it return their name.
            TerminatorCharacterAttribute[] attributes = value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(TerminatorCharacterAttribute), false) as TerminatorCharacterAttribute[];
            return (attributes != null && attributes.Any()) ? attributes.FirstOrDefault()?.Value : value.ToString();
        }

        public static string GetHandshakeOptionsString(this HandshakeOptions handshake)
        {
            // Undefined values give an empty string instead of a letter.
            switch (handshake)
            {
                case HandshakeOptions.XOnXOff:
                    return "X";
                case HandshakeOptions.RtsCts:
                    return "H";
                case HandshakeOptions.DtrDsr:
                    return "D";
                case HandshakeOptions.None:
                    return "N";
                case HandshakeOptions.RtsOnOff:
                    return "R";
                default:
                    return String.Empty;
            }
        }

        public static HandshakeOptions GetHandshakeOptions(this Handshake handshake, bool dtrEnable)
        {
            // Handshake.None becomes DtrDsr when dtrEnable is true and None otherwise; unlisted
            // Handshake values fall back to None.
            switch (handshake)
            {
                case Handshake.XOnXOff:
                    return HandshakeOptions.XOnXOff;
                case Handshake.RequestToSend:
                    return HandshakeOptions.RtsCts;
                case Handshake.RequestToSendXOnXOff:
                    return HandshakeOptions.RtsOnOff;
				case Handshake.None:
                    return dtrEnable ? HandshakeOptions.DtrDsr : HandshakeOptions.None;
                default:
                    return HandshakeOptions.None;
            }
        }

        public static Handshake GetHandshake(this HandshakeOptions handshake)
        {
            // This is the reverse of GetHandshakeOptions, except that DtrDsr and None both yield
            // Handshake.None, so the DTR choice is not carried in the result.
            switch (handshake)
            {
                case HandshakeOptions.XOnXOff:
                    return Handshake.XOnXOff;
                case HandshakeOptions.RtsCts:
                    return Handshake.RequestToSend;
                case HandshakeOptions.DtrDsr:
                    return Handshake.None;
                case HandshakeOptions.RtsOnOff:
                    return Handshake.RequestToSendXOnXOff;
                default:
                    return Handshake.None;
            }
        }
        public static bool ConfigureHandshakeSettings(this SerialSettings settings, HandshakeOptions handshake)
        {
            // Returns false for null settings or an undefined option. Otherwise it passes the same
            // letter GetHandshakeOptionsString gives to CommunicationEnumHelper and returns that
            // result.
            if (settings == null)
            {
                return false;
            }
            switch (handshake)
            {
                case HandshakeOptions.XOnXOff:
                    return CommunicationEnumHelper.ConfigureHandshakeSettings(settings, "X");
                case HandshakeOptions.RtsCts:
                    return CommunicationEnumHelper.ConfigureHandshakeSettings(settings, "H");
                case HandshakeOptions.RtsOnOff:
                    return CommunicationEnumHelper.ConfigureHandshakeSettings(settings, "R");
                case HandshakeOptions.DtrDsr:
                    return CommunicationEnumHelper.ConfigureHandshakeSettings(settings, "D");
                case HandshakeOptions.None:
                    return CommunicationEnumHelper.ConfigureHandshakeSettings(settings, "N");
                default:
                    return false;
            }
        }

        public static string GetRemoteInterfaceName(int i)
        {
            RemoteInterface remoteInterface;
            // Casts the int to RemoteInterface and parses its text back. On success it returns
            // EnumHelper's description; a failed parse gives an empty string.
            return Enum.TryParse(((RemoteInterface)i).ToString(), out remoteInterface) ? EnumHelper.GetEnumDescription(remoteInterface) : string.Empty;
        }
    }
}
