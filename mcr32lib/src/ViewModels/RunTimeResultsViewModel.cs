using Caliburn.Micro;
using TestPassStatus = Selmetra.Calibration.DatabaseUtils.TestPassStatuses;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Enums;
using System.Windows.Interop;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    public class RunTimeResultsViewModel :
        PropertyChangedBase,
        IHandle<EventUpdateTestPoint>,
        IHandle<EventFilterResults>
    {
        #region Variables
        private const int REMOVE_COUNT = -1;
        private SolidColorBrush _alternatingRowColor;
        private BindableCollection<TestPointData> _filteredPoints;
        private bool _showFilteredResults;
        private BindableCollection<TestPointData> _points = new BindableCollection<TestPointData>();
        private i18nAllCaps _allCaps = new i18nAllCaps();

        private DataGrid _pointsDataGrid;
        private TestPointData _firstVisibleRow;
        #endregion

        #region Constructors

        public RunTimeResultsViewModel()
        {
            SetAlternatingRowColor();
        }
        #endregion

        #region Properties
        public BindableCollection<TestPointData> Points
        {
            get
            {
                // The grid binds to Points, so switching _showFilteredResults changes the shown
                // source; callers must raise a change for "Points" after switching.
                if (!_showFilteredResults)
                {
                    return _points;
                }
                else
                {
                    return _filteredPoints;
                }
            }

           
        }

        /// <summary>
        /// Used to know which is the first row visible for when calling the filter,
        /// it will be needed to scroll to that row after filtering
        /// </summary>
        /// <param name="row">Row index in Points</param>
        public void SetFirstVisibleRow(int row)
        {
            // An index past the end leaves no remembered row, which turns ScrollToFirstVisibleRow
            // into a no-op.
            _firstVisibleRow = Points.Count > row ? Points[row] : null;
        }


        public string ResultHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_RESULT", null) as string;
        }

        public string NoHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_NO", null) as string;
        }

        public string RangeHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_RANGE", null) as string;
        }

        public string UutHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_UUT", null) as string;
        }

        public string RefHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_REF", null) as string;
        }

        public string CHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_C", null) as string;
        }

        public string ModHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_MOD", null) as string;
        }

        public string ErrorHeader
        {
            get
                => _allCaps.Convert(null, null, "Error", null) as string;
        }

        public string TolHeader
        {
            get
                => _allCaps.Convert(null, null, "HEADER_TOL", null) as string;
        }

        public bool HasData()
        {
            return _points.Any();
        }

        #endregion

        #region Methods
        public string GetDataAsString(char separator)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Header has extra separators after UUT, REF, MOD and Error because each of those
            // values is split into number and unit columns below.
            var header = L.Instance.__("HEADER_RESULT").ToUpper()
                + separator
                + L.Instance.__("HEADER_NO").ToUpper()
                + separator
                + L.Instance.__("HEADER_RANGE").ToUpper()
                + separator
                + L.Instance.__("HEADER_UUT").ToUpper()
                + separator
                + separator
                + L.Instance.__("HEADER_REF").ToUpper()
                + separator
                + separator
                + L.Instance.__("HEADER_C").ToUpper()
                + separator
                + L.Instance.__("HEADER_MOD").ToUpper()
                + separator
                + separator
                + L.Instance.__("Error").ToUpper()
                + separator
                + separator
                + L.Instance.__("HEADER_TOL").ToUpper();
            stringBuilder.AppendLine(header);
            // Export always uses every point, whatever filter is active; only struck-out rows are
            // skipped.
            foreach (var data in _points)
            {
                if (!data.IsRowStrikedOut)
                {
                    var currentRow = data.TestPassStatusForExport()
                        + separator
                        + data.Number
                        + separator
                        + data.Range ;
                    // Label rows export only status, number and range, so they have fewer columns
                    // than the header.
                    if (!data.IsLabelRow)
                    {
                        currentRow += separator
                        + data.UUTIndicated.SplitNumberAndUnits(separator)
                        + separator          
                        + data.SystemActual.SplitNumberAndUnits(separator)
                        + separator
                        + data.CFlag
                        + separator
                        + data.Modifier.SplitNumberAndUnits(separator)
                        + separator;
                        currentRow += data.Error.SplitNumberAndUnits(separator) 
                        + separator
                        + data.Tol; 
                    }
                    stringBuilder.AppendLine(currentRow);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Scroll to bottom of results grid data display.
        /// </summary>
        public void RowIsLoading(DataGrid dg, DataGridRowEventArgs e)
        {
            // The grid is captured from the first row load so later filter handling can scroll it.
            if (dg != null && dg.Items.Count > 0)
            {
                if (_pointsDataGrid == null)
                {
                    _pointsDataGrid = dg;
                }

                // Find DataGrid Scrollviewer and scroll to bottom.
                Decorator dataGridBorder = VisualTreeHelper.GetChild(dg, 0) as Decorator;
                if (dataGridBorder != null)
                {
                    ScrollViewer scrollViewer = dataGridBorder.Child as ScrollViewer;
                    scrollViewer?.ScrollToEnd();
                }
            }
        }

        /// <summary>
        /// Update state machine delegate, driven by <see cref="EventUpdateTestPoint"/> data.
        /// </summary>
        /// <param name="message"><see cref="EventUpdateTestPoint"/> data.</param>
        public void Handle(EventUpdateTestPoint message)
        {
            if (message == null)
            {
                return;
            }
            switch (message.Mode)
            {
                case TestPointMode.Add:
                    _points.Add(message.Data);
                    break;
                case TestPointMode.ResetGrid:
                    _points.Clear();
                    // Clearing the grid also drops any active display filter so the new run is
                    // shown unfiltered.
                    _showFilteredResults = false;
                    NotifyOfPropertyChange("Points");
                    break;
                case TestPointMode.Remove:
                    if (_points.Any())
                    {
                        // Remove strikes out the last added row instead of deleting it, keeping it
                        // visible but excluded from filters and export.
                        _points[_points.Count - 1].IsRowStrikedOut = true;
                        _points.Refresh();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Gets the alternating row color.
        /// </summary>
        public SolidColorBrush AlternatingRowBackground
        {
            get { return _alternatingRowColor; }
            private set
            {
                _alternatingRowColor = value;
                NotifyOfPropertyChange("AlternatingRowBackground");
            }
        }

        /// <summary>
        /// Update state machine delegate, driven by <see cref="EventFilterResults"/> data.
        /// </summary>
        /// <param name="message"><see cref="EventFilterResults"/> data.</param>
        public void Handle(EventFilterResults message)
        {
            if (message != null)
            {
                if (message.TestResultStatus == REMOVE_COUNT)
                {
                    ClearResultsFilter();
                }
                else
                {
                    FilterResults(message.TestResultStatus);
                }
                // Filtering changes which rows exist in Points, so scroll back to the row the user
                // was viewing.
                ScrollToFirstVisibleRow();
            }
        }

        /// <summary>
        /// Scrolls the data grid to the last know first visible row. If the last known index is not visible it
        /// will scroll to the next valid entry.
        /// </summary>
        private void ScrollToFirstVisibleRow()
        {
            if (_pointsDataGrid != null && _firstVisibleRow != null)
            {
                try
                {
                    if (Points.Contains(_firstVisibleRow)) // If the current ItemsSource contains the row?
                    {
                        _pointsDataGrid.ScrollIntoView(_firstVisibleRow);
                    }
                    else // either change ItemSource from non striked data to striked data, or vice-versa.
                    {
                        // Get the next valid row and show it as first row.
                        int i = _points.IndexOf(_firstVisibleRow) + 1; // Start with next row                     
                        do // Loop while we look for a valid next entry
                        {
                            // When the remembered row is the last one, i equals _points.Count here
                            // and the indexer throws; the catch below logs it.
                            var row = _points[i]; // get the data entry
                            if (Points.Contains(row)) // If the current ItemsSource contains the row?
                            {
                                _firstVisibleRow = row; // override the _firstVisibleRow                                        
                                break; // And exit the loop
                            }
                        }
                        while (++i < _points.Count);// and and keep looking for a valid row to be first visible.
                                                    // At this point if we haven't found a valid next index we will show the first row.
                        if (i >= _points.Count)
                        {
                            // No later row is visible, so fall back to the first row; this throws
                            // if the filtered view is empty, and the exception is logged.
                            _firstVisibleRow = Points[0];
                        }
                        _pointsDataGrid.ScrollIntoView(_firstVisibleRow);
                    }
                }
                catch (System.Exception e)
                {
                    MCLogger.Log("ScrollToFirstVisibleRow exception: " + e.Message, LogVerbosity.Warning);
                }
            }
        }

        /// <summary>
        /// Updates <see cref="_alternatingRowColor"/> object according to the disable status.
        /// </summary>
        /// <param name="disable">True to disable the alternating color, false to enable it.</param>
        private void SetAlternatingRowColor(bool disable = false)
        {
            // Alternating colour is turned off while highlighting so highlighted rows stand out
            // from the striping.
            AlternatingRowBackground = disable ?
                null : (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFF8F8F8"));
        }

        /// <summary>
        /// Clears the current test result filter displaying all existing registers.
        /// </summary>
        private void ClearResultsFilter()
        {
            _showFilteredResults = false;
            _filteredPoints = null;
            SetAlternatingRowColor(false);
            foreach (TestPointData row in _points)
            {
                row.HighlightRow = false;
            }
            _points.Refresh();
            NotifyOfPropertyChange("Points");
        }

        /// <summary>
        /// Gets the result filter type from configuration file.
        /// </summary>
        /// <returns></returns>
        private ResultFilterTypeOption GetResultFilterType()
        {      
            
            // A missing or unrecognised configuration value falls back to Display filtering.
            if(!Enum.TryParse(MetcalConfigurationManager.Instance.ResultFilter, out ResultFilterTypeOption filter))
            {
                return ResultFilterTypeOption.Display;
            }
            
            return filter;          
        }

        /// <summary>
        /// Filters the test results according to the <see cref="ResultFilterTypeOption"/> on 
        /// configuration file.
        /// </summary>
        /// <param name="status">Result filter value indicating which test result state to search.</param>
        private void FilterResults(int status)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var filter = GetResultFilterType();
                switch (filter)
                {
                    case ResultFilterTypeOption.Display:
                        {
                            _filteredPoints = new BindableCollection<TestPointData>();
                            foreach (TestPointData row in _points)
                            {
                                row.HighlightRow = false;

                                if (!row.IsRowStrikedOut)
                                {                                    
                                    // Unstruck label rows with a Blank status are kept in the
                                    // filtered view as section headings alongside matching points.
                                    if ((row.IsLabelRow && row.TestPassStatus == (int)TestPassStatus.Blank)
                                        || row.TestPassStatus == status)
                                    {                                        
                                        _filteredPoints.Add(row);
                                    }
                                }
                            }
                            _showFilteredResults = true;
                        }
                        break;

                    case ResultFilterTypeOption.Highlight:
                        {
                            // Highlight mode keeps the full list visible and only marks matching
                            // rows.
                            _showFilteredResults = false;
                            SetAlternatingRowColor(true);
                            foreach (TestPointData row in _points)
                            {
                                row.HighlightRow = (!row.IsRowStrikedOut && (row.TestPassStatus == status));
                            }
                            _points.Refresh();
                        }
                        break;
                }
            }
            catch
            {
                // Ignore filtering errors.                
            }
            finally
            {
                // Runs even if filtering threw, so the wait cursor is restored and the grid
                // rebinds to whichever source is active.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                NotifyOfPropertyChange("Points");               
            }
        }       
    }
}
