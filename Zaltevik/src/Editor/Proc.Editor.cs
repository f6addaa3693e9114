using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Zaltevik
{
    /// <summary>What the procedure editor reads from a procedure: its statements, its CALLs and its changes.</summary>
    public partial class Proc
    {
        private static readonly string[] validExtensions = { ".mc", ".pro" };

        /// <summary>True for the file types the editor compiles (.mc source, .pro compiled).</summary>
        public static bool IsValidExtension(string fileName)
            => validExtensions.Contains(Path.GetExtension(fileName ?? string.Empty), StringComparer.OrdinalIgnoreCase);

        public List<Statement> Statements() => Statement.Parse(Lines().ToList());

        /// <summary>The names of the procedures this one CALLs, each once, in order of first use.</summary>
        public List<string> SubNames()
            => Statements().Where(s => s.Number == StatementNumbers.CALL && s.Text.Length > 0)
                           .Select(s => s.Text).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

        /// <summary>True when the body (the lines after the header) differs from the file's body.</summary>
        public bool IsBodyChanged(string fileName) => !Body(Lines()).SequenceEqual(Body(ReadLines(fileName)));

        /// <summary>The number of header lines that differ from the file's header lines (0 = unchanged).</summary>
        public int HeaderChanged(string fileName)
        {
            var mine = Header(Lines()).ToList();
            var theirs = Header(ReadLines(fileName)).ToList();
            int changed = Math.Abs(mine.Count - theirs.Count);
            for (int i = 0; i < Math.Min(mine.Count, theirs.Count); i++)
            {
                if (!string.Equals(mine[i], theirs[i], StringComparison.Ordinal))
                {
                    changed++;
                }
            }

            return changed;
        }

        private static IEnumerable<string> ReadLines(string fileName)
        {
            var other = new Proc();
            other.ReadFile(fileName);
            return other.Lines();
        }

        private static bool IsStatement(string line) => Statement.Parse(new[] { line }).Count > 0;

        private static IEnumerable<string> Header(IEnumerable<string> lines) => lines.TakeWhile(l => !IsStatement(l));

        private static IEnumerable<string> Body(IEnumerable<string> lines) => lines.SkipWhile(l => !IsStatement(l));
    }

    public static partial class ProcExt
    {
        /// <summary>The procedure source of an .mc file as UTF-8 bytes, the form a package stores.</summary>
        public static byte[] ReadFileMc(string fileName)
        {
            var proc = new Proc();
            if (!proc.ReadFile(fileName))
            {
                throw new FileNotFoundException("Procedure not found", fileName);
            }

            return new UTF8Encoding(false).GetBytes(string.Join("\r\n", proc.Lines()) + "\r\n");
        }

        /// <summary>Writes the source of a compiled procedure (.pro) as an .mc file; false when it can't be read or written.</summary>
        public static bool ProToMc(string proFileName, string mcFileName)
        {
            try
            {
                List<string> lines;
                using (var reader = new BinaryReader(File.OpenRead(proFileName)))
                {
                    lines = Selmetra.Calibration.Metcal.Pro.read(reader).Select(Selmetra.Calibration.Metcal.Pro.fscAsAscii).ToList();
                }

                File.WriteAllText(mcFileName, string.Join("\r\n", lines) + "\r\n", new UTF8Encoding(false));
                return true;
            }
            catch (Exception ex)
            {
                Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
                return false;
            }
        }
    }
}
