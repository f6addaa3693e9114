using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Communications.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SerialSettings = Selmetra.Communications.Settings.SerialSettings;

namespace Selmetra.Calibration.Metcal.Instruments
{
    /// <summary>
    /// Something to convert from a line to a device.
    /// </summary>
    internal static class Conversion
    {
        /// <summary>
        /// These fields hold the state of the conversion in progress. Every ConvertLine call
        /// overwrites them, so only one line can be converted at a time.
        /// </summary>
        private static Device _device;
        private static AuxDevice _auxDevice;
        private static string _line;
        /// <summary>
        /// The parse cursor. NOT_FOUND means nothing is left to read on the line.
        /// SetPrimaryDeviceName always assigns it, so a previous line's value never reaches the
        /// optional steps.
        /// </summary>
        private static int _startIndex = InstrumentConstants.NOT_FOUND;
        /// <summary>
        /// Names must match exactly, case included, after trimming. A match sets IsHidden on the
        /// device; it is still returned.
        /// </summary>
        private static List<string> _hiddenDevices = new List<string>() { "Datron 9500 SG 5030 Emulation", "Selmetra 9500 SG 5030 Emulation" };

        /// <summary>
        /// Determine if the string contains properly formatted JSON
        /// </summary>
        /// <param name="strInput">The string being checked</param>
        /// <returns>True/False, indicating whether the input contains proper json</returns>
        public static bool IsJsonFormat(string strInput)
        {
            MCLogger.Log("Conversion.IsJsonFormat");

            // in case input contain dangling emtpty characters...
            if (string.IsNullOrWhiteSpace(strInput))
            {
                return false;
            }

            strInput = strInput.Trim();

            // the minimum requirement is for it to start/end with over/under mustache or brackets
            if ((strInput.StartsWith("{") && strInput.EndsWith("}")) ||
                (strInput.StartsWith("[") && strInput.EndsWith("]")))
            {
                try
                {
                    var obj = JToken.Parse(strInput);
                    MCLogger.Log("Successfully parsed the input json string", LogVerbosity.Low);

                    return true;
                }
                catch (Exception e)
                {
                    MCLogger.Log(e, true);
                    return false;
                }
            }
            else
            {
                MCLogger.Log("Input did not start/end with brace (object format) or brackets (array format)", LogVerbosity.Low);
                return false;
            }
        }

        /// <summary>
        /// Create a device from a line.
        /// </summary>
        /// <param name="instrumentLine">The raw line for the instrument.</param>
        /// <returns>The instrument created from the line.</returns>
        public static Device ConvertLine(string instrumentLine)
        {
            MCLogger.Log("Conversion.ConvertLine");
            MCLogger.Log($"  line: {instrumentLine}", LogVerbosity.Low);

            if (string.IsNullOrWhiteSpace(instrumentLine))
            {
                return null;
            }

            // Clear the static state between lines before any step runs.
            _line = instrumentLine.Trim();

            if (IsComment())
            {
                return null;
            }

            // The steps run in a fixed order. SetInterfaceType decides HasCommInterface, which
            // SetAddressOrPort, SetAliases and SetPrimaryDeviceName rely on. SetPrimaryDeviceName
            // places _startIndex, where the optional steps begin. An empty or comment line returns
            // null. A line with no colon throws.
            _device = new Device();

            SetInterfaceType();
            SetAddressOrPort();
            SetAliases();
            SetPrimaryDeviceName();

            // Attributes, asset number and aux devices are only parsed when text follows the
            // primary name.
            if (_startIndex != InstrumentConstants.NOT_FOUND)
            {
                SetAttributes();
                SetAssetNumber();
                SetAuxDevices();
            }

            // Manual devices have null InterfaceSettings, so they get no default comm settings.
            if (_device.HasCommInterface)
            {
                CommunicationManager.Instance.ApplyMissingDefaultCommSettings(_device.Name, _device.InterfaceSettings);
            }

            MCLogger.Log($"Converted: {_device.Name}", LogVerbosity.Low);
            return _device;
        }

        /// <summary>
        /// Set this device's auxiliary devices, if any.
        /// </summary>
        /// <remarks>
        /// Further parses the rest of the line for each auxiliary device name.
        /// Each device can have optional attributes and asset numbers.
        /// </remarks>
        private static void SetAuxDevices()
        {
            MCLogger.Log("Conversion.SetAuxDevices");

            SetStartIndex();

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            _device.AuxiliaryDevices = new List<AuxDevice>();

            // Each pass moves _startIndex forward. The loop stops when the line runs out or no
            // further name can be cut.
            while (_startIndex < _line.Length)
            {
                SetAuxDeviceName();

                if (_auxDevice == null)
                {
                    // no more aux devices
                    break;
                }

                SetAttributes(true);
                SetAssetNumber(true);
                SetGroupNumber();

                _device.AuxiliaryDevices.Add(_auxDevice);
            }
        }

        /// <summary>
        /// Set the group number for this auxiliary device, if it exists.
        /// </summary>
        private static void SetGroupNumber()
        {
            MCLogger.Log("Conversion.SetGroupNumber");

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            // Brackets mark a channel or group. Example: "DMM [2]" gives ChannelOrGroup "2".
            int start = _line.IndexOf('[', _startIndex);
            if (start == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            int end = _line.IndexOf(']', _startIndex);

            // make sure the next positions are not attributes or Asset numbers
            int nextComma = _line.IndexOf(',', _startIndex);

            // A comma before the closing bracket means the bracket belongs to a later aux device,
            // so it is left alone.
            if (nextComma == InstrumentConstants.NOT_FOUND || nextComma > end)
            {
                var group = _line.Substring(start + 1, end - (start + 1));
                _auxDevice.ChannelOrGroup = group.Trim();
                // The cursor rests on ']'. SetStartIndex skips it on the next step.
                _startIndex = end;
            }
        }

        /// <summary>
        /// Parse the rest of the line for attributes, if any exist
        /// </summary>
        /// <remarks>
        /// Attributes are optional and can be used in calibration.
        /// </remarks>
        /// <param name="isAuxDevice">Are we setting attribute for the main device, or an aux device?</param>
        private static void SetAttributes(bool isAuxDevice = false)
        {
            MCLogger.Log("Conversion.SetAttributes");
            MCLogger.Log($"  AuxDevice: {isAuxDevice} ", LogVerbosity.Low);

            SetStartIndex();

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            int start = _line.IndexOf('(', _startIndex);
            if (start == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            bool parenFound = false;
            int end = _line.IndexOf(')', start);

            // A comma reached before any '(' means the parentheses belong to a later aux device.
            // In that case this device gets no attributes.
            for (int i = _startIndex; i < _line.Length; i++)
            {
                if (_line[i] == ',' && !parenFound)
                {
                    // no attributes for this device
                    return;
                }

                // This runs on the iteration after '(' is seen. Example: "(ac, 2W )" gives ["ac",
                // "2W"].
                if (parenFound)
                {
                    string[] list = _line.Substring(start + 1, end - (start + 1)).Split(',');
                    List<string> attributes = new List<string>();
                    foreach (string s in list)
                    {
                        attributes.Add(s.Trim());
                    }

                    if (isAuxDevice)
                    {
                        _auxDevice.Attributes = attributes;
                    }
                    else
                    {
                        _device.Attributes = attributes;
                    }

                    _startIndex = end;
                    return;
                }

                if (_line[i] == '(')
                {
                    parenFound = true;
                }
            }
        }

        /// <summary>
        /// Determine if this line is a comment.
        /// </summary>
        /// <returns>Indicates if this line is a comment.</returns>
        private static bool IsComment()
        {
            MCLogger.Log($"Conversion.IsComment: {_line.StartsWith(InstrumentConstants.LINE_COMMENT_CHAR)}");
            return _line.StartsWith(InstrumentConstants.LINE_COMMENT_CHAR);
        }

        /// <summary>
        /// Determine this device's interface type.
        /// </summary>
        private static void SetInterfaceType()
        {
            MCLogger.Log("Conversion.SetInterfaceType");

            // manual device, serial or gpib
            if (_line.StartsWith(InstrumentConstants.MANUAL_START_CHAR))
            {
                _device.InterfaceSettings = null;
                return;
            }

            // serial or gpib?
            if (InstrumentConstants.SERIAL_START_CHARS.Any(x => _line.StartsWith(x)))
            {
                _device.InterfaceSettings = new SerialSettings();
            }
            else
            {
                _device.InterfaceSettings = new GpibSettings();
            }
        }

        /// <summary>
        /// Determine the asset number for this device, if one exists on this line. Asset numbers are optional.
        /// </summary>
        /// <remarks>
        /// Good for tracking instruments for calibration purposes.
        /// </remarks>
        /// <param name="isAuxDevice">Are we setting an asset number for the main device, or an auxiliary device?</param>
        private static void SetAssetNumber(bool isAuxDevice = false)
        {
            MCLogger.Log("Conversion.SetAssetNumber");
            MCLogger.Log($"  AuxDevice: {isAuxDevice} ", LogVerbosity.Low);

            SetStartIndex();

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            // Braces hold the asset number. Example: "{ A123 }" gives "A123".
            int start = _line.IndexOf('{', _startIndex);
            if (start == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            //   check the comma to see if it was at end of the previous instrument definition.
            int nextComma = _line.IndexOf(',', _startIndex);
            // A comma before '{' means the brace belongs to a later aux device.
            if (nextComma != InstrumentConstants.NOT_FOUND && nextComma < start)
            {
                return;
            }

            int end = _line.IndexOf('}', start);
            string number = _line.Substring(start + 1, end - (start + 1));
            if (isAuxDevice)
            {
                _auxDevice.AssetNumber = number.Trim();
            }
            else
            {
                _device.AssetNumber = number.Trim();
            }

            _startIndex = end;
        }

        /// <summary>
        /// Set the port for this device, either serial, GPIB or none for manual devices.
        /// </summary>
        private static void SetAddressOrPort()
        {
            MCLogger.Log("Conversion.SetAddressOrPort");

            if (_device.InterfaceSettings == null)
            {
                MCLogger.Log("Manual device, no communications needed.", LogVerbosity.Low);
                return;
            }

            if (_device.InterfaceSettings.IsSerial)
            {
                SetSerialPort();
            }
            else if (_device.InterfaceSettings.IsGpib)
            {
                SetGpibInfo();
            }
        }

        /// <summary>
        /// Determine the aliases, if any, for this device.
        /// </summary>
        private static void SetAliases()
        {
            MCLogger.Log("Conversion.SetAliases");

            if (!_device.HasCommInterface)
            {
                return;
            }

            // The pattern matches '@' followed by word characters anywhere on the line, the device
            // name included. Example: "5@dmm:Name" gives alias "dmm". Manual devices never get
            // aliases.
            MatchCollection aliases = Regex.Matches(_line, @"@(\w+)");
            if (aliases.Count > 0)
            {
                _device.Aliases = new List<string>();
                foreach (var s in aliases)
                {
                    _device.Aliases.Add(s.ToString().TrimStart('@'));
                }
            }
        }

        /// <summary>
        /// Set the name for an auxiliary device.
        /// </summary>
        /// <remarks>
        /// This starts right after the last optional group number, attribute or asset number, and goes
        /// until the end of the line, or the start of the next auxiliary device, or attribute, or asset number.
        /// </remarks>
        private static void SetAuxDeviceName()
        {
            MCLogger.Log("Conversion.SetAuxDeviceName");

            SetStartIndex();

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                _auxDevice = null;
                return;
            }

            // This skips the separating comma. The name starts right after the comma.
            int nameStart = _startIndex + 1;
            if (_line[_startIndex] == ',')
            {
                // move past the comma
                _startIndex++;
            }

            // A name ends at the next '(', '{', '[' or ','. If none follows, a name after a comma
            // runs to the end of the line; other trailing text (such as an alias) is no name.
            int end = _line.IndexOfAny(new char[] { '(', '{', '[', ',' }, nameStart);
            if (end == InstrumentConstants.NOT_FOUND)
            {
                if (_startIndex != nameStart)
                {
                    _auxDevice = null;
                    return;
                }
                end = _line.Length;
            }

            string name = _line.Substring(nameStart, end - nameStart).Trim();

            _auxDevice = new AuxDevice()
            {
                Name = name
            };
            _startIndex = end;
        }

        /// <summary>
        /// Determine this device's name.
        /// </summary>
        /// <remarks>
        /// This device name comes right after the colon.
        /// If an asset number and/or attributes exists, the name stops at the left curly brace.
        /// Else the name stops at the end of the line.
        /// 
        /// If no other devices exist, this function is the last function to be called.
        /// </remarks>
        private static void SetPrimaryDeviceName()
        {
            MCLogger.Log("Conversion.SetPrimaryDeviceName");
            int start = _line.IndexOf(':');

            // A colon is required on every device line. The text before it is the port or address.
            if (start == InstrumentConstants.NOT_FOUND)
            {
                // we should have had a colon, this is required
                throw new Exception("No colon found on line!");
            }

            // get the rest of the line
            if (!_device.HasCommInterface)
            {
                // A manual line ends its name only at '{'. That allows parentheses, brackets and
                // commas inside the name. The search starts at the beginning of the line, which
                // works because a manual line begins with the colon.
                _startIndex = _line.IndexOf('{');
            }
            else
            {
                // For a comm device the name ends at the first delimiter after the colon. Example:
                // "12:Meter(ac){A1}" gives name "Meter", with _startIndex on '('.
                _startIndex = _line.IndexOfAny(new char[] { '(', '{', '[', ',' }, start + 1);
            }
            int end = (_startIndex == InstrumentConstants.NOT_FOUND) ? _line.Length : _startIndex;

            _device.Name = _line.Substring(start + 1, end - (start + 1)).Trim();

            if (_hiddenDevices.Contains(_device.Name))
            {
                _device.IsHidden = true;
            }
        }

        /// <summary>
        /// Set this device's serial port.
        /// </summary>
        private static void SetSerialPort()
        {
            MCLogger.Log("Conversion.SetSerialPort");
            // The leading run of word characters is the port name, up to the colon. Example:
            // "COM1:Meter" gives "COM1". A string that is not a MetcalSerialPort member throws.
            string portString = Regex.Match(_line, @"^(\w+)").Value;

            if (Enum.TryParse(portString, out MetcalSerialPort port))
            {
                (_device.InterfaceSettings as SerialSettings).SerialPort = CommEnumHelper.GetPortName(port);
            }
            else
            {
                throw new Exception($"Invalid serial port on line: {_line}");
            }
        }

        /// <summary>
        /// Set the Gpib info for this device.
        /// </summary>
        private static void SetGpibInfo()
        {
            MCLogger.Log("Conversion.SetGpibInfo");

            // The GPIB address is one or two leading digits. Example: "22:Meter" gives 22 and
            // "5:Meter" gives 5. A non-digit first character makes int.Parse throw.
            string primaryAddress = _line[0].ToString();
            if (char.IsNumber(_line[1]))
            {
                primaryAddress += _line[1].ToString();
            }

            (_device.InterfaceSettings as GpibSettings).PrimaryAddress = int.Parse(primaryAddress);
        }

        /// <summary>
        /// Move the start index past braces, spaces, etc.
        /// </summary>
        private static void SetStartIndex()
        {
            MCLogger.Log("Conversion.SetStartIndex");

            if (_startIndex == InstrumentConstants.NOT_FOUND)
            {
                return;
            }

            // Closing brackets and whitespace are skipped because the parse steps leave the cursor
            // on their closing character.
            while (_startIndex < _line.Length &&
                (_line[_startIndex] == '}' ||
                _line[_startIndex] == ')' ||
                _line[_startIndex] == ']' ||
                char.IsWhiteSpace(_line[_startIndex])))
            {
                _startIndex++;
            }

            // Reaching the end of the line becomes NOT_FOUND. Every later step treats that as
            // nothing left to parse.
            if (_startIndex == _line.Length)
            {
                _startIndex = InstrumentConstants.NOT_FOUND;
            }
        }
    }
}
