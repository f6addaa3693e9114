/*
 * Backs an options page with three post-test checkboxes. Each bound property reads and writes a
 * flag on the shared MetcalConfigurationManager instance and raises PropertyChanged when it
 * changes. When the configuration manager raises ChangesReverted, the control refreshes every
 * binding so the reverted flags appear.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalOptions.Enumerations;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for PostTestDialogControl.xaml
    /// </summary>
    public partial class PostTestDialogControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set only by the bool constructor, after the parameterless one has run. ControlEnabled
        /// has no setter and raises no notification for it.
        /// </summary>
        private bool _controlEnabled;

        private StringBuilder _errMsg = new StringBuilder();

        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A caller can pass null instead of relying on CallerMemberName to signal that every
        /// property changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public PostTestDialogControl()
        {
            InitializeComponent();

            // Set after InitializeComponent so the bindings declared in XAML resolve against this
            // instance.
            DataContext = this;

            // The handler is attached to the shared configuration instance, which keeps a
            // reference to this control through it.
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public PostTestDialogControl(bool isEnabled)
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

        public bool AskXFlagSetting
        {
            get
            {
                // Read from the configuration on every get, so the checkbox reflects the shared
                // setting rather than a local copy.
                return _mcm.AskFlagXDefault;
            }

            set
            {
                _mcm.AskFlagXDefault = value;

                NotifyPropertyChanged();
            }
        }

        public bool AskZFlagSetting
        {
            get
            {
                return _mcm.AskFlagZDefault;
            }

            set
            {
                _mcm.AskFlagZDefault = value;

                NotifyPropertyChanged();
            }
        }

        public bool PostTestListHighlight
        {
            get
            {
                return _mcm.HighlightStepInPostTestList;
            }

            set
            {
                _mcm.HighlightStepInPostTestList = value;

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
            // Always returns true, because nothing here checks the flags or writes to _errMsg.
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
            // A null property name tells WPF bindings to read all three flags again.
            NotifyPropertyChanged(null);
        }

        #endregion
    }
}
