/*
 * Lists the instruments a procedure requires and returns 1 for OK or 2 for Cancel from ShowWindow.
 * ShowWindow rebuilds RequiredInstrumentsList from three newline-separated texts. In those texts,
 * lines containing "<!!>" are children of the preceding header line, and tab-separated lines split
 * into a name and an interface.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
  /// <summary>
  /// Interaction logic for RequiredInstruments.xaml
  /// </summary>
  public partial class RequiredInstruments : Window, INotifyPropertyChanged
  {

    public event PropertyChangedEventHandler PropertyChanged;
    void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Constants

    private static readonly int Ok = 1;
    private static readonly int Cancel = 2;


    #endregion

    #region  Data Members

    /// <summary>
    /// Defaults to Cancel, so ShowWindow returns 2 unless OK was clicked.
    /// </summary>
    private int returnValue = Cancel;

    #endregion

    #region Properties

    /// <summary>
    /// An auto-property that raises no notification; ShowWindow replaces the collection and then
    /// raises PropertyChanged itself.
    /// </summary>
    public ObservableCollection<Instrument> RequiredInstrumentsList {get; set;}

    public string Header
    {
      get
      {
        return L.Instance.__("W_CKREQ_INSTR_LIST");
      }
    }

    #endregion

    // Constructors

    public RequiredInstruments()
    {
      InitializeComponent();

      // Bindings resolve against this window, so the list and Header bind directly to its
      // properties.
      this.DataContext = this;

      if (WindowHelper.MainWindow != null)
      {
        this.Owner = WindowHelper.MainWindow;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
      }

      btnOk.Click += (source, args) =>
      {
        returnValue = Ok;
        this.Close();
      };

      btnCancel.Click += (source, args) =>
      {
        returnValue = Cancel;
        this.Close();
      };

      Activated += (source, args) =>
      {
        WindowHelper.BringToTop(this);
        WindowHelper.DisableCloseButton(this);
        WindowHelper.RemoveControlBox(this);
      };

      ContentRendered += (source, args) =>
      {
        btnOk.Focus();
      };
    }

    /// <summary>
    /// Shows the required instruments window.
    /// </summary>
    /// <param name="title">The title.</param>
    /// <param name="reqSys">The required system.</param>
    /// <param name="reqUserConfig">The required user configuration.</param>
    /// <param name="reqManStd">The required manual standard.</param>
    /// <returns></returns>
    public int ShowWindow(string title, string reqSys, string reqUserConfig, string reqManStd)
    {
      this.Title =  title;

      // A fresh collection per call, so entries from an earlier ShowWindow call on the same
      // instance are dropped.
      RequiredInstrumentsList = new ObservableCollection<Instrument>();

      AddItemsToList(reqSys);
      AddItemsToList(reqUserConfig);
      AddItemsToList(reqManStd);

      // Needed because assigning the new collection raised no notification for the bound list.
      NotifyPropertyChanged("RequiredInstrumentsList");

      // Blocks until a button closes the window, then returns the code that button stored.
      this.ShowDialog();

      return returnValue;
    }

    /// <summary>
    /// Add the data to ObservableCollection
    /// </summary>
    void AddItemsToList(String value)
    {
      // The first pass groups the lines. Each line without the marker becomes a header key, and
      // each marker line is appended to the latest header. A repeated header sets itHasDuplicates,
      // which drops the marker lines that follow it, e.g. "A\n<!!>x\nA\n<!!>y" keeps A with the
      // child x only.
      Dictionary<String, List<String>> dictionaryInstruments = new Dictionary<string, List<string>>();
      String anchor = null;
      Boolean itHasDuplicates = false;

      // Empty lines are removed by the split, so they never create headers.
      foreach (String line in value.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
      {
        
        if (line.Contains("<!!>"))
        {
          if (!itHasDuplicates)
            if (dictionaryInstruments.ContainsKey(anchor))
              dictionaryInstruments[anchor].Add(line);
        }
        else
        {            
          if (!dictionaryInstruments.ContainsKey(line))
          {
            dictionaryInstruments[line] = new List<String>();
            itHasDuplicates = false;
          }
          else
            itHasDuplicates = true;
         
         anchor = line;
        }
      }

      // The second pass flattens each header followed by its children and converts every line. A
      // line with a tab gives Name and Interface, e.g. "Meter\tGPIB". A lone entry that matches
      // the translated M_CE_LB_NONE text, ignoring case, is skipped. A marker line becomes a
      // ChildItem with the marker removed, and anything else becomes a Name-only entry.
      foreach (String line in dictionaryInstruments.SelectMany(pair => new[] { pair.Key }.Concat(pair.Value)).ToList())
      {
        String[] inst = line.Split(new[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
        if (inst.Length > 1)
        {
          Instrument instrument = new Instrument { Name = inst[0].Trim(), Interface = inst[1].Trim()};
          RequiredInstrumentsList.Add(instrument);
        }
        else
        {
          if (!inst[0].Trim().ToLower().Equals(L.Instance.__("M_CE_LB_NONE").ToLower()))
          {
            if (inst[0].Trim().StartsWith("<!!>"))
            {
              Instrument instrument = new Instrument { ChildItem = inst[0].Replace("<!!>", string.Empty).Trim() };
              RequiredInstrumentsList.Add(instrument);
            }
            else
            {
              Instrument instrument = new Instrument { Name = inst[0].Trim() };
              RequiredInstrumentsList.Add(instrument);
            }
          }
        }
      }
    }
  }

}
