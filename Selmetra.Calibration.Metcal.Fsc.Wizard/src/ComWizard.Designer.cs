namespace Selmetra.Calibration.Metcal.Fsc.Wizard {
    partial class ComWizard {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.components = new System.ComponentModel.Container();
            this.timInitialize = new System.Windows.Forms.Timer(this.components);
            this.pnlSelectComponentStep = new System.Windows.Forms.Panel();
            this.grpInstantiationOptions = new System.Windows.Forms.GroupBox();
            this.radCOMUseDefArgumentValues = new System.Windows.Forms.RadioButton();
            this.radCOMPromptForArgs = new System.Windows.Forms.RadioButton();
            this.chkCOMUseMethods = new System.Windows.Forms.CheckBox();
            this.lblParentCreationHint = new System.Windows.Forms.Label();
            this.chkCOMUseProperties = new System.Windows.Forms.CheckBox();
            this.grpSelectionOptions = new System.Windows.Forms.GroupBox();
            this.radCOMAutoIncludeAll = new System.Windows.Forms.RadioButton();
            this.radCOMPromptToSelectComp = new System.Windows.Forms.RadioButton();
            this.cboFriendlyName = new System.Windows.Forms.ComboBox();
            this.lblSelectComponent = new System.Windows.Forms.Label();
            this.pnlSeccessfulResultsStep = new System.Windows.Forms.Panel();
            this.lbSuccess = new System.Windows.Forms.ListBox();
            this.lblSuccess = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlFailedResultsStep = new System.Windows.Forms.Panel();
            this.lblAdvancedHint = new System.Windows.Forms.Label();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.lbFailed = new System.Windows.Forms.ListBox();
            this.lblFailed = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.pnlSelectComponentStep.SuspendLayout();
            this.grpInstantiationOptions.SuspendLayout();
            this.grpSelectionOptions.SuspendLayout();
            this.pnlSeccessfulResultsStep.SuspendLayout();
            this.pnlFailedResultsStep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSelectComponentStep
            // 
            this.pnlSelectComponentStep.Controls.Add(this.grpInstantiationOptions);
            this.pnlSelectComponentStep.Controls.Add(this.grpSelectionOptions);
            this.pnlSelectComponentStep.Controls.Add(this.cboFriendlyName);
            this.pnlSelectComponentStep.Controls.Add(this.lblSelectComponent);
            this.pnlSelectComponentStep.Location = new System.Drawing.Point(12, 12);
            this.pnlSelectComponentStep.Name = "pnlSelectComponentStep";
            this.pnlSelectComponentStep.Size = new System.Drawing.Size(591, 259);
            this.pnlSelectComponentStep.TabIndex = 1;
            this.pnlSelectComponentStep.Visible = false;
            // 
            // grpInstantiationOptions
            // 
            this.grpInstantiationOptions.Controls.Add(this.radCOMUseDefArgumentValues);
            this.grpInstantiationOptions.Controls.Add(this.radCOMPromptForArgs);
            this.grpInstantiationOptions.Controls.Add(this.chkCOMUseMethods);
            this.grpInstantiationOptions.Controls.Add(this.lblParentCreationHint);
            this.grpInstantiationOptions.Controls.Add(this.chkCOMUseProperties);
            this.grpInstantiationOptions.Location = new System.Drawing.Point(3, 131);
            this.grpInstantiationOptions.Name = "grpInstantiationOptions";
            this.grpInstantiationOptions.Size = new System.Drawing.Size(585, 123);
            this.grpInstantiationOptions.TabIndex = 3;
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
            this.radCOMPromptForArgs.Size = new System.Drawing.Size(501, 21);
            this.radCOMPromptForArgs.TabIndex = 3;
            this.radCOMPromptForArgs.TabStop = true;
            this.radCOMPromptForArgs.Text = "Always prompt to manually enter values for any arguments (recommended)";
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
            this.lblParentCreationHint.Text = "For components that cannot be created directly, attempt to use parent component\'" +
    "s:";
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
            this.grpSelectionOptions.Location = new System.Drawing.Point(4, 54);
            this.grpSelectionOptions.Name = "grpSelectionOptions";
            this.grpSelectionOptions.Size = new System.Drawing.Size(584, 71);
            this.grpSelectionOptions.TabIndex = 2;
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
            this.radCOMPromptToSelectComp.Size = new System.Drawing.Size(460, 21);
            this.radCOMPromptToSelectComp.TabIndex = 0;
            this.radCOMPromptToSelectComp.TabStop = true;
            this.radCOMPromptToSelectComp.Text = "Always prompt to select which components to define (recommended)";
            this.radCOMPromptToSelectComp.UseVisualStyleBackColor = true;
            // 
            // cboFriendlyName
            // 
            this.cboFriendlyName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFriendlyName.FormattingEnabled = true;
            this.cboFriendlyName.Location = new System.Drawing.Point(3, 19);
            this.cboFriendlyName.MaxDropDownItems = 30;
            this.cboFriendlyName.Name = "cboFriendlyName";
            this.cboFriendlyName.Size = new System.Drawing.Size(585, 24);
            this.cboFriendlyName.Sorted = true;
            this.cboFriendlyName.TabIndex = 1;
            // 
            // lblSelectComponent
            // 
            this.lblSelectComponent.AutoSize = true;
            this.lblSelectComponent.Location = new System.Drawing.Point(3, 3);
            this.lblSelectComponent.Name = "lblSelectComponent";
            this.lblSelectComponent.Size = new System.Drawing.Size(239, 17);
            this.lblSelectComponent.TabIndex = 0;
            this.lblSelectComponent.Text = "Select the COM component to define";
            // 
            // pnlSeccessfulResultsStep
            // 
            this.pnlSeccessfulResultsStep.Controls.Add(this.lbSuccess);
            this.pnlSeccessfulResultsStep.Controls.Add(this.lblSuccess);
            this.pnlSeccessfulResultsStep.Location = new System.Drawing.Point(12, 12);
            this.pnlSeccessfulResultsStep.Name = "pnlSeccessfulResultsStep";
            this.pnlSeccessfulResultsStep.Size = new System.Drawing.Size(591, 259);
            this.pnlSeccessfulResultsStep.TabIndex = 2;
            this.pnlSeccessfulResultsStep.Visible = false;
            // 
            // lbSuccess
            // 
            this.lbSuccess.FormattingEnabled = true;
            this.lbSuccess.ItemHeight = 16;
            this.lbSuccess.Location = new System.Drawing.Point(8, 66);
            this.lbSuccess.Name = "lbSuccess";
            this.lbSuccess.Size = new System.Drawing.Size(573, 180);
            this.lbSuccess.TabIndex = 1;
            // 
            // lblSuccess
            // 
            this.lblSuccess.Location = new System.Drawing.Point(6, 3);
            this.lblSuccess.Name = "lblSuccess";
            this.lblSuccess.Size = new System.Drawing.Size(576, 48);
            this.lblSuccess.TabIndex = 0;
            this.lblSuccess.Text = "The following COM components have been defined and added to the definition file.";
            this.lblSuccess.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 274);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(454, 19);
            this.lblStatus.TabIndex = 5;
            // 
            // pnlFailedResultsStep
            // 
            this.pnlFailedResultsStep.Controls.Add(this.lblAdvancedHint);
            this.pnlFailedResultsStep.Controls.Add(this.btnAdvanced);
            this.pnlFailedResultsStep.Controls.Add(this.lbFailed);
            this.pnlFailedResultsStep.Controls.Add(this.lblFailed);
            this.pnlFailedResultsStep.Location = new System.Drawing.Point(12, 12);
            this.pnlFailedResultsStep.Name = "pnlFailedResultsStep";
            this.pnlFailedResultsStep.Size = new System.Drawing.Size(591, 259);
            this.pnlFailedResultsStep.TabIndex = 3;
            this.pnlFailedResultsStep.Visible = false;
            // 
            // lblAdvancedHint
            // 
            this.lblAdvancedHint.Location = new System.Drawing.Point(8, 228);
            this.lblAdvancedHint.Name = "lblAdvancedHint";
            this.lblAdvancedHint.Size = new System.Drawing.Size(493, 22);
            this.lblAdvancedHint.TabIndex = 2;
            this.lblAdvancedHint.Text = "Click Advanced to attempt to manually define these components";
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.tree;
            this.btnAdvanced.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAdvanced.Location = new System.Drawing.Point(507, 195);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(75, 55);
            this.btnAdvanced.TabIndex = 3;
            this.btnAdvanced.Text = "Advanced...";
            this.btnAdvanced.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnAdvanced.UseVisualStyleBackColor = true;
            // 
            // lbFailed
            // 
            this.lbFailed.FormattingEnabled = true;
            this.lbFailed.ItemHeight = 16;
            this.lbFailed.Location = new System.Drawing.Point(8, 54);
            this.lbFailed.Name = "lbFailed";
            this.lbFailed.Size = new System.Drawing.Size(574, 132);
            this.lbFailed.TabIndex = 1;
            // 
            // lblFailed
            // 
            this.lblFailed.Location = new System.Drawing.Point(6, 5);
            this.lblFailed.Name = "lblFailed";
            this.lblFailed.Size = new System.Drawing.Size(576, 46);
            this.lblFailed.TabIndex = 0;
            this.lblFailed.Text = "The following COM components were not selected or could not be defined because th" +
    "e wizard was unable to create or get a reference to an instance.";
            // 
            // btnNext
            // 
            this.btnNext.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.right;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnNext.Location = new System.Drawing.Point(447, 296);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 55);
            this.btnNext.TabIndex = 5;
            this.btnNext.Text = "Next";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(528, 296);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 55);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            this.btnBack.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.left;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnBack.Location = new System.Drawing.Point(367, 296);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 55);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "Back";
            this.btnBack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnBack.UseVisualStyleBackColor = true;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 333);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(312, 18);
            this.pbProgress.TabIndex = 7;
            this.pbProgress.Visible = false;
            // 
            // ComWizard
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(615, 357);
            this.ControlBox = false;
            this.Controls.Add(this.pnlSelectComponentStep);
            this.Controls.Add(this.pnlFailedResultsStep);
            this.Controls.Add(this.pnlSeccessfulResultsStep);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ComWizard";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Library FSC - COM Component";
            this.pnlSelectComponentStep.ResumeLayout(false);
            this.pnlSelectComponentStep.PerformLayout();
            this.grpInstantiationOptions.ResumeLayout(false);
            this.grpInstantiationOptions.PerformLayout();
            this.grpSelectionOptions.ResumeLayout(false);
            this.grpSelectionOptions.PerformLayout();
            this.pnlSeccessfulResultsStep.ResumeLayout(false);
            this.pnlFailedResultsStep.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Timer timInitialize;
        private System.Windows.Forms.Panel pnlSelectComponentStep;
        private System.Windows.Forms.Panel pnlSeccessfulResultsStep;
        private System.Windows.Forms.Label lblSuccess;
        private System.Windows.Forms.ComboBox cboFriendlyName;
        private System.Windows.Forms.Label lblSelectComponent;
        private System.Windows.Forms.Panel pnlFailedResultsStep;
        private System.Windows.Forms.ListBox lbSuccess;
        private System.Windows.Forms.Button btnAdvanced;
        private System.Windows.Forms.ListBox lbFailed;
        private System.Windows.Forms.Label lblFailed;
        private System.Windows.Forms.Label lblAdvancedHint;
        private System.Windows.Forms.GroupBox grpSelectionOptions;
        private System.Windows.Forms.RadioButton radCOMPromptToSelectComp;
        private System.Windows.Forms.RadioButton radCOMAutoIncludeAll;
        private System.Windows.Forms.GroupBox grpInstantiationOptions;
        private System.Windows.Forms.RadioButton radCOMUseDefArgumentValues;
        private System.Windows.Forms.RadioButton radCOMPromptForArgs;
        private System.Windows.Forms.CheckBox chkCOMUseMethods;
        private System.Windows.Forms.Label lblParentCreationHint;
        private System.Windows.Forms.CheckBox chkCOMUseProperties;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar pbProgress;
    }
}
