/*
 * Code-behind whose selection handler sets the list's SelectedIndex back to -1 on every selection
 * change, so a clicked step never stays highlighted.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for StepsBoxView.xaml
    /// </summary>
    public partial class StepsBoxView : ContentControl
    {
        public StepsBoxView()
        {
            InitializeComponent();
        }

        private void StepBoxListCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox; ;
            if (lb != null)
            {
                lb.SelectedIndex = -1;
            }
        }
    }
}
