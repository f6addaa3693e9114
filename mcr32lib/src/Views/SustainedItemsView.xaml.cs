/*
 * Code-behind that only loads the XAML layout for the sustained items view and holds no logic.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for SustainedItemsView.xaml
    /// </summary>
    public partial class SustainedItemsView : ContentControl
    {
        public SustainedItemsView()
        {
            InitializeComponent();
        }
    }
}
