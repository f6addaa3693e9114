using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MetCalOptions.ViewModels;

namespace MetCalOptions.Views
{
    /// <summary>
    /// The options dialog: the list of option pages, the selected page and OK/Cancel/Apply. Its
    /// DataContext is an OptionsDialogViewModel.
    /// </summary>
    public partial class OptionsDialogView : UserControl
    {
        public OptionsDialogView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (ViewModel != null)
                {
                    listColumn.Width = new GridLength(ViewModel.ConfigureListColumnWidth);
                    btnOk.Visibility = ViewModel.IsEditor ? Visibility.Visible : Visibility.Collapsed;
                    if (ViewModel.SelectedOptionItem == null && ViewModel.OptionItems.Count > 0)
                    {
                        ViewModel.SelectedOptionItem = ViewModel.OptionItems[0];
                    }
                }
            };
        }

        private OptionsDialogViewModel ViewModel => DataContext as OptionsDialogViewModel;

        /// <summary>Shows the page of the given area ("Instruments", ...).</summary>
        public void SelectOptionItemArea(string area)
        {
            ViewModel?.SelectOptionItemArea(area);
        }

        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.ConfigureListColumnWidth = listColumn.ActualWidth;
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e) => ViewModel?.Ok();

        private void Cancel_Click(object sender, RoutedEventArgs e) => ViewModel?.Cancel();

        private void Apply_Click(object sender, RoutedEventArgs e) => ViewModel?.Apply();
    }
}
