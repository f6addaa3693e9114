/*
 * An empty code-behind class for the results tab view; it adds no members or behavior.
 */
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.ViewModels;

namespace Selmetra.Calibration.Metcal.Views
{
    public partial class RunTimeResultsTabView : ContentControl
    {
        #region Constructors
        public RunTimeResultsTabView()
        {
        }

        #endregion Constructors
    }
}
