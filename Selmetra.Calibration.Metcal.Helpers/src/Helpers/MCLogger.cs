using System;
using Selmetra.Calibration.Logger;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Static wrapper that sends all app logging to one shared logger.
    /// </summary>
    public class MCLogger
    {
        /// <summary>
        /// Static logger instance class.
        /// </summary>
        private static readonly Logger.Logger _instance;

        /// <summary>
        /// Statically initializes the instance class.
        /// </summary>
        static MCLogger()
        {
            // Created once by the static constructor, before any member is first used.
            _instance = new Logger.Logger();
        }

        /// <summary>
        /// Default private constructor so no objects of this type can be created.
        /// </summary>
        private MCLogger()
        {
            // no creation allowed since this is a logger
        }

        /// <summary>
        /// Log instance.
        /// </summary>
        public static ISelmetraLogger Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Determines whether to use UTC time.  Default = true;
        /// </summary>
        public static bool UseUTC
        {
            get { return _instance.UseUTC; }
            set { _instance.UseUTC = value; }
        }

        /// <summary>
        /// Gets or sets the flush interval in milliseconds. Time interval that the current string stream is written to the log file. Default = 30000 ms (30 seconds).
        /// Valid range: >= 0
        /// </summary>
        public static int FlushInterval
        {
            get { return _instance.FlushInterval; }
            set { _instance.FlushInterval = value; }
        }

        /// <summary>
        /// Gets or set a value indicating whether the logger is enabled or disabled.
        /// </summary>
        public static bool Enabled
        {
            get { return _instance.Enabled; }
            set { _instance.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets the logging verbosity. Default = Normal;
        /// </summary>
        public static LogVerbosity Verbosity
        {
            get { return _instance.Verbosity.ToLogVerbosity(); }
            // Converted through VerbosityExtensions, so an unknown value is stored as Normal.
            set { _instance.Verbosity = value.ToLogMessageVerbosity(); }
        }

        /// <summary>
        /// Gets or sets the maximum number of days that log files will be kept. Default = 30 days;
        /// Valid range: >= 0
        /// 0 = no maximum number of days
        /// </summary>
        public static int MaximumDays
        {
            get { return _instance.MaximumDays; }
            set { _instance.MaximumDays = value; }
        }

        /// <summary>
        /// Gets or sets the log file size limit in bytes. Default = 200000 bytes.
        /// Valid range: Any integer other than 0
        /// 0 = no limit
        /// </summary>
        public static int LogFileSizeLimitBytes
        {
            get { return _instance.LogFileSizeLimitBytes; }
            set { _instance.LogFileSizeLimitBytes = value; }
        }

        /// <summary>
        /// Gets the log directory.
        /// </summary>
        public static string LogDirectory
        {
            get { return _instance.LogDirectory; }
        }

        /// <summary>
        /// Clears all log files.
        /// </summary>
        /// <param name="clearAllFiles">Clears the current log file if set to true.</param>
        public static void ClearLogs(bool clearAllFiles = false)
        {
            _instance.ClearLogs(clearAllFiles);
        }

        /// <summary>
        /// Flushes the current log file. If the Flush Interval is 0, this function will have no effect.
        /// </summary>
        public static void Flush()
        {
            _instance.Flush();
        }

        /// <summary>
        /// Changes the log directory.
        /// </summary>
        /// <param name="path"></param>
        public static void SetLogDirectory(string path)
        {
            _instance.SetLogDirectory(path);
        }

        /// <summary>
        /// Changes the name of the log file.
        /// </summary>
        /// <param name="name"></param>
        public static void SetLogName(string name)
        {
            _instance.SetLogName(name);
        }

        /// <summary>
        /// Logs a message to the log file.
        /// Assumes message verbosity is Normal.
        /// </summary>
        /// <param name="message">Message to display</param>
        /// <remarks>Message will only appear in log file if logging verbosity matches the message verbosity.</remarks>
        public static void Log(string message)
        {
            // Messages logged without a level are treated as Normal.
            _instance.Log(message, LogMessageVerbosity.Normal);
        }

        /// <summary>
        /// Logs a message to the log file.
        /// </summary>
        /// <param name="message">Message to display</param>
        /// <param name="loggingLevel">Message level for this message</param>
        /// <remarks>Message will only appear in log file if logging verbosity matches the message verbosity.</remarks>
        public static void Log(string message, LogVerbosity loggingLevel)
        {
            _instance.Log(message, loggingLevel.ToLogMessageVerbosity());
        }

        /// <summary>
        /// Logs an exception to the log file.
        /// </summary>
        /// <param name="ex">Exception to log</param>
        /// <param name="logStackTrace">Determines whether to log the exception stack trace</param>
        public static void Log(Exception ex, bool logStackTrace = true)
        {
            // The stack trace is logged by default.
            _instance.Log(ex, logStackTrace);
        }
    }
}
