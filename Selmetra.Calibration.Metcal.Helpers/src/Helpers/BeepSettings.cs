/*
 * Parses and builds the beep parameter "delay[, count[, TRIP]]" or OFF/NONE. The string
 * constructor reads the fields from last to first, clamps the delay to 0.1–3600 and the count to
 * 0–100, and turns TRIP with a count of 0 into the internal unlimited marker 101. The value
 * constructor formats its arguments with CreateString and then reparses the result, so both
 * constructors apply the same parsing rules. ToString formats the current properties the same way.
 */
using System;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// provides helper methods to convert beep and buzz parameter to string and vice versa
    /// BEEP format is [time Seconds[, count [, TRIP]]] | OFF
    /// </summary>
    public class BeepSettings
    {
        const double BEEP_DELAY_MIN = 0.1;
        const double BEEP_DELAY_MAX = 3600.0;
        const int BEEP_COUNT_MIN = 0;
        const int BEEP_COUNT_MAX = 100;
        /// <summary>
        /// Unlimited is stored as one above the maximum count and written to the string as a count
        /// of 0.
        /// </summary>
        const int BEEP_UNLIMITED = 101;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeepSettings"/> class.
        /// </summary>
        /// <param name="param">
        ///     defines whether to beep when a command sent to instrument or not. This could be 
        ///       "OFF" - no beep
        ///       specified duration to beep forever.
        /// </param>
        public BeepSettings(string param)
        {
            // Set to defaults first and then change them
            Delay = 0;
            // A bare "OFF" keeps these defaults, giving a delay of 0 and a count of 0 with Enabled
            // cleared below.
            Count = 0;
            Enabled = true;

            // Empty fields are kept, and Split always returns at least one element, so the
            // first-field check below always runs. An empty parameter gives [""], which fails to
            // parse and throws.
            var args = param.Split(',');

            // TRIP may sit in the second or third field, so both "2, TRIP" and "2, 5, TRIP" allow
            // the user to abort.
            if (args.Length > 2)
            {
                if (args[2].Trim().Equals("TRIP", StringComparison.CurrentCultureIgnoreCase))
                {
                    AllowUserToAbort = true;
                }
                else
                {
                    throw new ArgumentException("Invalid Beep format. Third argument can only be 'TRIP'.");
                }
            }
            if (args.Length > 1)
            {
                if (args[1].Trim().Equals("TRIP", StringComparison.CurrentCultureIgnoreCase))
                {
                    AllowUserToAbort = true;
                }
                else
                {
                    int tempBeepCount;
                    // Counts are clamped rather than rejected: 150 becomes 100, and -3 becomes 0.
                    if (int.TryParse(args[1], out tempBeepCount))
                    {
                        Count = tempBeepCount > BEEP_COUNT_MAX ? BEEP_COUNT_MAX : (tempBeepCount < BEEP_COUNT_MIN) ? BEEP_COUNT_MIN : tempBeepCount;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid Beep format. Second argument must be 'TRIP' or an integer value (count).");
                    }
                }
            }
            if (args.Length > 0)
            {
                var arg = args[0].Trim();
                // The later fields were already validated, so "OFF, x" still throws even though it
                // disables beeping.
                if (arg.Equals("OFF", StringComparison.CurrentCultureIgnoreCase) || arg.Equals("NONE", StringComparison.CurrentCultureIgnoreCase))
                {
                    Enabled = false;
                }
                else
                {
                    double tempDelay;
                    // The dot is swapped for the current culture's separator, so "0.5" parses even
                    // where a comma is the decimal mark.
                    var norm = LocalizationHelper.ReplaceDotWithDecimalSeparator(arg);
                    if (double.TryParse(norm, out tempDelay))
                    {
                        // For example, 0.05 becomes 0.1 and 5000 becomes 3600.
                        Delay = (tempDelay > BEEP_DELAY_MAX) ? BEEP_DELAY_MAX : ((tempDelay < BEEP_DELAY_MIN) ? BEEP_DELAY_MIN : tempDelay);
                    }
                    else
                    {
                        throw new ArgumentException("Invalid Beep format. First argument must be 'OFF', 'NONE, or a floating point value (delay).");
                    }
                }
            }
            // Without a count, or with a count of 0, TRIP means beep until aborted.
            if (AllowUserToAbort && Count == 0)
            {
                Count = BEEP_UNLIMITED;
            }
        }

        /// <summary>
        /// The values round-trip through text. For example, (true, 2, 101, true) becomes "2, 0,
        /// TRIP", which parses back to a count of 0 with TRIP and therefore to 101.
        /// </summary>
        public BeepSettings(bool enabled, double delay, int count, bool allowUserToAbort)
            : this(CreateString(enabled, delay, count, allowUserToAbort))
        {
        }

        public double Delay { get; set; }
        public int Count { get; set; }
        public bool Enabled { get; set; }
        public bool AllowUserToAbort { get; set; }

        public override string ToString()
        {
            return CreateString(Enabled, Delay, Count, AllowUserToAbort);
        }

        /// <summary>
        /// Creates the string, this would be called by the constructor or the ToString().
        /// </summary>
        /// <returns></returns>
        private static string CreateString(bool enabled, double delay, int count, bool allowUserToAbort)
        {
            string text;
            if (enabled)
            {
                if (delay < BEEP_DELAY_MIN)
                {
                    delay = BEEP_DELAY_MIN;
                }
                // A count of 0 passed here becomes 1, so only 101 writes the unlimited "0". The
                // delay is only raised to its minimum here; it is capped when the string is
                // reparsed.
                if (count < 1)
                {
                    count = 1;
                }
                // The current culture's separator is turned back into a dot so the text reads the
                // same in any culture.
                text = LocalizationHelper.ReplaceDecimalSeparatorWithDot(string.Format("{0}", delay));
                if (count == BEEP_UNLIMITED)
                {
                    text += ", 0";
                }
                else
                {
                    text = string.Format("{0}, {1}", text, count);
                }
                if (allowUserToAbort)
                {
                    text += ", TRIP";
                }
            }
            else
            {
                text = "OFF";
            }
            return text;
        }
    }
}
