/*
 * Exposes the metrology settings of the shared MetcalConfigurationManager singleton as bindable
 * WPF properties, with the control set as its own DataContext. Each setter writes straight through
 * to the manager and then raises PropertyChanged, so the control keeps no copy of any setting. The
 * option collections pair display names with the integer codes that the Selected* properties
 * store. Several numeric settings come as a trio: the raw value, a text label, and an Enable flag.
 * The label and the flag are both worked out by comparing the stored value with the ini default
 * for that key. At construction, MetConnect overrides are applied before the control subscribes to
 * ChangesReverted, and that event refreshes every binding.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Helpers;


using MetCalOptions.Enumerations;
using Selmetra.Calibration.Metcal.Configuration.Helpers;
using MetCalOptions.Helpers;

namespace MetCalOptions
{
  public partial class MetrologyControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
  {
    #region Declarations
    /// <summary>
    /// ErrorMessage returns this builder's text, and nothing in this class appends to it, so
    /// callers get an empty string.
    /// </summary>
    private StringBuilder _errMsg = new StringBuilder();
    /// <summary>
    /// Holds the shared singleton rather than a private instance, so a value written here is seen
    /// at once by any other control using the manager, and a revert affects all of them.
    /// </summary>
    private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;
    /// <summary>
    /// Set only by the bool constructor; the parameterless constructor leaves it false.
    /// </summary>
    private bool _controlEnabled;
    #endregion

    /// <summary>
    /// Raised by every setter and by the revert handler; the XAML bindings listen to it through the
    /// DataContext set in the constructor.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName would fill in the caller's name, but every call here passes a name
    /// explicitly, so renaming a property also means updating its string literal.
    /// </summary>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      // Skips raising when nothing has subscribed, because invoking a null delegate would throw.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region Localized String Values for Item Sources

    /// <summary>
    /// The Value numbers are what the bound integer properties store; the order here is only
    /// display order, so values must stay fixed even if entries are reordered.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> AccuracyFileConflictOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(AccuracyFileConflictOption.Error))} ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 0},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(AccuracyFileConflictOption.Shortest))}", Value = 1},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(AccuracyFileConflictOption.Longest))}", Value = 2}
    };
    /// <summary>
    /// Values run 1 to 6 in rising confidence with no 0 entry, so a stored value outside 1..6
    /// matches none of the listed Values.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> DutConfidenceOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = "68.27% (1s)", Value = 1},
      new OptionNamesValues<int>{Name = "90.0%", Value = 2},
      new OptionNamesValues<int>{Name = "95.0%", Value = 3},
      new OptionNamesValues<int>{Name = $"95.45% (2s) ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 4},
      new OptionNamesValues<int>{Name = "99.0%", Value = 5},
      new OptionNamesValues<int>{Name = "99.73% (3s)", Value = 6}
    };
    /// <summary>
    /// Value 0 with an empty name maps to an empty stored guardband method string, see
    /// SelectedGuardbandMethod.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> GuardbandMethodOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"", Value = 0},
      new OptionNamesValues<int>{Name = "DIRECT", Value = 1},
      new OptionNamesValues<int>{Name = "MU", Value = 2},
      new OptionNamesValues<int>{Name = "NTUR", Value = 3},
      new OptionNamesValues<int>{Name = "OFF", Value = 4},
      new OptionNamesValues<int>{Name = "RDS", Value = 5},
      new OptionNamesValues<int>{Name = "TSR", Value = 6},
      new OptionNamesValues<int>{Name = "TUR", Value = 7}
    };

    /// <summary>
    /// Apart from the translated default marker, these names are shown untranslated, exactly as
    /// stored codes.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> GuardbandResultOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = "F", Value = 1},
      new OptionNamesValues<int>{Name = "I", Value = 2},
      new OptionNamesValues<int>{Name = "P", Value = 3},
      new OptionNamesValues<int>{Name = $"PF ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 4},
      new OptionNamesValues<int>{Name = "PFI", Value = 5}
    };
    /// <summary>
    /// Only the default marker on the first entry goes through translation; the other format names
    /// are shown as written.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> MUFileFormatOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"Delim ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 1},
      new OptionNamesValues<int>{Name = "Delim-q", Value = 2},
      new OptionNamesValues<int>{Name = "Delim-s", Value = 3},
      new OptionNamesValues<int>{Name = "Verbose", Value = 4}
    };
    /// <summary>
    /// The names come from enum descriptions, but the Values are written out by hand here rather
    /// than taken from the enum.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> SelfCalibrationOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(SelfCalibrationOption.No))}", Value = 0},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(SelfCalibrationOption.Warn))} ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 1},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(SelfCalibrationOption.Yes))}", Value = 2}
    };
    /// <summary>
    /// Value 2 is marked as the default; the names are shown as written, without translation.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> ToleranceReferenceOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = "Nominal", Value = 1},
      new OptionNamesValues<int>{Name = $"System_Actual ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 2},
      new OptionNamesValues<int>{Name = "UUT_Indicated", Value = 3}
    };
    /// <summary>
    /// Values start at 2, so a stored 0 or 1 matches no entry in this list.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> UncertaintyFormatOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"Nominal", Value = 2},
      new OptionNamesValues<int>{Name = $"Prefix", Value = 3},
      new OptionNamesValues<int>{Name = $"Scientific ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 4}
    };

    /// <summary>
    /// Listed Yes, No, Warn for display, but values are 1, 0, 2; the UseMetConnect path writes 0,
    /// the No entry.
    /// </summary>
    public ObservableCollection<OptionNamesValues<int>> RefSerialNumCheckOptions { get; } = new ObservableCollection<OptionNamesValues<int>>()
    {
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(RefSerialNumCheckOption.Yes))} ({Zaltevik.i18n.L.Instance.__("DEFAULT")})", Value = 1},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(RefSerialNumCheckOption.No))}", Value = 0},
      new OptionNamesValues<int>{Name = $"{Zaltevik.i18n.L.Instance.__(Selmetra.Calibration.Metcal.Helpers.EnumHelper.GetEnumDescription(RefSerialNumCheckOption.Warn))}", Value = 2}
    };
    #endregion


    /// <summary>
    /// The order matters: bindings are set up, then the MetConnect overrides are applied, and only
    /// then does the control listen for reverts.
    /// </summary>
    public MetrologyControl()
    {
      InitializeComponent();
      // Bindings in the XAML resolve against this control's own properties rather than against the
      // manager directly.
      this.DataContext = this;
      // Runs before the revert hook is attached, so a save made during initialization cannot raise
      // this control's revert handler.
      initializeControls();
      // Never unsubscribed in this class, so the singleton keeps this control reachable for as
      // long as the manager lives.
      _mcm.ChangesReverted += mcm_ChangesReverted;
    }

    /// <summary>
    /// The chained constructor runs first, so bindings, overrides and the revert hook all exist
    /// before the enabled flag is set.
    /// </summary>
    public MetrologyControl(bool isEnabled) : this()
    {
      this._controlEnabled = isEnabled;
    }

    /// <summary>
    /// Read-only text built from _errMsg on every read.
    /// </summary>
    public string ErrorMessage
    {
      get {
        return _errMsg.ToString();
      }
    }

    /// <summary>
    /// Reports the flag passed to the bool constructor, or false after the parameterless one.
    /// </summary>
    public bool ControlEnabled
    {
      get {
        return _controlEnabled;
      }
    }
    #region Properties and Methods

    #region Properties

    /// <summary>
    /// Hidden when MetConnect is in use, since initializeControls forces the settings behind it to
    /// fixed values.
    /// </summary>
    public Visibility MetConnectVisibility
    {
      // Worked out on each read and never announced by name, so a change to the runtime flag after
      // load shows only after a full refresh such as a revert.
      get {
        if (Zaltevik.RunTime.UseMetConnect)
        {
          return Visibility.Collapsed;
        }
        else
        {
          return Visibility.Visible;
        }       
      }
    }
    /// <summary>
    /// Sets the pattern used by the simple properties below: read one manager member, write it
    /// back, then raise this property's own name. Notification fires even when the value is
    /// unchanged.
    /// </summary>
    public bool AccuracyCheck
    {
      get {
        return _mcm.AccuracyCheck;
      }
      set {
        _mcm.AccuracyCheck = value;
        NotifyPropertyChanged("AccuracyCheck");
      }
    }

    public bool AskCFlag
    {
      get {
        return _mcm.AskFlagCDefault;
      }
      set {
        _mcm.AskFlagCDefault = value;
        NotifyPropertyChanged("AskCFlag");
      }
    }
    public bool CorrectExactMatch
    {
      get {
        return _mcm.CorrectionExactMatch;
      }
      set {
        _mcm.CorrectionExactMatch = value;
        NotifyPropertyChanged("CorrectExactMatch");
      }
    }
    public bool PartialPathRelativeAccuracyDir
    {
      get {
        return _mcm.PartialPathsRelativeToAccuracyDirectory;
      }
      set {
        _mcm.PartialPathsRelativeToAccuracyDirectory = value;
        NotifyPropertyChanged("PartialPathRelativeAccuracyDir");
      }
    }
    public bool Pass100
    {
      get {
        return _mcm.PassAt100PercentTestTolerance;
      }
      set {
        _mcm.PassAt100PercentTestTolerance = value;
        NotifyPropertyChanged("Pass100");
      }
    }
    public bool RevertToMemForMemCX
    {
      get {
        return _mcm.RevertToMemForMemcxNominal;
      }
      set {
        _mcm.RevertToMemForMemcxNominal = value;
        NotifyPropertyChanged("RevertToMemForMemCX");
      }
    }
    public bool SuppressErrMsgRefAccZero
    {
      get {
        return _mcm.SuppressErrorMessageWhenReferenceAccuracyZero;
      }
      set {
        _mcm.SuppressErrorMessageWhenReferenceAccuracyZero = value;
        NotifyPropertyChanged("SuppressErrMsgRefAccZero");
      }
    }
    /// <summary>
    /// Holds the Value of the chosen AccuracyFileConflictOptions entry, 0 to 2, and not the list
    /// index.
    /// </summary>
    public int SelectedAccuracyFileConflict
    {
      get {
        return _mcm.AccuracyFileIntervalConflict;
      }
      set {
        _mcm.AccuracyFileIntervalConflict = value;
        NotifyPropertyChanged("SelectedAccuracyFileConflict");
      }
    }
    public int SelectedDutConfidence
    {
      get {
        return _mcm.DutConfidence;
      }
      set {
        _mcm.DutConfidence = value;
        NotifyPropertyChanged("SelectedDutConfidence");
      }
    }
    /// <summary>
    /// The chosen option's Value is saved as digit text, so picking NTUR (Value 3) stores "3" and
    /// reads back as 3.
    /// </summary>
    public int SelectedGuardbandMethod
    {
      get {
        int val;
        // The store keeps the method as a string; anything empty or non-numeric shows as the blank
        // entry, value 0.
        if (!Int32.TryParse(_mcm.GuardbandMethod, out val))
        {
          val = 0;
        }
        return val;
      }
      set {
        // Writing 0 clears the stored string instead of saving "0", keeping the empty-means-unset
        // round trip with the getter.
        _mcm.GuardbandMethod = (value==0) ? string.Empty : string.Format("{0}", value);
        NotifyPropertyChanged("SelectedGuardbandMethod");
      }
    }
    public int SelectedGuardbandResult
    {
      get {
        return _mcm.GuardbandResult;
      }
      set {
        _mcm.GuardbandResult = value;
        NotifyPropertyChanged("SelectedGuardbandResult");
      }
    }
    public int SelectedMUFormat
    {
      get
      {
        return _mcm.MeasurementUncertaintyFileFormat;
      }
      set
      {
        _mcm.MeasurementUncertaintyFileFormat = value;
        NotifyPropertyChanged("SelectedMUFormat");
      }
    }
    public int SelectedSelfCalibration
    {
      get {
        return _mcm.SelfCalibration;
      }
      set {
        _mcm.SelfCalibration = value;
        NotifyPropertyChanged("SelectedSelfCalibration");
      }
    }
    public int SelectedToleranceReference
    {
      get {
        return _mcm.ToleranceReference;
      }
      set {
        _mcm.ToleranceReference = value;
        NotifyPropertyChanged("SelectedToleranceReference");
      }
    }
    public int SelectedUncertaintyFormat
    {
      get {
        return _mcm.UncertaintyFormat;
      }
      set {
        _mcm.UncertaintyFormat = value;
        NotifyPropertyChanged("SelectedUncertaintyFormat");
      }
    }
    public bool UseStudentsT
    {
      get {
        return _mcm.UseStudentsT;
      }
      set {
        _mcm.UseStudentsT = value;
        NotifyPropertyChanged("UseStudentsT");
      }
    }
    /// <summary>
    /// The getter always returns the manager's current factor, which may differ from the last value
    /// the user typed if the store rejected it.
    /// </summary>
    public double RefAccFactor
    {
      get {
        return _mcm.ReferenceAccuracyFactor;
      }
      set {
        // A rejected value is swallowed, and the notification still fires so the binding rereads
        // whatever the store kept.
        try
        {
          _mcm.ReferenceAccuracyFactor = value;
        }
        catch
        { }
        NotifyPropertyChanged("RefAccFactor");
      }
    }
    /// <summary>
    /// Display-only label; it has no setter, so it changes on screen only when AccuracyOverlap's
    /// setter raises its name.
    /// </summary>
    public string AccuracyOverlapValue
    {
      get {
        // No rounding or fixed decimals, so a value of 12.5 shows as "12.5%".
        return string.Format("{0}%", _mcm.AccuracyOverlap);
      }
    }
    public double AccuracyOverlap
    {
      get {
        return _mcm.AccuracyOverlap;
      }
      set {
        _mcm.AccuracyOverlap = value;
        NotifyPropertyChanged("AccuracyOverlap");
        // Without this second notification the percent label would keep showing the previous
        // overlap.
        NotifyPropertyChanged("AccuracyOverlapValue");
      }
    }
    /// <summary>
    /// Same label pattern as AccuracyOverlapValue, refreshed by AccuracyRangeOverlap's setter.
    /// </summary>
    public string AccuracyRangeOverlapValue
    {
      get {
        return string.Format("{0}%", _mcm.AccuracyRangeOverlap);
      }
    }
    public double AccuracyRangeOverlap
    {
      get {
        return _mcm.AccuracyRangeOverlap;
      }
      set {
        _mcm.AccuracyRangeOverlap = value;
        NotifyPropertyChanged("AccuracyRangeOverlap");
        NotifyPropertyChanged("AccuracyRangeOverlapValue");
      }
    }
    /// <summary>
    /// Unlike the overlap labels, this one has no percent sign; a precision of 6 shows as "6".
    /// </summary>
    public string MathFSCConversionPrecisionValue
    {
      get {
        return string.Format("{0}", _mcm.MathConversionPrecision);
      }
    }
    public int MathFSCConversionPrecision
    {
      get {
        return _mcm.MathConversionPrecision;
      }
      set {
        _mcm.MathConversionPrecision = value;
        NotifyPropertyChanged("MathFSCConversionPrecision");
        NotifyPropertyChanged("MathFSCConversionPrecisionValue");
      }
    }
    /// <summary>
    /// Refreshed only through OutOfTolerance's setter; a limit of 10 shows as "10%".
    /// </summary>
    public string OutOfToleranceValue
    {
      get {
        return string.Format("{0}%", _mcm.OutOfToleranceLimit);
      }
    }
    public double OutOfTolerance
    {
      get {
        return _mcm.OutOfToleranceLimit;
      }
      set {
        _mcm.OutOfToleranceLimit = value;
        NotifyPropertyChanged("OutOfTolerance");
        NotifyPropertyChanged("OutOfToleranceValue");
      }
    }
    public bool EnableGuardbandFactor
    {
      get {
        // The default may be the literal text MAX_DBL, meaning double.MaxValue, rather than a
        // number; a non-numeric other default throws here.
        string defaultVal = EnumerationHelper.GetDefaultValue(MetcalIniKey.GuardbandFactor);
        if (defaultVal.Equals("MAX_DBL", StringComparison.CurrentCultureIgnoreCase))
        {
          // The factor counts as enabled whenever it differs from the default, so enabling it with
          // a value equal to the default reads back as disabled.
          return (GuardbandFactor != Double.MaxValue);
        }
        else
        {
          return (GuardbandFactor != Convert.ToDouble(defaultVal));
        }
      }
      set {
        if (!value)
        {
          // If the default value specifies MAX_DBL, use the max value, else use the default value
          string defaultVal = EnumerationHelper.GetDefaultValue(MetcalIniKey.GuardbandFactor);
          if (defaultVal.Equals("MAX_DBL", StringComparison.CurrentCultureIgnoreCase))
          {
            // Assigning through the GuardbandFactor property rather than _mcm makes both the value
            // and its "--" label refresh.
            GuardbandFactor = Double.MaxValue;
          }
          else
          {
            GuardbandFactor = Convert.ToDouble(defaultVal);
          }
        }
        else
        {
          // Enabling starts the factor at 0, which differs from the default so the checkbox stays
          // checked.
          GuardbandFactor = 0;
        }
        // GuardbandFactor's setter already refreshed the value and its label; this only refreshes
        // the checkbox.
        NotifyPropertyChanged("EnableGuardbandFactor");
      }
    }
    /// <summary>
    /// Worked example with a MAX_DBL default: a stored 2.5 gives "2.5", and a stored
    /// double.MaxValue gives "--".
    /// </summary>
    public string GuardbandFactorValue
    {
      get {
        string defaultVal = EnumerationHelper.GetDefaultValue(MetcalIniKey.GuardbandFactor);
        // Uses the same MAX_DBL rule as EnableGuardbandFactor so the "--" label and the checkbox
        // agree.
        double compVal = defaultVal.Equals("MAX_DBL", StringComparison.CurrentCultureIgnoreCase) ?  Double.MaxValue : Convert.ToDouble(defaultVal);
        // Exact double comparison; only a value exactly equal to the default counts as unused.
        if (_mcm.GuardbandFactor != compVal)
        {
          return string.Format("{0}", _mcm.GuardbandFactor);
        }
        else
        {
          // "--" marks that the factor sits at its default and is not in use.
          return "--";
        }
      }
    }
    /// <summary>
    /// The raw factor bound for editing; its setter refreshes this value and the label, but not
    /// EnableGuardbandFactor.
    /// </summary>
    public double GuardbandFactor
    {
      get {
        return _mcm.GuardbandFactor;
      }
      set {
        _mcm.GuardbandFactor = value;
        NotifyPropertyChanged("GuardbandFactor");
        NotifyPropertyChanged("GuardbandFactorValue");
      }
    }
    /// <summary>
    /// Worked example, if the ini default were 1: a stored 1 reads as disabled with label "--", and
    /// checking the box writes 0, which then reads as enabled with label "0".
    /// </summary>
    public bool EnableNMeas
    {
      get {
        // Unlike the guardband factor, this default is parsed with Convert.ToInt32 directly, so it
        // must be numeric.
        return (NumMeasurements != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurements)));
      }
      set {
        // Enabling starts the count at 0; if the default were 0 the checkbox would immediately
        // read back as unchecked.
        NumMeasurements = value ? 0 : Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurements));
        NotifyPropertyChanged("EnableNMeas");
      }
    }
    /// <summary>
    /// Uses the same comparison as EnableNMeas, so the label shows "--" exactly when that checkbox
    /// reads clear.
    /// </summary>
    public string NumMeasurementsValue
    {
      get {
        if (_mcm.NumberOfMeasurements != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurements)))
        {
          return string.Format("{0}", _mcm.NumberOfMeasurements);
        }
        else
        {
          return "--";
        }
      }
    }
    /// <summary>
    /// Its setter refreshes the count and its label; the Enable checkbox refreshes only through its
    /// own setter or a revert.
    /// </summary>
    public int NumMeasurements
    {
      get {
        return _mcm.NumberOfMeasurements;
      }
      set {
        _mcm.NumberOfMeasurements = value;
        NotifyPropertyChanged("NumMeasurements");
        NotifyPropertyChanged("NumMeasurementsValue");
      }
    }
    /// <summary>
    /// Mirrors EnableNMeas for the throw-away count: enabling writes 0, and disabling writes the
    /// parsed ini default back.
    /// </summary>
    public bool EnableNThrow
    {
      get {
        return (NumMeasurementsToThrowAway != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurementsToThrowAway)));
      }
      set {
        NumMeasurementsToThrowAway = value ? 0 : Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurementsToThrowAway)); 
        NotifyPropertyChanged("EnableNThrow");
      }
    }
    /// <summary>
    /// Shows the throw-away count, or "--" when it equals the ini default.
    /// </summary>
    public string NumMeasurementsToThrowAwayValue
    {
      get {
        if (_mcm.NumberOfMeasurementsToThrowAway != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfMeasurementsToThrowAway)))
        {
          return string.Format("{0}", _mcm.NumberOfMeasurementsToThrowAway);
        }
        else
        {
          return "--";
        }
      }
    }
    /// <summary>
    /// Raises both the count and its label so the "--" text tracks the value.
    /// </summary>
    public int NumMeasurementsToThrowAway
    {
      get {
        return _mcm.NumberOfMeasurementsToThrowAway;
      }
      set {
        _mcm.NumberOfMeasurementsToThrowAway = value;
        NotifyPropertyChanged("NumMeasurementsToThrowAway");
        NotifyPropertyChanged("NumMeasurementsToThrowAwayValue");
      }
    }
    public bool EnableNumSigDigits
    {
      get {
        return (NumSigDigits != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfSignificantDigits)));
      }
      set {
        // Starts at 1 rather than 0 when enabled, so the same trap applies only if the default is
        // 1.
        NumSigDigits = value ? 1 : Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfSignificantDigits));
        NotifyPropertyChanged("EnableNumSigDigits");
      }
    }
    /// <summary>
    /// Compared as an integer, so the label is "--" only when the digits match the default exactly.
    /// </summary>
    public string NumSigDigitsValue
    {
      get {
        if (_mcm.NumberOfSignificantDigits != Convert.ToInt32(EnumerationHelper.GetDefaultValue(MetcalIniKey.NumberOfSignificantDigits)))
        {
          return string.Format("{0}", _mcm.NumberOfSignificantDigits);
        }
        else
        {
          return "--";
        }
      }
    }
    /// <summary>
    /// Setting the digit count through here does not refresh EnableNumSigDigits.
    /// </summary>
    public int NumSigDigits
    {
      get {
        return _mcm.NumberOfSignificantDigits;
      }
      set {
        _mcm.NumberOfSignificantDigits = value;
        NotifyPropertyChanged("NumSigDigits");
        NotifyPropertyChanged("NumSigDigitsValue");
      }
    }
    //TestUncertaintyRatioLimit
    public bool EnableTURLimit
    {
      get {
        // Parsed without the MAX_DBL rule used by TURLimitValue; a MAX_DBL default throws here
        // while the label handles it.
        return (TURLimit != Convert.ToDouble(EnumerationHelper.GetDefaultValue(MetcalIniKey.TestUncertaintyRatioLimit)));
      }
      set {
        // Disabling writes back the default parsed as a plain number.
        TURLimit = value ? 0 : Convert.ToDouble(EnumerationHelper.GetDefaultValue(MetcalIniKey.TestUncertaintyRatioLimit));
        NotifyPropertyChanged("EnableTURLimit");
      }
    }
    /// <summary>
    /// Handles MAX_DBL the same way as GuardbandFactorValue, showing "--" when the limit equals
    /// double.MaxValue.
    /// </summary>
    public string TURLimitValue
    {
      get {
        string defaultVal = EnumerationHelper.GetDefaultValue(MetcalIniKey.TestUncertaintyRatioLimit);
        double compVal = defaultVal.Equals("MAX_DBL", StringComparison.CurrentCultureIgnoreCase) ? Double.MaxValue : Convert.ToDouble(defaultVal);
        if (_mcm.TestUncertaintyRatioLimit != compVal)
        {
          return string.Format("{0}", _mcm.TestUncertaintyRatioLimit);
        }
        else
        {
          return "--";
        }
      }
    }
    /// <summary>
    /// Its setter refreshes the limit and its label, but not the EnableTURLimit checkbox.
    /// </summary>
    public double TURLimit
    {
      get {
        return _mcm.TestUncertaintyRatioLimit;
      }
      set {
        _mcm.TestUncertaintyRatioLimit = value;
        NotifyPropertyChanged("TURLimit");
        NotifyPropertyChanged("TURLimitValue");
      }
    }

    /// <summary>
    /// Each of the three boolean properties from here on is a direct pass-through to one manager
    /// member.
    /// </summary>
    public bool UserInstrClearSetsDeviceUsed
    {
      get {
        return _mcm.ClearMarksUserInstrumentAsUsed;
      }
      set {
        _mcm.ClearMarksUserInstrumentAsUsed = value;
        NotifyPropertyChanged("UserInstrClearSetsDeviceUsed");
      }
    }
    public bool UserInstrResetSetsDeviceUsed
    {
      get
      {
        return _mcm.ResetMarksUserInstrumentAsUsed;
      }
      set
      {
        _mcm.ResetMarksUserInstrumentAsUsed = value;
        NotifyPropertyChanged("UserInstrResetSetsDeviceUsed");
      }
    }
    public bool InCalRequired
    {
      get
      {
        return _mcm.InCalibrationRequired;
      }
      set
      {
        _mcm.InCalibrationRequired = value;
        NotifyPropertyChanged("InCalRequired");
      }
    }

    /// <summary>
    /// Stores the Value of the chosen RefSerialNumCheckOptions entry, so Yes is 1, No is 0 and Warn
    /// is 2.
    /// </summary>
    public int SelectedRefSerialNumCheck
    {
      get {
        return _mcm.SerialNumberCheck;
      }
      set {
        _mcm.SerialNumberCheck = value;
        NotifyPropertyChanged("SelectedRefSerialNumCheck");
      }
    }
    #endregion // Properties

    #region Methods 

    /// <summary>
    /// Reports success every time, consistent with ErrorMessage having nothing to report.
    /// </summary>
    public bool DoValidation()
    {
      return true;
    }

    /// <summary>
    /// Has no body; this control refreshes its display through mcm_ChangesReverted when the manager
    /// reverts.
    /// </summary>
    public void DoRestoreAfterDiscard()
    {

    }

    /// <summary>
    /// Assigns through the bound properties rather than through _mcm, so their change notifications
    /// fire as well as the manager being updated.
    /// </summary>
    private void initializeControls()
    {
      // Under MetConnect the serial number check is forced to No and in-calibration is forced off,
      // overriding stored values each time the control is built.
      if (Zaltevik.RunTime.UseMetConnect)
      {
        SelectedRefSerialNumCheck = 0;
        InCalRequired = false;

        // Save settings without running validation
        if (_mcm.IsUiDirty == true)
        {
          // SaveSettings reports failure through its return value, and the details are left in the
          // manager's MessageQueue for logging.
          if (!_mcm.SaveSettings())
          {
            // A failed save is only logged; the forced values remain in the manager and the
            // control still loads.
            MCLogger.Log(_mcm.MessageQueue);
          }
        }
      }
    }
    #endregion // Methods

    /// <summary>
    /// Subscribed in the constructor; it is the only path by which the Enable flags and visibility
    /// get re-read after a revert.
    /// </summary>
    private void mcm_ChangesReverted(object sender, EventArgs e)
    {
      // Also refreshes the dependent labels and Enable flags, which have no change notification of
      // their own from the store.
      NotifyPropertyChanged(null);
    }
    #endregion // Properties and Methods
  }
}
