/*
 * On each scroll change, finds the ScrollViewer inside the sender and passes its vertical offset,
 * cast to int (3.7 becomes 3), to the RunTimeResultsViewModel in DataContext as the first visible
 * row.
 */
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunTimeResultsView.xaml
    /// </summary>
    public partial class RunTimeResultsView : ContentControl
    {
        public RunTimeResultsView()
        {
            InitializeComponent();
        }
        public void VisibleRowsChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer sv = WpfHelper.FindVisualChild<ScrollViewer>((DependencyObject)sender);
            (this.DataContext as ViewModels.RunTimeResultsViewModel).SetFirstVisibleRow((int)sv.VerticalOffset);
        }
    }
}
