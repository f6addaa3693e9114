/*
 * Turns interface settings into display text, maps interface types to remote-interface values, and
 * checks whether the driver a remote interface needs is installed. The public string methods show
 * the localized none label for null input and otherwise call the private formatters.
 * GetInterfaceString builds the long form and defers to GetAbbreviatedInterfaceString for Manual,
 * unknown types and the serial port name, so the short text is built in one place. The driver
 * checks read flags from the shared CommunicationManager instance.
 */
using System;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using L = Metcal.i18n.L;

using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Communications.Helpers
{
	public static class ExtensionMethods
    {
        /// <summary>
        /// The text comes from the interface's Settings object, so this overload and the
        /// IInterfaceSettings overload give the same result for the same settings.
        /// </summary>
        public static string ToInterfaceString(this ICommunicationInterface commInterface)
        {
            // Null interface or null settings both show the localized "none" text.
            if(commInterface == null || commInterface.Settings == null)
            {
                return L.Instance.__("M_CE_LB_NONE");
            }
            return GetInterfaceString(commInterface.Settings);
        }

        public static string ToInterfaceString(this IInterfaceSettings settings)
        {
            if (settings == null)
            {
                return L.Instance.__("M_CE_LB_NONE");
            }
            return GetInterfaceString(settings);
        }
        /// <summary>
        /// Gives only the short form, without the RS-232 prefix or the verbose GPIB and USBTMC text
        /// that the full form uses.
        /// </summary>
        public static string ToAbbreviatedInterfaceString(this IInterfaceSettings settings)
        {
            if (settings == null)
            {
                return L.Instance.__("M_CE_LB_NONE");
            }
            return GetAbbreviatedInterfaceString(settings);
        }

        public static bool IsRemoteInterfaceDriverInstalled(this RemoteInterface remoteInterface)
        {
            // Serial and the other interface types always report true here.
            if (remoteInterface == RemoteInterface._IEEE488 && !CommunicationManager.Instance.IsGpibDriverInstalled)
            {
               return false;
            }
            else if (remoteInterface == RemoteInterface._USBTMC || remoteInterface == RemoteInterface._VXI11)
            {
                // USBTMC and VXI11 both depend on the VISA driver flag, while GPIB depends only on
                // the GPIB driver flag above.
                if (!CommunicationManager.Instance.IsVisaDriverInstalled)
                    return false;
            }
            return true;
        }

        public static RemoteInterface ToRemoteInterface(this InterfaceType interfaceType)
        {
            // There is no VXI11 case here, so it, Manual and any other type map to None.
            switch (interfaceType)
            {
                case InterfaceType.None:
                    return RemoteInterface.None;
                case InterfaceType.Ieee488:
                    return RemoteInterface._IEEE488;
                case InterfaceType.Rs232:
                    return RemoteInterface._Serial;
                case InterfaceType.Usbtmc:
                    return RemoteInterface._USBTMC;
                default:
                    return RemoteInterface.None;
            }
        }

        private static string GetInterfaceString(IInterfaceSettings settings)
        {
            switch (settings.InterfaceType)
            {
                case InterfaceType.Manual:
                    return GetAbbreviatedInterfaceString(settings);
                case InterfaceType.Ieee488:
                    // The as-casts assume the settings type matches InterfaceType, and a
                    // mismatched object gives a NullReferenceException.
                    return (settings as GpibSettings).ToVerboseString();
                case InterfaceType.Rs232:
                    // For example, serial settings yield "RS-232: " followed by the same port
                    // description that the abbreviated form returns.
                    return "RS-232: " + GetAbbreviatedInterfaceString(settings);
                case InterfaceType.Usbtmc:
                    return (settings as VisaSettings).ToVerboseString();
                default:
                    return GetAbbreviatedInterfaceString(settings);
            }
        }

        private static string GetAbbreviatedInterfaceString(IInterfaceSettings settings)
        {
            switch (settings.InterfaceType)
            {
                case InterfaceType.Manual:
                    return L.Instance.__("Manual");
                case InterfaceType.Ieee488:
                    // The text from GetName is appended directly after "GPIB", with no separator.
                    return "GPIB" + (settings as GpibSettings).GetName();
                case InterfaceType.Rs232:
                    // The SerialPort string is parsed without regard to case, and an unknown name
                    // throws ArgumentException.
                    return ((EnumHelper.GetEnumDescription((MetcalSerialPort)Enum.Parse(typeof(MetcalSerialPort),
                        (settings as SerialSettings).SerialPort, true))));
                case InterfaceType.Usbtmc:
                    // Unlike the long form, USBTMC uses the plain ToString of its settings here.
                    return (settings as VisaSettings).ToString();
                default:
                    // Unknown types get a localized label instead of an exception, and the default
                    // branch of GetInterfaceString also ends up here.
                    return L.Instance.__("UNSUPPORTED_INTERFACE_TYPE");
            }
        }
    }
}
