namespace Selmetra.Calibration.Communications
{
    /// <summary>
    /// Command/response terminators; the attribute holds the escape text the interface settings
    /// store (backslash and letter). Character means a custom terminator kept as text.
    /// </summary>
    public enum Terminator
    {
        [TerminatorCharacter("")] None,
        [TerminatorCharacter(@"\r")] CR,
        [TerminatorCharacter(@"\n")] LF,
        [TerminatorCharacter(@"\r\n")] CRLF,
        Character
    }
}
