/*
 * Runs a configurable WPF dialog that shows message text, a filterable list of named items, an
 * optional edit box and up to eight buttons, then reports which button was pressed and which items
 * were selected. A caller first calls Configure with LBOption flags, then adds items, buttons,
 * messages and preselections; these calls change the shared option flags, the item collection, the
 * button list and the initial-selection names. When the window becomes visible, it adds standard
 * buttons if the caller added none, sorts the items, applies the preselection and moves focus. A
 * button click records ReturnValue and IsTerminate, checks any required selection, exports each
 * item's variable as "1" or "0" into Variables and hides the window, so the same instance can be
 * shown again. The window is its own DataContext, so bound properties are refreshed by raising
 * PropertyChanged by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Models;
using System.Collections.ObjectModel;
using System.Threading;

namespace Selmetra.Calibration.Metcal.Dialogs
{
  /// <summary>
  /// Interaction logic for ListBoxDialog.xaml
  /// </summary>
  public partial class ListBoxDialog : Window, INotifyPropertyChanged
  {
    #region Fields
    /// <summary>
    /// Caps AddButton; GetButtonReference maps indexes 1 to 8 onto the eight XAML buttons.
    /// </summary>
    private const int            MAX_BUTTONS     = 8;
    private string               _dialogTitle;
    /// <summary>
    /// Bit flags tested with IsOptionSet; Configure replaces them all, while AddButton, Message,
    /// Select, Unselect and SetupStandardButtons later set or clear single flags.
    /// </summary>
    private LBOption             _lbOptions;
    private string               _response;
    private string               _filterText;
    /// <summary>
    /// Configure sets this false and AddButton sets it true; while it is false, the next AddButton
    /// or show discards the current buttons.
    /// </summary>
    private bool                 _hasUserDefinedButtons;
    /// <summary>
    /// Buttons in display order; each LBButton's Index is its 1-based position, which becomes
    /// ReturnValue when that button is clicked.
    /// </summary>
    private List<LBButton>       _buttons        = new List<LBButton>();
    private ObservableCollection<LBItem> 
                                 _listBoxItems   = new ObservableCollection<LBItem>();
    /// <summary>
    /// Names to select when the window is shown; they are applied only while the NoSelection flag
    /// is set.
    /// </summary>
    private List<string>         _initialSelection = new List<string>();
    /// <summary>
    /// Text shown under the Text flag; it is kept between shows, unlike _messText, which is shown
    /// under MessText and cleared after each button click.
    /// </summary>
    private StringBuilder        _message        = new StringBuilder();
    private StringBuilder        _messText       = new StringBuilder();
    /// <summary>
    /// Rebuilt on each button click that passes the checks, mapping item variable names to "1" or
    /// "0".
    /// </summary>
    private Dictionary<string, string> 
                                 _variables      = new Dictionary<string, string>();
    #endregion

    #region Constructor
    /// <summary>
    /// The window binds to its own properties and is owned by the main window when one exists.
    /// </summary>
    public ListBoxDialog()
    {
      InitializeComponent();
      DataContext = this;
      if (WindowHelper.MainWindow != null)
      {
        Owner = WindowHelper.MainWindow;
      }
      // Each activation re-raises the button and option notifications, so bindings pick up changes
      // made while the window was hidden.
      Activated += (source, args) =>
      {
        WindowHelper.BringToTop(this);

        WindowHelper.DisableCloseButton(this);
        WindowHelper.RemoveControlBox(this);

        UpdateButtonControls();
        UpdateOptionsControls();
      };
      // Fires on both show and hide; only the change to visible does any work.
      IsVisibleChanged += (source, args) =>
      {
        if(Visibility == System.Windows.Visibility.Visible)
        {
          MCLogger.Log("IsVisibleChanged - Title: " + DialogTitle, LogVerbosity.Min);
          Response = null;
          // Buttons must exist before the focus work below, because with no list the default
          // button receives focus.
          SetupStandardButtons();
          if (IsOptionSet(LBOption.NoListBox) == false && _listBoxItems.Count() > 0)
          {
            SortListBoxItems();
            // Without NoSelection the first item is selected; Select and SelectIndex set
            // NoSelection so the stored names are applied instead.
            if (IsOptionSet(LBOption.NoSelection) == false)
            {
              MCLogger.Log("IsVisibleChanged - Selecting first ListBox item...", LogVerbosity.Min);
              _listBoxItems.First().Selected = true;
              OutputListBoxItemInfo();
            }
            else
            {
              MCLogger.Log("IsVisibleChanged - Selecting initial ListBox items: " + string.Join(",", _initialSelection), LogVerbosity.Min);
              OutputListBoxItemInfo();
              foreach (var listItem in _listBoxItems)
              {
                // Matching is by exact name, so an item renamed after Select was called stays
                // unselected.
                listItem.Selected = _initialSelection.Contains(listItem.Name);
              }
              MCLogger.Log("IsVisibleChanged - Selected initial ListBox items...", LogVerbosity.Min);
              OutputListBoxItemInfo();
            }
            // Rebuilds the collection so the list box rebinds to the updated Selected values.
            ResetListBoxItems();
          }

          // Focus moves after a 100 ms wait on a pool thread, and each Focus call goes back to the
          // UI thread through the control's dispatcher. With Edit, the list gets focus only when
          // ListBoxFocus is set and the list is shown; otherwise the edit box gets it. Without
          // Edit, the list gets focus if shown, and if not, the default button does.
          ThreadPool.QueueUserWorkItem(a =>
          {
            Thread.Sleep(100);
            if(IsOptionSet(LBOption.Edit))
            {
              if (IsOptionSet(LBOption.NoListBox) == false && IsOptionSet(LBOption.ListBoxFocus))
              {
                lbItems.Dispatcher.Invoke(() => lbItems.Focus());
              }
              else
              {
                edEditBox.Dispatcher.Invoke(() => edEditBox.Focus());
              }
            }
            else if (IsOptionSet(LBOption.NoListBox) == false)
            {
              lbItems.Dispatcher.Invoke(() => lbItems.Focus());
            }
            else
            {
              foreach (var button in _buttons)
              {
                button.Button.Dispatcher.Invoke(() =>
                {
                  if(button.Button.IsDefault)
                  {
                    button.Button.Focus();
                  }
                });
              }
            }
          });

          // Clears the results of the previous show, so ReturnValue stays 0 until a button is
          // clicked.
          IsTerminate = false;
          ReturnValue = 0;
        }
      };
    }
    #endregion

    #region INotifyPropertyChanged members
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills in the name only when it is omitted; the calls here pass names
    /// explicitly because they notify on behalf of other properties.
    /// </summary>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #region Public functions
    /// <summary>
    /// The 1-based index of the clicked button, or 0 when no button matched the clicked label.
    /// </summary>
    public int ReturnValue { get; private set; }
    /// <summary>
    /// True only when the Terminate flag is set and the last button was clicked.
    /// </summary>
    public bool IsTerminate { get; private set; }
    public string DialogTitle
    {
      get
      {
        return _dialogTitle;
      }
      set
      {
        _dialogTitle = value;
        NotifyPropertyChanged("DialogTitle");
      }
    }
    /// <summary>
    /// Example: with both flags set, _message "Load probe" and _messText "Check cable" give "Load
    /// probe", a blank line, then "Check cable". Without Text, the first part is empty and the
    /// trimmed MessText alone remains.
    /// </summary>
    public string MessageText 
    {
      get
      {
        string text = IsOptionSet(LBOption.Text) ? _message.ToString().Trim() : "";
        return IsOptionSet(LBOption.MessText) && string.IsNullOrEmpty(_messText.ToString().Trim()) == false
             ? string.Format("{0}{1}{2}{3}", text, Environment.NewLine, Environment.NewLine, _messText).Trim()
             : text;
      }
    }
    public LBOption ConfigOptions
    {
      get
      {
        return _lbOptions;
      }
    }
    /// <summary>
    /// Returns null unless the Edit flag is set, whatever the edit box last held.
    /// </summary>
    public string Response
    {
      get
      {
        return IsOptionSet(LBOption.Edit) == false ? null : _response;
      }
      set
      {
        _response = value;
        NotifyPropertyChanged("Response");
      }
    }
    /// <summary>
    /// Setting this filters the items at once; Button_Click sets it to null, which makes every item
    /// visible again.
    /// </summary>
    public string FilterText
    {
      get 
      { 
        return _filterText; 
      }
      set
      {
        _filterText = value;
        FilterListBoxItems(_filterText);
        NotifyPropertyChanged("FilterText");
      }
    }
    public ObservableCollection<LBItem> ListBoxItems
    {
      get
      {
        return _listBoxItems;
      }
    }
    /// <summary>
    /// Label of button N, or null when fewer than N buttons exist; the matching Visibility property
    /// then collapses that button.
    /// </summary>
    public string Button1Label
    {
      get
      {
        return GetButtonLabel(1);
      }
    }
    public string Button2Label
    {
      get
      {
        return GetButtonLabel(2);
      }
    }
    public string Button3Label
    {
      get
      {
        return GetButtonLabel(3);
      }
    }
    public string Button4Label
    {
      get
      {
        return GetButtonLabel(4);
      }
    }
    public string Button5Label
    {
      get
      {
        return GetButtonLabel(5);
      }
    }
    public string Button6Label
    {
      get
      {
        return GetButtonLabel(6);
      }
    }
    public string Button7Label
    {
      get
      {
        return GetButtonLabel(7);
      }
    }
    public string Button8Label
    {
      get
      {
        return GetButtonLabel(8);
      }
    }
    /// <summary>
    /// Collapsed whenever the label of the same index is null or empty.
    /// </summary>
    public Visibility Button1Visibility
    {
      get
      {
        return GetButtonVisibility(1);
      }
    }
    public Visibility Button2Visibility
    {
      get
      {
        return GetButtonVisibility(2);
      }
    }
    public Visibility Button3Visibility
    {
      get
      {
        return GetButtonVisibility(3);
      }
    }
    public Visibility Button4Visibility
    {
      get
      {
        return GetButtonVisibility(4);
      }
    }
    public Visibility Button5Visibility
    {
      get
      {
        return GetButtonVisibility(5);
      }
    }
    public Visibility Button6Visibility
    {
      get
      {
        return GetButtonVisibility(6);
      }
    }
    public Visibility Button7Visibility
    {
      get
      {
        return GetButtonVisibility(7);
      }
    }
    public Visibility Button8Visibility
    {
      get
      {
        return GetButtonVisibility(8);
      }
    }
    /// <summary>
    /// 2 units unless NoBorder is set.
    /// </summary>
    public int ListBoxBorderThickness
    {
      get
      {
        return IsOptionSet(LBOption.NoBorder) == false ? 2 : 0;
      }
    }
    public Visibility EditBoxVisibility
    {
      get
      {
        return IsOptionSet(LBOption.Edit) ? Visibility.Visible : Visibility.Collapsed;
      }
    }
    public Visibility TextVisibility
    {
      get
      {
        // Visible when either enabled part has text. Unlike MessageText, this does not trim, so a
        // message of only blank lines still shows the text area.
        var textVisible = IsOptionSet(LBOption.Text) && string.IsNullOrEmpty(_message.ToString()) == false;
        var pwdTextVisible =  IsOptionSet(LBOption.MessText) && string.IsNullOrEmpty(_messText.ToString()) == false;
        return (textVisible || pwdTextVisible) ? Visibility.Visible : Visibility.Collapsed;
      }
    }
    public Visibility ListBoxVisibility
    {
      get
      {
        return IsOptionSet(LBOption.NoListBox) == false ? Visibility.Visible : Visibility.Collapsed;
      }
    }
    public SelectionMode ListBoxSelectionMode
    {
      get
      {
        // MultiSelect uses Extended mode, which allows range and additive selection with Shift and
        // Ctrl.
        return IsOptionSet(LBOption.MultiSelect) != false ? SelectionMode.Extended : SelectionMode.Single;
      }
    }
    public Visibility SearchVisibility
    {
      get
      {
        return IsOptionSet(LBOption.Search) != false ? Visibility.Visible : Visibility.Collapsed;
      }
    }
    /// <summary>
    /// Returns false for an empty label, when eight buttons already exist, or when the label equals
    /// a list item's name ignoring case. The first call after Configure discards the current
    /// buttons. Every successful add clears OkCancel and refreshes the button bindings.
    /// </summary>
    public bool AddButton(string label)
    {
      if (string.IsNullOrEmpty(label) == true)
      {
        return false;
      }
      if(_buttons.Count >= MAX_BUTTONS)
      {
        return false;
      }
      if(_listBoxItems.Any(b => b.Name.ToLower() == label.ToLower()))
      {
        return false;
      }
      if(_hasUserDefinedButtons == false)
      {
        _buttons.Clear();
      }

      LBButton button = new LBButton
      {
        Label = label,
        Index = _buttons.Count + 1,
        Button = GetButtonReference(_buttons.Count + 1)
      };
      // Only the first button becomes the default; ButtonFocus can move the default later.
      button.Button.IsDefault = _buttons.Count == 0;
      _buttons.Add(button);
      
      _hasUserDefinedButtons = true;
      ClearOption(LBOption.OkCancel);
      UpdateButtonControls();
      return true;
    }
    /// <summary>
    /// Names match ignoring case. For an existing name the item is not duplicated; only its
    /// Variable may change. The call returns true when a non-empty variable is given and the item
    /// has none or a different one ignoring case, and false otherwise. Example: Add("Probe","v1")
    /// followed by Add("PROBE","V1") returns false.
    /// </summary>
    public bool Add(string name, string variable = null)
    {
      if (string.IsNullOrEmpty(name) == true)
      {
        return false;
      }
      LBItem item = _listBoxItems.FirstOrDefault(i => i.Name.ToLower() == name.ToLower());
      if (item != null)
      {
        if(string.IsNullOrEmpty(variable) == false && 
           (string.IsNullOrEmpty(item.Variable) || item.Variable.ToLower() != variable.ToLower()))
        {
          item.Variable = variable;
          return true;
        }
        return false;
      }
      _listBoxItems.Add(new LBItem { Name = name, Variable = variable });
      return true;
    }
    /// <summary>
    /// No empty or duplicate check is made here, unlike Add.
    /// </summary>
    public bool AddList(IList<string> names)
    {
      foreach(string name in names)
      {
        _listBoxItems.Add(new LBItem { Name = name });
      }
      return true;
    }
    /// <summary>
    /// An out-of-range index falls back to button 1 and returns false. Every button loses IsDefault
    /// first, so with no buttons none is the default.
    /// </summary>
    public bool ButtonFocus(int index)
    {
      bool success = true;
      if (index > _buttons.Count || index < 1)
      {
        index = 1;
        success = false;
      }
      foreach(var button in _buttons)
      {
        button.Button.IsDefault = false;
      }
      LBButton lbb = _buttons.FirstOrDefault(b => b.Index == index);
      if(lbb != null)
      {
        lbb.Button.IsDefault = true;
      }
      return success;
    }
    /// <summary>
    /// Replaces all flags, then adjusts them: MessText implies Text, ListBoxFocus forces the list
    /// to show, and without NoSelection any stored preselection is dropped. Resetting
    /// _hasUserDefinedButtons makes the next AddButton or show replace the current buttons.
    /// </summary>
    public bool Configure(LBOption options)
    {
      _lbOptions = options;
      if(IsOptionSet(LBOption.MessText))
      {
        SetOption(LBOption.Text);
      }
      if(IsOptionSet(LBOption.ListBoxFocus))
      {
        ClearOption(LBOption.NoListBox);
      }
      if(IsOptionSet(LBOption.NoSelection) == false)
      {
        _initialSelection.Clear();
      }
      _hasUserDefinedButtons = false;
      UpdateOptionsControls();
      return true;
    }
    public int GetButtonCount()
    {
      return _buttons.Count;
    }
    /// <summary>
    /// Counts only selected items, in list order and 1-based. Example: with A selected, B not and C
    /// selected, index 2 gives "C" and index 3 gives null.
    /// </summary>
    public string GetSelected(int index)
    {
      MCLogger.Log("GetSelected", LogVerbosity.Min);
      var selectedItems = _listBoxItems.Where(i => i.Selected).ToArray();
      MCLogger.Log(string.Format("  Found {0} items are selected", selectedItems.Length), LogVerbosity.Min);
      if (index > 0 && selectedItems.Length >= index)
      {
        MCLogger.Log(string.Format("  Name of selected item {0}: {1}", index, selectedItems[index - 1].Name), LogVerbosity.Min);
        return selectedItems[index - 1].Name;
      }
      return null;
    }
    /// <summary>
    /// Returns the 1-based position in the whole list of the index-th selected item, found by name,
    /// so with duplicate names the first match wins. Example: with A and C of A, B, C selected,
    /// index 2 gives 3; an index out of range gives 0.
    /// </summary>
    public int GetSelectedIndex(int index)
    {
      MCLogger.Log("GetSelectedIndex", LogVerbosity.Min);
      var selectedItems = _listBoxItems.Where(i => i.Selected).ToArray();
      MCLogger.Log(string.Format("  Found {0} items are selected", selectedItems.Length), LogVerbosity.Min);
      if (index > 0 && selectedItems.Length >= index)
      {
        string name = selectedItems[index-1].Name;
        MCLogger.Log(string.Format("  Name of selected item {0}: {1}", index, name), 
                     LogVerbosity.Min);
        for (int i = 0; i < _listBoxItems.Count; i++)
        {
          if (_listBoxItems[i].Name == name)
          {
            MCLogger.Log(string.Format("  Index of {0}: {1}", name, i+1), LogVerbosity.Min);
            return i+1;
          }
        }
      }
      return 0;
    }
    /// <summary>
    /// Each call appends a line and turns on the Text flag, so the text shows even if Configure
    /// omitted Text; lines build up across shows.
    /// </summary>
    public bool Message(string msg)
    {
      _message.AppendLine(msg);
      SetOption(LBOption.Text);
      NotifyPropertyChanged("MessageText");
      NotifyPropertyChanged("TextVisibility");
      return true;
    }
    /// <summary>
    /// Does not set the MessText flag; unless Configure set it, this text is stored but neither
    /// shown nor counted in TextVisibility.
    /// </summary>
    public bool MessText(string msg)
    {
      _messText.AppendLine(msg);
      NotifyPropertyChanged("MessageText");
      NotifyPropertyChanged("TextVisibility");
      return true;
    }
    /// <summary>
    /// Finds the first item whose variable matches exactly, case-sensitive, and renames it. A null
    /// variable matches the first item that has none. The list is then rebuilt and, if Sort is set,
    /// resorted.
    /// </summary>
    public bool ReplaceVariable(string variable, string newName)
    {
      LBItem item = _listBoxItems.FirstOrDefault(i => i.Variable == variable);
      if (item != null)
      {
        item.Name = newName;
        ResetListBoxItems();
        SortListBoxItems();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Uses an exact, case-sensitive name match, unlike Add, and does not check whether newName is
    /// already in use.
    /// </summary>
    public bool Replace(string oldName, string newName)
    {
      if(string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName))
      {
        return false;
      }
      LBItem item = _listBoxItems.FirstOrDefault(i => i.Name == oldName);
      if (item != null)
      {
        item.Name = newName;
        ResetListBoxItems();
        SortListBoxItems();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Uses an exact name match. In single-select mode the new name replaces earlier ones. Setting
    /// NoSelection makes the next show apply the stored names instead of selecting the first item.
    /// </summary>
    public bool Select(string name)
    {
      if(string.IsNullOrEmpty(name))
      {
        return false;
      }
      LBItem item = _listBoxItems.FirstOrDefault(i => i.Name == name);
      if (item != null)
      {
        if(IsOptionSet(LBOption.MultiSelect) == false)
        {
          _initialSelection.Clear();
        }
        SetOption(LBOption.NoSelection);
        if (_initialSelection.Contains(item.Name) == false)
        {
          _initialSelection.Add(item.Name);
        }
        return true;
      }
      return false;
    }
    public int SelectedCount()
    {
      return _listBoxItems.Count(i => i.Selected == true);
    }
    /// <summary>
    /// A 1-based position in the current order, which changes when the list is sorted on show or
    /// after Replace.
    /// </summary>
    public bool SelectIndex(int index)
    {
      if (index > 0 && index <= _listBoxItems.Count)
      {
        if (IsOptionSet(LBOption.MultiSelect) == false)
        {
          _initialSelection.Clear();
        }
        SetOption(LBOption.NoSelection);
        string name = _listBoxItems[index-1].Name;
        if (_initialSelection.Contains(name) == false)
        {
          _initialSelection.Add(name);
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Clearing NoSelection means the next show selects the first item and ignores any names still
    /// stored, even in multi-select mode.
    /// </summary>
    public bool Unselect(string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        return false;
      }
      LBItem item = _listBoxItems.FirstOrDefault(i => i.Name == name);
      if (item != null)
      {
        ClearOption(LBOption.NoSelection);
        if (_initialSelection.Contains(item.Name))
        {
          _initialSelection.Remove(item.Name);
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Same as Unselect but by 1-based list position.
    /// </summary>
    public bool UnselectIndex(int index)
    {
      if (index > 0 && index <= _listBoxItems.Count)
      {
        ClearOption(LBOption.NoSelection);
        string name = _listBoxItems[index - 1].Name;
        if (_initialSelection.Contains(name))
        {
          _initialSelection.Remove(name);
        }
        return true;
      }
      return false;
    }
    public Dictionary<string, string> Variables
    {
      get
      {
        return _variables;
      }
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Keeps items whose Name contains the text, ignoring case; null or empty text shows every
    /// item. Example: "pro" keeps "Probe A" and "Micro Probe".
    /// </summary>
    private void FilterListBoxItems(string text = null)
    {
      foreach(var item in _listBoxItems)
      {
        item.Visibility = string.IsNullOrEmpty(text) == true ? Visibility.Visible :
                          item.Name.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0 ? Visibility.Visible : Visibility.Collapsed;
      }
      ResetListBoxItems();
    }
    /// <summary>
    /// Copies the list box selection into each item's Selected flag, which GetSelected, SelRequired
    /// and Variables read. The cast assumes this handler is attached to a SelectionChanged event.
    /// </summary>
    private void Selection_Changed(object sender, RoutedEventArgs e)
    {
      MCLogger.Log("Selection_Changed - Start", LogVerbosity.Min);
      OutputListBoxItemInfo();
      SelectionChangedEventArgs args = e as SelectionChangedEventArgs;
      foreach(LBItem item in args.AddedItems)
      {
        MCLogger.Log("  Selecting: " + item.Name, LogVerbosity.Min);
        item.Selected = true;
      }
      foreach(LBItem item in args.RemovedItems)
      {
        MCLogger.Log("  Unselecting: " + item.Name, LogVerbosity.Min);
        item.Selected = false;
      }
      MCLogger.Log("Selection_Changed - Complete", LogVerbosity.Min);
      OutputListBoxItemInfo();
    }
    /// <summary>
    /// Double-clicking an item acts as a click on the first button.
    /// </summary>
    private void Item_DoubleClick(object sender, MouseButtonEventArgs e)
    {
      Button_Click(btnButton1, null);
    }
    /// <summary>
    /// Buttons are matched by their displayed text, so duplicate labels resolve to the first one.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      MCLogger.Log("Button_Click", LogVerbosity.Min);
      string label = ((Button)sender).Content.ToString();
      MCLogger.Log("  Button: " + label, LogVerbosity.Min);
      ReturnValue = _buttons.FirstOrDefault(b => b.Label == label)?.Index ?? 0;
      // Example: with the standard Advance and Terminate buttons, Terminate is index 2 of 2, so
      // IsTerminate is true and the selection check and variable export are skipped.
      IsTerminate = IsOptionSet(LBOption.Terminate) && ReturnValue == _buttons.Count;
      if(IsTerminate == false && IsOptionSet(LBOption.NoListBox) == false)
      {
        OutputListBoxItemInfo();
        // A missing required selection shows a message and returns before Hide, leaving the dialog
        // open.
        if (IsOptionSet(LBOption.SelRequired))
        {
          if(_listBoxItems.Any(i => i.Selected) == false)
          {
            string msg = IsOptionSet(LBOption.MultiSelect) ? L.Instance.__("W_LB_SHOW_SEL_REQ_MULTI") : L.Instance.__("W_LB_SHOW_SEL_REQ_SINGLE");
            MCMessageBox.ShowDialog(msg, MBImage.Information, null);
            return;
          }
        }
        _variables.Clear();
        foreach(LBItem item in _listBoxItems)
        {
          if(string.IsNullOrEmpty(item.Variable) == false)
          {
            // Every item that has a variable is exported as "1" or "0". If two items share the
            // same variable name, the later item's value is kept.
            _variables[item.Variable] = item.Selected ? "1" : "0";
          }
        }
      }
      // Clearing the filter after hiding makes every item visible for the next show; _message is
      // kept.
      Hide();
      FilterText = null;
      _messText.Clear();
    }
    /// <summary>
    /// Runs on each show. Standard buttons replace the current ones only when the caller added none
    /// since Configure; because AddButton sets _hasUserDefinedButtons, the flag is true once this
    /// has run.
    /// </summary>
    private void SetupStandardButtons()
    {
      if (_hasUserDefinedButtons == false)
      {
        _buttons.Clear();
        // AddButton clears OkCancel, so this flag is read once, before the first add.
        if (IsOptionSet(LBOption.OkCancel))
        {
          AddButton(L.Instance.__("MCMB_OK"));
          AddButton(L.Instance.__("MCMB_Cancel"));
        }
        else
        {
          AddButton(L.Instance.__("MCMB_Advance"));
          AddButton(L.Instance.__("MCMB_Terminate"));
          // With Terminate set, clicking the last button, here the Terminate button, sets
          // IsTerminate.
          SetOption(LBOption.Terminate);
        }
      }
      UpdateButtonControls();
    }
    /// <summary>
    /// Raises all sixteen label and visibility notifications; these properties are computed from
    /// _buttons, so this is needed after any change to it.
    /// </summary>
    private void UpdateButtonControls()
    {
      NotifyPropertyChanged("Button1Label");
      NotifyPropertyChanged("Button2Label");
      NotifyPropertyChanged("Button3Label");
      NotifyPropertyChanged("Button4Label");
      NotifyPropertyChanged("Button5Label");
      NotifyPropertyChanged("Button6Label");
      NotifyPropertyChanged("Button7Label");
      NotifyPropertyChanged("Button8Label");
      NotifyPropertyChanged("Button1Visibility");
      NotifyPropertyChanged("Button2Visibility");
      NotifyPropertyChanged("Button3Visibility");
      NotifyPropertyChanged("Button4Visibility");
      NotifyPropertyChanged("Button5Visibility");
      NotifyPropertyChanged("Button6Visibility");
      NotifyPropertyChanged("Button7Visibility");
      NotifyPropertyChanged("Button8Visibility");
    }
    private void UpdateOptionsControls()
    {
      NotifyPropertyChanged("ListBoxBorderThickness");
      NotifyPropertyChanged("EditBoxVisibility");
      NotifyPropertyChanged("ListBoxVisibility");
      NotifyPropertyChanged("ListBoxSelectionMode");
      NotifyPropertyChanged("SearchVisibility");
      NotifyPropertyChanged("MessageText");
      NotifyPropertyChanged("TextVisibility");
    }
    /// <summary>
    /// Indexes outside 1 to 8 give null; AddButton never asks for more than 8.
    /// </summary>
    private Button GetButtonReference(int index)
    {
      switch(index)
      {
        case 1:
          return btnButton1;
        case 2:
          return btnButton2;
        case 3:
          return btnButton3;
        case 4:
          return btnButton4;
        case 5:
          return btnButton5;
        case 6:
          return btnButton6;
        case 7:
          return btnButton7;
        case 8:
          return btnButton8;
        default:
          return null;
      }
    }
    /// <summary>
    /// Builds a new collection holding the same item objects and raises ListBoxItems, which makes
    /// the list box rebind.
    /// </summary>
    private void ResetListBoxItems()
    {
      _listBoxItems = new ObservableCollection<LBItem>(_listBoxItems.ToList());
      NotifyPropertyChanged("ListBoxItems");
    }
    private void SortListBoxItems()
    {
      // Does nothing unless the Sort flag is set; otherwise it reorders the existing collection in
      // place.
      if (IsOptionSet(LBOption.Sort))
      {
        MCLogger.Log("SortListBoxItems", LogVerbosity.Min);
        // Items are ordered by Name with the default string comparer, so the order is
        // culture-sensitive. Items with the same Name keep their current relative order.
        List<LBItem> tmp = _listBoxItems.OrderBy(i => i.Name, Comparer<string>.Default).ToList();
        _listBoxItems.Clear();
        foreach (var item in tmp)
        {
          _listBoxItems.Add(item);
        }
        NotifyPropertyChanged("ListBoxItems");
      }
    }
    /// <summary>
    /// The index is 1-based; returns null when fewer buttons exist or the label is empty.
    /// </summary>
    private string GetButtonLabel(int index)
    {
      if(_buttons.Count < index)
      {
        return null;
      }
      if(string.IsNullOrEmpty(_buttons[index-1].Label) == false)
      {
        return _buttons[index - 1].Label;
      }
      return null;
    }
    private Visibility GetButtonVisibility(int index)
    {
      return string.IsNullOrEmpty(GetButtonLabel(index)) == false ? Visibility.Visible : Visibility.Collapsed;
    }
    /// <summary>
    /// True when any bit of the argument is set, so a combined value passes if even one of its
    /// flags is on.
    /// </summary>
    private bool IsOptionSet(LBOption option)
    {
      return (_lbOptions & option) != 0;
    }
    private void SetOption(LBOption option)
    {
      _lbOptions |= option;
    }
    private void ClearOption(LBOption option)
    {
      _lbOptions &= ~option;
    }
    /// <summary>
    /// Logs each item's name, selection, variable and visibility; it changes no state.
    /// </summary>
    private void OutputListBoxItemInfo()
    {
      foreach(var item in _listBoxItems)
      {
        MCLogger.Log(string.Format("  Item: {0}  Selected: {1}  Variable: {2}  Visibility: {3}", 
                     item.Name, item.Selected, item.Variable, item.Visibility), LogVerbosity.Min);
      }
    }
    #endregion

  }
}
