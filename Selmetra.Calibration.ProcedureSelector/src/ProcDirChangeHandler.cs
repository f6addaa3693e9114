/*
 * Watches the metcal.ini file and the procedure directory and collects relevant file events as
 * ProcDirChange entries in a list, which it shows in a text box alongside a blinking error icon on
 * the reload button. ProcDirChange classifies each event. A change to the ini file becomes
 * ProcDirChanged, events on .pro files become added, modified or deleted, and anything else
 * becomes None and is discarded. Both watchers feed one handler, which skips duplicates, drops
 * ProcDirChanged entries once the ini's directory matches the configured one, and refreshes the
 * UI. Reset clears the list and repoints the directory watcher, and ShutDown detaches both
 * watchers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selmetra.Calibration.Metcal.Configuration;

namespace Selmetra.Calibration.ProcedureSelector
{
    internal class ProcDirChange
    {
        private DirectoryInfo dir;
        /// <summary>
        /// Starts as None, so an event that matches neither branch of the event constructor stays
        /// invalid.
        /// </summary>
        private ProcDirChangeHandler.ChangeType changeType = ProcDirChangeHandler.ChangeType.None;
        private string message = string.Empty;

        internal ProcDirChange() : base()
        {
        }

        internal ProcDirChange(FileSystemEventArgs e)
            : this()
        {
            // The path comparison is exact string equality, while the .pro check lowercases the
            // name first, so "X.PRO" also counts.
            if (e.FullPath == Config.Instance.MetcalIniFileSpec &&
                e.ChangeType == WatcherChangeTypes.Changed)
            {
                // The new directory is read from the configuration manager when the event arrives,
                // not from the event itself.
                string newProcDir = MetcalConfigurationManager.Instance.ProcedureDirectory;
                message = string.Format("\r\nProc.dir changed to {0} in metcal.ini.", newProcDir);
                changeType = ProcDirChangeHandler.ChangeType.ProcDirChanged;
            }
            else if (Path.GetExtension(e.Name.ToLower()) == ".pro")
            {
                message = string.Format("\r\nFILE: {0} {1}.", e.FullPath, e.ChangeType);
                switch (e.ChangeType)
                {
                    case WatcherChangeTypes.Created:
                        changeType = ProcDirChangeHandler.ChangeType.FileAdded;
                        break;
                    case WatcherChangeTypes.Changed:
                        changeType = ProcDirChangeHandler.ChangeType.FileModified;
                        break;
                    case WatcherChangeTypes.Deleted:
                        changeType = ProcDirChangeHandler.ChangeType.FileDeleted;
                        break;
                    default:
                        changeType = ProcDirChangeHandler.ChangeType.None;
                        break;
                }
            }
            // Set for every event, valid or not; together with Message it forms the duplicate key
            // used by the handler.
            dir = new DirectoryInfo(Path.GetDirectoryName(e.FullPath));
        }

        internal bool IsValid
        {
            get
            {
                return changeType != ProcDirChangeHandler.ChangeType.None;
            }
        }

        /// <summary>
        /// Settable so LoadAbanoned can replace the generated text with its own message.
        /// </summary>
        internal string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        internal DirectoryInfo Directory
        {
            get
            {
                return dir;
            }
        }

        internal ProcDirChangeHandler.ChangeType ChangeType
        {
            get
            {
                return changeType;
            }
        }
    }




    /// <summary>
    /// The handler is itself the list of pending changes; a non-empty list is what makes the reload
    /// panel visible.
    /// </summary>
    internal class ProcDirChangeHandler : List<ProcDirChange>
    {
        private FileSystemWatcher fileSystemWatcherMetCalIni;
        private FileSystemWatcher fileSystemWatcherProcDir;
        private ErrorProvider errorProviderProcDirChanged;
        private Button buttonReload;
        private TextBox textBoxChanges;
        private Panel panelReload;
        /// <summary>
        /// Stays false if any step in Init throws, and ProcedureDirectory then reports an empty
        /// string.
        /// </summary>
        private bool isInitialized = false;

        internal enum ChangeType
        {
            None,       //if e.name != the file we wish to monitor.
            FileAdded,  //file added to our monitored dir
            FileModified, //file in our monitored dir was modified
            FileDeleted,  //a file was deleted from our monitored dir
            ProcDirChanged //the location of our monitored dir has changed
        }

        internal ProcDirChangeHandler() : base()
        {
        }

        /// <summary>
        /// The watchers and controls are passed in by the caller, and Init configures and starts
        /// them straight away.
        /// </summary>
        internal ProcDirChangeHandler(FileSystemWatcher fileSystemWatcherMetCalIni, FileSystemWatcher fileSystemWatcherProcDir, ErrorProvider errorProviderProcDirChanged, Button buttonReload, TextBox textBoxChanges, Panel panelReload)
            : this()
        {
            this.fileSystemWatcherMetCalIni = fileSystemWatcherMetCalIni;
            this.fileSystemWatcherProcDir = fileSystemWatcherProcDir;
            this.errorProviderProcDirChanged = errorProviderProcDirChanged;
            this.buttonReload = buttonReload;
            this.textBoxChanges = textBoxChanges;
            this.panelReload = panelReload;
            Init();
        }

        private void Init()
        {
            try
            {
                fileSystemWatcherMetCalIni.IncludeSubdirectories = false;
                // The watcher covers the whole directory that holds the ini file, with no name
                // filter; ProcDirChange keeps only events whose full path equals the ini path.
                fileSystemWatcherMetCalIni.Path = new FileInfo(Config.Instance.MetcalIniFileSpec).Directory.FullName;
                fileSystemWatcherMetCalIni.NotifyFilter = NotifyFilters.LastWrite;

                //bind the events
                fileSystemWatcherMetCalIni.Changed += fileSystemWatcher_Changed;

                fileSystemWatcherMetCalIni.EnableRaisingEvents = true; //start watching now

                fileSystemWatcherProcDir.IncludeSubdirectories = false;
                // This watcher keeps its default notify filter, and its Created, Changed and
                // Deleted events all go to the same handler.
                fileSystemWatcherProcDir.Path = Config.Instance.ProcedureDirectory;

                //bind the events
                fileSystemWatcherProcDir.Changed += fileSystemWatcher_Changed;
                fileSystemWatcherProcDir.Created += fileSystemWatcher_Changed;
                fileSystemWatcherProcDir.Deleted += fileSystemWatcher_Changed;

                fileSystemWatcherProcDir.EnableRaisingEvents = true; //start watching now

                errorProviderProcDirChanged.SetIconAlignment(buttonReload, ErrorIconAlignment.BottomLeft);
                errorProviderProcDirChanged.SetIconPadding(buttonReload, 2);
                // The icon blinks once per second and keeps blinking while an error text is set.
                errorProviderProcDirChanged.BlinkRate = 1000;
                errorProviderProcDirChanged.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;

                // Only reached when every earlier step succeeded; on failure the catch leaves
                // whatever configuration was already applied.
                isInitialized = true;
            }
            catch
            {
                //something went wrong  
            }
        }

        /// <summary>
        /// Reports the watcher's current path, which Reset realigns with the configured directory.
        /// </summary>
        internal string ProcedureDirectory
        {
            get
            {
                try
                {
                    if (isInitialized)
                    {
                        return fileSystemWatcherProcDir.Path;
                    }
                    else
                    {
                        return string.Empty;
                    }

                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Compares both directories as full, trimmed, lower-cased paths, so "C:\Procs" and
        /// "c:\procs" match and every ProcDirChanged entry is removed.
        /// </summary>
        private void ReduceChanges()
        {
            //if procDirChanged and metcal.ini now points to procdir theres too many messages
            //remove the proc.dir changes since metcal.ini change is more accurate.
            if (new DirectoryInfo(MetcalConfigurationManager.Instance.ProcedureDirectory).FullName.Trim().ToLower() == new DirectoryInfo(Config.Instance.ProcedureDirectory).FullName.Trim().ToLower())
            {
                RemoveAll(x => x.ChangeType == ChangeType.ProcDirChanged);
            }
        }

        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Events on other files still pass through here; they are classified as None and are
            // not added.
            ProcDirChange pdc = new ProcDirChange(e);
            if (pdc.IsValid)
            {
                // A burst of Changed events on one file produces the same directory and message,
                // so only the first one is listed.
                if (!this.Where(f => f.Directory.FullName == pdc.Directory.FullName && f.Message == pdc.Message).Any())
                {//dont allow duplicate entries
                    this.Add(pdc);
                }
            }
            //if procDirChanged and metcal.ini now points to procdir theres too many messages
            //remove the proc.dir changes since metcal.ini change is more accurate.
            ReduceChanges();
            // Runs even when nothing was added, because ReduceChanges may have removed entries.
            UpdateUI();
        }

        private void ToggleErrorIndicator(string errorMessage)
        {
            // A blank message hides the panel, and passing it to SetError clears the icon.
            panelReload.Visible = errorMessage.Trim().Length > 0;
            errorProviderProcDirChanged.SetError(buttonReload, errorMessage);
        }

        /// <summary>
        /// Clears the list first so that UpdateUI hides the panel, then points the watcher back at
        /// the configured procedure directory.
        /// </summary>
        internal void Reset()
        {
            this.Clear();
            //start watching from scratch, reset procdir
            UpdateUI();
            fileSystemWatcherProcDir.Path = Config.Instance.ProcedureDirectory;
        }

        private void UpdateUI()
        {
            // An empty list hides the panel and clears the error icon, so the text box is left as
            // it was.
            panelReload.Visible = this.Count > 0;

            if (panelReload.Visible == false)
            {

                ToggleErrorIndicator(string.Empty);
                return;
            }

            StringBuilder sb = new StringBuilder();
            for (int count = 0; count < Count; count++)
            {
                sb.AppendLine(this[count].Message);
            }
            textBoxChanges.Text = sb.ToString();
            // Scrolls the text box to its caret after the text is replaced.
            textBoxChanges.ScrollToCaret();
            ToggleErrorIndicator("Procedure directory outdated, proc.dir has changed, please reload.");
        }

        /// <summary>
        /// Stops both watchers and unhooks the handler, but does not dispose the watchers.
        /// </summary>
        internal void ShutDown()
        {
            //stop watchers clean up events
            fileSystemWatcherMetCalIni.EnableRaisingEvents = false;
            fileSystemWatcherMetCalIni.Changed -= fileSystemWatcher_Changed;

            fileSystemWatcherProcDir.EnableRaisingEvents = false;
            fileSystemWatcherProcDir.Changed -= fileSystemWatcher_Changed;
            fileSystemWatcherProcDir.Created -= fileSystemWatcher_Changed;
            fileSystemWatcherProcDir.Deleted -= fileSystemWatcher_Changed;
        }

        internal void LoadAbanoned()
        {
            // The name "multiple" has no .pro extension and this path is not the ini file, so
            // ChangeType stays None; the entry is added without an IsValid check, and
            // ReduceChanges never removes it.
            ProcDirChange pdc = new ProcDirChange(new FileSystemEventArgs(System.IO.WatcherChangeTypes.Changed, Config.Instance.ProcedureDirectory, "multiple"));
            pdc.Message = "Proc.dir loading terminated. List may be incomplete.";
            //do not add duplicates
            if (!this.Where(f => f.Message == pdc.Message).Any())
            {
                this.Add(pdc);
                // Like the event handler, prunes entries and refreshes the UI after adding.
                ReduceChanges();
                UpdateUI();
            }
        }
    }
}
