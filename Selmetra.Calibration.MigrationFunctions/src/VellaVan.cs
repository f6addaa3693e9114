using System;
using System.Text;
using System.Globalization;

namespace Selmetra.Calibration.MigrationFunctions
{
    /// <summary>
    /// Static class for migration functions.
    /// </summary>
    public static class VellaVan
    {
        // Unit Symbol and prefix methods.

        /// <summary>
        /// Gets the unit conversion factor exponent from the specified unit prefix.
        /// </summary>
        /// <param name="prefix">The prefix to process.</param>
        /// <returns>The unit conversion factor exponent for the specified prefix.</returns>
        public static int GetConversionFactorExponentFromPrefix(string prefix)
        {
            // Return default value if the prefix is null or empty string.
            if (string.IsNullOrEmpty(prefix))
            {
                return 0;
            }

            // Calculate the exponent based on the prefix.
            switch (prefix)
            {
                // Matching is case sensitive because the SI prefixes m/M, p/P, y/Y and z/Z differ
                // only by case.
                case "y": //Yocto
                    return -24;
                case "z": //Zepto
                    return -21;
                case "a": //Atto
                    return -18;
                case "f": //Femto
                    return -15;
                case "p": //Pico
                    return -12;
                case "n": //Nano
                    return -9;
                // This is the micro sign, U+00B5, not the Greek letter mu, U+03BC. Text that uses
                // mu falls through to the default and gets 0.
                case "µ": //Micro
                    return -6;
                case "m": //Milli
                    return -3;
                case "c": //Centi
                    return -2;
                case "d": //Deci
                    return -1;
                // "D" is used for deca because "d" is already deci. The two-letter SI symbol "da"
                // is not recognised and gives 0.
                case "D": //Deca (Intentionally case specific, not duplicate)
                    return 1;
                case "h": //Hecto
                    return 2;
                case "k": //Kilo
                    return 3;
                case "M": //Mega
                    return 6;
                case "G": //Giga
                    return 9;
                case "T": //Tera
                    return 12;
                case "P": //Peta
                    return 15;
                case "E": //Exa
                    return 18;
                case "Z": //Zetta
                    return 21;
                case "Y": //Yotta
                    return 24;
                // Unknown prefixes give 0, the same as having no prefix, so a bad prefix cannot be
                // told apart from a factor of 1.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the unit code for the specified unit.
        /// </summary>
        /// <param name="unit">The unit.</param>
        public static int GetUnitCode(string unit)
        {
            // Return default value if the unit is null or empty string.
            if (string.IsNullOrEmpty(unit))
            {
                return 0;
            }

            // Only the first character counts, so "kg" and "k" give the same code and any longer
            // unit text is ignored.
            string strChar = unit.Substring(0, 1);
            // The code is the UTF-16 value of that first character, for example "m" gives 109 and
            // "°" gives 176, so upper and lower case letters give different codes.
            return Convert.ToInt32(strChar[0]);
        }

        // Name methods.

        /// <summary>
        /// Gets the first name.
        /// </summary>
        /// <param name="name">The user specified name.</param>
        /// <returns>The first name of the user specified name.</returns>
        public static string GetFirstName(string name)
        {
            // Return null if specified string is null.
            if (name == null)
            {
                return null;
            }

            // Return null if specified string is empty.
            if (name.Length == 0)
            {
                return null;
            }

            string[] arNames = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (arNames.Length == 0)
            {
                return null;
            }

            return arNames[0];
        }

        /// <summary>
        /// Gets the middle name.
        /// </summary>
        /// <param name="name">The user specified name.</param>
        /// <returns>The middle name of the user specified name.</returns>
        public static string GetMiddleName(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Length == 0)
            {
                return null;
            }

            string[] arNames = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Two parts or fewer means there is no middle name. Splitting on ' ' only means that
            // tabs do not separate names.
            if (arNames.Length <= 2)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            // GetUpperBound(0) is the index of the last part. Stopping before it leaves out the
            // first and last names, so "Ann B C Lee" gives "B C".
            for (int i = 1; i < arNames.GetUpperBound(0); ++i)
            {
                sb.Append(arNames[i]);
                sb.Append(' ');
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        /// <param name="name">The name.</param>
        public static string GetLastName(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Length == 0)
            {
                return null;
            }

            string[] arNames = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (arNames.Length == 0)
            {
                return null;
            }

            // The last part counts as the last name, so a single-word name returns that word as
            // both the first and the last name.
            return arNames[arNames.GetUpperBound(0)];
        }

        /// <summary>
        /// Gets the initials.
        /// </summary>
        /// <param name="name">The user specified name.</param>
        /// <returns>The initials of the user specified name.</returns>
        public static string GetInitials(string name)
        {
            // Return null if specified string is null.
            if (name == null)
            {
                return null;
            }

            // Return null of specified string is empty.
            if (name.Length == 0)
            {
                return null;
            }

            string[] arNames = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();

            foreach (string s in arNames)
            {
                // RemoveEmptyEntries makes sure every part has at least one character, so
                // Substring(0, 1) cannot fail. Text made only of spaces gives an empty string, not
                // null.
                sb.Append(s.Substring(0, 1));
            }

            return sb.ToString();
        }

        // Settings methods.

        /// <summary>
        /// Converts the status of the asset to an active flag value.
        /// </summary>
        /// <param name="status">The status flag.</param>
        /// <returns>0 or -1 depending on active flag value.</returns>
        public static int AssetIsActive(string status)
        {
            if (status == null)
            {
                return 0;
            }

            // The -1 / 0 pair follows the true / false convention that the flag converters below
            // use as well. Only the code "A", after trimming and ignoring case, counts as active.
            return ((status.Trim().ToUpper() == "A") ? -1 : 0);
        }

        /// <summary>
        /// Combines the specified DATE and TIME strings into a DATETIME string.
        /// </summary>
        /// <param name="date">The DATE string to combine.</param>
        /// <param name="time">The TIME string to combine.</param>
        /// <returns>A combined DATETIME string from the specified DATE and TIME strings.</returns>
        public static string CombineDateAndTimeStrings(string date, string time)
        {
            // Handle null case for time or date.
            if (date == null || time == null)
            {
                return null;
            }

            // Handle empty string for date.
            if (date.Trim().Length == 0)
            {
                return null;
            }

            string dateTime = string.Empty;
            if (time.Contains(":"))
            {
                // Any "M" marks a 12-hour time such as "1:05 PM". This test is case sensitive, so
                // "1:05 pm" falls through to the length checks.
                if (time.Contains("M"))
                {
                    dateTime = date + " " + ConvertTimeTo24(time);
                    if (!ValidateDateTime(dateTime))
                    {
                        //if still not valid bogus entry
                        dateTime = date + " 00:00:00";
                    }
                }
                else
                {
                    //long form with hour
                    if (time.Length == 8)
                    {
                        dateTime = date + " " + time;
                    }
                    //long form without hour
                    else if (time.Length == 7)
                    {
                        // A 7-character value such as "9:15:00" is padded to "09:15:00" before it
                        // is checked.
                        if (ValidateDateTime(date + " 0" + time))
                        {
                            dateTime = date + " 0" + time;
                        }
                        else
                        {
                            //invalid
                            dateTime = date + " 00:00:00";
                        }
                    }
                    else
                    {
                        //invalid
                        dateTime = date + " 00:00:00";
                    }
                }
            }
            else
            {
                //no time present
                dateTime = date + " 00:00:00";
            }

            return dateTime;
        }

        /// <summary>
        /// Converts the time into a 24-hour time format.
        /// </summary>
        /// <param name="time">The time to convert into a 24-hour time format.</param>
        /// <returns>24-hour time format of specified time.</returns>
        private static string ConvertTimeTo24(string time)
        {
            if (!time.Contains(":"))
            {
                return "00:00:00";
            }

            string hourStr = "00";
            string hourTest = time.Split(new char[] { ':' })[0];
            // This assumes at least two digits follow the first colon. Something like "1:5 PM"
            // makes Substring throw.
            string minutes = time.Split(new char[] { ':' })[1].Substring(0, 2);

            int hour;
            if (int.TryParse(hourTest, out hour))
            {
                // If neither " AM" nor " PM" is found, hourStr stays "00" even though the hour was
                // parsed.
                if (time.Contains(" AM"))
                {
                    // 12 AM becomes hour 0, and other AM hours stay the same, so "12:30 AM" gives
                    // "00:30:00".
                    hourStr = (hour - (hour == 12 ? 12 : 0)).ToString();
                }
                else if (time.Contains(" PM"))
                {
                    // PM hours below 12 get 12 added, so "1:05 PM" gives "13:05:00" and "12:05 PM"
                    // stays "12:05:00".
                    hourStr = (hour + (hour < 12 ? 12 : 0)).ToString();
                }

                if (hourStr.Length == 1)
                {
                    hourStr = "0" + hourStr;
                }
                // The seconds are always set to 00, even if the source had seconds.
                return hourStr + ":" + minutes + ":00";
            }
            else
            {
                return "00:00:00";
            }
        }

        /// <summary>
        /// Validates DateTime string is valid for storing in the database
        /// </summary>
        /// <param name="dateTime">The DateTime string.</param>
        /// <returns>True if the DateTime string is valid.</returns>
        public static bool ValidateDateTime(string dateTime)
        {
            // Handle null case for date time string.
            if (dateTime == null)
            {
                return false;
            }

            DateTime date;
            // The parse uses the current thread culture, so whether a date like "03/04/2020" is
            // accepted and how it is read depends on where the code runs.
            if (DateTime.TryParse(dateTime, out date))
            {
                // 1753 is the lowest year the SQL Server datetime type can hold. Years before it
                // are rejected so the value can be stored.
                if (date.Year < 1753 || date.Year > 9999)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates a number string to conform to the specified culture.
        /// </summary>
        /// <param name="number">The number to validate.</param>
        /// <returns>Number string formatted in the specified culture, else invalid number string.</returns>
        public static string ValidateNumberString(string number)
        {
            return ValidateNumberString(number, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Validates a number string to conform to the specified culture.
        /// </summary>
        /// <param name="number">The number to validate.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <returns>Number string formatted in the specified culture, else invalid number string.</returns>
        public static string ValidateNumberString(string number, CultureInfo cultureInfo)
        {
            if (number == null)
            {
                return VellaVan.InvalidNumberString;
            }

            double val;

            // Check for exponent.
            if (number.Contains("e") || number.Contains("E"))
            {
                // Try to convert to double as a number in exponent form.
                if (double.TryParse(number, NumberStyles.AllowExponent, cultureInfo, out val))
                {
                    // Return the converted value as an exponent notation string.
                    return val.ToString("E", cultureInfo);
                }
                else
                {
                    // Convert E+000 to blank and then try to convert to double.
                    string tempNum = number.Replace("e+000", "").Replace("E+000", "");
                    // This parse uses the current thread culture, not cultureInfo, so the result
                    // depends on the thread culture whenever the two differ.
                    if (double.TryParse(tempNum, out val))
                    {
                        // Return the number string without the zero exponent.
                        return tempNum.ToString(cultureInfo);
                    }
                }
            }

            // Decimal pt and group separator.
            if (number.Contains(cultureInfo.NumberFormat.NumberDecimalSeparator) && number.Contains(cultureInfo.NumberFormat.NumberGroupSeparator))
            {
                return VellaVan.InvalidNumberString;
            }

            // group separator but no decimal pt.
            if ((!number.Contains(cultureInfo.NumberFormat.NumberDecimalSeparator)) && number.Contains(cultureInfo.NumberFormat.NumberGroupSeparator))
            {
                return VellaVan.InvalidNumberString;
            }

            // multiple decimal points.
            if (number.IndexOf('.') != number.LastIndexOf('.'))
            {
                return VellaVan.InvalidNumberString;
            }

            // multiple decimal separators.
            if (number.IndexOf(cultureInfo.NumberFormat.NumberDecimalSeparator) != number.LastIndexOf(cultureInfo.NumberFormat.NumberDecimalSeparator))
            {
                return VellaVan.InvalidNumberString;
            }

            if (double.TryParse(number, NumberStyles.Float | NumberStyles.AllowThousands, cultureInfo, out val))
            {
                // The text is returned unchanged, not reformatted in cultureInfo.
                return number.ToString(cultureInfo);
            }

            return VellaVan.InvalidNumberString;
        }

        /// <summary>
        /// The invalid number string.
        /// </summary>
        public static string InvalidNumberString { get { return "-9999"; } }

        //Returns the character that is used by the OS to denote decimal numbers
        /// <summary>
        /// Gets the decimal separator.
        /// </summary>
        public static string DecimalSeparator
        {
            get
            {
                try
                {
                    StringBuilder sDecimal = new StringBuilder(255);
                    int factibyte;
                    factibyte = NativeMethods.GetLocaleInfo(NativeMethods.LOCALE_SYSTEM_DEFAULT, NativeMethods.LOCALE_SDECIMAL, sDecimal, sDecimal.Capacity);
                    if (factibyte > 0)
                    {
                        // GetLocaleInfo counts the terminating null in its return value, so one is
                        // subtracted. A return of 2 for a one-character separator gives a
                        // substring of length 1.
                        return sDecimal.ToString().Substring(0, (factibyte - 1));
                    }
                    else
                    {
                        // A return of 0 means the call failed. In that case, and in the catch
                        // below, the separator falls back to ".".
                        return ".";
                    }
                }
                catch
                {
                    return ".";
                }
            }
        }

        // Field mapping methods.

        /// <summary>
        /// Translate from the field number to its recipient field or model.
        /// </summary>
        /// <param name="fldnum">The field number.</param>
        /// <returns>The name of the target model.</returns>
        public static string GetComboModel(int fldnum)
        {
            // The model is the name of the target table for the field number. It is looked up in
            // the same table as GetComboField, so the two always agree.
            return GetComboItem(fldnum, "Model");
        }

        /// <summary>
        /// Translate from the field number to its recipient field or model.
        /// </summary>
        /// <param name="fldnum">The field number.</param>
        /// <returns>The name of the target field.</returns>
        public static string GetComboField(int fldnum)
        {
            return GetComboItem(fldnum, "Field");
        }

        // Enumeration translation methods.

        /// <summary>
        /// Converts the specified indicator value to a flag value.
        /// </summary>
        /// <param name="indicator">The indicator value to convert.</param>
        /// <returns>0 or -1 depending on the specified value of the indicator.</returns>
        public static int Convert10ToFlag(int indicator)
        {
            // Only 1 is true. Any other integer becomes 0.
            return ((indicator == 1) ? -1 : 0);
        }

        /// <summary>
        /// Converts the specified indicator value to a flag value.
        /// </summary>
        /// <param name="indicator">The indicator value to convert.</param>
        /// <returns>0 or -1 depending on the specified value of the indicator.</returns>
        public static int ConvertYNToFlag(string indicator)
        {
            if (indicator == null)
            {
                return 0;
            }

            indicator = indicator.Trim().ToUpper();
            // Anything other than "Y" gives 0, the same as "N", so bad input is read as false.
            if (indicator == "Y")
            {
                return -1;
            }
            else if (indicator == "N")
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Merges the Call Sheet Notes data.
        /// </summary>
        /// <param name="data">The source data to be merged.</param>
        /// <returns>The merged Call Sheet Notes.</returns>
        public static string MergeCallSheetNotes(string data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Trim().Length == 0)
            {
                return null;
            }

            // Call Sheet Notes use the Þ character to separate Remarks & Instructions
            string[] results = data.Split(new string[] { "Þ" }, StringSplitOptions.None);
            // With no Þ in the text, the lower and upper bounds point to the same part, so the
            // whole text appears as both the remarks and the instructions.
            string remarks = results[results.GetLowerBound(0)];
            // If there are three or more parts, the ones in the middle are dropped. Only the first
            // and last are kept.
            string instructions = results[results.GetUpperBound(0)];

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(">>");
            sb.AppendLine();
            sb.AppendLine(remarks);
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("<<");
            sb.AppendLine();
            sb.AppendLine(instructions);

            return sb.ToString();
        }

        /// <summary>
        /// Merges the Manual Template Notes data.
        /// </summary>
        /// <param name="data">The source data to be merged.</param>
        /// <returns>The merged Manual Template Notes.</returns>
        public static string MergeManualTemplateNotes(string data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Trim().Length == 0)
            {
                return null;
            }

            // Manual Template Notes use the Þ|Þ character combination to separate Author|DocumentNum|Version|Comments
            string[] manNotes = data.Split(new string[] { "Þ|Þ" }, StringSplitOptions.None);
            // The text must split into exactly four parts, so an upper bound of 3 is required. Any
            // other count gives null and the notes are lost.
            if (manNotes.GetUpperBound(0) != 3)
            {
                return null;
            }
            string author = manNotes[0];
            string docnum = manNotes[1];
            string version = manNotes[2];
            string comments = manNotes.GetValue(3).ToString();

            StringBuilder sb = new StringBuilder();
            // The Þ runs in the output stand in for spacing between the labelled parts. Whatever
            // reads this text has to treat Þ the same way.
            sb.Append("Author:ÞÞÞÞÞ");
            sb.Append(author);
            sb.Append("ÞÞÞÞÞÞÞÞÞÞ");
            sb.Append("DocumentNum:ÞÞÞÞÞ");
            sb.Append(docnum);
            sb.Append("ÞÞÞÞÞÞÞÞÞÞ");
            sb.Append("Version:ÞÞÞÞÞ");
            sb.Append(version);
            sb.Append("ÞÞÞÞÞÞÞÞÞÞ");
            sb.Append("Comments:ÞÞÞÞÞ");
            sb.Append(comments);

            return sb.ToString();
        }

        /// <summary>
        /// Converts a condition data string to its Initial Condition value.
        /// </summary>
        /// <param name="condition">The condition string to convert.</param>
        /// <returns>The initial condition value for the specified condition string.</returns>
        public static string ToInitialCondition(string condition)
        {
            if (condition == null)
            {
                return null;
            }

            // The input is trimmed and put in upper case, so case and surrounding spaces do not
            // matter. Unknown codes give null.
            condition = condition.Trim().ToUpper();

            switch (condition)
            {
                case "AS-FOUND":
                    return "As Found";

                case "AS-LEFT":
                    return "As Left";

                case "FOUND-LEFT":
                    return "Found/Left";
            }

            // Default value.
            return null;
        }

        /// <summary>
        /// Converts the indicator value to its corresponding Pass/Fail value.
        /// </summary>
        /// <param name="indicator">The indicator value to convert.</param>
        /// <returns>The corresponding Pass/Fail string value for the specified indicator.</returns>
        public static string ToPassFailStatus(string indicator)
        {
            if (indicator == null)
            {
                return null;
            }

            // "F" and "P" map to the indeterminate variants and not to plain Fail or Pass, while
            // "N" and "Y" are the plain results.
            indicator = indicator.Trim().ToUpper();
            switch (indicator)
            {
                case "F":
                    return "Fail Indeterminate";

                case "N":
                    return "Fail";

                case "I":
                    return "Incomplete";

                case "X":
                    return "Indeterminate";

                case "P":
                    return "Pass Indeterminate";

                case "Y":
                    return "Pass";
            }

            // Default value.
            return null;
        }

        /// <summary>
        /// Converts the interval unit of measurement specified in the data to its corresponding enumerated unit.
        /// </summary>
        /// <param name="data">The interval unit of measurement.</param>
        /// <returns>The interval unit of measurement enumerated value.</returns>
        public static string TranslateIntervalUOM(string data)
        {
            if (data == null)
            {
                return null;
            }

            // ToLower uses the current culture. Only single letters are mapped, and any other code
            // gives null.
            switch (data.ToLower())
            {
                case "w":
                    return "Weeks";
                case "d":
                    return "Days";
                case "m":
                    return "Months";
                case "u":
                    return "Uses";
                case "n":
                    return "None";
            }

            return null;
        }

        /// <summary>
        /// Gets the Scale (digits to the right of the decimal point) of the number represented by a string per the system decimal separator.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <param name="checkForInvalid">if set to <c>true</c> check if the numberString is equal to the VellaVan invalid number string and set the scale equal to -1.</param>
        /// <returns>The scale or -1 if checks fail.</returns>
        public static int GetScaleFromNumberString(string numberString, bool checkForInvalid = true)
        {
            // The separator comes from the system default locale through DecimalSeparator and not
            // from the current thread culture, so the result can differ from ValidateNumberString
            // when the two disagree.
            return GetScaleFromNumberString(numberString, DecimalSeparator, checkForInvalid);
        }

        /// <summary>
        /// Gets the Scale (digits to the right of the decimal point) of the number represented by a string per the decimal separator.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <param name="decimalSeparator">The decimal separator.</param>
        /// <param name="checkForInvalid">if set to <c>true</c> check if the numberString is equal to the VellaVan invalid number string and set the scale equal to -1.</param>
        /// <returns>The scale or -1 if checks fail.</returns>
        public static int GetScaleFromNumberString(string numberString, string decimalSeparator, bool checkForInvalid = true)
        {
            if (string.IsNullOrWhiteSpace(numberString))
            {
                return -1;
            }

            // The non-short-circuit & means both sides are always evaluated. When checkForInvalid
            // is false, "-9999" is scored like any other number and gets a scale of 0.
            if (numberString.Trim().Equals(VellaVan.InvalidNumberString) & checkForInvalid)
            {
                return -1;
            }

            // The separator is matched as a substring, so a two-character separator has to appear
            // in full to count as found.
            if (!numberString.Contains(decimalSeparator))
            {
                if (numberString.ToLower().Contains("e"))
                {
                    // Exponential displays 'precision' instead of 'scale', however the 'precision' will display as needed. 
                    // When exponential, exy or ex+y there can effectively be 3 digits added to the significant digits
                    // [exponent value] digit positions to the left of the decimal separator and [y] digit positions to the right of the decimal separator.
                    return 1000;
                }

                return 0;
            }

            int exponent = 0;
            if (numberString.ToLower().Contains("e"))
            {
                // Exponential displays 'precision' instead of 'scale', however, the 'precision' will display as needed.
                // When exponential, exy or ex+y there can effectively be 3(4 Grid Scale "d" displays) digits added to the significant digits,
                // [exponent value] digit positions to the left of the decimal separator or [y] digit positions to the right of the decimal separator.
                exponent = 1000;
                // The exponent part is cut off here so that the scale counted below covers only
                // the mantissa digits, for example "1.25e3" becomes "1.25", which gives 2 + 1000 =
                // 1002.
                numberString = numberString.ToLower().Split('e')[0];
            }

            // NOTE: On Indexes, Length is 1 Based, and Position is 0 Based.
            // String -> 165,4 - Length is 5 so we subtract a position of 2: 5 - 2, giving us 3, which would take us to the last 4.
            // String -> 165.4 - Length is 5 so we subtract a position of 2: 5 - 2, giving us 3, which would take us to the 4.
            // or
            // String -> 165,4 - Position is 3 so we subtract the position from the length of 4 and 1: 5 - 3 - 1, giving us 1, which would take us to the 4.
            // String -> 165.4 - Position is 3 so we subtract the position from the length of 4 and 1: 5 - 3 - 1, giving us 1, which would take us to the 4.
            int decimalPosition = numberString.IndexOf(decimalSeparator);
            if (decimalPosition < 0)
            {
                // Exponential text with no separator after the split, such as "12e5", has already
                // been caught by the branch above. This return is reached only for non-exponential
                // text, where exponent is still 0.
                return exponent;
            }

            // Worked example: "165.4" has the separator at index 3 and a length of 5, so 5 - 3 - 1
            // = 1 digit after it. A trailing separator, as in "165.", gives 0.
            return (numberString.Length - decimalPosition - 1) + exponent;
        }

        /// <summary>
        /// Gets the formatted value by the number of SignificantDigits.
        /// </summary>
        /// <param name="nValue">The numeric value to format.</param>
        /// <param name="significantDigits">The number of significant digits.</param>
        /// <param name="culture">the culture to use when formatting the string.</param>
        /// <returns>a string containing the formatted numeric value.</returns>
        public static string GetFormattedValueBySignificantDigits(Nullable<double> nValue, int significantDigits, CultureInfo culture)
        {
            if (!nValue.HasValue)
            {
                return String.Empty;
            }

            if (significantDigits <= 0)
            {
                // A digit count of zero or less skips rounding and formats with the current thread
                // culture, not with the culture argument.
                return nValue.Value.ToString();
            }

            Nullable<double> rvalue = RoundToSignificantDigits(nValue, significantDigits);
            if (!rvalue.HasValue)
            {
                return String.Empty;
            }

            // Format as exponential => digit[0].digit[1]digit[2]..digit[n],
            // where n = significantDigits - 1.
            //
            // Example: 512345.8Ej for nValue = 512345.8 and siginificantDigits = 6, n = 5
            // and the value is rounded: 512346.
            //
            string s = rvalue.Value.ToString("E" + (significantDigits - 1).ToString(), culture);

            // The scale check uses the currency decimal separator, not the number one. It only
            // returns -1 for empty text here, because the formatted output of a real value is
            // never empty.
            int decimalPosition = GetScaleFromNumberString(s, culture.NumberFormat.CurrencyDecimalSeparator);
            if (decimalPosition == -1)
            {
                return String.Empty;
            }

            return s;
        }

        /// <summary>
        /// Gets the RoundToSignificantDigits of the Argument value.
        /// </summary>
        /// <param name="value">The double value to round.</param>
        /// <param name="digits">The number of digits.</param>
        /// <returns>The rounded double value.</returns>
        private static Nullable<double> RoundToSignificantDigits(Nullable<double> value, int digits)
        {
            if (!value.HasValue)
            {
                return null;
            }

            double dValue = value.Value;
            // Zero is returned early because Log10(0) is negative infinity, and the scale would
            // turn into 0 and make the division give NaN.
            if (dValue == 0)
            {
                return 0;
            }

            // scale is the power of ten just above |value|. For 512345.8, Log10 is about 5.71, the
            // floor is 5, and scale = 10^6, so dValue / scale = 0.5123458.
            double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(dValue))) + 1);
            // Rounding dValue / scale to digits places keeps that many significant digits.
            // 0.5123458 rounded to 6 places is 0.512346, times 10^6 gives 512346. The multiply can
            // add a small binary error such as 512345.99999999994, and the fixed-digit "E" format
            // used by the caller hides it.
            return scale * Math.Round(dValue / scale, digits);
        }

        /// <summary>
        /// Translate from the field number to its recipient field or model.
        /// </summary>
        /// <param name="fldnum">The field number for which the target is needed.</param>
        /// <param name="item">The item.</param>
        /// <returns>The name of the model or field to return.</returns>
        private static string GetComboItem(int fldnum, string item)
        {
            switch (fldnum)
            {
                // Any item text other than "Field" returns the model name. A null result means the
                // legacy field is not migrated.
                case 2301:
                    if (item == "Field")
                    {
                        return "tMaintDate";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 2304:
                    if (item == "Field")
                    {
                        return "cCallSheetNumber";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 2307:
                    if (item == "Field")
                    {
                        return "cUserName";
                    }
                    else
                    {
                        return "Users";
                    }
                case 2308:
                    return null;
                case 2312:
                    if (item == "Field")
                    {
                        return "cHumidity";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 2313:
                    if (item == "Field")
                    {
                        return "cFacilityName";
                    }
                    else
                    {
                        return "Facilities";
                    }
                case 2314:
                    if (item == "Field")
                    {
                        return "cField2";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2318:
                    if (item == "Field")
                    {
                        return "cField4";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2319:
                    return null;
                case 2320:
                    if (item == "Field")
                    {
                        return "cProcedureName";
                    }
                    else
                    {
                        return "Procedures";
                    }
                case 2321:
                    if (item == "Field")
                    {
                        return "cField16";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2322:
                    return null;
                case 2323:
                    return null;
                case 2325:
                    return null;
                case 2326:
                    if (item == "Field")
                    {
                        return "mOOTNotes";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 2327:
                    if (item == "Field")
                    {
                        return "cUserName";
                    }
                    else
                    {
                        return "Users";
                    }
                case 2329:
                    if (item == "Field")
                    {
                        return "cField6";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2330:
                    if (item == "Field")
                    {
                        return "cField7";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2332:
                    return null;
                case 2341:
                    if (item == "Field")
                    {
                        return "mCallSheetNotes";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 2350:
                    return null;
                case 2351:
                    return null;
                case 2352:
                    return null;
                case 2353:
                    return null;
                case 2354:
                    if (item == "Field")
                    {
                        return "cField17";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2355:
                    if (item == "Field")
                    {
                        return "cField18";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2356:
                    if (item == "Field")
                    {
                        return "cField19";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2357:
                    if (item == "Field")
                    {
                        return "cField20";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2358:
                    if (item == "Field")
                    {
                        return "cField21";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2359:
                    if (item == "Field")
                    {
                        return "cField22";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2360:
                    if (item == "Field")
                    {
                        return "cField23";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2361:
                    if (item == "Field")
                    {
                        return "cField24";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2362:
                    return null;
                case 2363:
                    return null;
                case 2364:
                    if (item == "Field")
                    {
                        return "cField8";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2365:
                    if (item == "Field")
                    {
                        return "cField9";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2366:
                    if (item == "Field")
                    {
                        return "cField10";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2367:
                    if (item == "Field")
                    {
                        return "cField11";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2368:
                    if (item == "Field")
                    {
                        return "cField12";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2369:
                    if (item == "Field")
                    {
                        return "cField13";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2370:
                    if (item == "Field")
                    {
                        return "cField14";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 2801:
                    if (item == "Field")
                    {
                        return "cEmail2";
                    }
                    else
                    {
                        return "Contacts";
                    }
                case 2802:
                    if (item == "Field")
                    {
                        return "cAssignedLocation";
                    }
                    else
                    {
                        return "ToolAssignments";
                    }
                case 2803:
                    if (item == "Field")
                    {
                        return "cField11";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2804:
                    if (item == "Field")
                    {
                        return "cField12";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2805:
                    if (item == "Field")
                    {
                        return "cField13";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2808:
                    return null;
                case 2816:
                    if (item == "Field")
                    {
                        return "cField14";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2826:
                    if (item == "Field")
                    {
                        return "cField1";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2827:
                    if (item == "Field")
                    {
                        return "cField2";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2828:
                    if (item == "Field")
                    {
                        return "cField3";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2829:
                    if (item == "Field")
                    {
                        return "cField4";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2830:
                    if (item == "Field")
                    {
                        return "cField5";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2831:
                    if (item == "Field")
                    {
                        return "cField6";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2832:
                    if (item == "Field")
                    {
                        return "cField7";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2833:
                    if (item == "Field")
                    {
                        return "cField8";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2834:
                    if (item == "Field")
                    {
                        return "cField9";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                case 2835:
                    if (item == "Field")
                    {
                        return "cField10";
                    }
                    else
                    {
                        return "ToolAssignmentEx";
                    }
                // 3201 and 3204 both go into the same call-sheet notes column.
                case 3201:
                case 3204:
                    if (item == "Field")
                    {
                        return "cCallSheetNotes";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 3207:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                // The fields from 3207 to 3226 come in groups of three: description, part number,
                // and a third field that is not migrated. Each group goes into the same two Parts
                // columns.
                case 3208:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3209:
                    return null;
                case 3210:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3211:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3212:
                    return null;
                case 3213:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3214:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3215:
                    return null;
                case 3216:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3217:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3218:
                    return null;
                case 3219:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3220:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3221:
                    return null;
                case 3222:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3223:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3224:
                    return null;
                case 3225:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3226:
                    if (item == "Field")
                    {
                        return "cPartNumber";
                    }
                    else
                    {
                        return "Parts";
                    }
                case 3227:
                    return null;
                case 3233:
                    if (item == "Field")
                    {
                        return "cUserName";
                    }
                    else
                    {
                        return "Users";
                    }
                case 3236:
                    if (item == "Field")
                    {
                        return "cFacilityName";
                    }
                    else
                    {
                        return "Facilities";
                    }
                case 3237:
                    if (item == "Field")
                    {
                        return "cUserName";
                    }
                    else
                    {
                        return "Users";
                    }
                case 3240:
                    if (item == "Field")
                    {
                        return "cField2";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3249:
                    if (item == "Field")
                    {
                        return "cInterval";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 3251:
                    if (item == "Field")
                    {
                        return "cServiceReason";
                    }
                    else
                    {
                        return "CallSheets";
                    }
                case 3254:
                    if (item == "Field")
                    {
                        return "cField17";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3255:
                    if (item == "Field")
                    {
                        return "cField18";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3256:
                    if (item == "Field")
                    {
                        return "cField19";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3257:
                    if (item == "Field")
                    {
                        return "cField20";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3258:
                    if (item == "Field")
                    {
                        return "cField21";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3259:
                    if (item == "Field")
                    {
                        return "cField22";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 3260:
                    if (item == "Field")
                    {
                        return "cField23";
                    }
                    else
                    {
                        return "CallSheetEx";
                    }
                case 4202:
                    if (item == "Field")
                    {
                        return "cFacilityName";
                    }
                    else
                    {
                        return "Facilities";
                    }
                case 4203:
                    if (item == "Field")
                    {
                        return "cModelNumber";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4204:
                    if (item == "Field")
                    {
                        return "cDescription";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4205:
                    if (item == "Field")
                    {
                        return "cField14";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4206:
                    if (item == "Field")
                    {
                        return "cSerialNumber";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4207:
                    if (item == "Field")
                    {
                        return "cField15";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4208:
                    if (item == "Field")
                    {
                        return "cField16";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4209:
                    if (item == "Field")
                    {
                        return "cField33";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4210:
                    if (item == "Field")
                    {
                        return "cField17";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4211:
                    if (item == "Field")
                    {
                        return "cField18";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4213:
                    if (item == "Field")
                    {
                        return "cField19";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4214:
                    if (item == "Field")
                    {
                        return "cPhysicalLocation";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4215:
                    if (item == "Field")
                    {
                        return "cField20";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4216:
                    if (item == "Field")
                    {
                        return "cField21";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4218:
                    if (item == "Field")
                    {
                        return "cFacilityName";
                    }
                    else
                    {
                        return "Facilities";
                    }
                case 4220:
                    if (item == "Field")
                    {
                        return "cField6";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4222:
                    if (item == "Field")
                    {
                        return "cField7";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4223:
                    if (item == "Field")
                    {
                        return "cField25";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4225:
                    if (item == "Field")
                    {
                        return "cDisposition";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4226:
                    return null;
                case 4229:
                    if (item == "Field")
                    {
                        return "cInterval";
                    }
                    else
                    {
                        return "Assets";
                    }
                case 4230:
                    return null;
                case 4231:
                    if (item == "Field")
                    {
                        return "cField1";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4232:
                    if (item == "Field")
                    {
                        return "cField2";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4233:
                    if (item == "Field")
                    {
                        return "cField3";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4234:
                    if (item == "Field")
                    {
                        return "cField4";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4235:
                    if (item == "Field")
                    {
                        return "cField5";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4240:
                    if (item == "Field")
                    {
                        return "cFacilityName";
                    }
                    else
                    {
                        return "Facilities";
                    }
                case 4242:
                    if (item == "Field")
                    {
                        return "cField24";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4243:
                    if (item == "Field")
                    {
                        return "cField26";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4244:
                    if (item == "Field")
                    {
                        return "cField8";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4245:
                    if (item == "Field")
                    {
                        return "cField9";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4246:
                    if (item == "Field")
                    {
                        return "cField10";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4247:
                    if (item == "Field")
                    {
                        return "cField11";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4248:
                    if (item == "Field")
                    {
                        return "cField12";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4249:
                    if (item == "Field")
                    {
                        return "cField13";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4254:
                    return null;
                case 4255:
                    return null;
                case 4256:
                    return null;
                case 4257:
                    return null;
                case 4258:
                    return null;
                case 4262:
                    if (item == "Field")
                    {
                        return "cField32";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                // 4603 to 4606 and 4607 to 4610 both map to the same Addresses columns, so the
                // caller has to tell the two addresses apart itself.
                case 4603:
                    if (item == "Field")
                    {
                        return "cAddress1";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4604:
                    if (item == "Field")
                    {
                        return "cCity";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4605:
                    if (item == "Field")
                    {
                        return "cState";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4606:
                    if (item == "Field")
                    {
                        return "cZip";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4607:
                    if (item == "Field")
                    {
                        return "cAddress1";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4608:
                    if (item == "Field")
                    {
                        return "cCity";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4609:
                    if (item == "Field")
                    {
                        return "cState";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4610:
                    if (item == "Field")
                    {
                        return "cZip";
                    }
                    else
                    {
                        return "Addresses";
                    }
                case 4611:
                    return null;
                case 4612:
                    if (item == "Field")
                    {
                        return "cField1";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4613:
                    if (item == "Field")
                    {
                        return "cField2";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4614:
                    if (item == "Field")
                    {
                        return "cField3";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4615:
                    if (item == "Field")
                    {
                        return "cField4";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4616:
                    if (item == "Field")
                    {
                        return "cField5";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4617:
                    if (item == "Field")
                    {
                        return "cField6";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4618:
                    if (item == "Field")
                    {
                        return "cField7";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4619:
                    if (item == "Field")
                    {
                        return "cField8";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4620:
                    if (item == "Field")
                    {
                        return "cField9";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4633:
                    if (item == "Field")
                    {
                        return "cField10";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4634:
                    if (item == "Field")
                    {
                        return "cField11";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4635:
                    if (item == "Field")
                    {
                        return "cField12";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4636:
                    if (item == "Field")
                    {
                        return "cField13";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4637:
                    if (item == "Field")
                    {
                        return "cField14";
                    }
                    else
                    {
                        return "AssetEx";
                    }
                case 4640:
                    return null;
                default:
                    return null;
            }
        }
    }
}
