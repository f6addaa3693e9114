/*
 * Declares three empty ObservableCollection subclasses that name collections of status bar,
 * progress and picture info items.
 */
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Selmetra.Calibration.Metcal
{
    public class StatusBarCollection : ObservableCollection<IStatusBarInfo>
    {
    }
    public class ProgressCollection : ObservableCollection<IProgressInfo>
    {
    }
    public class PictureCollection : ObservableCollection<IPictureInfo>
    {
    }
}
