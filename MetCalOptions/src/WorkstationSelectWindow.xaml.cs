/*
 * Lets the user browse saved workstation configurations in a grid, delete one, or choose one to
 * imitate. The constructor shows or hides the delete and imitate buttons by security visibility,
 * then loads the configurations into a dictionary and fills the grid from it, filtered by machine
 * or not. Selecting a row enables the buttons subject to security, and blocks deleting the
 * workstation in current use. Imitating closes the window with DialogResult true and
 * ChosenWorkstation set, which the caller reads afterwards. The selection handler reads
 * CurrentWorkstation, so it is expected to be set before the user can select a row.
 */
using Zaltevik;
using Selmetra.Calibration.Metcal.Dialogs;
using Metcal.i18n;
using Metcal.Storage;
using MetCalConfigurationLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for WorkstationSelectWindow.xaml
    /// </summary>
    public partial class WorkstationSelectWindow : Window
    {
        ConfigFileItem _chosenWorkstation;
        ConfigFileItem _currentWorkstation;
        /// <summary>
        /// deleteSelected removes entries by the key WorkstationName + "_" + ComputerName, so this
        /// dictionary is expected to use that key form; its values are the grid rows.
        /// </summary>
        IDictionary<string, ConfigFileItem> _workStations;
        private readonly MetCalConfiguration _configSecurity;

        /// <summary>
        /// Default constructor
        /// </summary>
        public WorkstationSelectWindow()
        {
            // The wait cursor spans loading the configuration list and is cleared at the end of
            // the constructor.
            Mouse.OverrideCursor = Cursors.Wait;
            InitializeComponent();
            _configSecurity = MetCalConfiguration.GetInstance();
            this.DataContext = this;

            // The i18n converter is called directly to translate a resource key outside of any
            // binding, as the header properties below also do with the all-caps converter.
            Title = (string)_defaultCase.Convert(null, null, "MANAGE_WORKSTATIONS", null);
            // Hidden, not Collapsed, keeps the button's layout space when security hides it.
            btnDelete.Visibility = _configSecurity.IsVisible(Selmetra.Calibration.Metcal.Enums.SecurableItem.DELETE_CLONE) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            btnImitateWorkstation.Visibility = _configSecurity.IsVisible(Selmetra.Calibration.Metcal.Enums.SecurableItem.IMITATE_WORKSTATION) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

            loadData();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Gets the selected workstation.  If no workstation was choosen returns null
        /// </summary>
        public ConfigFileItem ChosenWorkstation
        {
            get { return _chosenWorkstation; }
        }

        /// <summary>
        /// Gets or sets the current selected workstation.
        /// </summary>
        public ConfigFileItem CurrentWorkstation
        {
            get { return _currentWorkstation; }
            set { _currentWorkstation = value; }
        }

        #region Properties for data binding
        private Selmetra.Calibration.Metcal.Converters.i18nAllCaps _allCaps = new Selmetra.Calibration.Metcal.Converters.i18nAllCaps();
        private Selmetra.Calibration.Metcal.Converters.i18n _defaultCase = new Selmetra.Calibration.Metcal.Converters.i18n();
        /// <summary>
        /// Friendly Name field for ui
        /// </summary>
        public string FriendlyNameHeader { get { return (string)_allCaps.Convert(null, null, "Workstation", null); } }
        /// <summary>
        /// ComputerName field for ui
        /// </summary>
        public string ComputerNameHeader { get { return (string)_allCaps.Convert(null, null, "COMPUTER_NAME", null); } }

        /// <summary>
        /// LastUpdate field for ui
        /// </summary>
        public string LastUpdateHeader { get { return (string)_allCaps.Convert(null, null, "LAST_UPDATE", null); } }
        #endregion
        


        /// <summary>
        /// Load all the workstations for use with the data grid.
        /// </summary>
        private void loadData()
        {
            _workStations = RunTime.GetWorkstationConfigfilesList();
            // The checkbox state is negated before being passed as showAll, so a checked box
            // filters the grid to this machine, matching the Checked and Unchecked handlers below.
            filterWorkstations((!chkShowAll.IsChecked).Value);
        }

        /// <summary>
        /// Handles the Imitate workstation button
        /// </summary>
        private void itemSelectedForImitating()
        {
            // Nothing changes unless the user confirms with OK; on cancel ChosenWorkstation keeps
            // its prior value, null if nothing was chosen.
            if (MCMessageBox.ShowDialog((string)L.Instance.__("FORCE_RESTART_MSG") + " " + L.Instance.__("UPDATE_CURRENT_CONFIG")) == MBButton.OK)
            {
                _chosenWorkstation = (ConfigFileItem)dgClonedWorkstations.SelectedItem;
                DialogResult = true;
                this.Close();
            }
        }

        private void deleteSelected()
        {
            if (MCMessageBox.ShowDialog("DELETE_CONFIG_FILES") == MBButton.OK)
            {
                // A result of zero or more counts as success, and only then are the dictionary
                // entry and the grid row removed, so both stay in step with what was deleted.
                if (RunTime.DeleteConfigurationFiles(((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).ComputerName, ((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).WorkstationName) >= 0)
                {
                    string deleteKey = ((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).WorkstationName + "_" + ((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).ComputerName;
                    _workStations.Remove(deleteKey);
                    // The grid is filled through its Items collection rather than a bound source,
                    // which is why the row can be removed by index here.
                    dgClonedWorkstations.Items.RemoveAt(dgClonedWorkstations.SelectedIndex);
                }
   
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click follows the same enabled state as the imitate button, so its
            // selection and security rules still apply.
            if (btnImitateWorkstation.IsEnabled)
            {
                itemSelectedForImitating();
            }
        }

        private void dgClonedWorkstations_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Both buttons first follow whether any row is selected, then each is narrowed by its
            // own security check below.
            this.btnDelete.IsEnabled = this.btnImitateWorkstation.IsEnabled = dgClonedWorkstations.SelectedIndex >= 0;
            if (this.btnDelete.IsEnabled && _configSecurity.IsEnabled(Selmetra.Calibration.Metcal.Enums.SecurableItem.DELETE_CLONE))
            {
                // The computer name is compared case-sensitively while the workstation name is
                // upper-cased; a match means the selected row is the workstation in current use,
                // which may not be deleted.
                if (_currentWorkstation.ComputerName == ((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).ComputerName &&
                        _currentWorkstation.WorkstationName.ToUpper() == ((ConfigFileItem)dgClonedWorkstations.SelectedItems[0]).WorkstationName.ToUpper())
                {
                    this.btnDelete.IsEnabled = false;
                }
            }
            else
            {
                this.btnDelete.IsEnabled = false;
            }

            if (this.btnImitateWorkstation.IsEnabled)
            {
                this.btnImitateWorkstation.IsEnabled = _configSecurity.IsEnabled(Selmetra.Calibration.Metcal.Enums.SecurableItem.IMITATE_WORKSTATION);
            }
        }

        private void btnDeleteWorkstation_Click(object sender, RoutedEventArgs e)
        {
            deleteSelected();           
        }

        /// <summary>
        /// Filters the workstation datagrid based on whether its the computer the app is currently running on, or it shows all the records.
        /// </summary>
        /// <param name="showAll">Flag to identify if this workstation should filter or show all. True means to show all</param>
        private void filterWorkstations(bool showAll = true)
        {
            // The grid is rebuilt from the dictionary on every call, in key order, so filtering
            // never needs a reload from disk.
            dgClonedWorkstations.Items.Clear();
            if (_workStations != null)
            {
                foreach (var record in _workStations.OrderBy(x => x.Key))
                {
                    if (showAll)
                    {
                        dgClonedWorkstations.Items.Add(record.Value);
                    }
                    else
                    {
                        // Rows are kept only when their computer name equals this machine's name,
                        // ignoring case.
                        if (record.Value.ComputerName.Equals(System.Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                        {
                            dgClonedWorkstations.Items.Add(record.Value);
                        }
                    }
                }
            }
        }

        private void chkShowMyComputerOnly_Checked(object sender, RoutedEventArgs e)
        {
            filterWorkstations(false);
        }

        private void chkShowMyComputerOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            filterWorkstations(true);
        }

        private void btnImitate_Click(object sender, RoutedEventArgs e)
        {
            itemSelectedForImitating();
        }

    }
}
