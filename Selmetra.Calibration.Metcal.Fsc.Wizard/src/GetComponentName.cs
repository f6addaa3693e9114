using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Asks for the name under which a component returned as a plain object (of typeName) by a
    /// property or method of parentName is defined. ComponentName starts as the suggested name and
    /// holds the entered text after the dialog closes; with validateName, OK only accepts a valid
    /// COM name (see Utilities.ValidateComNetName).
    /// </summary>
    public class GetComponentName : Form
    {
        public string ComponentName { get; private set; }

        private readonly TextBox txtName = new TextBox();

        public GetComponentName(string parentName, string name, string typeName, bool validateName)
        {
            ComponentName = name;

            Text = "Component Name";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;

            Label lblInstructions = new Label
            {
                Location = new Point(12, 9),
                Size = new Size(396, 40),
                Text = string.Format("'{0}' of '{1}' returns a component of type {2}. Enter the name to define it under.", name, parentName, typeName)
            };

            txtName.Location = new Point(12, 52);
            txtName.Size = new Size(396, 22);
            txtName.Text = name;

            Button btnOK = new Button { Text = "OK", Location = new Point(333, 84) };
            btnOK.Click += (s, e) =>
            {
                if (validateName && !Utilities.ValidateComNetName(txtName.Text))
                {
                    MessageBox.Show(string.Format("The component name '{0}' is invalid. Enter a valid component name.", txtName.Text), "Invalid Component Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                ComponentName = txtName.Text;
                DialogResult = DialogResult.OK;
                Close();
            };

            Controls.AddRange(new Control[] { lblInstructions, txtName, btnOK });
            AcceptButton = btnOK;
        }
    }
}
