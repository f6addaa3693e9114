namespace Selmetra.Metcal.Editor.Project
{
    partial class METCALOptionsControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbSaveProcAfterHeaderChange = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            //
            // cbSaveProcAfterHeaderChange
            //
            this.cbSaveProcAfterHeaderChange.AutoSize = true;
            this.cbSaveProcAfterHeaderChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbSaveProcAfterHeaderChange.Location = new System.Drawing.Point(3, 3);
            this.cbSaveProcAfterHeaderChange.Name = "cbSaveProcAfterHeaderChange";
            this.cbSaveProcAfterHeaderChange.Size = new System.Drawing.Size(326, 17);
            this.cbSaveProcAfterHeaderChange.TabIndex = 2;
            this.cbSaveProcAfterHeaderChange.Text = "Only save procedure source when INSTRUMENT lines change";
            this.cbSaveProcAfterHeaderChange.UseVisualStyleBackColor = true;
            this.cbSaveProcAfterHeaderChange.CheckedChanged += new System.EventHandler(this.cbSaveProcAfterHeaderChange_CheckedChanged);
            //
            // METCALOptionsControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbSaveProcAfterHeaderChange);
            this.Name = "METCALOptionsControl";
            this.Size = new System.Drawing.Size(500, 385);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox cbSaveProcAfterHeaderChange;
    }
}
