/*
 * A WPF options panel that binds to itself and exposes the shared configuration manager's DC and
 * peak AC voltage safety thresholds. Each threshold appears both as a raw double and as a
 * one-decimal string with a localized unit. Setters round the value to one decimal place before
 * storing it in the manager, then notify both the numeric and text forms. A revert reported by the
 * manager refreshes every binding.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Configuration;

namespace MetCalOptions
{
  public partial class SafetyControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
  {
    #region Declarations
    private StringBuilder _errMsg = new StringBuilder();
    private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;
    private bool _controlEnabled;
    #endregion

    public event PropertyChangedEventHandler PropertyChanged;
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public SafetyControl()
    {
      InitializeComponent();
      // Bindings in the XAML resolve against this control's own properties.
      this.DataContext = this;
      _mcm.ChangesReverted += mcm_ChangesReverted;
    }

    public SafetyControl(bool isEnabled) : this()
    {
      // Runs after the parameterless constructor. No change notification is raised, so the value
      // is fixed from construction on.
      this._controlEnabled = isEnabled;
    }

    public string ErrorMessage
    {
      get {
        return _errMsg.ToString();
      }
    }

    public bool ControlEnabled
    {
      get {
        return _controlEnabled;
      }
    }

    #region Properties and Methods

    #region Properties
    public string DCVoltageSafetyThresholdVolts
    {
      get {
        return string.Format("{0:0.0} {1}", _mcm.DCVoltageSafetyThreshold, Zaltevik.i18n.L.Instance.__("Volts"));
      }
    }
    public double DCVoltageSafetyThreshold
    {
      get {
        return _mcm.DCVoltageSafetyThreshold;
      }
      set {
        // Formatting and parsing rounds to one decimal in the current culture, e.g. 29.96 becomes
        // "30.0" and is stored as 30.
        _mcm.DCVoltageSafetyThreshold = Convert.ToDouble(string.Format("{0:0.0}", value));
        NotifyPropertyChanged("DCVoltageSafetyThreshold");
        // The text property is derived from the same stored value, so it needs its own
        // notification.
        NotifyPropertyChanged("DCVoltageSafetyThresholdVolts");
      }
    }
    public string PeakACVoltageSafetyThresholdVolts
    {
      get {
        return string.Format("{0:0.0} {1}", _mcm.ACPeakVoltageSafetyThreshold, Zaltevik.i18n.L.Instance.__("Volts"));
      }
    }
    public double PeakACVoltageSafetyThreshold
    {
      get {
        return _mcm.ACPeakVoltageSafetyThreshold;
      }
      set {
        _mcm.ACPeakVoltageSafetyThreshold = Convert.ToDouble(string.Format("{0:0.0}", value));
        NotifyPropertyChanged("PeakACVoltageSafetyThreshold");
        NotifyPropertyChanged("PeakACVoltageSafetyThresholdVolts");
      }
    }


    #endregion

    #region Methods 

    public bool DoValidation()
    {
      return true;
    }

    public void DoRestoreAfterDiscard()
    {
    }
    #endregion // Methods

    private void mcm_ChangesReverted(object sender, EventArgs e)
    {
      // A null property name tells WPF that all properties changed, so every bound value is
      // re-read from the manager.
      NotifyPropertyChanged(null);
    }
    #endregion // Properties and Methods
  }
}
