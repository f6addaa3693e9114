/*
 * Grouping key that treats two paths as the same when their file names match, whatever folders
 * hold them. The hash code comes from the name alone, which keeps it consistent with Equals.
 */
using System;
using System.IO;

namespace Selmetra.Metcal.Editor.Project
{
    class FileNameComparator : IFileComparator
    {
        #region data members
        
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
        /// Exact, case-sensitive name match: C:\a\x.txt equals D:\b\x.txt, but not X.TXT.
        /// </summary>
        public override bool Equals(object obj)
        {
            FileNameComparator comparator = (FileNameComparator)obj;

            if (comparator._name == this._name)
            {                               
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return $"{_name}".GetHashCode();
        }
        #endregion
    }
}
