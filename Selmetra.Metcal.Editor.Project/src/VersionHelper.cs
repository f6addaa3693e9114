using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Provide Simple Helper class to retrieve current Assembly version information
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Retrieves Assembly Version for Label Bindings ex. 8.0
        /// </summary>
        public static string GetShortVersion()
        {
            // Major.Minor of this assembly; for example, 8.0.1234.5 gives "8.0".
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            return string.Format("{0}.{1}", version.Major, version.Minor);
        }

        /// <summary>
        /// Includes Full Version Info for Label Bindings ex. 8.0.## 
        /// </summary>
        public static string GetFullVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            // All four parts; for example, "8.0.1234.5".
            return version.ToString();
        }

    }
}
