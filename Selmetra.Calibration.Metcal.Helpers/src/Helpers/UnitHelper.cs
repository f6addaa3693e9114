using System;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// provides helper methods to read or remove the unit of a value string
    /// </summary>
    public static class UnitHelper
    {
        public static string ParseUnit(string source)
        {
            var unit = string.Empty;
            if (!string.IsNullOrWhiteSpace(source))
            {
                // The value and unit are split on spaces, and the last token is taken as the unit.
                // A single token such as "5" has no unit and gives an empty result.
                var parts = source.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1)
                {
                    unit = parts[parts.Length - 1].Trim();
                }
            }
            return unit;
        }

        public static string RemoveUnit(string source)
        {
            // return an empty string if source is null or white space
            if (string.IsNullOrWhiteSpace(source))
            {
                return string.Empty;
            }

            var value = source.Trim();
            // Splits the untrimmed source, but empty entries are dropped, so outer spaces make no
            // difference.
            var parts = source.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // check if source includes unit with value and remove it
            if (parts.Length > 1)
            {
                // With two or more tokens, the first is kept whether or not it is a number. For
                // example, "10 mV" gives "10".
                value = parts[0].Trim();
            }
            // check if source is a number without any unit
            else
            {
                double doubleValue;
                // A single token is kept only if it parses as a number in the current culture. For
                // example, "mV" gives an empty string.
                var isValidUnitOrNumber = double.TryParse(parts[0], out doubleValue);

                if (!isValidUnitOrNumber)
                {
                    value = string.Empty;
                }
            }

            return value;
        }
    }
}
