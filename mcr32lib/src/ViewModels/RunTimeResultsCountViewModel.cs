using Caliburn.Micro;
using TestPassStatus = Selmetra.Calibration.DatabaseUtils.TestPassStatuses;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// Handles logic and commands of RunTimeCountTable view.
    /// </summary>
    public class RunTimeResultsCountViewModel : IHandle<EventResultCount>
    {
        /// <summary>
        /// Value used to remove UI data items.
        /// </summary>
        private const int REMOVE_COUNT = -1;
        /// <summary>
        /// Pass index data in the result list.
        /// </summary>
        private const int INDEX_PASS = 0;
        /// <summary>
        /// Pass Indefinite index data in the result list.
        /// </summary>
        private const int INDEX_PASS_INDETERMINATE = 1;
        /// <summary>
        /// Marginal index data in the result list.
        /// </summary>
        private const int INDEX_MARGINAL = 2;
        /// <summary>
        /// Fail Indefinite index data in the result list.
        /// </summary>
        private const int INDEX_FAIL_INDETERMINATE = 3;
        /// <summary>
        /// Fail index data in the result list.
        /// </summary>
        private const int INDEX_FAIL = 4;
        /// <summary>
        /// Amount of count rows to show.
        /// </summary>
        private const int MAX_COUNT_ROWS = 5;
        /// <summary>
        /// Command runner used to issue events from this view.
        /// </summary>
        private CommandRunner _runner;
        /// <summary>
        /// Test Pass status of selected row.
        /// </summary>
        private int _currentHighlightTestResultStatus = REMOVE_COUNT;
        /// <summary>
        /// Run Time Engine object.
        /// </summary>
        private IRunTimeEngine _runTimeEngine;
        /// <summary>
        /// Stores last know <see cref="TestResultStatus"/> to be used to update the correct data in the Result list.
        /// </summary>
        private int _lastResultStatus;
        /// <summary>
        /// Datagrid object handle.
        /// </summary>
        private DataGrid _datagrid;
        /// <summary>
        /// Data to be displayed in the result counter grid.
        /// </summary>
        public BindableCollection<ResultCountData> CountData { get; }
        /// <summary>
        /// Creates an instance of <see cref="RunTimeResultsCountViewModel"/>.
        /// </summary>
        /// <param name="runTimeEngine"><see cref="IRunTimeEngine"/> object handling RunTime operations.</param>
        /// <param name="runner"><see cref="CommandRunner"/> object used to issue events from RunTimeView screen.</param>
        public RunTimeResultsCountViewModel(IRunTimeEngine runTimeEngine, CommandRunner runner)
        {
            _runTimeEngine = runTimeEngine;
            _runner = runner;
            CountData = new BindableCollection<ResultCountData>();
            // The five count rows exist from construction, so Accumulate and Reset can index them
            // before any result arrives.
            CreateInitialPoints();
        }
        /// <summary>
        /// <see cref="DataGrid.PreviewKeyDown"/> event handler. This method prevents all scroll key strokes from scrolling the 
        /// datagrid from the Runtime screen.
        /// </summary>
        /// <param name="sender">Object calling the event handler.</param>
        /// <param name="e"><see cref="KeyEventArgs"/> data.</param>
        public void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            /* This prevents the datagrid from scrolling from user interaction.*/
            e.Handled = true;
        }
        /// <summary>
        /// <see cref="DataGrid.Loaded"/> event handler.
        /// </summary>
        /// <param name="sender">Object calling the event handler.</param>
        /// <param name="e"><see cref="RoutedEventArgs"/> data.</param>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Kept so mouse and reset handlers can read and clear the grid selection.
            _datagrid = sender as DataGrid;
        }
        /// <summary>
        /// <see cref="DataGrid.PreviewMouseUp"/> event handler.
        /// </summary>
        /// <param name="e"><see cref="MouseButtonEventArgs"/> data.</param>
        public void OnMouseUp(MouseButtonEventArgs e)
        {
            try
            {
                // Filtering by click is offered only when the engine is a MetcalClassic, since
                // only that type exposes IsRunning here.
                if (_runTimeEngine is not MetcalClassic runTime)
                {
                    return;
                }                
                if (!runTime.IsRunning)
                {
                    // _datagrid is set in OnLoaded; a click before that throws and is swallowed by
                    // the empty catch below.
                    if (_datagrid.CurrentCell.Item is not ResultCountData data)
                    {
                        return;
                    }
                    // Clicking the row that is already selected toggles the filter off;
                    // REMOVE_COUNT tells listeners to show all results again.
                    if (_currentHighlightTestResultStatus == data.TestResultStatus)
                    {
                        // Clear current selection.
                        _currentHighlightTestResultStatus = REMOVE_COUNT;
                        _datagrid.SelectedItem = null;
                        _runner.TriggerEvent(new EventFilterResults(REMOVE_COUNT));
                    }
                    else
                    {
                        // Set new selection.
                        _currentHighlightTestResultStatus = data.TestResultStatus;
                        _runner.TriggerEvent(new EventFilterResults(_currentHighlightTestResultStatus));
                    }
                }
                else
                {
                    // prevent click action to be shown when we are running a calibration.
                    _datagrid.SelectedItem = null;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// <see cref="EventResultCount"/> event handler.
        /// </summary>
        /// <param name="message"><see cref="EventResultCount"/> data.</param>
        public void Handle(EventResultCount message)
        {
            if (message == null)
            {
                return;
            }
            switch (message.Mode)
            {
                case ResultCountMode.Accumulate:
                    // A status equal to REMOVE_COUNT means undo one count rather than add one, so
                    // the step is -1 instead of +1.
                    int valueToAccumulate = message.Data.TestResultStatus == REMOVE_COUNT ? REMOVE_COUNT : 1;
                    // Returns null for a status outside the five known outcomes, which makes the
                    // next line throw.
                    var dataItem = GetCountItemToUpdate(message.Data.TestResultStatus);
                    dataItem.Count += valueToAccumulate;
                    // Recorded so a later remove call, which carries no status of its own,
                    // decrements the row that was last incremented.
                    _lastResultStatus = dataItem.TestResultStatus;
                    break;
                case ResultCountMode.Reset:
                    // Assumes CountData still holds exactly the five rows made by
                    // CreateInitialPoints; fewer rows would throw here.
                    for (int i = 0; i < MAX_COUNT_ROWS; i++)
                    {
                        CountData[i].Count = 0;
                    }
                    // Reset can arrive before the grid has loaded, when no selection exists to
                    // clear.
                    if (_datagrid != null)
                    {
                        _datagrid.SelectedItem = null;
                    }
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Creates the initial points to be displayed in the result count table.
        /// </summary>
        private void CreateInitialPoints()
        {
            // Insertion order must match the INDEX_ constants, because GetCountItemToUpdate reads
            // rows by those fixed positions.
            CountData.Add(new ResultCountData((int)TestPassStatus.Pass, 0));
            CountData.Add(new ResultCountData((int)TestPassStatus.Indeterminate_pass, 0));
            CountData.Add(new ResultCountData((int)TestPassStatus.Marginal, 0));
            CountData.Add(new ResultCountData((int)TestPassStatus.Indeterminate_fail, 0));
            CountData.Add(new ResultCountData((int)TestPassStatus.Fail, 0));
        }
        /// <summary>
        /// Returns the <see cref="ResultCountData"/> object to be updated.
        /// </summary>
        /// <param name="testResultStatus"><see cref="TestPassStatus"/> status to be updated in the result count list.</param>
        /// <returns>This method returns the <see cref="ResultCountData"/> object to be updated.</returns>
        /// <remarks>
        /// Uses <see cref="_lastResultStatus"/> as backup to get the object in scenarios where we receive a remove call and we need
        /// to know the last valid result received.
        /// </remarks>
        private ResultCountData GetCountItemToUpdate(int testResultStatus)
        {
            // A remove call is redirected to the last accumulated status, so only one step back is
            // tracked: two removes in a row both decrement that same row.
            testResultStatus = testResultStatus == REMOVE_COUNT ? _lastResultStatus : testResultStatus;
            switch (testResultStatus)
            {
                case (int)TestPassStatus.Pass:
                    return CountData[INDEX_PASS];
                case (int)TestPassStatus.Indeterminate_pass:
                    return CountData[INDEX_PASS_INDETERMINATE];
                case (int)TestPassStatus.Marginal:
                    return CountData[INDEX_MARGINAL];
                case (int)TestPassStatus.Indeterminate_fail:
                    return CountData[INDEX_FAIL_INDETERMINATE];
                case (int)TestPassStatus.Fail:
                    return CountData[INDEX_FAIL];
                default:
                    return null;
            }
        }
    }
}
