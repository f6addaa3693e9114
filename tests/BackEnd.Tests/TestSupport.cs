using System;
using System.IO;
using Fips = Selmetra.Calibration.Encryption.FIPS.Encryption;

namespace BackEnd.Tests
{
    /// <summary>What several tests share: a new temporary folder, and a password encrypted as the log-on hands it to a storage.</summary>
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
    }
}
