#region Using Directives


using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using MetCalConfigurationLib;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Configuration;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;

using Selmetra.Calibration.Metcal;
using Metcal.i18n;

#endregion Using directives


namespace Selmetra.Calibration.Metcal.ViewModels
{
   [Export(typeof(RunTimeResultsTabViewModel))]
   public class RunTimeResultsTabViewModel : PropertyChangedBase, IHandle<EventUpdatePointsApplyButtonState>
   {
      private const double SEARCH_RESULTS_COL_DEFAULT_WIDTH = 250.0;
      private const int SEARCH_RESULTS_COLUMN = 0;

      private CommandRunner _runner;
      private MetCalConfigurationLib.MetCalConfiguration _metcalConfigSecurity;

      private int _resultSummaryCount;
      private int _pointCount;

      private string _pointDataName = string.Empty;
      private bool _searchGridLoaded;
      private bool _canExport;
      private bool _canDelete;

      private bool _isEditing;
      private WorkOrderResultSummary _workOrderResultSummary;
      private List<WorkOrderFullResults> _resultsFullData;

      public double SearchResultsColumnWidth { get; private set; } = SEARCH_RESULTS_COL_DEFAULT_WIDTH;

      public string WorkOrderNumber { get; set; } = string.Empty;

      public string AssetNumber { get; set; } = string.Empty;

      [ImportingConstructor]
      public RunTimeResultsTabViewModel(CommandRunner cmdRunner)
      {
         _runner = cmdRunner;
                  
         // Result Summary view.
         CurrentResultSummaryViewModel = new ResultSummaryViewModel(App.RunTime.Engine);
         // The summary view raises UpdateSelection whenever its selection changes, and that
         // refreshes the Export, Delete and Edit states.
         CurrentResultSummaryViewModel.UpdateSelection += UpdateButtonStates;
         CurrentResultSummaryViewModel.UpdatePointViewSelection += CurrentResultSummaryViewModel_UpdatePointViewSelection;
         _runner.Subscribe<EventResultSummary>(CurrentResultSummaryViewModel);

         //Points view.
         CurrentResultsPointsViewModel = new ResultsPointsViewModel(_runner);
         _runner.Subscribe<EventEditResults>(CurrentResultsPointsViewModel);
         _runner.Subscribe<EventResultsFullData>(CurrentResultsPointsViewModel);
         
         _runner.Subscribe<EventUpdatePointsApplyButtonState>(this);
         // The class handles EventLogInAsNewUser through a Handle method but only declares IHandle
         // for EventUpdatePointsApplyButtonState. This general subscription is what routes the
         // login event here.
         _runner.Subscribe(this);

         _metcalConfigSecurity = MetCalConfiguration.GetInstance();
      }

      public string PointDataName
      {
         get { return _pointDataName; }
         set
         {
            _pointDataName = value;
            NotifyOfPropertyChange(() => PointDataName);
         }
      }

      public string ResultSummaryCountLabel => $"{L.Instance.__("Count")} [{_resultSummaryCount}]";

      public string PointCountLabel => $"{L.Instance.__("Count")} [{_pointCount}]";

      public bool CanExport => _canExport;

      public bool CanDelete => _canDelete;     

      public bool CanEdit
      {
         get 
         {
            // Editing needs a selected summary and at least one loaded result, and the user must
            // also hold the RunTimeModifyAsFound permission. _resultsFullData is read without a
            // null check; it is assigned in ClearPointGrid and QueryFullResultsData.
            if (_workOrderResultSummary == null || !_resultsFullData.Any())
            {
               return false;
            }
            return _metcalConfigSecurity.IsEnabled(SecurableItem.RunTimeModifyAsFound);
         }
      }

      public bool CanApply
      {
         get
         {
            if(_isEditing)
            {
               // Apply is enabled only while editing and only when at least one loaded result
               // reports a change.
               return _resultsFullData.Any(p => p.IsAnyDirty);
            }
            return false;
         }
      }

      public bool EditModeDisabled => !_isEditing;

      public ResultSummaryViewModel CurrentResultSummaryViewModel { get; private set; }

      public ResultsPointsViewModel CurrentResultsPointsViewModel { get; private set; }

      public Visibility EditPanelVisibility => (_isEditing) ? Visibility.Hidden : Visibility.Visible;

      public Visibility ApplyDiscardPanelVisibility => (_isEditing) ? Visibility.Visible : Visibility.Hidden; 

      public Visibility PointCountVisibility => (_pointCount > 0) ? Visibility.Visible : Visibility.Hidden;

      public Visibility ResultSummaryCountVisibility => (_resultSummaryCount > 0) ? Visibility.Visible : Visibility.Hidden;

      /// <summary>
      /// Updates the state of the Apply button depending on whether the result's data is dirty 
      /// or not.
      /// </summary>
      public void Handle(EventUpdatePointsApplyButtonState payload)
      {
         // This handler only re-evaluates CanApply; the dirty state itself lives on the
         // WorkOrderFullResults items.
         NotifyOfPropertyChange(() => CanApply);
      }

      public void Clear()
      {
         this.AssetNumber = string.Empty;
         this.WorkOrderNumber = string.Empty;
         NotifyOfPropertyChange(() => AssetNumber);
         NotifyOfPropertyChange(() => WorkOrderNumber);

         _resultSummaryCount = 0;
         NotifyOfPropertyChange(() => ResultSummaryCountLabel);
         NotifyOfPropertyChange(() => ResultSummaryCountVisibility);

         // Clear the result summary and result points.  A null list will mean tell to clear the grid as opposed to an empty list which may or may not reload the grid.
         var evt = new EventResultSummary(null); 
         _runner.TriggerEvent(evt);
         // ClearPointGrid runs before UpdateButtonStates, so CanEdit is re-evaluated after the
         // selection and point data have been reset.
         ClearPointGrid();

         UpdateButtonStates();
      }      

      public void Search()
      {
         try
         {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Both search fields are trimmed and written back so the text boxes show the values
            // that were actually searched.
            AssetNumber = AssetNumber.Trim();
            WorkOrderNumber = WorkOrderNumber.Trim();
            NotifyOfPropertyChange(() => AssetNumber);
            NotifyOfPropertyChange(() => this.WorkOrderNumber);

            // Any failure in the lookup or in the events below is logged and swallowed. The
            // finally block always restores the cursor.
            List<WorkOrderSummary> woSummary = McRegistry.MetcalStorage.GetWorkOrderSummary(AssetNumber, WorkOrderNumber);
            _resultSummaryCount = woSummary.Count;
            NotifyOfPropertyChange(() => ResultSummaryCountLabel);
            NotifyOfPropertyChange(() => ResultSummaryCountVisibility);
            
            var evt = new EventResultSummary(woSummary);
            _runner.TriggerEvent(evt);
            // A new search drops the previous point data so stale points never show against the
            // new summary list.
            ClearPointGrid();
            UpdateButtonStates();
         }
         catch (Exception ex)
         {
            MCLogger.Log(ex);
         }
         finally
         {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
         }
      }

      /// <summary>
      /// Switch to edit mode so the result data can be modified. 
      /// </summary>
      public void Edit()
      {
         SetEditMode(true);
      }

      
      /// <summary>
      /// Reverts all changes made to the result data. 
      /// </summary>
      public void Discard()
      {
         // Changes are reverted by reloading the selected result from storage. When nothing is
         // dirty the reload is skipped and only edit mode is turned off.
         if(_resultsFullData.ToList().Where(r => r.IsAnyDirty).Any())
         {
            this.QueryFullResultsData(_workOrderResultSummary.WorkOrderResultUID);
         }       
         SetEditMode(false);
      }

      /// <summary>
      /// Saves any changes made to the point data. 
      /// </summary>
      public void Apply()
      {
         var dirtyResults = _resultsFullData.ToList().Where(r => r.IsAnyDirty).ToList();
         if (dirtyResults.Any())
         {
            try
            {
               MCPleaseWait.ShowWindow(WindowHelper.MainWindow, 0, L.Instance.__("MSG_SAVING_UPDATED_RESULTS"));
               // Only the dirty results are sent to storage, and the wait window is closed before
               // any error dialog so the two never overlap. The finally block closes it a second
               // time on every path, including the early return.
               bool success = McRegistry.MetcalStorage.UpdateWorkOrderFullResults(dirtyResults);
               MCPleaseWait.CloseWindow();
               // On failure the screen stays in edit mode with the dirty flags set, so the user
               // can retry Apply or choose Discard.
               if (!success)
               {
                  MCMessageBox.ShowErrorDialog("MSG_ERROR_SAVING_RESULTS", WindowHelper.MainWindow);
                  return;
               }

               // Saved rows are written to storage, so every dirty flag is reset here; otherwise
               // CanApply would stay true and Discard would re-query data that already matches
               // storage.
               _resultsFullData.ForEach(r => {
                                                r.IsPointsDirty = false;
                                                r.IsPointStatisticsDirty = false;
                                                r.IsPointTolerancesDirty = false;
                                                r.IsPointUncertaintiesDirty = false;
                                                r.IsPointExNumericsDirty = false;
                                                r.IsPointExLogicalsDirty = false;
                                                r.IsPointExStringsDirty = false;
                                            });

               SetEditMode(false); 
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
      

      /// <summary>
      /// Exports the selected results.
      /// </summary>
      public void Export()
      {
         try
         {
            var wosummary = CurrentResultSummaryViewModel.GetSelectedWoSummary();
            // GetSelectedWoSummary is not null-checked here; a null selection throws, and the
            // exception is logged. The export writes to the user data directory.
            McRegistry.ExportStorage.ExportSavedResults(wosummary.WorkOrderNumber, wosummary.AssetKey, wosummary.ResultGroupKey.ToString(), MetcalConfigurationManager.Instance.UserDataDirectory, true);
         }
         catch (Exception e)
         {
            MCLogger.Log(e);
         }        
      }

      /// <summary>
      /// Event handler for the user moving the splitter between the search results and the point panel.
      /// </summary>
      public void SearchResultsColumnSplitterDragComplete(object sender, DragCompletedEventArgs e)
      {
         if (sender is GridSplitter splitter)
         {
            if(splitter.Parent is Grid grid)
            {
               // The width is only remembered in SearchResultsColumnWidth. Nothing here writes it
               // back to the registry.
               this.SearchResultsColumnWidth = grid.ColumnDefinitions[SEARCH_RESULTS_COLUMN].ActualWidth;
            }   
         }
      }

      /// <summary>
      /// Event handler for when the grid loads on the main window.  It is used here to set the initial width of the search results column the saved user preference value. 
      /// </summary>
      public void SearchGrid_Loaded(object sender, RoutedEventArgs e)
      {
         // The Loaded event can fire again, for example when the tab is shown once more. The flag
         // makes sure the saved width is applied only once and does not overwrite a width the user
         // dragged afterwards.
         if (!_searchGridLoaded)
         {
            _searchGridLoaded = true;
            try
            {
               var registryWorkOrderSearchResultsWidth = RegistryHelper.ReadFromRegistry(RegistryHelper.GetRegistrySubkey(WindowHelper.MainWindow), "TabResults_SearchResultsWidth", MetApp.McTouch);
               // A missing or blank value keeps the default of 250. A value that cannot be parsed
               // throws inside the try, so it is logged and the default is kept.
               if (!string.IsNullOrWhiteSpace(registryWorkOrderSearchResultsWidth))
               {
                  double searchResultsColWidth = Convert.ToDouble(registryWorkOrderSearchResultsWidth);
                  // The sender is assumed to be the Grid that holds the search results column. Any
                  // other sender throws an InvalidCastException, which is caught and logged.
                  var grid = (Grid)sender;
                  grid.ColumnDefinitions[SEARCH_RESULTS_COLUMN].Width = new GridLength(searchResultsColWidth);
                  this.SearchResultsColumnWidth = searchResultsColWidth;
               }
            }
            catch (Exception ex)
            {
               MCLogger.Log(ex);
            }
         }
      }

      /// <summary>
      /// Evetnt Handler to deal with the user logging in.
      /// </summary>
      public void Handle(EventLogInAsNewUser message)
      {
         // A different user may hold different permissions, so CanEdit has to be re-queried.
         NotifyOfPropertyChange(() => CanEdit);
      }

      /// <summary>
      /// Sets the editing state which results in all buttons (Apply, Discard, etc) and points grid to update their state as well. 
      /// Any Edit related logic dealing with the results grid, should be done here.
      /// </summary>
      private void SetEditMode(bool value)
      {
         _isEditing = value;

         // Switch the point column to/from edit mode.
         var eventPointView = new EventEditResults(_isEditing);
         // The points view listens for EventEditResults, so it switches its columns into or out of
         // edit mode together with the button panels below.
         _runner.TriggerEvent(eventPointView);

         NotifyOfPropertyChange(() => EditPanelVisibility);
         NotifyOfPropertyChange(() => ApplyDiscardPanelVisibility);
         NotifyOfPropertyChange(() => EditModeDisabled);
         NotifyOfPropertyChange(() => CanApply);
      }

      /// <summary>
      /// Clears the point grid.  This results in sending an event to the pointview to ClearGrid(). 
      /// </summary>
      private void ClearPointGrid()
      {
         // Clearing _workOrderResultSummary makes CanEdit false until a new result is selected.
         _workOrderResultSummary = null;
         _pointCount = 0;
         NotifyOfPropertyChange(() => PointCountLabel);
         NotifyOfPropertyChange(() => PointCountVisibility);
         this.PointDataName = string.Empty;

         // Clear the point view.
         _resultsFullData = new List<WorkOrderFullResults>();
         var eventPointView = new EventResultsFullData(_resultsFullData);
         _runner.TriggerEvent(eventPointView);
      }

      /// <summary>
      /// Queries the point data using the passed on workOrderResultKey and updates the relevants
      /// properties on the view so the view can reflect the new data.  Additionally, events are
      /// triggered to update the other front-end panels that require this data.
      /// </summary>
      private void QueryFullResultsData(Guid? guid)
      {
         try
         {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // A null guid means the selection was cleared, so an empty list is published instead
            // of querying storage.
            if (guid != null)
            {
               // If this query throws, _resultsFullData keeps its previous contents and no event
               // is sent, so the points view is left as it was.
               _resultsFullData = McRegistry.MetcalStorage.GetWorkOrderFullResults((Guid)guid);
            }
            else
            {
               _resultsFullData = new List<WorkOrderFullResults>();
            }
            
            _pointCount = _resultsFullData.Count;
            NotifyOfPropertyChange(() => PointCountLabel);
            NotifyOfPropertyChange(() => PointCountVisibility);

            // Update the point view.
            var eventPointView = new EventResultsFullData(_resultsFullData);
            _runner.TriggerEvent(eventPointView);
         }
         catch (Exception e)
         {
            MCLogger.Log(e);
         }
         finally
         {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
         }
      }

      /// <summary>
      /// Event handler to handle when a different search result is selected.  
      /// Used to update the front-end panels that depend on the new selection.
      /// </summary>
      private void CurrentResultSummaryViewModel_UpdatePointViewSelection(WorkOrderResultSummary workOrderResultSummary)
      {            
         _workOrderResultSummary = workOrderResultSummary;
         // A null selection clears the section name and, through QueryFullResultsData, empties the
         // point grid.
         this.PointDataName = _workOrderResultSummary?.WorkOrderResultSection ?? string.Empty;
         this.QueryFullResultsData(_workOrderResultSummary?.WorkOrderResultUID);
      }      

      /// <summary>
      /// Updates the state of all manually entered buttons.
      /// </summary>
      private void UpdateButtonStates()
      {
         var sum = CurrentResultSummaryViewModel.GetSelectedWoSummary();

         // Export is only possible with a selection, and storage must accept the result group key,
         // which is passed as its string form.
         _canExport = (sum != null && McRegistry.ExportStorage.CanExport($"{sum.ResultGroupKey}"));
         NotifyOfPropertyChange(() => CanExport);

         // CanDelete is notified, but _canDelete is never assigned in this class, so it keeps its
         // default value.
         NotifyOfPropertyChange(() => CanDelete);

         NotifyOfPropertyChange(() => CanEdit);
      }
   }
}
