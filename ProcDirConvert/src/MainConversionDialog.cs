/*
 * Builds a modal dialog where the user picks a root folder, collects every proc.dir file found
 * beneath it into an available list, moves chosen entries into a selected list, and names two
 * output folders, one for the project and one for PXE. The constructor loads the last-used folders
 * through RegistryHelper, and each browse or successful convert writes them back under one key.
 * Convert stays disabled until the selected list is non-empty and both output text boxes hold
 * non-blank text. Convert checks, and if needed creates, the output folders, rejects system
 * special folders, and then closes with DialogResult true. The result is exposed through
 * OutputDir, OutputDirPXE and SelectedProcDirs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Metcal.Editor.Project;
using System.Windows.Controls;

namespace ProcDirConvert
{
    public partial class MainConversionDialog : Window
    {
        /// <summary>
        /// File name passed as the search pattern to Directory.GetFiles.
        /// </summary>
        private const string PROC_DIR = "proc.dir";
        private const string REGISTRY_KEY = "ConvertProcToPXE";
        private const string REG_ITEM_PROC_BROWSE = "ProcBrowseFolder";
        private const string REG_ITEM_OUTPUT_BROWSE = "OutputBrowseFolder";
        private const string REG_ITEM_OUTPUT_TEXT = "OutputText";
        private const string REG_ITEM_OUTPUT_BROWSE_PXE = "OutputBrowseFolderPXE";
        private const string REG_ITEM_OUTPUT_TEXT_PXE = "OutputTextPXE";

        /// <summary>
        /// Last folders chosen in the three browse dialogs. Each one seeds the next dialog of its
        /// kind so it reopens where the user left off.
        /// </summary>
        private string storedProcDir = string.Empty;
        private string storedOutputDir = string.Empty;
        /// <summary>
        /// Saved output text box contents, restored into the text boxes at startup.
        /// </summary>
        private string storedOutputDirTextBox= string.Empty;

        private string storedOutputDirPXE = string.Empty;
        private string storedOutputDirTextBoxPXE = string.Empty;

        public MainConversionDialog()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Owner = Application.Current.MainWindow;
            
            // This runs after InitializeComponent because it writes into the text boxes that
            // method creates.
            readRegistryAndSetValues();
        }

        #region Properties

        public string OutputDir
        {
            get
            {
                return txtOuputDir.Text.Trim();
            }
        }

        public string OutputDirPXE
        {
            get
            {
                return txtOuputDirPXE.Text.Trim();
            }
        }

        /// <summary>
        /// The path strings in the selected list, in their current list order.
        /// </summary>
        public List<string> SelectedProcDirs
        {
            get
            {
                return lstProcDirsSelected.Items.OfType<string>().ToList();
            }
        }

        #endregion //Properties

        #region Private Methods
        /// <summary>
        /// Only non-blank saved values overwrite the text boxes.
        /// </summary>
        private void readRegistryAndSetValues()
        {
            readStoredValues();
            if (!string.IsNullOrWhiteSpace(storedOutputDirTextBox))
                txtOuputDir.Text = storedOutputDirTextBox;

            if (!string.IsNullOrWhiteSpace(storedOutputDirTextBoxPXE))
                txtOuputDirPXE.Text = storedOutputDirTextBoxPXE;
        }

        private void readStoredValues()
        {
            // Any read failure is logged rather than thrown, so the dialog still opens. Fields
            // assigned before the failing read keep their new values, and the rest stay empty.
            try
            {
                storedProcDir = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_PROC_BROWSE);
                storedOutputDir = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_BROWSE);
                storedOutputDirTextBox = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_TEXT);

                storedOutputDirPXE = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_BROWSE_PXE);
                storedOutputDirTextBoxPXE = RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_TEXT_PXE);
            }
            catch (Exception err)
            {
                EditorLogger.Log(err);
            }
        }

        private void addStringToSource(string item)
        {
            if (!string.IsNullOrWhiteSpace(item))
                lstProcDirs.Items.Add(item);
        }

        private void checkToToggleEnableConvertButton()
        {
            // Whitespace-only output text counts as empty. This is re-run after every list
            // transfer and every edit of either output box.
            btnConvert.IsEnabled = (lstProcDirsSelected.Items.Count > 0) && 
                                   (txtOuputDir.Text.Trim().Length > 0) &&
                                   (txtOuputDirPXE.Text.Trim().Length > 0);
        }

        /// <summary>
        /// Moves the selected items of one list box to the other and then updates the Convert
        /// button.
        /// </summary>
        private void transferListBoxItems(ListBox source, ListBox destination)
        {
            // Removing an item from source.Items also drops it from SelectedItems, so the loop
            // walks from the end to keep index i valid. With three selected items, i goes 2, 1, 0,
            // and the items reach the destination in reverse selection order.
            for (int i = source.SelectedItems.Count - 1; i >= 0; i--)
            {
                destination.Items.Add(source.SelectedItems[i]);
                source.Items.Remove(source.SelectedItems[i]);
            }

            checkToToggleEnableConvertButton();
        }

        private void moveItemsToSelectedList()
        {
            transferListBoxItems(lstProcDirs, lstProcDirsSelected);
        }

        private void removeItemsFromSelectedList()
        {
            transferListBoxItems(lstProcDirsSelected, lstProcDirs);
        }
        #endregion //Private Methods

        #region Event Handlers

        private void lstProcDirs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            moveItemsToSelectedList();
        }

        private void lstProcDirsSelected_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            removeItemsFromSelectedList();
        }

        /// <summary>
        /// On OK, every proc.dir found under the chosen folder is appended to the available list.
        /// The folder is then saved both to the registry and to storedProcDir.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrWhiteSpace(storedProcDir))
                {
                    fb.SelectedPath = storedProcDir;
                }
                // A source folder is being picked, so the dialog does not offer a new-folder
                // button.
                fb.ShowNewFolderButton = false;
                fb.Description = "Select root folder to search for PROC.Dir files";

                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    addProcDirsToList(fb.SelectedPath);
                    storeInRegistry(REG_ITEM_PROC_BROWSE, fb.SelectedPath);
                    storedProcDir = fb.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Shows the wait cursor during the recursive search and restores the previous cursor
        /// afterwards.
        /// </summary>
        private void addProcDirsToList(string path)
        {
            var savedCursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            var procDirs = getProcDirsFromPath(path);

            // A null result means the search failed and its error was already shown, so neither
            // branch runs. An empty list produces the "no PROC.DIR files" notice instead.
            if (procDirs?.Count > 0)
            {
                foreach (var procDir in procDirs)
                {
                    // Previously added entries are not checked, so browsing the same folder twice
                    // lists its files twice.
                    addStringToSource(procDir);
                }
            }
            else if (procDirs != null)
            {
                MessageBox.Show("Selected folder (and any subfolders) does not contain any PROC.DIR files.", "",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            this.Cursor = savedCursor;
        }

        /// <summary>
        /// Returns null when the search throws, for example on a missing or inaccessible folder,
        /// after showing the exception message. Otherwise it returns full paths of every matching
        /// file in the folder and all its subfolders.
        /// </summary>
        private List<string> getProcDirsFromPath(string path)
        {
            List<String> procDirs = null;
                try
                {
                    procDirs = Directory.GetFiles(path, PROC_DIR, SearchOption.AllDirectories).ToList();
                }
                catch (Exception err)
                {
                    MessageBox.Show("Error searching folders: " + err.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

            return procDirs;
        }

        private void imageAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            moveItemsToSelectedList();
        }

        private void imageRemove_MouseDown(object sender, MouseButtonEventArgs e)
        {
            removeItemsFromSelectedList();
        }

        /// <summary>
        /// Save failures are logged and swallowed so that browsing or converting carries on.
        /// </summary>
        private void storeInRegistry(string item, string value)
        {
            try
            {
                RegistryHelper.SaveToRegistry(REGISTRY_KEY, item, value);
            }
            catch (Exception err)
            {
                EditorLogger.Log(err);
            }
        }

        /// <summary>
        /// Checks run in this order: user confirmation, output folder existence and creation, then
        /// the special-folder check on both paths. The output text is saved only after all of them
        /// pass.
        /// </summary>
        private void btnConvert_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than OK cancels and leaves the dialog open.
            if (System.Windows.Forms.MessageBox.Show("This process can take several minutes to complete. " +
                "Tool windows may temporarily open or close during this process and the Editor will restart when complete. " +
                "Review the documentation for additional details.", "Convert PROC.DIR to PXE", System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The create prompt appears when either output folder is missing. Inside this branch,
            // a special-folder hit only blocks if both paths are special folders.
            if (!Directory.Exists(txtOuputDir.Text.Trim()) || !Directory.Exists(txtOuputDirPXE.Text.Trim()))
            {
                if (MessageBox.Show("Output folder does not exist. Do you want to create it?", "",
                                MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
                else
                {
                    try
                    {
                        if (IsSpecialFolder(txtOuputDir.Text.Trim()) && IsSpecialFolder(txtOuputDirPXE.Text.Trim()))
                        {
                            MessageBox.Show("Output Folder is a special system folder. Please choose another output folder", "",
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        else if (checkRootDirectoryExists(txtOuputDir.Text.Trim()) && checkRootDirectoryExists(txtOuputDirPXE.Text.Trim()))
                        {
                            if (!Directory.Exists(txtOuputDir.Text.Trim())) Directory.CreateDirectory(txtOuputDir.Text.Trim());
                            if (!Directory.Exists(txtOuputDirPXE.Text.Trim())) Directory.CreateDirectory(txtOuputDirPXE.Text.Trim());
                        }
                        else
                        {
                            MessageBox.Show("Output Folder selected is invalid. Please choose another output folder", "",
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    catch (Exception err)
                    {
                        // Exceptions from creating either folder are reported and abort the
                        // convert.
                        MessageBox.Show("Output Folder creation Failed\n" + err.Message, "",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            // This check runs whether or not the folders were just created, and it rejects the
            // convert if either path is a special folder.
            if (IsSpecialFolder(txtOuputDir.Text.Trim()) || IsSpecialFolder(txtOuputDirPXE.Text.Trim()))
            {
                MessageBox.Show("Output Folder is a special system folder. Please choose another output folder", "",
                MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            storeInRegistry(REG_ITEM_OUTPUT_TEXT, txtOuputDir.Text.Trim());
            storeInRegistry(REG_ITEM_OUTPUT_TEXT_PXE, txtOuputDirPXE.Text.Trim());

            // Setting DialogResult to true marks the dialog as accepted, and the caller then reads
            // the results from the public properties.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the available list is cleared. The selected list and the Convert button state
            // are left as they are.
            lstProcDirs.Items.Clear();
        }

        private void btnBrowseOutput_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrWhiteSpace(storedOutputDir))
                {
                    fb.SelectedPath = storedOutputDir;
                }
                fb.Description = "Select desired project output folder";

                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Assigning the text raises TextChanged when it differs, which re-evaluates
                    // the Convert button.
                    txtOuputDir.Text = fb.SelectedPath;
                    storeInRegistry(REG_ITEM_OUTPUT_BROWSE, fb.SelectedPath);
                    storedOutputDir = fb.SelectedPath;
                }
            }
        }

        private void btnBrowseOutput_Click_PXE(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrWhiteSpace(storedOutputDirPXE))
                {
                    fb.SelectedPath = storedOutputDirPXE;
                }
                fb.Description = "Select desired PXE output folder";

                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtOuputDirPXE.Text = fb.SelectedPath;
                    storeInRegistry(REG_ITEM_OUTPUT_BROWSE_PXE, fb.SelectedPath);
                    storedOutputDirPXE = fb.SelectedPath;
                }
            }
        }

        private void txtOuputDir_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            checkToToggleEnableConvertButton();
        }

        private void txtOuputDir_TextChanged_PXE(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            checkToToggleEnableConvertButton();
        }

        /// <summary>
        /// Tests only the drive or share root. For example, "D:\Out\Pxe" gives "D:\", so a path on
        /// a missing drive fails while missing subfolders are allowed.
        /// </summary>
        private bool checkRootDirectoryExists(string pathName)
        {
            return (Directory.Exists(Path.GetPathRoot(pathName)));
        }
       
        /// <summary>
        /// Compares the path against the resolved location of every Environment.SpecialFolder
        /// value. The comparison is an exact, case-insensitive string match, so subfolders of a
        /// special folder, or the same path written with a trailing separator, do not match.
        /// </summary>
        private bool IsSpecialFolder(string folderPath)
        {
            //Check to see if its in SpecialFolder
            Array arr = Enum.GetValues(typeof(Environment.SpecialFolder));
            // Each boxed enum value is unboxed to int and cast back for GetFolderPath.
            foreach (int en in arr)
            {
                if (Environment.GetFolderPath((Environment.SpecialFolder)en).Equals(folderPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
           

             //Not in SpecialFolder
            return false;
        }
        #endregion //Event Handlers
    }
}
