using System;
using System.Globalization;
using System.Text;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Configuration.Exceptions;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    /// <summary>
    /// Represents a frequency range.
    /// </summary>
    public class FrequencyRange
    {
        private const string Hertz = "Hz";

        private RangeValue _lower;
        private RangeValue _upper;

        private double _lowerLimitHz;
        private double _upperLimitHz;
        private FrequencyRangeStatus _status;

        /// <summary>  Initializes a new instance of the <see cref="FrequencyRange"/> class.</summary>
        public FrequencyRange()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencyRange"/> class.
        /// </summary>
        /// <param name="sensor">The power sensor.</param>
        /// <param name="range">The frequency range.</param>
        public FrequencyRange(PowerSensors sensor, string range)
        {
            // Return if no range is provided
            if (string.IsNullOrWhiteSpace(range))
                return;

            // Set the lower and upper limits based on the power sensor
            switch (sensor)
            {
                // A sensor not listed here leaves both limits at 0. Every positive lower value
                // then passes the lower check, and every upper value above 0 Hz is flagged as out
                // of range.
                case PowerSensors.AgilentN5532A_504:
                    _lowerLimitHz = PowerSensorHelper.AgilentN5532A_504_LowerLimitHz;
                    _upperLimitHz = PowerSensorHelper.AgilentN5532A_504_UppperLimitHz;
                    break;
                case PowerSensors.AgilentN5532A_518:
                    _lowerLimitHz = PowerSensorHelper.AgilentN5532A_518_LowerLimitHz;
                    _upperLimitHz = PowerSensorHelper.AgilentN5532A_518_UppperLimitHz;
                    break;
                case PowerSensors.AgilentN5532A_526:
                    _lowerLimitHz = PowerSensorHelper.AgilentN5532A_526_LowerLimitHz;
                    _upperLimitHz = PowerSensorHelper.AgilentN5532A_526_UppperLimitHz;
                    break;
                case PowerSensors.AgilentN5532A_550:
                    _lowerLimitHz = PowerSensorHelper.AgilentN5532A_550_LowerLimitHz;
                    _upperLimitHz = PowerSensorHelper.AgilentN5532A_550_UppperLimitHz;
                    break;
            }

            // The limits must be set before parsing, because ParseRange compares the endpoints
            // against them.
            ParseRange(range);
        }

        /// <summary>Gets the lower frequency limit.</summary>
        public RangeValue Lower => _lower;

        /// <summary> Gets the upper frequency limit.</summary>
        public RangeValue Upper => _upper;

        /// <summary>Gets the frequency range status.</summary>
        public FrequencyRangeStatus Status => _status;

        /// <summary>The status flags under the names the options page tests them by.</summary>
        public static class Statuses
        {
            public const FrequencyRangeStatus FreqLowUnitsIncorrect = FrequencyRangeStatus.LowerInvalidUnits;
            public const FrequencyRangeStatus FreqHighUnitsIncorrect = FrequencyRangeStatus.UpperInvalidUnits;
            public const FrequencyRangeStatus FreqRangeIncorrect = FrequencyRangeStatus.InvalidRange | FrequencyRangeStatus.LowerOutOfRange | FrequencyRangeStatus.UpperOutOfRange;
        }

        /// <summary>Gets the status message.</summary>
        public string StatusMessage => GetStatusMessage();

        /// <summary>Returns a string representation of the frequency range.</summary>
        /// <returns>A string representation of the frequency range.</returns>
        public override string ToString()
        {
            // Both endpoints are null when the range was blank or when the parameterless
            // constructor was used, so the result is an empty string.
            return Lower != null && Upper != null ? $"{Lower}-{Upper}" : string.Empty;
        }

        private string GetStatusMessage()
        {
            var sb = new StringBuilder();
            if ((_status & FrequencyRangeStatus.InvalidRange) != 0)
                sb.AppendLine("- Range is invalid");
            if ((_status & FrequencyRangeStatus.LowerOutOfRange) != 0)
                sb.AppendLine($"- Range lower value cannot be less than {_lowerLimitHz / _lower.Multiplier}{_lower.Units}");
            if ((_status & FrequencyRangeStatus.LowerInvalidUnits) != 0)
                sb.AppendLine("- Range lower value must be in Hertz");
            if ((_status & FrequencyRangeStatus.UpperOutOfRange) != 0)
                sb.AppendLine($"- Range upper value cannot be greater than {_upperLimitHz / _upper.Multiplier}{_upper.Units}");
            if ((_status & FrequencyRangeStatus.UpperInvalidUnits) != 0)
                sb.AppendLine("- Range upper value must be in Hertz");
            return sb.ToString();
        }

        private void ParseRange(string range)
        {
            // Split the range into lower and upper limits
            var parts = range.Split('-');
            // A dash is also accepted inside numbers by TryParseUnitAndValue, so negative values
            // or exponents such as "1e-3" split into extra parts and are rejected here.
            if (parts.Length != 2)
                throw new FrequencyRangeInputException("Invalid format. Must have two values separated by a dash.");

            // Parse the lower and upper limits
            if (!TryParseUnitAndValue(parts[0].Trim(), out _lower) ||
                !TryParseUnitAndValue(parts[1].Trim(), out _upper))
                throw new FrequencyRangeInputException("Unable to parse value and unit from range values.");

            // Validate the range values and unit types
            if (_lower.Number <= 0)
                _status |= FrequencyRangeStatus.LowerOutOfRange;

            // Every failed check adds its own flag, so a single range can report several problems
            // at once.
            if (_upper.Number <= 0)
                _status |= FrequencyRangeStatus.UpperOutOfRange;

            // The endpoints are compared in Hz after their multipliers are applied, so
            // "1GHz-500MHz" is flagged as invalid.
            if (_lower.FullValue >= _upper.FullValue)
                _status |= FrequencyRangeStatus.InvalidRange;

            if (!_lower.Units.EndsWith(Hertz, StringComparison.CurrentCultureIgnoreCase))
                _status |= FrequencyRangeStatus.LowerInvalidUnits;

            if (!_upper.Units.EndsWith(Hertz, StringComparison.CurrentCultureIgnoreCase))
                _status |= FrequencyRangeStatus.UpperInvalidUnits;

            if (_lower.FullValue < _lowerLimitHz)
                _status |= FrequencyRangeStatus.LowerOutOfRange;

            if (_upper.FullValue > _upperLimitHz)
                _status |= FrequencyRangeStatus.UpperOutOfRange;

            // OK is set only when no problem flag was set, so it never appears combined with an
            // error flag.
            if (_status == 0)
                _status = FrequencyRangeStatus.OK;
        }

        private bool TryParseUnitAndValue(string value, out RangeValue result)
        {
            // The catch below wraps all parse errors, including a null input or a bad number, in
            // FrequencyRangeInputException. A false return only reports missing or unsupported
            // units.
            result = null;
            try
            {
                // Find the first non-numeric character
                var i = 0;
                // This finds where the number ends, for example "2.5GHz" splits into "2.5" and
                // "GHz". It ends early on any other character, such as a comma separator.
                for (; i < value.Length; i++)
                    if (!"0123456789.e-+".Contains(value.Substring(i, 1)))
                        break;

                // Return false if no units are found
                if (i >= value.Length)
                    return false;

                // Extract the number and units
                var part1 = value.Substring(0, i).Trim();
                var part2 = value.Substring(i).Trim();

                // Return false if the units are not Hertz-based
                if (!part2.EndsWith(Hertz, StringComparison.CurrentCultureIgnoreCase))
                    return false;

                // Calculate the multiplier based on the prefix
                double multiplier;
                // Only k or K, M, G and a bare "Hz" are accepted, so a lowercase "m" or "g" is
                // rejected.
                switch (part2.Substring(0, 1))
                {
                    case "k":
                    case "K":
                        multiplier = 1_000;
                        break;
                    case "M":
                        multiplier = 1_000_000;
                        break;
                    case "G":
                        multiplier = 1_000_000_000;
                        break;
                    case "H":
                        multiplier = 1;
                        break;
                    default:
                        return false; // Return false if the units do not start with valid prefixes
                }

                // Create the range value
                result = new RangeValue(double.Parse(part1.ReplaceDotWithDecimalSeparator(), NumberStyles.Float), multiplier, part2);

                return true;
            }
            catch (Exception ex)
            {
                throw new FrequencyRangeInputException("Invalid frequency endpoint value.", ex);
            }
        }
    }
}
