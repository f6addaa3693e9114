/*
 * Keeps a second copy of the program from starting. The constructor checks for other processes
 * with this process's name; if there is one, it shows an error and shuts down before loading the
 * XAML. Two static properties hold a window handle and a runtime object for other code to share.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            var currProc = Process.GetCurrentProcess();
            var procs = Process.GetProcessesByName(currProc.ProcessName);
            // The list includes the current process, so a count above 1 means another copy is
            // already running.
            if (procs.Length > 1)
            {
                MessageBox.Show("Multiple instances of MET/CAL Runtime are not allowed.", "MET/CAL", MessageBoxButton.OK, MessageBoxImage.Error);
                Current.Shutdown();
                return;
            }
            InitializeComponent();
        }

        public static IntPtr ActiveWindowHandle { get; set; }

        public static Interfaces.IRunTimeApp RunTime { get; set; }
    }
}
