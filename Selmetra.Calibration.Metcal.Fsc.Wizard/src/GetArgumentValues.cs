using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Gathers the argument values that the COM wizard passes when it reads a property or calls a
    /// method to reach a referenced component. Each argument starts with an arbitrary value of its
    /// type (0, or an empty string); without promptForArgs those values are taken at once,
    /// otherwise the user edits them. OK stores them in Argument.Value; Skip (shown with
    /// showSkipButton) closes with Cancel, which the caller reads as "skip this member".
    /// </summary>
    public class GetArgumentValues : Form
    {
        private readonly List<Argument> _args;
        private readonly bool _promptForArgs;
        private readonly DataGridView gvArguments = new DataGridView();
        private readonly Button btnOK = new Button();
        private readonly Button btnSkip = new Button();

        public GetArgumentValues(string compName, string propMethName, Type dataType, List<Argument> args,
                                 bool promptForArgs, bool showSkipButton, bool isProperty)
        {
            _args = args;
            _promptForArgs = promptForArgs;

            Text = "Argument Values";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;

            Label lblInstructions = new Label
            {
                Location = new Point(12, 9),
                Size = new Size(456, 40),
                Text = string.Format("Enter the argument values used to {0} '{1}' of '{2}' (returns {3}).",
                                     isProperty ? "read the property" : "call the method", propMethName, compName, dataType)
            };

            gvArguments.Location = new Point(12, 52);
            gvArguments.Size = new Size(456, 160);
            gvArguments.AllowUserToAddRows = false;
            gvArguments.AllowUserToDeleteRows = false;
            gvArguments.RowHeadersVisible = false;
            gvArguments.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gvArguments.Columns.Add(ArgumentNames.NAME, "Argument");
            gvArguments.Columns.Add(ArgumentNames.DATATYPENAME, "Data Type");
            gvArguments.Columns.Add(ArgumentNames.VALUE, "Value");
            gvArguments.Columns[ArgumentNames.NAME].ReadOnly = true;
            gvArguments.Columns[ArgumentNames.DATATYPENAME].ReadOnly = true;

            foreach (Argument arg in _args)
            {
                if (arg.Value == null)
                    arg.Value = arg.DataType == typeof(string) ? string.Empty : "0";
                gvArguments.Rows.Add(arg.Name, arg.DataTypeName, arg.Value);
            }

            btnOK.Text = "OK";
            btnOK.Location = new Point(312, 224);
            btnOK.Click += (s, e) => AcceptValues();

            btnSkip.Text = "Skip";
            btnSkip.Location = new Point(393, 224);
            btnSkip.Visible = showSkipButton;
            btnSkip.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { lblInstructions, gvArguments, btnOK, btnSkip });
            AcceptButton = btnOK;
            CancelButton = btnSkip;

            // Without a prompt the arbitrary values are accepted as soon as the dialog opens.
            Shown += (s, e) =>
            {
                if (!_promptForArgs)
                    AcceptValues();
            };
        }

        private void AcceptValues()
        {
            gvArguments.EndEdit();

            for (int i = 0; i < _args.Count; i++)
            {
                string value = Convert.ToString(gvArguments.Rows[i].Cells[ArgumentNames.VALUE].Value) ?? string.Empty;

                if (!Utilities.ValidateArgumentValue(value, _args[i].DataType))
                {
                    MessageBox.Show(string.Format("The value '{0}' is not valid for the argument '{1}' ({2}).", value, _args[i].Name, _args[i].DataTypeName),
                                    "Invalid Argument Value", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                _args[i].Value = value;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
