namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    partial class SelectStruct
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
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.pnlSelectComponent = new System.Windows.Forms.Panel();
            this.cbExistingStructs = new System.Windows.Forms.ComboBox();
            this.radExistingStruct = new System.Windows.Forms.RadioButton();
            this.radNewStruct = new System.Windows.Forms.RadioButton();
            this.lblSelectStruct = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlStep3.SuspendLayout();
            this.pnlSelectComponent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep3
            // 
            this.pnlStep3.Controls.Add(this.pnlSelectComponent);
            this.pnlStep3.Controls.Add(this.lblSelectStruct);
            this.pnlStep3.Location = new System.Drawing.Point(12, 12);
            this.pnlStep3.Name = "pnlStep3";
            this.pnlStep3.Size = new System.Drawing.Size(460, 138);
            this.pnlStep3.TabIndex = 0;
            // 
            // pnlSelectComponent
            // 
            this.pnlSelectComponent.Controls.Add(this.cbExistingStructs);
            this.pnlSelectComponent.Controls.Add(this.radExistingStruct);
            this.pnlSelectComponent.Controls.Add(this.radNewStruct);
            this.pnlSelectComponent.Location = new System.Drawing.Point(7, 47);
            this.pnlSelectComponent.Name = "pnlSelectComponent";
            this.pnlSelectComponent.Size = new System.Drawing.Size(448, 86);
            this.pnlSelectComponent.TabIndex = 1;
            // 
            // cbExistingStructs
            // 
            this.cbExistingStructs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExistingStructs.Enabled = false;
            this.cbExistingStructs.FormattingEnabled = true;
            this.cbExistingStructs.Location = new System.Drawing.Point(21, 49);
            this.cbExistingStructs.Name = "cbExistingStructs";
            this.cbExistingStructs.Size = new System.Drawing.Size(424, 21);
            this.cbExistingStructs.TabIndex = 2;
            // 
            // radExistingStruct
            // 
            this.radExistingStruct.AutoSize = true;
            this.radExistingStruct.Location = new System.Drawing.Point(3, 26);
            this.radExistingStruct.Name = "radExistingStruct";
            this.radExistingStruct.Size = new System.Drawing.Size(171, 17);
            this.radExistingStruct.TabIndex = 1;
            this.radExistingStruct.Text = "Use an existing struct definition";
            this.radExistingStruct.UseVisualStyleBackColor = true;
            // 
            // radNewStruct
            // 
            this.radNewStruct.AutoSize = true;
            this.radNewStruct.Checked = true;
            this.radNewStruct.Location = new System.Drawing.Point(3, 3);
            this.radNewStruct.Name = "radNewStruct";
            this.radNewStruct.Size = new System.Drawing.Size(162, 17);
            this.radNewStruct.TabIndex = 0;
            this.radNewStruct.TabStop = true;
            this.radNewStruct.Text = "Create a new struct definition";
            this.radNewStruct.UseVisualStyleBackColor = true;
            // 
            // lblSelectStruct
            // 
            this.lblSelectStruct.Location = new System.Drawing.Point(3, 6);
            this.lblSelectStruct.Name = "lblSelectStruct";
            this.lblSelectStruct.Size = new System.Drawing.Size(449, 38);
            this.lblSelectStruct.TabIndex = 0;
            this.lblSelectStruct.Text = "Select the struct definition to work with.";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(247, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 55);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOK.Location = new System.Drawing.Point(166, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 55);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // SelectStruct
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(479, 217);
            this.ControlBox = false;
            this.Controls.Add(this.pnlStep3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectStruct";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Library FSC - Select Struct";
            this.pnlStep3.ResumeLayout(false);
            this.pnlSelectComponent.ResumeLayout(false);
            this.pnlSelectComponent.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlStep3;
        private System.Windows.Forms.Panel pnlSelectComponent;
        private System.Windows.Forms.ComboBox cbExistingStructs;
        private System.Windows.Forms.RadioButton radExistingStruct;
        private System.Windows.Forms.RadioButton radNewStruct;
        private System.Windows.Forms.Label lblSelectStruct;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
