/*
 * Holds the rows for a readings grid and a flag that says whether the grid may be edited. Both
 * setters raise property change notices, so a bound view refreshes when the whole collection is
 * swapped or the flag changes.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// Class to handle Run Time Results Readings.
    /// </summary>
    public class ResultsReadingsViewModel : PropertyChangedBase
    {
        private BindableCollection<WorkOrderResultPointReading> _readingsData = new BindableCollection<WorkOrderResultPointReading>();
        /// <summary>
        /// Starts true, so the grid stays read-only until a caller sets IsGridReadOnly to false.
        /// </summary>
        private bool _isGridReadOnly = true;
        /// <summary>
        /// Construct a ResultsReadingsViewModel
        /// </summary>
        public ResultsReadingsViewModel()
        {
        }

        /// <summary>
        /// Grid data
        /// </summary>
        public BindableCollection<WorkOrderResultPointReading> ReadingsData
        {
            get { return _readingsData; }
            set { _readingsData = value; NotifyOfPropertyChange(() => ReadingsData); }
        }

        
        public bool IsGridReadOnly
        {
            get { return _isGridReadOnly; }
            set { _isGridReadOnly = value; NotifyOfPropertyChange(() => IsGridReadOnly); }
        }
    }

}
