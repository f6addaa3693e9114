/*
 * A WPF options panel that sets itself as its own binding source and exposes run-time settings as
 * properties that read and write straight through to the shared MetcalConfigurationManager
 * instance, with no local copies. Plain flags, choices and text pass through one to one. The beep
 * settings are held as one BeepGroupSettings value, so each beep setter builds a new one from the
 * current fields with a single field swapped. Every setter raises PropertyChanged for itself and
 * for any display property derived from it. When the manager reports reverted changes, a null
 * notification makes every binding re-read.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using MetCalOptions.Helpers;
using MetCalOptions.Enumerations;
using System.Runtime.CompilerServices;
using Selmetra.Calibration.Metcal.Configuration;
using System.Collections.ObjectModel;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Helpers;
using System.Text;
using System.Windows;
using Selmetra.Communications;
using Metcal.i18n;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for RunTimeConfigurationControl.xaml
    /// </summary>
    public partial class RunTimeConfigurationControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so setters call
        /// this with no argument; passing null instead tells WPF that all properties changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private StringBuilder _errMsg = new StringBuilder();

        /// <summary>
        /// A group count of GROUPS_UNLIMITED, one above the limited maximum, is shown as
        /// "Unlimited" by GroupCountValue. It is only offered as the upper bound when
        /// AllowUserToAbort is true.
        /// </summary>
        private const int GROUPS_MAX_LIMITED = 100;
        private const int GROUPS_UNLIMITED = 101;

        private bool _controlEnabled;

        /// <summary>
        /// Cached upper bound for the group count; the GroupCountMax getter recomputes it from
        /// AllowUserToAbort on every read.
        /// </summary>
        private int _groupCountMax = GROUPS_MAX_LIMITED;


        /// <summary>
        /// Shared singleton; every option property below reads and writes it directly, so a change
        /// made here is visible to any other code holding the same instance.
        /// </summary>
        MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        /// <summary>
        /// In each option list, Name is the localized text shown to the user and Value is what the
        /// bound Selected… property stores; here 0, 1 or 2 goes into ShowRequiredInstrumentsDialog.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> ShowRequiredInstrumentsOptions { get; } =
            new ObservableCollection<OptionNamesValues<int>>()
            {
                new OptionNamesValues<int>() { Name = L.Instance.__("No"), Value = 0},
                new OptionNamesValues<int>() { Name = L.Instance.__("WHEN_NECESSARY"), Value = 1},
                new OptionNamesValues<int>() { Name = L.Instance.__("ALWAYS"), Value = 2}
            };

        /// <summary>
        /// Values 1 and 2 are written to SystemType through SelectedSystemType; the list has no
        /// item with value 0.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> SystemTypeItems { get; } =
            new ObservableCollection<OptionNamesValues<int>>()
            {
                new OptionNamesValues<int>() { Name = L.Instance.__(SystemTypeOption.Meter.GetEnumDescription()), Value = 1},
                new OptionNamesValues<int>() { Name = L.Instance.__(SystemTypeOption.Oscilloscope.GetEnumDescription()), Value = 2}
            };

        /// <summary>
        /// Value holds the untranslated enum description, while Name holds its translation;
        /// SelectedResultFilter stores and returns the upper-cased form of whichever Value is
        /// chosen.
        /// </summary>
        public ObservableCollection<OptionNamesValues<string>> ResultFilterItems { get; } =
            new ObservableCollection<OptionNamesValues<string>>()
            {
                new OptionNamesValues<string>() { Name = L.Instance.__(ResultFilterTypeOption.DeleteFiles.GetEnumDescription()), Value = ResultFilterTypeOption.DeleteFiles.GetEnumDescription() },
                new OptionNamesValues<string>() { Name = L.Instance.__(ResultFilterTypeOption.DeleteRunInfo.GetEnumDescription()), Value = ResultFilterTypeOption.DeleteRunInfo.GetEnumDescription()}

            };

        public RunTimeConfigurationControl()
        {
            InitializeComponent();
            // Making the control its own DataContext lets the XAML bind directly to the properties
            // and option lists declared here.
            DataContext = this;

            // Reverting the manager's changes raises ChangesReverted, which refreshes every
            // binding in this control through mcm_ChangesReverted.
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        public RunTimeConfigurationControl(bool isEnabled)
            : this()
        {
            // ControlEnabled is set only here; the parameterless constructor leaves it false.
            _controlEnabled = isEnabled;
        }

        public string ErrorMessage
        {
            get { return _errMsg.ToString(); }
        }

        public bool ControlEnabled { get { return _controlEnabled; } }

        /// <summary>
        /// The getter reads the manager each time and the setter writes it immediately, the pattern
        /// used by the simple options that follow.
        /// </summary>
        public bool RemoveConnections
        {
            get
            {
                return _mcm.ShowRemoveAllConnectionsMessage;
            }
            set
            {
                _mcm.ShowRemoveAllConnectionsMessage = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool EvaluateSpecialConstructionsDosDose
        {
            get
            {
                return _mcm.EvaluateSpecialConstructionsInDosDose;
            }
            set
            {
                _mcm.EvaluateSpecialConstructionsInDosDose = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool MeasurementUncertaintySetup
        {
            get
            {
                return _mcm.RepeatInstrumentSetupInMemcMemcx;
            }
            set
            {
                _mcm.RepeatInstrumentSetupInMemcMemcx = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool DosDoseExitCode
        {
            get
            {
                return _mcm.UserProgramExitCode;
            }
            set
            {
                _mcm.UserProgramExitCode = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool ProcedureSectionSelect
        {
            get
            {
                return _mcm.ShowProcedureSectionSelectionDialog;
            }
            set
            {
                _mcm.ShowProcedureSectionSelectionDialog = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool RequiredStandardsPrompt
        {
            get
            {
                return _mcm.ShowRequiredStandardBarcodePrompt;
            }
            set
            {
                _mcm.ShowRequiredStandardBarcodePrompt = value;
                NotifyPropertyChanged();
            }
        }

        public bool PromptWorkOrderNotes
        {
            get
            {
                return _mcm.ShowWorkOrderNotesPrompt;
            }
            set
            {
                _mcm.ShowWorkOrderNotesPrompt = value;
                NotifyPropertyChanged();
            }
        }

        public bool SelectDownloadLocation
        {
            get
            {
                return _mcm.PromptToSelectDownloadLocation;
            }
            set
            {
                _mcm.PromptToSelectDownloadLocation = value;
                NotifyPropertyChanged();
            }
        }

        public bool ShowInstrumentsCollapsed
        {
            get
            {
                return _mcm.ShowInstrumentsCollapsed;
            }
            set
            {
                _mcm.ShowInstrumentsCollapsed = value;
                NotifyPropertyChanged();
            }
        }

        public int SelectedShowRequiredInstruments
        {
            get
            {
                return _mcm.ShowRequiredInstrumentsDialog;
            }
            set
            {
                _mcm.ShowRequiredInstrumentsDialog = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Derived from a static run-time flag on each read and never announced through
        /// PropertyChanged, so a binding shows the flag's value from when it last read it.
        /// </summary>
        public Visibility ShowOnlyInVellaVanMode
        {
            get
            {
                if (!Zaltevik.RunTime.UseVellaVan)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public string ReplaceGoNoGoText
        {
            get
            {
                return _mcm.GoNoGoTitleReplacement;
            }
            set
            {
                _mcm.GoNoGoTitleReplacement = value;
                NotifyPropertyChanged();
            }
        }

        public int SelectedSystemType
        {
            get
            {
                return _mcm.SystemType;
            }
            set
            {
                _mcm.SystemType = value;
                NotifyPropertyChanged();
            }
        }

        public string SelectedResultFilter
        {
            get
            {
                // Both getter and setter call ToUpper, so ResultFilter and the assigned value must
                // be non-null; for example, selecting "abc" stores "ABC".
                return _mcm.ResultFilter.ToUpper();
            }
            set
            {
                _mcm.ResultFilter = value.ToUpper();
                NotifyPropertyChanged();
            }
        }

        public bool BeepEnabled
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.Enabled;
            }
            set
            {
                // Only Enabled changes; the other five fields are copied from the current settings
                // so they survive the replacement. The notifications that follow name every beep
                // property, so all beep controls and their text re-read together.
                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(value,
                    _mcm.RuntimePromptBeepGroups.GroupCount,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenGroups,
                    _mcm.RuntimePromptBeepGroups.BeepsPerGroup,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps,
                    _mcm.RuntimePromptBeepGroups.AllowUserToAbort);
                NotifyPropertyChanged();
                NotifyPropertyChanged("DelayBetweenGroups");
                NotifyPropertyChanged("DelayBetweenGroupsValue");
                NotifyPropertyChanged("BeepsPerGroup");
                NotifyPropertyChanged("BeepsPerGroupValue");
                NotifyPropertyChanged("DelayBetweenBeeps");
                NotifyPropertyChanged("DelayBetweenBeepsValue");
                NotifyPropertyChanged("GroupCount");
                NotifyPropertyChanged("GroupCountValue");
                NotifyPropertyChanged("AllowInterrupt");
                NotifyPropertyChanged("GroupCountMax");
            }
        }

        public bool AllowInterrupt
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.AllowUserToAbort;
            }
            set
            {
                // Turning interruption off while the count is unlimited would leave a run with no
                // way to stop, so the count is clamped. For example, count 101 with value false
                // becomes 100, while count 50 stays 50. Turning interruption on never changes the
                // count.
                int count = _mcm.RuntimePromptBeepGroups.GroupCount;
                if (!value && count == GROUPS_UNLIMITED)
                {
                    count = GROUPS_MAX_LIMITED;
                }

                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(
                    _mcm.RuntimePromptBeepGroups.Enabled, count,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenGroups,
                    _mcm.RuntimePromptBeepGroups.BeepsPerGroup,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps,
                    value);

                NotifyPropertyChanged();
                // The maximum depends on AllowUserToAbort and the count may have been clamped
                // above, so the count, its bound and its display text are all refreshed.
                NotifyPropertyChanged("GroupCount");
                NotifyPropertyChanged("GroupCountMax");
                NotifyPropertyChanged("GroupCountValue");
            }
        }

        public int GroupCountMax
        {
            get
            {
                // AllowUserToAbort true gives 101, which makes "Unlimited" reachable; false gives
                // 100. Any value stored by the setter is replaced on the next read.
                _groupCountMax = _mcm.RuntimePromptBeepGroups.AllowUserToAbort ? GROUPS_UNLIMITED : GROUPS_MAX_LIMITED;
                return _groupCountMax;
            }
            set
            {
                // If interruption is off and the cached bound is 101, 100 is stored in place of
                // the given value; otherwise the given value is kept.
                _groupCountMax = !_mcm.RuntimePromptBeepGroups.AllowUserToAbort && _groupCountMax == GROUPS_UNLIMITED
                    ? GROUPS_MAX_LIMITED
                    : value;
            }
        }

        /// <summary>
        /// Fixed bounds for the beep controls, typed as double for binding to range controls;
        /// GroupCount, BeepsPerGroup and the delay setters apply no limits of their own.
        /// </summary>
        public double GroupCountMin
        {
            get
            {
                return 1;
            }
        }

        public double GroupDelayMin
        {
            get
            {
                return 0.1;
            }
        }

        public double GroupDelayMax
        {
            get
            {
                return 3600;
            }
        }

        public double BeepsDelayMin
        {
            get
            {
                return 0.1;
            }
        }

        public double BeepsDelayMax
        {
            get
            {
                return 60;
            }
        }

        public double BeepsCountMin
        {
            get
            {
                return 1;
            }
        }

        public double BeepsCountMax
        {
            get
            {
                return 100;
            }
        }

        public string GroupCountValue
        {
            get
            {
                // 101 shows the localized "Unlimited" text, and any other count shows its number,
                // for example 5 gives "5".
                return GroupCount == GROUPS_UNLIMITED ? L.Instance.__("Unlimited") : $"{_mcm.RuntimePromptBeepGroups.GroupCount}";
            }
        }

        public int GroupCount
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.GroupCount;
            }
            set
            {
                // Only GroupCount changes, and no range check is made here; GroupCountValue is
                // also notified because its text is derived from the count.
                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(
                    _mcm.RuntimePromptBeepGroups.Enabled,
                    value,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenGroups,
                    _mcm.RuntimePromptBeepGroups.BeepsPerGroup,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps,
                    _mcm.RuntimePromptBeepGroups.AllowUserToAbort);
                NotifyPropertyChanged();
                NotifyPropertyChanged("GroupCountValue");
            }
        }

        public string DelayBetweenGroupsValue
        {
            get
            {
                // Formatted to one decimal place with an "s" suffix, for example 1.5 gives "1.5s"
                // and 2 gives "2.0s".
                return $"{_mcm.RuntimePromptBeepGroups.DelayBetweenGroups:0.0}s";
            }
        }

        public double DelayBetweenGroups
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.DelayBetweenGroups;
            }
            set
            {
                // Only DelayBetweenGroups changes; the other fields are copied from the current
                // settings, and the formatted text property is notified with it.
                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(
                    _mcm.RuntimePromptBeepGroups.Enabled,
                    _mcm.RuntimePromptBeepGroups.GroupCount,
                    value,
                    _mcm.RuntimePromptBeepGroups.BeepsPerGroup,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps,
                    _mcm.RuntimePromptBeepGroups.AllowUserToAbort);
                NotifyPropertyChanged();
                NotifyPropertyChanged("DelayBetweenGroupsValue");
            }
        }

        public string BeepsPerGroupValue
        {
            get
            {
                // The beep count as plain integer text, for example 3 gives "3".
                return $"{_mcm.RuntimePromptBeepGroups.BeepsPerGroup}";
            }
        }

        public int BeepsPerGroup
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.BeepsPerGroup;
            }
            set
            {
                // Only BeepsPerGroup changes; the other five fields are copied from the current
                // settings.
                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(
                    _mcm.RuntimePromptBeepGroups.Enabled,
                    _mcm.RuntimePromptBeepGroups.GroupCount,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenGroups,
                    value,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps,
                    _mcm.RuntimePromptBeepGroups.AllowUserToAbort);
                NotifyPropertyChanged();
                NotifyPropertyChanged("BeepsPerGroupValue");
            }
        }

        public string DelayBetweenBeepsValue
        {
            get
            {
                // Uses the same one-decimal format with an "s" suffix as DelayBetweenGroupsValue.
                return $"{_mcm.RuntimePromptBeepGroups.DelayBetweenBeeps:0.0}s";
            }
        }

        public double DelayBetweenBeeps
        {
            get
            {
                return _mcm.RuntimePromptBeepGroups.DelayBetweenBeeps;
            }
            set
            {
                // Only DelayBetweenBeeps changes; the other fields are copied, and
                // DelayBetweenBeepsValue is notified so its text follows.
                _mcm.RuntimePromptBeepGroups = new BeepGroupSettings(
                    _mcm.RuntimePromptBeepGroups.Enabled,
                    _mcm.RuntimePromptBeepGroups.GroupCount,
                    _mcm.RuntimePromptBeepGroups.DelayBetweenGroups,
                    _mcm.RuntimePromptBeepGroups.BeepsPerGroup,
                    value,
                    _mcm.RuntimePromptBeepGroups.AllowUserToAbort);
                NotifyPropertyChanged();
                NotifyPropertyChanged("DelayBetweenBeepsValue");
            }
        }

        /// <summary>
        /// Returns true without checking anything, so this control never reports a validation
        /// failure.
        /// </summary>
        public bool DoValidation()
        {
            return true;
        }

        public void DoRestoreAfterDiscard()
        {
        }

        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // A null property name makes WPF re-read every binding on the control, so values
            // restored in the manager appear without naming each property.
            this.NotifyPropertyChanged(null);
        }
    }
}
