/*
 * Shows a modal list of validation messages under an instruction line and reports the user's
 * answer through DialogResult: OK to go ahead despite the issues, Cancel to back out. All three
 * constructors funnel into the main one. That constructor binds the messages, fills in default
 * instructions that mention Cancel only when the Cancel button is shown, and re-centres OK when
 * Cancel is hidden.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class ValidationIssues : Form
    {
        //  Default instructions for the dialog
        private const string _defaultInstructions = "The following validation issues were detected. Click OK to write the current " +
            "definition anyway{0}.";
        //  Cancel button instructions appended to the default instructions (formatted version)
        private const string _cancelInstructions = ", or click Cancel to resolve these issues";

        /// <summary>
        /// An empty instructions string selects the default text, and any other text is shown as
        /// given. With showCancelButton false, the default sentence ends at "anyway" because the
        /// cancel clause is formatted in as an empty string.
        /// </summary>
        public ValidationIssues(List<string> errors, string instructions, bool showCancelButton)
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent because the buttons must already
            // exist.
            SetupEventHandlers();

            lbValidationErrors.DataSource = errors;
            if (instructions.Equals(string.Empty))
            {
                instructions = string.Format(_defaultInstructions, showCancelButton ? _cancelInstructions : string.Empty);
            }
            lblInstructions.Text = instructions;

            if (!showCancelButton)
            {
                btnCancel.Visible = false;
                // Centres OK on the form's outer Width using integer halves. For example, a
                // 480-wide form places the 75-wide button at 240 - 37 = 203.
                btnOK.Left = this.Width / 2 - btnOK.Width / 2;
            }
        }

        /// <summary>
        /// Always shows the Cancel button and the default text that includes the cancel clause.
        /// </summary>
        public ValidationIssues(List<string> errors) : this(errors, string.Format(_defaultInstructions, _cancelInstructions), true)
        {
        }

        public ValidationIssues(List<string> errors, bool showCancelButton) : this(errors,
            string.Format(_defaultInstructions, showCancelButton ? _cancelInstructions : string.Empty),
            showCancelButton)
        {
        }

        #region Event Methods

        private void SetupEventHandlers()
        {
            btnOK.Click += (s, e) =>
            {
                DialogResult = DialogResult.OK;
                Close();
            };

            btnCancel.Click += (s, e) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lbValidationErrors = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new System.Drawing.Point(12, 9);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(438, 44);
            this.lblInstructions.TabIndex = 2;
            this.lblInstructions.Text = "Instructions";
            // 
            // lbValidationErrors
            // 
            this.lbValidationErrors.FormattingEnabled = true;
            this.lbValidationErrors.HorizontalScrollbar = true;
            this.lbValidationErrors.Location = new System.Drawing.Point(15, 56);
            this.lbValidationErrors.Name = "lbValidationErrors";
            this.lbValidationErrors.Size = new System.Drawing.Size(436, 199);
            this.lbValidationErrors.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.ok;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOK.Location = new System.Drawing.Point(153, 261);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 55);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(234, 261);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 55);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ValidationIssues
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(462, 321);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbValidationErrors);
            this.Controls.Add(this.lblInstructions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ValidationIssues";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Library FSC - Validation Issues";
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Members

        private System.ComponentModel.IContainer components;
        private Label lblInstructions;
        private ListBox lbValidationErrors;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
