// Stands in (test run time, Mono only) for WPF's application start/exit surface that bootstrappers hook:
// Application.Startup/Exit/DispatcherUnhandledException, ShutdownMode, Shutdown.
using System.Windows.Threading;

namespace System.Windows
{
    public enum ShutdownMode { OnLastWindowClose = 0, OnMainWindowClose = 1, OnExplicitShutdown = 2 }

    public class StartupEventArgs : EventArgs
    {
        /// <summary>
        /// Always empty here; in WPF it holds the application's command-line arguments.
        /// </summary>
        public string[] Args { get; } = new string[0];
    }

    public class ExitEventArgs : EventArgs
    {
        public int ApplicationExitCode { get; set; }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public delegate void ExitEventHandler(object sender, ExitEventArgs e);

    public partial class Application
    {
        public ShutdownMode ShutdownMode { get; set; }

        public event StartupEventHandler Startup;

        public event ExitEventHandler Exit;

        public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;

        public void Shutdown() => Shutdown(0);

        /// <summary>
        /// Raises Exit only; WPF also closes windows.
        /// </summary>
        public void Shutdown(int exitCode) => Exit?.Invoke(this, new ExitEventArgs { ApplicationExitCode = exitCode });
    }
}
