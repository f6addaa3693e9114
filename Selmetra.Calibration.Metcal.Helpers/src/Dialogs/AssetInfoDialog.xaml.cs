/*
 * Modal popup that collects an asset number, an interval count and an interval unit, and binds its
 * XAML to itself. The constructor fills the unit combo box with Months preselected and a count of
 * 12. Choosing the None unit locks the interval box and forces the count to "0". The Selection
 * setter raises change notifications so the bound view picks up both values. Validation runs
 * whenever a control loses focus and again on Save, showing or hiding three warning labels. Save
 * closes with a true result only when all three labels are hidden, and input filters keep the
 * interval text to digits only.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for AssetInfoDialog.xaml
    /// This is a popup window that allows the user to input the asset 
    /// number and interval for their calibration.
    /// </summary>
    public partial class AssetInfoDialog : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling property's name; the
        /// Selection setter passes its names explicitly.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Initial count shown beside the preselected Months unit.
        /// </summary>
        private const string DEFAULT_INTERVAL = "12";

        /// <summary>
        /// The localized None label is what the combo box shows and what IsValid compares against,
        /// while the English tag is what the Selection setter checks, so the None rule works in any
        /// display language.
        /// </summary>
        private readonly string _none = L.Instance.__("M_CE_LB_NONE");
        private readonly string _noneEN = "None";

        /// 
        /// .ctor
        /// 
        public AssetInfoDialog()
        {
            // InitializeComponent has to run before AddComboBoxItems, because the Selection setter
            // reached from there uses the Interval box that the XAML creates.
            InitializeComponent();
            // Binding to itself exposes AssetNumber, IntervalValue and Selection to the XAML.
            DataContext = this;
            Owner = WindowHelper.MainWindow;
            Title = L.Instance.__("Asset_Information");

            AddComboBoxItems();
            // Runs on every activation, not only the first one.
            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }

        /// 
        /// An asset number from the calibration poup dialog
        /// 
        public string AssetNumber { get; set; }

        /// 
        /// An interval from the calibration poup dialog
        /// 
        public string IntervalValue { get; set; } = DEFAULT_INTERVAL;

        /// 
        /// An interval unit of measurement from the calibration poup dialog
        /// 
        public string IntervalUnit
        {
            get { return $"{Selection.Content}"; }
            set
            {
                // Accepts either the English tag or the localized label, ignoring case, and the
                // first match wins. For example, "months" matches the Months tag. A value that
                // matches nothing leaves the current selection unchanged.
                foreach (var item in IntervalUOM.Items)
                {
                    var valueCompared = $"{(item as System.Windows.Controls.ComboBoxItem).Tag}";
                    var contentCompared = $"{(item as System.Windows.Controls.ComboBoxItem).Content}";
                    if (valueCompared.Equals(value, StringComparison.CurrentCultureIgnoreCase) || contentCompared.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Selection = item as ComboBoxItem;
                        break;
                    }
                }
            }
        }

        private ComboBoxItem _selection;
        public ComboBoxItem Selection
        {
            get
            {
                return _selection;
            }
            set
            {
                _selection = value;
                NotifyPropertyChanged("Selection");

                // Once None is chosen, the count is forced to "0". Switching back to another unit
                // re-enables the box but leaves the "0" in it, so the user must type a new count.
                if ($"{_selection.Tag}".Equals(_noneEN))
                {
                    Interval.IsEnabled = false;
                    IntervalValue = "0";
                }
                else
                {
                    Interval.IsEnabled = true;
                }
                // IntervalValue is a plain auto-property that raises no notification of its own,
                // so it is raised here to push a possible reset to "0" into the bound box.
                NotifyPropertyChanged("IntervalValue");
            }
        }

        //--------------------------------------------------------------
        /// 
        /// Adds the different interval options to the combo pulldown. 
        /// 
        private void AddComboBoxItems()
        {
            var item = new ComboBoxItem() { Content = L.Instance.__("Days"), Tag = "Days" };
            IntervalUOM.Items.Add(item);

            item = new ComboBoxItem() { Content = L.Instance.__("Months"), Tag = "Months" };
            IntervalUOM.Items.Add(item);
            // Selecting Months while items are still being added runs the Selection setter, which
            // enables the Interval box from the start.
            Selection = item;


            item = new ComboBoxItem() { Content = _none, Tag = _noneEN };
            IntervalUOM.Items.Add(item);

            item = new ComboBoxItem() { Content = L.Instance.__("Uses"), Tag = "Uses" };
            IntervalUOM.Items.Add(item);

            item = new ComboBoxItem() { Content = L.Instance.__("Weeks"), Tag = "Weeks" };
            IntervalUOM.Items.Add(item);
        }

        /// 
        /// When the Save Mode button is pressed
        /// 
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Evaluating IsValid also updates the warning labels, so a refused Save shows which
            // fields are missing.
            if (IsValid)
            {
                DialogResult = true;
                Close();
            }
        }

        /// 
        /// When the Cancel button is pressed
        /// 
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        //--------------------------------------------------------------
        private bool IsValid
        {
            get
            {
                // AssetNumber has no default, so it is treated as empty if Save is pressed before
                // anything is typed into the asset box.
                if ((AssetNumber ?? string.Empty).Trim().Length == 0)
                {
                    AssetNumberMissing.Visibility = Visibility.Visible;
                }
                else
                {
                    AssetNumberMissing.Visibility = Visibility.Hidden;
                }

                // The interval must be non-empty and all digits, and "0" is valid only with None
                // while any other count needs a real unit. For example, "0" with Months shows the
                // warning, and so does "12" with None.
                if (Interval.Text.Trim().Length > 0 && IsTextNumeric(Interval.Text))
                {
                    // Compares the displayed, localized unit text rather than the tag.
                    if (Interval.Text == "0" && IntervalUOM.Text != _none || Interval.Text != "0" && IntervalUOM.Text == _none)
                    {
                        IntervalMissing.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        IntervalMissing.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    IntervalMissing.Visibility = Visibility.Visible;
                }

                if (IntervalUOM.Text.Trim().Length == 0)
                {
                    IntervalUOMMissing.Visibility = Visibility.Visible;
                }
                else
                {
                    IntervalUOMMissing.Visibility = Visibility.Hidden;
                }
                // The result is read back from the label states set just above, so the labels and
                // the return value always agree.
                return AssetNumberMissing.Visibility == Visibility.Hidden
                       && IntervalMissing.Visibility == Visibility.Hidden
                       && IntervalUOMMissing.Visibility == Visibility.Hidden;
            }
        }
        //---------------------------------------------------------------------
        /// 
        /// Make sure the interval is numeric only
        /// 
        private static bool IsTextNumeric(string str)
        {
            // Matches one or more digits with no sign, decimal point or spaces, so an empty string
            // fails.
            Regex reg = new Regex(@"^\d+$");
            return reg.IsMatch(str);
        }

        private void Interval_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled drops any typed text that is not all digits before it
            // reaches the box.
            e.Handled = !IsTextNumeric(e.Text);
        }

        private void Interval_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pasting is cancelled for non-text data and for text that is not entirely digits.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!IsTextNumeric(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }
        //---------------------------------------------------------------------
        private void Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // The result is discarded; the property is read only so that it refreshes the warning
            // labels.
            _ = IsValid;
        }
    } // AssetInfoDialog
} // Selmetra.Calibration.Metcal.Dialogs
