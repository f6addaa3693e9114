/*
 * Default lengths for each field kind, and the row count that ComboField pads to.
 */
namespace Selmetra.Calibration.Metcal.Prompts
{
    public static class Constants
    {
        public const int DEFAULT_BOOL_LENGTH = 1;
        public const int DEFAULT_FIELD_LENGTH = 32;
        public const int DEFAULT_MEMO_LENGTH  = 4096;
        public const int MAX_ROWS = 50;
    }
}
