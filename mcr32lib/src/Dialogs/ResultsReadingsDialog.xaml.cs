/*
 * Window that lists the stored readings for one point and lets the user edit and save them. The
 * constructor loads the readings from storage into a list, and the view model's grid collection
 * wraps that list. Edit switches to edit mode, which makes the grid writable and swaps the visible
 * button panels. Apply sends only readings flagged IsDirty back to storage and, on success, clears
 * the flags and leaves edit mode; Discard reloads from storage if anything was changed. Every
 * bound state property is computed from _isEditable and the readings, so each state change is
 * followed by explicit change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.ViewModels;
using System.Windows.Forms;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Converters;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    public partial class ResultsReadingsDialog : Window, INotifyPropertyChanged
    {
        #region Properties
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ResultsReadingsViewModel CurrentResultsReadingsViewModel { get; set; } = new ResultsReadingsViewModel();

        public bool CanEdit { get; set; } = true;
        #endregion Properties

        #region "Constructor/Destructor"

        public ResultsReadingsDialog(Guid pointUid)
        {
            InitializeComponent();
            Title = L.Instance.__("POINT_READINGS");
            // DataContext is the window itself, so XAML bindings resolve against the properties
            // below. Readings are loaded during construction, so a storage error is reported
            // before the window is shown.
            this.DataContext = this;
            this.Owner = WindowHelper.MainWindow;
            
            _pointUid = pointUid;
            LoadReadings(_pointUid);

            this.Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }

        #endregion "Constructor/Destructor"


        #region Event Handlers
        private bool _isEditable = false;
        private Guid _pointUid;
        private int _readingsCount;
        private List<WorkOrderResultPointReading> _readings;

        /// <summary>
        /// Hidden rather than Collapsed keeps the panel's layout space while it is not shown.
        /// </summary>
        public Visibility ApplyDiscardPanelVisibility
        {
            get
            {
                if (_isEditable) return Visibility.Visible;
                else return Visibility.Hidden;
            }
        }

        public Visibility EditPanelVisibility
        {
            get
            {
                if (!_isEditable) return Visibility.Visible;
                else return Visibility.Hidden;
            }
        }

        public int ReadingsCount
        {
            get
            {
                return _readingsCount;
            }
            set
            {
                // Setting the count also raises a change for ReadingsCountLabel, because that
                // label is computed from the count and has no setter of its own.
                _readingsCount = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(ReadingsCountLabel));
            }
        }

        public String ReadingsCountLabel
        {
            get
            {
                // For example, with 12 readings this yields the translated Count text followed by
                // " [12]".
                return string.Format("{0} [{1}]", L.Instance.__("Count"), ReadingsCount);
            }
        }

        public bool CanClose
        {
            get
            {
                return !_isEditable;
            }
        }

        public bool CanApply
        {
            get
            {
                if (!_isEditable) return false;
                return _readings.Any(r => r.IsDirty);
            }
        }

        /// <summary>
        /// CanApply is computed, so nothing notifies when a reading's IsDirty flag flips. Code that
        /// changes readings calls this so the Apply button is evaluated again.
        /// </summary>
        public void RefreshApplyButtonState()
        {
            NotifyPropertyChanged(nameof(CanApply));
        }

        /// <summary>
        /// Replaces _readings and the view model's ReadingsData with a fresh list from storage,
        /// which drops any unsaved edits. A failure is logged and shown to the user rather than
        /// thrown.
        /// </summary>
        private void LoadReadings(Guid pointUid)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                _readings = McRegistry.MetcalStorage.GetWorkOrderResultPointReading(pointUid);
                ReadingsCount = _readings.Count;
                CurrentResultsReadingsViewModel.ReadingsData = new BindableCollection<WorkOrderResultPointReading>(_readings);
                // ReadingsData was replaced rather than changed in place, so the property is
                // announced again for bindings through it to reach the new collection.
                NotifyPropertyChanged(nameof(CurrentResultsReadingsViewModel));
            }
            catch (Exception e)
            {
                MCLogger.Log(e);
                MCMessageBox.ShowErrorDialog("MSG_ERROR_GETTING_READINGS");
            }
            finally
            {
                // Runs even after a failure, so the wait cursor never stays on.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void Discard_Click(object sender, RoutedEventArgs e)
        {
            // Reloading only when something is dirty avoids a storage round trip when the user
            // entered edit mode but changed nothing.
            if (_readings.Where(r => r.IsDirty).ToList().Any())
            {
                LoadReadings(_pointUid);
            }

            SetEditable(false);
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Only changed readings are sent. With none dirty, the click does nothing and the
            // dialog stays in edit mode.
            var dirty = _readings.Where(r => r.IsDirty).ToList();
            if (dirty.Any())
            {
                try
                {
                    MCPleaseWait.ShowWindow(WindowHelper.MainWindow, 0, L.Instance.__("MSG_SAVING_UPDATED_RESULTS"));
                    var changed = McRegistry.MetcalStorage.UpdateWorkOrderResultPointReadings(dirty);
                    MCPleaseWait.CloseWindow();
                    // A false result leaves the dirty flags and edit mode in place, so the user
                    // can apply again or discard.
                    if (!changed)
                    {
                        MCMessageBox.ShowErrorDialog("MSG_ERROR_SAVING_RESULTS", WindowHelper.MainWindow);
                        return;
                    }

                    // Clearing the flags on the whole list matches clearing them on the saved
                    // subset, since only dirty readings were sent.
                    _readings.ForEach(r => r.IsDirty = false);
                    SetEditable(false);
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex);
                    MCMessageBox.ShowErrorDialog("MSG_ERROR_SAVING_RESULTS", WindowHelper.MainWindow);
                }
                finally
                {
                    MCPleaseWait.CloseWindow();
                }
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            SetEditable(true);
        }

        /// <summary>
        /// Single switch for edit mode: grid writability follows _isEditable, and every bound
        /// property derived from it is announced again, because none of them has a setter that
        /// would notify on its own.
        /// </summary>
        private void SetEditable(bool value)
        {
            _isEditable = value;
            CurrentResultsReadingsViewModel.IsGridReadOnly = !_isEditable;
            NotifyPropertyChanged(nameof(CanEdit));
            NotifyPropertyChanged(nameof(CanClose));
            NotifyPropertyChanged(nameof(ApplyDiscardPanelVisibility));
            NotifyPropertyChanged(nameof(EditPanelVisibility));
            NotifyPropertyChanged(nameof(CanApply));
        }

        #endregion Event Handlers


    }
}
