/*
 * Shows license totals, the expiration date and the grid of licenses in use, all loaded from the
 * IRunTimeApp passed in through App. It also lets the user force-release the selected license.
 * Assigning App runs the first LoadLicenseInfo and only then makes the control its own
 * DataContext. Later reloads come from the Refresh element, a release, or an outside caller. Each
 * reload replaces the grid's items and restores the earlier selection by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Interfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Converters;
using System.Windows.Input;
using Selmetra.Calibration.Encryption;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>
    /// Interaction logic for ManageLicenses.xaml
    /// </summary>
    public partial class ManageLicenses : UserControl, INotifyPropertyChanged
    {
        // events
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed explicitly so that one setter can also announce the properties
        /// derived from its field.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // //////////////////////////////

        private IRunTimeApp _app = null;

        // //////////////////////////////

        // private members
        private int _totalLicenseCount;
        private int _availableLicenseCount;
        /// <summary>
        /// MinValue marks a date that has not been loaded yet, which keeps CanShowExpirationDate
        /// false.
        /// </summary>
        private DateTime _expirationDate = DateTime.MinValue;
        private LicenseInUse _selectedLicense;
        private List<LicenseInUse> _allLicensesInUse;
        // //////////////////////////////

        // constructor
        public ManageLicenses()
        {
            InitializeComponent();
        }

        // //////////////////////////////

        public IRunTimeApp App
        {
            set
            {
                _app = value;

                // A null assignment only clears _app; the data already shown and the DataContext
                // stay as they were.
                if (_app != null)
                {
                    LoadLicenseInfo();
                    // Set after loading, so the first bindings already see the loaded counts and
                    // date.
                    this.DataContext = this;
                }
            }
        }

        public LicenseInUse SelectedLicense
        {
            get { return _selectedLicense; }
            set
            {
                _selectedLicense = value;
                NotifyPropertyChanged("SelectedLicense");
                NotifyPropertyChanged("CanReleaseLicense");
                NotifyPropertyChanged("CanShowExpirationDate");
            }
        }

        // grid column headers were buggy, doing them all here to make sure they are working
        private i18nAllCaps allCaps = new i18nAllCaps();
        public string GridColUserNameHeader
        {
            // Each header looks up a localized text and passes it through the i18nAllCaps
            // converter. The value is recomputed on every read.
            get { return (string)allCaps.Convert(null, null, L.Instance.__("User_Name"), null); }
        }
        public string GridColWorkstationHeader
        {
            get { return (string)allCaps.Convert(null, null, L.Instance.__("COMPUTER_NAME"), null);}
        }
        public string GridColApplicationHeader
        {
            get { return (string)allCaps.Convert(null, null, L.Instance.__("Application"), null); }
        }
        public string GridColUseCountHeader
        {
            get { return (string)allCaps.Convert(null, null, L.Instance.__("USE_COUNT"), null); }
        }
        public string GridColLastLoginHeader
        {
            get { return (string)allCaps.Convert(null, null, L.Instance.__("Last_Login"), null); }
        }
        public string GridColStatusHeader
        {
            get { return (string)allCaps.Convert(null, null, L.Instance.__("Status"), null); }
        }
        // properties
        public int TotalLicenseCount
        {
            get { return _totalLicenseCount; }
            private set
            {
                _totalLicenseCount = value;
                NotifyPropertyChanged("TotalLicenseCount");
            }
        }

        public int AvailableLicenseCount
        {
            get { return _availableLicenseCount; }

            private set
            {
                _availableLicenseCount = value;
                NotifyPropertyChanged("AvailableLicenseCount");
            }
        }

        public bool CanReleaseLicense
        {
            get { return _selectedLicense != null; }
        }

        public DateTime ExpirationDate
        {
            // Drops the time of day. ExpirationDateString formats the same truncated value as a
            // short date in the current culture.
            get { return _expirationDate.Date; }

            private set
            {
                _expirationDate = value;
                NotifyPropertyChanged("ExpirationDate");
                NotifyPropertyChanged("ExpirationDateString");
                NotifyPropertyChanged("CanShowExpirationDate");
            }
        }
		
		public string ExpirationDateString
		{
			get { return _expirationDate.Date.ToShortDateString(); }
		}

        public bool CanShowExpirationDate
        {
            get
            {
                // Both extremes of DateTime count as no date to show, so the initial MinValue
                // keeps the date hidden until one is loaded.
                return !_expirationDate.Equals(DateTime.MinValue) &&
                    !_expirationDate.Equals(DateTime.MaxValue);
            }
        }

        public void LoadLicenseInfo()
        {
            // Only the ID is kept, because the reload below replaces the item objects and the old
            // reference would no longer be in the grid.
            Guid selected = SelectedLicense?.ID ?? Guid.Empty;
            DateTime newexp = DateTime.MinValue;
            bool valid = true;
            
            // An EncryptionException while reading the expiration date shows an error and skips
            // updating the date and both counts, which keep their previous values. The in-use list
            // is still reloaded.
            try
            {
                newexp = _app.GetLicenseExpirationDate();
            }
            catch (EncryptionException)
            {
                MCMessageBox.ShowErrorDialog(@"INVALID_LICENSE_RECORD");
                valid = false;
            }

            if (valid)
            {
                if (ExpirationDate.Equals(DateTime.MaxValue))
                {
                    MCMessageBox.ShowErrorDialog(@"Get_Licenses_Expiration_Error");
                }

                ExpirationDate = newexp;
                TotalLicenseCount = _app.GetTotalLicenseCount();
                // The available count is derived rather than read: 10 total licenses with 3 in use
                // gives 7.
                AvailableLicenseCount = TotalLicenseCount - _app.GetLicensesInUseCount();
            }

            _allLicensesInUse = _app.GetAllLicensesInUse();

            // Assigning the new list instance rebinds the grid to the fresh data.
            Licenses.ItemsSource = _allLicensesInUse;

            if (selected != Guid.Empty)
            {
                // If the previously selected license is no longer in use this yields null, which
                // makes CanReleaseLicense false.
                SelectedLicense = _allLicensesInUse.FirstOrDefault(u => u.ID == selected);
                if (SelectedLicense != null)
                    Licenses.ScrollIntoView(SelectedLicense);
            }
        }

        private void ReleaseLicense_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedLicense != null)
            {
                bool releaseLicense;

                // Reserved licenses get a warning-styled prompt with the alternative button
                // option, and others a plain question. In both cases only Yes proceeds.
                if(SelectedLicense.IsReserved)
                {
                    releaseLicense = MCMessageBox.ShowDialog(@"RELEASE_RESERVED_LICENSE_CONFIRMATION", "", MBImage.Warning, MBButton.Yes, MBButton.No, MBButtonOption.Alternative) == MBButton.Yes;
                }
                else
                {
                    releaseLicense = MCMessageBox.ShowDialog(@"Release_License_Confirmation", "", MBImage.Question, MBButton.Yes, MBButton.No, MBButtonOption.Default) == MBButton.Yes;
                }

                if (releaseLicense)
                {
                    // The release is requested by the license's workstation, not its ID. The view
                    // is then reloaded to show the new counts and list.
                    _app.ForceReleaseLicense(SelectedLicense.Workstation);
                    LoadLicenseInfo();
                }
            }
        }

        private void Refresh_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Repeats the full load, including any error dialogs it raises.
            LoadLicenseInfo();
        }
    }
}
