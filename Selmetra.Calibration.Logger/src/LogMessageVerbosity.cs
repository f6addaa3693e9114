namespace Selmetra.Calibration.Logger
{
    /// <summary>
    /// Enum LogMessageVerbosity
    /// </summary>
    public enum LogMessageVerbosity
    {
        /// <summary>
        /// All messages.
        /// </summary>
        Detailed,

        /// <summary>
        /// Normal log messages.
        /// </summary>
        Normal,

        /// <summary>
        /// Only the important messages.
        /// </summary>
        Minimum
    }
}
