/*
 * This file contains domain-specific validation rules for settings, but not their constraints.
 *    
 */

using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Configuration.Helpers;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;



namespace Selmetra.Calibration.Metcal.Configuration.Validators
{
    /// <summary>
    /// A set of methods for verifying that user-selected settings (possibly adjusted by the UI) actually look appropriately valid. Non-validating values are adjusted to folly safe values.
    /// </summary>
    public class SettingValidators
    {
        #region Validation methods

        /// <summary>
        /// Returns either an empty string (indicating the setting was not valid), or a cleaned-up version for the setting to be stored. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fileOrFolderMustExist"></param>
        /// <param name="allowIndirectDirReference">Indirect references are the special strings in that setting context that get resolved to alternate string versions. For example, "@user_prog_dir" expands into the config setting "user_prog_dir".</param>
        /// <returns></returns>
        public static string ValidateDirectory(string value, bool fileOrFolderMustExist, bool allowIndirectDirReference)
        {
            MCLogger.Log($"ValidateDirectory()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  fileOrFolderMustExist: {fileOrFolderMustExist}");
            MCLogger.Log($"  allowIndirectDirReference: {allowIndirectDirReference}");

            /* _allowableIndirectDirReferences contains only lowercase strings as a simple strategy 
             * for making this method case insensitive 
             */
            if (allowIndirectDirReference && value.StartsWith("@"))
            {
                // Death if this is an indirect reference and we don't allow those here
                if (!_allowableIndirectDirReferences.Contains(value.ToLower()))
                    return string.Empty;

                // Accepted indirect references are returned unchanged, without path expansion or
                // existence checks; they resolve later to another setting.
                return value;
            }

            try
            {
                // GetFullPath turns relative paths into absolute ones against the current
                // directory and throws on null or malformed input, which the catch maps to an
                // empty result.
                value = Path.GetFullPath(value);

                MCLogger.Log("Full path: " + value);
            }
            catch (Exception e)
            {
                MCLogger.Log(e, true);
                return string.Empty;
            }

            // Existence is checked only after expansion, so a relative name is looked up under the
            // current directory.
            if (fileOrFolderMustExist && !Directory.Exists(value))
            {
                MCLogger.Log("Directory must exist, but was not found: " + value);
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Returns the full path, or an empty string when the path cannot be expanded or a required
        /// file is absent; unlike directories, no indirect references are accepted.
        /// </summary>
        public static string ValidateFile(string value, bool fileOrFolderMustExist)
        {
            MCLogger.Log($"ValidateFile()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  fileOrFolderMustExist: {fileOrFolderMustExist}");

            try
            {
                value = Path.GetFullPath(value);

                MCLogger.Log("Full path: " + value);
            }
            catch (Exception e)
            {
                MCLogger.Log(e, true);
                return string.Empty;
            }

            if (fileOrFolderMustExist && !File.Exists(value))
            {
                MCLogger.Log("File must exist, but was not found: " + value);
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Accepts only an absolute path to an .ini file that loads and holds at least one section;
        /// anything else yields an empty string.
        /// </summary>
        public static string ValidateRhtFile(string value, bool fileMustExist)
        {
            MCLogger.Log("ValidateRhtFile()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  fileMustExist: {fileMustExist}");

            // Is the name even close to a valid name?
            if (!Uri.TryCreate(value, UriKind.Absolute, out Uri uriResult))
            {
                MCLogger.Log("Value is not a valid path/filename: " + value);
                return string.Empty;
            }

            // A relative name fails TryCreate with UriKind.Absolute, so only absolute paths reach
            // the FileInfo step.
            FileInfo fileInfo;
            try
            {
                fileInfo = new FileInfo(value);
            }
            catch (Exception e)
            {
                MCLogger.Log(e, true);
                return string.Empty;
            }

            // When the file need not exist, a missing file still fails the load below, so a
            // nonexistent path is still rejected.
            if (fileMustExist && !fileInfo.Exists)
            {
                MCLogger.Log("File must exist, but was not found: " + value);
                return string.Empty;
            }

            if (!fileInfo.Extension.Equals(".ini", StringComparison.InvariantCultureIgnoreCase))
            {
                MCLogger.Log("File extension is not .ini: " + value);
                return string.Empty;
            }

            // A separate, throwaway manager is used so reading the candidate file does not touch
            // the shared instance.
            Selmetra.Calibration.Configuration.ConfigurationManager rhtFile = new Selmetra.Calibration.Configuration.ConfigurationManager();

            if (rhtFile.LoadSettings(fileInfo.FullName, false))
            {
                if (rhtFile.GetAllSectionNames().Any() == false)
                {
                    MCLogger.Log("File does not contain any valid sections: " + value);
                    return string.Empty;
                }
            }
            else
            {
                MCLogger.Log("File contents are not valid: " + value);
                return string.Empty;
            }


            // The original string is returned, not fileInfo.FullName.
            return value;
        }

        /// <summary>
        /// Validates CCS RH and T calibration file settings which are strings but hold specific data
        /// Expects strings in the form of "1,25.0" or "0," or just "0"
        /// </summary>
        public static string ValidateRhtData(string value, string constraintList)
        {
            MCLogger.Log($"ValidateRhtData()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  constraintList: {constraintList}");

            if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(constraintList))
                return string.Empty;

            // Create object and validate general structure
            RhtData rhtData = new RhtData(value);

            // Split constraints into range values
            string[] splitConstraints = constraintList.Trim().Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);

            // must be 2 and only 2 values
            if (splitConstraints.Length != 2)
                return value;

            // First and second range values must be valid doubles
            double valueMin;
            // Malformed constraints return the value untouched rather than rejecting it, so only a
            // well-formed "min - max" list causes clamping.
            double valueMax;
            if (!double.TryParse(splitConstraints[0].ReplaceDotWithDecimalSeparator(), out valueMin) ||
                !double.TryParse(splitConstraints[1].ReplaceDotWithDecimalSeparator(), out valueMax))
                return value;

            // If data was enabled, clamp it to the range
            if (rhtData.HasValue)
            {
                // Clamping keeps status and unit; with range "10 - 90", a value of 95 becomes 90
                // and 5 becomes 10.
                if (rhtData.Value < valueMin)
                    rhtData = new RhtData(rhtData.Status != 0, valueMin, rhtData.Unit);
                else if (rhtData.Value > valueMax)
                    rhtData = new RhtData(rhtData.Status != 0, valueMax, rhtData.Unit);

                // The result is rebuilt by RhtData.ToString, so its text may differ from the input
                // even when in range.
                return rhtData.ToString();
            }
            else
            {
                // Data without a value is stored as an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Special validation for Beep Group Settings.
        /// Defaults a return value to "OFF".
        /// </summary>
        public static String ValidateBeepGroupSettings(String value)
        {
            MCLogger.Log($"ValidateBeepGroupSettings()");
            MCLogger.Log($"  value: {value}");

            if (string.IsNullOrWhiteSpace(value))
                return "OFF";

            // Clean it up a bit
            string s = value.Trim();

            // Exit if OFF, no further testing required
            if (s.Equals("OFF", StringComparison.CurrentCultureIgnoreCase))
                return "OFF";

            // There should be 5 tokens
            string[] t = s.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // Empty entries are dropped before counting, so "5,,1.0,2,0.5,true" has five tokens
            // and passes this check.
            if (t.Length != 5)
                return "OFF";

            // These will be used in final logic
            int tolerance;
            double dwellTimeSeconds;
            int repetitions;
            double repetitionsDelaySeconds;
            bool playRepsInFilo;

            // Now we determine if it's completely valid
            if (int.TryParse(t[0], out tolerance))
            {
                // Any failed parse or out-of-range field turns the whole setting to "OFF"; no
                // field is corrected on its own.
                if (tolerance < 0 || tolerance > 100)
                    return "OFF";
            }
            else
                return "OFF";

            // Dots are swapped for the local decimal separator so "1.5" parses under cultures that
            // use a comma.
            if (double.TryParse(t[1].ReplaceDotWithDecimalSeparator(), out dwellTimeSeconds))
            {
                if (dwellTimeSeconds < 0.1 || dwellTimeSeconds > 3600.0)
                    return "OFF";
            }
            else
                return "OFF";

            if (int.TryParse(t[2], out repetitions))
            {
                if (repetitions < 1 || repetitions > 100)
                    return "OFF";
            }
            else
                return "OFF";

            if (double.TryParse(t[3].ReplaceDotWithDecimalSeparator(), out repetitionsDelaySeconds))
            {
                if (repetitionsDelaySeconds < 0.1 || repetitionsDelaySeconds > 60.0)
                    return "OFF";
            }
            else
                return "OFF";

            // bool.TryParse accepts only "true" or "false" in any case, not 0 or 1.
            if (!bool.TryParse(t[4], out playRepsInFilo))
                return "OFF";

            // Everything tests out
            return s;
        }

        /// <summary>
        /// This will test an input value against constraints defined as a comma separated list of testing parameters. 
        /// These tests are evaluated in the order they appear in the list. List element formats are one of the following:
        /// An integer number means the value must be an equal match
        /// Two integers with a dash between then means the input value must be a number within the two end points of the number line (inclusive)
        /// A token followed a colon and some other token means the input value must exactly match the first, and the second token will be returned as the test result
        /// </summary>
        /// <param name="value"></param>
        /// <param name="constraintList"></param>
        /// <returns></returns>
        public static string ValidateConstraints(string value, string constraintList)
        {
            // Tokens are tried in list order and the first match wins, so a substitution written
            // with "*" before other tokens matches every value.
            MCLogger.Log($"ValidateConstraints()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  constraintList: {constraintList}");

            // Null input or constraints give an empty string, which callers treat as invalid.
            if (value == null || constraintList == null) //null indicates nothing to test
                return string.Empty;

            string[] tokens = constraintList.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            value = value.Trim();

            // If no constraints, just return what we were given
            if (tokens.Length == 0)
                return value;

            // A value that matches no token gives an empty string.
            foreach (string s in tokens)
            {
                // Token is a substitute replacement pair
                if (s.Contains(":"))
                {
                    // Substitution tokens look like "old:new"; a first part containing "*" matches
                    // any value, and the second part is returned untrimmed.
                    string[] tmpToken = s.Trim().Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    if (tmpToken.Length == 2 && ((tmpToken[0].Contains("*")) || value.Equals(tmpToken[0].Trim(), StringComparison.CurrentCultureIgnoreCase)))
                        return tmpToken[1]; //the replacement token
                }
                // Token is a numeric range
                else if (s.Contains(" - "))
                {
                    // A range token needs spaces around the dash, e.g. "1 - 10"; "1-10" falls
                    // through to the static-value branch.
                    string[] tmpToken = s.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                    double min, max, testValue;
                    // For "1 - 10", "5" and "10" are returned as given; "10.5" matches nothing
                    // here.
                    if (tmpToken.Length == 2 && double.TryParse(tmpToken[0].ReplaceDotWithDecimalSeparator(), out min) && double.TryParse(tmpToken[1].ReplaceDotWithDecimalSeparator(), out max) && double.TryParse(value.ReplaceDotWithDecimalSeparator(), out testValue))
                        if (testValue >= min && testValue <= max)
                            return value;
                }
                // Token is a static value
                else
                {
                    // The trimmed constraint text is returned, normalising the case to the list's
                    // form.
                    if (value.Equals(s.Trim(), StringComparison.CurrentCultureIgnoreCase))
                        return s.Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Specialized test for decimal symbol settings.
        /// Verifies that returned results are not the single letter version of this setting (which was used to trigger the UI custom editor), 
        /// and defaults to a decimal point (period) character if its a number and can't be read.
        /// </summary>
        public static string ValidateDecimalSymbol(string value)
        {
            // its the "UI Editor" string, which means return the System's default
            if (value.Equals("win", StringComparison.CurrentCultureIgnoreCase))
                return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            //Confirm its not a number instead of a symbol, which means return the default '.'
            if (value.Length > 1)
                return ".";

            // Last ditch effort to get the default decimal symbol
            Regex r = new Regex("[^0-9A-Za-z]");

            // A single character passes only if it is neither a digit nor an ASCII letter; an
            // empty string fails the match and falls to ".".
            if (r.Match(value).Success)
                return value;

            return ".";
        }

        /// <summary>
        /// Verification for Power Sensor values
        /// </summary>
        public static string ValidatePowerSensorSettings(string value, string model)
        {
            // A null value or model throws here rather than returning empty.
            MCLogger.Log($"ValidatePowerSensorSettings()");
            MCLogger.Log($"  value: {value}");
            MCLogger.Log($"  model: {model}");

            // Check Format
            string[] tokens = value.Split(new char[] { '-' });
            // The value must hold exactly one dash, as in a "low-high" frequency pair.
            if (tokens.Length != 2)
                return string.Empty;

            PowerSensors data;
            // The model must match one of four sensor descriptions, case-insensitively; any other
            // model empties the setting.
            if (model.Equals(EnumHelper.GetEnumDescription(PowerSensors.AgilentN5532A_504), StringComparison.CurrentCultureIgnoreCase))
                data = PowerSensors.AgilentN5532A_504;
            else if (model.Equals(EnumHelper.GetEnumDescription(PowerSensors.AgilentN5532A_518), StringComparison.CurrentCultureIgnoreCase))
                data = PowerSensors.AgilentN5532A_518;
            else if (model.Equals(EnumHelper.GetEnumDescription(PowerSensors.AgilentN5532A_526), StringComparison.CurrentCultureIgnoreCase))
                data = PowerSensors.AgilentN5532A_526;
            else if (model.Equals(EnumHelper.GetEnumDescription(PowerSensors.AgilentN5532A_550), StringComparison.CurrentCultureIgnoreCase))
                data = PowerSensors.AgilentN5532A_550;
            else
                return string.Empty;

            // checks for full validity, but
            // intentionally prevents exceptions for OOB conditions getting through
            try
            {
                // Out-of-range statuses are only logged and the value is still accepted; only an
                // exception from FrequencyRange rejects it.
                FrequencyRange range = new FrequencyRange(data, value);
                if (range.Status != FrequencyRangeStatus.OK && range.Status != FrequencyRangeStatus.Undefined)
                    MCLogger.Log(range.StatusMessage);
            }
            catch (Exception e)
            {
                MCLogger.Log(e, true);
                return string.Empty;
            }
            return value;
        }

        /// <summary>
        /// Forces value to always be 0 unless the user explicitly selects Met\Team mode (which is a 1)
        /// </summary>
        public static string ValidateProcedureSelectionMode(string value)
        {
            // Every result is "0" or "1" except that numeric input is returned as typed, so " 1"
            // keeps its spacing.
            MCLogger.Log($"ValidateProcedureSelectionMode()");
            MCLogger.Log($"  value: {value}");

            int v;
            if (int.TryParse(value, out v))
            {
                // Numeric options can only be 0 or 1 (Metrologist, and Met\Team)
                if (v >= 0 && v <= 1)
                    return value;
                else
                    return 0.ToString();
            }
            //non numeric option (which is a remnant of the default, old legacy setting) gets "coerced" here to a valid choice
            else
            {
                // Any text containing "MET/TEAM" maps to 1; other text, including a backslash
                // form, maps to 0.
                if (value.ToUpper().Contains("MET/TEAM"))
                    return 1.ToString();
                else
                    return 0.ToString();
            }
        }

        /// <summary>
        /// The prefix must be COM or LEMO and the whole name must parse as a MetcalSerialPort
        /// member; Enum.TryParse also accepts digits.
        /// </summary>
        public static string ValidateCOMPort(string value)
        {
            MCLogger.Log($"ValidateCOMPort()");
            MCLogger.Log($"  value: {value}");

            if (value.StartsWith("COM", StringComparison.CurrentCultureIgnoreCase) || value.StartsWith("LEMO", StringComparison.CurrentCultureIgnoreCase))
                if (Enum.TryParse(value, out MetcalSerialPort usePort))
                    return value;

            return string.Empty;
        }

        /// <summary>
        /// Both ports default to 0, so a single token of "0" equals the default controller port and
        /// is rejected.
        /// </summary>
        public static string ValidateIEEEDmaChannelSetting(string value)
        {
            int devicePort = 0;
            int controllerPort = 0;

            // An empty value splits into one empty token, which fails to parse and yields an empty
            // string.
            string[] tokens = value.Split(",".ToCharArray());

            //  should have 0-2 tokens, controller port and device port
            if (tokens.Length > 2)
                return string.Empty;

            // second token is controller port (only one with valid default)
            if (tokens.Length == 2)
            {
                if (!int.TryParse(tokens[1], out controllerPort))
                    return string.Empty;

                if (controllerPort < 0 || controllerPort > 15)
                    return string.Empty;
            }

            // first token is device port
            if (tokens.Length >= 1)
            {
                if (!int.TryParse(tokens[0], out devicePort))
                    return string.Empty;

                if (devicePort < 0 || devicePort > 15)
                    return string.Empty;
            }

            // "3,5" passes; "5,5" is rejected because both sides would share a channel.
            if (devicePort == controllerPort)   // don't allow invalid DMA setups. 
                return string.Empty;            // Force defaults since it's impossible for both sides to use the same port.

            return value;
        }

        /// <summary>
        /// Each address is hex, with or without "0x", and must lie in 0x100 to 0xF000, e.g.
        /// "0x300,0x2E0".
        /// </summary>
        public static string ValidateIEEEIoAddressSetting(string value)
        {
            int devicePort = 0;
            int controllerPort = 0;

            // A single address leaves the controller at 0, so only the device range applies.
            string[] tokens = value.Split(",".ToCharArray());

            //  should have 0-2 tokens, controller port and device port
            if (tokens.Length > 2)
                return string.Empty;

            // second token is controller port (only one with valid default)
            if (tokens.Length == 2)
            {
                // Replace removes every "0x", not only a leading one, and an uppercase "0X" is not
                // removed and fails to parse.
                if (!int.TryParse(tokens[1].Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out controllerPort))
                    return string.Empty;

                //ie 0x100 - 0xf000
                if (controllerPort < 0x100 || controllerPort > 0xf000)
                    return string.Empty;
            }

            // first token is device port
            if (tokens.Length >= 1)
            {
                if (!int.TryParse(tokens[0].Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out devicePort))
                    return string.Empty;

                if (devicePort < 0x100 || devicePort > 0xf000)
                    return string.Empty;
            }

            if (devicePort == controllerPort)   // don't allow invalid I\O setups. 
                return string.Empty;            // Force defaults since it's impossible for both sides to use the same I\O addresses.

            return value;
        }

        #endregion

        #region Validation helper methods

        /// <summary>
        /// Entries are lowercase because the lookup lowercases the value; the spaced forms let "@
        /// user_data_dir" match as well.
        /// </summary>
        private static readonly List<string> _allowableIndirectDirReferences = new List<string>() { "@user_data_dir", "@ user_data_dir", "@user_prog_dir", "@ user_prog_dir", "@user_cwd", "@ user_cwd" };

        #endregion
    }

}
