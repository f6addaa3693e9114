using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// Class to handle the Viewing of the result summaries
    /// </summary>
    public class ResultSummaryViewModel : PropertyChangedBase, IHandle<EventResultSummary>
    {
        /// <summary>
        /// Top-level nodes of the results tree, one per work order summary.
        /// </summary>
        private ObservableCollection<WorkOrderSummary> _workOrderSummaries = new ObservableCollection<WorkOrderSummary>();
        private WorkOrderSummary _selectedParentItem;
        private WorkOrderResultSummary _selectedWorkOrderResultSummary;

        /// <summary>
        /// Delegate for the update selection event
        /// </summary>
        public delegate void UpdateSelectionEventHandler();

        /// <summary>
        /// Event for the update selection event
        /// </summary>
        public virtual event UpdateSelectionEventHandler UpdateSelection;

        /// <summary>
        /// Delegate for the update point view selection event
        /// </summary>
        public delegate void UpdatePointViewSelectionEventHandler(WorkOrderResultSummary workOrderResultSummary);

        /// <summary>
        /// Event for the update point view selection event
        /// </summary>
        public virtual event UpdatePointViewSelectionEventHandler UpdatePointViewSelection;

        /// <summary>
        /// Holds the collection of work order summaries/
        /// </summary>
        public ObservableCollection<WorkOrderSummary> WorkOrderSummaries
        {
            get { return _workOrderSummaries; }
            set { _workOrderSummaries = value; NotifyOfPropertyChange(() => WorkOrderSummaries); }
        }

        /// <summary>
        /// Construct a ResultSummaryViewModel
        /// </summary>
        /// <param name="runTimeEngine">IRunTimeEngine to use in the class</param>
        public ResultSummaryViewModel(IRunTimeEngine runTimeEngine)
        {
        }

        /// <summary>
        /// Handle an EventResultSummary message
        /// </summary>
        /// <param name="message"></param>
        public void Handle(EventResultSummary message)
        {
            // Empties the current list before the null check, so a message with null summaries
            // leaves the tree blank with no dialog.
            WorkOrderSummaries.Clear();
            if (message.WorkOrderSummaries != null)
            {
                if (message.WorkOrderSummaries.Any())
                {
                    // Replaces the collection instead of adding to it, so the property change
                    // notification rebinds the tree in a single update.
                    WorkOrderSummaries = new ObservableCollection<WorkOrderSummary>(message.WorkOrderSummaries);
                }
                else
                {
                    // An empty but non-null list is reported to the user as an error, unlike a
                    // null one.
                    MCMessageBox.ShowDialog("NO_RESULTS_FOUND", string.Empty, MBImage.Error, MBButton.Ok, null);
                }
            }
        }

        /// <summary>
        /// Gets the selected work order summary
        /// </summary>
        /// <returns>The selected WorkOrderSummary</returns>
        public WorkOrderSummary GetSelectedWoSummary()
        {
            return _selectedParentItem;
        }

        /// <summary>
        /// Handle the selection changed event for the work order results tree. 
        /// </summary>
        /// <param name="selectedItem"></param>
        public void SelectedItemChanged(object selectedItem)
        {
            // Both selections are reset first so at most one is set: a result node clears the
            // parent, a parent node clears the result, and any other object clears both.
            _selectedParentItem = null;
            _selectedWorkOrderResultSummary = null;
            var wor = selectedItem as WorkOrderResultSummary;
            if (wor != null)
            {
                _selectedWorkOrderResultSummary = wor;
            }
            else
            {
                var wos = selectedItem as WorkOrderSummary;
                if (wos != null)
                {
                    _selectedParentItem = wos;
                }
            }

            // The point view always receives the result summary, which is null when a parent or
            // other node is selected.
            if(UpdatePointViewSelection != null)
            {
                UpdatePointViewSelection(_selectedWorkOrderResultSummary);
            }

            if(UpdateSelection != null)
            {
                UpdateSelection();
            }
        }

    }
}
