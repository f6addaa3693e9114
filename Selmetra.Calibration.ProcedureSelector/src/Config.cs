/*
 * Holds the procedure selector's settings in one shared instance: directory paths copied from
 * MetcalConfigurationManager by Init, plus helpers built on the procedure directory. Init must run
 * before any directory-based member is used, since every path starts empty. The procedure
 * directory can be changed, optionally validated and written back to the manager, and its proc.dir
 * file can be copied to a timestamped backup. Errors mostly turn into false or empty results, with
 * messages shown through ShowMessage.
 */
using System.IO;
using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Holds the configuration settings of the procedure selector.
    /// Note that it is a singleton, so it is always there when needed.
    /// </summary>
    public class Config
    {
        static readonly Config instance = new Config();

        internal static string INVALID = "<Invalid>";
        internal static string MISSING = "<Missing>";
        internal static string NA = " N/A";

        internal static char SEPARATOR = '\xde';

        string procedureDirectory = string.Empty;
        string pictureDirectory = string.Empty;
        string metcalIniFileSpec = string.Empty;
        string userDataDirectory = string.Empty;
        string userProgramDirectory = string.Empty;

        bool loggingEnabled;
        bool isEmergencyMode;

        ValidateProcDir validator = new ValidateProcDir();
        /// <summary>
        /// On Windows this set includes the path separators, so PathCombine accepts only a bare
        /// file name.
        /// </summary>
        char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

        private Config()
        {
        }

        /// <summary>
        /// There will only ever be one instance of procedure things.
        /// </summary>
        public static Config Instance
        {
            get => instance;
        }

        /// <summary>
        /// Returns an empty string instead of a path when fileName holds any invalid file-name
        /// character, so "sub\a.pro" is refused because of the backslash; otherwise joins it onto
        /// the raw procedure directory.
        /// </summary>
        internal string PathCombine( string fileName )
        {
            if ( invalidFileNameChars
                .Where( c => fileName.Contains( c ) )
                .Count() > 0 )
            {
                return string.Empty;
            }

            return Path.Combine( procedureDirectory, fileName );
        }

        /// <summary>
        /// A directory counts as valid only when its proc.dir file passes
        /// ValidateProcDir.IsValidFile; any exception counts as invalid.
        /// </summary>
        internal static bool IsValidProcedureDirectory( string directory )
        {
            try
            {
                return ValidateProcDir.IsValidFile( ConstructProcedureDirectoryFile( directory ), true );
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// When Path.Combine throws, for example on a null directory, the user is told to correct
        /// metcal.ini and an empty string is returned.
        /// </summary>
        internal static string ConstructProcedureDirectoryFile( string procedureDirectory )
        {
            try
            {
                return Path.Combine( procedureDirectory, "proc.dir" );
            }
            catch
            {
                ShowMessage.Error( "Invalid path: " + procedureDirectory + "\r\nPlease correct metcal.ini." );
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the settings from the configuration manager
        /// </summary>
        public bool Init()
        {
            procedureDirectory = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager
                .Instance
                .ProcedureDirectory;
            pictureDirectory = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager
                .Instance
                .PictureDirectory;
            userDataDirectory = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager
                .Instance
                .UserDataDirectory;
            userProgramDirectory = Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager
                .Instance
                .UserProgramDirectory;
            metcalIniFileSpec = Selmetra.Calibration.Metcal.MetcalPath.MetcalIni;

            return true;
        }

        internal bool SetNewProcedureDirectory( string procedureDirectory )
        {
            // Only assigns the directory in memory; nothing is saved or validated and the result
            // is always true.
            return SetNewProcedureDirectory( procedureDirectory, false, false );
        }

        /// <summary>
        /// Without doSave the change stays in memory and validation is skipped even when
        /// doValidation is set. With both set, the new value is assigned before validator.Validate
        /// runs and is put back only when validation fails.
        /// </summary>
        internal bool SetNewProcedureDirectory( string procedureDirectory, bool doSave, bool doValidation )
        {
            // save so it can be restored if necessary
            string oldProcedureDirectory = Config.Instance.ProcedureDirectory;

            // The saved copy was read through ProcedureDirectory, so a restore stores the expanded
            // form rather than the raw string when the old value contained "~".
            this.procedureDirectory = procedureDirectory;

            if ( doSave )
            {
                if ( doValidation && !validator.Validate() )
                {
                    // restore old directory
                    this.procedureDirectory = oldProcedureDirectory;
                    return false;
                }
                return SaveNewProcDir();
            }

            return true;
        }

        internal bool SaveNewProcDir()
        {
            // Stores the expanded ProcedureDirectory, not the raw field, before saving the
            // manager's settings.
            Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.ProcedureDirectory = ProcedureDirectory;
            return Selmetra.Calibration.Metcal.Configuration.MetcalConfigurationManager.Instance.SaveSettings();
        }

        internal bool BackupProcedureDirectoryFile()
        {
            return BackupProcedureDirectoryFile( out _, false );
        }

        internal bool BackupProcedureDirectoryFile( bool isManual) 
        {
            return BackupProcedureDirectoryFile( out _, isManual);
        }

        internal bool BackupProcedureDirectoryFile( out string backupFileName )
        {
            return BackupProcedureDirectoryFile( out backupFileName, false );
        }

        /// <summary>
        /// Copies proc.dir beside itself under a name built from the lower-cased path, e.g.
        /// proc.dir becomes proc.manual.backup.&lt;stamp&gt;.dir, where the stamp is 18 digits of
        /// local time down to ten-thousandths of a second. File.Copy does not overwrite, so a name
        /// clash fails. Any exception shows an error with the stack trace and returns false with an
        /// empty name; only manual backups report success.
        /// </summary>
        internal bool BackupProcedureDirectoryFile( out string backupFileName, bool isManual )
        {
            try
            {
                string now = System.DateTime.Now.ToString( "yyyyMMddHHmmssffff" );

                backupFileName = ProcedureDirectoryFile.ToLower().Replace( "proc.dir", "proc." + ( isManual ? "manual." : "auto." ) + "backup." + now + ".dir" );

                File.Copy( ProcedureDirectoryFile, backupFileName );

                if (isManual )
                {
                    ShowMessage.Information( "Procedure directory file backed up to:\r\n" + backupFileName );
                }

                return true;
            }
            catch ( System.Exception ex )
            {
                ShowMessage.Error( "Unable to back up current file, make sure it is not currently open."
                    + "\r\n\r\n" + ex.Message + "\r\n\r\n" + ex.StackTrace );
                backupFileName = string.Empty;
                return false;
            }
        }

        internal string MetcalIniFileSpec { get => metcalIniFileSpec; }

        internal bool LoggingEnabled { get => loggingEnabled; }

        internal bool IsEmergencyMode { get => isEmergencyMode; set => isEmergencyMode = value; }

        /// <summary>
        /// Return the current procedure directory
        /// </summary>
        public string ProcedureDirectory
        {
            // A value containing "~" is passed through FileInfo.FullName, which normalizes it and
            // can expand short names; if that throws, the stored string is returned unchanged.
            get
            {
                if ( procedureDirectory.Contains( "~" ) )
                {
                    try
                    {
                        var fi = new FileInfo( procedureDirectory );
                        return fi.FullName;
                    }
                    catch
                    {
                        return procedureDirectory;
                    }
                }

                return procedureDirectory;
            }
        }

        /// <summary>
        /// Return the current procedure directory with short names
        /// if necessary.
        /// </summary>
        public string ProcedureDirectoryRaw
        {
            get => procedureDirectory;
        }

        /// <summary>
        /// Returns the picture directory or empty if directory does not exist.
        /// </summary>
        internal string PictureDirectory
        {
            get
            {
                if ( !Directory.Exists( pictureDirectory ) )
                {
                    return string.Empty;
                }

                return pictureDirectory;
            }
        }

        internal string ProcedureDirectoryFile
        {
            get => ConstructProcedureDirectoryFile( procedureDirectory );
        }

        /// <summary>
        /// Lists the top-level files and subdirectories of the user data directory, or an empty
        /// array when it does not exist; UserProgramFiles does the same for the program directory.
        /// </summary>
        internal FileSystemInfo[] UserDataFiles
        {
            get
            {
                if ( !Directory.Exists( userDataDirectory ) )
                {
                    return new FileSystemInfo[] { };
                }
                var dirInfo = new DirectoryInfo( userDataDirectory );
                return dirInfo.GetFileSystemInfos();
            }
        }

        internal FileSystemInfo[] UserProgramFiles
        {
            get
            {
                if ( !Directory.Exists( userProgramDirectory ) )
                {
                    return new FileSystemInfo[] { };
                }
                var dirInfo = new DirectoryInfo( userProgramDirectory );
                return dirInfo.GetFileSystemInfos();
            }
        }
    }
}
