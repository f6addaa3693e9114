/*
 * Backs a WPF options panel that binds to itself and edits settings held in the shared
 * configuration manager singleton. Most properties read and write the manager directly and raise
 * PropertyChanged, and a formatted text companion is refreshed alongside each numeric value. The
 * four power-sensor frequency ranges are instead held as local unit and number fields; every edit
 * rebuilds a range string, stores a new FrequencyRange in the manager, and paints the matching
 * input red when its status flags report a problem. DoValidation reapplies every range and then
 * checks each enabled pair for overlap, collecting messages for ErrorMessage. Manager revert and
 * clean-state events reload the local range fields and refresh every binding.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Configuration.Helpers;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using MetCalOptions.Helpers;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for InstrumentConfiguration.xaml
    /// </summary>
    public partial class InstrumentConfiguration : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        #region Private Variables

        /// <summary>
        /// Set only by the bool constructor, so the parameterless constructor leaves it false; read
        /// back through ControlEnabled.
        /// </summary>
        bool _controlEnabled;
        /// <summary>
        /// Both brushes are created and frozen in the constructor before SetUpPowerSensorSettings
        /// reads them to pick each input's initial background.
        /// </summary>
        Brush _defaultBackground;
        Brush _highlightedBackground;
        /// <summary>
        /// Collects one formatted line per failure during DoValidation; it is cleared at the start
        /// of each run, so it only ever holds the latest run's messages.
        /// </summary>
        StringBuilder _errMsg = new StringBuilder();
        /// <summary>
        /// Every pass-through property and every range setter reads and writes this one shared
        /// instance, so changes made here are seen by any other code that uses the same manager.
        /// </summary>
        MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;
        
        /// <summary>
        /// Per-sensor local state: an enable flag, a unit and a number for each bound, and a
        /// background brush for each number input. SetUpPowerSensorSettings fills these from the
        /// manager and Set504FrequencyRange pushes them back.
        /// </summary>
        bool _enable504Settings;
        string _model504LowUnit;
        double _model504LowNumber;
        /// <summary>
        /// The limit fields keep their initial values of 1 and 999.9; nothing in this class assigns
        /// them again, and they are exposed only through read-only properties.
        /// </summary>
        double _model504LowLimitMinimum = 1;
        double _model504LowLimitMaximum = 999.9;
        Brush _model504LowNumberBackground;
        string _model504HighUnit;
        double _model504HighNumber;
        double _model504HighLimitMinimum = 1;
        double _model504HighLimitMaximum = 999.9;
        Brush _model504HighNumberBackground;

        /// <summary>
        /// Same layout as the 504 fields, for the 518 sensor.
        /// </summary>
        bool _enable518Settings;
        string _model518LowUnit;
        double _model518LowNumber;
        double _model518LowLimitMinimum = 1;
        double _model518LowLimitMaximum = 999.9;
        Brush _model518LowNumberBackground;
        string _model518HighUnit;
        double _model518HighNumber;
        double _model518HighLimitMinimum = 1;
        double _model518HighLimitMaximum = 999.9;
        Brush _model518HighNumberBackground;

        /// <summary>
        /// Same layout as the 504 fields, for the 526 sensor.
        /// </summary>
        bool _enable526Settings;
        string _model526LowUnit;
        double _model526LowNumber;
        double _model526LowLimitMinimum = 1;
        double _model526LowLimitMaximum = 999.9;
        Brush _model526LowNumberBackground;
        string _model526HighUnit;
        double _model526HighNumber;
        double _model526HighLimitMinimum = 1;
        double _model526HighLimitMaximum = 999.9;
        Brush _model526HighNumberBackground;

        /// <summary>
        /// Same layout as the 504 fields, for the 550 sensor.
        /// </summary>
        bool _enable550Settings;
        string _model550LowUnit;
        double _model550LowNumber;
        double _model550LowLimitMinimum = 1;
        double _model550LowLimitMaximum = 999.9;
        Brush _model550LowNumberBackground;
        string _model550HighUnit;
        double _model550HighNumber;
        double _model550HighLimitMinimum = 1;
        double _model550HighLimitMaximum = 999.9;
        Brush _model550HighNumberBackground;

        /// <summary>
        /// minimum value for the PM668X SQR pulse delay
        /// </summary>
        private const int PM668xSrqDelayMinimum = 0; 

        #endregion // Private Variables

        #region Properties

        #region Model895x Options
        /// <summary>
        /// Value is the number Selected8903Suffix stores in the manager; Name is display text only,
        /// and the B entry has the "DEFAULT" text appended in parentheses.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> Model8903SuffixOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
        {
            new OptionNamesValues<int>() { Name = "A", Value = 1 },
            new OptionNamesValues<int>() { Name = "B " + string.Format("({0})", L.Instance.__("DEFAULT")), Value = 2 },
            new OptionNamesValues<int>() { Name = "E", Value = 3 }
        };
        #endregion // Model895x Options

        #region Model8901 Options

        /// <summary>
        /// Pass-through pattern used by most properties here: no local copy is kept, the getter
        /// reads the manager and the setter writes it and then raises its own name. Because nothing
        /// is cached, a manager revert shows up as soon as NotifyPropertyChanged(null) refreshes
        /// the bindings.
        /// </summary>
        public bool Model4xxxSrqSdc
        {
            get { return _mcm.Datron4xxx_SrqSdc; }
            set { _mcm.Datron4xxx_SrqSdc = value; NotifyPropertyChanged("Model4xxxSrqSdc"); }
        }

        public bool Model34401ASrqSdc
        {
            get { return _mcm.HP34401A_SrqSdc; }
            set { _mcm.HP34401A_SrqSdc = value; NotifyPropertyChanged("Model34401ASrqSdc"); }
        }

        public bool Model34420ASrqSdc
        {
            get { return _mcm.HP34420A_SrqSdc; }
            set { _mcm.HP34420A_SrqSdc = value; NotifyPropertyChanged("Model34420ASrqSdc"); }
        }

        public bool Model2000SrqSdc
        {
            get { return _mcm.Keithley2000_SrqSdc; }
            set { _mcm.Keithley2000_SrqSdc = value; NotifyPropertyChanged("Model2000SrqSdc"); }
        }

        public bool Model200xSrqSdc
        {
            get { return _mcm.Keithley200x_SrqSdc; }
            set { _mcm.Keithley200x_SrqSdc = value; NotifyPropertyChanged("Model200xSrqSdc"); }
        }

        /// <summary>
        /// Holds the Value of the chosen Model8903SuffixOptions entry, for example 3 when "E" is
        /// picked.
        /// </summary>
        public int Selected8903Suffix
        {
            get { return _mcm.HP8903_ModelSuffix; }
            set { _mcm.HP8903_ModelSuffix = value; NotifyPropertyChanged("Selected8903Suffix"); }
        }

        /// <summary>
        /// Read-only text companion formatted to one decimal with an "s" suffix, for example 2.5
        /// gives "2.5s" and 3 gives "3.0s"; it is refreshed by the Model8901DataAvailableTimeout
        /// setter.
        /// </summary>
        public string Model8901DataAvailableTimeoutValue
        {
            get { return string.Format("{0:0.0}s", _mcm.HP8901_DataAvailableTimeoutSeconds); }
        }

        public double Model8901DataAvailableTimeout
        {
            get { return _mcm.HP8901_DataAvailableTimeoutSeconds; }
            // Raises both names so the formatted text stays in step with the numeric value.
            set { _mcm.HP8901_DataAvailableTimeoutSeconds = value; NotifyPropertyChanged("Model8901DataAvailableTimeout"); NotifyPropertyChanged("Model8901DataAvailableTimeoutValue"); }
        }

        #endregion // Model8901 Options

        #region Model525A Options

        public bool EnableModel525Ieee
        {
            get { return _mcm.Selmetra525A_488; }
            set { _mcm.Selmetra525A_488 = value; NotifyPropertyChanged("EnableModel525Ieee"); }
        }

        /// <summary>
        /// The values are the codes stored in Selmetra525A_488Terminator: 13 and 10 are the CR and LF
        /// character codes. The localized marker sits in the name only.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> TerminatorOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
        {
            new OptionNamesValues<int>() { Name = "CR", Value = 13 },
            new OptionNamesValues<int>() { Name = "EOI " + string.Format("({0})", L.Instance.__("DEFAULT")), Value = 64 },
            new OptionNamesValues<int>() { Name = "LF", Value = 10 }
        };

        /// <summary>
        /// Stores the Value of the chosen TerminatorOptions entry, for example choosing LF stores
        /// 10.
        /// </summary>
        public int SelectedTerminator
        {
            get { return _mcm.Selmetra525A_488Terminator; }
            set { _mcm.Selmetra525A_488Terminator = value; NotifyPropertyChanged("SelectedTerminator"); }
        }

        /// <summary>
        /// Same one-decimal "s" formatting as Model8901DataAvailableTimeoutValue, refreshed by the
        /// Model525PressureTimeout setter.
        /// </summary>
        public string Model525PressureTimeoutValue
        {
            get { return string.Format("{0:0.0}s", _mcm.Selmetra525A_PressureTimeoutSeconds); }
        }

        public double Model525PressureTimeout
        {
            get { return _mcm.Selmetra525A_PressureTimeoutSeconds; }
            set { _mcm.Selmetra525A_PressureTimeoutSeconds = value; NotifyPropertyChanged("Model525PressureTimeout"); NotifyPropertyChanged("Model525PressureTimeoutValue"); }
        }

        #endregion // Model525A Options

        #region Model9100 Options

        public bool Model9100NearCalDueSrq
        {
            get { return _mcm.Model9100_NearCalibrationDueSrq; }
            set { _mcm.Model9100_NearCalibrationDueSrq = value; NotifyPropertyChanged("Model9100NearCalDueSrq"); }
        }

        public bool Model9100PastCalDueSrq
        {
            get { return _mcm.Model9100_PastCalibrationDueSrq; }
            set { _mcm.Model9100_PastCalibrationDueSrq = value; NotifyPropertyChanged("Model9100PastCalDueSrq"); }
        }

        /// <summary>
        /// The selected manufacturer properties below are strings, so the manager keeps the chosen
        /// entry's text itself rather than an index into this list.
        /// </summary>
        public ObservableCollection<string> Model9x00ManufacturerOptions { get; } = new ObservableCollection<string>()
        {
            string.Empty,
            "Datron-Yokogawa",
            "Selmetra",
            "Wavetek Ltd"
        };

        public string SelectedModel9100Manufacturer
        {
            get { return _mcm.Model9100_Manufacturer; }
            set { _mcm.Model9100_Manufacturer = value; NotifyPropertyChanged("SelectedModel9100Manufacturer"); }
        }

        #endregion // Model9100 Options

        #region Model9500 Options

        public bool Model9500NearCalDueSrq
        {
            get { return _mcm.Model9500_NearCalibrationDueSrq; }
            set { _mcm.Model9500_NearCalibrationDueSrq = value; NotifyPropertyChanged("Model9500NearCalDueSrq"); }
        }

        public bool Model9500PastCalDueSrq
        {
            get { return _mcm.Model9500_PastCalibrationDueSrq; }
            set { _mcm.Model9500_PastCalibrationDueSrq = value; NotifyPropertyChanged("Model9500PastCalDueSrq"); }
        }

        public string SelectedModel9500Manufacturer
        {
            get { return _mcm.Model9500_Manufacturer; }
            set { _mcm.Model9500_Manufacturer = value; NotifyPropertyChanged("SelectedModel9500Manufacturer"); }
        }

        #endregion // Model9500 Options

        #region N5532 Options

        /// <summary>
        /// The limit getters have no setters; they only surface the constant limit fields to
        /// bindings.
        /// </summary>
        public double Model504LowLimitMinimum
        {
            get { return _model504LowLimitMinimum; }
        }
        public double Model504LowLimitMaximum
        {
            get { return _model504LowLimitMaximum; }
        }
        public double Model504HighLimitMinimum
        {
            get { return _model504HighLimitMinimum; }
        }
        public double Model504HighLimitMaximum
        {
            get { return _model504HighLimitMaximum; }
        }
        /// <summary>
        /// Background getters have no setters; the backing fields are changed by
        /// SetUpPowerSensorSettings and Set504FrequencyRange, which raise the notifications
        /// themselves.
        /// </summary>
        public Brush Model504LowNumberBackground
        {
            get { return _model504LowNumberBackground; }
        }
        public Brush Model504HighNumberBackground
        {
            get { return _model504HighNumberBackground; }
        }
        public bool Enable504Settings
        {
            get { return _enable504Settings; }
            // Storing the flag first matters because Set504FrequencyRange receives it and decides
            // from it whether to store a built range or an empty FrequencyRange. The bool result
            // is not used here; a bad range only shows through the red background or the error
            // dialog.
            set { _enable504Settings = value; Set504FrequencyRange(value); NotifyPropertyChanged("Enable504Settings"); }
        }
        /// <summary>
        /// SetUpPowerSensorSettings takes index 0 ("kHz") and index 2 ("GHz") as the 504 default
        /// low and high units, so reordering this list changes those defaults.
        /// </summary>
        public ObservableCollection<string> FrequencyOptionsKMG { get; } = new ObservableCollection<string>()
        {
            "kHz",
            "MHz",
            "GHz"
        };
        public string Model504FrequencyLowValue
        {
            // One-decimal text of the low number, for example 100 gives "100.0".
            get { return string.Format("{0:0.0}", this.Model504LowNumber); }
        }
        public string Model504LowUnit
        {
            get { return _model504LowUnit; }
            // Every unit or number edit reapplies the whole range with the current enable flag, so
            // the manager's stored range and both highlights are recomputed on each individual
            // change, even while the other fields are still being edited.
            set { _model504LowUnit = value; Set504FrequencyRange(Enable504Settings); NotifyPropertyChanged("Model504LowUnit"); }
        }
        public double Model504LowNumber
        {
            get { return _model504LowNumber; }
            // Also raises the text companion so the displayed "0.0" value follows the number.
            set { _model504LowNumber = value; Set504FrequencyRange(Enable504Settings); NotifyPropertyChanged("Model504LowNumber"); NotifyPropertyChanged("Model504FrequencyLowValue"); }
        }
        public string Model504FrequencyHighValue
        {
            get { return string.Format("{0:0.0}", this.Model504HighNumber); }
        }
        public string Model504HighUnit
        {
            get { return _model504HighUnit; }
            // Besides reapplying the range, this setter also raises the two high-limit names,
            // although those limits are constant.
            set { _model504HighUnit = value; Set504FrequencyRange(Enable504Settings); NotifyPropertyChanged("Model504HighUnit"); NotifyPropertyChanged("Model504HighLimitMinimum"); NotifyPropertyChanged("Model504HighLimitMaximum"); }
        }
        public double Model504HighNumber
        {
            get { return _model504HighNumber; }
            set { _model504HighNumber = value; Set504FrequencyRange(Enable504Settings); NotifyPropertyChanged("Model504HighNumber"); NotifyPropertyChanged("Model504FrequencyHighValue"); }
        }
        /// <summary>
        /// The 518 properties follow the 504 pattern exactly, calling Set518FrequencyRange and
        /// taking their default units from FrequencyOptionsMG.
        /// </summary>
        public double Model518LowLimitMinimum
        {
            get { return _model518LowLimitMinimum; }
        }
        public double Model518LowLimitMaximum
        {
            get { return _model518LowLimitMaximum; }
        }
        public double Model518HighLimitMinimum
        {
            get { return _model518HighLimitMinimum; }
        }
        public double Model518HighLimitMaximum
        {
            get { return _model518HighLimitMaximum; }
        }
        public Brush Model518LowNumberBackground
        {
            get { return _model518LowNumberBackground; }
        }
        public Brush Model518HighNumberBackground
        {
            get { return _model518HighNumberBackground; }
        }
        public bool Enable518Settings
        {
            get { return _enable518Settings; }
            set { _enable518Settings = value; Set518FrequencyRange(value); NotifyPropertyChanged("Enable518Settings"); }
        }
        /// <summary>
        /// SetUpPowerSensorSettings uses index 0 ("MHz") as the default low unit and index 1
        /// ("GHz") as the default high unit for the 518, 526 and 550 sensors.
        /// </summary>
        public ObservableCollection<string> FrequencyOptionsMG { get; } = new ObservableCollection<string>()
        {
            "MHz",
            "GHz"
        };
        public string Model518FrequencyLowValue
        {
            get { return string.Format("{0:0.0}", this.Model518LowNumber); }
        }
        public string Model518LowUnit
        {
            get { return _model518LowUnit; }
            set { _model518LowUnit = value; Set518FrequencyRange(Enable518Settings); NotifyPropertyChanged("Model518LowUnit"); }
        }
        public double Model518LowNumber
        {
            get { return _model518LowNumber; }
            set { _model518LowNumber = value; Set518FrequencyRange(Enable518Settings); NotifyPropertyChanged("Model518LowNumber"); NotifyPropertyChanged("Model518FrequencyLowValue"); }
        }
        public string Model518FrequencyHighValue
        {
            get { return string.Format("{0:0.0}", this.Model518HighNumber); }
        }
        public string Model518HighUnit
        {
            get { return _model518HighUnit; }
            set { _model518HighUnit = value; Set518FrequencyRange(Enable518Settings); NotifyPropertyChanged("Model518HighUnit"); }
        }
        public double Model518HighNumber
        {
            get { return _model518HighNumber; }
            set { _model518HighNumber = value; Set518FrequencyRange(Enable518Settings); NotifyPropertyChanged("Model518HighNumber"); NotifyPropertyChanged("Model518FrequencyHighValue"); }
        }

        /// <summary>
        /// The 526 properties follow the 504 pattern, calling Set526FrequencyRange.
        /// </summary>
        public double Model526LowLimitMinimum
        {
            get { return _model526LowLimitMinimum; }
        }
        public double Model526LowLimitMaximum
        {
            get { return _model526LowLimitMaximum; }
        }
        public double Model526HighLimitMinimum
        {
            get { return _model526HighLimitMinimum; }
        }
        public double Model526HighLimitMaximum
        {
            get { return _model526HighLimitMaximum; }
        }
        public Brush Model526LowNumberBackground
        {
            get { return _model526LowNumberBackground; }
        }
        public Brush Model526HighNumberBackground
        {
            get { return _model526HighNumberBackground; }
        }
        public bool Enable526Settings
        {
            get { return _enable526Settings; }
            set { _enable526Settings = value; Set526FrequencyRange(value); NotifyPropertyChanged("Enable526Settings"); }
        }
        public string Model526FrequencyLowValue
        {
            get { return string.Format("{0:0.0}", this.Model526LowNumber); }
        }
        public string Model526LowUnit
        {
            get { return _model526LowUnit; }
            set { _model526LowUnit = value; Set526FrequencyRange(Enable526Settings); NotifyPropertyChanged("Model526LowUnit"); }
        }
        public double Model526LowNumber
        {
            get { return _model526LowNumber; }
            set { _model526LowNumber = value; Set526FrequencyRange(Enable526Settings); NotifyPropertyChanged("Model526LowNumber"); NotifyPropertyChanged("Model526FrequencyLowValue"); }
        }
        public string Model526FrequencyHighValue
        {
            get { return string.Format("{0:0.0}", this.Model526HighNumber); }
        }
        public string Model526HighUnit
        {
            get { return _model526HighUnit; }
            set { _model526HighUnit = value; Set526FrequencyRange(Enable526Settings); NotifyPropertyChanged("Model526HighUnit"); }
        }
        public double Model526HighNumber
        {
            get { return _model526HighNumber; }
            set { _model526HighNumber = value; Set526FrequencyRange(Enable526Settings); NotifyPropertyChanged("Model526HighNumber"); NotifyPropertyChanged("Model526FrequencyHighValue"); }
        }
        /// <summary>
        /// The 550 properties follow the 504 pattern, calling Set550FrequencyRange.
        /// </summary>
        public double Model550LowLimitMinimum
        {
            get { return _model550LowLimitMinimum; }
        }
        public double Model550LowLimitMaximum
        {
            get { return _model550LowLimitMaximum; }
        }
        public double Model550HighLimitMinimum
        {
            get { return _model550HighLimitMinimum; }
        }
        public double Model550HighLimitMaximum
        {
            get { return _model550HighLimitMaximum; }
        }
        public Brush Model550LowNumberBackground
        {
            get { return _model550LowNumberBackground; }
        }
        public Brush Model550HighNumberBackground
        {
            get { return _model550HighNumberBackground; }
        }
        public bool Enable550Settings
        {
            get { return _enable550Settings; }
            set { _enable550Settings = value; Set550FrequencyRange(value); NotifyPropertyChanged("Enable550Settings"); }
        }
        public string Model550FrequencyLowValue
        {
            get { return string.Format("{0:0.0}", this.Model550LowNumber); }
        }
        public string Model550LowUnit
        {
            get { return _model550LowUnit; }
            set { _model550LowUnit = value; Set550FrequencyRange(Enable550Settings); NotifyPropertyChanged("Model550LowUnit"); }
        }
        public double Model550LowNumber
        {
            get { return _model550LowNumber; }
            set { _model550LowNumber = value; Set550FrequencyRange(Enable550Settings); NotifyPropertyChanged("Model550LowNumber"); NotifyPropertyChanged("Model550FrequencyLowValue"); }
        }
        public string Model550FrequencyHighValue
        {
            get { return string.Format("{0:0.0}", this.Model550HighNumber); }
        }
        public string Model550HighUnit
        {
            get { return _model550HighUnit; }
            set { _model550HighUnit = value; Set550FrequencyRange(Enable550Settings); NotifyPropertyChanged("Model550HighUnit"); }
        }
        public double Model550HighNumber
        {
            get { return _model550HighNumber; }
            set { _model550HighNumber = value; Set550FrequencyRange(Enable550Settings); NotifyPropertyChanged("Model550HighNumber"); NotifyPropertyChanged("Model550FrequencyHighValue"); }
        }

        #endregion N5532 Options

        #region PM668x Options

        /// <summary>
        /// When this flag is false at load time, SetUpPowerSensorSettings forces PM668xSrqDelay
        /// back to PM668xSrqDelayMinimum.
        /// </summary>
        public bool EnablePM668xSrqSdc
        {
            get { return _mcm.PhilipsPM668X_SrqSdc; }
            set { _mcm.PhilipsPM668X_SrqSdc = value; NotifyPropertyChanged("EnablePM668xSrqSdc"); }
        }

        public string PM668xSrqDelayValue
        {
            // Whole-number millisecond text, for example 250 gives "250 ms".
            get { return string.Format("{0:0} ms", _mcm.PhilipsPM668X_SrqDelay); }
        }

        public int PM668xSrqDelay
        {
            get { return _mcm.PhilipsPM668X_SrqDelay; }
            // Raises both names so the millisecond text follows the stored delay.
            set { _mcm.PhilipsPM668X_SrqDelay = value; NotifyPropertyChanged("PM668xSrqDelay"); NotifyPropertyChanged("PM668xSrqDelayValue"); }
        }

        #endregion // PM668x Options

        #endregion // Properties

        #region Public Methods
        
        /// <summary>
        /// Construction order matters: the XAML is loaded, the control becomes its own binding
        /// source, the brushes are built, the range fields are loaded, and only then are the
        /// manager events hooked up.
        /// </summary>
        public InstrumentConfiguration()
        {
            InitializeComponent();

            // Bindings in the XAML resolve against this control's own properties.
            this.DataContext = this;

            var conv = new BrushConverter();

            _defaultBackground = (Brush)conv.ConvertFrom("#FFEAE9E9");
            // A frozen brush cannot be modified afterwards, so the same instance can be assigned
            // to several background fields and shared across bindings.
            _defaultBackground.Freeze();

            _highlightedBackground = Brushes.Red;
            _highlightedBackground.Freeze();

            // Must come after the brushes are created, because it copies _defaultBackground or
            // _highlightedBackground into the background fields; called earlier, those fields
            // would stay null.
            SetUpPowerSensorSettings();

            // Both handlers reload the range fields from the manager, since those are the only
            // values this control caches locally.
            _mcm.ChangesReverted += new EventHandler(mcm_ChangesReverted);
            _mcm.IsUiDirtyChanged += new EventHandler(_mcm_IsUiDirtyChanged);     
        }

        public InstrumentConfiguration(bool isEnabled)
            : this()
        {
            // Runs after the parameterless constructor has fully finished, so the only difference
            // from it is the stored enable flag.
            _controlEnabled = isEnabled;
        }

        public string ErrorMessage
        {
            // Text from the most recent DoValidation; it is empty before the first run and after a
            // run in which every check passed, because nothing is appended in that case.
            get { return _errMsg.ToString(); }
        }

        public bool ControlEnabled
        {
            get { return _controlEnabled; }
        }

        /// <summary>
        /// Returns true only when all four ranges are accepted and no two enabled ranges overlap.
        /// </summary>
        public bool DoValidation()
        {
            // Clearing first keeps earlier messages from piling up across runs. Because of the &&
            // below, the overlap check is skipped whenever any range fails, so in that case only
            // range messages are reported.
            _errMsg.Clear();

            // try to set the frequency ranges to see if they are invalid cause it's ok to turn off the range
            return AllRangesOK() && AllOverlapOK();
        }

        public void DoRestoreAfterDiscard()
        {

        }

        /// <summary>
        /// Loads the four sensor ranges from the manager into the local fields. It writes the
        /// backing fields, not the properties, so Set504FrequencyRange and its siblings are not
        /// triggered and the manager's stored ranges are not rewritten while loading. For that
        /// reason the notifications are raised by hand after each block.
        /// </summary>
        public void SetUpPowerSensorSettings()
        {
            #region 504
            // A sensor counts as enabled when its stored range has either bound, so a range
            // holding only one bound still turns the settings on.
            _enable504Settings = (_mcm.AgilentN5532A_504_FrequencyRange?.Lower != null || _mcm.AgilentN5532A_504_FrequencyRange?.Upper != null);
            // Each missing bound falls back to a default: for the 504 these are 100 kHz and 4.2
            // GHz, which BuildFrequencySettings would later turn into "100.0kHz-4.2GHz".
            _model504LowUnit = _mcm.AgilentN5532A_504_FrequencyRange?.Lower == null ? this.FrequencyOptionsKMG[0] : _mcm.AgilentN5532A_504_FrequencyRange.Lower.Units;
            _model504LowNumber = _mcm.AgilentN5532A_504_FrequencyRange?.Lower == null ? 100 : _mcm.AgilentN5532A_504_FrequencyRange.Lower.Number;
            _model504HighUnit = _mcm.AgilentN5532A_504_FrequencyRange?.Upper == null ? this.FrequencyOptionsKMG[2] : _mcm.AgilentN5532A_504_FrequencyRange.Upper.Units;
            _model504HighNumber = _mcm.AgilentN5532A_504_FrequencyRange?.Upper == null ? 4.2 : _mcm.AgilentN5532A_504_FrequencyRange.Upper.Number;
            // Initial highlight comes from the stored range's Status flags: the low input turns
            // red for the low-units flag or the range flag, and the high input for the high-units
            // flag or the range flag, so the range flag marks both inputs.
            _model504LowNumberBackground = (_mcm.AgilentN5532A_504_FrequencyRange?.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_504_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;
            _model504HighNumberBackground = (_mcm.AgilentN5532A_504_FrequencyRange?.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_504_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;

            NotifyPropertyChanged("Enable504Settings");
            NotifyPropertyChanged("Model504FrequencyLowUnit");
            NotifyPropertyChanged("Model504LowNumber");
            NotifyPropertyChanged("Model504FrequencyHighUnit");
            NotifyPropertyChanged("Model504HighNumber");
            NotifyPropertyChanged("Model504LowNumberBackground");
            NotifyPropertyChanged("Model504HighNumberBackground");
            #endregion

            #region 518
            // 518 defaults when a bound is missing: 10 MHz low and 18 GHz high.
            _enable518Settings = (_mcm.AgilentN5532A_518_FrequencyRange?.Lower != null || _mcm.AgilentN5532A_518_FrequencyRange?.Upper != null);
            _model518LowUnit = _mcm.AgilentN5532A_518_FrequencyRange?.Lower == null ? this.FrequencyOptionsMG[0] : _mcm.AgilentN5532A_518_FrequencyRange.Lower.Units;
            _model518LowNumber = _mcm.AgilentN5532A_518_FrequencyRange?.Lower == null ? 10 : _mcm.AgilentN5532A_518_FrequencyRange.Lower.Number;
            _model518HighUnit = _mcm.AgilentN5532A_518_FrequencyRange?.Upper == null ? this.FrequencyOptionsMG[1] : _mcm.AgilentN5532A_518_FrequencyRange.Upper.Units;
            _model518HighNumber = _mcm.AgilentN5532A_518_FrequencyRange?.Upper == null ? 18 : _mcm.AgilentN5532A_518_FrequencyRange.Upper.Number;
            _model518LowNumberBackground = (_mcm.AgilentN5532A_518_FrequencyRange?.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_518_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;
            _model518HighNumberBackground = (_mcm.AgilentN5532A_518_FrequencyRange?.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_518_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;

            NotifyPropertyChanged("Enable518Settings");
            NotifyPropertyChanged("Model518FrequencyLowUnit");
            NotifyPropertyChanged("Model518LowNumber");
            NotifyPropertyChanged("Model518FrequencyHighUnit");
            NotifyPropertyChanged("Model518HighNumber");
            NotifyPropertyChanged("Model518LowNumberBackground");
            NotifyPropertyChanged("Model518HighNumberBackground");
            #endregion

            #region 526
            // 526 defaults when a bound is missing: 30 MHz low and 26.5 GHz high.
            _enable526Settings = (_mcm.AgilentN5532A_526_FrequencyRange?.Lower != null || _mcm.AgilentN5532A_526_FrequencyRange?.Upper != null);
            _model526LowUnit = _mcm.AgilentN5532A_526_FrequencyRange?.Lower == null ? this.FrequencyOptionsMG[0] : _mcm.AgilentN5532A_526_FrequencyRange.Lower.Units;
            _model526LowNumber = _mcm.AgilentN5532A_526_FrequencyRange?.Lower == null ? 30 : _mcm.AgilentN5532A_526_FrequencyRange.Lower.Number;
            _model526HighUnit = _mcm.AgilentN5532A_526_FrequencyRange?.Upper == null ? this.FrequencyOptionsMG[1] : _mcm.AgilentN5532A_526_FrequencyRange.Upper.Units;
            _model526HighNumber = _mcm.AgilentN5532A_526_FrequencyRange?.Upper == null ? 26.5 : _mcm.AgilentN5532A_526_FrequencyRange.Upper.Number;
            _model526LowNumberBackground = (_mcm.AgilentN5532A_526_FrequencyRange?.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_526_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;
            _model526HighNumberBackground = (_mcm.AgilentN5532A_526_FrequencyRange?.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_526_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;

            NotifyPropertyChanged("Enable526Settings");
            NotifyPropertyChanged("Model526FrequencyLowUnit");
            NotifyPropertyChanged("Model526LowNumber");
            NotifyPropertyChanged("Model526FrequencyHighUnit");
            NotifyPropertyChanged("Model526HighNumber");
            NotifyPropertyChanged("Model526LowNumberBackground");
            NotifyPropertyChanged("Model526HighNumberBackground");
            #endregion

            #region 550
            // 550 defaults when a bound is missing: 50 MHz low and 50 GHz high; both numbers are
            // 50 and only the units differ.
            _enable550Settings = (_mcm.AgilentN5532A_550_FrequencyRange?.Lower != null || _mcm.AgilentN5532A_550_FrequencyRange?.Upper != null);
            _model550LowUnit = _mcm.AgilentN5532A_550_FrequencyRange?.Lower == null ? this.FrequencyOptionsMG[0] : _mcm.AgilentN5532A_550_FrequencyRange.Lower.Units;
            _model550LowNumber = _mcm.AgilentN5532A_550_FrequencyRange?.Lower == null ? 50 : _mcm.AgilentN5532A_550_FrequencyRange.Lower.Number;
            _model550HighUnit = _mcm.AgilentN5532A_550_FrequencyRange?.Upper == null ? this.FrequencyOptionsMG[1] : _mcm.AgilentN5532A_550_FrequencyRange.Upper.Units;
            _model550HighNumber = _mcm.AgilentN5532A_550_FrequencyRange?.Upper == null ? 50 : _mcm.AgilentN5532A_550_FrequencyRange.Upper.Number;
            _model550LowNumberBackground = (_mcm.AgilentN5532A_550_FrequencyRange?.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_550_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;
            _model550HighNumberBackground = (_mcm.AgilentN5532A_550_FrequencyRange?.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_550_FrequencyRange?.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0 ? _highlightedBackground : _defaultBackground;

            NotifyPropertyChanged("Enable550Settings");
            NotifyPropertyChanged("Model550FrequencyLowUnit");
            NotifyPropertyChanged("Model550LowNumber");
            NotifyPropertyChanged("Model550FrequencyHighUnit");
            NotifyPropertyChanged("Model550HighNumber");
            NotifyPropertyChanged("Model550LowNumberBackground");
            NotifyPropertyChanged("Model550HighNumberBackground");
            #endregion

            // if not enabled, make sure the SRQ delay is set to its minimum
            if (!EnablePM668xSrqSdc)
            {
                // Goes through the property, not a field, so the manager is written and both delay
                // names are notified; this runs on every load, including after a revert.
                PM668xSrqDelay = PM668xSrqDelayMinimum;
            }
        }
        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// The four Build helpers pass the current local unit and number values of one sensor to
        /// BuildFrequencySettings.
        /// </summary>
        private string Build504FrequencySettings()
        {
            return BuildFrequencySettings(Model504LowNumber, Model504LowUnit, Model504HighNumber, Model504HighUnit);
        }

        private string Build518FrequencySettings()
        {
            return BuildFrequencySettings(Model518LowNumber, Model518LowUnit, Model518HighNumber, Model518HighUnit);
        }

        private string Build526FrequencySettings()
        {
            return BuildFrequencySettings(Model526LowNumber, Model526LowUnit, Model526HighNumber, Model526HighUnit);
        }

        private string Build550FrequencySettings()
        {
            return BuildFrequencySettings(Model550LowNumber, Model550LowUnit, Model550HighNumber, Model550HighUnit);
        }

        /// <summary>
        /// Formats both numbers to one decimal with the unit appended, for example (100, "kHz",
        /// 4.2, "GHz") gives "100.0kHz-4.2GHz", and any further digits are rounded away.
        /// string.Format follows the current culture, whose decimal separator may be a comma, so
        /// the result goes through ReplaceDecimalSeparatorWithDot before it reaches the
        /// FrequencyRange constructor.
        /// </summary>
        private string BuildFrequencySettings(double lowNumber, string lowUnit, double highNumber, string highUnit)
        {
            return string.Format("{0:0.0}{1}-{2:0.0}{3}", lowNumber, lowUnit, highNumber, highUnit).ReplaceDecimalSeparatorWithDot();            
        }

        /// <summary>
        /// Applies the 504 local state to the manager and returns false when the new range's Status
        /// flags report an error or building it throws; the input backgrounds are updated as a side
        /// effect.
        /// </summary>
        private bool Set504FrequencyRange(bool enabled)
        {
            try
            {
                bool retVal = true;

                // Resetting both backgrounds first clears a highlight left over from an earlier
                // bad value once the new value is accepted.
                _model504LowNumberBackground = _defaultBackground;
                _model504HighNumberBackground = _defaultBackground;

                // When disabled, an empty FrequencyRange replaces whatever range the manager held
                // for this sensor.
                _mcm.AgilentN5532A_504_FrequencyRange = enabled ? new FrequencyRange(PowerSensors.PS_504, Build504FrequencySettings()) : new FrequencyRange();

                // The range flag marks both inputs, while each units flag marks only its own
                // input; retVal turns false as soon as either input is highlighted.
                if ((_mcm.AgilentN5532A_504_FrequencyRange.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_504_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model504LowNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                if ((_mcm.AgilentN5532A_504_FrequencyRange.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 ||  (_mcm.AgilentN5532A_504_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model504HighNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                return retVal;
            }
            catch (Exception e)
            {
                // When building the range throws, the assignment above never happens, so the
                // manager keeps its previous range while both backgrounds stay at the default set
                // earlier.
                MCMessageBox.ShowErrorDialog(e.Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the exception path, so the bound inputs always
                // show the backgrounds that were just set.
                NotifyPropertyChanged("Model504LowNumberBackground");
                NotifyPropertyChanged("Model504HighNumberBackground");
            }
        }

        /// <summary>
        /// Same steps as Set504FrequencyRange, applied to the 518 fields and the manager's 518
        /// range.
        /// </summary>
        private bool Set518FrequencyRange(bool enabled)
        {
            try
            {
                bool retVal = true;

                _model518LowNumberBackground = _defaultBackground;
                _model518HighNumberBackground = _defaultBackground;

                _mcm.AgilentN5532A_518_FrequencyRange = enabled ? new FrequencyRange(PowerSensors.PS_518, Build518FrequencySettings()) : new FrequencyRange();

                if ((_mcm.AgilentN5532A_518_FrequencyRange.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_518_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model518LowNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                if ((_mcm.AgilentN5532A_518_FrequencyRange.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_518_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model518HighNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                return retVal;
            }
            catch (Exception e)
            {
                MCMessageBox.ShowErrorDialog(e.Message);
                return false;
            }
            finally
            {
                NotifyPropertyChanged("Model518LowNumberBackground");
                NotifyPropertyChanged("Model518HighNumberBackground");
            }
        }

        /// <summary>
        /// Same steps as Set504FrequencyRange, applied to the 526 fields and the manager's 526
        /// range.
        /// </summary>
        private bool Set526FrequencyRange(bool enabled)
        {
            try
            {
                bool retVal = true;

                _model526LowNumberBackground = _defaultBackground;
                _model526HighNumberBackground = _defaultBackground;

                _mcm.AgilentN5532A_526_FrequencyRange = enabled ? new FrequencyRange(PowerSensors.PS_526, Build526FrequencySettings()) : new FrequencyRange();

                if ((_mcm.AgilentN5532A_526_FrequencyRange.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_526_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model526LowNumberBackground = _highlightedBackground;
                    retVal = false;
                }
                if ((_mcm.AgilentN5532A_526_FrequencyRange.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_526_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model526HighNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                return retVal;
            }
            catch (Exception e)
            {
                MCMessageBox.ShowErrorDialog(e.Message);
                return false;
            }
            finally
            {
                NotifyPropertyChanged("Model526LowNumberBackground");
                NotifyPropertyChanged("Model526HighNumberBackground");
            }
        }

        /// <summary>
        /// Same steps as Set504FrequencyRange, applied to the 550 fields and the manager's 550
        /// range.
        /// </summary>
        private bool Set550FrequencyRange(bool enabled)
        {
            try
            {
                bool retVal = true;

                _model550LowNumberBackground = _defaultBackground;
                _model550HighNumberBackground = _defaultBackground;

                _mcm.AgilentN5532A_550_FrequencyRange = enabled ? new FrequencyRange(PowerSensors.PS_550, Build550FrequencySettings()) : new FrequencyRange();

                if ((_mcm.AgilentN5532A_550_FrequencyRange.Status & FrequencyRange.Statuses.FreqLowUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_550_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model550LowNumberBackground = _highlightedBackground;
                    retVal = false;
                }
                if ((_mcm.AgilentN5532A_550_FrequencyRange.Status & FrequencyRange.Statuses.FreqHighUnitsIncorrect) != 0 || (_mcm.AgilentN5532A_550_FrequencyRange.Status & FrequencyRange.Statuses.FreqRangeIncorrect) != 0)
                {
                    _model550HighNumberBackground = _highlightedBackground;
                    retVal = false;
                }

                return retVal;
            }
            catch (Exception e)
            {
                MCMessageBox.ShowErrorDialog(e.Message);
                return false;
            }
            finally
            {
                NotifyPropertyChanged("Model550LowNumberBackground");
                NotifyPropertyChanged("Model550HighNumberBackground");
            }
        }

        /// <summary>
        /// Two ranges overlap unless one ends at or before the other begins, so touching ends do
        /// not count: (1,5) against (5,9) gives false because 5 &lt;= 5, while (1,5) against (4,9)
        /// gives true.
        /// </summary>
        bool CheckIndividualOverlap(double low1, double high1, double low2, double high2)
        {
            return !(high1 <= low2 || low1 >= high2);
        }

        /// <summary>
        /// The pair helpers compare the FullValue of the Lower and Upper bounds stored in the
        /// manager; they read both bounds without null checks, so the callers in AllOverlapOK only
        /// invoke them when both sensors are enabled.
        /// </summary>
        bool is_504_Overlapped_with_518()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_504_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_504_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_518_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_518_FrequencyRange.Upper.FullValue);
        }
        bool is_504_Overlapped_with_526()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_504_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_504_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_526_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_526_FrequencyRange.Upper.FullValue);
        }
        bool is_504_Overlapped_with_550()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_504_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_504_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Upper.FullValue);
        }
        bool is_518_Overlapped_with_526()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_518_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_518_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_526_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_526_FrequencyRange.Upper.FullValue);
        }
        bool is_518_Overlapped_with_550()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_518_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_518_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Upper.FullValue);
        }
        bool is_526_Overlapped_with_550()
        {
            return CheckIndividualOverlap(_mcm.AgilentN5532A_526_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_526_FrequencyRange.Upper.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Lower.FullValue, _mcm.AgilentN5532A_550_FrequencyRange.Upper.FullValue);
        }

        private bool AllOverlapOK()
        {
            // retVal becomes true when any overlap is found, and the method returns its inverse.
            // All six pairs are tested rather than stopping at the first hit, so every overlapping
            // pair gets its own message.
            bool retVal = false;

            // please note how short circuiting comes into play in the calls to the individual overlap checks
            if ((Enable504Settings && Enable518Settings) && is_504_Overlapped_with_518())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-504 overlaps with N5532A-518"));
                retVal = true;
            }
            if ((Enable504Settings && Enable526Settings) && is_504_Overlapped_with_526())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-504 overlaps with N5532A-526"));
                retVal = true;
            }
            if ((Enable504Settings && Enable550Settings) && is_504_Overlapped_with_550())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-504 overlaps with N5532A-550"));
                retVal = true;
            }
            if ((Enable518Settings && Enable526Settings) && is_518_Overlapped_with_526())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-518 overlaps with N5532A-526"));
                retVal = true;
            }
            if ((Enable518Settings && Enable550Settings) && is_518_Overlapped_with_550())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-518 overlaps with N5532A-550"));
                retVal = true;
            }
            if ((Enable526Settings && Enable550Settings) && is_526_Overlapped_with_550())
            {
                _errMsg.AppendLine(CommonTools.FormatErrorMsg("N5532A-526 overlaps with N5532A-550"));
                retVal = true;
            }

            // True means no overlap was found among the enabled sensors.
            return !retVal;
        }

        /// <summary>
        /// Each Set call runs whether or not the earlier ones failed, so every sensor's highlights
        /// are refreshed and every failing sensor adds its own message. Disabled sensors are passed
        /// false, which stores an empty range for them.
        /// </summary>
        private bool AllRangesOK()
        {
            bool retVal = true;

            if (!Set504FrequencyRange(Enable504Settings))
            {
                retVal = false;
                // 100000 Hz and 4.2e9 Hz are 100 kHz and 4.2 GHz, the same bounds
                // SetUpPowerSensorSettings uses as 504 defaults; the plain {0} format prints them
                // as "100000" and "4200000000".
                _errMsg.AppendLine(CommonTools.FormatErrorMsg(string.Format("N5532A-504 frequency not in range {0}Hz-{1}Hz", 100000d, 4.2e9)));
            }

            if (!Set518FrequencyRange(Enable518Settings))
            {
                retVal = false;
                // 1e7 Hz and 1.8e10 Hz are 10 MHz and 18 GHz, the 518 default bounds.
                _errMsg.AppendLine(CommonTools.FormatErrorMsg(string.Format("N5532A-518 frequency not in range {0}Hz-{1}Hz", 1e7, 1.8e10)));
            }

            if (!Set526FrequencyRange(Enable526Settings))
            {
                retVal = false;
                // 3e7 Hz and 2.65e10 Hz are 30 MHz and 26.5 GHz, the 526 default bounds.
                _errMsg.AppendLine(CommonTools.FormatErrorMsg(string.Format("N5532A-526 frequency not in range {0}Hz-{1}Hz", 3e7, 2.65e10)));
            }

            if (!Set550FrequencyRange(Enable550Settings))
            {
                retVal = false;
                // 5e7 Hz and 5e10 Hz are 50 MHz and 50 GHz, the 550 default bounds.
                _errMsg.AppendLine(CommonTools.FormatErrorMsg(string.Format("N5532A-550 frequency not in range {0}Hz-{1}Hz", 5e7, 5e10)));
            }

            return retVal;
        }

        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // Reloads the cached range fields, because the pass-through properties already read
            // the reverted manager values.
            SetUpPowerSensorSettings();
            // A null property name tells WPF bindings that every property changed, so the
            // pass-through values are read again too.
            NotifyPropertyChanged(null);
        }

        private void _mcm_IsUiDirtyChanged(object sender, EventArgs e)
        {
            // Reloads only when the manager reports it is no longer dirty; changes toward the
            // dirty state leave the fields as they are.
            if (!_mcm.IsUiDirty)
            {
                SetUpPowerSensorSettings();
                NotifyPropertyChanged(null);
            }            
        }
        #endregion // Private Methods

        #region IMetCalOptionsControl Implementation 
       
        bool IMetCalOptionsControl.IsEnabled 
        {
            // Setter only; it forwards to the inherited IsEnabled, which in WPF also disables the
            // child controls. It does not touch _controlEnabled or ControlEnabled.
            set { this.IsEnabled = value; }
        }
        #endregion // IMetCalOptionsControl Implmentation

        #region INotifyPropertyChanged and NotifyPropertyChanged
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When the name is omitted, [CallerMemberName] supplies the calling member's name; every
        /// call in this class passes a name or null explicitly. With no subscribers, nothing is
        /// raised.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged and NotifyPropertyChanged
    }
}
