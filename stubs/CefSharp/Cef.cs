// Stand-in for CefSharp's process-wide Cef class, CefSettings and LogSeverity: there is no Chromium here, so
// Initialize only records the settings.
namespace CefSharp
{
    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Disable }

    public class CefSettings
    {
        public string UserAgent { get; set; }
        public string LogFile { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public string LocalesDirPath { get; set; }
        public string Locale { get; set; }
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public int UncaughtExceptionStackSize { get; set; }
        public int RemoteDebuggingPort { get; set; }
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static CefSettings Settings { get; private set; }

        /// <summary>Can be done once per process, as with the real library.</summary>
        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized) return false;
            Settings = settings;
            IsInitialized = true;
            return true;
        }

        public static void Shutdown() => IsInitialized = false;
    }
}
