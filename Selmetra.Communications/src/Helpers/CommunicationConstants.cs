/*
 * Shared numeric and one-letter codes for GPIB addressing, status codes and the serial settings
 * string. The helpers and settings classes compare parsed text against these codes and check
 * ranges against these limits, so changing a value changes both parsing and formatting.
 */
namespace Selmetra.Communications.Helpers
{
    public static class CommunicationConstants
    {
        // GPIB Constants
        public const int GPIB_ADDRESS_NONE = -1;
        public const int GPIB_ADDRESS_MIN = 0;
        public const int GPIB_ADDRESS_MAX = 30;
        /// <summary>
        /// Secondary addresses may arrive raw (0 to 30) or with this offset added (96 to 126).
        /// GpibHelper removes the offset when it checks a value and adds it back when it packs the
        /// secondary into bits 8 and up of a combined address.
        /// </summary>
        public const int GPIB_SECONDARY_ADDRESS_OFFSET = 96;
        public const int GPIB_BOARD_NUM_MIN = 0;
        public const int GPIB_BOARD_NUM_MAX = 99;

        // Metcal Messages Constants
        public const int FCERR_INTERNAL_EXCEPTION = -1;
        public const int FCERR_NO_ERROR = 0;
        public const int FCERR_UNEXPECTED_ERROR = 2;
        public const int FCERR_TIMEOUT = 21;
        public const int FCERR_INVALID_VISA_SESSION = 120;

        public const int FCERR_NO_LISTENER = 65535;

        // Handshake Settings
        public const string METCAL_HANDSHAKE_NONE = "N";
        /// <summary>
        /// DTR/DSR has no Handshake member of its own; "D" is stored as Handshake.None with
        /// DtrEnable set.
        /// </summary>
        public const string METCAL_HANDSHAKE_DTRDSR = "D";
        public const string METCAL_HANDSHAKE_RTSCTS = "H";
        public const string METCAL_HANDSHAKE_RTSONOFF = "R";
        public const string METCAL_HANDSHAKE_XONXOFF = "X";

        // Parity Settings
        public const string PARITY_NONE = "N";
        public const string PARITY_EVEN = "E";
        public const string PARITY_ODD = "O";
        public const string PARITY_MARK = "M";
        public const string PARITY_SPACE = "S";

        // Stop Bit Settings
        public const string STOPBITS_NONE = "0";
        public const string STOPBITS_ONE = "1";
        public const string STOPBITS_ONEPOINTFIVE = "1.5";
        public const string STOPBITS_TWO = "2";

    }
}
