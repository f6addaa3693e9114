using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for ResultSummaryView.xaml
    /// </summary>
    public partial class ResultSummaryView : ContentControl
    {
        /// <summary>
        /// No code-behind: the view is pure XAML and bound by name.
        /// </summary>
        public ResultSummaryView()
        {
            InitializeComponent();
        }
    }
}
