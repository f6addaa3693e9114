namespace Metcal.i18n
{
    /// <summary>Text keys of labels and messages, for L.Instance.__(key) or the message boxes that translate keys.</summary>
    public static class LabelNames
    {
        public const string M_MISSING_INSTR_UNKNOWN_DEV = "M_MISSING_INSTR_UNKNOWN_DEV";
        public const string M_PASS = "M_PASS";
        public const string M_FAIL = "M_FAIL";
    }
}
