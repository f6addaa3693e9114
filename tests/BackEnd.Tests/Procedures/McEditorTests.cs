using System;
using System.IO;
using System.Linq;
using Xunit;
using Zaltevik;

namespace BackEnd.Tests.Procedures
{
    public class McEditorTests
    {
        [Fact]
        public void AProcedureIsOpenedEditedAndSavedThroughProcExt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "mc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var source = Path.Combine(dir, "meter.mc");
                File.WriteAllText(source, "INSTRUMENT:            Meter 45\r\nINSTRUMENT:            Meter 45 Dual\r\nREVISION:              3\r\n  1.001  DISP         Connect the meter\r\n");

                using (var proc = new Proc())
                {
                    Assert.False(ProcExt.ReadFile(proc, Path.Combine(dir, "missing.mc")));
                    Assert.True(ProcExt.ReadFile(proc, source));
                    Assert.Equal(new[] { "Meter 45", "Meter 45 Dual" }, proc.Names);
                    Assert.Equal("3", proc.Revision);

                    // The editor hands its edited text back to the procedure, then saves it.
                    var edited = string.Join("\r\n", proc.Lines().Select(l => l.StartsWith("REVISION:") ? "REVISION:              4" : l));
                    proc.ReadString(edited + "\r\n  1.002  DISP         Done\r\n");
                    Assert.True(proc.Compile(false));
                    Assert.True(ProcExt.WriteFile(proc, Path.Combine(dir, "meter2.mc")));
                }

                using (var saved = new Proc())
                {
                    Assert.True(ProcExt.ReadFile(saved, Path.Combine(dir, "meter2.mc")));
                    Assert.Equal("4", saved.Revision);
                    Assert.Equal(5, saved.Lines().Count());
                    Assert.Equal("  1.002  DISP         Done", saved.Lines().Last());
                }

                using (var empty = new Proc())
                {
                    empty.ReadString("  1.001  DISP  no header\r\n");
                    Assert.False(empty.Compile(false));      // nothing names an instrument
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
