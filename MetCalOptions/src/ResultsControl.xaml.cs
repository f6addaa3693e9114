/*
 * Backs an options page for result settings: two checkboxes and a save-mode choice. Each bound
 * property reads and writes the shared MetcalConfigurationManager instance and raises
 * PropertyChanged. The save-mode list pairs localized labels with the values 1 to 3, which
 * ResultSaveMode stores as an int. A ChangesReverted event from the configuration manager
 * refreshes every binding.
 */
using Selmetra.Calibration.Metcal.Configuration;
using MetCalOptions.Helpers;
using Metcal.i18n;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for ResultsControl.xaml
    /// </summary>
    public partial class ResultsControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set only by the bool constructor, after the parameterless one has run. ControlEnabled
        /// exposes it read-only and raises no notification for it.
        /// </summary>
        private bool _controlEnabled;

        private StringBuilder _errMsg = new StringBuilder();

        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name when none is passed, while an explicit null
        /// marks every property as changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public ResultsControl()
        {
            InitializeComponent();

            // DataContext points at this control, so the XAML binds straight to these properties.
            DataContext = this;

            // The handler is attached to the shared configuration instance, which keeps a
            // reference to this control through it.
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public ResultsControl(bool isEnabled)
        :
            this()
        {
            _controlEnabled = isEnabled;
        }

        #endregion

        #region IMetCalOptionsControl Properties

        public string ErrorMessage { get { return _errMsg.ToString(); } }

        public bool ControlEnabled { get { return _controlEnabled; } }

        #endregion

        #region Main Properties and Collections

        /// <summary>
        /// Values start at 1, not 0, and 2 is the entry marked as the default. The labels are
        /// localized once, when the control is built.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> ResultSaveModeOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
        {
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__("rsm_display_all_results"),
                Value = 1  // Everything
            },
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__("rsm_display_first_last_result") + " (" + L.Instance.__("DEFAULT") + ")", // First and Last
                Value = 2
            },
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__("rsm_display_last_results"), // Everything Fails, First and Last with at least 1 Failure
                Value = 3
            }
        };

        public bool BraceEmpty
        {
            get
            {
                return _mcm.BraceEmpty;
            }

            set
            {
                _mcm.BraceEmpty = value;

                NotifyPropertyChanged();
            }
        }

        public bool LeadingSpaces
        {
            get
            {
                // LeadingSpaces is stored in the configuration as TestDescriptionLeadingSpaces.
                return _mcm.TestDescriptionLeadingSpaces;
            }

            set
            {
                _mcm.TestDescriptionLeadingSpaces = value;

                NotifyPropertyChanged();
            }
        }

        public int ResultSaveMode
        {
            get
            {
                // Returns the stored mode unchanged. If that mode is not 1, 2 or 3, no entry in
                // ResultSaveModeOptions matches it.
                return _mcm.ResultSaveMode;
            }

            set
            {
                _mcm.ResultSaveMode = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// DoValidation()
        /// If no error message, success = true
        /// </summary>
        /// <returns>the success of the validation</returns>
        public bool DoValidation()
        {
            // Always reports success, because no check is made on the mode value or the
            // checkboxes.
            return true;
        }

        public void DoRestoreAfterDiscard()
        {
            //Nothing to do here.
        }

        #endregion

        #region Private Methods

        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // A null name makes WPF read every bound property again after the configuration
            // reverts.
            NotifyPropertyChanged(null);
        }

        #endregion
    }
}
