namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    partial class ManualWizard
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selmetra.Calibration.Metcal.Fsc.Wizard.ManualWizard));
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.btnGetExportedFunctions = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.radMethod = new System.Windows.Forms.RadioButton();
            this.radProperty = new System.Windows.Forms.RadioButton();
            this.pnlPropMeth = new System.Windows.Forms.Panel();
            this.btnPropMethDelete = new System.Windows.Forms.Button();
            this.btnPropMethNewArgument = new System.Windows.Forms.Button();
            this.btnPropMethDeleteArgument = new System.Windows.Forms.Button();
            this.cbPropMethDataType = new System.Windows.Forms.ComboBox();
            this.chkPropMethIsEnum = new System.Windows.Forms.CheckBox();
            this.chkPropCanWrite = new System.Windows.Forms.CheckBox();
            this.chkPropCanRead = new System.Windows.Forms.CheckBox();
            this.btnPropMethNew = new System.Windows.Forms.Button();
            this.lblPropMethSelect = new System.Windows.Forms.Label();
            this.cbPropMethSelection = new System.Windows.Forms.ComboBox();
            this.gvPropMethArguments = new System.Windows.Forms.DataGridView();
            this.lblPropMethArguments = new System.Windows.Forms.Label();
            this.lblPropMethDataType = new System.Windows.Forms.Label();
            this.txtPropMethName = new System.Windows.Forms.TextBox();
            this.lblPropMethName = new System.Windows.Forms.Label();
            this.btnDefineStructs = new System.Windows.Forms.Button();
            this.tvComponent = new System.Windows.Forms.TreeView();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblComponentDescription = new System.Windows.Forms.Label();
            this.txtAlias = new System.Windows.Forms.TextBox();
            this.lblComponentAlias = new System.Windows.Forms.Label();
            this.txtComponentName = new System.Windows.Forms.TextBox();
            this.lblComponentName = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblDataType = new System.Windows.Forms.Label();
            this.lblDataTypeName = new System.Windows.Forms.Label();
            this.pnlStep2.SuspendLayout();
            this.pnlPropMeth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvPropMethArguments)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.btnGetExportedFunctions);
            this.pnlStep2.Controls.Add(this.btnBrowse);
            this.pnlStep2.Controls.Add(this.radMethod);
            this.pnlStep2.Controls.Add(this.radProperty);
            this.pnlStep2.Controls.Add(this.pnlPropMeth);
            this.pnlStep2.Controls.Add(this.btnDefineStructs);
            this.pnlStep2.Controls.Add(this.tvComponent);
            this.pnlStep2.Controls.Add(this.txtDescription);
            this.pnlStep2.Controls.Add(this.lblComponentDescription);
            this.pnlStep2.Controls.Add(this.txtAlias);
            this.pnlStep2.Controls.Add(this.lblComponentAlias);
            this.pnlStep2.Controls.Add(this.txtComponentName);
            this.pnlStep2.Controls.Add(this.lblComponentName);
            this.pnlStep2.Location = new System.Drawing.Point(12, 12);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(837, 408);
            this.pnlStep2.TabIndex = 0;
            // 
            // btnGetExportedFunctions
            // 
            this.btnGetExportedFunctions.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.import;
            this.btnGetExportedFunctions.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnGetExportedFunctions.Location = new System.Drawing.Point(238, 93);
            this.btnGetExportedFunctions.Name = "btnGetExportedFunctions";
            this.btnGetExportedFunctions.Size = new System.Drawing.Size(156, 55);
            this.btnGetExportedFunctions.TabIndex = 7;
            this.btnGetExportedFunctions.Text = "Get Exported Functions...";
            this.btnGetExportedFunctions.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnGetExportedFunctions.UseVisualStyleBackColor = true;
            this.btnGetExportedFunctions.Visible = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.find16x16;
            this.btnBrowse.Location = new System.Drawing.Point(429, 27);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(25, 21);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Visible = false;
            // 
            // radMethod
            // 
            this.radMethod.AutoSize = true;
            this.radMethod.Location = new System.Drawing.Point(112, 129);
            this.radMethod.Name = "radMethod";
            this.radMethod.Size = new System.Drawing.Size(83, 21);
            this.radMethod.TabIndex = 10;
            this.radMethod.TabStop = true;
            this.radMethod.Text = "Methods";
            this.radMethod.UseVisualStyleBackColor = true;
            // 
            // radProperty
            // 
            this.radProperty.AutoSize = true;
            this.radProperty.Location = new System.Drawing.Point(7, 129);
            this.radProperty.Name = "radProperty";
            this.radProperty.Size = new System.Drawing.Size(94, 21);
            this.radProperty.TabIndex = 9;
            this.radProperty.TabStop = true;
            this.radProperty.Text = "Properties";
            this.radProperty.UseVisualStyleBackColor = true;
            // 
            // pnlPropMeth
            // 
            this.pnlPropMeth.Controls.Add(this.btnPropMethDelete);
            this.pnlPropMeth.Controls.Add(this.btnPropMethNewArgument);
            this.pnlPropMeth.Controls.Add(this.btnPropMethDeleteArgument);
            this.pnlPropMeth.Controls.Add(this.cbPropMethDataType);
            this.pnlPropMeth.Controls.Add(this.chkPropMethIsEnum);
            this.pnlPropMeth.Controls.Add(this.chkPropCanWrite);
            this.pnlPropMeth.Controls.Add(this.chkPropCanRead);
            this.pnlPropMeth.Controls.Add(this.btnPropMethNew);
            this.pnlPropMeth.Controls.Add(this.lblPropMethSelect);
            this.pnlPropMeth.Controls.Add(this.cbPropMethSelection);
            this.pnlPropMeth.Controls.Add(this.gvPropMethArguments);
            this.pnlPropMeth.Controls.Add(this.lblPropMethArguments);
            this.pnlPropMeth.Controls.Add(this.lblPropMethDataType);
            this.pnlPropMeth.Controls.Add(this.txtPropMethName);
            this.pnlPropMeth.Controls.Add(this.lblPropMethName);
            this.pnlPropMeth.Location = new System.Drawing.Point(6, 154);
            this.pnlPropMeth.Name = "pnlPropMeth";
            this.pnlPropMeth.Size = new System.Drawing.Size(512, 251);
            this.pnlPropMeth.TabIndex = 11;
            // 
            // btnPropMethDelete
            // 
            this.btnPropMethDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnPropMethDelete.Image")));
            this.btnPropMethDelete.Location = new System.Drawing.Point(420, 16);
            this.btnPropMethDelete.Name = "btnPropMethDelete";
            this.btnPropMethDelete.Size = new System.Drawing.Size(25, 21);
            this.btnPropMethDelete.TabIndex = 3;
            this.btnPropMethDelete.UseVisualStyleBackColor = true;
            // 
            // btnPropMethNewArgument
            // 
            this.btnPropMethNewArgument.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Add16x16;
            this.btnPropMethNewArgument.Location = new System.Drawing.Point(445, 104);
            this.btnPropMethNewArgument.Name = "btnPropMethNewArgument";
            this.btnPropMethNewArgument.Size = new System.Drawing.Size(25, 21);
            this.btnPropMethNewArgument.TabIndex = 12;
            this.btnPropMethNewArgument.UseVisualStyleBackColor = true;
            // 
            // btnPropMethDeleteArgument
            // 
            this.btnPropMethDeleteArgument.Image = ((System.Drawing.Image)(resources.GetObject("btnPropMethDeleteArgument.Image")));
            this.btnPropMethDeleteArgument.Location = new System.Drawing.Point(472, 104);
            this.btnPropMethDeleteArgument.Name = "btnPropMethDeleteArgument";
            this.btnPropMethDeleteArgument.Size = new System.Drawing.Size(25, 21);
            this.btnPropMethDeleteArgument.TabIndex = 13;
            this.btnPropMethDeleteArgument.UseVisualStyleBackColor = true;
            // 
            // cbPropMethDataType
            // 
            this.cbPropMethDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPropMethDataType.FormattingEnabled = true;
            this.cbPropMethDataType.Location = new System.Drawing.Point(270, 57);
            this.cbPropMethDataType.MaxDropDownItems = 30;
            this.cbPropMethDataType.Name = "cbPropMethDataType";
            this.cbPropMethDataType.Size = new System.Drawing.Size(227, 24);
            this.cbPropMethDataType.Sorted = true;
            this.cbPropMethDataType.TabIndex = 7;
            // 
            // chkPropMethIsEnum
            // 
            this.chkPropMethIsEnum.AutoSize = true;
            this.chkPropMethIsEnum.Location = new System.Drawing.Point(270, 79);
            this.chkPropMethIsEnum.Name = "chkPropMethIsEnum";
            this.chkPropMethIsEnum.Size = new System.Drawing.Size(237, 21);
            this.chkPropMethIsEnum.TabIndex = 8;
            this.chkPropMethIsEnum.Text = "This data type is an enumeration";
            this.chkPropMethIsEnum.UseVisualStyleBackColor = true;
            // 
            // chkPropCanWrite
            // 
            this.chkPropCanWrite.AutoSize = true;
            this.chkPropCanWrite.Location = new System.Drawing.Point(120, 79);
            this.chkPropCanWrite.Name = "chkPropCanWrite";
            this.chkPropCanWrite.Size = new System.Drawing.Size(92, 21);
            this.chkPropCanWrite.TabIndex = 10;
            this.chkPropCanWrite.Text = "Can Write";
            this.chkPropCanWrite.UseVisualStyleBackColor = true;
            // 
            // chkPropCanRead
            // 
            this.chkPropCanRead.AutoSize = true;
            this.chkPropCanRead.Location = new System.Drawing.Point(6, 79);
            this.chkPropCanRead.Name = "chkPropCanRead";
            this.chkPropCanRead.Size = new System.Drawing.Size(93, 21);
            this.chkPropCanRead.TabIndex = 9;
            this.chkPropCanRead.Text = "Can Read";
            this.chkPropCanRead.UseVisualStyleBackColor = true;
            // 
            // btnPropMethNew
            // 
            this.btnPropMethNew.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Add16x16;
            this.btnPropMethNew.Location = new System.Drawing.Point(394, 16);
            this.btnPropMethNew.Name = "btnPropMethNew";
            this.btnPropMethNew.Size = new System.Drawing.Size(25, 21);
            this.btnPropMethNew.TabIndex = 2;
            this.btnPropMethNew.UseVisualStyleBackColor = true;
            // 
            // lblPropMethSelect
            // 
            this.lblPropMethSelect.AutoSize = true;
            this.lblPropMethSelect.Location = new System.Drawing.Point(3, 1);
            this.lblPropMethSelect.Name = "lblPropMethSelect";
            this.lblPropMethSelect.Size = new System.Drawing.Size(116, 17);
            this.lblPropMethSelect.TabIndex = 0;
            this.lblPropMethSelect.Text = "Select a property";
            // 
            // cbPropMethSelection
            // 
            this.cbPropMethSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPropMethSelection.FormattingEnabled = true;
            this.cbPropMethSelection.Location = new System.Drawing.Point(6, 17);
            this.cbPropMethSelection.Name = "cbPropMethSelection";
            this.cbPropMethSelection.Size = new System.Drawing.Size(382, 24);
            this.cbPropMethSelection.Sorted = true;
            this.cbPropMethSelection.TabIndex = 1;
            // 
            // gvPropMethArguments
            // 
            this.gvPropMethArguments.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvPropMethArguments.Location = new System.Drawing.Point(3, 124);
            this.gvPropMethArguments.Name = "gvPropMethArguments";
            this.gvPropMethArguments.Size = new System.Drawing.Size(491, 123);
            this.gvPropMethArguments.TabIndex = 15;
            // 
            // lblPropMethArguments
            // 
            this.lblPropMethArguments.AutoSize = true;
            this.lblPropMethArguments.Location = new System.Drawing.Point(3, 104);
            this.lblPropMethArguments.Name = "lblPropMethArguments";
            this.lblPropMethArguments.Size = new System.Drawing.Size(76, 17);
            this.lblPropMethArguments.TabIndex = 14;
            this.lblPropMethArguments.Text = "Arguments";
            // 
            // lblPropMethDataType
            // 
            this.lblPropMethDataType.AutoSize = true;
            this.lblPropMethDataType.Location = new System.Drawing.Point(271, 41);
            this.lblPropMethDataType.Name = "lblPropMethDataType";
            this.lblPropMethDataType.Size = new System.Drawing.Size(69, 17);
            this.lblPropMethDataType.TabIndex = 6;
            this.lblPropMethDataType.Text = "Data type";
            // 
            // txtPropMethName
            // 
            this.txtPropMethName.Location = new System.Drawing.Point(6, 57);
            this.txtPropMethName.Name = "txtPropMethName";
            this.txtPropMethName.Size = new System.Drawing.Size(206, 22);
            this.txtPropMethName.TabIndex = 5;
            // 
            // lblPropMethName
            // 
            this.lblPropMethName.AutoSize = true;
            this.lblPropMethName.Location = new System.Drawing.Point(3, 41);
            this.lblPropMethName.Name = "lblPropMethName";
            this.lblPropMethName.Size = new System.Drawing.Size(101, 17);
            this.lblPropMethName.TabIndex = 4;
            this.lblPropMethName.Text = "Property name";
            // 
            // btnDefineStructs
            // 
            this.btnDefineStructs.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.tree;
            this.btnDefineStructs.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnDefineStructs.Location = new System.Drawing.Point(405, 93);
            this.btnDefineStructs.Name = "btnDefineStructs";
            this.btnDefineStructs.Size = new System.Drawing.Size(108, 55);
            this.btnDefineStructs.TabIndex = 8;
            this.btnDefineStructs.Text = "Define Structs...";
            this.btnDefineStructs.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnDefineStructs.UseVisualStyleBackColor = true;
            this.btnDefineStructs.Visible = false;
            // 
            // tvComponent
            // 
            this.tvComponent.HideSelection = false;
            this.tvComponent.Location = new System.Drawing.Point(524, 8);
            this.tvComponent.Name = "tvComponent";
            this.tvComponent.Size = new System.Drawing.Size(297, 393);
            this.tvComponent.TabIndex = 12;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(6, 67);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(507, 22);
            this.txtDescription.TabIndex = 6;
            // 
            // lblComponentDescription
            // 
            this.lblComponentDescription.AutoSize = true;
            this.lblComponentDescription.Location = new System.Drawing.Point(3, 51);
            this.lblComponentDescription.Name = "lblComponentDescription";
            this.lblComponentDescription.Size = new System.Drawing.Size(143, 17);
            this.lblComponentDescription.TabIndex = 5;
            this.lblComponentDescription.Text = "Description (optional)";
            // 
            // txtAlias
            // 
            this.txtAlias.Location = new System.Drawing.Point(339, 27);
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.Size = new System.Drawing.Size(174, 22);
            this.txtAlias.TabIndex = 3;
            // 
            // lblComponentAlias
            // 
            this.lblComponentAlias.AutoSize = true;
            this.lblComponentAlias.Location = new System.Drawing.Point(336, 11);
            this.lblComponentAlias.Name = "lblComponentAlias";
            this.lblComponentAlias.Size = new System.Drawing.Size(102, 17);
            this.lblComponentAlias.TabIndex = 2;
            this.lblComponentAlias.Text = "Alias (optional)";
            // 
            // txtComponentName
            // 
            this.txtComponentName.Location = new System.Drawing.Point(6, 28);
            this.txtComponentName.Name = "txtComponentName";
            this.txtComponentName.Size = new System.Drawing.Size(268, 22);
            this.txtComponentName.TabIndex = 1;
            // 
            // lblComponentName
            // 
            this.lblComponentName.AutoSize = true;
            this.lblComponentName.Location = new System.Drawing.Point(3, 12);
            this.lblComponentName.Name = "lblComponentName";
            this.lblComponentName.Size = new System.Drawing.Size(152, 17);
            this.lblComponentName.TabIndex = 0;
            this.lblComponentName.Text = "COM component name";
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Location = new System.Drawing.Point(21, 440);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(585, 52);
            this.lblWarning.TabIndex = 4;
            this.lblWarning.Text = "Warning";
            this.lblWarning.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOK.Location = new System.Drawing.Point(612, 437);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 55);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(693, 437);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 55);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Apply;
            this.btnApply.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnApply.Location = new System.Drawing.Point(774, 437);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 55);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // lblDataType
            // 
            this.lblDataType.AutoSize = true;
            this.lblDataType.Location = new System.Drawing.Point(21, 423);
            this.lblDataType.Name = "lblDataType";
            this.lblDataType.Size = new System.Drawing.Size(79, 17);
            this.lblDataType.TabIndex = 5;
            this.lblDataType.Text = "<datatype>";
            this.lblDataType.Visible = false;
            // 
            // lblDataTypeName
            // 
            this.lblDataTypeName.AutoSize = true;
            this.lblDataTypeName.Location = new System.Drawing.Point(259, 423);
            this.lblDataTypeName.Name = "lblDataTypeName";
            this.lblDataTypeName.Size = new System.Drawing.Size(114, 17);
            this.lblDataTypeName.TabIndex = 6;
            this.lblDataTypeName.Text = "<datatypename>";
            this.lblDataTypeName.Visible = false;
            // 
            // ManualWizard
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(861, 493);
            this.ControlBox = false;
            this.Controls.Add(this.lblDataTypeName);
            this.Controls.Add(this.lblDataType);
            this.Controls.Add(this.pnlStep2);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ManualWizard";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Library FSC - Manual Component Definition";
            this.pnlStep2.ResumeLayout(false);
            this.pnlStep2.PerformLayout();
            this.pnlPropMeth.ResumeLayout(false);
            this.pnlPropMeth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvPropMethArguments)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Panel pnlPropMeth;
        private System.Windows.Forms.DataGridView gvPropMethArguments;
        private System.Windows.Forms.Label lblPropMethArguments;
        private System.Windows.Forms.Label lblPropMethDataType;
        private System.Windows.Forms.TextBox txtPropMethName;
        private System.Windows.Forms.Label lblPropMethName;
        private System.Windows.Forms.Button btnDefineStructs;
        private System.Windows.Forms.TreeView tvComponent;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblComponentDescription;
        private System.Windows.Forms.TextBox txtAlias;
        private System.Windows.Forms.Label lblComponentAlias;
        private System.Windows.Forms.TextBox txtComponentName;
        private System.Windows.Forms.Label lblComponentName;
        private System.Windows.Forms.RadioButton radMethod;
        private System.Windows.Forms.RadioButton radProperty;
        private System.Windows.Forms.Label lblPropMethSelect;
        private System.Windows.Forms.ComboBox cbPropMethSelection;
        private System.Windows.Forms.Button btnPropMethNew;
        private System.Windows.Forms.CheckBox chkPropCanWrite;
        private System.Windows.Forms.CheckBox chkPropCanRead;
        private System.Windows.Forms.CheckBox chkPropMethIsEnum;
        private System.Windows.Forms.ComboBox cbPropMethDataType;
        private System.Windows.Forms.Button btnPropMethNewArgument;
        private System.Windows.Forms.Button btnPropMethDeleteArgument;
        private System.Windows.Forms.Button btnPropMethDelete;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnGetExportedFunctions;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.Label lblDataType;
        private System.Windows.Forms.Label lblDataTypeName;
    }
}
