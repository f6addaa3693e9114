/*
 * A WPF dialog collects two output folders, one for automated builds and one for project creation,
 * plus two check box states, and keeps them under the registry key "Proc2Proj" for the editor
 * application. The constructor reads the stored strings and fills the controls. Each browse button
 * picks a folder with the Windows Forms folder picker and saves the chosen path at once. The OK
 * handler checks the folders, offers to create missing ones and refuses folders that CommonUtils
 * reports as special. Only after every check passes does it write the check boxes and text boxes
 * back and close with DialogResult true.
 */
using Selmetra.Calibration.Metcal.Helpers;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Interaction logic for CommonDialog.xaml
    /// </summary>
    public partial class CommonDialog : Window
    {
        #region Constants

        /// <summary>
        /// There are two pairs of folder value names. The "Browse" values record the last folder
        /// picked in a folder picker and only seed that picker. The "OutputText" values record the
        /// text box contents saved on OK, which may have been typed by hand and so can differ from
        /// the last picked folder.
        /// </summary>
        private const string REG_ITEM_OUTPUT_BROWSE = "OutputBrowseFolder";
        private const string REG_ITEM_OUTPUT_BROWSE_PROJECT = "OutputBrowseFolderProject";
        private const string REG_ITEM_AUTOMATEDBUILD = "AutomatedBuildCheckBox";
        private const string REG_ITEM_CONSOLIDATE = "ConsolidateCheckBox";
        private const string REG_ITEM_OUTPUT_TEXT = "OutputText";
        private const string REG_ITEM_OUTPUT_TEXT_PROJECT = "OutputTextProject";
        /// <summary>
        /// Registry key name passed with every value name to RegistryHelper for both reads and
        /// writes.
        /// </summary>
        private const string REGISTRY_KEY = "Proc2Proj";

        #endregion Constants

        #region Fields

        /// <summary>
        /// These fields cache registry strings and stay empty when nothing is stored or a read
        /// throws. The two folder fields seed the pickers and are refreshed after each pick. The
        /// text box and state fields are only used once, when the controls are filled.
        /// </summary>
        string storedOutputDir = string.Empty;
        string storedOutputDirProj = string.Empty;
        string storedAutomatedBuildState = string.Empty;
        string storedConsolidateState = string.Empty;
        string storedOutputDirTextBox = string.Empty;
        string storedOutputDirTextBoxProj = string.Empty;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// InitializeComponent has to run before readRegistryAndSetValues, because that method
        /// writes into the named controls created from XAML.
        /// </summary>
        public CommonDialog()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Owner = System.Windows.Application.Current.MainWindow;
            readRegistryAndSetValues();
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// The picker opens at the last browsed folder, not at the text box contents. Cancelling
        /// the picker leaves the text box, the registry and the field unchanged.
        /// </summary>
        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            // The using block disposes the Windows Forms dialog after it closes.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(storedOutputDir))
                {
                    dialog.SelectedPath = storedOutputDir;
                }

                dialog.Description = "Select Automated Build Output Folder";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtOuputDir.Text = dialog.SelectedPath;
                    storeInRegistry(REG_ITEM_OUTPUT_BROWSE, dialog.SelectedPath);
                    storedOutputDir = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Mirrors the automated build picker, but uses the project output text box, its own
        /// registry value and the storedOutputDirProj field.
        /// </summary>
        private void btnBrowseOutput_Click_projectOutput(object sender, EventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(storedOutputDirProj))
                {
                    dialog.SelectedPath = storedOutputDirProj;
                }

                dialog.Description = "Select Project Creation Output Folder";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtOuputDirProjectOutput.Text = dialog.SelectedPath;
                    storeInRegistry(REG_ITEM_OUTPUT_BROWSE_PROJECT, dialog.SelectedPath);
                    storedOutputDirProj = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Each failed check returns early, which leaves the dialog open and writes nothing to the
        /// registry. The automated build folder is only checked while its check box is ticked.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (autoBuildCB.IsChecked == true)
            {
                if (string.IsNullOrEmpty(txtOuputDir.Text))
                {
                    MessageBox.Show("Please select automated build output folder.", "Automated Build Output Folder", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The emptiness test uses the raw text, while the existence test, creation and
                // special folder test all use the trimmed text.
                if (!Directory.Exists(txtOuputDir.Text.Trim()))
                {
                    // Answering No returns without closing, so the user can enter another folder.
                    if (MessageBox.Show("Automated build output folder does not exist. Do you want to create it?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            // A special folder is refused before anything is created. A path whose
                            // root fails CommonUtils.checkRootDirectoryExists is refused before
                            // CreateDirectory is tried.
                            if (!CommonUtils.IsSpecialFolder(txtOuputDir.Text.Trim()))
                            {
                                if (!CommonUtils.checkRootDirectoryExists(txtOuputDir.Text.Trim()))
                                {
                                    System.Windows.MessageBox.Show("Output Folder selected is invalid. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                    return;
                                }
                                System.IO.Directory.CreateDirectory(txtOuputDir.Text.Trim());
                            }
                            else
                            {
                                System.Windows.MessageBox.Show("Automated build output folder is a special system folder. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the checks or from CreateDirectory end up here. The
                            // dialog shows the exception message and stays open.
                            System.Windows.MessageBox.Show("Automated output folder creation Failed\n" + ex.Message, string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Special Folder Check
                if (CommonUtils.IsSpecialFolder(txtOuputDir.Text.Trim()))
                {
                    // Folders that already existed reach this check too, because the creation
                    // branch above only runs for missing folders.
                    System.Windows.MessageBox.Show("Automated build output folder is a special system folder. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
            }

            // The project output folder is required whether or not automated build is ticked.
            if (string.IsNullOrEmpty(txtOuputDirProjectOutput.Text))
            {
                MessageBox.Show("Please select Project output folder.", "Project Output Folder", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The same create-or-reject sequence as for the automated build folder, applied to the
            // project output path.
            if (!Directory.Exists(txtOuputDirProjectOutput.Text.Trim()))
            {
                if (MessageBox.Show("Project output folder does not exist. Do you want to create it?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (!CommonUtils.IsSpecialFolder(txtOuputDirProjectOutput.Text.Trim()))
                        {
                            if (!CommonUtils.checkRootDirectoryExists(txtOuputDirProjectOutput.Text.Trim()))
                            {
                                System.Windows.MessageBox.Show("Output Folder selected is invalid. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                return;
                            }
                            System.IO.Directory.CreateDirectory(txtOuputDirProjectOutput.Text.Trim());
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Project Output Folder is a special system folder. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("Project Output Folder creation Failed\n" + ex.Message, string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Special Folder Check
            if (CommonUtils.IsSpecialFolder(txtOuputDirProjectOutput.Text.Trim()))
            {
                System.Windows.MessageBox.Show("Project Output Folder is a special system folder. Please choose another output folder", string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            // IsChecked is a bool?, so these calls store "True" or "False", or an empty string
            // when the value is null. On the next load an empty string is skipped, so the check
            // box keeps its XAML default.
            storeInRegistry(REG_ITEM_AUTOMATEDBUILD, autoBuildCB.IsChecked.ToString());
            storeInRegistry(REG_ITEM_CONSOLIDATE, consolidateCB.IsChecked.ToString());
            // The automated build text is saved even when its check box is unticked, and in that
            // case it has not been checked.
            storeInRegistry(REG_ITEM_OUTPUT_TEXT, txtOuputDir.Text.Trim());
            storeInRegistry(REG_ITEM_OUTPUT_TEXT_PROJECT, txtOuputDirProjectOutput.Text.Trim());
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Nothing is written here, but folders picked with the browse buttons during this session
        /// are already in the registry.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #endregion Events

        /// <summary>
        /// This function will read the values stored in registry.
        /// </summary>
        private void readStoredValues()
        {
            // All six reads share one try block. If one read throws, that field and every field
            // after it keep their earlier values, which are empty on first construction.
            try
            {
                storedOutputDir = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_BROWSE, MetApp.Editor);
                storedOutputDirTextBox = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_TEXT, MetApp.Editor);
                storedOutputDirProj = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_BROWSE_PROJECT, MetApp.Editor);
                storedOutputDirTextBoxProj = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_OUTPUT_TEXT_PROJECT, MetApp.Editor);
                storedAutomatedBuildState = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_AUTOMATEDBUILD, MetApp.Editor);
                storedConsolidateState = Selmetra.Calibration.Metcal.Helpers.RegistryHelper.ReadFromRegistry(REGISTRY_KEY, REG_ITEM_CONSOLIDATE, MetApp.Editor);
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex, true);
            }
        }

        /// <summary>
        /// This function stores the given item's value to the registry.
        /// </summary>
        /// <param name="item">Registry key</param>
        /// <param name="value">Value to store</param>
        private void storeInRegistry(string item, string value)
        {
            // A failed write is only logged. btnOK_Click still closes with DialogResult true after
            // a failed write.
            try
            {
                Selmetra.Calibration.Metcal.Helpers.RegistryHelper.SaveToRegistry(REGISTRY_KEY, item, value, MetApp.Editor);
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex, true);
            }
        }

        /// <summary>
        /// This function will read the registry values and populate the values in textboxes.
        /// </summary>
        private void readRegistryAndSetValues()
        {
            // Empty or whitespace-only stored values are skipped, so those controls keep their
            // XAML defaults.
            readStoredValues();
            if (!string.IsNullOrWhiteSpace(storedOutputDirTextBox))
            {
                txtOuputDir.Text = storedOutputDirTextBox;
            }

            if (!string.IsNullOrWhiteSpace(storedOutputDirTextBoxProj))
            {
                txtOuputDirProjectOutput.Text = storedOutputDirTextBoxProj;
            }

            if (!string.IsNullOrWhiteSpace(storedAutomatedBuildState))
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
                // non-blank text makes it throw FormatException, and nothing in this method
                // catches that.
                autoBuildCB.IsChecked = Convert.ToBoolean(storedAutomatedBuildState);
            }

            if (!string.IsNullOrWhiteSpace(storedConsolidateState))
            {
                consolidateCB.IsChecked = Convert.ToBoolean(storedConsolidateState);
            }
        }
    }
}
