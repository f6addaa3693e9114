using System;
using System.Globalization;
using System.IO;
using Fips = Selmetra.Calibration.Encryption.FIPS.Encryption;

namespace BackEnd.Tests
{
    /// <summary>What several tests share: a new temporary folder, a password encrypted as the log-on hands it to a storage, and a run under another culture.</summary>
    internal static class TestSupport
    {
        internal static string NewTempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string Encrypted(string password) =>
            Fips.Encrypt(password, "PASSWORD_KEY_PLACEHOLDER", "SALT_PLACEHOLDER", "IV_PLACEHOLDER");

        /// <summary>Runs the body with the thread's culture set to the given one, then puts the old culture back.</summary>
        internal static void InCulture(CultureInfo culture, Action body)
        {
            var saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = culture;
            try
            {
                body();
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }
}
