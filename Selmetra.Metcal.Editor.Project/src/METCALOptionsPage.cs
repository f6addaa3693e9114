/*
 * A Visual Studio options page holds a single bool setting, SaveProcAfterHeaderChange, and shows
 * it through a custom Windows Forms control. Each read of Window builds a METCALOptionsControl
 * bound to this page. That control copies the property into its check box and writes every change
 * back to the property.
 */
using Selmetra.Calibration.Metcal.Helpers;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// GUID and text constants for the options page. Guid is applied to METCALOptionsPage through
    /// the Guid attribute below.
    /// </summary>
    internal class MCOptPage
    {
        public const string Guid = "22D69BA1-E21D-4260-B3A9-32A94D886771";
        public const string PackageGuid = "3BD254B6-BBC0-413C-BE3F-4B843256AA2F";
        public const string Details = "MET/CAL Settings page";
    }

    [Guid(MCOptPage.Guid)]
    public class METCALOptionsPage : Microsoft.VisualStudio.Shell.DialogPage
    {
        #region Properties

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected override IWin32Window Window
        {
            // Each get creates a new control at the origin. The control reads the property once
            // when built and updates it on every check change.
            get
            {
                System.Drawing.Point location = new System.Drawing.Point(0, 0);
                METCALOptionsControl page = new METCALOptionsControl(this, location);

                return page;
            }
        }

        /// <summary>
        /// The Visible serialization setting lets the DialogPage base persist this public property.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public bool SaveProcAfterHeaderChange { get; set; }

        #endregion Properties
    }
}
