using System.IO;
using Selmetra.Calibration.Encryption;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// Returns the MD5 hash of a file.
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <returns>Base64 encoded MD5 hash string</returns>
        public static string ComputeFileMD5(string path)
        {
            // Checked up front so a missing file fails with the path in the message.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File not found: " + path);
            }

            // Reads the whole file into memory before hashing.
            return Encryption.Encryption.ComputeMD5(File.ReadAllBytes(path));
        }
    }
}
