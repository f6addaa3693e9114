/*
 * Funnels all editor logging through one shared library logger, exposing its settings and
 * operations as static members. Messages and settings pass straight through to that logger. The
 * only conversion is between the editor's verbosity enum and the library's verbosity enum, handled
 * by the extension methods below.
 */
using System;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Only Minimum, Normal and Detailed have matching library values. The other five members all
    /// convert to the library's Normal.
    /// </summary>
    public enum LogVerbosity
    {
        Detailed, Normal, Minimum,
        Verbose, Debug, Fine, Light, Diagnostic
    }

    public static class VerbosityExtensions
    {
        /// <summary>
        /// Any value without a case falls through to Normal. For example, Diagnostic and Fine both
        /// become Normal.
        /// </summary>
        public static Selmetra.Calibration.Logger.LogMessageVerbosity ToLogMessageVerbosity(this LogVerbosity verbosity)
        {
            switch (verbosity)
            {
                case LogVerbosity.Minimum:
                    return Selmetra.Calibration.Logger.LogMessageVerbosity.Minimum;
                case LogVerbosity.Normal:
                    return Selmetra.Calibration.Logger.LogMessageVerbosity.Normal;
                case LogVerbosity.Detailed:
                    return Selmetra.Calibration.Logger.LogMessageVerbosity.Detailed;
                default:
                    return Selmetra.Calibration.Logger.LogMessageVerbosity.Normal;
            }
        }

        /// <summary>
        /// Library values other than the three matched ones become Normal, so a conversion in
        /// either direction never fails.
        /// </summary>
        public static LogVerbosity ToLogVerbosity(this Selmetra.Calibration.Logger.LogMessageVerbosity verbosity)
        {
            switch (verbosity)
            {
                case Selmetra.Calibration.Logger.LogMessageVerbosity.Minimum:
                    return LogVerbosity.Minimum;
                case Selmetra.Calibration.Logger.LogMessageVerbosity.Normal:
                    return LogVerbosity.Normal;
                case Selmetra.Calibration.Logger.LogMessageVerbosity.Detailed:
                    return LogVerbosity.Detailed;
                default:
                    return LogVerbosity.Normal;
            }
        }
    }

    public class EditorLogger
    {
        /// <summary>
        /// The static constructor creates this instance before any static member is first used, so
        /// every member below shares the same logger and its settings.
        /// </summary>
        private static readonly Selmetra.Calibration.Logger.Logger _instance;

        static EditorLogger()
        {
            _instance = new Selmetra.Calibration.Logger.Logger();
        }

        private EditorLogger() { }

        public static bool UseUTC
        {
            get => _instance.UseUTC;
            set => _instance.UseUTC = value;
        }

        public static int FlushInterval
        {
            get => _instance.FlushInterval;
            set => _instance.FlushInterval = value;
        }

        public static bool Enabled
        {
            get => _instance.Enabled;
            set => _instance.Enabled = value;
        }

        /// <summary>
        /// Because both directions go through the conversions above, extra levels do not survive a
        /// round trip. Setting Debug stores the library's Normal, and reading it back then returns
        /// Normal.
        /// </summary>
        public static LogVerbosity Verbosity
        {
            get => _instance.Verbosity.ToLogVerbosity();
            set => _instance.Verbosity = value.ToLogMessageVerbosity();
        }

        public static int MaximumDays
        {
            get => _instance.MaximumDays;
            set => _instance.MaximumDays = value;
        }

        public static int LogFileSizeLimitBytes
        {
            get => _instance.LogFileSizeLimitBytes;
            set => _instance.LogFileSizeLimitBytes = value;
        }

        public string LogDirectory
        {
            get => _instance.LogDirectory;
        }

        public static void ClearLogs(bool clearAllFiles = false)
        {
            _instance.ClearLogs(clearAllFiles);
        }

        public static void Flush()
        {
            _instance.Flush();
        }

        public static void SetLogDirectory(String path)
        {
            _instance.SetLogDirectory(path);
        }

        public static void SetLogName(String name)
        {
            _instance.SetLogName(name);
        }

        public static void Log(String message)
        {
            // Always logs at Normal, regardless of the logger's current verbosity setting.
            _instance.Log(message, Calibration.Logger.LogMessageVerbosity.Normal);
        }

        public static void Log(String message, LogVerbosity loggingLevel = LogVerbosity.Normal)
        {
            _instance.Log(message, loggingLevel.ToLogMessageVerbosity());
        }

        public static void Log(Exception ex, bool logStackTrace = true)
        {
            _instance.Log(ex, logStackTrace);
        }

        /// <summary>
        /// Writes two separate entries in order: first the context line prefixed with "Exception: "
        /// at Normal, then the exception itself.
        /// </summary>
        public static void Log(Exception ex, String context, bool logStackTrace = true)
        {
            _instance.Log("Exception: " + context, Calibration.Logger.LogMessageVerbosity.Normal);
            _instance.Log(ex, logStackTrace);
        }
    }
}
