/*
 * Backs a progress window that lists the steps of a check in or check out and exposes the selected
 * step for binding through property-change notifications. The constructor titles the window by
 * direction. It also makes the main window this window's owner and disables it until this window
 * closes. Callers keep the view current by selecting a step and calling UpdateStepDetails, and the
 * abort button aborts whichever step is selected.
 */
using Zaltevik.Mobile.Helpers;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Metcal.i18n;

namespace Zaltevik.Mobile
{
    public partial class MobileProgress : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        ObservableCollection<Step> _steps = new ObservableCollection<Step>();
        Step _selectedStep;

        public MobileProgress(Direction direction)
        {
            InitializeComponent();

            DataContext = this;
            Title = (direction == Direction.CheckOut) ? 
                L.Instance.__("MOBILE_DIALOG_HEADER_CHECK_OUT") : L.Instance.__("MOBILE_DIALOG_HEADER_CHECK_IN");

            if (WindowHelper.MainWindow != null)
            {
                Owner = WindowHelper.MainWindow;    // make the Progress Dialog modal
                WindowHelper.MainWindow.IsEnabled = false;
            }

            // Runs on every activation, so the window is raised again and its close button and
            // control box are removed each time it regains focus.
            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.DisableCloseButton(this);
                WindowHelper.RemoveControlBox(this);
            };

            // Re-enables the main window disabled in the constructor; skipped when there is no
            // main window.
            Closed += (source, args) =>
            {
                if (WindowHelper.MainWindow != null)
                    WindowHelper.MainWindow.IsEnabled = true;
            };
        }


        public string AbortButtonText
        {
            get { return L.Instance.__("MOBILE_DIALOG_ABORT"); }
        }

        public ObservableCollection<Step> Steps
        {
            get { return _steps; }
        }

        public Step SelectedStep
        {
            get
            {
                return _selectedStep;
            }
            set
            {
                _selectedStep = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// False when no step is selected or the selected step is already aborted; otherwise the
        /// step's own CanAbort. Being computed, it raises no change of its own, so
        /// UpdateStepDetails and the abort click raise it.
        /// </summary>
        public bool CanAbort
        {
            get
            {
                if (SelectedStep?.Aborted == false)
                    return SelectedStep?.CanAbort ?? false;
                return false;
            }
        }

        public void UpdateStepDetails()
        {
            // The selected step object may be unchanged while its state has moved on, so both
            // properties are raised again to make the view read them afresh.
            NotifyPropertyChanged("SelectedStep");
            NotifyPropertyChanged("CanAbort");
            EventProcessing.WpfDoEvents();
        }

        public void SelectStep(Step step)
        {
            // Matches by Equals. A step not in the list leaves the selection as it was, and if
            // several are equal the last one ends up selected.
            foreach (Step s in Steps)
            {
                if (s.Equals(step))
                {
                    SelectedStep = s;
                    EventProcessing.WpfDoEvents();
                }
            }
        }

        private void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            SelectedStep.Abort();
            NotifyPropertyChanged("CanAbort");
        }

    }
}
