using System.Windows.Controls;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunTimeStatusBarView.xaml
    /// This view just shows the status bar.
    /// </summary>
    public partial class RunTimeStatusBarView : ContentControl
    {
        /// <summary>
        /// Does not call InitializeComponent.
        /// </summary>
        public RunTimeStatusBarView( )
        {
        }

        private void StatusBarCollection_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // We don't want the box to show which item is still selected (since it's really just an 
            // event queue), so clear the selection.
            ListBox b = sender as ListBox;
            if( b != null )
            {
                // Setting -1 raises SelectionChanged again, with nothing selected; the null check
                // makes that second call harmless.
                b.SelectedIndex = -1;
            }
        }
    }
}
