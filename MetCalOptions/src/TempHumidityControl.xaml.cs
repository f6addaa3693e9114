using Selmetra.Calibration.Configuration;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Helpers;
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for TempHumidityControl.xaml
    /// </summary>
    public partial class TempHumidityControl : System.Windows.Controls.UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        #region Implement INotifyPropertyChanged

        /// <summary>
        /// Event to notify the presenter of changes to this class so that any necessary changes can be made to the ui.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when there is a change to this class.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
#pragma warning disable CS0618 // Type or member is obsolete
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
#pragma warning restore CS0618 // Type or member is obsolete
        }
        #endregion

        #region Private Members

        private const string DEGREES_C = "degC";
        private const string DEGREES_F = "degF";

        private const string DEGREES_C_UI = "\u00B0C";
        private const string DEGREES_F_UI = "\u00B0F";

        private const int TEMPERATURE_MAX_C = 25;
        private const int TEMPERATURE_MAX_F = 40;

        private bool _controlEnabled = false;
        StringBuilder _errMsg = new StringBuilder();

        private bool _degreesCChecked = false;
        private bool _degreesFChecked = false;

        private string _temperatureScaleFile;
        private string _temperatureScaleUi;
        private int _temperatureDeltaMaximum;

        private ConfigurationManager _rhtDataFile;
        private bool _isDataFileValid = false;

        MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        ObservableCollection<string> _serialNumberList = new ObservableCollection<string>();
        #endregion

        #region Constructors

        /// <summary>
        /// Options for default constructor
        /// </summary>
        public TempHumidityControl()
        {
            InitializeComponent();
            // The XAML binds directly to this control's own properties.
            DataContext = this;

            // The scale is set up before the revert handler is attached, so the sliders start with
            // the right maximum and unit.
            ConfigureTemperatureScale();
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        /// <summary>
        /// Constructor that takes arguments
        /// </summary>
        /// <param name="isEnabled">Flag to identify state of the control</param>
        public TempHumidityControl(bool isEnabled) : this()
        {
            _controlEnabled = isEnabled;
        }
        #endregion

        #region IControlOptions Interface implementation

        /// <summary>
                /// Sets the enabled state of the control
                /// </summary>
        bool IMetCalOptionsControl.IsEnabled { set => this.IsEnabled = value; }

        /// <summary>
        /// Returns the validation error messages collected by the last validation
        /// </summary>
        public string ErrorMessage { get { return this._errMsg.ToString(); } }

        /// <summary>
        /// Gets whether the control is enabled.
        /// </summary>
        public bool ControlEnabled { get { return _controlEnabled; } }

        /// <summary>
        /// Make any changes to controls needed when the options are cancelled from being changed.
        /// </summary>
        public void DoRestoreAfterDiscard()
        {
            // Any undoes that need to be done here.
            if (_mcm.RhtRuntimeUseEnabled && !string.IsNullOrWhiteSpace(_mcm.RhtDataFile))
            {
                
                _rhtDataFile = null;
                _isDataFileValid = false;
                // Reading the property throws the value away on purpose. With the cached file
                // cleared, the getter reloads the data file and refills the serial number list.
                _ = IsDataFileValid;
            }
        }
        #endregion

        #region Properties
        #region CC-8 (953030)

        /// <summary>
        /// Flag to identify if the data file is valid and the option is turned on
        /// </summary>
        public bool IsDataFileValid
        {
            get
            {
                // Try to load it, if it hasn't been loaded.
                if (!string.IsNullOrWhiteSpace(DataFile))
                {
                    if (_rhtDataFile != null)
                    {
                        // Once a load has been attempted, the result is cached. The file is not
                        // read again until DataFile changes or a discard clears _rhtDataFile.
                        return _isDataFileValid && _mcm.RhtRuntimeUseEnabled;
                    }
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // This is assigned before LoadSettings runs. A failed or empty load is
                        // therefore also cached, and the getter will not retry it on every binding
                        // read.
                        _rhtDataFile = new ConfigurationManager();
                        if (_rhtDataFile.LoadSettings(DataFile, false))
                        {
                            // Data file exists and was loaded, check if data is valid
                            if (!_rhtDataFile.GetAllSectionNames().Any())
                            {
                                // Datafile failed to read section names
                                MCLogger.Log($"Failed loading data from {DataFile}", LogVerbosity.ERROR);
                                MCLogger.Log(_rhtDataFile.MessageQueue, LogVerbosity.ERROR);
                                // The error dialog is shown only after the main window has loaded.
                                // Bindings evaluated during startup will not pop up a message box.
                                if (WindowHelper.MainWindow.IsLoaded)
                                {
                                    MCMessageBox.ShowErrorDialog("FAILED_LOADING_DATA_FILE");
                                }

                                // A file with no sections leaves _isDataFileValid false and the
                                // serial number drop down empty.
                                _serialNumberList.Clear();
                                NotifyPropertyChanged("SerialNumberList");
                            }
                            else
                            {
                                LoadSerialNumbersFromRHTFile();
                                _isDataFileValid = true;

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MCLogger.Log(ex, true);
                    }
                    finally
                    {
                        // This runs in finally, so the wait cursor is always restored even when
                        // loading throws.
                        Mouse.OverrideCursor = null;
                    }
                }
                return _isDataFileValid && _mcm.RhtRuntimeUseEnabled;
            }
        }

        /// <summary>
        /// Only properties that need to be changed with this event are the following:
        /// TraceableStandardEnabled, SerialNumbers
        /// </summary>
        public string DataFile
        {
            get
            {
                return _mcm.RhtDataFile;
            }
            set
            {
                // This is computed before the store is updated, so the trimmed new value is
                // compared with the old one. Setting the same path again, with or without spaces
                // around it, keeps the loaded file and serial list.
                bool valueChanged = value?.Trim() != _mcm.RhtDataFile;

                
                try
                {
                    _mcm.RhtDataFile = value?.Trim() ?? string.Empty;
                }
                catch (Exception ex)
                {
                    MCLogger.Log("Error setting RHT data file: " + ex.Message, LogVerbosity.ERROR);
                    MCLogger.Log(ex, true);
                    MCMessageBox.ShowErrorDialog("DATA_FILE_NOT_FOUND");

                }
                NotifyPropertyChanged();

                // A cleared or changed path drops the cached file. The next IsDataFileValid read
                // then reloads it, and the serial and asset numbers no longer point into the old
                // file.
                if (string.IsNullOrWhiteSpace(_mcm.RhtDataFile) || valueChanged)
                {
                    _rhtDataFile = null;
                    _isDataFileValid = false;
                    ResetSerialAndAssetNumbers();
                }
                NotifyPropertyChanged("IsDataFileValid");
                NotifyPropertyChanged("TraceableStandardEnabled");
            }
        }

        /// <summary>
        /// Asset number of the temperature and humidity standard.
        /// </summary>
        public string AssetNumber
        {
            get
            {
                return _mcm.RhtAssetNumber;
            }
            set
            {
                _mcm.RhtAssetNumber = value?.Trim() ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        public int AssetNumberMaximumLength
        {
            get
            {
                // Limits asset number input to 100 characters through the TextBox MaxLength
                // binding.
                return 100;
            }
        }

        public string SerialNumber
        {
            get
            {
                return _mcm.RhtSerialNumber;
            }
            set
            {
                _mcm.RhtSerialNumber = value?.Trim() ?? string.Empty;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<string> SerialNumberList
        {
            get
            {
                return _serialNumberList;
            }
        }

        /// <summary>
        /// StandardDataPair1
        /// </summary>
        public bool RuntimeUseEnabled
        {
            get { return _mcm.RhtRuntimeUseEnabled; }
            set
            {
                // This is stored first because the dependent setters below consult
                // RhtRuntimeUseEnabled. When it is false, each of them stores its flag as off.
                _mcm.RhtRuntimeUseEnabled = value;
                if (!value)
                {
                    TraceabilityCheck = false;
                    TraceableStandard = false;
                    TimeLimitEnabled = false;
                    TemperatureDeltaEnabled = false;
                    HumidityDeltaEnabled = false;
                    TemperatureDeltaEnabled = false;
                    // Clearing the data file also clears the serial list and the serial and asset
                    // numbers through ResetSerialAndAssetNumbers.
                    DataFile = string.Empty;
                    AssetNumber = string.Empty;
                    SerialNumber = string.Empty;

                    // Reset the tolerances to the Min.
                    TimeLimit = TimeLimitMinimum;
                    TemperatureDelta = TemperatureDeltaMinimum;
                    HumidityDelta = HumidityDeltaMinimum;


                }

                NotifyPropertyChanged();
                NotifyPropertyChanged("IsDataFileValid");
                NotifyPropertyChanged("TraceableStandardEnabled");
                NotifyPropertyChanged("TraceabilityCheck");
                NotifyPropertyChanged("TraceableStandard");
                NotifyPropertyChanged("TimeLimitEnabled");
                NotifyPropertyChanged("HumidityDeltaEnabled");
                NotifyPropertyChanged("TemperatureDeltaEnabled");
            }
        }

        /// <summary>
        /// TraceabilityCheckDataPair 
        /// </summary>
        public bool TraceabilityCheck
        {
            // The stored flag shows as true only while runtime use is on and the data file is
            // valid. The same gating is used by the other option getters.
            get { return _mcm.RhtRuntimeUseEnabled && IsDataFileValid && _mcm.RhtTraceCheck; }
            set
            {
                // The dependent option is cleared first, so validation never sees a traceable
                // standard without a trace check.
                if (!value)
                {
                    // Clear so that validation does not catch it.
                    TraceableStandard = false;
                }
                // Make sure this configuration file is used in runtime and is valid.
                _mcm.RhtTraceCheck = (_mcm.RhtRuntimeUseEnabled && IsDataFileValid) && value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("TraceableStandardEnabled");
            }
        }

        public bool TraceableStandardEnabled
        {

            get { return _mcm.RhtRuntimeUseEnabled && _mcm.RhtTraceCheck && IsDataFileValid; }

        }
        public bool TraceableStandard
        {
            get
            {
                return _mcm.RhtRuntimeUseEnabled && this.IsDataFileValid && _mcm.RhtTraceableStandard;
            }
            set
            {
                _mcm.RhtTraceableStandard = value;
                NotifyPropertyChanged();
            }

        }


        /// <summary>
        /// This value is the data file status for validation purposes. Never
        /// used in the UI.
        /// </summary>
        public bool TimeLimitEnabled
        {
            get
            {
                // Check the file existing here - because that is what needs to be checked.
                return _mcm.RhtRuntimeUseEnabled && IsDataFileValid && _mcm.RhtTimeLimit.Status != 0;
            }
            set
            {
                // The status can only become true while runtime use is on and the file is valid.
                // The current minute value is kept.
                _mcm.RhtTimeLimit = new RhtData((_mcm.RhtRuntimeUseEnabled && IsDataFileValid) && value, TimeLimit, "");

                NotifyPropertyChanged();
                NotifyPropertyChanged("TimeLimit");
                NotifyPropertyChanged("TimeLimitMinutes");
            }
        }

        /// <summary>
        /// Minimum value for any time limit setting
        /// Time in minutes
        /// </summary>
        public int TimeLimitMinimum
        {
            get
            {
                return 1;
            }

        }
        /// <summary>
        /// Maximum value for any time limit setting
        /// //1440 min = 24 hour
        /// </summary>
        public int TimeLimitMaximum
        {
            get
            {
                return 1440;
            }

        }
        /// <summary>
        /// Time limit label w/ minutes indicator
        /// </summary>
        public string TimeLimitMinutes
        {
            get { return string.Format("{0} {1}", Convert.ToInt32(_mcm.RhtTimeLimit.Value), L.Instance.__("MINUTES_ABBERVIATION")); }

        }
        /// <summary>
        /// Time limit for use when classes can't be bound
        /// </summary>
        public int TimeLimit
        {
            get
            {
                return Convert.ToInt32(_mcm.RhtTimeLimit.Value);
            }
            set
            {
                // Only the value changes here. The existing on or off status is carried over.
                _mcm.RhtTimeLimit = new RhtData(_mcm.RhtTimeLimit.Status != 0, value, "");
                NotifyPropertyChanged();
                NotifyPropertyChanged("TimeLimitMinutes");
            }
        }


        /// <summary>
        /// TemperatureDeltaEnabledDataPair
        /// </summary>
        public bool TemperatureDeltaEnabled
        {
            get
            {
                return _mcm.RhtRuntimeUseEnabled && IsDataFileValid && _mcm.RhtTemperatureDelta.Status != 0;
            }
            set
            {
                // Formatting with "0.0" and parsing back rounds to one decimal, for example
                // 3.14159 becomes "3.1", then 3.1. Both steps use the current culture, so the
                // round trip matches. The current scale unit is stored with the value.
                _mcm.RhtTemperatureDelta = new RhtData((_mcm.RhtRuntimeUseEnabled && IsDataFileValid) && value, Convert.ToDouble(string.Format("{0:0.0}", _mcm.RhtTemperatureDelta.Value)), _temperatureScaleFile);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Minumum temperature setting - always 0
        /// </summary>
        public int TemperatureDeltaMinimum
        {
            get
            {
                return 0;
            }

        }
        /// <summary>
        /// Maximum temperature setting - C=25 F=40
        /// </summary>
        public int TemperatureDeltaMaximum
        {
            get
            {
                return _temperatureDeltaMaximum;
            }

        }
        /// <summary>
        /// Temperature setting label
        /// </summary>
        public string TemperatureDeltaDegrees
        {
            get { return string.Format("{0:0.0} {1}", _mcm.RhtTemperatureDelta.Value, _temperatureScaleUi); }

        }
        /// <summary>
        ///Temperature setting double value 
        /// </summary>
        public double TemperatureDelta
        {
            get
            {
                return _mcm.RhtTemperatureDelta.Value;
            }
            set
            {
                // The value is rounded to one decimal as in TemperatureDeltaEnabled, for example
                // 12.46 becomes 12.5. The unit is always rewritten with the selected scale.
                _mcm.RhtTemperatureDelta = new RhtData(_mcm.RhtTemperatureDelta.Status != 0, Convert.ToDouble(string.Format("{0:0.0}", value)), _temperatureScaleFile);
                NotifyPropertyChanged();
                NotifyPropertyChanged("TemperatureDeltaDegrees");
            }

        }
        /// <summary>
        /// Temperature setting in Celcius checkbox
        /// </summary>
        public bool DegreesCChecked
        {
            get
            {
                return _degreesCChecked;
            }
            set
            {
                _degreesCChecked = value;
                if (value)
                {
                    // Selecting a scale does not convert the stored value. It only changes the
                    // unit and the slider maximum.
                    UpdateTemperatureSettings(DEGREES_C, DEGREES_C_UI, TEMPERATURE_MAX_C);
                }

            }
        }
        /// <summary>
        /// Temperature setting in Farenheit checkbox
        /// </summary>
        public bool DegreesFChecked
        {
            get
            {
                return _degreesFChecked;
            }
            set
            {
                _degreesFChecked = value;
                if (value)
                {
                    UpdateTemperatureSettings(DEGREES_F, DEGREES_F_UI, TEMPERATURE_MAX_F);
                }

            }
        }

        /// <summary>
        /// HumidityDeltaEnabledDataPair
        /// </summary>
        public bool HumidityDeltaEnabled
        {
            get
            {
                return _mcm.RhtRuntimeUseEnabled && IsDataFileValid && _mcm.RhtHumidityDelta.Status != 0;
            }
            set
            {
                _mcm.RhtHumidityDelta = new RhtData((_mcm.RhtRuntimeUseEnabled && IsDataFileValid) && value, Convert.ToDouble(string.Format("{0:0.0}", _mcm.RhtHumidityDelta.Value)), "");
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Minumum Humidity setting - always 0
        /// </summary>
        public int HumidityDeltaMinimum
        {
            get
            {
                return 0;
            }

        }
        /// <summary>
        /// Maximum Humidity setting - 100
        /// </summary>
        public int HumidityDeltaMaximum
        {
            get
            {
                return 100;
            }

        }
        /// <summary>
        /// Humidity setting label
        /// </summary>
        public string HumidityDeltaPercent
        {
            get
            {
                return string.Format("{0:0.0}%", _mcm.RhtHumidityDelta.Value);
            }

        }
        /// <summary>
        ///Humidity setting double value 
        /// </summary>
        public double HumidityDelta
        {
            get
            {
                return _mcm.RhtHumidityDelta.Value;
            }
            set
            {
                _mcm.RhtHumidityDelta = new RhtData(_mcm.RhtHumidityDelta.Status != 0, Convert.ToDouble(string.Format("{0:0.0}", value)), "");
                NotifyPropertyChanged();
                NotifyPropertyChanged("HumidityDeltaPercent");
            }

        }

        #endregion CC-8 (953030)
        #endregion

        /// <summary>
        /// Configures the temperature scale from the initial configuration so that the sliders
        /// can adjust accordingly. This gets refreshed later if reconfigured.
        /// </summary>
        private void ConfigureTemperatureScale()
        {
            // A missing or unknown unit falls back to Celsius. Only "degF", in any case, selects
            // Fahrenheit.
            if (_mcm.RhtTemperatureDelta.Unit?.Equals(DEGREES_F, StringComparison.CurrentCultureIgnoreCase) ?? false)
            {
                _degreesFChecked = true;
                _temperatureScaleFile = DEGREES_F;
                _temperatureScaleUi = DEGREES_F_UI;
                _temperatureDeltaMaximum = TEMPERATURE_MAX_F;
                NotifyPropertyChanged("DegreesFChecked");
            }
            else
            {
                _degreesCChecked = true;
                _temperatureScaleFile = DEGREES_C;
                _temperatureScaleUi = DEGREES_C_UI;
                _temperatureDeltaMaximum = TEMPERATURE_MAX_C;
                NotifyPropertyChanged("DegreesCChecked");
            }
        }

        /// <summary>
        /// Valdiates that all the required fields are populated
        /// </summary>
        /// <returns>True if all required fields are populated</returns>
        public bool DoValidation()
        {
            bool retVal = true;
            this._errMsg.Clear();

            if (_mcm.RhtRuntimeUseEnabled)
            {
                string fieldError;
                if (string.IsNullOrWhiteSpace(_mcm.RhtDataFile))
                {
                    fieldError = L.Instance.__("E_CE_RHT_NO_DATA_FILE");
                    this._errMsg.AppendLine(CommonTools.FormatErrorMsg(fieldError));
                    retVal = false;
                }
                if (string.IsNullOrWhiteSpace(_mcm.RhtSerialNumber))
                {
                    fieldError = L.Instance.__("E_CE_RHT_NO_SN");
                    this._errMsg.AppendLine(CommonTools.FormatErrorMsg(fieldError));
                    retVal = false;
                }
                // An asset number is required only when the traceability check is on.
                if (_mcm.RhtTraceCheck && string.IsNullOrWhiteSpace(_mcm.RhtAssetNumber))
                {
                    fieldError = L.Instance.__("E_CE_RHT_NO_ASSET");
                    this._errMsg.AppendLine(CommonTools.FormatErrorMsg(fieldError));
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Handles updates when the slider temperature scale is changed
        /// </summary>
        /// <param name="scale">Scale of either F or C</param>
        /// <param name="scaleUi">Scale with the UI character except for F</param>
        /// <param name="maxValue">The maximum value based on what the scale is</param>
        private void UpdateTemperatureSettings(string scale, string scaleUi, double maxValue)
        {
            _temperatureScaleFile = scale;
            _temperatureScaleUi = scaleUi;
            _temperatureDeltaMaximum = (int)maxValue;
            // Switching to a smaller maximum clamps the value. For example, 30.0 under °F becomes
            // 25.0 when °C is chosen. The number itself is never converted between scales.
            if (TemperatureDelta > maxValue)
            {
                TemperatureDelta = maxValue;
            }
            else
            {
                // Assigning the value to itself goes through the setter. That rewrites the stored
                // unit to the new scale and raises the label notifications.
                TemperatureDelta = TemperatureDelta;  // Forces an update of the UI with the modified value or restore back to original prior to F selection
            }
            NotifyPropertyChanged("DegreesCChecked");
            NotifyPropertyChanged("DegreesFChecked");
            NotifyPropertyChanged("TemperatureDeltaMaximum");

        }

        /// <summary>
        /// Loads the serial numbers from the RHT file into the drop down list.
        /// </summary>
        private void LoadSerialNumbersFromRHTFile()
        {
            if (_rhtDataFile != null)
            {
                // Clearing the list can make the bound ComboBox write null back through
                // SerialNumber, which stores an empty string. The saved value is restored after
                // refilling.
                string originalSN = _mcm.RhtSerialNumber;
                _serialNumberList.Clear();

                // Section names of the data file are the serial numbers. They are sorted with the
                // default string comparison before display.
                var sorted = _rhtDataFile.GetAllSectionNames().ToArray();
                Array.Sort(sorted);
                foreach (var section in sorted)
                {
                    _serialNumberList.Add(section);
                }
                _mcm.RhtSerialNumber = originalSN;
                NotifyPropertyChanged("SerialNumberList");
                NotifyPropertyChanged("SerialNumber");
            }
        }

        /// <summary>
        /// Opens the file dialog to pick out the RHT ini file for use in the app.
        /// </summary>
        /// <param name="sender">Object the sent the event</param>
        /// <param name="e">Event that was passed in.</param>
        private void btnBrowseDataFile_Click(object sender, RoutedEventArgs e)
        {
            string retFile;
            if (CommonTools.ShowOpenFileDialog(_mcm.RhtDataFile, out retFile, L.Instance.__("INI_FILE_FILTER")))
            {
                DataFile = retFile;
            }
        }

        /// <summary>
        /// Handles the changes reverted event from the configuration manager
        /// </summary>
        /// <param name="sender">Object that sent the event</param>
        /// <param name="e"> Arguments for the event</param>
        void mcm_ChangesReverted(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_mcm.RhtDataFile))
            {
                _serialNumberList.Clear();
            }
            ConfigureTemperatureScale();
            // A null property name tells WPF to refresh every binding on this control after the
            // configuration was reverted.
            NotifyPropertyChanged(null);
        }

        /// <summary>
        /// Resets the serial number and asset number when the data file is changed.
        /// </summary>
        void ResetSerialAndAssetNumbers()
        {
            AssetNumber = string.Empty;
            SerialNumber = string.Empty;
            _serialNumberList.Clear();
            NotifyPropertyChanged("SerialNumberList");
        }
    }
}
