/*
 * Lets a user type or paste a registration code and submit it to the IRunTimeApp given through
 * App. On success it shows a confirmation dialog and raises a routed event so the host can react.
 * The control is its own DataContext. Each change to RegistrationCode trims the text and announces
 * the two derived properties that enable the apply action and show the missing-code hint.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Interfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selmetra.Calibration.Metcal.Dialogs;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>
    /// Interaction logic for ApplyLicenses.xaml
    /// </summary>
    public partial class ApplyLicenses : UserControl, INotifyPropertyChanged
    {
        #region routed events
        /// <summary>
        /// This event is fired when a license has been successfully applied by a user.
        /// </summary>
        public static readonly RoutedEvent OnLicenseAppliedEvent = EventManager.RegisterRoutedEvent("ApplyLicenses_Click", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ApplyLicenses));

        /// <summary>
        /// CLR wrapper over the routed event. Because the event is registered with
        /// RoutingStrategy.Direct, only handlers attached to this control instance receive it.
        /// </summary>
        public event RoutedEventHandler OnLicenseApplied
        {
            add { AddHandler(OnLicenseAppliedEvent, value); }
            remove { RemoveHandler(OnLicenseAppliedEvent, value); }
        }
        #endregion

        #region events
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private IRunTimeApp _app = null;
        /// <summary>
        /// Write-only, and it must be assigned before the apply button is clicked, because
        /// ApplyLicenses_Click calls through _app directly.
        /// </summary>
        public IRunTimeApp App { set { _app = value; } }

        public ApplyLicenses()
        {
            InitializeComponent();
            // Lets the XAML bind straight to RegistrationCode and the derived properties below.
            this.DataContext = this;
        }

        #region properties
        private string _registrationCode;
        public bool CanApplyLicenses { get { return !string.IsNullOrEmpty(RegistrationCode); } }

        public Visibility CodeMissingVisibility
        {
            get
            {
                if (!string.IsNullOrEmpty(RegistrationCode))
                    return Visibility.Hidden;
                else
                    return Visibility.Visible;
            }
        }

        public string RegistrationCode
        {
            get { return _registrationCode; }
            set
            {
                // Trimming turns a whitespace-only code into an empty one, which keeps the apply
                // action disabled. A null value would throw here.
                _registrationCode = value.Trim();
                NotifyPropertyChanged("RegistrationCode");
                // The two derived properties have no setters of their own, so they are announced
                // here whenever the code changes.
                NotifyPropertyChanged("CodeMissingVisibility");
                NotifyPropertyChanged("CanApplyLicenses");
            }
        }
        #endregion

        private void ApplyLicenses_Click(object sender, RoutedEventArgs e)
        {
            // When ApplyLicenses returns false nothing is cleared or raised, and the entered code
            // stays in place.
            if (_app.ApplyLicenses(RegistrationCode))
            {
                // Clearing through the property disables the apply action again and shows the
                // missing-code hint.
                RegistrationCode = string.Empty;

                MCMessageBox.ShowDialog(@"Licenses_Applied_successfully");

                // raise the OnLicenseApplied event so everything would know that new licenses were applied.
                RaiseEvent(new RoutedEventArgs(OnLicenseAppliedEvent));
            }
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the setter, so pasted text is trimmed and the button state updates. A
            // clipboard without text yields an empty code.
            RegistrationCode = Clipboard.GetText();
        }
    }
}
