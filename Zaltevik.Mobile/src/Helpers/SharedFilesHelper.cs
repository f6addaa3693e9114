using System;
using System.IO;
using System.Linq;

namespace Zaltevik.Mobile.Helpers
{
    public static class SharedFilesHelper
    {
        /// <summary>
        /// Total size in bytes of what CopySharedFilesForCheckOut.CopyAll copies: the files of the share,
        /// and of every sub-directory except the top-level ones named in excludeDirs (";"-separated,
        /// whole names, any case).
        /// </summary>
        public static double CalculateShareSize(DirectoryInfo source, string excludeDirs)
        {
            var excludeList = excludeDirs.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            double size = source.GetFiles().Sum(f => (double)f.Length);
            foreach (var dir in source.GetDirectories())
            {
                if (!excludeList.Any(s => s.Equals(dir.Name, StringComparison.OrdinalIgnoreCase)))
                    size += dir.GetFiles("*", SearchOption.AllDirectories).Sum(f => (double)f.Length);
            }
            return size;
        }
    }
}
