using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunTimeEngineView.xaml
    /// </summary>
    public partial class RunTimeEngineView : ContentControl
    {
        /// <summary>
        /// Code-behind for the run time engine view; only loads the XAML.
        /// </summary>
        public RunTimeEngineView()
        {
            InitializeComponent();
        }
    }
}
