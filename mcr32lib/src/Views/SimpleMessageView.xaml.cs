/*
 * Every time the window is activated, not only the first time, it is brought to the top, its close
 * button is disabled and its control box is removed, in that order.
 */
using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for SimpleMessageView.xaml
    /// </summary>
    public partial class SimpleMessageView : Window
    {
        public SimpleMessageView()
        {
            InitializeComponent();
            this.Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.DisableCloseButton(this);
                WindowHelper.RemoveControlBox(this);
            };
        }
    }
}
