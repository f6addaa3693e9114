using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Window helpers of the runtime's WPF windows: the main window, bringing a window to the top and
    /// removing title-bar buttons through the window style.
    /// </summary>
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0;
        private const uint MF_GRAYED = 0x1;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private static Window _mainWindow;

        /// <summary>
        /// The program's main window (set by the runtime's main view), else the application's,
        /// or null when there is no WPF application.
        /// </summary>
        public static Window MainWindow
        {
            get { return _mainWindow ?? Application.Current?.MainWindow; }
            set { _mainWindow = value; }
        }

        /// <summary>The application's window with the given native handle; null if none has it.</summary>
        public static Window GetWindowFromHandle(IntPtr handle)
        {
            if (Application.Current == null)
                return null;
            foreach (Window window in Application.Current.Windows)
            {
                if (new WindowInteropHelper(window).Handle == handle)
                    return window;
            }
            return null;
        }

        public static void BringToTop(this Window window)
        {
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            // Toggling Topmost raises the window above the others without keeping it there.
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        public static void DisableCloseButton(this Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle != IntPtr.Zero)
            {
                EnableMenuItem(GetSystemMenu(handle, false), SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
            }
        }

        public static void DisableMinimizeButton(this Window window)
        {
            ChangeStyle(window, WS_MINIMIZEBOX);
        }

        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            ChangeStyle(window, WS_MINIMIZEBOX | WS_MAXIMIZEBOX);
        }

        public static void RemoveControlBox(this Window window)
        {
            ChangeStyle(window, WS_SYSMENU);
        }

        /// <summary>
        /// Shows or hides the top-level window of that class (and title, when not empty), e.g. a
        /// splash screen; false when there is no such window.
        /// </summary>
        public static bool ShowWindow(string className, string windowName, bool show)
        {
            var handle = FindWindow(className, string.IsNullOrEmpty(windowName) ? null : windowName);
            return handle != IntPtr.Zero && ShowWindow(handle, show ? 5 /* SW_SHOW */ : 0 /* SW_HIDE */);
        }

        private static void ChangeStyle(Window window, int styleToRemove)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle != IntPtr.Zero)
            {
                SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~styleToRemove);
            }
        }
    }
}
