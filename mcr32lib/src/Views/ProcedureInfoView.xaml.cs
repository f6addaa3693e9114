/*
 * Code-behind that loads the XAML view and marks selection-change events from the procedure info
 * collection as handled, which stops them from bubbling to parent elements.
 */
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for ProcedureInfoView.xaml
    /// </summary>
    public partial class ProcedureInfoView : ContentControl
    {
        public ProcedureInfoView()
        {
            InitializeComponent();
        }
        private void ProcedureInfoCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
