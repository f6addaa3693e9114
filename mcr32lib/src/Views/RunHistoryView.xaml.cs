using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunHistoryView.xaml
    /// </summary>
    public partial class RunHistoryView : ContentControl
    {
        /// <summary>
        /// No code-behind: the view is pure XAML and bound by name.
        /// </summary>
        public RunHistoryView()
        {
            InitializeComponent();
        }
    }
}
