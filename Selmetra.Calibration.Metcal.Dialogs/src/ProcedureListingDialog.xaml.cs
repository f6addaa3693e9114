/*
 * Shows a procedure listing whose lines PopulateProcedureList handlers supply once the window has
 * first rendered, optionally selecting a current line. The window closes with an Advance or
 * Terminate code, which the caller reads from ReturnValue. Help raises ShowHelp without closing
 * the window.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
  /// <summary>
  /// Interaction logic for ProcedureListingDialog
  /// </summary>
  public partial class ProcedureListingDialog : Window, INotifyPropertyChanged
  {
    #region Constants

    private const int HelpId = 4526;
    /// <summary>
    /// PostTestDialog's ProcedureListingEvent checks Response for these same values, 210 and 205.
    /// </summary>
    private const int Advance = 210;
    private const int Terminate = 205;

    #endregion

    #region Data Members

    private string _procedureName;

    private ObservableCollection<string> _procedureCode = new ObservableCollection<string>();

    private int _selectedLineIndex;

    /// <summary>
    /// Stays 0 unless Advance or Terminate was clicked.
    /// </summary>
    private int _returnValue = 0;

    #endregion

    #region Constructors

    public ProcedureListingDialog()
    {
      InitializeComponent();

      this.DataContext = this;

      if (WindowHelper.MainWindow != null)
      {
        this.Owner = WindowHelper.MainWindow;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
      }

      Activated += (source, args) =>
        {
          WindowHelper.BringToTop(this);
          WindowHelper.DisableCloseButton(this);
          WindowHelper.DisableMinimizeButton(this);
          WindowHelper.RemoveControlBox(this);
        };

      // Population waits until ContentRendered, after Advance has taken focus, so the handlers run
      // while the window is already on screen.
      ContentRendered += (source, args) =>
        {
          btnAdvance.Focus();
          PopulateProcedureListEvent();
        };

      // Scrolls the list so that a newly selected line is in view.
      lbProcedureCode.SelectionChanged += (ObjectSelector, args) =>
        {
          ((ListBox)ObjectSelector).ScrollIntoView(((ListBox)ObjectSelector).SelectedItem);
        };

      btnAdvance.Click += (source, args) =>
        {
          _returnValue = Advance;
          this.Close();
        };
      btnTerminate.Click += (source, args) =>
        {
          _returnValue = Terminate;
          this.Close();
        };
      btnHelp.Click += (source, args) =>
        {
          ShowHelpEvent(HelpId);
        };
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    void NotifyPropertyChanged(String propertyName = "")
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region Properties

    public int ReturnValue
    {
      get
      {
        return _returnValue;
      }
    }

    /// <summary>
    /// Appends one line. The ObservableCollection reports the addition itself, and ProcedureCode is
    /// also re-announced for bindings on the property.
    /// </summary>
    public void AddProcedureLine(string line)
    {
      _procedureCode.Add(line);
      NotifyPropertyChanged("ProcedureCode");
    }

    #endregion

    #region Events

    public event EventHandler PopulateProcedureList;
    public event EventHandler ShowHelp;

    #endregion

    #region Members

    /// <summary>
    /// Handlers can fill the list through AddProcedureLine. CurrentLine is applied as the selected
    /// index only when Response is 1; any other Response leaves the selection as it was.
    /// </summary>
    private void PopulateProcedureListEvent()
    {
      ProcedureListingEventArgs del = new ProcedureListingEventArgs();

      PopulateProcedureList?.Invoke(this, del);

      if (del.Response == 1)
      {
        this.SelectedLineIndex = del.CurrentLine;
      }
    }

    private void ShowHelpEvent(int helpId)
    {
      ProcedureListingEventArgs del = new ProcedureListingEventArgs();
      del.HelpId = helpId;
      
     ShowHelp?.Invoke(this, del);
    }
    /// <summary>
    /// Translated on every read from a fixed key, so no change notification is needed.
    /// </summary>
    public string DialogTitle
    {
      get
      {
        return L.Instance.__("M_PLIST_TITLE");
      }
    }

    public string ProcedureName
    {
      get
      {
        return _procedureName;
      }
      set
      {
        _procedureName = value;
        NotifyPropertyChanged("ProcedureName");
      }
    }

    public ObservableCollection<string> ProcedureCode
    {
      get
      {
        return _procedureCode;
      }
    }

    public int SelectedLineIndex
    {
      get
      {
        return _selectedLineIndex;
      }
      set
      {
        _selectedLineIndex = value;
        NotifyPropertyChanged("SelectedLineIndex");
      }
    }

    #endregion
  }
}
