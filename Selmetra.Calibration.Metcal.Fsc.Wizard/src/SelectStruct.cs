/*
 * Lets the user either start a new struct or pick one already stored in the given definition file.
 * The OK handler sets SelectedStruct only for an existing choice, so after an OK result a null
 * SelectedStruct means create new. The stored structs load the first time the existing option is
 * switched on.
 */
using Selmetra.Calibration.Metcal.Fsc.Wizard.Properties;
using System;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public partial class SelectStruct : System.Windows.Forms.Form
    {
        private string _xmlDefinitionFile = string.Empty;

        public Struct SelectedStruct;

        #region Constructors

        public SelectStruct(string xmlDefinitionFile)
        {

            InitializeComponent();

            // Handlers attach after InitializeComponent because they reference the designer's
            // controls.
            SetupEventHandlers();

            _xmlDefinitionFile = xmlDefinitionFile;

        }

        #endregion

        #region Event Handlers

        private void SetupEventHandlers()
        {
            btnOK.Click += (s, e) =>
            {
                if (radExistingStruct.Checked)
                {
                    // With the existing option chosen but nothing selected, the dialog stays open.
                    if (cbExistingStructs.SelectedItem == null)
                    {
                        MessageBox.Show("You must either select an existing Win32 struct or select the option to create a new Win32 struct.", "No Win32 Struct Selected");
                        return;
                    }

                    SelectedStruct = (Struct)cbExistingStructs.SelectedItem;
                }

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
                return;
            };
            btnCancel.Click += (s, e) =>
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
                return;
            };

            radExistingStruct.CheckedChanged += (s, e) =>
            {
                cbExistingStructs.Enabled = radExistingStruct.Checked;
                if (radExistingStruct.Checked)
                {
                    // Loads only while the list is empty. If the file is missing, GetAllStructs
                    // returns null, nothing binds, and the next switch tries again.
                    if (cbExistingStructs.Items.Count <= 0)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // With no display member set, the combo box shows each Struct's ToString,
                        // which is its Name.
                        cbExistingStructs.DataSource = Struct.GetAllStructs(_xmlDefinitionFile);
                        Cursor.Current = Cursors.Default;
                    }

                    if (cbExistingStructs.Items.Count <= 0)
                    {
                        MessageBox.Show("There are currently no Win32 struct definitions in the definition file.", "No Existing Definitions", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Keeps the combo box disabled when nothing could be loaded, so no
                        // selection is possible from an empty list.
                        cbExistingStructs.Enabled = false;
                    }
                }
                return;
            };

        }
        #endregion
    }
}
