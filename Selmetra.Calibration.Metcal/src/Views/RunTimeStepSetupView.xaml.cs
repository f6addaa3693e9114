/*
 * A ContentControl subclass for the step setup view that adds no behavior of its own; its only
 * member is an empty constructor.
 */
using System.Windows.Controls;
using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.ViewModels;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for RunTimeStepSetupView.xaml
    /// </summary>
    public partial class RunTimeStepSetupView : ContentControl
    {
        public RunTimeStepSetupView( )
        {
        }
    }
}
