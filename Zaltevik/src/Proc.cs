// Plain stand-in for the engine's native half (the procedure engine is not part of the build): see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Zaltevik
{
    /// <summary>
    /// A Metcal procedure in memory: its source lines, the instrument names and revision of its
    /// header. Stands in for the engine's native procedure object; ptr is the handle the engine's
    /// functions take.
    /// </summary>
    public partial class Proc : IDisposable
    {
        private List<string> lines = new List<string>();
        private GCHandle handle;

        public Proc()
        {
            handle = GCHandle.Alloc(this);
        }

        internal IntPtr ptr => handle.IsAllocated ? GCHandle.ToIntPtr(handle) : IntPtr.Zero;

        internal static Proc FromPtr(IntPtr ptr) => (Proc)GCHandle.FromIntPtr(ptr).Target;

        /// <summary>
        /// The names of the INSTRUMENT: lines of the header; a procedure can serve several.
        /// </summary>
        public List<string> Names => HeaderValues("INSTRUMENT:").ToList();

        public string Revision => HeaderValues("REVISION:").FirstOrDefault() ?? string.Empty;

        public bool IsUtf8 => true;

        public bool IsCompiled { get; private set; }

        public IEnumerable<string> Lines() => lines;

        public bool ReadFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            ReadBytes(File.ReadAllBytes(fileName));
            return true;
        }

        /// <summary>
        /// Text that is not valid UTF-8 is read in the system code page, as older procedures are.
        /// </summary>
        public void ReadBytes(byte[] bytes)
        {
            var text = new UTF8Encoding(false, false).GetString(bytes);
            ReadString(text.Contains('\uFFFD') ? Encoding.Default.GetString(bytes) : text.TrimStart('\uFEFF'));
        }

        public void ReadString(string text)
        {
            lines = text.Replace("\r\n", "\n").Split('\n').ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
            {
                lines.RemoveAt(lines.Count - 1);
            }

            IsCompiled = false;
        }

        /// <summary>
        /// A procedure compiles when its header names at least one instrument.
        /// </summary>
        public bool Compile(bool reportErrors)
        {
            IsCompiled = Names.Count > 0;
            if (!IsCompiled && reportErrors)
            {
                Selmetra.Calibration.Metcal.Helpers.MCLogger.Log("Procedure has no INSTRUMENT line.", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Normal);
            }

            return IsCompiled;
        }

        public void Dispose()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }

        private IEnumerable<string> HeaderValues(string keyword)
        {
            return lines.Where(l => l.StartsWith(keyword, StringComparison.OrdinalIgnoreCase))
                        .Select(l => l.Substring(keyword.Length).Trim());
        }
    }

    /// <summary>
    /// Reading and writing procedure files.
    /// </summary>
    public static partial class ProcExt
    {
        public static bool ReadFile(Proc proc, string fileName)
        {
            return proc.ReadFile(fileName);
        }

        /// <summary>
        /// Writes the lines with CR LF endings in UTF-8; false when the file cannot be written.
        /// </summary>
        public static bool WriteFile(Proc proc, string fileName)
        {
            try
            {
                File.WriteAllText(fileName, string.Join("\r\n", proc.Lines()) + "\r\n", new UTF8Encoding(false));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
