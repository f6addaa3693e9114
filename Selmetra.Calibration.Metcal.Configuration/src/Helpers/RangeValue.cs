using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration.Helpers
{
    /// <summary>Represents a range value.</summary>
    public class RangeValue
    {
        /// <summary>Initializes a new instance of the <see cref="RangeValue"/> class.</summary>
        /// <param name="number">The number.</param>
        /// <param name="multiplier">The multiplier.</param>
        /// <param name="units">The units.</param>
        public RangeValue(double number, double multiplier, string units)
        {
            // Number holds the value as typed, in the typed prefix. FullValue is the value in Hz,
            // for example 2.5 × 1e9 for "2.5GHz".
            Number = number;
            Multiplier = multiplier;
            Units = units;
        }

        /// <summary>Gets the number.</summary>
        /// <returns>The number.</returns>
        public double Number { get; private set; }

        /// <summary>Gets the multiplier.</summary>
        /// <returns>The multiplier.</returns>
        public double Multiplier { get; private set; }

        /// <summary>Gets the full value.</summary>
        /// <returns>The full value.</returns>
        public double FullValue => Number * Multiplier;

        /// <summary>Gets the units.</summary>
        /// <returns>The units.</returns>
        public string Units { get; private set; }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The number is always written with at least one decimal and a dot, whatever the
            // culture, for example "2.5GHz" or "100.0kHz".
            return $"{Number:0.0################}{Units}".ReplaceDecimalSeparatorWithDot();
        }
    }
}
