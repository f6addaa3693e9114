using Selmetra.Calibration.Metcal.Configuration;
using MetCalOptions.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Metcal.i18n;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for EditorConfigurationControl.xaml
    /// </summary>
    public partial class EditorConfigurationControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the bool constructor; otherwise ControlEnabled stays false.
        /// </summary>
        private bool _controlEnabled = false;

        /// <summary>
        /// Internal event triggered by NotifyPropertyChanged(propertyName)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private StringBuilder _errMsg = new StringBuilder();
        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        /// <summary>
        /// Drop down of local variable display options.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> VariableDisplayOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
        {
            new OptionNamesValues<int>(){ Name = L.Instance.__("Show_Subroutine_Level"), Value = 1 },
            new OptionNamesValues<int>(){ Name = L.Instance.__("Dont_Show_Subroutine_Level"), Value = 3 }
        };

        /// <summary>
        /// Drop down of options for how a Test Run file is automatically named when saving results manually.
        /// </summary>
        public ObservableCollection<OptionNamesValues<string>> PublishFilenameOptions { get; } = new ObservableCollection<OptionNamesValues<string>>()
        {
            new OptionNamesValues<string>(){ Name = L.Instance.__("Manual"), Value = "Manual" },
            new OptionNamesValues<string>(){ Name = L.Instance.__("AUTOMATIC"),  Value = "Automatic" }
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public EditorConfigurationControl()
        {
            // InitializeComponent must run before DataContext is set and before the bindings read
            // the configuration.
            InitializeComponent();

            // set datacontext to this - this way the lambdas are not necessary in the xaml binding declarations.
            this.DataContext = this;

            // option 2 is not offered here, so it is replaced by option 3.
            if (_mcm.TestRunLocalVariableDisplayOption == 2)
                _mcm.TestRunLocalVariableDisplayOption = 3;

            // subscribe to changes reverted in MetcalConfigManagerViewModel
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        /// <summary>
        /// Explicit activation constructor - same as ctor.
        /// </summary>
        /// <param name="isEnabled"></param>
        public EditorConfigurationControl(bool isEnabled) : this()
        {
            // Runs after the parameterless constructor has already normalized the display option.
            _controlEnabled = isEnabled;
        }

        /// <summary>
        /// Contains error messages for this user control.
        /// </summary>
        public string ErrorMessage => _errMsg.ToString();

        /// <summary>
        /// Indicates whether the control was created as enabled.
        /// </summary>
        public bool ControlEnabled => _controlEnabled;

        /// <summary>
        /// Indicator on whether or not the Author field will be automatically populated with the current MT user, ot blank.
        /// </summary>
        public bool AutoInsertAuthor
        {
            get
            {
                return _mcm.AutoInsertCurrentUserAsAuthor;
            }
            set
            {
                _mcm.AutoInsertCurrentUserAsAuthor = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Indicator on whether or not the procedure header timestamp includes the time or not - just date.
        /// </summary>
        public bool ProcHeaderIncludeTime
        {
            get
            {
                return _mcm.ProcedureHeaderIncludeTimeWithDate;
            }
            set
            {
                _mcm.ProcedureHeaderIncludeTimeWithDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Indicator for whether or not to search all boards or just the one declared in an Open Meter statement, 
        /// when resuming debugging with an uncommitted IEEE Open Meter statement.
        /// </summary>
        public bool ResumeDebugSearchBoards
        {
            get
            {
                return _mcm.ResumeDebuggingSearchAllIEEEBoards;
            }
            set
            {
                _mcm.ResumeDebuggingSearchAllIEEEBoards = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Indicator as to whether or not to clear the trace when starting a new run.
        /// </summary>
        public bool ClearTraceOnStart
        {
            get
            {
                return _mcm.TraceClearOnStart;
            }
            set
            {
                _mcm.TraceClearOnStart = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Controls the way local variables are displayed on the trace.
        /// </summary>
        public int SelectedVariableDisplay
        {
            get
            {
                return _mcm.TestRunLocalVariableDisplayOption;
            }
            set
            {
                // The combo box offers only 1 and 3, so the value written here is one of those.
                _mcm.TestRunLocalVariableDisplayOption = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// MT AdjustmentThreshold adjust colors text property.
        /// </summary>
        public string AdjustmentThresholdValue { get { return string.Format("{0:0.0}%", _mcm.AdjustmentThreshold); } }

        /// <summary>
        /// MT AdjustmentThreshold adjust colors slider property.
        /// </summary>
        public double AdjustmentThreshold
        {
            get
            {
                return _mcm.AdjustmentThreshold;
            }
            set
            {
                // No range check is made here, so the slider's limits are the only bound. For
                // example, 2.5 displays as "2.5%" through AdjustmentThresholdValue.
                _mcm.AdjustmentThreshold = value;
                NotifyPropertyChanged();
                // The percentage text is derived, so it needs its own notification.
                NotifyPropertyChanged("AdjustmentThresholdValue");
            }
        }

        /// <summary>
        /// Left side of procedure header title.
        /// </summary>
        public string ProcedureTitleLeft
        {
            get { return _mcm.ProcedureTitleLeft; }
            set
            {
                _mcm.ProcedureTitleLeft = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Right side of procedure header title.
        /// </summary>
        public string ProcedureTitleRight
        {
            get { return _mcm.ProcedureTitleRight; }
            set
            {
                _mcm.ProcedureTitleRight = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Date format string for procedure header date format.
        /// </summary>
        public string ProcedureHeaderDateFormat
        {
            get { return _mcm.ProcedureHeaderDateFormat; }
            set
            {
                // doesn't take much to wipe out the config file so make sure a blank one can't get in there.
                if (string.IsNullOrWhiteSpace(value))
                    value = "YYYY-MM-DD";

                // A blank entry is replaced by "YYYY-MM-DD" before storing, so the setting is
                // never empty. The text box reads back the replacement.
                _mcm.ProcedureHeaderDateFormat = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Last selection of publish filneame format option.
        /// </summary>
        public string SelectedPublishFilename
        {
            get
            {
                return _mcm.SetPublishFileNameProperty;
            }
            set
            {
                // Stores "Manual" or "Automatic"; these strings, not the localized names, are what
                // the configuration keeps.
                _mcm.SetPublishFileNameProperty = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Implements IMetCalOptionsControl; validates contents of GUI fields before committing to db.
        /// </summary>
        /// <returns>true if GUI values passes validation, false otherwise.</returns>
        public bool DoValidation()
        {
            // There is nothing to validate; the date format is already kept non-blank by its
            // setter.
            return true;
        }

        /// <summary>
        /// Implements IMetCalOptionsControl; calls back to this control to reset gui fields if changes are discarded.
        /// </summary>
        public void DoRestoreAfterDiscard()
        {
            
        }

        /// <summary>
        /// Raised when MetcalConfigManagerViewModel.RevertChanges() is called in the event that the user decides to discard their MCM changes.
        /// Used as a callback to restore the GUI to its original condition.
        /// </summary>
        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // Re-reads all bindings after a revert. Option 2 is not normalized again here.
            NotifyPropertyChanged(null);
        }
    }
}
