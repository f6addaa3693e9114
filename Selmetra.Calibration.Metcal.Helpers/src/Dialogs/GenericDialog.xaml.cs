using Selmetra.Calibration.Metcal.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// 
    /// Interaction logic for GenericDialog.xaml
    /// 
    public partial class GenericDialog : Window
    {
        /// 
        /// Gets or sets the maximum length that the user can input.
        /// 
        /// 
        /// The maximum length.
        /// 
        public int MaxLength { get; set; } = int.MaxValue;

        /// 
        /// Gets or sets a value indicating whether the field is required.
        /// Default is true.
        /// 
        /// 
        /// true if this instance is required; otherwise, false.
        /// 
        public bool IsRequired { get; set; } = true;

        /// 
        /// Initializes a new instance of the  class.
        /// 
        public GenericDialog()
        {
            // InitializeComponent must come first, because ItemLabelText and ItemValue use the
            // named controls and callers may set them right after construction.
            InitializeComponent();
            DataContext = this;
            Activated += (source, args) =>
                {
                    WindowHelper.BringToTop(this);
                    WindowHelper.RemoveControlBox(this);
                };
        }

        public CharacterCasing Casing { get; set; }
        public bool IsPassword { get; set; }
        public int MinLength { get; set; }
        public bool IsMultiLine { get; set; }

        /// 
        /// Gets or sets the label content. (1)
        /// 
        /// 
        /// The label content.
        /// 
        public string ItemLabelText
        {
            // Throws if ItemLabelText is read before it has been set, because Content starts out
            // null.
            get { return ItemLabel.Content.ToString(); }
            set { ItemLabel.Content = value; }
        }

        /// 
        /// Gets or sets the value. (2)
        /// 
        /// 
        /// The value.
        /// 
        public string ItemValue
        {
            // Reads and writes go to whichever box IsPassword picks at that moment, so IsPassword
            // should be set before ItemValue or the value lands in the hidden box.
            get { return IsPassword ? ItemPassword.Password : ItemText.Text; }
            set
            {
                if (IsPassword)
                {
                    ItemPassword.Password = value;
                }
                else
                {
                    ItemText.Text = value;
                }
            }
        }

        /// 
        /// Handles the Click event of the Ok control.
        /// 
        /// The source of the event.
        /// The  instance containing the event data.
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (IsRequired)
            {
                var val = IsPassword ? ItemPassword.Password.Trim() : ItemText.Text.Trim();
                // Length is counted after trimming, so leading and trailing spaces do not count
                // toward MinLength. MinLength only applies when IsRequired is true.
                itemMissing.Visibility = string.IsNullOrEmpty(val) || val.Length < MinLength ? Visibility.Visible : Visibility.Collapsed;
            }

            // If IsRequired is false the marker is never shown, so OK always closes.
            if (itemMissing.Visibility == Visibility.Collapsed)
            {
                DialogResult = true;
                Close();
            }
        }

        /// 
        /// Handles the Click event of the Cancel control.
        /// 
        /// The source of the event.
        /// The  instance containing the event data.
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is not set here, so ShowDialog returns false, the same as closing the
            // window.
            Close();
        }

        /// 
        /// Handles the Loaded event of the Window control.
        /// 
        /// The source of the event.
        /// The  instance containing the event data.
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are applied on Loaded rather than in the constructor, so properties set
            // after construction still take effect.
            if (IsPassword)
            {
                ItemText.Visibility = Visibility.Hidden;
                // MaxLength defaults to int.MaxValue, which in practice means no limit.
                ItemPassword.MaxLength = MaxLength;
                ItemPassword.Visibility = Visibility.Visible;
                ItemPassword.Focus();
            }
            else
            {
                ItemPassword.Visibility = Visibility.Hidden;
                ItemText.MaxLength = MaxLength;
                ItemText.Visibility = Visibility.Visible;
                if (IsMultiLine)
                {
                    ItemText.TextWrapping = TextWrapping.Wrap;
                    ItemText.AcceptsReturn = true;
                    ItemText.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    // Triples the 23-pixel box to 69, and the window grows to make room for it.
                    ItemText.Height *= 3;
                    Height = 220;
                }
                ItemText.Focus();
            }
        }
    }
}
