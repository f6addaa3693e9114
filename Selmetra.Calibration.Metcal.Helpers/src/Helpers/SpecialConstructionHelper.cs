/*
 * Reads a bracketed delay token such as "[D500]" and returns its total as an integer.
 */
using System;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class SpecialConstructionHelper
    {
        /// <summary>
        /// Parses the delay string.
        /// </summary>
        /// <param name="delay">Special construction delay token.</param>
        /// <returns></returns>
        public static int ParseDelay(string delay)
        {
            MCLogger.Log("ParseDelay");
            MCLogger.Log("  delay: " + delay, LogVerbosity.Detailed);

            int delayInt = 0;

            // [D500]
            try
            {
                // Null or blank input returns 0.
                if (!string.IsNullOrWhiteSpace(delay))
                {
                    // remove [ ]
                    // replace D with a space
                    // split the numbers
                    string[] numbers = delay.ToUpper().Replace("[", string.Empty).Replace("]", string.Empty).Replace("D", " ").Trim().Split(' ');

                    // "[d100D200]" is upper-cased, and "100 200" sums to 300. Doubled spaces, as
                    // in "[D100 D200]", leave an empty part. int.Parse throws on that part after
                    // 100 is added, so the catch returns the partial sum of 100.
                    foreach (var number in numbers)
                    {
                        delayInt += int.Parse(number);
                    }

                    MCLogger.Log(string.Format("Delay: {0}ms", delayInt), LogVerbosity.Detailed);
                }
            }
            catch (Exception e)
            {
                // Any parse failure is only logged. The caller gets whatever was summed before it.
                MCLogger.Log(e);
            }

            return delayInt;
        }
    }
}
