/*
 * Dialog that shows license request text in a text box: callers set or read it through
 * LicenseRequest, the copy button puts the current text on the clipboard, and the close button
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Interfaces;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    public partial class RequestInfoDialog : Window
    {
        #region "Constructor"
        public RequestInfoDialog()
        {
            InitializeComponent();
            Title = L.Instance.__("Request_Licenses");

            // Runs on every activation, not only on first show, so both window helpers are applied
            // again whenever the dialog regains focus.
            this.Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }   
        #endregion

        public string LicenseRequest
        {
            get
            {
                return this.licenseRequest.Text;
            }
            set
            {
                this.licenseRequest.Text = value;
            }
        }

 

        private void close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void paste_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void copy_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(this.licenseRequest.Text);
        }

    }
}
