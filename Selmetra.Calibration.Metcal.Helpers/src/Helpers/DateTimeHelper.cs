/*
 * Turns DateTime values into fixed-pattern strings and back. The Get…AsString wrappers pass an
 * option to one private formatter. ParseVariableDatDate rewrites short day-month-year text into a
 * full timestamp.
 */
using System;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class DateTimeHelper
    {
        private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        private const string DATE_FORMAT = "yyyy-MM-dd";
        private const string TIME_FORMAT = "HH:mm:ss";

        #region Public Methods  

        /// <summary>
        /// Converts a UTC date to a local date.
        /// </summary>
        /// <param name="theDate">UTC DateTime to convert to local date.</param>
        /// <returns>Local date.</returns>
        public static DateTime ConvertUTCDatetoLocalDate(DateTime theDate)
        {
            // SpecifyKind relabels the value as UTC without moving its clock time, and ToLocalTime
            // then shifts it. For example, 12:00 Unspecified on a UTC+2 machine gives 14:00.
            return DateTime.SpecifyKind(theDate, DateTimeKind.Utc).ToLocalTime();
        }

        public static string GetTimeStamp()
        {
            // UTC clock, 24-hour time, no separators in the date part, for example "20210305
            // 14:07:09".
            return DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss");
        }

        public static string GetTimeStampLocal()
        {
            // Same pattern as GetTimeStamp, but uses the local clock.
            return DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
        }


        /// <summary>
        /// Parses the variable datetime imported from the variable.dat file.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns></returns>
        public static string ParseVariableDatDate(string value)
        {
            MCLogger.Log("ParseVariableDatDate");
            MCLogger.Log("  value: " + value, LogVerbosity.Detailed);

            string result = value;

            // Expects day-month-year with a two-digit year, so "05-03-21" becomes year 2021, month
            // 3, day 5 and returns "2021-03-05 00:00:00". Text that does not split into three
            // parts is returned unchanged. value must not be null, because Split is called on it.
            string[] arr = value.Split('-');
            if (arr.Length == 3)
            {
                int year;
                int month;
                int day;
                // The month part may carry a trailing 月, which is removed before parsing.
                if (Int32.TryParse("20" + arr[2], out year) &&
                    Int32.TryParse(arr[1].Replace("月", string.Empty), out month) &&
                    Int32.TryParse(arr[0], out day))
                {
                    // Numbers that form no real date, such as "31-02-21", make the constructor
                    // throw. The error is logged and the input text is returned.
                    try
                    {
                        DateTime dtnew = new DateTime(year, month, day);
                        result = string.Format("{0:yyyy-MM-dd} 00:00:00", dtnew);
                    }
                    catch (Exception ex)
                    {
                        MCLogger.Log(ex);
                    }
                }
                else
                {
                    // A non-numeric part, such as "05-Mar-21", comes here. "2021-Mar-05" is then
                    // parsed with the current culture, and on failure the input text is kept.
                    DateTime dtnew;
                    if (DateTime.TryParse("20" + arr[2] + "-" + arr[1] + "-" + arr[0], out dtnew))
                    {
                        result = string.Format("{0:yyyy-MM-dd} 00:00:00", dtnew);
                    }
                }
            }

            MCLogger.Log("result: " + result, LogVerbosity.Detailed);

            return result;
        }

        public static string GetTimeAsString(DateTime? tValue)
        {
            return ConvertDateTimeValueToString(tValue, DateTimeFormatOptions.TimeOnly);
        }

        public static string GetDateAsString(DateTime? tValue)
        {
            return ConvertDateTimeValueToString(tValue, DateTimeFormatOptions.DateOnly);
        }

        public static string GetDateTimeAsString(DateTime? tValue)
        {
            return ConvertDateTimeValueToString(tValue, DateTimeFormatOptions.DateAndTime);
        }

        #endregion

        #region Private Methods

        private static string ConvertDateTimeValueToString(DateTime? tValue, DateTimeFormatOptions dateFormat)
        {
            // A null value gives an empty string, not an exception.
            if (tValue == null)
            {
                return string.Empty;
            }

           
            // TimeOnly gives "HH:mm:ss" and DateOnly gives "yyyy-MM-dd". Every other option falls
            // through to the combined date-and-time pattern.
            var format = dateFormat == DateTimeFormatOptions.TimeOnly
                   ? TIME_FORMAT
                   : dateFormat == DateTimeFormatOptions.DateOnly
                       ? DATE_FORMAT
                       : DATE_TIME_FORMAT;
            return tValue.Value.ToString(format);
        }

        #endregion

        private enum DateTimeFormatOptions
        {
            TimeOnly,
            DateOnly,
            DateAndTime
        }
    }
}
