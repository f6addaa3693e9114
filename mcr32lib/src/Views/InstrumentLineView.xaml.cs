/*
 * Code-behind for a content control whose list box is display only: every selection the user makes
 * is cleared as soon as it changes.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for InstrumentLineView.xaml
    /// </summary>
    public partial class InstrumentLineView : ContentControl
    {
        public InstrumentLineView()
        {
            InitializeComponent();
        }

        private void InstrumentLineListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox ListBoxObject)
            {
                // Index -1 means no item is selected.
                ListBoxObject.SelectedIndex = -1;
            }
        }
    }
}
