/*
 * Keeps a static registry of list-box dialogs under integer ids and sends each numbered operation
 * to the dialog for a given id. New builds a ListBoxDialog, applies the default options, stores it
 * under the next id and returns that id. Callers pass the id to the other methods to add items and
 * buttons, configure, show and read results, and finally to Close or CloseAll. Each public method
 * looks the id up through GetDialog. When the id is unknown, or the dialog reports failure, the
 * method shows a localized error with its %d and %s placeholders filled and returns 0, "0", false
 * or null. Otherwise it returns 1 or the requested value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.Models;

namespace Selmetra.Calibration.Metcal.Dialogs
{
  /// <summary>
  /// Has no instance state; every member works on the two static fields declared at the end of the
  /// class, so all callers share the same set of dialogs.
  /// </summary>
  public static class MCListBoxManager
  {
    #region Methods

    /// <summary>
    /// Adds one item by display text and returns 1 on success or 0 on failure. string.Replace fills
    /// every %d in the message with the id and every %s with the name.
    /// </summary>
    public static int Add(int id, string name)
    {
      MCLogger.Log("MCListBoxManager - Add()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  name: {name}");

      // A null result means the id was never issued or has already been closed.
      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADD_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      MCLogger.Log("Adding item to ListBox...");
      if (!lbd.Add(name))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADD_FAIL").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Adds several items from one comma-separated string, so a single call can fill the list.
    /// </summary>
    public static int AddList(int id, string list)
    {
      MCLogger.Log("MCListBoxManager - AddList()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  list: {list}");

      // The id is checked before the list is parsed; Configure does these two steps in the other
      // order.
      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADDLIST_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      // Empty entries are dropped but spaces are kept. "a,,b," gives two items, "a" and "b", while
      // "a, b" gives "a" and " b". A string made only of commas, such as ",,", gives no items and
      // leads to the MKLIST error.
      char[] delims = new[] { ',' };
      string[] temp = list.Split(delims, StringSplitOptions.RemoveEmptyEntries);
      if (temp.Length == 0)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADDLIST_MKLIST").Replace("%d", id.ToString()).Replace("%s", list));
        return 0;
      }

      MCLogger.Log($"Adding list of items to ListBox...");
      // The whole original string, not the failing entry, goes into the failure message that
      // follows.
      if (!lbd.AddList(temp.ToList()))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADD_FAIL").Replace("%d", id.ToString()).Replace("%s", list));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Adds an item through the two-argument overload of ListBoxDialog.Add, pairing the display
    /// name with a variable. The failure message names only the item, not the variable.
    /// </summary>
    public static int AddVariable(int id, string name, string variable)
    {
      MCLogger.Log("MCListBoxManager - AddVariable()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  name: {name}");
      MCLogger.Log($"  variable: {variable}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADD_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      MCLogger.Log("Adding items with variable to ListBox...");
      if (!lbd.Add(name, variable))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBADD_FAIL").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Adds a named button to the dialog. Both error templates receive the button name as well as
    /// the id.
    /// </summary>
    public static int Button(int id, string name)
    {
      MCLogger.Log("MCListBoxManager - Button()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  name: {name}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBBUTTON_EXIST").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      MCLogger.Log("Adding button to dialog...");
      if (!lbd.AddButton(name))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBBUTTON_FAIL").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// The error templates here hold several %d placeholders, so PerformMultipleSubstitutions fills
    /// them in order instead of string.Replace filling them all with one value.
    /// </summary>
    public static int ButtonFocus(int id, int index)
    {
      MCLogger.Log("MCListBoxManager - ButtonFocus()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  index: {index}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBBUTTONFOCUS_EXIST"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      MCLogger.Log("Setting button focus...");
      if (!lbd.ButtonFocus(index))
      {
        // In the failure message the index goes into the first %d, the id into the second, "1"
        // into the third and the dialog's button count into the fourth.
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBBUTTONFOCUS_FAIL"), "%d", new List<string> { index.ToString(), id.ToString(), "1", lbd.GetButtonCount().ToString() }));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Removes the dialog from the registry after closing it, so later calls with this id fail the
    /// lookup.
    /// </summary>
    public static int Close(int id)
    {
      MCLogger.Log("MCListBoxManager - Close()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBCLOSE_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      // An exception from ListBoxDialog.Close is logged and swallowed. The entry is still removed
      // and 1 is still returned.
      try
      {
        lbd.Close();
      }
      catch (Exception e)
      {
        MCLogger.Log(e, true);
      }

      _listBoxDialogs.Remove(id);
      return 1;
    }

    /// <summary>
    /// Closes and unregisters every dialog. Returns 1 even when the registry is already empty.
    /// </summary>
    public static int CloseAll()
    {
      MCLogger.Log("MCListBoxManager - CloseAll()");

      // Each Close call removes the key it was given, and that key was just read from the
      // dictionary, so the count drops by one per pass and the loop ends.
      while (_listBoxDialogs.Count > 0)
      {
        Close(_listBoxDialogs.Keys.Last());
      }

      return 1;
    }

    /// <summary>
    /// Applies a comma-separated list of +name/-name switches on top of the dialog's current
    /// options.
    /// </summary>
    public static int Configure(int id, string options)
    {
      MCLogger.Log("MCListBoxManager - Configure()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  options: {options}");

      char[] delims = new[] { ',' };
      // Parsing comes before the id lookup, so an empty option string reports the MKLIST error
      // even when the id is unknown.
      string[] list = options.Split(delims, StringSplitOptions.RemoveEmptyEntries);
      if (list.Length == 0)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBCONF_MKLIST").Replace("%d", id.ToString()).Replace("%s", options));
        return 0;
      }

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBCONF_EXIST").Replace("%d", id.ToString()).Replace("%s", "(any)"));
        return 0;
      }

      MCLogger.Log("Parsing dialog options...");
      // Starts from the options already in force, so tokens not named keep their state. Tokens
      // apply left to right, and a later token overrides an earlier one: "+sort,-sort" ends with
      // Sort cleared.
      LBOption confOptions = lbd.ConfigOptions;
      MCLogger.Log($"Current options: {confOptions}");
      foreach (string item in list)
      {
        // Lowercasing and trimming let " +Edit" match "+edit". Several flags work in reverse:
        // "-border" sets NoBorder, "+list" clears NoListBox, and "-sel" sets NoSelection.
        switch (item.ToLower().Trim())
        {
          case "-border":
            MCLogger.Log("  - Hiding border");
            confOptions |= LBOption.NoBorder;
            break;
          case "+border":
            MCLogger.Log("  - Showing border");
            confOptions &= ~LBOption.NoBorder;
            break;
          case "+edit":
            MCLogger.Log("  - Showing EditBox");
            confOptions |= LBOption.Edit;
            break;
          case "-edit":
            MCLogger.Log("  - Hiding EditBox");
            confOptions &= ~LBOption.Edit;
            break;
          case "+list":
            MCLogger.Log("  - Showing ListBox");
            confOptions &= ~LBOption.NoListBox;
            break;
          case "-list":
            MCLogger.Log("  - Hiding ListBox");
            confOptions |= LBOption.NoListBox;
            break;
          case "+listf":
            MCLogger.Log("  - Setting focus to ListBox");
            confOptions |= LBOption.ListBoxFocus;
            break;
          case "-listf":
            MCLogger.Log("  - Setting focus to EditBox");
            confOptions &= ~LBOption.ListBoxFocus;
            break;
          case "+mess":
            MCLogger.Log("  - Adding MESS text");
            confOptions |= LBOption.MessText;
            break;
          case "-mess":
            MCLogger.Log("  - Ignoring MESS text");
            confOptions &= ~LBOption.MessText;
            break;
          case "+multi":
            MCLogger.Log("  - Enabling multi-select");
            confOptions |= LBOption.MultiSelect;
            break;
          case "-multi":
            MCLogger.Log("  - Disabling multi-select");
            confOptions &= ~LBOption.MultiSelect;
            break;
          case "+ok":
            MCLogger.Log("  - Enabling OK/Cancel buttons");
            confOptions |= LBOption.OkCancel;
            break;
          case "-ok":
            MCLogger.Log("  - Disabling OK/Cancel buttons");
            confOptions &= ~LBOption.OkCancel;
            break;
          case "+search":
            MCLogger.Log("  - Showing Search/Filter");
            confOptions |= LBOption.Search;
            break;
          case "-search":
            MCLogger.Log("  - Hiding Search/Filter");
            confOptions &= ~LBOption.Search;
            break;
          case "+sel":
            MCLogger.Log("  - Initially select first ListBox item");
            confOptions &= ~LBOption.NoSelection;
            break;
          case "-sel":
            MCLogger.Log("  - Initially do not select first ListBox item");
            confOptions |= LBOption.NoSelection;
            break;
          case "+selreq":
            MCLogger.Log("  - Enabling selection required");
            confOptions |= LBOption.SelRequired;
            break;
          case "-selreq":
            MCLogger.Log("  - Disabling selection required");
            confOptions &= ~LBOption.SelRequired;
            break;
          case "+sort":
            MCLogger.Log("  - Enabling sorting");
            confOptions |= LBOption.Sort;
            break;
          case "-sort":
            MCLogger.Log("  - Disabling sorting");
            confOptions &= ~LBOption.Sort;
            break;
          case "+term":
            MCLogger.Log("  - Enabling last button is Terminate");
            confOptions |= LBOption.Terminate;
            break;
          case "-term":
            MCLogger.Log("  - Disabling last button is Terminate");
            confOptions &= ~LBOption.Terminate;
            break;
          case "+text":
            MCLogger.Log("  - Enabling text");
            confOptions |= LBOption.Text;
            break;
          case "-text":
            MCLogger.Log("  - Disabling text");
            confOptions &= ~LBOption.Text;
            break;
          // An unknown token shows an error but does not stop the loop. The remaining tokens are
          // still applied, and the return value depends only on lbd.Configure.
          default:
            MCLogger.Log($"  - Unknown option: {item}");
            MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBCONF_FAIL").Replace("%d", id.ToString()).Replace("%s", item));
            break;
        }
        MCLogger.Log($"Intermediate options: {confOptions}");
      }

      MCLogger.Log($"Final options: {confOptions}");
      MCLogger.Log("Configuring dialog...");
      // The accumulated value reaches the dialog only here, in one call after every token has been
      // processed.
      if (!lbd.Configure(confOptions))
      {
        // No single token is at fault here, so "(??)" fills the %s placeholder.
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBCONF_FAIL").Replace("%d", id.ToString()).Replace("%s", "(??)"));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Returns the text of a selected item for the given index. It returns the string "0" when the
    /// id is unknown or when the dialog gives back null or an empty string.
    /// </summary>
    public static string GetSelected(int id, int index)
    {
      MCLogger.Log("MCListBoxManager - GetSelected()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  index: {index}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        // Both templates take the index first and the id second, filled in that order.
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBGETSEL_EXIST"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return "0";
      }

      MCLogger.Log("Getting selected item by name...");
      string s = lbd.GetSelected(index);
      if (string.IsNullOrEmpty(s))
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBGETSEL_FAIL"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return "0";
      }

      return s;
    }

    /// <summary>
    ///   Get the index of the selected item by index.
    /// </summary>
    public static int GetSelectedIndex(int id, int index)
    {
      MCLogger.Log("MCListBoxManager - GetSelectedIndex()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  index: {index}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBGETSELX_EXIST"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      MCLogger.Log("Getting selected item by index...");
      int recIndex = lbd.GetSelectedIndex(index);
      // A result of 0 from the dialog counts as failure, so only nonzero indexes are returned as
      // success.
      if (recIndex == 0)
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBGETSELX_FAIL"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      return recIndex;
    }

    /// <summary>
    /// Returns the dialog's IsTerminate value. It returns false for an unknown id as well, so false
    /// alone does not show whether the dialog exists.
    /// </summary>
    public static bool IsTerminate(int id)
    {
      MCLogger.Log("MCListBoxManager - IsTerminate()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBBUTTONCOUNT_EXIST").Replace("%d", id.ToString()));
        return false;
      }

      MCLogger.Log("Getting button count...");
      return lbd.IsTerminate;
    }

    /// <summary>
    /// Passes the text to ListBoxDialog.MessText. Text below calls ListBoxDialog.Message instead,
    /// but both use the same E_MATH_LBTEXT error keys.
    /// </summary>
    public static int MessText(int id, string text)
    {
      MCLogger.Log("MCListBoxManager - MessText()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  text: {text}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBTEXT_EXIST").Replace("%d", id.ToString()).Replace("%s", text));
        return 0;
      }

      MCLogger.Log("Setting text...");
      if (!lbd.MessText(text))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBTEXT_FAIL").Replace("%d", id.ToString()).Replace("%s", text));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Creates a dialog and returns its new id, or 0 when the title is null or empty or when
    /// creation throws.
    /// </summary>
    public static int New(string title)
    {
      MCLogger.Log("MCListBoxManager - New()");
      MCLogger.Log($"  Title: {title}");

      if (string.IsNullOrEmpty(title))
      {
        MCMessageBox.ShowErrorDialog("E_MATH_LBNEW_NULL_TITLE");
        return 0;
      }

      try
      {
        MCLogger.Log("Adding new dialog to dictionary...");
        ListBoxDialog lbd = new ListBoxDialog() { DialogTitle = title };
        // The counter is incremented before the insert, so the first dialog gets id 1 and 0 stays
        // free to mean failure. Ids freed by Close are not issued again, because _lastId only
        // grows.
        _listBoxDialogs.Add(++_lastId, lbd);
        // Default options are applied after registration. A later Configure call then starts from
        // LBOption.Default.
        lbd.Configure(LBOption.Default);
      }
      catch (Exception e)
      {
        MCLogger.Log(e, true);
        MCMessageBox.ShowErrorDialog("E_MATH_LBNEW_FAIL");
        return 0;
      }

      MCLogger.Log($"Dialog id: {_lastId}");

      return _lastId;
    }

    /// <summary>
    /// Renames the item whose current text is oldName.
    /// </summary>
    public static int Replace(int id, string oldName, string newName)
    {
      MCLogger.Log("MCListBoxManager - Replace()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  oldName: {oldName}");
      MCLogger.Log($"  newName: {newName}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBREPL_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      MCLogger.Log("Replacing item by name...");
      if (!lbd.Replace(oldName, newName))
      {
        // PerformMultipleSubstitutions fills the first two %s placeholders with oldName and
        // newName in that order. The trailing Replace then fills every %d with the id.
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBREPL_FAIL"), "%s", new List<string> { oldName, newName }).Replace("%d", id.ToString()));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Renames the item found by its associated variable rather than by its display text, using a
    /// failure key (LBREPLV) of its own.
    /// </summary>
    public static int ReplaceVariable(int id, string variable, string newName)
    {
      MCLogger.Log("MCListBoxManager - ReplaceVariable()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  variable: {variable}");
      MCLogger.Log($"  newName: {newName}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBREPL_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      MCLogger.Log("Replacing item by variable...");
      if (!lbd.ReplaceVariable(variable, newName))
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBREPLV_FAIL"), "%s", new List<string> { variable, newName }).Replace("%d", id.ToString()));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Returns the dialog's Response text, or the string "0" when the id is unknown.
    /// </summary>
    public static string Response(int id)
    {
      MCLogger.Log("MCListBoxManager - Response()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBRESP_EXIST").Replace("%d", id.ToString()));
        return "0";
      }

      MCLogger.Log("Getting EditBox text...");
      return lbd.Response;
    }

    /// <summary>
    /// Selects an item by display text. Returns 1 on success, 0 when the id is unknown or the
    /// dialog rejects the name.
    /// </summary>
    public static int Select(int id, string name)
    {
      MCLogger.Log("MCListBoxManager - Select()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  name: {name}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBSEL_EXIST").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      MCLogger.Log("Selecting item by name...");
      if (!lbd.Select(name))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBSEL_FAIL").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Returns 0 both for an unknown id and for a dialog with nothing selected; only the error box
    /// tells these cases apart.
    /// </summary>
    public static int SelectedCount(int id)
    {
      MCLogger.Log("MCListBoxManager - SelectedCount()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBSELCOUNT_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      MCLogger.Log("Getting count of selected items...");
      return lbd.SelectedCount();
    }

    /// <summary>
    /// Selects an item by index. Both error templates take the index first and the id second.
    /// </summary>
    public static int SelectIndex(int id, int index)
    {
      MCLogger.Log("MCListBoxManager - SelectIndex()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  index: {index}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBSELX_EXIST"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      MCLogger.Log("Selecting item by index...");
      if (!lbd.SelectIndex(index))
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBSELX_FAIL"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Shows the dialog and returns its ReturnValue, or 0 for an unknown id. The dialog stays
    /// registered afterwards, so its selection, response and variables can still be read until
    /// Close is called.
    /// </summary>
    public static int Show(int id)
    {
      int recResult;

      MCLogger.Log("MCListBoxManager - Show()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBSHOW_EXIST").Replace("%d", id.ToString()));
        return 0;
      }

      // Beep is called before ShowDialog and Stop after it returns, so the beeper brackets the
      // whole time the dialog is displayed.
      Beeper.Instance.Beep();

      MCLogger.Log("Showing dialog...");
      lbd.ShowDialog();

      Beeper.Instance.Stop();

      MCLogger.Log("Getting button clicked...");
      // ReturnValue is read only after ShowDialog has returned, when the dialog has finished.
      recResult = lbd.ReturnValue;

      return recResult;
    }

    public static int Text(int id, string text)
    {
      MCLogger.Log("MCListBoxManager - Text()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  text: {text}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBTEXT_EXIST").Replace("%d", id.ToString()).Replace("%s", text));
        return 0;
      }

      MCLogger.Log("Setting text...");
      if (!lbd.Message(text))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBTEXT_FAIL").Replace("%d", id.ToString()).Replace("%s", text));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Clears the selection of an item by display text. Returns 1 on success, 0 when the id is
    /// unknown or the dialog rejects the name.
    /// </summary>
    public static int Unselect(int id, string name)
    {
      MCLogger.Log("MCListBoxManager - Unselect()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  name: {name}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBUNSEL_EXIST").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      MCLogger.Log("Unselecting item by name...");
      if (!lbd.Unselect(name))
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBUNSEL_FAIL").Replace("%d", id.ToString()).Replace("%s", name));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Clears the selection of an item by index. Both error templates take the index first and the
    /// id second.
    /// </summary>
    public static int UnselectIndex(int id, int index)
    {
      MCLogger.Log("MCListBoxManager - UnselectIndex()");
      MCLogger.Log($"  id: {id}");
      MCLogger.Log($"  index: {index}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBUNSELX_EXIST"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      MCLogger.Log("Unselecting item by index...");
      if (!lbd.UnselectIndex(index))
      {
        MCMessageBox.ShowErrorDialog(PerformMultipleSubstitutions(L.Instance.__("E_MATH_LBUNSELX_FAIL"), "%d", new List<string> { index.ToString(), id.ToString() }));
        return 0;
      }

      return 1;
    }

    /// <summary>
    /// Returns the dialog's Variables dictionary, or null when the id is unknown, so callers must
    /// check for null before use.
    /// </summary>
    public static Dictionary<string, string> GetVariables(int id)
    {
      MCLogger.Log("MCListBoxManager - GetVariables()");
      MCLogger.Log($"  id: {id}");

      ListBoxDialog lbd = GetDialog(id);

      if (lbd == null)
      {
        MCMessageBox.ShowErrorDialog(L.Instance.__("E_MATH_LBVAR_EXIST").Replace("%d", id.ToString()));
        return null;
      }

      MCLogger.Log("Getting variables...");
      return lbd.Variables;
    }
    #endregion

    #region Dialogs and Dialog wrappers

    /// <summary>
    /// The single lookup used by every public method. A null result is the signal for each caller's
    /// EXIST error branch.
    /// </summary>
    private static ListBoxDialog GetDialog(int id)
    {
      MCLogger.Log("MCListBoxManager - GetDialog()");
      MCLogger.Log($"  id: {id}");

      // ContainsKey is checked first, so the indexer below is never reached with a missing key and
      // cannot throw KeyNotFoundException.
      if (!_listBoxDialogs.ContainsKey(id))
      {
        MCLogger.Log("id not found in dialog dictionary");
        return null;
      }
      else
        MCLogger.Log("id found - returning dialog");

      return _listBoxDialogs[id];
    }

    #endregion

    #region Helper methods

    /// <summary>
    ///   This method performs multiple substitutions on a string in one pass.
    ///   The 'find' string is replaced in sequence by each successive string in the
    ///   'replaceWith' list.
    /// </summary>
    /// <param name="source">Source string.</param>
    /// <param name="find">String to look for.</param>
    /// <param name="replaceWith">list of strings to use as substitutes, in sequence.</param>
    private static string PerformMultipleSubstitutions(string source, string find, List<string> replaceWith)
    {
      MCLogger.Log("MCListBoxManager - PerformMultipleSubstitutions()");
      MCLogger.Log($"  source: {source}");
      MCLogger.Log($"  find: {find}");
      MCLogger.Log($"  replaceWith: {string.Join(" | ", replaceWith)}");

      string recResult = source;

      // Each pass searches from the start of the current string and replaces only the first
      // remaining match. For source "Item %d in dialog %d", find "%d" and list ["3", "2"], the
      // first pass gives "Item 3 in dialog %d" and the second gives "Item 3 in dialog 2".
      foreach (string s in replaceWith)
      {
        int i = recResult.IndexOf(find, 0);
        // Once no match is left, any further substitutes are ignored. If there are more
        // placeholders than substitutes, the extra placeholders stay in the text.
        if (i < 0)
          break;

        recResult = recResult.Substring(0, i) + s + recResult.Substring(i + find.Length);
      }

      MCLogger.Log($"Result: {recResult}");
      return recResult;
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Maps each id returned by New to its dialog. Entries leave only through Close, which CloseAll
    /// calls for each one.
    /// </summary>
    private static Dictionary<int, ListBoxDialog> _listBoxDialogs = new Dictionary<int, ListBoxDialog>();
    /// <summary>
    /// Holds the last id issued. It starts at 0 and is only ever incremented, in New.
    /// </summary>
    private static int _lastId = 0;

    #endregion
  }
}
