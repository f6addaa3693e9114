using System;
using System.Reflection;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// The program's version (the version of this assembly) and the parsing of version texts found in
    /// procedure files.
    /// </summary>
    public static class VersionUtilites
    {
        public static Version MetcalVersion => typeof(VersionUtilites).Assembly.GetName().Version;

        /// <summary>
        /// Major.minor, e.g. "8.3".
        /// </summary>
        public static string MetcalVersionString => MetcalVersion.ToString(2);

        /// <summary>
        /// All four parts, e.g. "8.3.0.12".
        /// </summary>
        public static string MetcalVersionFormattedFull => MetcalVersion.ToString(4);

        /// <summary>
        /// Parses "8", "8.2" or "8.2.1.0" (blanks around it ignored) into a version with unset parts
        /// as 0; returns null for anything else.
        /// </summary>
        public static Version ParseVersion(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                return null;
            }

            var text = version.Trim();
            if (!text.Contains("."))
            {
                text += ".0";
            }

            if (!Version.TryParse(text, out var parsed))
            {
                return null;
            }

            return new Version(parsed.Major, parsed.Minor, Math.Max(parsed.Build, 0), Math.Max(parsed.Revision, 0));
        }
    }
}
