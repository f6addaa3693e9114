/*
 * Code-behind for a content control showing procedure progress in a list box, where each selection
 * change clears the selection so no row stays highlighted.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : ContentControl
    {
        public ProgressView()
        {
            InitializeComponent();
        }

        private void ProcedureProgress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A sender of any other type is ignored.
            if (sender is ListBox ListBoxObject)
            {
                ListBoxObject.SelectedIndex = -1;
            }
        }
    }
}
