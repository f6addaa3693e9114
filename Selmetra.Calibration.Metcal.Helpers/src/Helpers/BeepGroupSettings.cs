using System;
namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// provides helper methods to convert the BeepGroupSettings to string and vice versa
    /// </summary>
    public class BeepGroupSettings
    {
        // OFF Param
        public const string OFF = "OFF";

        // Delay Between Groups Param
        public const double BEEP_DELAY_BETWEEN_GROUPS_MIN = 0.1;
        public const double BEEP_DELAY_BETWEEN_GROUPS_MAX = 3600.0;

        // Delay Between Beeps Param
        public const double BEEP_DELAY_BETWEEN_BEEPS_MIN = 0.1;
        public const double BEEP_DELAY_BETWEEN_BEEPS_MAX = 60.0;

        // Beep Group Count Param
        public const int BEEP_GROUP_COUNT_UNLIMITED = 0;
        public const int BEEP_GROUP_COUNT_MIN = 1;
        public const int BEEP_GROUP_COUNT_MAX = 100;
        /// <summary>
        /// This is 101, one above BEEP_GROUP_COUNT_MAX, and the UI uses it to show unlimited
        /// groups.
        /// </summary>
        private const int BEEP_UNLIMITED_GROUPS_UI = 0x65;

        // Beep Number of Beeps Per Group Param
        public const int BEEP_NUM_PER_GROUP_COUNT_MIN = 1;
        public const int BEEP_NUM_PER_GROUP_COUNT_MAX = 100;


        /// <summary>
        /// Initializes a new instance of the <see cref="BeepGroupSettings"/> class.
        /// </summary>
        /// <param name="param">The command string that the instrument driver sends to the workstation layer</param>
        /// <exception cref="System.ArgumentException"></exception>
        public BeepGroupSettings(string param)
        {
            // Set to defaults first and then change them
            DelayBetweenGroups = BEEP_DELAY_BETWEEN_GROUPS_MIN;
            // Defaults are set before the checks below, so an OFF setting still leaves every value
            // at its minimum.
            DelayBetweenBeeps = BEEP_DELAY_BETWEEN_BEEPS_MIN;
            GroupCount = BEEP_GROUP_COUNT_MIN;
            BeepsPerGroup = BEEP_NUM_PER_GROUP_COUNT_MIN;

            if (string.IsNullOrWhiteSpace(param))
            {
                throw new ArgumentException("Invalid beep group format: Empty format settings.");
            }

            if (param.Trim().Equals(OFF, StringComparison.CurrentCultureIgnoreCase))
            {
                Enabled = false;
                return;
            }

            // Order is fixed: group count, delay between groups, beeps per group, delay between
            // beeps, abort flag. Empty fields are dropped, so "1,,2,3,4,true" counts as five
            // arguments.
            var processArgs = param.Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (processArgs.Length != 5)
            {
                throw new ArgumentException("Invalid beep group format: Invalid number of arguments.");
            }

            // convert param to the number of beep groups
            int tempGroupCount;

            if (int.TryParse(processArgs[0], out tempGroupCount))
            {
                // Out-of-range counts are clamped, not rejected. Values go to 0..100, and 0 means
                // unlimited until the check at the end.
                GroupCount = tempGroupCount > BEEP_GROUP_COUNT_MAX
                    ? BEEP_GROUP_COUNT_MAX
                    : (tempGroupCount < BEEP_GROUP_COUNT_UNLIMITED) ? BEEP_GROUP_COUNT_UNLIMITED : tempGroupCount;
            }
            else
            {
                throw new ArgumentException("Invalid beep group format: Invalid Number of Groups argument.");
            }


            // convert param to the delay between beep groups
            double tempDelayBetweenGroups;
            // The text uses a dot for decimals and is converted to the local separator before
            // parsing. Values are clamped to 0.1..3600 seconds.
            if (double.TryParse(LocalizationHelper.ReplaceDotWithDecimalSeparator(processArgs[1]), out tempDelayBetweenGroups))
            {
                DelayBetweenGroups = tempDelayBetweenGroups > BEEP_DELAY_BETWEEN_GROUPS_MAX
                    ? BEEP_DELAY_BETWEEN_GROUPS_MAX
                    : (tempDelayBetweenGroups < BEEP_DELAY_BETWEEN_GROUPS_MIN) ? BEEP_DELAY_BETWEEN_GROUPS_MIN : tempDelayBetweenGroups;
            }
            else
            {
                throw new ArgumentException("Invalid beep group format: Invalid Delay Between Groups argument.");
            }

            // convert param to the number of beeps per group
            int tempBeepsPerGroup;
            if (int.TryParse(processArgs[2], out tempBeepsPerGroup))
            {
                BeepsPerGroup = tempBeepsPerGroup > BEEP_NUM_PER_GROUP_COUNT_MAX
                    ? BEEP_NUM_PER_GROUP_COUNT_MAX
                    : (tempBeepsPerGroup < BEEP_NUM_PER_GROUP_COUNT_MIN) ? BEEP_NUM_PER_GROUP_COUNT_MIN : tempBeepsPerGroup;
            }
            else
            {
                throw new ArgumentException("Invalid beep group format. Invalid Number of Beeps per Group argument.");
            }

            // convert param to the delay between beeps
            double tempDelayBetweenBeeps;
            if (double.TryParse(LocalizationHelper.ReplaceDotWithDecimalSeparator(processArgs[3]), out tempDelayBetweenBeeps))
            {
                DelayBetweenBeeps = tempDelayBetweenBeeps > BEEP_DELAY_BETWEEN_BEEPS_MAX
                    ? BEEP_DELAY_BETWEEN_BEEPS_MAX
                    : (tempDelayBetweenBeeps < BEEP_DELAY_BETWEEN_BEEPS_MIN) ? BEEP_DELAY_BETWEEN_BEEPS_MIN : tempDelayBetweenBeeps;
            }
            else
            {
                throw new ArgumentException("Invalid beep group format: Invalid Delay Between Beeps argument.");
            }

            // convert param to user abort flag
            bool tempAllowUserToAbort;
            // bool.TryParse accepts only true or false, in any case and with surrounding spaces.
            if (bool.TryParse(processArgs[4], out tempAllowUserToAbort))
            {
                AllowUserToAbort = tempAllowUserToAbort;
            }
            else
            {
                throw new ArgumentException("Invalid beep group format: Invalid User Interrupt argument.");
            }

            Enabled = true;

            // if allow user to abort is checked and the group count is 0, use 101 on the UI to describe the unlimitted beeps
            if (AllowUserToAbort && GroupCount == BEEP_GROUP_COUNT_UNLIMITED)
            {
                GroupCount = BEEP_UNLIMITED_GROUPS_UI;
            }
            // unlimitted groups are not allowed without user abort
            if (GroupCount == BEEP_GROUP_COUNT_UNLIMITED)
            {
                GroupCount = BEEP_GROUP_COUNT_MIN;
            }
        }

        /// <summary>
        /// Goes through the string form, so both constructors apply the same clamping and the
        /// unlimited rule. With enabled set to false, only the minimum defaults are set.
        /// </summary>
        public BeepGroupSettings(bool enabled, int groupCount, double delayBetweenGroups, int beepsPerGroupCount, double delayBetweenBeeps, bool allowUserToAbort)
            : this(CreateString(enabled, groupCount, delayBetweenGroups, beepsPerGroupCount, delayBetweenBeeps, allowUserToAbort))
        {
        }

        public double DelayBetweenGroups { get; set; }
        public double DelayBetweenBeeps { get; set; }
        public int GroupCount { get; set; }
        public int BeepsPerGroup { get; set; }
        public bool Enabled { get; set; }
        public bool AllowUserToAbort { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return CreateString(Enabled, GroupCount, DelayBetweenGroups, BeepsPerGroup, DelayBetweenBeeps, AllowUserToAbort);
        }

        /// <summary>
        /// Creates the string, this would be called by the constructor or the ToString().
        /// </summary>
        /// <returns></returns>
        private static string CreateString(bool enabled, int groupCount, double delayBetweenGroups, int beepsPerGroupCount, double delayBetweenBeeps, bool allowUserToAbort)
        {
            string newParam;
            if (enabled)
            {
                // Set limits
                if (delayBetweenGroups < BEEP_DELAY_BETWEEN_GROUPS_MIN)
                {
                    delayBetweenGroups = BEEP_DELAY_BETWEEN_GROUPS_MIN;
                }
                else if (delayBetweenGroups > BEEP_DELAY_BETWEEN_GROUPS_MAX)
                {
                    delayBetweenGroups = BEEP_DELAY_BETWEEN_GROUPS_MAX;
                }
                if (delayBetweenBeeps < BEEP_DELAY_BETWEEN_BEEPS_MIN)
                {
                    delayBetweenBeeps = BEEP_DELAY_BETWEEN_BEEPS_MIN;
                }
                else if (delayBetweenBeeps > BEEP_DELAY_BETWEEN_BEEPS_MAX)
                {
                    delayBetweenBeeps = BEEP_DELAY_BETWEEN_BEEPS_MAX;
                }
                if (groupCount < BEEP_GROUP_COUNT_MIN)
                {
                    groupCount = BEEP_GROUP_COUNT_MIN;
                }
                else if (groupCount >= BEEP_UNLIMITED_GROUPS_UI)
                {
                    groupCount = BEEP_GROUP_COUNT_UNLIMITED;
                }
                if (beepsPerGroupCount < BEEP_NUM_PER_GROUP_COUNT_MIN)
                {
                    beepsPerGroupCount = BEEP_NUM_PER_GROUP_COUNT_MIN;
                }
                else if (beepsPerGroupCount > BEEP_NUM_PER_GROUP_COUNT_MAX)
                {
                    beepsPerGroupCount = BEEP_NUM_PER_GROUP_COUNT_MAX;
                }

                // Create the param string
                newParam = string.Format("{0}, ", groupCount)
                            + LocalizationHelper.ReplaceDecimalSeparatorWithDot(string.Format("{0}", delayBetweenGroups)) + ", "
                            + string.Format("{0}, ", beepsPerGroupCount)
                            + LocalizationHelper.ReplaceDecimalSeparatorWithDot(string.Format("{0}", delayBetweenBeeps)) + ", "
                            + string.Format("{0}", allowUserToAbort);
            }
            else
            {
                newParam = OFF;
            }

            return newParam;
        }
    }
}
