using System;
using System.IO;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// The program's shared data folders: everything lives under the common application data folder
    /// (C:\ProgramData on Windows), in Selmetra\METCAL.
    /// </summary>
    public static class MetcalPath
    {
        public static string ProgramDataSelmetra =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selmetra");

        private static string MetcalData => Path.Combine(ProgramDataSelmetra, "METCAL");

        /// <summary>
        /// The configuration file metcal.ini.
        /// </summary>
        public static string MetcalIni => Path.Combine(MetcalData, "metcal.ini");

        /// <summary>
        /// The log folder, created when missing.
        /// </summary>
        public static string LogFilesPath() => Create(Path.Combine(MetcalData, "Logs"));

        /// <summary>
        /// The folder for downloaded files, created when missing.
        /// </summary>
        public static string GetDownloadsPath() => Create(Path.Combine(MetcalData, "Downloads"));

        private static string Create(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
