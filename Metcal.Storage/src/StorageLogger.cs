using System;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Helpers;

namespace Metcal.Storage
{
    /// <summary>
    /// The log of a storage back end (one file per storage, e.g. "vellavan_storage"), written through the
    /// shared Selmetra logger. Each line carries the level it was logged at.
    /// </summary>
    public static class StorageLogger
    {
        private static readonly Logger _logger = new Logger();

        public static LogVerbosity Verbosity { get; set; } = LogVerbosity.Normal;

        public static int MaximumDays
        {
            get => _logger.MaximumDays;
            set => _logger.MaximumDays = value;
        }

        public static int LogFileSizeLimitBytes
        {
            get => _logger.LogFileSizeLimitBytes;
            set => _logger.LogFileSizeLimitBytes = value;
        }

        public static bool Enabled
        {
            get => _logger.Enabled;
            set => _logger.Enabled = value;
        }

        public static void SetLogDirectory(string path) => _logger.SetLogDirectory(path);

        public static void SetLogName(string name) => _logger.SetLogName(name);

        public static ISelmetraLogger GetInstance() => _logger;

        public static void Log(string message, LogVerbosity verbosity = LogVerbosity.Normal)
        {
            _logger.Log($"[{verbosity}] {message}", LogMessageVerbosity.Normal);
        }

        public static void Log(Exception ex, bool logStackTrace = true) => _logger.Log(ex, logStackTrace);
    }
}
