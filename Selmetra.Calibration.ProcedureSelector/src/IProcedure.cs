namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// The procedure columns shown in the selector grid, common to a loaded procedure and to the
    /// proxy handed back to the caller.
    /// </summary>
    public interface IProcedure
    {
        string Instrument { get; }
        string Pro { get; }
        string References { get; }
        string Author { get; }
        string Rev { get; }
        string Date { get; }
        string MC { get; }
        string ProcVer { get; }
        string InstrumentLines { get; }
        bool Hidden { get; }
    }
}
