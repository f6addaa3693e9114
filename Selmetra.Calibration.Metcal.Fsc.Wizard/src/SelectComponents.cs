using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Selmetra.Calibration.Metcal.Fsc.Wizard;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// A Form used to display Property and Method names that are returned from a specific .NET Component.  From this
  ///  form, the user has the option to select which methods and properties to include within the .NET FSC file.
  /// </summary>
  public partial class SelectComponents : Form
  {
    /// <summary>
    /// Gets the names of methods and properties selected by the user from the Results ListBox
    /// </summary>
    public List<string> SelectedComponents { get { return this._selectedComponents; } }

    /// <summary>
    /// Gets or sets the configuration option that will cause the wizard to automatically select all
    ///  component(s) identified by the .NET FSC Wizard instead of allowing user selection.
    /// </summary>
    public bool PromptToSelect { get; set; }
    /// <summary>
    /// Gets or sets the configuration option for Component Instantiation that indicates whether
    ///  the wizard should attempt to use a given component's properties to instantiate another 
    ///  component from within that component.
    /// </summary>
    public bool UseProperties { get; set; }
    /// <summary>
    /// Gets or sets the configuration option for Component Instantiation that indicates whether
    ///  the wizard should attempt to use a given component's methods to instantiate another 
    ///  component from within that component.
    /// </summary>
    public bool UseMethods { get; set; }
    /// <summary>
    /// Gets or sets the instantiation option that will prompt the user to enter values (manual select)
    ///  for any Methods with Arguments.  Otherwise, constructors with arguments will attempt to use
    ///  default values.
    /// </summary>
    public bool PromptForArgs { get; set; }
    
    /// <summary>
    /// Used internally to store selected components.
    /// </summary>
    private List<string> _selectedComponents = new List<string>();

    /// <summary>
    /// Create a SelectComponents instance with the assigned values.
    /// </summary>
    /// <param name="componentName"></param>
    /// <param name="referencedComponents"></param>
    /// <param name="promptToSelect"></param>
    /// <param name="checkProperties"></param>
    /// <param name="checkMethods"></param>
    /// <param name="checkPromptForArgs"></param>
    public SelectComponents(string componentName, List<ReferenceType> referencedComponents, bool promptToSelect,
      bool checkProperties, bool checkMethods, bool checkPromptForArgs)
    {
      this.InitializeComponent();
      this.SetupEventHandlers();

      // OK stays disabled until the SelectedIndexChanged handler sees at least one selected item.
      this.btnOK.Enabled = false;         // keeps the form from closing without any selections being made

      this.lblInstructions.Text = string.Format(
        "The '{0}' component has the following dependent/related components. Select the components to be accessed from a MET/CAL procedure and click OK to continue, or click Cancel if none of these components need to be accessed.",
        componentName);

      // PopulateList switches the list to MultiSimple, which replaces the designer's MultiExtended
      // mode. A null referencedComponents throws here.
      this.PopulateList(referencedComponents);

      if (promptToSelect)
        this.radCOMPromptToSelectComp.Checked = true;
      else
        this.radCOMAutoIncludeAll.Checked = true;

      this.chkCOMUseProperties.Checked = checkProperties;
      this.chkCOMUseMethods.Checked = checkMethods;

      if (checkPromptForArgs)
        this.radCOMPromptForArgs.Checked = true;
      else
        this.radCOMUseDefArgumentValues.Checked = true;

      this.chkViewOptions.Checked = false;
      // Starts collapsed. ShowOptions hides both option groups and shrinks the form.
      ShowOptions();
    }

    /// <summary>
    /// Sets up the OK button and allows the user to select the component.
    /// </summary>
    private void SetupEventHandlers()
    {
      this.btnOK.Click += delegate(object s, EventArgs e)
      {
        // Results are copied from the controls only on OK. After Cancel the option properties keep
        // their defaults and SelectedComponents stays empty.
        CollectResults();
        this.PromptToSelect = radCOMPromptToSelectComp.Checked;
        this.UseProperties = chkCOMUseProperties.Checked;
        this.UseMethods = chkCOMUseMethods.Checked;
        this.PromptForArgs = radCOMPromptForArgs.Checked;
        this.DialogResult = DialogResult.OK;
        this.Close();
      };

      this.btnCancel.Click += delegate(object s, EventArgs e)
      {
        // The form has no ControlBox, so Cancel is the only way out. Answering No keeps the dialog
        // open.
        if (MessageBox.Show("Are you sure you want to cancel?", "Confirm Cancel",
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
        {
          this.DialogResult = DialogResult.Cancel;
          this.Close();
        }
      };

      this.lbSelectedComponents.SelectedIndexChanged += delegate(object s, EventArgs e)
      {
        this.btnOK.Enabled = ( lbSelectedComponents.SelectedItems.Count > 0 );     // button is enabled if anything is selected
      };

      // Checking Select all selects every item and disables the list so the selection cannot be
      // changed. Unchecking clears all selections. Each SetSelected call fires
      // SelectedIndexChanged, which keeps OK's enabled state in step.
      this.chkSelectAll.CheckedChanged += delegate(object s, EventArgs e)
      {
        bool value = this.chkSelectAll.Checked;
        this.lbSelectedComponents.Enabled = !value;
        for (int index = 0; index < this.lbSelectedComponents.Items.Count; index++)
        {
          this.lbSelectedComponents.SetSelected(index, value);
        }
      };

      this.chkViewOptions.CheckedChanged += delegate(object s, EventArgs e)
      {
        ShowOptions();
      };
    }

    /// <summary>
    /// Displays the component selection or instantiation configuration options
    /// </summary>
    private void ShowOptions()
    {
      if (this.chkViewOptions.Checked)
      {
        this.grpSelectionOptions.Visible = true;
        this.grpInstantiationOptions.Visible = true;
        // These top and height values match the designer layout with the option groups shown. They
        // must be updated together if the layout changes.
        this.btnOK.Top = 477;
        this.btnCancel.Top = 477;
        this.Height = 566;
      }
      else
      {
        this.grpSelectionOptions.Visible = false;
        this.grpInstantiationOptions.Visible = false;
        // With the groups hidden, the buttons move up under the list and the form shrinks by the
        // same 202 pixels: 566 - 364 = 202, and 477 - 275 = 202.
        this.btnOK.Top = 275;
        this.btnCancel.Top = 275;
        this.Height = 364;
      }
    }

    /// <summary>
    /// Sets up and populates the ListBox with the provided list of referencedComponents
    /// </summary>
    /// <param name="referencedComponents"></param>
    private void PopulateList(List<ReferenceType> referencedComponents)
    {
      this.lbSelectedComponents.DataSource = null;
      this.lbSelectedComponents.Items.Clear();
      this.lbSelectedComponents.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
      // Sorted means display order can differ from the order of referencedComponents. Only names
      // are stored, so duplicate names appear twice.
      this.lbSelectedComponents.Sorted = true;

      foreach (ReferenceType refType in referencedComponents)
      {
        this.lbSelectedComponents.Items.Add(refType.Name );
      }
    }

    /// <summary>
    /// Places all selected components into the SelectedComponents property for further reference.
    /// </summary>
    private void CollectResults()
    {
      // The list is cleared first so repeated OK clicks do not pile up entries. Each item is a
      // name string added by PopulateList, so the cast holds.
      this._selectedComponents.Clear();

      foreach (object obj in this.lbSelectedComponents.SelectedItems)
      {
        this._selectedComponents.Add((string)obj);
      }
    }
  }
}
