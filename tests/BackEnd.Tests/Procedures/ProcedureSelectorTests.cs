using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.ProcedureSelector;
using Xunit;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Procedures
{
    /// <summary>
    /// A procedure directory made in a temp folder: compiled procedures in the three binary formats,
    /// one plain-text procedure and proc.dir, with metcal.ini pointing at it.
    /// </summary>
    [Collection("Runtime session")]
    public class ProcedureSelectorTests : IDisposable
    {
        // Adjustment threshold stored as raw IEEE 754 bytes (bytes that survive text decoding).
        static readonly byte[] Threshold = { 0x7F, 0x7F, 0x7F, 0x7F, 0x7F, 0x7F, 0x51, 0x40 };
        readonly string dir = Path.Combine(Path.GetTempPath(), "procs" + Guid.NewGuid().ToString("N"));

        public ProcedureSelectorTests()
        {
            Directory.CreateDirectory(dir);
            // A new, empty metcal.ini: it fails validation of required settings, but is loaded
            // and kept as the file the procedure directory is saved to.
            MetcalConfigurationManager.Instance.LoadSettings(Path.Combine(dir, "metcal.ini"), true);
            MetcalConfigurationManager.Instance.ProcedureDirectory = dir;

            var details = new List<(char, string)> { ('\x06', "2021-03-04"), ('\x07', "A. Author"), ('\x08', "3"), ('\x0A', "12"), ('T', "Bench Calibrator"), ('T', "Resistance Std") };
            File.WriteAllBytes(Path.Combine(dir, "v1.pro"), Fixed(8, "7.2", 182, 92, new[] { ('\x05', "Meter 45"), ('\x05', "Meter 45 Dual") }.Concat(details)));
            File.WriteAllBytes(Path.Combine(dir, "v2.pro"), Fixed(9, "8.3", 3479, 270, new[] { ('\x05', "Counter 53") }.Concat(details)));
            File.WriteAllBytes(Path.Combine(dir, "v3.pro"), Version3(new[] { ('\x05', "Scope 20"), ('\x07', "B. Author"), ('T', "Scope Calibrator") }));
            File.WriteAllLines(Path.Combine(dir, "text.pro"), new[] { "INSTRUMENT:            Source 10", "AUTHOR:                C. Author", "STANDARD:              Reference Meter" });
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheDirectoryIsReadThroughEachFormatAndCached()
        {
            WriteProcDir();
            var form = new FormProcedureOpen();
            var procs = form.GetAllProFiles(dir).ToDictionary(p => p.Instrument);

            Assert.Equal(new[] { "Counter 53", "Meter 45", "Meter 45 Dual", "Scope 20", "Source 10" }, procs.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "1", "1", "2", "3", "N/A" }, procs.Values.Select(p => p.ProcVer).OrderBy(v => v));
            Assert.Equal("v1.pro", procs["Meter 45 Dual"].Pro);          // group member shares its file
            Assert.Equal("Meter 45    Meter 45 Dual", procs["Meter 45"].InstrumentLines);
            Assert.Equal("A. Author", procs["Counter 53"].Author);
            Assert.Equal("2021-03-04", procs["Counter 53"].Date);
            Assert.Equal("Bench Calibrator || Resistance Std", procs["Meter 45"].References);
            Assert.Equal("8.3.0.0", procs["Counter 53"].MC);
            Assert.Equal("B. Author", procs["Scope 20"].Author);
            Assert.Equal("C. Author", procs["Source 10"].Author);
            Assert.Equal("Reference Meter", procs["Source 10"].References);
            var threshold = typeof(Procedure).GetProperty("DetailsAdjustmentThreshold", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(BitConverter.ToDouble(Threshold, 0).ToString("G12") + "%", threshold.GetValue(procs["Counter 53"]));

            // The compiled procedures went into procedures.cache; the next load takes their details
            // from there (validation is off) rather than from the files.
            var cache = File.ReadAllLines(Path.Combine(dir, "procedures.cache"));
            Assert.Equal(new[] { "1", "2", "3" }, cache.Select(l => l.Split('\t')[14]).OrderBy(v => v));
            File.WriteAllBytes(Path.Combine(dir, "v3.pro"), Version3(new[] { ('\x05', "Scope 20"), ('\x07', "Someone Else") }));
            Assert.Equal("B. Author", form.GetAllProFiles(dir).Single(p => p.Instrument == "Scope 20").Author);
        }

        [Fact]
        public void RebuildMakesProcDirFromTheProcedureFiles()
        {
            Selmetra.Calibration.ProcedureSelector.Config.Instance.Init();
            Assert.True(RebuildProcDir.RebuildProcedureDirectoryFile(false));

            var lines = File.ReadAllLines(Path.Combine(dir, "proc.dir"));
            Assert.Equal(5, lines.Length);
            Assert.All(lines, l => Assert.Equal(73, l.Length));
            // One entry per instrument line: the two of v1.pro form a group, the plain-text
            // procedure is entered uncompiled.
            Assert.Contains(" EF  v1.pro       Meter 45" + new string(' ', 47), lines);
            Assert.Contains(" E L v1.pro       Meter 45 Dual" + new string(' ', 42), lines);
            Assert.Contains(lines, l => l.StartsWith("  FL text.pro     Source 10"));
            Assert.Equal("v1.pro", ProcedureFileFinder.FindProFile("meter 45 dual").Pro);
            Assert.Equal("Counter 53", ProcedureFileFinder.FindProFile("COUNTER 53").Instrument);
            Assert.Null(ProcedureFileFinder.FindProFile("Nothing"));
        }

        [Fact]
        public void TheFormListsFiltersAndReturnsTheSelectedProcedure()
        {
            WriteProcDir();
            int listed = -1, filtered = -1;
            // The selector is shown modally and hidden, not disposed, when a procedure is picked (the
            // editor keeps one instance); its folder watchers stay on the form.
            var form = new FormProcedureOpen { Configuration = FormProcedureOpen.SelectorConfiguration.Run, AutoFind = true };
            var grid = (DataGridView)form.Controls.Find("dataGridView1", true).Single();
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                listed = grid.Rows.Count;
                form.Controls.Find("textBoxInstrumentLine", true).Single().Text = "dual";
                ((Button)form.Controls.Find("buttonFind", true).Single()).PerformClick();
                filtered = grid.Rows.Count;            // the filter matches the whole group
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                ((Button)form.Controls.Find("buttonSelect", true).Single()).PerformClick();
            }));

            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.Equal("Run procedure from " + dir, form.Text);
            Assert.Equal(5, listed);
            Assert.Equal(2, filtered);
            var selected = form.SelectedProcedureProxies.Single();
            // The proxy is found by the selected row's instrument line and reports its group's first.
            Assert.Equal("Meter 45 Dual", selected.SelectedInstrumentLine);
            Assert.Equal("Meter 45", selected.Instrument);
            Assert.Equal(Path.Combine(dir, "v1.pro"), selected.FullFileName);
        }

        [Fact]
        public void HidingWhileProcDirIsLockedIsReportedAndUndone()
        {
            WriteProcDir();
            var boxes = new List<string>();
            bool hidden = true;
            var form = new FormProcedureOpen { Configuration = FormProcedureOpen.SelectorConfiguration.Open, EditorMode = true, AutoFind = true };
            var grid = (DataGridView)form.Controls.Find("dataGridView1", true).Single();
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                var closer = StartModalBoxCloser(boxes, form);
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Counter 53");
                grid.ClearSelection();
                row.Selected = true;
                // Another program holds proc.dir open for reading only, so it cannot be written.
                using (new FileStream(Path.Combine(dir, "proc.dir"), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ((Button)form.Controls.Find("buttonHide", true).Single()).PerformClick();
                }
                hidden = ((Procedure)row.DataBoundItem).Hidden;
                closer.Stop();
                form.Close();
            }));

            form.ShowDialog();
            Assert.Equal(new[] { "Procedure Selector" }, boxes);
            Assert.False(hidden);                      // as before the failed write
        }

        void WriteProcDir()
        {
            var entries = new[] { " EF  v1.pro       Meter 45", " E L v1.pro       Meter 45 Dual", " EFL v2.pro       Counter 53", " EFL v3.pro       Scope 20", "  FL text.pro     Source 10" };
            File.WriteAllText(Path.Combine(dir, "proc.dir"), string.Concat(entries.Select(e => e.PadRight(73) + "\r\n")));
        }

        // Versions 1 and 2: fixed-width lines after a fixed header; each line is a token byte, the
        // rest of a 12-byte line header, then the text.
        static byte[] Fixed(byte format, string version, int headerSize, int lineLength, IEnumerable<(char Token, string Text)> lines)
        {
            var bytes = Preamble(headerSize, version, format, 0x12);
            foreach (var (token, text) in lines.Concat(new[] { ('\x09', (string)null) }))
            {
                var line = new byte[lineLength];
                line[0] = (byte)token;
                (text == null ? Threshold : Encoding.ASCII.GetBytes(text)).CopyTo(line, 12);
                bytes.AddRange(line);
            }
            return bytes.ToArray();
        }

        // Version 3 (not executable): a 21-byte preamble with the statement count, a table of
        // 2-byte line lengths, then the lines, each with a 24-byte header.
        static byte[] Version3(IEnumerable<(char Token, string Text)> lines)
        {
            var data = lines.Select(l => new[] { (byte)l.Token }.Concat(new byte[23]).Concat(Encoding.ASCII.GetBytes(l.Text)).ToArray()).ToList();
            var bytes = Preamble(21, "8.3", 10, 0x02);
            bytes[17] = (byte)data.Count;
            foreach (var d in data)
            {
                bytes.AddRange(BitConverter.GetBytes((ushort)d.Length));
            }
            data.ForEach(bytes.AddRange);
            return bytes.ToArray();
        }

        static List<byte> Preamble(int size, string version, byte format, byte flags)
        {
            var bytes = new byte[size];
            Encoding.ASCII.GetBytes(version).CopyTo(bytes, 4);
            bytes[12] = format;
            bytes[13] = flags;
            return bytes.ToList();
        }
    }
}
