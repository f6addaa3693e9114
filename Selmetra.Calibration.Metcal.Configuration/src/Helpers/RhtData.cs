/*
 * Holds an on/off status with an optional value and unit, either parsed from comma-separated text
 * such as "ON, 21.5 X" or built from parts, and writes it back in the same form; Status is 1 for
 * on and 0 for anything else.
 */
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    public class RhtData
    {
        public RhtData(string param)
        {
            // Text before the first comma sets the status, and text after it is split on spaces
            // into number and unit, so "on, 12.34 X" gives Status 1, Value 12.34 and Unit "X".
            var values = param.Split(',');

            if (values.Length > 1)
            {
                var valueUnitPart = values[1].Trim().Split(' ');

                Unit = valueUnitPart.Length > 1 ? valueUnitPart[1].Trim() : string.Empty;
                // If the number does not parse, HasValue is false and Value stays 0.
                HasValue = double.TryParse(valueUnitPart[0].ReplaceDotWithDecimalSeparator(), out var vl);

                if (HasValue)
                {
                    Value = vl;
                }
            }

            if (values.Length > 0)
            {
                Status = values[0].Equals("ON", System.StringComparison.CurrentCultureIgnoreCase)
                    ? 1
                    : 0;
            }
        }

        public RhtData(bool enabled, double? value = null, string unit = "")
        {
            Status = enabled ? 1 : 0;
            HasValue = value.HasValue;

            if (HasValue)
            {
                Value = (double) value;
            }

            Unit = unit;
        }

        public double Value { get; }
        public bool HasValue { get; }
        public string Unit { get; }
        public int Status { get; }

        public override string ToString()
        {
            // Value is written with one decimal place, so 12.34 prints as "ON, 12.3 X"; without a
            // value only "ON" or "OFF" is returned.
            return HasValue
                ? CreateString(Status, $"{Value:0.0} {Unit}").Trim()
                : CreateString(Status, string.Empty);
        }

        private static string CreateString(int status, string valueUnit)
        {
            var mode = status == 0 ? "OFF" : "ON";

            if (!string.IsNullOrWhiteSpace(valueUnit)) mode += $", {valueUnit.ReplaceDecimalSeparatorWithDot()}";

            return mode;
        }
    }
}
