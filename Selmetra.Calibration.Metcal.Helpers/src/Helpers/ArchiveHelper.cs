using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Selmetra.Calibration.Metcal.Helpers;
using Ionic.Zip;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Packs log files into one or more zip archives for support.
    /// </summary>
    public static class ArchiveHelper
    {
        /// <summary>
        /// Create a zip file containing application log files with names given by the filePattern.
        /// The max file size is controlled by the maxArchiveSize parameter. When the maxArchiveSize is made, a new zip file is created.
        /// </summary>
        /// <param name="zipDir">Full directory where the zip file is written</param>
        /// <param name="supplementalDir">Supplemental files to be included in the zip file</param>
        /// <param name="supportLogFilePattern">Log file name pattern to be included in the zip file</param>
        /// <param name="supportMaxArchiveSize">The maximum size in bytes of the zip file before starting a new zip file</param>
        /// <returns>
        ///   <c>true</c> if the specified archive to zip is valid; otherwise, <c>false</c>.
        /// </returns>
        public static bool ArchiveLogFiles(string zipDir, string supplementalDir, string supportLogFilePattern,
            int supportMaxArchiveSize, out string message)
        {
            MCLogger.Log("ArchiveLogFiles");
            MCLogger.Log("  zipDir: " + zipDir, LogVerbosity.Detailed);
            MCLogger.Log("  supplementalDir: " + supplementalDir, LogVerbosity.Detailed);
            MCLogger.Log("  supportLogFilePattern: " + supportLogFilePattern, LogVerbosity.Detailed);
            MCLogger.Log(string.Format("  supportMaxArchiveSize: {0}", supportMaxArchiveSize), LogVerbosity.Detailed);

            message = string.Empty;

            try
            {
                var logPath = MCLogger.LogDirectory;
                MCLogger.Log("Log files path: " + logPath, LogVerbosity.Detailed);

                // Only the top level of the log directory is searched.
                var archiveList = Directory.GetFiles(logPath, supportLogFilePattern, SearchOption.TopDirectoryOnly);

                if (archiveList.Length == 0)
                {
                    message = L.Instance.__("NO_LOG_FILES_TO_ARCHIVE_MSG");
                    return false;
                }

                // "hh" is a 12-hour clock with no AM/PM marker, so morning and afternoon runs can
                // produce the same name.
                string zipBaseFile = "METCAL_" + Environment.MachineName + "_" +
                                     DateTime.Now.ToString("yyyyMMdd_hhmmss") + "_Logs_for_Support";

                if (!Directory.Exists(zipDir))
                {
                    Directory.CreateDirectory(zipDir);
                }

                var zipFile = string.Empty;

                var zipFiles = new System.Collections.Generic.List<string>();

                var archiveCount = 0;
                bool newArchive = true;
                ZipFile zip = null;

                var excludedLogFiles = new System.Collections.Generic.List<string>
                {
                    "flukium-cef.log"
                };

                foreach (var file in archiveList)
                {
                    // Compared by file name relative to the log directory; the named file is left
                    // out of the archive.
                    if (excludedLogFiles.Contains(file.Replace(logPath + "\\", string.Empty)))
                    {
                        continue;
                    }

                    if (newArchive)
                    {
                        newArchive = false;

                        // Archives are numbered from 0: name-0.zip, name-1.zip, and so on.
                        zipFile = string.Format("{0}\\{1}-{2}.zip", zipDir, zipBaseFile, archiveCount++);
                        zipFiles.Add(zipFile);

                        MCLogger.Log("Creating new ZIP archive for log files " + zipFile + "...", LogVerbosity.Detailed);

                        // The previous archive has already been saved after its last entry, so
                        // disposing it here loses nothing.
                        if (zip != null)
                        {
                            zip.Dispose();
                        }

                        // ParallelDeflateThreshold -1 turns off parallel compression. Names are
                        // stored in UTF-8 only when they are not plain ASCII.
                        zip = new ZipFile()
                        {
                            ParallelDeflateThreshold = -1,
                            AlternateEncoding = Encoding.UTF8,
                            AlternateEncodingUsage = ZipOption.AsNecessary
                        };
                    }

                    MCLogger.Log("Adding log file " + file + " to ZIP archive " + zipFile, LogVerbosity.Detailed);

                    var contents = File.ReadAllBytes(file);
                    // The entry name is the path below the log directory, keeping its leading
                    // backslash.
                    zip.AddEntry(file.Replace(logPath, string.Empty), contents);
                    // Saving after every file lets the size check read the real archive size on
                    // disk.
                    zip.Save(zipFile);

                    var zipInfo = new FileInfo(zipFile);
                    // A new archive starts once 90% of the limit is reached. A single large file
                    // can still push an archive past the limit.
                    if (zipInfo.Length >= (supportMaxArchiveSize * 0.9))
                    {
                        MCLogger.Log(string.Format("Current ZIP archive size: {0}", zipInfo.Length), LogVerbosity.Detailed);

                        newArchive = true;
                    }
                }

                if (Directory.Exists(supplementalDir))
                {
                    // The supplemental directory goes into the last archive only. If every log
                    // file was excluded, zip is still null at this point.
                    zip.AddDirectory(supplementalDir, Path.GetFileName(supplementalDir));
                    zip.Save(zipFile);
                }

                if (zip != null)
                {
                    zip.Dispose();
                }

                // Opens Explorer on the output folder once the archives are written.
                System.Diagnostics.Process.Start("explorer.exe", zipDir);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and its message returned to the caller. Archives written
                // before the failure stay on disk.
                MCLogger.Log(ex);
                message = ex.Message;

                return false;
            }
        }
    }
}
