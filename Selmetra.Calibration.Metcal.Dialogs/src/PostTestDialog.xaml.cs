/*
 * Shows a post-test result window whose text rows and button states the caller sets through
 * bindable properties, and whose outcome the caller reads from ReturnValue after it closes. The
 * Advance, Repeat, Cancel, Adjust and Terminate buttons each store a fixed code and close the
 * window. The Remark, List and Settings buttons instead stop the beeper and raise an event, then
 * close with code 0 or stay open depending on the Response a handler writes back. Label and value
 * setters store text, most of it translated through L.Instance.__, and re-announce the derived
 * visibility properties so that empty groups drop out of the layout. The beeper starts on load; on
 * unload it is stopped and DialogClosed becomes true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
  /// <summary>
  /// Interaction logic for PostTestDialogBox
  /// </summary>
  public partial class PostTestDialog : Window, INotifyPropertyChanged
  {
    #region Constants

    /// <summary>
    /// Help topic number handed to ShowHelp subscribers through PostTestEventArgs.HelpId when Help
    /// is clicked.
    /// </summary>
    private const int HelpId = 4525;
    /// <summary>
    /// Result codes that the matching buttons leave in ReturnValue; the Remark, List and Settings
    /// paths close with 0 instead.
    /// </summary>
    private const int Adjust             = 1000;
    private const int Advance            = 1001;
    private const int Cancel             = 1002;
    private const int Repeat             = 1005;
    private const int Terminate          = 1007;

    #endregion

    #region Data Members

    /// <summary>
    /// Starts at 0, and each closing path writes its code here immediately before calling Close, so
    /// the caller should read ReturnValue only after the window has closed.
    /// </summary>
    private int _returnValue = 0;

    private string _dialogTitle;

    private string _message;

    /// <summary>
    /// Label/value pairs, each feeding one row; the four Box*Visibility getters group these rows
    /// and test the strings for null or empty.
    /// </summary>
    private string _testLabel;
    private string _testValue;

    private string _errLabel;
    private string _errValue;

    private string _tolErrLabel;
    private string _tolErrValue;

    private string _rangeLabel;
    private string _rangeValue;

    private string _uiLabel;
    private string _uiValue;

    private string _saLabel;
    private string _saValue;

    private string _mod1Label;
    private string _mod1Value;

    private string _testTolLabel;
    private string _testTolValue;

    private string _sysAccLabel;
    private string _sysAccValue;

    private string _turLabel;
    private string _turValue;

    private string _muLabel;
    private string _muValue;

    /// <summary>
    /// Cancel and Adjust start disabled and the other buttons start enabled until the caller
    /// changes them through the *Enabled properties.
    /// </summary>
    private bool _cancelEnabled = false;
    private bool _adjustEnabled = false;
    private bool _advanceEnabled = true;
    private bool _repeatEnabled = true;
    private bool _remarkEnabled = true;
    private bool _listEnabled = true;
    private bool _settingsEnabled = true;
    private bool _terminateEnabled = true;

    #endregion

    #region Constructors

    public PostTestDialog()
    {
      InitializeComponent();

      // Bindings resolve against this window's own properties, which is why every setter below
      // raises PropertyChanged.
      this.DataContext = this;

      // Centers on the main window only when one exists; otherwise the window keeps its default
      // startup placement.
      if (WindowHelper.MainWindow != null)
      {
        this.Owner           = WindowHelper.MainWindow;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
      }

      // Runs on every activation, so the raised position and the removed close button and control
      // box are reapplied each time the window regains focus.
      Activated += (source, args) =>
        {
          WindowHelper.BringToTop(this);
          WindowHelper.DisableCloseButton(this);
          WindowHelper.RemoveControlBox(this);
        };

      // Advance gets keyboard focus only after the content has first been drawn, when the button
      // is laid out and can accept it.
      ContentRendered += (source, args) =>
        {
          btnAdvance.Focus();
        };

      // Each result button records its code and closes, e.g. Repeat leaves ReturnValue at 1005 for
      // the caller to read.
      btnAdvance.Click += (source, args) =>
        {
          _returnValue = Advance;
          this.Close();
        };
      btnRepeat.Click += (source, args) =>
        {
          _returnValue = Repeat;
          this.Close();
        };
      btnCancel.Click += (source, args) =>
        {
          _returnValue = Cancel;
          this.Close();
        };
      btnAdjust.Click += (source, args) =>
        {
          _returnValue = Adjust;
          this.Close();
        };
      btnTerminate.Click += (source, args) =>
        {
          _returnValue = Terminate;
          this.Close();
        };
      // Remark, List and Settings do not close the window directly; the event methods below decide
      // from the handler's Response.
      btnRemark.Click += (source, args) =>
        {
          AddRemarkEvent();
        };
      btnList.Click += (source, args) =>
        {
          ProcedureListingEvent();
        };
      btnSettings.Click += (source, args) =>
        {
          DUTSettingsEvent();
        };
      // Help does not close the window itself; it only raises ShowHelp carrying HelpId 4525.
      btnHelp.Click += (source, args) =>
        {
          ShowHelpEvent(HelpId);
        };
    }

    #endregion

    #region Events

    /// <summary>
    /// These are EventHandler events, so subscribers receive the PostTestEventArgs typed as
    /// EventArgs and must cast it to read HelpId or to set Response.
    /// </summary>
    public event EventHandler AddRemark;
    public event EventHandler ProcedureListing;
    public event EventHandler DUTSettings;
    public event EventHandler ShowHelp;

    /// <summary>
    /// Stops the beeper and lets AddRemark handlers set Response. Response 0 closes the window with
    /// ReturnValue 0, and any other value keeps it open. With no subscriber, the outcome depends on
    /// the Response that PostTestEventArgs is constructed with.
    /// </summary>
    private void AddRemarkEvent()
    {
      StopBeeper(true);
      PostTestEventArgs del = new PostTestEventArgs();

      AddRemark?.Invoke(this, del);

      if (del.Response == 0)
      {
        _returnValue = 0;
        this.Close();
      }
    }

    /// <summary>
    /// Stops the beeper and raises ProcedureListing, then maps Response. 205 keeps this window
    /// open, 210 closes it as if Advance were pressed (ReturnValue 1001), and any other value, 0
    /// included, closes it with ReturnValue 0. ProcedureListingDialog uses the same numbers, 205
    /// and 210, for its Terminate and Advance codes.
    /// </summary>
    private void ProcedureListingEvent()
    {
      StopBeeper(true);
      PostTestEventArgs del = new PostTestEventArgs();

      ProcedureListing?.Invoke(this, del);

      switch (del.Response)
      {
        case 205:
          break;

        case 210:
          _returnValue = Advance;
          this.Close();
          break;

        default:
          _returnValue = 0;
          this.Close();
          break;
      }
    }

    /// <summary>
    /// Follows the same pattern as AddRemarkEvent for DUTSettings: Response 0 closes with
    /// ReturnValue 0, and any other value leaves the window open.
    /// </summary>
    private void DUTSettingsEvent()
    {
      StopBeeper(true);
      PostTestEventArgs del = new PostTestEventArgs();

      DUTSettings?.Invoke(this, del);

      if ( del.Response == 0)
      {
        _returnValue = 0;
        this.Close();
      }
    }

    /// <summary>
    /// Unlike the other event paths, this one does not stop the beeper and does not read Response
    /// afterwards.
    /// </summary>
    private void ShowHelpEvent(int helpId)
    {
      PostTestEventArgs del = new PostTestEventArgs();
      del.HelpId = helpId;

      ShowHelp?.Invoke(this, del);
    }
    #endregion
    
    #region Properties

    /// <summary>
    /// Read-only; only the click handlers and the event methods above change the backing field.
    /// </summary>
    public int ReturnValue
    {
      get
      {
        return _returnValue;
      }
    }

    /// <summary>
    /// Set to true in Window_Unloaded and never reset within this class, so a caller holding the
    /// instance can tell that the window has been unloaded.
    /// </summary>
    public bool DialogClosed { get; private set; }

    public string DialogTitle
    {
      get
      {
        return _dialogTitle;
      }
      set
      {
        // The translated text is stored, so the getter returns the localized string rather than
        // the key that was passed in.
        _dialogTitle = L.Instance.__(value);
        NotifyPropertyChanged("DialogTitle");
      }
    }

    /// <summary>
    /// Each *Enabled setter raises PropertyChanged, so a change made while the window is shown
    /// enables or disables the bound button at once.
    /// </summary>
    public bool AdvanceEnabled
    {
      get
      {
        return _advanceEnabled;
      }
      set
      {
        _advanceEnabled = value;
        NotifyPropertyChanged("AdvanceEnabled");
      }
    }
    public bool RepeatEnabled
    {
      get
      {
        return _repeatEnabled;
      }
      set
      {
        _repeatEnabled = value;
        NotifyPropertyChanged("RepeatEnabled");
      }
    }
    public bool CancelEnabled
    {
      get
      {
        return _cancelEnabled;
      }
      set
      {
        _cancelEnabled = value;
        NotifyPropertyChanged("CancelEnabled");
      }
    }
    public bool AdjustEnabled
    {
      get
      {
        return _adjustEnabled;
      }
      set
      {
        _adjustEnabled = value;
        NotifyPropertyChanged("AdjustEnabled");
      }
    }
    public bool RemarkEnabled
    {
      get
      {
        return _remarkEnabled;
      }
      set
      {
        _remarkEnabled = value;
        NotifyPropertyChanged("RemarkEnabled");
      }
    }
    public bool ListEnabled
    {
      get
      {
        return _listEnabled;
      }
      set
      {
        _listEnabled = value;
        NotifyPropertyChanged("ListEnabled");
      }
    }
    public bool SettingsEnabled
    {
      get
      {
        return _settingsEnabled;
      }
      set
      {
        _settingsEnabled = value;
        NotifyPropertyChanged("SettingsEnabled");
      }
    }
    public bool TerminateEnabled
    {
      get
      {
        return _terminateEnabled;
      }
      set
      {
        _terminateEnabled = value;
        NotifyPropertyChanged("TerminateEnabled");
      }
    }

    /// <summary>
    /// The computed visibilities have no backing field or setter, so the text setters below raise
    /// their names explicitly; without those calls the bindings would keep showing the old
    /// visibility. Group boxes use Hidden, which keeps their layout space, while single rows use
    /// Collapsed, which removes it.
    /// </summary>
    public Visibility MessageVisibility
    {
      get
      {
        return (string.IsNullOrEmpty(_message))? Visibility.Hidden : Visibility.Visible;
      }
    }

    /// <summary>
    /// Visible when either string is non-empty, e.g. TestValue set with TestLabel still null gives
    /// Visible.
    /// </summary>
    public Visibility Box1Visibility
    {
      get
      {
        return (string.IsNullOrEmpty(_testLabel) && string.IsNullOrEmpty(_testValue))
          ? Visibility.Hidden : Visibility.Visible;
      }
    }
    /// <summary>
    /// Covers both the error row and the tolerance error row, and hides only when all four strings
    /// are null or empty.
    /// </summary>
    public Visibility Box2Visibility
    {
      get
      {
        return (string.IsNullOrEmpty(_errLabel)
          && string.IsNullOrEmpty(_errValue)
          && string.IsNullOrEmpty(_tolErrLabel)
          && string.IsNullOrEmpty(_tolErrValue))
          ? Visibility.Hidden : Visibility.Visible;
      }
    }
    /// <summary>
    /// Collapses just the tolerance error row, so Box2 can stay Visible with only ErrLabel and
    /// ErrValue shown.
    /// </summary>
    public Visibility TolErrorVisibility
    {
      get
      {
        return (string.IsNullOrEmpty(_tolErrLabel)
          && string.IsNullOrEmpty(_tolErrValue))
          ? Visibility.Collapsed : Visibility.Visible;
      }
    }
    /// <summary>
    /// Hides only when all eight range, UI, SA and MOD1 strings are empty; the SA and MOD1 rows
    /// also collapse on their own.
    /// </summary>
    public Visibility Box3Visibility
    {
      get
      {
        return (string.IsNullOrEmpty(_rangeLabel)
          && string.IsNullOrEmpty(_rangeValue)
          && string.IsNullOrEmpty(_uiLabel)
          && string.IsNullOrEmpty(_uiValue)
          && string.IsNullOrEmpty(_saLabel)
          && string.IsNullOrEmpty(_saValue)
          && string.IsNullOrEmpty(_mod1Label)
          && string.IsNullOrEmpty(_mod1Value))
          ? Visibility.Hidden : Visibility.Visible;
      }
    }
    public Visibility SAVisibility
    {
      get
      {
        return (string.IsNullOrEmpty(_saLabel)
          && string.IsNullOrEmpty(_saValue))
          ? Visibility.Collapsed : Visibility.Visible;
      }
    }
    public Visibility MOD1Visibility
    {
      get
      {
        return (string.IsNullOrEmpty(_mod1Label)
          && string.IsNullOrEmpty(_mod1Value))
          ? Visibility.Collapsed : Visibility.Visible;
      }
    }
    /// <summary>
    /// Hides only when all eight tolerance, system accuracy, TUR and MU strings are empty; these
    /// rows have no row-level visibility.
    /// </summary>
    public Visibility Box4Visibility
    {
      get
      {
        return (string.IsNullOrEmpty(_testTolLabel)
          && string.IsNullOrEmpty(_testTolValue)
          && string.IsNullOrEmpty(_sysAccLabel)
          && string.IsNullOrEmpty(_sysAccValue)
          && string.IsNullOrEmpty(_turLabel)
          && string.IsNullOrEmpty(_turValue)
          && string.IsNullOrEmpty(_muLabel)
          && string.IsNullOrEmpty(_muValue))
          ? Visibility.Hidden : Visibility.Visible;
      }
    }

    public string Message
    {
      get
      {
        return _message;
      }
      set
      {
        // Stores the translated text, and re-announces MessageVisibility because that getter is
        // derived from _message.
        _message = L.Instance.__(value);
        NotifyPropertyChanged("Message");
        NotifyPropertyChanged("MessageVisibility");
      }
    }

    public string TestLabel
    {
      get
      {
        return _testLabel;
      }
      set
      {
        // TestLabel is stored as given, while TestValue goes through L.Instance.__; both setters
        // re-announce Box1Visibility.
        _testLabel = value;
        NotifyPropertyChanged("TestLabel");
        NotifyPropertyChanged("Box1Visibility");
      }
    }
    public string TestValue
    {
      get
      {
        return _testValue;
      }
      set
      {
        _testValue = L.Instance.__(value);
        NotifyPropertyChanged("TestValue");
        NotifyPropertyChanged("Box1Visibility");
      }
    }

    public string ErrLabel
    {
      get
      {
        return _errLabel;
      }
      set
      {
        _errLabel = L.Instance.__(value);
        NotifyPropertyChanged("ErrLabel");
        NotifyPropertyChanged("Box2Visibility");
      }
    }
    public string ErrValue
    {
      get
      {
        return _errValue;
      }
      set
      {
        // Stored as given without translation; only the paired label is translated.
        _errValue = value;
        NotifyPropertyChanged("ErrValue");
        NotifyPropertyChanged("Box2Visibility");
      }
    }

    public string TolErrLabel
    {
      get
      {
        return _tolErrLabel;
      }
      set
      {
        // After translation, doubled percent signs collapse to one, e.g. "Tol %% of reading"
        // becomes "Tol % of reading".
        _tolErrLabel = L.Instance.__(value).Replace("%%", "%");
        NotifyPropertyChanged("TolErrLabel");
        // Notifies both the enclosing box and the row visibility, because this field feeds both
        // getters.
        NotifyPropertyChanged("Box2Visibility");
        NotifyPropertyChanged("TolErrorVisibility");
      }
    }
    public string TolErrValue
    {
      get
      {
        return _tolErrValue;
      }
      set
      {
        _tolErrValue = value;
        NotifyPropertyChanged("TolErrValue");
        NotifyPropertyChanged("Box2Visibility");
        NotifyPropertyChanged("TolErrorVisibility");
      }
    }

    public string RangeLabel
    {
      get
      {
        return _rangeLabel;
      }
      set
      {
        _rangeLabel = L.Instance.__(value);
        NotifyPropertyChanged("RangeLabel");
        NotifyPropertyChanged("Box3Visibility");
      }
    }
    public string RangeValue
    {
      get
      {
        return _rangeValue;
      }
      set
      {
        _rangeValue = value;
        NotifyPropertyChanged("RangeValue");
        NotifyPropertyChanged("Box3Visibility");
      }
    }

    public string UILabel
    {
      get
      {
        return _uiLabel;
      }
      set
      {
        _uiLabel = L.Instance.__(value);
        NotifyPropertyChanged("UILabel");
        NotifyPropertyChanged("Box3Visibility");
      }
    }
    public string UIValue
    {
      get
      {
        return _uiValue;
      }
      set
      {
        // Translated, unlike the other value setters in Box3, which store their text as given.
        _uiValue = L.Instance.__(value);
        NotifyPropertyChanged("UIValue");
        NotifyPropertyChanged("Box3Visibility");
      }
    }

    public string SALabel
    {
      get
      {
        return _saLabel;
      }
      set
      {
        _saLabel = L.Instance.__(value);
        NotifyPropertyChanged("SALabel");
        NotifyPropertyChanged("Box3Visibility");
        // Raises SAVisibility in addition to Box3Visibility, because the SA row can collapse on
        // its own while the box stays visible.
        NotifyPropertyChanged("SAVisibility");
      }
    }
    public string SAValue
    {
      get
      {
        return _saValue;
      }
      set
      {
        _saValue = value;
        NotifyPropertyChanged("SAValue");
        NotifyPropertyChanged("Box3Visibility");
        NotifyPropertyChanged("SAVisibility");
      }
    }

    public string MOD1Label
    {
      get
      {
        return _mod1Label;
      }
      set
      {
        _mod1Label = L.Instance.__(value);
        NotifyPropertyChanged("MOD1Label");
        NotifyPropertyChanged("Box3Visibility");
        NotifyPropertyChanged("MOD1Visibility");
      }
    }
    public string MOD1Value
    {
      get
      {
        return _mod1Value;
      }
      set
      {
        _mod1Value = value;
        NotifyPropertyChanged("MOD1Value");
        NotifyPropertyChanged("Box3Visibility");
        NotifyPropertyChanged("MOD1Visibility");
      }
    }

    public string TestTolLabel
    {
      get
      {
        return _testTolLabel;
      }
      set
      {
        _testTolLabel = L.Instance.__(value);
        NotifyPropertyChanged("TestTolLabel");
        NotifyPropertyChanged("Box4Visibility");
      }
    }
    public string TestTolValue
    {
      get
      {
        return _testTolValue;
      }
      set
      {
        _testTolValue = value;
        NotifyPropertyChanged("TestTolValue");
        NotifyPropertyChanged("Box4Visibility");
      }
    }

    public string SysAccLabel
    {
      get
      {
        return _sysAccLabel;
      }
      set
      {
        _sysAccLabel = L.Instance.__(value);
        NotifyPropertyChanged("SysAccLabel");
        NotifyPropertyChanged("Box4Visibility");
      }
    }
    public string SysAccValue
    {
      get
      {
        return _sysAccValue;
      }
      set
      {
        _sysAccValue = value;
        NotifyPropertyChanged("SysAccValue");
        NotifyPropertyChanged("Box4Visibility");
      }
    }

    public string TURLabel
    {
      get
      {
        return _turLabel;
      }
      set
      {
        _turLabel = L.Instance.__(value);
        NotifyPropertyChanged("TURLabel");
        NotifyPropertyChanged("Box4Visibility");
      }
    }
    public string TURValue
    {
      get
      {
        return _turValue;
      }
      set
      {
        _turValue = value; 
        NotifyPropertyChanged("TURValue");
        NotifyPropertyChanged("Box4Visibility");
      }
    }

    public string MULabel
    {
      get
      {
        return _muLabel;
      }
      set
      {
        _muLabel = L.Instance.__(value); 
        NotifyPropertyChanged("MULabel");
        NotifyPropertyChanged("Box4Visibility");
      }
    }
    public string MUValue
    {
      get
      {
        return _muValue;
      }
      set
      {
        _muValue = value;
        NotifyPropertyChanged("MUValue");
        NotifyPropertyChanged("Box4Visibility");
      }
    }

    #endregion

    /// <summary>
    /// Forwards to the shared Beeper; the event paths pass true and the unload path passes false.
    /// </summary>
    void StopBeeper(bool forceStop)
    {
      Beeper.Instance.Stop(forceStop);
    }

    #region Events

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Starts the beeper when the window loads; the StopBeeper calls in the event methods and on
      // unload are the counterparts shown here.
      Beeper.Instance.Beep();
    }

    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
      // Marks the window as gone before stopping the beeper with forceStop false.
      DialogClosed = true;
      StopBeeper(false);
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Property names are passed as string literals, so renaming a property also means updating
    /// every string that refers to it, including the visibility names.
    /// </summary>
    void NotifyPropertyChanged(String propertyName = "")
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
