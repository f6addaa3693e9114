namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    partial class ComAdvancedWizard
    {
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ilComponents = new System.Windows.Forms.ImageList(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblDataTypeWarning = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblInvokeHint = new System.Windows.Forms.Label();
            this.lblUndefinedComponents = new System.Windows.Forms.Label();
            this.lblComponentTree = new System.Windows.Forms.Label();
            this.lbFailed = new System.Windows.Forms.ListBox();
            this.tvwComponents = new System.Windows.Forms.TreeView();
            this.btnInvoke = new System.Windows.Forms.Button();
            this.lblSelectedDataType = new System.Windows.Forms.Label();
            this.txtSelectedDataType = new System.Windows.Forms.TextBox();
            this.cboPropertyMethodName = new System.Windows.Forms.ComboBox();
            this.radMethod = new System.Windows.Forms.RadioButton();
            this.radProperty = new System.Windows.Forms.RadioButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilComponents
            // 
            this.ilComponents.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilComponents.ImageSize = new System.Drawing.Size(16, 16);
            this.ilComponents.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Close;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnClose.Location = new System.Drawing.Point(763, 326);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 55);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblDataTypeWarning);
            this.pnlMain.Controls.Add(this.lblStatus);
            this.pnlMain.Controls.Add(this.lblInvokeHint);
            this.pnlMain.Controls.Add(this.lblUndefinedComponents);
            this.pnlMain.Controls.Add(this.lblComponentTree);
            this.pnlMain.Controls.Add(this.lbFailed);
            this.pnlMain.Controls.Add(this.tvwComponents);
            this.pnlMain.Controls.Add(this.btnInvoke);
            this.pnlMain.Controls.Add(this.lblSelectedDataType);
            this.pnlMain.Controls.Add(this.txtSelectedDataType);
            this.pnlMain.Controls.Add(this.cboPropertyMethodName);
            this.pnlMain.Controls.Add(this.radMethod);
            this.pnlMain.Controls.Add(this.radProperty);
            this.pnlMain.Location = new System.Drawing.Point(12, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(826, 308);
            this.pnlMain.TabIndex = 2;
            // 
            // lblDataTypeWarning
            // 
            this.lblDataTypeWarning.AutoSize = true;
            this.lblDataTypeWarning.ForeColor = System.Drawing.Color.Red;
            this.lblDataTypeWarning.Location = new System.Drawing.Point(420, 239);
            this.lblDataTypeWarning.Name = "lblDataTypeWarning";
            this.lblDataTypeWarning.Size = new System.Drawing.Size(346, 17);
            this.lblDataTypeWarning.TabIndex = 25;
            this.lblDataTypeWarning.Text = "The selected item does not return a COM component.";
            this.lblDataTypeWarning.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(185, 284);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(447, 15);
            this.lblStatus.TabIndex = 24;
            this.lblStatus.Text = "Status";
            // 
            // lblInvokeHint
            // 
            this.lblInvokeHint.AutoSize = true;
            this.lblInvokeHint.Location = new System.Drawing.Point(4, 176);
            this.lblInvokeHint.Name = "lblInvokeHint";
            this.lblInvokeHint.Size = new System.Drawing.Size(784, 17);
            this.lblInvokeHint.TabIndex = 17;
            this.lblInvokeHint.Text = "Using the selected component above, select the property or method to invoke to create an instance of a related component";
            // 
            // lblUndefinedComponents
            // 
            this.lblUndefinedComponents.AutoSize = true;
            this.lblUndefinedComponents.Location = new System.Drawing.Point(419, 5);
            this.lblUndefinedComponents.Name = "lblUndefinedComponents";
            this.lblUndefinedComponents.Size = new System.Drawing.Size(154, 17);
            this.lblUndefinedComponents.TabIndex = 15;
            this.lblUndefinedComponents.Text = "Undefined components";
            // 
            // lblComponentTree
            // 
            this.lblComponentTree.AutoSize = true;
            this.lblComponentTree.Location = new System.Drawing.Point(4, 5);
            this.lblComponentTree.Name = "lblComponentTree";
            this.lblComponentTree.Size = new System.Drawing.Size(109, 17);
            this.lblComponentTree.TabIndex = 13;
            this.lblComponentTree.Text = "Component tree";
            // 
            // lbFailed
            // 
            this.lbFailed.FormattingEnabled = true;
            this.lbFailed.ItemHeight = 16;
            this.lbFailed.Location = new System.Drawing.Point(422, 21);
            this.lbFailed.Name = "lbFailed";
            this.lbFailed.Size = new System.Drawing.Size(366, 148);
            this.lbFailed.Sorted = true;
            this.lbFailed.TabIndex = 16;
            // 
            // tvwComponents
            // 
            this.tvwComponents.HideSelection = false;
            this.tvwComponents.Location = new System.Drawing.Point(5, 21);
            this.tvwComponents.Name = "tvwComponents";
            this.tvwComponents.ShowPlusMinus = false;
            this.tvwComponents.ShowRootLines = false;
            this.tvwComponents.Size = new System.Drawing.Size(387, 148);
            this.tvwComponents.TabIndex = 14;
            // 
            // btnInvoke
            // 
            this.btnInvoke.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Apply;
            this.btnInvoke.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnInvoke.Location = new System.Drawing.Point(6, 244);
            this.btnInvoke.Name = "btnInvoke";
            this.btnInvoke.Size = new System.Drawing.Size(150, 55);
            this.btnInvoke.TabIndex = 23;
            this.btnInvoke.Text = "Invoke...";
            this.btnInvoke.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnInvoke.UseVisualStyleBackColor = true;
            // 
            // lblSelectedDataType
            // 
            this.lblSelectedDataType.AutoSize = true;
            this.lblSelectedDataType.Location = new System.Drawing.Point(419, 201);
            this.lblSelectedDataType.Name = "lblSelectedDataType";
            this.lblSelectedDataType.Size = new System.Drawing.Size(69, 17);
            this.lblSelectedDataType.TabIndex = 21;
            this.lblSelectedDataType.Text = "Data type";
            // 
            // txtSelectedDataType
            // 
            this.txtSelectedDataType.Location = new System.Drawing.Point(422, 217);
            this.txtSelectedDataType.Name = "txtSelectedDataType";
            this.txtSelectedDataType.ReadOnly = true;
            this.txtSelectedDataType.Size = new System.Drawing.Size(308, 22);
            this.txtSelectedDataType.TabIndex = 22;
            // 
            // cboPropertyMethodName
            // 
            this.cboPropertyMethodName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPropertyMethodName.FormattingEnabled = true;
            this.cboPropertyMethodName.Location = new System.Drawing.Point(7, 217);
            this.cboPropertyMethodName.Name = "cboPropertyMethodName";
            this.cboPropertyMethodName.Size = new System.Drawing.Size(381, 24);
            this.cboPropertyMethodName.Sorted = true;
            this.cboPropertyMethodName.TabIndex = 20;
            // 
            // radMethod
            // 
            this.radMethod.AutoSize = true;
            this.radMethod.Location = new System.Drawing.Point(110, 194);
            this.radMethod.Name = "radMethod";
            this.radMethod.Size = new System.Drawing.Size(76, 21);
            this.radMethod.TabIndex = 19;
            this.radMethod.Text = "Method";
            this.radMethod.UseVisualStyleBackColor = true;
            // 
            // radProperty
            // 
            this.radProperty.AutoSize = true;
            this.radProperty.Checked = true;
            this.radProperty.Location = new System.Drawing.Point(7, 194);
            this.radProperty.Name = "radProperty";
            this.radProperty.Size = new System.Drawing.Size(83, 21);
            this.radProperty.TabIndex = 18;
            this.radProperty.TabStop = true;
            this.radProperty.Text = "Property";
            this.radProperty.UseVisualStyleBackColor = true;
            // 
            // ComAdvancedWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(850, 391);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ComAdvancedWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Library FSC - Advanced COM Component";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ImageList ilComponents;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblDataTypeWarning;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblInvokeHint;
        private System.Windows.Forms.Label lblUndefinedComponents;
        private System.Windows.Forms.Label lblComponentTree;
        private System.Windows.Forms.ListBox lbFailed;
        private System.Windows.Forms.TreeView tvwComponents;
        private System.Windows.Forms.Button btnInvoke;
        private System.Windows.Forms.Label lblSelectedDataType;
        private System.Windows.Forms.TextBox txtSelectedDataType;
        private System.Windows.Forms.ComboBox cboPropertyMethodName;
        private System.Windows.Forms.RadioButton radMethod;
        private System.Windows.Forms.RadioButton radProperty;
    }
}
