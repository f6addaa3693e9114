namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    partial class SelectNode
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnUseNeither;
        private System.Windows.Forms.Button btnUsePrimaryNode;
        private System.Windows.Forms.Button btnUseSecondaryNode;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.SplitContainer splitContainerNodes;
        private SyncTextBox txtPrimaryNode;
        private SyncTextBox txtSecondaryNode;

        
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
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnUseSecondaryNode = new System.Windows.Forms.Button();
            this.btnUseNeither = new System.Windows.Forms.Button();
            this.btnUsePrimaryNode = new System.Windows.Forms.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.splitContainerNodes = new System.Windows.Forms.SplitContainer();
            this.txtPrimaryNode = new Selmetra.Calibration.Metcal.Fsc.Wizard.SyncTextBox();
            this.txtSecondaryNode = new Selmetra.Calibration.Metcal.Fsc.Wizard.SyncTextBox();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerNodes)).BeginInit();
            this.splitContainerNodes.Panel1.SuspendLayout();
            this.splitContainerNodes.Panel2.SuspendLayout();
            this.splitContainerNodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnUseSecondaryNode);
            this.pnlBottom.Controls.Add(this.btnUseNeither);
            this.pnlBottom.Controls.Add(this.btnUsePrimaryNode);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 425);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(742, 63);
            this.pnlBottom.TabIndex = 0;
            // 
            // btnUseSecondaryNode
            // 
            this.btnUseSecondaryNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUseSecondaryNode.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
            this.btnUseSecondaryNode.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnUseSecondaryNode.Location = new System.Drawing.Point(575, 3);
            this.btnUseSecondaryNode.Name = "btnUseSecondaryNode";
            this.btnUseSecondaryNode.Size = new System.Drawing.Size(155, 55);
            this.btnUseSecondaryNode.TabIndex = 10;
            this.btnUseSecondaryNode.Text = "Use Project Definition";
            this.btnUseSecondaryNode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnUseSecondaryNode.UseVisualStyleBackColor = true;
            this.btnUseSecondaryNode.Click += new System.EventHandler(this.btnUseSecondaryNode_Click);
            // 
            // btnUseNeither
            // 
            this.btnUseNeither.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnUseNeither.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnUseNeither.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnUseNeither.Location = new System.Drawing.Point(294, 3);
            this.btnUseNeither.Name = "btnUseNeither";
            this.btnUseNeither.Size = new System.Drawing.Size(155, 55);
            this.btnUseNeither.TabIndex = 9;
            this.btnUseNeither.Text = "Don\'t Use Either";
            this.btnUseNeither.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnUseNeither.UseVisualStyleBackColor = true;
            this.btnUseNeither.Visible = false;
            this.btnUseNeither.Click += new System.EventHandler(this.btnUseNeither_Click);
            // 
            // btnUsePrimaryNode
            // 
            this.btnUsePrimaryNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUsePrimaryNode.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
            this.btnUsePrimaryNode.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnUsePrimaryNode.Location = new System.Drawing.Point(12, 3);
            this.btnUsePrimaryNode.Name = "btnUsePrimaryNode";
            this.btnUsePrimaryNode.Size = new System.Drawing.Size(155, 55);
            this.btnUsePrimaryNode.TabIndex = 8;
            this.btnUsePrimaryNode.Text = "Use Workstation Definition";
            this.btnUsePrimaryNode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnUsePrimaryNode.UseVisualStyleBackColor = true;
            this.btnUsePrimaryNode.Click += new System.EventHandler(this.btnUsePrimaryNode_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblInstructions);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(742, 50);
            this.pnlTop.TabIndex = 2;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(11, 8);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(608, 13);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "The definition files being merged contain different definitions for the same item" +
    ". Select the definition to include in the merged file. ";
            // 
            // splitContainerNodes
            // 
            this.splitContainerNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerNodes.Location = new System.Drawing.Point(0, 50);
            this.splitContainerNodes.Name = "splitContainerNodes";
            // 
            // splitContainerNodes.Panel1
            // 
            this.splitContainerNodes.Panel1.Controls.Add(this.txtPrimaryNode);
            // 
            // splitContainerNodes.Panel2
            // 
            this.splitContainerNodes.Panel2.Controls.Add(this.txtSecondaryNode);
            this.splitContainerNodes.Size = new System.Drawing.Size(742, 375);
            this.splitContainerNodes.SplitterDistance = 371;
            this.splitContainerNodes.TabIndex = 3;
            // 
            // txtPrimaryNode
            // 
            this.txtPrimaryNode.Buddy = this.txtSecondaryNode;
            this.txtPrimaryNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPrimaryNode.Location = new System.Drawing.Point(0, 0);
            this.txtPrimaryNode.Multiline = true;
            this.txtPrimaryNode.Name = "txtPrimaryNode";
            this.txtPrimaryNode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtPrimaryNode.Size = new System.Drawing.Size(371, 375);
            this.txtPrimaryNode.TabIndex = 0;
            this.txtPrimaryNode.WordWrap = false;
            // 
            // txtSecondaryNode
            // 
            this.txtSecondaryNode.Buddy = this.txtPrimaryNode;
            this.txtSecondaryNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSecondaryNode.Location = new System.Drawing.Point(0, 0);
            this.txtSecondaryNode.Multiline = true;
            this.txtSecondaryNode.Name = "txtSecondaryNode";
            this.txtSecondaryNode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSecondaryNode.Size = new System.Drawing.Size(367, 375);
            this.txtSecondaryNode.TabIndex = 0;
            this.txtSecondaryNode.WordWrap = false;
            // 
            // SelectNode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 488);
            this.Controls.Add(this.splitContainerNodes);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(520, 250);
            this.Name = "SelectNode";
            this.Text = "Select Definition To Use";
            this.pnlBottom.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.splitContainerNodes.Panel1.ResumeLayout(false);
            this.splitContainerNodes.Panel1.PerformLayout();
            this.splitContainerNodes.Panel2.ResumeLayout(false);
            this.splitContainerNodes.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerNodes)).EndInit();
            this.splitContainerNodes.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
