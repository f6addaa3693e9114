namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Verbosity of MCLogger. Detailed, Normal and Minimum map onto the logger library's levels
    /// (VerbosityExtensions); the other names callers log with are unmapped and so log, and set
    /// the verbosity, as Normal.
    /// </summary>
    public enum LogVerbosity
    {
        Detailed,
        Normal,
        Minimum,

        Alarm, Brief, Complex, Critical, D, Debug, DebugDetail, Detail, Diagnostic, DiagnosticsVerbose,
        ERROR, Error, Full, Function, High, Info, Informational, Informative, Light, Low, Medium, Min,
        Minimal, Profiling, Quiet, RTV, RTV1, RTV2, Simple, Trace, VERBOSE, Verbose, Warning, hi,
    }
}
