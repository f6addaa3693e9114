/*
 * Holds one instrument connection's settings in a flat form that covers GPIB, serial and VISA
 * fields plus terminators and timeout, and converts them to and from the typed IInterfaceSettings
 * objects. The CommSettings constructor reads an IInterfaceSettings, maps its terminator strings
 * to Terminator values, and copies only the fields that match its InterfaceType.
 * ToInterfaceSettings builds the matching typed object back and reapplies the terminators and
 * timeout. DefaultCommSettings adds lists of allowed choices and, through its InterfaceType
 * constructor, a full set of starting values. ToString gives a short address text for GPIB and
 * serial.
 */
namespace Selmetra.Calibration.Communications
{
    using System;
    using System.Collections.Generic;
    using Selmetra.Communications.Helpers;
    using Selmetra.Calibration.Communications.Helpers;
    using System.IO.Ports;
    using Selmetra.Calibration.Communications;
    using Selmetra.Communications.Settings;
    using Selmetra.Communications.Interfaces;
    using Selmetra.Communications.Enumerations;
    using Selmetra;

    /// <summary>
    /// Adds choice lists for pickers. The property initializers create the lists, so the
    /// parameterless constructor leaves them empty rather than null and sets no defaults.
    /// </summary>
    public class DefaultCommSettings : CommSettings
    {
        public List<InterfaceType> SupportedInterfaceTypes { get; set; } = new List<InterfaceType>();
        public List<Terminator> SupportedCommandTerminators { get; set; } = new List<Terminator>();
        public List<Terminator> SupportedResponseTerminators { get; set; } = new List<Terminator>();
        public List<BaudRate> SupportedBaudRates { get; set; } = new List<BaudRate>();
        public List<Parity> SupportedParities { get; set; } = new List<Parity>();
        public List<DataBits> SupportedDataBits { get; set; } = new List<DataBits>();
        public List<StopBits> SupportedStopBits { get; set; } = new List<StopBits>();
        public List<HandshakeOptions> SupportedHandshakeOptions { get; set; } = new List<HandshakeOptions>();

        public DefaultCommSettings() { }

        /// <summary>
        /// Fills defaults for every interface type, not just the one given, so changing
        /// InterfaceType later still finds values. These are GPIB board 0, primary address 1 and no
        /// secondary; serial at 9600 baud with no parity, eight data bits, one stop bit and no
        /// handshake; LF terminators; and a Timeout of 2000.
        /// </summary>
        public DefaultCommSettings(InterfaceType interfaceType)
        {
            this.InterfaceType = interfaceType;

            // TCPIP is offered here, but ToInterfaceSettings has no TCPIP case and returns null
            // for it.
            this.SupportedInterfaceTypes.Add(InterfaceType.TCPIP);
            this.SupportedInterfaceTypes.Add(InterfaceType.GPIB);
            this.SupportedInterfaceTypes.Add(InterfaceType.Serial);
            this.SupportedInterfaceTypes.Add(InterfaceType.VISA);

            this.BoardNumber = 0;
            this.PrimaryAddress = 1;
            this.SecondaryAddress = 0;
            this.HasSecondaryAddress = false;
            this.Is4882Compliant = false;

            this.SerialPort = CommEnumHelper.GetPortName(MetcalSerialPort.COM1);
            this.BaudRate = BaudRate._9600;
            this.Parity = Parity.None;
            this.DataBits = DataBits.Eight;
            this.StopBits = StopBits.One;
            this.HandShake = HandshakeOptions.None;

            this.SupportedBaudRates.Add(BaudRate._50);
            this.SupportedBaudRates.Add(BaudRate._75);
            this.SupportedBaudRates.Add(BaudRate._110);
            this.SupportedBaudRates.Add(BaudRate._134);
            this.SupportedBaudRates.Add(BaudRate._150);
            this.SupportedBaudRates.Add(BaudRate._200);
            this.SupportedBaudRates.Add(BaudRate._300);
            this.SupportedBaudRates.Add(BaudRate._600);
            this.SupportedBaudRates.Add(BaudRate._1200);
            this.SupportedBaudRates.Add(BaudRate._1800);
            this.SupportedBaudRates.Add(BaudRate._2000);
            this.SupportedBaudRates.Add(BaudRate._2400);
            this.SupportedBaudRates.Add(BaudRate._3600);
            this.SupportedBaudRates.Add(BaudRate._4800);
            this.SupportedBaudRates.Add(BaudRate._7200);
            this.SupportedBaudRates.Add(BaudRate._9600);
            this.SupportedBaudRates.Add(BaudRate._19200);
            this.SupportedBaudRates.Add(BaudRate._28800);
            this.SupportedBaudRates.Add(BaudRate._38400);
            this.SupportedBaudRates.Add(BaudRate._56000);
            this.SupportedBaudRates.Add(BaudRate._57600);
            this.SupportedBaudRates.Add(BaudRate._115200);
            this.SupportedBaudRates.Add(BaudRate._128000);
            this.SupportedBaudRates.Add(BaudRate._230400);
            this.SupportedBaudRates.Add(BaudRate._256000);

            this.SupportedParities.Add(Parity.None);
            this.SupportedParities.Add(Parity.Odd);
            this.SupportedParities.Add(Parity.Even);
            this.SupportedParities.Add(Parity.Mark);
            this.SupportedParities.Add(Parity.Space);

            this.SupportedDataBits.Add(DataBits.Five);
            this.SupportedDataBits.Add(DataBits.Six);
            this.SupportedDataBits.Add(DataBits.Seven);
            this.SupportedDataBits.Add(DataBits.Eight);

            this.SupportedStopBits.Add(StopBits.One);
            this.SupportedStopBits.Add(StopBits.Two);

            this.SupportedHandshakeOptions.Add(HandshakeOptions.None);
            this.SupportedHandshakeOptions.Add(HandshakeOptions.XOnXOff);
            this.SupportedHandshakeOptions.Add(HandshakeOptions.RtsOnOff);
            this.SupportedHandshakeOptions.Add(HandshakeOptions.RtsCts);
            this.SupportedHandshakeOptions.Add(HandshakeOptions.DtrDsr);

            this.ResourceId = string.Empty;
            this.CommandTerminator = Terminator.LF;
            this.ResponseTerminator = Terminator.LF;
            this.Timeout = 2000;

            this.SupportedCommandTerminators.Add(Terminator.CR);
            this.SupportedCommandTerminators.Add(Terminator.LF);
            this.SupportedCommandTerminators.Add(Terminator.CRLF);
            this.SupportedCommandTerminators.Add(Terminator.None);
            this.SupportedCommandTerminators.Add(Terminator.Character);

            // Response choices leave out CRLF, which the command list includes, yet the
            // constructor from IInterfaceSettings can still produce CRLF for a response.
            this.SupportedResponseTerminators.Add(Terminator.CR);
            this.SupportedResponseTerminators.Add(Terminator.LF);
            this.SupportedResponseTerminators.Add(Terminator.None);
            this.SupportedResponseTerminators.Add(Terminator.Character);
        }
    }

    /// <summary>
    /// InterfaceType decides which group of fields the conversions and ToString read; the other
    /// groups are kept but ignored.
    /// </summary>
    public class CommSettings
    {
        public InterfaceType InterfaceType { get; set; }

        public Terminator CommandTerminator { get; set; }
        /// <summary>
        /// Holds the raw terminator text only when CommandTerminator is Character; in every other
        /// case the IInterfaceSettings constructor sets it to empty.
        /// </summary>
        public string CommandTerminatorCharacter { get; set; }
        public Terminator ResponseTerminator { get; set; }
        /// <summary>
        /// Same rule as CommandTerminatorCharacter, applied to ResponseTerminator.
        /// </summary>
        public string ResponseTerminatorCharacter { get; set; }

        public int Timeout { get; set; }

        public int BoardNumber { get; set; }
        public int PrimaryAddress { get; set; }
        public int SecondaryAddress { get; set; }
        public bool HasSecondaryAddress { get; set; }
        public bool Is4882Compliant { get; set; }

        public string SerialPort { get; set; }
        public BaudRate BaudRate { get; set; }
        public Parity Parity { get; set; }
        public DataBits DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public HandshakeOptions HandShake { get; set; }

        public string ResourceId { get; set; }

        public CommSettings() { }

        /// <summary>
        /// With null input it returns at once, leaving enums at their zero values and strings null.
        /// Terminators and Timeout are copied for every type, and interface-specific fields only
        /// when the runtime type matches InterfaceType.
        /// </summary>
        public CommSettings(IInterfaceSettings settings)
        {
            if (settings == null) return;

            // The case labels are verbatim strings, so they match the escaped two-character text,
            // such as a backslash followed by r, and not a control character. Any other text,
            // including null because no label matches it, becomes Character.
            switch (settings.CommandTerminator)
            {
                case @"\r":
                    this.CommandTerminator = Terminator.CR;
                    break;
                case @"\n":
                    this.CommandTerminator = Terminator.LF;
                    break;
                case @"\r\n":
                    this.CommandTerminator = Terminator.CRLF;
                    break;
                case "":
                    this.CommandTerminator = Terminator.None;
                    break;
                default:
                    this.CommandTerminator = Terminator.Character;
                    break;
            }
            // Example: a terminator text of ";" gives Character and keeps ";" here, while the text
            // \n gives LF and leaves this field empty.
            this.CommandTerminatorCharacter = this.CommandTerminator == Terminator.Character ? settings.CommandTerminator : string.Empty;

            switch (settings.ResponseTerminator)
            {
                case @"\r":
                    this.ResponseTerminator = Terminator.CR;
                    break;
                case @"\n":
                    this.ResponseTerminator = Terminator.LF;
                    break;
                case @"\r\n":
                    this.ResponseTerminator = Terminator.CRLF;
                    break;
                case "":
                    this.ResponseTerminator = Terminator.None;
                    break;
                default:
                    this.ResponseTerminator = Terminator.Character;
                    break;
            }
            this.ResponseTerminatorCharacter = this.ResponseTerminator == Terminator.Character ? settings.ResponseTerminator : string.Empty;

            this.Timeout = settings.Timeout;
            this.InterfaceType = settings.InterfaceType;
            // If InterfaceType says GPIB but the object is not GpibSettings, the address fields
            // keep their defaults, and the same holds for serial and VISA. TCPIP and other types
            // copy nothing beyond terminators and timeout.
            switch (this.InterfaceType)
            {
                case InterfaceType.GPIB:
                    if (settings is GpibSettings gpibSettings)
                    {
                        this.BoardNumber = gpibSettings.BoardNumber;
                        this.PrimaryAddress = gpibSettings.PrimaryAddress;
                        this.SecondaryAddress = gpibSettings.SecondaryAddress;
                        this.HasSecondaryAddress = gpibSettings.HasSecondaryAddress;
                        this.Is4882Compliant = gpibSettings.Is4882Compliant;
                    }
                    break;
                case InterfaceType.Serial:
                    if (settings is SerialSettings serialSettings)
                    {
                        this.SerialPort = serialSettings.SerialPort;
                        // The rate is formatted as text and parsed back as a BaudRate, and text
                        // that fails to parse becomes _9600. DataBits on the next lines works the
                        // same way, with Eight as the fallback.
                        this.BaudRate = Enum.TryParse<BaudRate>($"{serialSettings.BaudRate}", out BaudRate baudRate) ? baudRate : BaudRate._9600;
                        this.Parity = serialSettings.Parity;
                        this.DataBits = Enum.TryParse<DataBits>($"{serialSettings.DataBits}", out DataBits dataBits) ? dataBits : DataBits.Eight;
                        this.StopBits = serialSettings.StopBits;
                        // Handshake and DtrEnable are folded into one HandshakeOptions value.
                        // ToInterfaceSettings passes it back through ConfigureHandshakeSettings.
                        this.HandShake = CommEnumHelper.GetHandshakeOptions(serialSettings.Handshake, serialSettings.DtrEnable);
                    }
                    break;
                case InterfaceType.VISA:
                    if (settings is VisaSettings visaSettings)
                    {
                        this.ResourceId = visaSettings.ResourceId;
                    }
                    break;
            }


        }

        /// <summary>
        /// Uses the stored InterfaceType. With the defaults, GPIB gives "0:1" (board 0, primary 1)
        /// and leaves out the secondary address. Serial joins the port with the numeric rate and
        /// data bits and the helper strings for parity, stop bits and handshake. Every other type
        /// gives an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (this.InterfaceType)
            {
                case InterfaceType.GPIB:
                    return $"{this.BoardNumber}:{this.PrimaryAddress}";
                case InterfaceType.Serial:
                    return $"{this.SerialPort}:{(int)this.BaudRate},{this.Parity.GetParityString()},{(int)this.DataBits},{this.StopBits.GetStopBitsString()},{this.HandShake.GetHandshakeOptionsString()}";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Formats like ToString but for the given type, so one object can be shown as GPIB or
        /// serial whatever its stored InterfaceType.
        /// </summary>
        public string ToString(InterfaceType interfaceType)
        {
            switch (interfaceType)
            {
                case InterfaceType.GPIB:
                    return $"{this.BoardNumber}:{this.PrimaryAddress}";
                case InterfaceType.Serial:
                    return $"{this.SerialPort}:{(int)this.BaudRate},{this.Parity.GetParityString()},{(int)this.DataBits},{this.StopBits.GetStopBitsString()},{this.HandShake.GetHandshakeOptionsString()}";
                default:
                    return String.Empty;
            }
        }


        /// <summary>
        /// Converts using the stored InterfaceType.
        /// </summary>
        public IInterfaceSettings ToInterfaceSettings()
        {
            return this.ToInterfaceSettings(this.InterfaceType);
        }

        /// <summary>
        /// Builds a new typed object for the requested type from the flat fields. TCPIP, and any
        /// type without a case, returns null and skips the terminator and timeout step.
        /// </summary>
        public IInterfaceSettings ToInterfaceSettings(InterfaceType interfaceType)
        {
            IInterfaceSettings settings = null;
            switch (interfaceType)
            {
                case InterfaceType.GPIB:
                    settings = new GpibSettings
                    {
                        BoardNumber = this.BoardNumber,
                        PrimaryAddress = this.PrimaryAddress,
                        SecondaryAddress = this.SecondaryAddress,
                        HasSecondaryAddress = this.HasSecondaryAddress,
                        Is4882Compliant = this.Is4882Compliant
                    };
                    break;
                case InterfaceType.Serial:
                    // The handshake is applied after creation through ConfigureHandshakeSettings,
                    // not in the initializer.
                    settings = new SerialSettings
                    {
                        SerialPort = this.SerialPort,
                        BaudRate = (int)this.BaudRate,
                        Parity = this.Parity,
                        DataBits = (int)this.DataBits,
                        StopBits = this.StopBits
                    };
                    ((SerialSettings)settings).ConfigureHandshakeSettings(this.HandShake);
                    break;
                case InterfaceType.VISA:
                    settings = new VisaSettings
                    {
                        ResourceId = this.ResourceId
                    };
                    break;
            }
            if (settings != null)
            {
                // Character writes the stored raw text back, and any other value is turned into
                // text by GetTerminatorCharacter.
                settings.CommandTerminator = this.CommandTerminator == Terminator.Character ? this.CommandTerminatorCharacter : this.CommandTerminator.GetTerminatorCharacter();
                settings.ResponseTerminator = this.ResponseTerminator == Terminator.Character ? this.ResponseTerminatorCharacter : this.ResponseTerminator.GetTerminatorCharacter();
                settings.Timeout = this.Timeout;
            }
            return settings;
        }
    }
}
