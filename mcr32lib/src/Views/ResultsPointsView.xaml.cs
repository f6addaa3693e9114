using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for ResultsPointsView.xaml
    /// </summary>
    public partial class ResultsPointsView : ContentControl
    {
        /// <summary>
        /// Code-behind for the results points view; only loads the XAML.
        /// </summary>
        public ResultsPointsView()
        {
            InitializeComponent();
        }
    }
}
