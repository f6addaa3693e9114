using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fips = Selmetra.Calibration.Encryption.FIPS.Encryption;

namespace BackEnd.Tests
{
    /// <summary>What several tests share: a new temporary folder, a password encrypted as the log-on hands it to a storage, a run under another culture, and the answering of Windows Forms message boxes.</summary>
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
    
        /// <summary>Starts a timer on this thread that closes each modal form but <paramref name="except"/>, as a user answering a message box would, and adds its caption to the list.</summary>
        internal static Timer StartModalBoxCloser(List<string> captions, Form except = null)
        {
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != except && f.Modal).ToList())
                {
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            closer.Start();
            return closer;
        }
    }
}
