using Selmetra.Calibration.Metcal.Controls;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for LicensesDialog.xaml
    /// </summary>
    public partial class LicensesDialog : Window, INotifyPropertyChanged
    {
        private IRunTimeApp _app = null;

        // help topic ids

        // After applying a license the Manage tab will be shown, this should be using the Manage tab's value defined in _helpTopicId.
        private const int _helpTopicId = 4532;

        public LicensesDialog(IRunTimeApp app)
        {
            _app = app;

            InitializeComponent();

            this.Title = L.Instance.__("Manage_Licenses");
            // Setting App on the Manage control loads licence info at once, so InitializeComponent
            // must run first to create the controls.
            ManageLicensesControl.App = app;
            RequestLicensesControl.App = app;
            ApplyLicensesControl.App = app;

            // The TabControl's SelectedIndex binding resolves against this window, so
            // SelectedTabIndex must live here and the DataContext must be set.
            this.DataContext = this;

            // currently i dont see a need to unsubscribe from this. the control should get disposed when the dialog itself is closed.
            ApplyLicensesControl.OnLicenseApplied += new System.Windows.RoutedEventHandler(ApplyLicensesControl_OnLicenseApplied);
        }

        int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                // Selecting tab 0 reloads licence info, whether the user picks the tab or a
                // licence was just applied. Re-selecting the same index also reloads.
                _selectedTabIndex = value;
                
                // bad form but i guess it works
                if (_selectedTabIndex == 0)
                {
                    ManageLicensesControl.LoadLicenseInfo();
                }

                NotifyPropertyChanged("SelectedTabIndex");
            }
        }

        /// <summary>
        /// Switching to the Manage tab goes through the setter, which refreshes counts and the grid
        /// after a new code is applied.
        /// </summary>
        void ApplyLicensesControl_OnLicenseApplied(object sender, System.Windows.RoutedEventArgs e)
        {
            // tab 0 is the manage tab
            SelectedTabIndex = 0;
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // EnsureHandle creates the Win32 handle even if the window is not shown yet, so
            // ShowHelp always gets a real owner handle.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
            windowInteropHelper.EnsureHandle();

            _app.ShowHelp(windowInteropHelper.Handle, _helpTopicId);
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers
        /// that support <see cref="CallerMemberNameAttribute"/>.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // INotifyPropertyChanged implementation
    }
}
