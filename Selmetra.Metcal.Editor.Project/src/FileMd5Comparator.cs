/*
 * Grouping key for files that treats two paths as equal when they share a file name and their
 * contents hash to the same MD5. The hash is computed lazily inside Equals and stored on both
 * objects, so each file is read at most once per key object.
 */
using Selmetra.Calibration.Encryption;
using System;
using System.IO;

namespace Selmetra.Metcal.Editor.Project
{
    public class FileMd5Comparator : IFileComparator
    {
        #region data members
        String md5;
        String _name;        
        String _fullName;
        #endregion

        #region Properties
        public string Name => _name;

        public string FullName
        {
            get => _fullName;
            set
            {
                _fullName = value;
                _name = Path.GetFileName(value);
            }
        }
        #endregion

        #region Overriden methods
        /// <summary>
        /// Different names return false at once, without reading either file. Example: two copies
        /// of a.txt with the same bytes are equal, while a.txt in two folders with different bytes
        /// is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            FileMd5Comparator comparator = (FileMd5Comparator)obj;

            if (comparator._name == this._name)
            {
                //generate md5 only when needed
                if (this.md5 == null)
                {
                    md5 = checkMD5(this.FullName);
                }
                if (comparator.md5 == null)
                {
                    comparator.md5 = checkMD5(comparator.FullName);
                }                
                return comparator.md5 == this.md5;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash depends on the name alone, since the MD5 is filled in later by Equals.
            // Equals then separates files by content.
            return $"{_name}".GetHashCode();
        }
        #endregion

        #region private methods
        /// <summary>
        /// An unreadable file gets a fresh GUID instead of a hash, so it never equals any other
        /// file.
        /// </summary>
        private string checkMD5(string filename)
        {
            string md5 = string.Empty;
            try
            {
                using (var stream = File.OpenRead(filename))
                {
                    md5 = Encryption.ComputeMD5FromStream(stream);
                }
            }
            catch
            {
                md5 = Guid.NewGuid().ToString();
            }
            return md5;
        }
        #endregion
    }
}
