using System;

namespace Selmetra.Calibration.Flukium.Helpers
{
    public static class VersionExtensions
    {
        /// <summary>Major.Minor.Build.Revision, as shown in the browser's user agent and log.</summary>
        public static string ToVersionString(this Version version) => version?.ToString(4) ?? string.Empty;
    }
}
