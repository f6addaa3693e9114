using EnvDTE;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// User control for the METCALOptionsPage.
    /// </summary>
    public partial class METCALOptionsControl : System.Windows.Forms.UserControl
    {
        private METCALOptionsPage _optionsPage;

        public METCALOptionsControl(METCALOptionsPage optionsPage, Point location)
        {
            InitializeComponent();

            //I just need my control added so I can viw the saved change of location of the control
            this.Width = 500;
            this.Height = 385;
            this.Location = location;

            _optionsPage = optionsPage;
            cbSaveProcAfterHeaderChange.Checked = _optionsPage.SaveProcAfterHeaderChange;
        }

        /// <summary>
        /// This writes straight into the page property. The value is persisted only when the page
        /// saves its settings.
        /// </summary>
        private void cbSaveProcAfterHeaderChange_CheckedChanged(object sender, EventArgs e)
        {
            _optionsPage.SaveProcAfterHeaderChange = cbSaveProcAfterHeaderChange.Checked;
        }
    }
}
