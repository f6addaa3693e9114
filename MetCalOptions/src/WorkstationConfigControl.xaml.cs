using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Zaltevik;
using Metcal.i18n;
using Zaltevik.Prompts;
using Metcal.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for WorkstationConfigControl.xaml
    /// </summary>
    public partial class WorkstationConfigControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the bool constructor; the parameterless constructor leaves it false, so
        /// ControlEnabled reports false.
        /// </summary>
        private bool _controlEnabled = false;

        /// <summary>
        /// Fires when the user makes a change to the Current Worstation
        /// </summary>
        public event EventHandler WorkStationChangesMade;

        /// <summary>
        /// Internal event triggered by NotifyPropertyChanged(propertyName)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name. Passing null instead tells WPF
        /// bindings that every property changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Only bound controls subscribe. With no subscriber the event is null and raising it
            // would throw.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private StringBuilder _errMsg = new StringBuilder();
        /// <summary>
        /// Reads and writes go through the shared configuration singleton, so this control edits
        /// the same state as every other options panel.
        /// </summary>
        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        /// <summary>
        /// Drop down of MT Logging Verbosity levels.
        /// </summary>
        public ObservableCollection<LogVerbosityOptions> LoggingLevelItems { get; } = new ObservableCollection<LogVerbosityOptions>()
        {
            new LogVerbosityOptions(){ Name = L.Instance.__(LogVerbosity.Error.GetEnumDescription()), Value = LogVerbosity.Error },
            new LogVerbosityOptions(){ Name = L.Instance.__(LogVerbosity.Info.GetEnumDescription()), Value = LogVerbosity.Info },
            new LogVerbosityOptions(){ Name = L.Instance.__(LogVerbosity.Trace.GetEnumDescription()), Value = LogVerbosity.Trace }
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkstationConfigControl()
        {
            // InitializeComponent must run before DataContext is set so the XAML elements exist
            // when the bindings attach.
            InitializeComponent();

            // set datacontext to this - this way the lambdas are not necessary in the xaml binding declarations.
            this.DataContext = this;

            // subscribe to changes reverted in MetcalConfigManagerViewModel
            _mcm.ChangesReverted += mcm_ChangesReverted;

            // subscribe to config manager dirty state changes: refreshes the bound properties.
            _mcm.IsUiDirtyChanged += RefreshUI;
        }

        /// <summary>
        /// Constructor with explicit IsActive 
        /// </summary>
        /// <param name="isEnabled"></param>
        public WorkstationConfigControl(bool isEnabled) : this()
        {
            // Runs after the parameterless constructor, so the event subscriptions are already in
            // place.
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
        /// Read-only computer name of this workstation.
        /// </summary>
        public string ComputerName
        {
            get
            {
                // Comes from the OS rather than the configuration, so it has no setter and never
                // needs a change notification.
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Name of this workstation.
        /// </summary>
        public string WorkstationId
        {
            get
            {
                return _mcm.WorkstationId;
            }
            set
            {
                // The null-conditional keeps null as null, while " A1 " is stored as "A1". A value
                // of only spaces becomes empty and then fails DoValidation.
                _mcm.WorkstationId = value?.Trim();  // trim white space and null
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Any workstation notes.
        /// </summary>
        public string WorkstationNotes
        {
            get
            {
                return CommonTools.WorkstationNotes;
            }
            set
            {                
                // trim white space and null, then make sure we dont have too many CR/LF's at the end.
                CommonTools.WorkstationNotes = value?.Trim();
                // The value is trimmed before storing, so trailing line breaks in the notes are
                // removed and the binding reads back the trimmed text.
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Numeric value of logging verbosity.
        /// </summary>
        public LogVerbosity LogLevel
        {
            get
            {
                return _mcm.LoggingLevel;
            }
            set
            {
                // LoggingLevelItems offers only Error, Info and Trace, so the combo box has no
                // entry for any other stored level.
                _mcm.LoggingLevel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Age in days to retain logs.
        /// </summary>
        public int LoggingAge
        {
            get
            {
                return _mcm.LoggingAge;
            }
            set
            {
                _mcm.LoggingAge = value;
                NotifyPropertyChanged();
                // LoggingAgeDays is derived from LoggingAge, so it has to be notified by name. For
                // example, 30 displays as "30" followed by the localized "Days".
                NotifyPropertyChanged("LoggingAgeDays");
            }
        }

        /// <summary>
        /// Days string for label in xaml.
        /// </summary>
        public string LoggingAgeDays { get { return string.Format("{0} {1}", _mcm.LoggingAge, L.Instance.__("Days")); } }

        /// <summary>
        /// Location of MetConnect server URL.
        /// </summary>
        public string ServerUrl
        {
            get
            {
                // The same text box edits a different stored URL depending on the runtime mode.
                // Getter and setter must test the same flag so that reads and writes hit the same
                // field.
                if (!RunTime.UseVellaVan)
                    return _mcm.MetConnectServerUrl;
                else
                    return _mcm.VellaVanServerUrl;
            }
            set
            {
                // Trimmed like the other text fields. MaxServerUrlLength limits only the text box;
                // this setter does not enforce it.
                if (RunTime.UseVellaVan)
                    _mcm.VellaVanServerUrl = value?.Trim();
                else
                    _mcm.MetConnectServerUrl = value?.Trim();
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Max length of the MetConnect ServerURL text box.
        /// </summary>
        public int MaxServerUrlLength => 256;

        /// <summary>
        /// Supported languages.
        /// </summary>
        public Dictionary<string, string> Languages
        {
            // Returned fresh from the localizer on every read rather than cached.
            get { return L.Instance.GetLanguages(); }
        }

        /// <summary>
        /// Last selection of MT display language for current user.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return _mcm.UiLanguage;
            }
            set
            {
                // The language is written to two settings. Setting only the UI language would
                // leave the browser language out of step.
                _mcm.UiLanguage = value;
                // because changing the language then refresh's this user control, and TestRun sets the language upon startup, also set the browser language here.
                _mcm.BrowserLanguage = value;
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>
        /// Implements IMetCalOptionsControl; validates contents of GUI fields before committing to db.
        /// </summary>
        /// <returns>true if GUI values passes validation, false otherwise.</returns>
        public bool DoValidation()
        {
            bool retVal = true;
            // Cleared first so that messages from an earlier validation never carry into this
            // result.
            _errMsg.Clear();

            // make sure they did fill in a workstation name
            if (string.IsNullOrWhiteSpace(_mcm.WorkstationId))
            {
                // Checks the stored value, not the text box, so a name that was only whitespace
                // fails here after being trimmed.
                _errMsg.AppendLine(CommonTools.FormatErrorMsg(L.Instance.__("WORKSTATION_CANNOT_BE_BLANK")));
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Implements IMetCalOptionsControl; calls back to this control to reset gui fields if changes are discarded.
        /// </summary>
        public void DoRestoreAfterDiscard()
        {
        }

        /// <summary>
        /// Return visibility to collapse stuff for MetConnect.
        /// </summary>
        public Visibility CollapseForMetConnect
        {
            get
            {
                // Visible unless the runtime uses MetConnect; then the bound elements are
                // collapsed.
                if (!RunTime.UseMetConnect)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Raises event when the user Changes the current workstation.
        /// </summary>
        /// <param name="e"></param>
        private void RaiseEvent_WorkStationChangesMade(WorkStationChangesMade e)
        {
            //if someone has subscribed for the event then raise it.
            if (this.WorkStationChangesMade != null)
            {
                // Subscribers are expected to restart the configuration manager, which reloads the
                // XML just retrieved for the chosen workstation.
                this.WorkStationChangesMade(this, e);
            }

            // updates properties used to fill combo boxes.
            RefreshUI(null, null);
        }

        /// <summary>
        /// RefreshUI notifies that all databound properties have changed so the display controls read them again.
        /// 
        /// When is RefreshUI called?
        /// when the dirty state of the configuration changes,
        /// when changes are reverted,
        /// and after the current workstation was changed.
        /// </summary>
        private void RefreshUI(object sender, EventArgs e)
        {
            // A null property name re-reads every binding, including the combo box sources.
            NotifyPropertyChanged(null);
        }

        /// <summary>
        /// Lets the user choose a workstation whose configuration is copied to this one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnManageWorkstation_Click(object sender, RoutedEventArgs e)
        {
            // A modal window. Only an OK result with a chosen workstation that has both a computer
            // name and a workstation name goes on to the copy.
            WorkstationSelectWindow sw = new WorkstationSelectWindow();

            // set the current workstation so the window can show it
            sw.CurrentWorkstation = new ConfigFileItem() { ComputerName = Environment.MachineName, WorkstationName = MetcalConfigurationManager.Instance.WorkstationId };

            // A null dialog result is treated as cancelled.
            if (sw.ShowDialog().GetValueOrDefault())
            {
                if (sw.ChosenWorkstation != null)
                {
                    if (!string.IsNullOrWhiteSpace(sw.ChosenWorkstation.ComputerName)
                        && !string.IsNullOrWhiteSpace(sw.ChosenWorkstation.WorkstationName))
                    {
                        // Any exception during retrieval, reload or upload is shown to the user,
                        // and the application keeps running.
                        try
                        {
                            // get the cloud's configs for this workstation.
                            int res = RunTime.RetrieveConfigFiles(sw.ChosenWorkstation.ComputerName, sw.ChosenWorkstation.WorkstationName, true);
                            // Only a result of 1 counts as success; any other value shows the
                            // retrieval error and changes nothing more.
                            if (res == 1)
                            {
                                // setting this ChangesMade bit will restart the mcm thus reloading all the xml it just got from the cloud.
                                RaiseEvent_WorkStationChangesMade(new WorkStationChangesMade(false));

                                // reload the instrument configuration file.
                                InstrumentConfigurationManager.Instance.LoadConfiguration(MetcalConfigurationManager.Instance.InstrumentConfigurationFile);

                                // "imitate" is the only time you need to upload the local xml to the Cloud.
                                res = RunTime.PersistConfigFiles(Environment.MachineName, MetcalConfigurationManager.Instance.WorkstationId, CommonTools.WorkstationNotes);
                                // An upload failure is reported but does not stop the restart, so
                                // the copied local configuration is kept even when it was not
                                // uploaded.
                                if (res != 1)
                                {
                                    MCMessageBox.ShowErrorDialog("ERROR_UPLOADING_CONFIG_FILES_MSG", null);
                                }

                                MCMessageBox.ShowDialog("RESTART_AFTER_IMITATE_MSG", MBImage.Information, null);
                                // Exits with code 0 after the user acknowledges the restart
                                // message, so the copied configuration takes effect on the next
                                // start.
                                Application.Current.Shutdown(0);
                            }
                            else
                            {
                                MCMessageBox.ShowErrorDialog("ERROR_GETTING_CONFIG_FILES", null);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The localized text is combined with the exception message here,
                            // unlike the keyed calls above.
                            MCMessageBox.ShowErrorDialog(L.Instance.__("ERROR_GETTING_CONFIG_FILES") + Environment.NewLine + ex.Message, null);
                        }
                    }
                    else
                        MCMessageBox.ShowDialog("NOT_VALID_SELECTION", MBImage.Information, null);
                }
            }
        }

        /// <summary>
        /// Raised when MetcalConfigManagerViewModel.RevertChanges() is called in the event that the user decides to discard their MCM changes.
        /// Used as a callback to restore the GUI to its original condition.
        /// </summary>
        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            RefreshUI(null, null);
        }        

        /// <summary>
        ///  UI friendly items for log verbosity.
        /// </summary>
        public class LogVerbosityOptions
        {
            /// <summary>
            /// UI friendly name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Numeric value.
            /// </summary>
            public LogVerbosity Value { get; set; }
        }
    }
}
