namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
	partial class DefineStruct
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
			this.pnlStruct = new System.Windows.Forms.Panel();
			this.chkWriteDefinition = new System.Windows.Forms.CheckBox();
			this.btnNewMember = new System.Windows.Forms.Button();
			this.btnDeleteMember = new System.Windows.Forms.Button();
			this.gvMembers = new System.Windows.Forms.DataGridView();
			this.lblPropMethArguments = new System.Windows.Forms.Label();
			this.txtStructName = new System.Windows.Forms.TextBox();
			this.lblComponentName = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnGenerateCode = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParsePrototype = new System.Windows.Forms.Button();
			this.pnlStruct.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gvMembers)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlStruct
			// 
			this.pnlStruct.Controls.Add(this.chkWriteDefinition);
			this.pnlStruct.Controls.Add(this.btnNewMember);
			this.pnlStruct.Controls.Add(this.btnDeleteMember);
			this.pnlStruct.Controls.Add(this.gvMembers);
			this.pnlStruct.Controls.Add(this.lblPropMethArguments);
			this.pnlStruct.Controls.Add(this.txtStructName);
			this.pnlStruct.Controls.Add(this.lblComponentName);
			this.pnlStruct.Location = new System.Drawing.Point(12, 12);
			this.pnlStruct.Name = "pnlStruct";
			this.pnlStruct.Size = new System.Drawing.Size(452, 242);
			this.pnlStruct.TabIndex = 0;
			// 
			// chkWriteDefinition
			// 
			this.chkWriteDefinition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkWriteDefinition.AutoSize = true;
			this.chkWriteDefinition.Location = new System.Drawing.Point(321, 19);
			this.chkWriteDefinition.Name = "chkWriteDefinition";
			this.chkWriteDefinition.Size = new System.Drawing.Size(124, 17);
			this.chkWriteDefinition.TabIndex = 2;
			this.chkWriteDefinition.Text = "Write to definition file";
			this.chkWriteDefinition.UseVisualStyleBackColor = true;
			// 
			// btnNewMember
			// 
			this.btnNewMember.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Add16x16;
			this.btnNewMember.Location = new System.Drawing.Point(393, 46);
			this.btnNewMember.Name = "btnNewMember";
			this.btnNewMember.Size = new System.Drawing.Size(25, 21);
			this.btnNewMember.TabIndex = 4;
			this.btnNewMember.UseVisualStyleBackColor = true;
			// 
			// btnDeleteMember
			// 
			this.btnDeleteMember.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.delete16x16;
			this.btnDeleteMember.Location = new System.Drawing.Point(420, 46);
			this.btnDeleteMember.Name = "btnDeleteMember";
			this.btnDeleteMember.Size = new System.Drawing.Size(25, 21);
			this.btnDeleteMember.TabIndex = 5;
			this.btnDeleteMember.UseVisualStyleBackColor = true;
			// 
			// gvMembers
			// 
			this.gvMembers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gvMembers.Location = new System.Drawing.Point(6, 70);
			this.gvMembers.Name = "gvMembers";
			this.gvMembers.Size = new System.Drawing.Size(439, 165);
			this.gvMembers.TabIndex = 6;
			// 
			// lblPropMethArguments
			// 
			this.lblPropMethArguments.AutoSize = true;
			this.lblPropMethArguments.Location = new System.Drawing.Point(3, 54);
			this.lblPropMethArguments.Name = "lblPropMethArguments";
			this.lblPropMethArguments.Size = new System.Drawing.Size(50, 13);
			this.lblPropMethArguments.TabIndex = 3;
			this.lblPropMethArguments.Text = "Members";
			// 
			// txtStructName
			// 
			this.txtStructName.Location = new System.Drawing.Point(6, 19);
			this.txtStructName.Name = "txtStructName";
			this.txtStructName.Size = new System.Drawing.Size(192, 20);
			this.txtStructName.TabIndex = 1;
			// 
			// lblComponentName
			// 
			this.lblComponentName.AutoSize = true;
			this.lblComponentName.Location = new System.Drawing.Point(3, 3);
			this.lblComponentName.Name = "lblComponentName";
			this.lblComponentName.Size = new System.Drawing.Size(64, 13);
			this.lblComponentName.TabIndex = 0;
			this.lblComponentName.Text = "Struct name";
			// 
			// btnOK
			// 
			this.btnOK.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
			this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnOK.Location = new System.Drawing.Point(308, 260);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 55);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnGenerateCode
			// 
			this.btnGenerateCode.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.procedure;
			this.btnGenerateCode.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnGenerateCode.Location = new System.Drawing.Point(12, 260);
			this.btnGenerateCode.Name = "btnGenerateCode";
			this.btnGenerateCode.Size = new System.Drawing.Size(110, 55);
			this.btnGenerateCode.TabIndex = 1;
			this.btnGenerateCode.Text = "Generate Code";
			this.btnGenerateCode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnGenerateCode.UseVisualStyleBackColor = true;
			this.btnGenerateCode.Visible = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnCancel.Location = new System.Drawing.Point(389, 260);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 55);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnParsePrototype
			// 
			this.btnParsePrototype.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.extract;
			this.btnParsePrototype.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnParsePrototype.Location = new System.Drawing.Point(128, 260);
			this.btnParsePrototype.Name = "btnParsePrototype";
			this.btnParsePrototype.Size = new System.Drawing.Size(100, 55);
			this.btnParsePrototype.TabIndex = 2;
			this.btnParsePrototype.Text = "Parse Prototype...";
			this.btnParsePrototype.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnParsePrototype.UseVisualStyleBackColor = true;
			this.btnParsePrototype.Visible = false;
			// 
			// DefineStruct
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(473, 320);
			this.ControlBox = false;
			this.Controls.Add(this.pnlStruct);
			this.Controls.Add(this.btnGenerateCode);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnParsePrototype);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DefineStruct";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Library FSC - Struct Definition";
			this.pnlStruct.ResumeLayout(false);
			this.pnlStruct.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gvMembers)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnGenerateCode;
		private System.Windows.Forms.Panel pnlStruct;
		private System.Windows.Forms.Button btnNewMember;
		private System.Windows.Forms.Button btnDeleteMember;
		private System.Windows.Forms.DataGridView gvMembers;
		private System.Windows.Forms.Label lblPropMethArguments;
		private System.Windows.Forms.Button btnParsePrototype;
		private System.Windows.Forms.TextBox txtStructName;
		private System.Windows.Forms.Label lblComponentName;
		private System.Windows.Forms.CheckBox chkWriteDefinition;
	}
}
