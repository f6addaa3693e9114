namespace Selmetra.Calibration.Metcal.Instruments
{
    /// <summary>
    /// Constants used by the InstrumentConfiguration classes.
    /// </summary>
    public static class InstrumentConstants
    {
        /// <summary>
        /// The maximum number of primary devices in a instruments config file.
        /// Primary devices have a colon, they can also have auxiliary devices.
        /// </summary>
        public const int MAX_PRIMARY_DEVICES = 64;

        /// <summary>
        /// A GPIB address value meaning no address.
        /// </summary>
        public const int GPIB_ADDRESS_NONE = -1;

        /// <summary>
        /// The minimum for a GPIB address.
        /// </summary>
        public const int GPIB_ADDRESS_MIN = 0;

        /// <summary>
        /// The maximum for a GPIB address.
        /// </summary>
        public const int GPIB_ADDRESS_MAX = 30;

        /// <summary>
        /// The minimum for a board number.
        /// </summary>
        public const int GPIB_BOARD_NUM_MIN = 0;

        /// <summary>
        /// The maximum for a board number.
        /// </summary>
        public const int GPIB_BOARD_NUM_MAX = 99;

        /// <summary>
        /// The first part of a instrument definition file name.
        /// </summary>
        public const string FILENAME_PREFIX = "instrument_configuration";

        /// <summary>
        /// The file extension for a instrument definition file.
        /// </summary>
        public const string FILENAME_EXTENSION = ".json";

        /// <summary>
        /// The default instrument configuration file, include the file extension.
        /// </summary>
        public const string DEFAULT_FILENAME = FILENAME_PREFIX + FILENAME_EXTENSION;

        /// <summary>
        /// Comments start with this.
        /// </summary>
        public const string LINE_COMMENT_CHAR = "#";

        /// <summary>
        /// Begin a definition for a device using the manual mode.
        /// </summary>
        public const string MANUAL_START_CHAR = ":";

        /// <summary>
        /// The position when a item is not found in a string, such as searching with IndexOf.
        /// </summary>
        public const int NOT_FOUND = -1;

        /// <summary>
        /// Serial definition lines start with one of these.
        /// </summary>
        public static readonly string[] SERIAL_START_CHARS = { "c", "C", "l", "L" };
    }
}
