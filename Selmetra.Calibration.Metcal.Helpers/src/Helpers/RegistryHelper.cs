using System;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>The application whose window or setting RegistryHelper saves.</summary>
    public enum MetApp
    {
        Editor,
        EditorOptions,
        ProcedureEditor,
        Runtime,
        McTouch,
    }

    /// <summary>
    /// Stores user settings (last folders, window sizes) under the current user's
    /// Software\Selmetra Calibration key, one subkey per caller key.
    /// </summary>
    public static class RegistryHelper
    {
        private const string RootKey = @"Software\Selmetra Calibration\";

        /// <summary>
        /// The stored value, or an empty string when the key or item does not exist.
        /// </summary>
        public static string ReadFromRegistry(string key, string item)
        {
            using (var subKey = Registry.CurrentUser.OpenSubKey(RootKey + key))
            {
                return subKey?.GetValue(item)?.ToString() ?? string.Empty;
            }
        }

        public static void SaveToRegistry(string key, string item, string value)
        {
            using (var subKey = Registry.CurrentUser.CreateSubKey(RootKey + key))
            {
                subKey.SetValue(item, value ?? string.Empty, RegistryValueKind.String);
            }
        }
            // Overloads of the runtime (Selmetra.Calibration.Metcal) and the editor's projects: the application that saves is
        // named, all of them keep their values under the same root, one subkey per window type.

        public static string ReadFromRegistry(string key, string item, MetApp app) => ReadFromRegistry(key, item);

        public static void SaveToRegistry(string key, string item, string value, MetApp app) => SaveToRegistry(key, item, value);

        /// <summary>The subkey of a window's values: "Windows\" and the window's type name.</summary>
        public static string GetRegistrySubkey(Window window) => @"Windows\" + window.GetType().FullName;

        /// <summary>Saves the window's position, size and state.</summary>
        public static void SaveToRegistry(Window window, MetApp app = MetApp.Editor)
        {
            string key = GetRegistrySubkey(window);
            Rect bounds = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
            SaveToRegistry(key, "Bounds", bounds.ToString(CultureInfo.InvariantCulture), app);
            SaveToRegistry(key, "WindowState", window.WindowState == WindowState.Maximized ? WindowState.Maximized.ToString() : WindowState.Normal.ToString(), app);
        }

        /// <summary>Restores the position, size and state saved for the window, if any.</summary>
        public static void ReadFromRegistry(Window window, MetApp app = MetApp.Editor)
        {
            string key = GetRegistrySubkey(window);
            string bounds = ReadFromRegistry(key, "Bounds", app);
            if (!string.IsNullOrWhiteSpace(bounds))
            {
                Rect rect = Rect.Parse(bounds);
                window.Left = rect.Left;
                window.Top = rect.Top;
                window.Width = rect.Width;
                window.Height = rect.Height;
            }
            if (Enum.TryParse(ReadFromRegistry(key, "WindowState", app), out WindowState state))
            {
                window.WindowState = state;
            }
        }
    }
}
