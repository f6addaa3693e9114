using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// A published procedure package (.pxe): a zip holding the project file (.mcproj), the
    /// compiled procedures (.mc) and their support files. Read-only; dispose to close the file.
    /// </summary>
    public class Pxe : IDisposable
    {
        private readonly ZipFile _zip;

        public Pxe(string path)
        {
            Path = path;
            _zip = ZipFile.Read(path);
        }

        public string Path { get; private set; }

        /// <summary>Names of the compiled procedures (.mc entries) in the package.</summary>
        public List<string> FilesMc
        {
            get
            {
                return _zip.Entries
                    .Where(e => !e.IsDirectory && e.FileName.EndsWith(".mc", StringComparison.OrdinalIgnoreCase))
                    .Select(e => e.FileName)
                    .ToList();
            }
        }

        /// <summary>A stream over the package's project file, or null when it has none.</summary>
        public Stream OpenMcProj()
        {
            var entry = _zip.Entries.FirstOrDefault(e => !e.IsDirectory && e.FileName.EndsWith(".mcproj", StringComparison.OrdinalIgnoreCase));
            return entry == null ? null : Extract(entry);
        }

        /// <summary>The bytes of a compiled procedure named as in FilesMc.</summary>
        public byte[] ReadMc(string name)
        {
            var entry = _zip[name] ?? throw new FileNotFoundException("The package has no " + name + ".", name);
            return Extract(entry).ToArray();
        }

        private static MemoryStream Extract(ZipEntry entry)
        {
            var stream = new MemoryStream();
            entry.Extract(stream);
            stream.Position = 0;
            return stream;
        }

        public void Dispose()
        {
            _zip.Dispose();
        }
    }
}
