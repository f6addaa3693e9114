/*
 * Lays out a column of labelled text boxes with a Generate button under it, inside a scroll
 * viewer. On a click, the box texts and the program's version go to the App's
 * GenerateLicenseRequest. A non-empty result opens RequestInfoDialog, and anything else shows the
 * LICENSE_REQUEST_FAILED error. App must be set before the button can produce a request.
 */
using System.Windows;
using System.Windows.Controls;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>
    /// The "request" tab of the licence dialog: the customer's details go into a licence request
    /// (IRunTimeApp.GenerateLicenseRequest) that is shown for copying and sending to the vendor.
    /// </summary>
    public class RequestLicenses : UserControl
    {
        /// <summary>
        /// This is null until the App setter is used; a click before then ends in the error dialog.
        /// </summary>
        private IRunTimeApp _app;
        private readonly TextBox _company = new TextBox();
        private readonly TextBox _address = new TextBox { AcceptsReturn = true, MinLines = 2 };
        private readonly TextBox _zip = new TextBox();
        private readonly TextBox _country = new TextBox();
        private readonly TextBox _contact = new TextBox();
        private readonly TextBox _telephone = new TextBox();
        private readonly TextBox _productCodes = new TextBox();
        private readonly TextBox _goldNumber = new TextBox();

        public RequestLicenses()
        {
            var panel = new StackPanel { Margin = new Thickness(8) };
            // The keys are translation keys that L.Instance.__ resolves, and the fields appear in
            // the order they are added here.
            AddField(panel, "Company_Name", _company);
            AddField(panel, "Mailing_Address", _address);
            AddField(panel, "Zip", _zip);
            AddField(panel, "Country", _country);
            AddField(panel, "Contact_Name", _contact);
            AddField(panel, "Telephone", _telephone);
            AddField(panel, "Product_Codes", _productCodes);
            AddField(panel, "Gold_Number", _goldNumber);
            var generate = new Button { Content = L.Instance.__("Generate_Request"), HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0), MinWidth = 120 };
            generate.Click += (s, e) => GenerateRequest();
            panel.Children.Add(generate);
            // The scroll viewer keeps all eight fields and the button reachable when the tab is
            // shorter than the form.
            Content = new ScrollViewer { Content = panel };
        }

        public IRunTimeApp App { set { _app = value; } }

        private static void AddField(Panel panel, string labelKey, TextBox box)
        {
            panel.Children.Add(new Label { Content = L.Instance.__(labelKey) });
            panel.Children.Add(box);
        }

        private void GenerateRequest()
        {
            // The arguments are positional and must keep this order. The formatted version goes
            // between the product codes and the gold number, and a null _app yields null.
            string request = _app?.GenerateLicenseRequest(_company.Text, _address.Text, _zip.Text, _country.Text, _contact.Text,
                _telephone.Text, _productCodes.Text, VersionUtilites.MetcalVersionFormattedFull, _goldNumber.Text);
            // Both null and an empty string count as failure.
            if (string.IsNullOrEmpty(request))
            {
                MCMessageBox.ShowErrorDialog("LICENSE_REQUEST_FAILED");
                return;
            }
            // The dialog's Owner is the window that holds this control, so it opens over that
            // window.
            new RequestInfoDialog { Owner = Window.GetWindow(this), LicenseRequest = request }.ShowDialog();
        }
    }
}
