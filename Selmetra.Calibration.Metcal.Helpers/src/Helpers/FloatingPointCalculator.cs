using System;
using System.Globalization;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Performs exact mathematical operations on floating point numbers.
    /// </summary>
    public static class FloatingPointCalculator
    {
        /// <summary>
        /// Matches the magnitude of decimal.MaxValue. Doubles at or beyond this cannot be converted
        /// to decimal, so they take the Math.Round path instead.
        /// </summary>
        private const double FLT_MAX = 7.922816251426434e+28;
        private const double FLT_MIN = -7.922816251426434e+28;

        /// <summary>
        /// Subtracts B from A with floating point calculation rounding.
        /// </summary>
        /// <param name="a">Number A</param>
        /// <param name="b">Number B</param>
        /// <returns></returns>
        public static double Subtract(double a, double b)
        {
            MCLogger.Log("FloatingPointCalculator - Subtract", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  a: {0}", a), LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  b: {0}", b), LogVerbosity.Detailed);

            // The result is rounded to the larger number of decimal places of the two inputs. 0.3
            // - 0.1 gives 0.19999999999999998, which formatted as "0.0" becomes 0.2.
            var format = GetFormatString(a, b);

            #region Mathematical Operation

            var answer = a - b;
            MCLogger.Log(string.Format("Result of subtraction: {0}", answer), LogVerbosity.Detailed);

            #endregion
            
            #region Result Convert

            // An empty format also results when GetFormatString itself failed. The raw double is
            // returned in that case.
            if (string.IsNullOrWhiteSpace(format))
            {
                // no floating point numbers
                return answer;
            }

            try
            {
                double result = Convert.ToDouble(answer.ToString(format));

                MCLogger.Log(string.Format("Applied format: {0}", result), LogVerbosity.Detailed);

                return result;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
                return answer;
            }

            #endregion
        }

        /// <summary>
        /// Adds B to A with floating point calculation rounding.
        /// </summary>
        /// <param name="a">Number A</param>
        /// <param name="b">Number B</param>
        /// <returns></returns>
        public static double Add(double a, double b)
        {
            MCLogger.Log("FloatingPointCalculator - Add", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  a: {0}", a), LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  b: {0}", b), LogVerbosity.Detailed);

            // Same approach as Subtract: 0.1 + 0.2 = 0.30000000000000004 formatted as "0.0" gives
            // 0.3.
            var format = GetFormatString(a, b);

            #region Mathematical Operation

            var answer = a + b;
            MCLogger.Log(string.Format("Result of addition: {0}", answer), LogVerbosity.Detailed);

            #endregion

            #region Result Convert

            if (string.IsNullOrWhiteSpace(format))
            {
                // no floating point numbers
                return answer;
            }

            try
            {
                double result = Convert.ToDouble(answer.ToString(format));

                MCLogger.Log(string.Format("Applied format: {0}", result), LogVerbosity.Detailed);

                return result;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
                return answer;
            }

            #endregion
        }

        /// <summary>
        /// Rounds a value to a specific number of decimal places.
        ///
        /// Rounds on the midpoint.
        ///
        /// -1.145 for digits == 2 will round to -1.14.
        /// 1.145 for digits == 2 will round to 1.14.
        /// 
        /// -1.155 for digits == 2 will round to -1.16.
        /// 1.155 for digits == 2 will round to 1.16.
        /// </summary>
        /// 
        /// <param name="formatProvider">An object that supplies culture specific formatting information.</param>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of decimal places to round. Valid values are from 0 to 15.</param>
        /// <returns>Value rounded to the specified number of decimal places</returns>
        public static string RoundToDecimalPlaces(IFormatProvider formatProvider, double value, int digits)
        {
            // The "f" format pads with trailing zeros, so 1.5 with digits 2 is printed as "1.50".
            return RoundToDecimalPlaces(value, digits).ToString(string.Format("f{0}", digits), formatProvider);
        }

        /// <summary>
        /// Rounds a value to a specific number of decimal places.
        ///
        /// Rounds on the midpoint.
        ///
        /// -1.145 for digits == 2 will round to -1.14.
        /// 1.145 for digits == 2 will round to 1.14.
        /// 
        /// -1.155 for digits == 2 will round to -1.16.
        /// 1.155 for digits == 2 will round to 1.16.
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of decimal places to round. Valid values are from 0 to 15.</param>
        /// <returns>Value rounded to the specified number of decimal places</returns>
        public static double RoundToDecimalPlaces(double value, int digits)
        {
            MCLogger.Log("RoundToDecimalPlaces", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  value: {0}", value), LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  digits: {0}", digits), LogVerbosity.Detailed);

            // Zero returns before the digits check, so a negative digits value with a zero input
            // does not throw.
            if (value == 0)
            {
                return value;
            }

            if (digits < 0)
            {
                MCLogger.Log("RoundToDecimalPlaces - Exception: Argument out of range. Digits cannot be less than 0.", LogVerbosity.Minimum);
                throw new ArgumentOutOfRangeException();
            }

            try
            {
                double result;

                // Math.Round accepts at most 15 digits, which is why digits is clamped here.
                if (value >= FLT_MAX || value <= FLT_MIN)
                {
                    if (digits > 15)
                    {
                        MCLogger.Log("RoundToDecimalPlaces - Argument out of range. Digits must be less than or equal to 15 for this value. Digits reduced to 15 and continuing...", LogVerbosity.Minimum);
                        digits = 15;
                    }

                    // ToEven means an exact midpoint rounds to the even digit. Which side 1.145
                    // falls on depends on its binary value, not on the written text.
                    result = Math.Round(value, digits, MidpointRounding.ToEven);

                    MCLogger.Log(string.Format("Using Math.Round - value: {0}  digits: {1} result: {2}", value, digits, result), LogVerbosity.Detailed);
                }
                else 
                {
                    // decimal.Round accepts at most 28 digits.
                    if (digits > 28)
                    {
                        MCLogger.Log("RoundToDecimalPlaces - Argument out of range. Digits must be less than or equal to 28 for this value. Digits reduced to 28 and continuing...", LogVerbosity.Minimum);
                        digits = 28;
                    }

                    // Routing through decimal rounds the double's shortest decimal form rather
                    // than its binary expansion.
                    decimal valuedec = (decimal) value;
                    decimal roundedValue = decimal.Round(valuedec, digits, MidpointRounding.ToEven);
                    result = (double) roundedValue;

                    MCLogger.Log(string.Format("Using Decimal.Round - value: {0}  digits: {1} valuedec: {2} roundedValue: {3} result: {4}", value, digits, valuedec, roundedValue, result), LogVerbosity.Detailed);
                }

                return result;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
            }

            // Reached only when rounding threw; the unrounded value is returned.
            return value;
        }

        /// <summary>
        /// Rounds a value to the nearest increment.
        ///
        /// Rounds to the nearest set of significant digits.
        /// 
        /// -1.145 for increment == 0.05 will round to -1.15.
        /// 1.145 for increment == 0.05 will round to 1.15.
        /// 1.125 for increment == 0.05 will round to 1.1.
        /// -1.125 for increment == 0.05 will round to -1.1.
        /// 
        /// -1.14 for increment == 0.005 will round to -1.140.
        /// 1.14 for increment == 0.005 will round to 1.140.
        /// 15.8 for increment == 5.000 will round to 15.
        /// </summary>
        /// 
        /// <param name="formatProvider">An object that supplies culture specific formatting information.</param>
        /// <param name="value">Value to round.</param>
        /// <param name="increment">Increment to round to.</param>
        /// <returns>Value rounded to the nearest increment</returns>
        public static string RoundToIncrement(IFormatProvider formatProvider, double value, double increment)
        {
            // Uses the default double formatting, so trailing zeros from the increment are not
            // kept in the string.
            return RoundToIncrement(value, increment).ToString(formatProvider);
        }

        /// <summary>
        /// Rounds a value to the nearest increment.
        ///
        /// Rounds to the nearest set of significant digits.
        /// 
        /// -1.145 for increment == 0.05 will round to -1.15.
        /// 1.145 for increment == 0.05 will round to 1.15.
        /// 1.125 for increment == 0.05 will round to 1.1.
        /// -1.125 for increment == 0.05 will round to -1.1.
        /// 
        /// -1.14 for increment == 0.005 will round to -1.140.
        /// 1.14 for increment == 0.005 will round to 1.140.
        /// 15.8 for increment == 5.000 will round to 15.
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <param name="increment">Increment to round to.</param>
        /// <returns>Value rounded to the nearest increment</returns>
        public static double RoundToIncrement(double value, double increment)
        {
            MCLogger.Log("RoundToIncrement", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  value: {0}", value), LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  increment: {0}", increment), LogVerbosity.Detailed);

            if (value == 0)
            {
                return value;
            }

            // A negative increment is used as its absolute value. A zero increment gives Log10 of
            // negative infinity, and the later steps either throw or return the input.
            if (increment <= 0)
            {
                increment = Math.Abs(increment);
            }

            try
            {
                // The increment's power of ten sets the number of significant digits kept. For
                // 0.05, log10 is about -1.3 and the floor is -2.
                double log10Number = Math.Log10(increment);
                double floorNumber = Math.Floor(log10Number);
                decimal integerPart = Math.Truncate((decimal)value);
                // Counts the digits left of the decimal point, or the zeros after it as a negative
                // count. For value 15.8 there are 2 digits; for 0.0123 there are -1.
                int integerDigits = (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
                // For increment 0.05 and value 1.145: 2 + 1 = 3 significant digits. For increment
                // 5 and value 15.8: 2 - 0 = 2.
                int significantDigits = floorNumber < 0 ?
                        Math.Abs((int)floorNumber) + integerDigits :
                        integerDigits - (int)floorNumber;

                // A value below a tenth of the increment's power of ten rounds to zero.
                if (significantDigits < 0)
                {
                    value = 0;
                }


                // Only increments that are not exact powers of ten, such as 0.05 or 5, snap to a
                // multiple first. For 10 or 0.01, rounding to significant digits alone is enough.
                if (log10Number != Convert.ToInt32(log10Number))
                {
                    // Snaps to the nearest multiple, with ties going to the even multiple. 15.8 /
                    // 5 = 3.16 rounds to 3, giving 15.
                    value = Math.Round(value / increment, MidpointRounding.ToEven) * increment;
                    
                    // Uses the length of the snapped value's text, including sign and decimal
                    // point, so the next step does not cut off digits the snap produced.
                    if (significantDigits < string.Format("{0}", value).Length)
                    {
                        significantDigits = string.Format("{0}", value).Length;
                    }
                }

                double answer = RoundToSignificantDigits(value, significantDigits);

                MCLogger.Log(string.Format("Result - value: {0}  increment: {1} log10: {2} floor: {3} significant digits: {4} result: {5}", value, increment, log10Number, floorNumber, significantDigits, answer), LogVerbosity.Detailed);

                return answer;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
            }

            return value;
        }

        /// <summary>
        /// Rounds a value to an integer.
        ///
        /// 1.5 will round to 2.
        /// 1.49 will round to 1.
        /// 1.5 will round to 2.
        /// 
        /// 1.7 will round to 2.
        /// 1.2 will round to 1.
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <returns>Value rounded to an integer</returns>
        public static double RoundToInteger(double value)
        {
            MCLogger.Log("RoundToInteger", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  value: {0}", value), LogVerbosity.Detailed);

            // Delegates to decimal-place rounding with 0 places, so an exact midpoint follows
            // ToEven: 2.5 becomes 2.
            return RoundToDecimalPlaces(value, 0);
        }

        /// <summary>
        /// Rounds a value to the nearest set of significant digits.
        /// 
        /// -1.145 for digits == 2 will round to -1.1.
        /// 1.145 for digits == 2 will round to 1.1.
        /// 
        /// -1.155 for digits == 2 will round to -1.2.
        /// 1.155 for digits == 2 will round to 1.2.
        /// </summary>
        /// <param name="formatProvider">An object that supplies culture specific formatting information.</param>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of significant digits to round.</param>
        /// <returns>Value rounded to the nearest set of significant digits</returns>
        public static string RoundToSignificantDigits(IFormatProvider formatProvider, double value, int digits)
        {
            int decimalPlaces;
            // Prints with exactly the decimal places the rounding used, so 1.0 at 2 significant
            // digits is shown as "1.0".
            return RoundToSignificantDigits(value, digits, out decimalPlaces).ToString(String.Format("f{0}", decimalPlaces), formatProvider);
        }

        /// <summary>
        /// Rounds a value to the nearest set of significant digits.
        /// 
        /// -1.145 for digits == 2 will round to -1.1.
        /// 1.145 for digits == 2 will round to 1.1.
        /// 
        /// -1.155 for digits == 2 will round to -1.2.
        /// 1.155 for digits == 2 will round to 1.2.
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of significant digits to round.</param>
        /// <returns>Value rounded to the nearest set of significant digits</returns>
        public static double RoundToSignificantDigits(double value, int digits)
        {
            int decimalPlaces;
            return RoundToSignificantDigits(value, digits, out decimalPlaces);
        }

        #region Private Methods

        /// <summary>
        /// Returns a "0.00…" format with as many zeros as the larger decimal count of the two
        /// inputs, or an empty string on failure.
        /// </summary>
        private static string GetFormatString(double a, double b)
        {
            try
            {
                MCLogger.Log("FloatingPointCalculator - GetFormatString");
                MCLogger.Log(string.Format("  a: {0}", a), LogVerbosity.Detailed);
                MCLogger.Log(string.Format("  b: {0}", b), LogVerbosity.Detailed);

                // 338 optional digits are enough to print any double's decimals without scientific
                // notation. The invariant culture guarantees a "." separator and no group
                // separators.
                string precisionFormat = "0." + new String('#', 338);
                
                // converting the floating point number to a string will include the decimal point and digits
                string formattedA = Math.Abs(a).ToString(precisionFormat, CultureInfo.InvariantCulture);
                // converting the truncated floating point number to a string will only include the integer digits
                string truncA = Math.Truncate(Math.Abs(a)).ToString(precisionFormat, CultureInfo.InvariantCulture);
                // subtracting the length of the truncated floating point number string from the longer formatted string results in the number of digits after the decimal point
                // subtracting 1 from the truncated floating point number string for the decimal point needed for the formatted string, but not the truncated string
                int precisionA = formattedA.Length - (truncA.Length + 1);

                string formattedB = Math.Abs(b).ToString(precisionFormat, CultureInfo.InvariantCulture);
                string truncB = Math.Truncate(Math.Abs(b)).ToString(precisionFormat, CultureInfo.InvariantCulture);
                int precisionB = formattedB.Length - (truncB.Length + 1);

                MCLogger.Log(string.Format("Precision of a: {0}  Precision of b: {1}", precisionA, precisionB), LogVerbosity.Detailed);

                int maxPrecision = Math.Max(precisionA, precisionB);

                MCLogger.Log(string.Format("Max precision: {0}", maxPrecision), LogVerbosity.Detailed);

                // An integer input gives -1 here because it has no "." character. Only when both
                // inputs are integers is the whole result below zero.
                if (maxPrecision < 0)
                {
                    MCLogger.Log("No floating point numbers", LogVerbosity.Detailed);
                    // no floating point numbers
                    return string.Empty;
                }

                // get the format string using the maximum level of precision of the sum
                string format = "0." + new String('0', maxPrecision);

                MCLogger.Log("Precision format: " + format, LogVerbosity.Detailed);

                return format;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
                return string.Empty;
            }
        }



        /// <summary>
        /// Rounds a value to the nearest set of significant digits.
        ///
        /// This version returns the number of decimal places actually used.
        /// 
        /// -1.145 for digits == 2 will round to -1.1.
        /// 1.145 for digits == 2 will round to 1.1.
        /// 
        /// -1.155 for digits == 2 will round to -1.2.
        /// 1.155 for digits == 2 will round to 1.2.
        /// </summary>
        /// <param name="value">Value to round.</param>
        /// <param name="digits">Number of significant digits to round.</param>
        /// <param name="decimalPlaces">Number of decimal places used in the rounded result</param>
        /// <returns>Value rounded to the nearest set of significant digits</returns>
        private static double RoundToSignificantDigits(double value, int digits, out int decimalPlaces)
        {
            MCLogger.Log("RoundToSignificantDigits", LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  value: {0}", value), LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  digits: {0}", digits), LogVerbosity.Detailed);

            // When the value is zero or rounding throws, decimalPlaces stays equal to digits.
            decimalPlaces = digits;

            if (value == 0)
            {
                return value;
            }

            if (digits < 0)
            {
                MCLogger.Log("RoundToSignificantDigits - Exception: Argument out of range. Digits cannot be less than 0.", LogVerbosity.Minimum);
                throw new ArgumentOutOfRangeException();
            }

            try
            {
                // get the floor numbers for the log of 10 of abs value
                double abs = Math.Abs(value);
                // The decimal exponent of the value. For 1.145, log10 is about 0.06, the floor is
                // 0, and the scale is 10.
                double logNum = Math.Log10(abs);
                double floorNumber = Math.Floor(logNum);

                // get the appropriate scale for rounding
                double scale = Math.Pow(10, floorNumber + 1);

                // get the number of decimal places to format the rounded value
                decimalPlaces = digits - (int)(floorNumber + 1);

                if (decimalPlaces < 0)
                {
                    // the number of significant digits rounded exceed the number of digits in the value
                    // no need for trailing zeroes
                    decimalPlaces = 0;
                }

                double result;

                // Use rounding method appropriate for max number of digits.
                // Math.round can only handle 15 digits of precision.
                // Decimal values can have up to 28-29 digits of precision.
                // This will extend significant digit rounding function to a near infinite value.
                //
                // The drawback is that we may need to trim precision on the float value by a couple of digits.
                if (value >= FLT_MAX || value <= FLT_MIN)
                {
                    if (digits > 15)
                    {
                        MCLogger.Log("RoundToSignificantDigits - Argument out of range. Digits must be less than or equal to 15 for this value. Digits reduced to 15 and continuing...", LogVerbosity.Minimum);
                        digits = 15;
                    }

                    // Scales into [0.1, 1) so that significant digits become decimal places. 1.145
                    // / 10 = 0.1145, which rounds to 0.11 and gives 1.1.
                    double scaledValue = value / scale;
                    double roundedValue = Math.Round(scaledValue, digits, MidpointRounding.ToEven);
                    result = scale * roundedValue;

                    MCLogger.Log(string.Format("Using Math.Round - value: {0}  digits: {1} abs: {2} log10: {3} floor: {4} scale: {5} scaledValue: {6} roundedValue: {7} result: {8}", value, digits, abs, logNum, floorNumber, scale, scaledValue, roundedValue, result), LogVerbosity.Detailed);
                }
                else 
                {
                    if (digits > 28)
                    {
                        MCLogger.Log("RoundToSignificantDigits - Argument out of range. Digits must be less than or equal to 28 for this value. Digits reduced to 28 and continuing...", LogVerbosity.Minimum);
                        digits = 28;
                    }

                    decimal scaledValue = (decimal)(value / scale);
                    // A scaled value such as 0.9995 at 3 digits rounds up to 1.000.
                    decimal roundedValue = decimal.Round(scaledValue, digits, MidpointRounding.ToEven);

                    // the rounding renormalized to a higher value than one, drop the least significant digit
                    // (i.e. 9.995 rounding to 2 significant digits renormalizes to 1.00)
                    if (roundedValue >= 1 && decimalPlaces > 0)
                    {
                        // Rounding up to 1 adds a digit in front, so one fewer decimal place keeps
                        // the significant-digit count. It is not lowered below 0.
                        decimalPlaces--;
                    }

                    // Multiplying in decimal keeps the product exact before the final conversion
                    // to double.
                    result = (double)((decimal)scale * roundedValue);

                    MCLogger.Log(string.Format("Using decimal.Round - value: {0}  digits: {1} abs: {2} log10: {3} floor: {4} scale: {5} scaledValue: {6} roundedValue: {7} result: {8}", value, digits, abs, logNum, floorNumber, scale, scaledValue, roundedValue, result), LogVerbosity.Detailed);
                }

                MCLogger.Log(string.Format("decimalPlaces: {0}", decimalPlaces), LogVerbosity.Detailed);

                return result;
            }
            catch (Exception exception)
            {
                MCLogger.Log(exception);
            }

            return value;
        }

        #endregion
    }
}
