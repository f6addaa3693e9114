/*
 * Code-behind that only loads the XAML layout for the run-time results count view and holds no
 * logic.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunTimeResultsCountView.xaml
    /// </summary>
    public partial class RunTimeResultsCountView : ContentControl
    {
        public RunTimeResultsCountView()
        {
            InitializeComponent();
        }
    }
}
