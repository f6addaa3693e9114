using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;

namespace Zaltevik.ProcedureSplitter
{
    /// <summary>
    /// Interaction logic for SelectorControl.xaml
    /// </summary>
    public partial class SelectorControl : Window
    {
        readonly TagSelectorViewModel _viewModel;

        public SelectorControl(TagSelectorViewModel viewModel)
        {
            // DataContext is set before InitializeComponent so bindings find the view model as
            // soon as the XAML loads.
            _viewModel = viewModel;
            DataContext = _viewModel;
            InitializeComponent();
            if (WindowHelper.MainWindow != null)
            {
                Owner = WindowHelper.MainWindow;
            }

            OKButton.Focus();
            // This runs on every activation, so the window is brought to the top and its close,
            // minimize and control box are removed again each time it regains focus.
            Activated += (source, args) =>
           {
               WindowHelper.BringToTop(this);
               WindowHelper.DisableCloseButton(this);
               WindowHelper.DisableMinimizeButton(this);
               WindowHelper.RemoveControlBox(this);
           };
        }

        // Click handler for Cancel button.
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window, and ShowDialog then returns this
            // value.
            DialogResult = false;
        }


        // Click handler for OK button.
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        // Selct all the tags in the tree.
        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SelectAllTags();
        }

        // Clear all the tags in the tree.
        private void ClearAllButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ClearAllTags();
        }

        private void TvwSectionsTreeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // This also fires when the initial selection is applied, so the first root's
            // properties appear on open.
            _viewModel.GetSelectedTagProperties(e.NewValue as TagViewModel);
        }
    }  // end class SelectorControl
}  // end namespace Metcal.ProcedureSplitter
