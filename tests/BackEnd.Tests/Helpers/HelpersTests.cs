/*
 * Checks the Metcal library's static helpers against fixed inputs: the file logger's verbosity
 * filter and on/off switch, splitting units and quoted words, symbol replacement, floating-point
 * rounding, date formatting and parsing, and file MD5 hashing. The logger test changes
 * process-wide logger settings and turns logging off again in a finally block. The class is in the
 * "Runtime session" collection, so xUnit never runs it in parallel with other classes that share
 * such static state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Xunit;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Helpers
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so the logger's static settings are not
    /// changed under another class's tests.
    /// </summary>
    [Collection("Runtime session")]
    public class HelpersTests
    {
        [Fact]
        public void MCLogger_WritesToItsFileAndHonoursVerbosityAndEnabled()
        {
            // The logger is static, so the directory, name, verbosity and switch set here stay in
            // effect for later tests until they are changed.
            var dir = NewTempDir();
            MCLogger.SetLogDirectory(dir);
            MCLogger.SetLogName("metcal");
            MCLogger.Verbosity = LogVerbosity.Normal;
            MCLogger.Enabled = true;
            try
            {
                // At Normal verbosity a Detailed message is dropped; the assertions below expect
                // it to be missing from the file.
                MCLogger.Log("detail line", LogVerbosity.Detailed);
                MCLogger.Log("normal line");
                MCLogger.Log("debug line", LogVerbosity.Debug);   // names beyond the three log at Normal
                MCLogger.Log(new InvalidOperationException("failure line"), false);
                // The file is read straight afterwards, so buffered lines must be flushed first.
                MCLogger.Flush();

                // A disabled logger writes nothing, even at Minimum verbosity.
                MCLogger.Enabled = false;
                MCLogger.Log("disabled line", LogVerbosity.Minimum);
                MCLogger.Enabled = true;
                MCLogger.Flush();

                // Single() fails unless exactly one file matching the log name followed by an
                // underscore was created in the fresh directory.
                var text = File.ReadAllText(Directory.GetFiles(dir, "metcal_*.log").Single());
                Assert.Contains("normal line", text);
                Assert.Contains("debug line", text);
                Assert.Contains("failure line", text);
                Assert.DoesNotContain("detail line", text);
                Assert.DoesNotContain("disabled line", text);

                // The assertion expects that assigning Detail leaves the verbosity at Normal.
                MCLogger.Verbosity = LogVerbosity.Detail;
                Assert.Equal(LogVerbosity.Normal, MCLogger.Verbosity);
            }
            finally
            {
                // Logging is turned off again even when an assertion fails, so later tests don't
                // write into this test's temporary directory.
                MCLogger.Enabled = false;
            }
        }

        [Fact]
        public void UnitAndStringHelpers_SplitValuesUnitsAndWords()
        {
            // The unit is the text after the number, and a bare number has none; RemoveUnit trims
            // the spaces around the value it keeps.
            Assert.Equal("mV", UnitHelper.ParseUnit("10 mV"));
            Assert.Equal(string.Empty, UnitHelper.ParseUnit("5"));
            Assert.Equal("10", UnitHelper.RemoveUnit(" 10   mV "));
            Assert.Equal(string.Empty, UnitHelper.RemoveUnit("mV"));

            // Spaces and tabs both separate words, and a quoted run stays one word with its quotes
            // removed.
            Assert.Equal(new[] { "a", "b c", "d" }, StringHelper.ParseText("a \"b c\"\td"));
            // A quote inside a word joins the text before it and the quoted run into one word: x
            // and "y z" give "xy z".
            Assert.Equal(new[] { "xy z" }, StringHelper.ParseText("x\"y z\""));
            Assert.Empty(StringHelper.ParseText(null));
        }

        [Fact]
        public void SymbolHelper_ReplacesGreekOmegaWithOhmSignAndSpotsCorruptibleText()
        {
            // Each Greek capital omega (U+03A9) becomes the ohm sign (U+2126); found lists the
            // replaced symbol once, although it occurs twice.
            var text = SymbolHelper.ReplaceInvalidSymbols("10 \u03a9 and 2 \u03a9", out List<string> found);
            Assert.Equal("10 \u2126 and 2 \u2126", text);
            Assert.Equal(new[] { "\u03a9" }, found);

            // U+00C2 before the degree sign is how a degree sign looks when its UTF-8 bytes are
            // read as single-byte characters; a plain degree sign is not flagged.
            Assert.True(SymbolHelper.ContainsCorruptibleSymbol("25 \u00c2\u00b0C"));
            Assert.False(SymbolHelper.ContainsCorruptibleSymbol("25 \u00b0C"));
        }

        [Fact]
        public void FloatingPointCalculator_AddsSubtractsAndRounds()
        {
            // The invariant culture keeps the decimal point in "1.50" independent of the machine's
            // culture.
            InCulture(CultureInfo.InvariantCulture, () =>
            {
                Assert.Equal(0.3, FloatingPointCalculator.Add(0.1, 0.2));
                Assert.Equal(0.2, FloatingPointCalculator.Subtract(0.3, 0.1));
                // The expected values fix that 1.145 rounds down to 1.14 while -1.155 rounds to
                // -1.16, so any change to the rounding shows here.
                Assert.Equal(1.14, FloatingPointCalculator.RoundToDecimalPlaces(1.145, 2));
                Assert.Equal(-1.16, FloatingPointCalculator.RoundToDecimalPlaces(-1.155, 2));
                Assert.Equal("1.50", FloatingPointCalculator.RoundToDecimalPlaces(CultureInfo.InvariantCulture, 1.5, 2));
                // A negative number of decimal places is refused rather than rounded.
                Assert.Throws<ArgumentOutOfRangeException>(() => FloatingPointCalculator.RoundToDecimalPlaces(1.5, -1));
                // Rounding to an increment: 15.8 / 5 = 3.16 gives 3 steps, so 15; 1.125 / 0.05 =
                // 22.5 gives 22 steps, so 1.1.
                Assert.Equal(15, FloatingPointCalculator.RoundToIncrement(15.8, 5));
                Assert.Equal(1.1, FloatingPointCalculator.RoundToIncrement(1.125, 0.05));
            });
        }

        [Fact]
        public void FloatingPointCalculator_RoundsSmallFractionsAndCarriesToAWholeNumber()
        {
            // 0.0123 / 0.001 = 12.3 gives 12 steps (0.012), and 0.07 rounds to zero whole units.
            Assert.Equal(0.012, FloatingPointCalculator.RoundToIncrement(0.0123, 0.001));
            Assert.Equal(0, FloatingPointCalculator.RoundToIncrement(0.07, 1));
            // With one significant digit, 9.96 carries into a new digit and gives "10".
            Assert.Equal("10", FloatingPointCalculator.RoundToSignificantDigits(CultureInfo.InvariantCulture, 9.96, 1));
        }

        [Fact]
        public void DateTimeHelper_FormatsAndParsesVariableDatDates()
        {
            var when = new DateTime(2024, 1, 31, 14, 5, 9);
            // Dates are formatted year first with a 24-hour clock, and a null date gives an empty
            // string.
            Assert.Equal("2024-01-31 14:05:09", DateTimeHelper.GetDateTimeAsString(when));
            Assert.Equal("2024-01-31", DateTimeHelper.GetDateAsString(when));
            Assert.Equal("14:05:09", DateTimeHelper.GetTimeAsString(when));
            Assert.Equal(string.Empty, DateTimeHelper.GetDateAsString(null));

            // A day-month-year text with a two-digit year comes back in the same full form, set to
            // midnight.
            Assert.Equal("2021-03-05 00:00:00", DateTimeHelper.ParseVariableDatDate("05-3\u6708-21"));
            Assert.Equal("31-2-21", DateTimeHelper.ParseVariableDatDate("31-2-21"));   // no such date: kept
            // Text that is not a date is returned unchanged.
            Assert.Equal("not a date", DateTimeHelper.ParseVariableDatDate("not a date"));
        }

        [Fact]
        public void EncryptionHelper_HashesAFileThroughTheEncryptionLibrary()
        {
            var file = Path.Combine(NewTempDir(), "config.dat");
            var bytes = new byte[] { 1, 2, 3, 250, 251 };
            File.WriteAllBytes(file, bytes);

            string expected;
            // BitConverter gives uppercase hex pairs joined by dashes; removing the dashes gives
            // the form the helper is expected to return.
            using (var md5 = MD5.Create()) expected = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "");
            // Hex, as the encryption part gives it, so it compares with the storages' ComputeMD5ForFile values.
            Assert.Equal(expected, EncryptionHelper.ComputeFileMD5(file));
            Assert.Equal(Selmetra.Calibration.Encryption.Encryption.ComputeMD5ForFile(file), EncryptionHelper.ComputeFileMD5(file));
            // A missing file is reported with FileNotFoundException, not with an empty hash.
            Assert.Throws<FileNotFoundException>(() => EncryptionHelper.ComputeFileMD5(file + ".missing"));
        }
    }
}
