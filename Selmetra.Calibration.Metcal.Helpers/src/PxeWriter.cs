using System;
using System.IO;
using Ionic.Zip;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// Writes a procedure package (.pxe, and the editor's source .zip): a zip of flat entries,
    /// read back by Pxe. The comment holds the version of the program that wrote it. Save writes
    /// the file; dispose to release it.
    /// </summary>
    public class PxeWriter : IDisposable
    {
        private readonly ZipFile _zip;
        private readonly string _path;

        public PxeWriter(string path, Version version)
        {
            _path = path;
            _zip = new ZipFile { Comment = version?.ToString() ?? string.Empty };
        }

        /// <summary>Adds a file under its own name (no folders).</summary>
        public void AddEntry(string filePath)
        {
            AddEntry(Path.GetFileName(filePath), File.ReadAllBytes(filePath));
        }

        /// <summary>Adds content under the entry name; an entry of the same name is replaced.</summary>
        public void AddEntry(string entryName, byte[] content)
        {
            if (_zip.ContainsEntry(entryName))
            {
                _zip.RemoveEntry(entryName);
            }

            _zip.AddEntry(entryName, content);
        }

        public void AddEntry(string entryName, Stream content)
        {
            using (var copy = new MemoryStream())
            {
                content.CopyTo(copy);
                AddEntry(entryName, copy.ToArray());
            }
        }

        public void Save()
        {
            _zip.Save(_path);
        }

        public void Dispose()
        {
            _zip.Dispose();
        }
    }
}
