/*
 * Drives a single progress bar from EventProgressInfo messages. An add message empties the bound
 * list and puts the bar in it, sized to the section count. Each update message moves it on by one,
 * a finish message fills it, and a clear message empties the list. The same bar instance is reused
 * across runs, so each add resets its range and value through setupProgressBar.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal.ViewModels
{

    public class ProgressViewModel : PropertyChangedBase, IHandle<EventProgressInfo>
    {
        private IRunTimeEngine _runTimeEngine;
        private ProgressCollection _lstItems = new ProgressCollection();
        private ProgressBarObj _progressBar = new ProgressBarObj();

        void setupProgressBar(int maxValue)
        {
            _progressBar.Minimum = 0;
            _progressBar.Maximum = maxValue;
            _progressBar.Value = 0;
            _progressBar.MinHeight = 8;
            _progressBar.MinWidth = 100;
        }
        public ProgressViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;
        }
        public ProgressCollection ProcedureProgress
        {
            get
            {
                return _lstItems;
            }
        }
        public void Handle(EventProgressInfo message)
        {
            if (message != null)
            {
                if (message.Status == ProgressStatus.AddProgressBar)
                {
                    _progressBar.Maximum = message.NumSections;
                    _lstItems.Clear(); // removes all items and puts up just the progress bar
                    setupProgressBar(message.NumSections);
                    _lstItems.Add(_progressBar);
                }
                else if (message.Status == ProgressStatus.UpdateProgressBar)
                {
                    // Each update adds one section. WPF coerces Value into the Minimum..Maximum
                    // range, so with NumSections 4 a fifth update leaves the bar at 4.
                    _progressBar.Value += 1;
                }
                else if (message.Status == ProgressStatus.ClearProgressBar)
                {
                   _lstItems.Clear(); // removes all items
                }
                else if (message.Status == ProgressStatus.FinishProgressBar)
                {
                    // Fills the bar even if fewer updates arrived, so a bar at 2 of 5 jumps to 5.
                    _progressBar.Value = _progressBar.Maximum;
                }
            }
        }
    }

    /// <summary>
    /// A WPF ProgressBar that also implements IProgressInfo and carries a Caption string held in a
    /// plain field, without change notification.
    /// </summary>
    public class ProgressBarObj : ProgressBar, IProgressInfo
    {
        private string _caption;

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
    }
}
