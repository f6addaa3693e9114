/*
 * Holds process-wide static settings and small helpers. Mode flags (editor, admin account,
 * auto-run, authentication) are set through setters or properties and read elsewhere, and each
 * value holds until it is changed again. Path validation feeds two picker dialogs, which fall back
 * to the Common Documents folder whenever the given path is invalid or does not exist.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class CommonTools
    {
        #region Constants
        public const int MAX_DIR_SIZE = 256;
        public const int MAX_FILE_NAME_SIZE = 256;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the workstation notes. 
        /// </summary>
        public static string WorkstationNotes { get; set; }

        /// <summary>
        /// Gets or sets the work order number
        /// </summary>
        public static string WorkOrderNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets the CMMS System.
        /// </summary>
        /// <value>The CMMS System.</value>
        public static bool AutoRun_CmmsSystem { get; private set; } = false;

        /// <summary>Whether this run was started from the results service of the other product (CalStudio).</summary>
        public static bool LaunchedFromCalStudio { get; set; }

        /// <summary>
        /// Gets the Local.
        /// </summary>
        /// <value>The Local.</value>
        public static bool AutoRun_Local { get; private set; } = false;

        /// <summary>
        /// Gets or sets the met connect authentication mode. 
        /// </summary>
        public static bool IsMetConnectSamlAuthenticationEnabled { get; set; } = false;
        #endregion

        /// <summary>
        /// The auto-run properties have private setters, so these two methods are the only way to
        /// change them.
        /// </summary>
        public static void SetAutoRun_CmmsSystem(bool autoRun)
        {
            AutoRun_CmmsSystem = autoRun;
        }
        public static void SetAutoRun_Local(bool autoRun)
        {
            AutoRun_Local = autoRun;
        }

        private static bool _isEditor = false;
        public static void SetIsEditor(bool isEditor) { _isEditor = isEditor; }
        public static bool IsEditor() { return _isEditor; }
        /// <summary>
        /// The editor flag starts false, so this returns the runtime name until SetIsEditor(true)
        /// is called.
        /// </summary>
        public static string CurrentAppName
        {
            get
            {
                if (IsEditor())
                    return $"{AppNames.Editor}";
                else
                    return $"{AppNames.Runtime}";
            }
        }

        private static bool _isMetConnectAdminAccount = false;
        public static void SetIsMetConnectAdminAccount(bool isAdmin) { _isMetConnectAdminAccount = isAdmin; }
        public static bool IsMetConnectAdminAccount() { return _isMetConnectAdminAccount; }

        /// <summary>
        /// The check runs once and is then cached for the process. A null entry assembly counts as
        /// not being a test environment.
        /// </summary>
        private static bool? _inTestEnvironment = null;
        public static bool IsInTestEnvironment()
        {
            if (_inTestEnvironment == null)
                _inTestEnvironment = System.Reflection.Assembly.GetEntryAssembly() != null && System.Reflection.Assembly.GetEntryAssembly().FullName.Contains("OptionsDialogTester");
            return (bool)_inTestEnvironment;
        }

        public static bool IsStringValidForPath(string path)
        {
            // Null, empty and whitespace-only paths are rejected.
            if(String.IsNullOrWhiteSpace(path)) 
            {
                return false; 
            }
            // Only invalid characters are checked; whether the path exists is left to the callers
            // below.
            char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
            int index = path.IndexOfAny(invalidPathChars);
            if (index != -1)
                return false;
            return true;
        }

        #region Folder Tools

        /// <summary>
        /// For example, "Not found" becomes " - Not found".
        /// </summary>
        public static string FormatErrorMsg(string ErrorMsg)
        {
            return " - " + ErrorMsg;
        }
        /// <summary>
        /// Returns the chosen folder, or an empty string when the dialog is cancelled.
        /// </summary>
        public static string ShowOpenFolderDialog(string directory)
        {
            string folder = string.Empty;
            using (var dialog = new FolderBrowserDialog())
            {
                if (!IsStringValidForPath(directory))
                { 
                    directory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments); 
                }
                // A path that is valid but does not exist also falls back to Common Documents.
                dialog.SelectedPath = Directory.Exists(directory) ? directory : Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    folder = dialog.SelectedPath;
                }
            }
            return folder;
        }

        /// <summary>
        /// The value is treated as a file path, and its folder becomes the starting folder; for
        /// example, "C:\Data\a.txt" starts in "C:\Data". A blank filter leaves the dialog's
        /// default.
        /// </summary>
        public static bool ShowOpenFileDialog(string value, out string chosenFile, string filter = null)
        {
            chosenFile = string.Empty;
            string initialDir = null;
            var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = false };
            if (!string.IsNullOrWhiteSpace(filter))
                dialog.Filter = filter;
            if (!IsStringValidForPath(value))
            {
                initialDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            }
            else 
            {
                // GetDirectoryName returns null for a root such as "C:\", and
                // Directory.Exists(null) is false, so that case also falls back.
                initialDir = Path.GetDirectoryName(value);
            }
            dialog.InitialDirectory = Directory.Exists(initialDir) ? initialDir : Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

            
            // ShowDialog returns a nullable bool, and Value is false when the user cancels.
            var result = dialog.ShowDialog().Value;
            if (result)
            {
                chosenFile = dialog.FileName;
            }

            // On false, chosenFile keeps its empty string.
            return result;
        }
        #endregion
    }
}
