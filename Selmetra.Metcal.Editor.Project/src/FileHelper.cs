/*
 * File checks used by the project code: whether another process holds a file open, and whether a
 * path names a config .dat file or a procedure map file.
 */
using System;
using System.IO;

namespace Selmetra.Metcal.Editor.Project
{
    public static class FileHelper
    {
        /// <summary>
        /// Tries to open the file for reading with no sharing. Any IOException, including
        /// FileNotFoundException for a missing file, reports true, and any other exception
        /// propagates.
        /// </summary>
        public static Boolean IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                //open the file in exclusive mode
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            //file was accessed without error. 
            return false;

        }

        public static Boolean IsFileLocked(string fileName)
        {
            FileInfo file = new FileInfo(fileName);
            return IsFileLocked(file);
        }

        public static bool IsConfigDat(string path)
        {
            // Both tests ignore case, so Config_01.DAT counts and xconfig.dat does not.
            return Path.GetExtension(path).ToLower().Equals(".dat") && Path.GetFileName(path).ToLower().StartsWith("config");
        }

        public static bool IsProcedureMap(string path)
        {
            return Path.GetExtension(path).ToLower().Equals(".mpf") && Path.GetFileName(path).ToLower().StartsWith("proceduremap");
        }
    }
}
