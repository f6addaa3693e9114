namespace Selmetra.Calibration.Metcal.Fsc.Wizard {
  partial class SelectComponents {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.lblInstructions = new System.Windows.Forms.Label();
      this.lbSelectedComponents = new System.Windows.Forms.ListBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.grpInstantiationOptions = new System.Windows.Forms.GroupBox();
      this.radCOMUseDefArgumentValues = new System.Windows.Forms.RadioButton();
      this.radCOMPromptForArgs = new System.Windows.Forms.RadioButton();
      this.chkCOMUseMethods = new System.Windows.Forms.CheckBox();
      this.lblParentCreationHint = new System.Windows.Forms.Label();
      this.chkCOMUseProperties = new System.Windows.Forms.CheckBox();
      this.grpSelectionOptions = new System.Windows.Forms.GroupBox();
      this.radCOMAutoIncludeAll = new System.Windows.Forms.RadioButton();
      this.radCOMPromptToSelectComp = new System.Windows.Forms.RadioButton();
      this.btnCancel = new System.Windows.Forms.Button();
      this.chkSelectAll = new System.Windows.Forms.CheckBox();
      this.chkViewOptions = new System.Windows.Forms.CheckBox();
      this.grpInstantiationOptions.SuspendLayout();
      this.grpSelectionOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblInstructions
      // 
      this.lblInstructions.Location = new System.Drawing.Point(9, 14);
      this.lblInstructions.Name = "lblInstructions";
      this.lblInstructions.Size = new System.Drawing.Size(566, 52);
      this.lblInstructions.TabIndex = 0;
      this.lblInstructions.Text = "Instructions";
      // 
      // lbSelectedComponents
      // 
      this.lbSelectedComponents.FormattingEnabled = true;
      this.lbSelectedComponents.ItemHeight = 16;
      this.lbSelectedComponents.Location = new System.Drawing.Point(12, 69);
      this.lbSelectedComponents.Name = "lbSelectedComponents";
      this.lbSelectedComponents.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lbSelectedComponents.Size = new System.Drawing.Size(563, 164);
      this.lbSelectedComponents.TabIndex = 1;
      // 
      // btnOK
      // 
      this.btnOK.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
      this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
      this.btnOK.Location = new System.Drawing.Point(156, 477);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 55);
      this.btnOK.TabIndex = 6;
      this.btnOK.Text = "OK";
      this.btnOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // grpInstantiationOptions
      // 
      this.grpInstantiationOptions.Controls.Add(this.radCOMUseDefArgumentValues);
      this.grpInstantiationOptions.Controls.Add(this.radCOMPromptForArgs);
      this.grpInstantiationOptions.Controls.Add(this.chkCOMUseMethods);
      this.grpInstantiationOptions.Controls.Add(this.lblParentCreationHint);
      this.grpInstantiationOptions.Controls.Add(this.chkCOMUseProperties);
      this.grpInstantiationOptions.Location = new System.Drawing.Point(10, 348);
      this.grpInstantiationOptions.Name = "grpInstantiationOptions";
      this.grpInstantiationOptions.Size = new System.Drawing.Size(565, 123);
      this.grpInstantiationOptions.TabIndex = 5;
      this.grpInstantiationOptions.TabStop = false;
      this.grpInstantiationOptions.Text = "Choose options for the instantiation of dependent/related components";
      // 
      // radCOMUseDefArgumentValues
      // 
      this.radCOMUseDefArgumentValues.AutoSize = true;
      this.radCOMUseDefArgumentValues.Location = new System.Drawing.Point(25, 94);
      this.radCOMUseDefArgumentValues.Name = "radCOMUseDefArgumentValues";
      this.radCOMUseDefArgumentValues.Size = new System.Drawing.Size(331, 21);
      this.radCOMUseDefArgumentValues.TabIndex = 4;
      this.radCOMUseDefArgumentValues.Text = "Attempt to use default values for any arguments";
      this.radCOMUseDefArgumentValues.UseVisualStyleBackColor = true;
      // 
      // radCOMPromptForArgs
      // 
      this.radCOMPromptForArgs.AutoSize = true;
      this.radCOMPromptForArgs.Checked = true;
      this.radCOMPromptForArgs.Location = new System.Drawing.Point(25, 71);
      this.radCOMPromptForArgs.Name = "radCOMPromptForArgs";
      this.radCOMPromptForArgs.Size = new System.Drawing.Size(397, 21);
      this.radCOMPromptForArgs.TabIndex = 3;
      this.radCOMPromptForArgs.TabStop = true;
      this.radCOMPromptForArgs.Text = "Always prompt to manually enter values for any arguments";
      this.radCOMPromptForArgs.UseVisualStyleBackColor = true;
      // 
      // chkCOMUseMethods
      // 
      this.chkCOMUseMethods.AutoSize = true;
      this.chkCOMUseMethods.Checked = true;
      this.chkCOMUseMethods.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkCOMUseMethods.Location = new System.Drawing.Point(145, 44);
      this.chkCOMUseMethods.Name = "chkCOMUseMethods";
      this.chkCOMUseMethods.Size = new System.Drawing.Size(84, 21);
      this.chkCOMUseMethods.TabIndex = 2;
      this.chkCOMUseMethods.Text = "Methods";
      this.chkCOMUseMethods.UseVisualStyleBackColor = true;
      // 
      // lblParentCreationHint
      // 
      this.lblParentCreationHint.AutoSize = true;
      this.lblParentCreationHint.Location = new System.Drawing.Point(14, 25);
      this.lblParentCreationHint.Name = "lblParentCreationHint";
      this.lblParentCreationHint.Size = new System.Drawing.Size(537, 17);
      this.lblParentCreationHint.TabIndex = 0;
      this.lblParentCreationHint.Text = "For components that cannot be created directly, attempt to use parent component\'s" +
          ":";
      // 
      // chkCOMUseProperties
      // 
      this.chkCOMUseProperties.AutoSize = true;
      this.chkCOMUseProperties.Checked = true;
      this.chkCOMUseProperties.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkCOMUseProperties.Location = new System.Drawing.Point(24, 44);
      this.chkCOMUseProperties.Name = "chkCOMUseProperties";
      this.chkCOMUseProperties.Size = new System.Drawing.Size(95, 21);
      this.chkCOMUseProperties.TabIndex = 1;
      this.chkCOMUseProperties.Text = "Properties";
      this.chkCOMUseProperties.UseVisualStyleBackColor = true;
      // 
      // grpSelectionOptions
      // 
      this.grpSelectionOptions.Controls.Add(this.radCOMAutoIncludeAll);
      this.grpSelectionOptions.Controls.Add(this.radCOMPromptToSelectComp);
      this.grpSelectionOptions.Location = new System.Drawing.Point(12, 271);
      this.grpSelectionOptions.Name = "grpSelectionOptions";
      this.grpSelectionOptions.Size = new System.Drawing.Size(563, 71);
      this.grpSelectionOptions.TabIndex = 4;
      this.grpSelectionOptions.TabStop = false;
      this.grpSelectionOptions.Text = "Choose options for the selection of dependent/related components";
      // 
      // radCOMAutoIncludeAll
      // 
      this.radCOMAutoIncludeAll.AutoSize = true;
      this.radCOMAutoIncludeAll.Location = new System.Drawing.Point(16, 42);
      this.radCOMAutoIncludeAll.Name = "radCOMAutoIncludeAll";
      this.radCOMAutoIncludeAll.Size = new System.Drawing.Size(355, 21);
      this.radCOMAutoIncludeAll.TabIndex = 1;
      this.radCOMAutoIncludeAll.Text = "Attempt to define all dependent/related components";
      this.radCOMAutoIncludeAll.UseVisualStyleBackColor = true;
      // 
      // radCOMPromptToSelectComp
      // 
      this.radCOMPromptToSelectComp.AutoSize = true;
      this.radCOMPromptToSelectComp.Checked = true;
      this.radCOMPromptToSelectComp.Location = new System.Drawing.Point(16, 19);
      this.radCOMPromptToSelectComp.Name = "radCOMPromptToSelectComp";
      this.radCOMPromptToSelectComp.Size = new System.Drawing.Size(356, 21);
      this.radCOMPromptToSelectComp.TabIndex = 0;
      this.radCOMPromptToSelectComp.TabStop = true;
      this.radCOMPromptToSelectComp.Text = "Always prompt to select which components to define";
      this.radCOMPromptToSelectComp.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
      this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
      this.btnCancel.Location = new System.Drawing.Point(237, 477);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 55);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // chkSelectAll
      // 
      this.chkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.chkSelectAll.AutoSize = true;
      this.chkSelectAll.Location = new System.Drawing.Point(485, 248);
      this.chkSelectAll.Name = "chkSelectAll";
      this.chkSelectAll.Size = new System.Drawing.Size(87, 21);
      this.chkSelectAll.TabIndex = 3;
      this.chkSelectAll.Text = "Select all";
      this.chkSelectAll.UseVisualStyleBackColor = true;
      // 
      // chkViewOptions
      // 
      this.chkViewOptions.AutoSize = true;
      this.chkViewOptions.Location = new System.Drawing.Point(12, 248);
      this.chkViewOptions.Name = "chkViewOptions";
      this.chkViewOptions.Size = new System.Drawing.Size(112, 21);
      this.chkViewOptions.TabIndex = 2;
      this.chkViewOptions.Text = "View Options";
      this.chkViewOptions.UseVisualStyleBackColor = true;
      // 
      // SelectComponents
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(582, 538);
      this.ControlBox = false;
      this.Controls.Add(this.chkViewOptions);
      this.Controls.Add(this.chkSelectAll);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.grpInstantiationOptions);
      this.Controls.Add(this.grpSelectionOptions);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.lbSelectedComponents);
      this.Controls.Add(this.lblInstructions);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SelectComponents";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Library FSC - Select Dependent/Related Components";
      this.grpInstantiationOptions.ResumeLayout(false);
      this.grpInstantiationOptions.PerformLayout();
      this.grpSelectionOptions.ResumeLayout(false);
      this.grpSelectionOptions.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label lblInstructions;
    private System.Windows.Forms.ListBox lbSelectedComponents;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.GroupBox grpInstantiationOptions;
    private System.Windows.Forms.RadioButton radCOMUseDefArgumentValues;
    private System.Windows.Forms.RadioButton radCOMPromptForArgs;
    private System.Windows.Forms.CheckBox chkCOMUseMethods;
    private System.Windows.Forms.Label lblParentCreationHint;
    private System.Windows.Forms.CheckBox chkCOMUseProperties;
    private System.Windows.Forms.GroupBox grpSelectionOptions;
    private System.Windows.Forms.RadioButton radCOMAutoIncludeAll;
    private System.Windows.Forms.RadioButton radCOMPromptToSelectComp;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.CheckBox chkSelectAll;
    private System.Windows.Forms.CheckBox chkViewOptions;
  }
}
