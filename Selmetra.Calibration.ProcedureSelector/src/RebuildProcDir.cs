/*
 * Rebuilds, saves and restores the procedure directory file. A rebuild backs up the current file
 * and writes one placeholder record per *.pro file. It then loads those placeholders through
 * Procedures and lets ProcessNewProcedures turn each into real entries. The result is saved
 * without a second backup, or the backup is restored if processing fails, and a final load shows
 * any corrupted files. SaveChanges writes every loaded entry back as ANSI bytes. RestoreFromFile
 * copies a validated backup over the file after backing up the current one.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    public static class RebuildProcDir
    {
        internal static string INVALID = "<Invalid>";
        internal static string MISSING = "<Missing>";
        internal static string NA = " N/A";
        /// <summary>
        /// Splits a procedure's list of names in Procedures.ProcessNewProcedures.
        /// </summary>
        internal static char SEPARATOR = 'Þ';

        internal static bool BuildProcDirFromFiles()
        {
            FileInfo[] fileInfos;
            try
            {
                var di = new DirectoryInfo(Config.Instance.ProcedureDirectory);

                fileInfos = di.GetFiles("*.pro");
            }
            catch
            {
                return false;
            }

            // No *.pro files means there is nothing to rebuild, and the existing directory file is
            // left untouched.
            if (fileInfos.Length == 0)
            {
                return false;
            }

            var sb = new System.Text.StringBuilder();
            var sbInvalids = new StringBuilder();

            try
            {
                foreach (var fi in fileInfos)
                {
                    // Names of 13 or more characters cannot fit the 12-character name field of a
                    // record, so they are only reported.
                    if (fi.Name.Length < 13)
                    {
                        RebuildProcDir.NewProcedureEntryFromFileInfo(ref sb, fi);
                    }
                    else
                    {
                        sbInvalids.AppendLine(fi.Name);
                    }
                }

            // Overwrites the directory file with placeholders only; the backup made by the caller
            // is then the one copy of the old entries.
            File.WriteAllText(Config.Instance.ProcedureDirectoryFile, sb.ToString());

                if (sbInvalids.ToString().Length > 0)
                {
                    ShowMessage.Information(string.Format("Invalid procedure files encountered (not added):\r\n{0}", sbInvalids.ToString()));
                }

            return true;
            }
            catch
            {
                return false;
            }
        }
        internal static void NewProcedureEntryFromFileInfo(ref StringBuilder sb, FileInfo fi)
        {
            // Builds one fixed-width record from a space, XXX, a space, the name padded to 12, a
            // space and a 55-character message: 1 + 3 + 1 + 12 + 1 + 55 = 73 characters, 75 bytes
            // with the CR LF line end, the record length RestoreFromFile checks.
            sb.Append(" ");
            sb.Append("XXX");
            sb.Append(" ");
            sb.Append(fi.Name);
            sb.Append(' ', 12 - fi.Name.Length); 
            sb.Append(" ");
            sb.AppendLine("Procedure entry is being rebuilt, please wait...       ");
        }

        internal static bool SaveChanges(bool skipBackup=false)
        {
            try
            {
                System.Text.StringBuilder strBldDir = new System.Text.StringBuilder();

                foreach (Procedure pe in Procedures.Instance)
                {
                    if (pe.Title != MISSING)
                    {
                        strBldDir.AppendLine(pe.ProcedureDirectoryFileEntry);
                    }
                }
                
                // RebuildProcedureDirectoryFile passes true because it already backed up the file
                // before writing placeholders.
                if(!skipBackup)
                {
                    if (!Config.Instance.BackupProcedureDirectoryFile())
                    {
                        return false;
                    }
                }
                
                // The file is written in ANSI, while GetProcDirLines reads it as UTF-8 first and
                // falls back per line. Written as bare bytes: a preamble (where the default
                // encoding has one) would break the first record and the 75-byte record length.
                File.WriteAllBytes(Config.Instance.ProcedureDirectoryFile, System.Text.Encoding.Default.GetBytes(strBldDir.ToString()));
                return true;
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return false;
            }
           
        }

        internal static bool RestoreFromFile(string fileName)
        {
            // An empty name is what the rebuild passes when there was no directory file to back
            // up.
            if (fileName.Trim().Length == 0)
            {
                ShowMessage.Error("Backup of proc.dir could not be located.");
                return false;
            }

            if (!ValidateProcDir.IsValidFile(fileName, true))
            {
                ShowMessage.Error("Invalid File: " + fileName);
                return false;
            }

            // Records are 75 bytes each, so 225 bytes passes and 230 is refused.
            FileInfo newPD = new FileInfo(fileName);

            //Make sure the procedure directory is the correct length
            if (newPD.Length % 75 != 0)
            {
                ShowMessage.Error("Illegal procedure directory length.");
                return false;
            }

            // The current file is backed up before being overwritten, and a failed backup stops
            // the restore.
            if (!Config.Instance.BackupProcedureDirectoryFile())
            {
                return false;
            }
            try
            {
                File.Copy(fileName, Config.Instance.ProcedureDirectoryFile, true);
                return true;
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return false;
            }
        }

        public static bool RebuildProcedureDirectoryFile(bool showConfirmationMessage)
        {
            if (showConfirmationMessage)
            {
                if (ShowMessage.Question("This will rebuild the proc.DIR file, continue?",
                             MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            string backupFile = string.Empty;
            if (File.Exists(Config.Instance.ProcedureDirectoryFile))
            {
                // The backup path is kept for restoring if processing fails; it stays empty when
                // no file existed.
                if (!Config.Instance.BackupProcedureDirectoryFile(out backupFile)) 
                {
                    return false;
                }
            }
            
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            if (BuildProcDirFromFiles())
            {
                // Loads the placeholder records, passing the *.pro listing to each procedure.
                Procedures.Instance.LoadProcedures(false, true, true);
                Cursor.Current = Cursors.Default;
                Application.DoEvents();
            }
            else
            {
                ShowMessage.Information("Not a valid procedure directory or no write permission for:\r\n" + Config.Instance.ProcedureDirectory);
                return false;
            }
            
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            // Expands placeholders into entries; on success the result is saved without another
            // backup, otherwise the backed-up file is copied back.
            if(Procedures.Instance.ProcessNewProcedures())
            {
                SaveChanges(true);
            }
            else
            {
                RestoreFromFile(backupFile);
            }
            // Reloads from the saved file without validation and shows any corrupted files; true
            // is returned even if processing failed above.
            Procedures.Instance.LoadProcedures(true, false, true);

            Cursor.Current = Cursors.Default;
            Application.DoEvents();

            return true;
        }
    }
}
