/*
 * Covers the foundation utilities: the file logger's verbosity filter and directory change, string
 * encryption with a pass phrase and salt, the ini reader and writer, and GUID checks and quoting.
 * Each test builds its own objects and temp folders through NewTempDir, so the class needs no
 * setup or teardown.
 */
using System;
using System.IO;
using System.Linq;
using GuidHelper;
using Selmetra.Calibration.Configuration;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Logger;
using Xunit;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Foundation
{
    public class FoundationTests
    {
        [Fact]
        public void Logger_WritesLinesAtOrAboveItsVerbosity_AndMovesToAChangedDirectory()
        {
            var dir = NewTempDir();
            // Directory, name and verbosity are set before Enabled turns logging on; Normal lets
            // normal lines through and drops Detailed ones.
            var logger = new Logger { Verbosity = LogMessageVerbosity.Normal };
            logger.SetLogDirectory(dir);
            logger.SetLogName("run");
            logger.Enabled = true;

            logger.Log("detail line", LogMessageVerbosity.Detailed);
            logger.Log("normal line");
            // Logging an exception writes its message and that of its inner exception.
            logger.Log(new InvalidOperationException("broken", new Exception("inner cause")), false);
            logger.Flush();

            // A changed directory starts a new file there.
            var moved = NewTempDir();
            // Changing the directory starts a new file there, so each folder ends with exactly one
            // run_*.log: the earlier lines stay in the first, the moved line goes to the second.
            logger.SetLogDirectory(moved);
            logger.Log("moved line");
            logger.Flush();
            logger.Enabled = false;
            Assert.Contains("moved line", File.ReadAllText(Directory.GetFiles(moved, "run_*.log").Single()));

            var file = Directory.GetFiles(dir, "run_*.log").Single();
            var text = File.ReadAllText(file);
            Assert.Contains("normal line", text);
            Assert.Contains("broken", text);
            Assert.Contains("inner cause", text);
            Assert.DoesNotContain("detail line", text);
        }

        [Fact]
        public void Encryption_RoundTripsAndRejectsWrongInput()
        {
            var cipher = Encryption.Encrypt("calibration secret", "pass phrase", "salt value");
            Assert.NotEqual("calibration secret", cipher);
            Assert.Equal("calibration secret", Encryption.Decrypt(cipher, "pass phrase", "salt value"));

            // A wrong pass phrase throws EncryptionException instead of returning wrong text.
            Assert.Throws<EncryptionException>(() => Encryption.Decrypt(cipher, "another phrase", "salt value"));
            // Each byte becomes two hex digits; the case is lowered before the compare so it does
            // not matter.
            Assert.Equal("0aff", new byte[] { 0x0A, 0xFF }.ByteArrayToHexString().ToLowerInvariant());
        }

        [Fact]
        public void ConfigurationManager_ReadsSectionsSavesAndReadsBack()
        {
            var file = Path.Combine(NewTempDir(), "app.ini");
            // The text covers a ; comment, a value that itself contains =, and a second [Main]
            // section repeating Port in another case.
            File.WriteAllText(file, "; comment\n[Main]\nPort=COM1\nName=a=b\n[Backup]\nPort=COM2\n[Main]\nport=dup\n");

            var config = new ConfigurationManager();
            Assert.True(config.LoadSettings(file));
            Assert.True(config.TryGetValue("Main", "Port", out var main));
            Assert.True(config.TryGetValue("backup", "PORT", out var backup));
            // The first Port value is the one kept and the repeat is reported as a duplicate;
            // everything after the first = belongs to the value.
            Assert.Equal("COM1", main);
            Assert.Equal("COM2", backup);
            Assert.True(config.TryGetValue("Main", "Name", out var name));
            Assert.Equal("a=b", name);
            Assert.Contains("duplicate", config.MessageQueue);

            // Changing a value marks the manager dirty and a successful save clears it;
            // SaveSettings writes back to the file it loaded.
            Assert.True(config.AddOrUpdateSetting("Main", "Port", "COM3"));
            Assert.True(config.IsDirty);
            Assert.True(config.AddOrUpdateSetting("New", "Key", "Value"));
            Assert.True(config.SaveSettings(), config.MessageQueue);
            Assert.False(config.IsDirty);

            var reread = new ConfigurationManager();
            Assert.True(reread.LoadSettings(file));
            Assert.True(reread.TryGetValue("Main", "Port", out var saved));
            Assert.True(reread.TryGetValue("New", "Key", out var added));
            Assert.True(reread.TryGetValue("Backup", "Port", out var untouched));
            Assert.Equal(("COM3", "Value", "COM2"), (saved, added, untouched));

            // A missing file makes LoadSettings return false rather than throw.
            Assert.False(new ConfigurationManager().LoadSettings(Path.Combine(Path.GetDirectoryName(file), "missing.ini")));
        }

        [Fact]
        public void GuidHandler_RecognisesGuidsAndRecordKinds()
        {
            // Braces, surrounding spaces and the 32-digit form without dashes are accepted; 31
            // digits, other text and null are not.
            Assert.True(GuidHandler.IsGuid(" {915F9722-3175-4E4D-A571-4A478E8E5172} "));
            Assert.True(GuidHandler.IsGuid("915f972231754e4da5714a478e8e5172"));
            Assert.False(GuidHandler.IsGuid("915F9722-3175-4E4D-A571-4A478E8E517"));
            Assert.False(GuidHandler.IsGuid("not-a-guid"));
            Assert.False(GuidHandler.IsGuid(null));

            Assert.True(GuidHandler.IsNewRecord(KnownGuids.GuidStringNewRecord));
            Assert.True(GuidHandler.IsExistingRecord(KnownGuids.GuidUsersAdmin));
            Assert.False(GuidHandler.IsExistingRecord(KnownGuids.GuidNewRecord));
            // QuoteGuid gives the lower-case form in single quotes, and null for null.
            Assert.Equal("'915f9722-3175-4e4d-a571-4a478e8e5172'", GuidHandler.QuoteGuid(KnownGuids.GuidUsersAdmin));
            Assert.Null(GuidHandler.QuoteGuid(null));
        }
    }
}
