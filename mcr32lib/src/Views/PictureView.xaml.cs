/*
 * Code-behind for a content control showing a picture collection in a list box, where any item the
 * user selects is deselected at once.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for PictureView.xaml
    /// </summary>
    public partial class PictureView : ContentControl
    {
        public PictureView()
        {
            InitializeComponent();
        }

        private void PictureCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox ListBoxObject)
            {
                // Index -1 leaves no item selected.
                ListBoxObject.SelectedIndex = -1;
            }
        }
    }
}
