/*
 * Swaps '.' and the current culture's decimal separator in text.
 */
using System.Globalization;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class LocalizationHelper
    {
        public static string ReplaceDotWithDecimalSeparator(this string value)
        {
            return value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        }

        /// <summary>
        /// With a ',' separator, "1,5" becomes "1.5". Every occurrence is replaced, including group
        /// separators.
        /// </summary>
        public static string ReplaceDecimalSeparatorWithDot(this string value)
        {
            return value.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
        }
    }
}
