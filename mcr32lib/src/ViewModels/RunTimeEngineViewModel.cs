/*
 * Drives the run tab: the constructor builds the child view models for steps, results, result
 * counts, pictures, progress, sustained items, procedure info and the instrument line, and
 * subscribes each of them and this class to the CommandRunner event bus. Engine events come in
 * through the Handle overloads, which show message dialogs, refresh button bindings and pass draw
 * and procedure-info calls to IRunTimeEngine. The button actions Play, Stop, Abort and
 * ExportGridData call the engine and then raise property-change notifications, so bound buttons
 * re-read their permissions from MetCalConfiguration and the engine state. The Grid Loaded
 * handlers restore panel sizes from the registry, and the splitter handlers store the sizes the
 * user drags to in the size properties.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.DrawLib;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Zaltevik;
using Metcal.i18n;
using Zaltevik.Prompts.Helpers;
using MetCalConfigurationLib;
using System;
using System.Dynamic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// RunTime ViewModel - Part of the CaliburnMicro.Mvvm framework
	/// </summary>
    public class RunTimeEngineViewModel : PropertyChangedBase, IRunTimeEngineViewModel,
        IHandle<EventUpdateControlGUI>, IHandle<EventDisplayMessage>, IHandle<EventUpdateButtonStates>, IHandle<EventSelectAsset>, IHandle<EventUpdateProcedureInfo>, IHandle<EventAutoPlay>,
        IHandle<EventDraw>, IHandle<EventDrawCreate>, IHandle<EventDrawErase>,
        IHandle<EventLogInAsNewUser>, IHandle<EventShowingPromptFile>
    {
        private IRunTimeEngine _runTimeEngine;
        private IWindowManager _windowManager;
        /// <summary>
        /// Used both ways: the constructor subscribes handlers through it, and ClearData,
        /// Handle(EventUpdateButtonStates) and Handle(EventDisplayMessage) publish events through
        /// it.
        /// </summary>
        private CommandRunner _runner;  //event publisher
        /// <summary>
        /// Stays null until an EventDrawCreate arrives, and Handle(EventDraw) passes whatever value
        /// it holds to the engine.
        /// </summary>
        private DrawLine _drawLine;
        /// <summary>
        /// Configuration singleton that answers every visibility and enablement question in the
        /// Is*Visible and Can* properties.
        /// </summary>
        private MetCalConfiguration _metcalConfigSecurity;

        /// <summary>
        /// Index of the column in the main grid whose width is restored and tracked.
        /// </summary>
        private const int MAIN_GRID_COLUMN = 0;
        private const int SIDE_PANEL_GRID_PROC_ROW = 0;
        /// <summary>
        /// Index 1 is skipped, so the results-count panel is the third row of the side panel grid.
        /// </summary>
        private const int SIDE_PANEL_GRID_RESULTS_COUNT_ROW = 2;

        /// <summary>
        /// Static, so the flag is shared by every instance: once any instance has restored the
        /// width, later Loaded calls in the same process skip the registry read.
        /// </summary>
        private static bool _mainGridLoaded = false;  //this is a bit of a kludge to get around the fact that this event fires multiple times after startup.
        private static bool _sidePanelGridLoaded = false;
        /// <summary>
        /// These defaults stay in effect when the registry has no value or the value is blank.
        /// </summary>
        private const double PROC_INFO_COL_DEFAULT_WIDTH = 200.0;
        private const double PROC_INFO_ROW_DEFAULT_HEIGHT = 200.0;
        private const double RESULTS_COUNT_ROW_DEFAULT_HEIGHT = 150.0;
        public double ProcedureInfoColumnWidth { get; private set; } = PROC_INFO_COL_DEFAULT_WIDTH;
        public double ProcedureInfoRowHeight { get; private set; } = PROC_INFO_ROW_DEFAULT_HEIGHT;
        public double ResultsCountRowHeight { get; private set; } = RESULTS_COUNT_ROW_DEFAULT_HEIGHT;

        /// <summary>
        /// Every child view model gets the same engine instance. Each child must be created before
        /// it is subscribed, because the subscriptions cast the children to IHandle&lt;T&gt;; a
        /// child that does not implement that interface makes the cast throw InvalidCastException,
        /// and construction fails.
        /// </summary>
        public RunTimeEngineViewModel(IRunTimeEngine runTimeEngine, CommandRunner runner, IWindowManager windowManager)
		{
			_runTimeEngine = runTimeEngine;
            _windowManager = windowManager;
            _metcalConfigSecurity = MetCalConfiguration.GetInstance();

            // Shown until an EventSelectAsset replaces it.
            this.SelectedAssetName = L.Instance.__("No_Asset");

            this.RunTimeResultsViewModel = new RunTimeResultsViewModel();
            this.StepsBoxViewModel = new StepsBoxViewModel(runTimeEngine);
            this.CurrentSustainedItemsViewModel = new SustainedItemsViewModel();
            this.CurrentPictureViewModel = new PictureViewModel(runTimeEngine);
            this.CurrentProgressViewModel = new ProgressViewModel(runTimeEngine);
            this.CurrentProcedureInfoItemsViewModel = new ProcedureInfoViewModel(runTimeEngine);
            // This is the only child that also gets the runner, so it can publish events as well
            // as receive them.
            this.CurrentRuntimeResultsCountViewModel = new RunTimeResultsCountViewModel(runTimeEngine, runner);
            this.InstrumentLineViewModel = new InstrumentLineViewModel(runTimeEngine);

            //register for certain events
            _runner = runner;
            _runner.Subscribe<EventSelectAsset>(this);
            _runner.Subscribe<EventProgressInfo>((IHandle<EventProgressInfo>)CurrentProgressViewModel);
            _runner.Subscribe<EventLoadImage>((IHandle<EventLoadImage>)CurrentPictureViewModel);
            _runner.Subscribe<EventUpdateStepChange>((IHandle<EventUpdateStepChange>)this.StepsBoxViewModel);
            _runner.Subscribe<EventLoadProcedureSteps>((IHandle<EventLoadProcedureSteps>)this.StepsBoxViewModel);
            _runner.Subscribe<EventUpdateTestPoint>((IHandle<EventUpdateTestPoint>)this.RunTimeResultsViewModel);
            _runner.Subscribe<EventResultCount>((IHandle<EventResultCount>)CurrentRuntimeResultsCountViewModel);
            _runner.Subscribe<EventSustainedItem>((IHandle<EventSustainedItem>)CurrentSustainedItemsViewModel);
            _runner.Subscribe<EventDisplayMessage>((IHandle<EventDisplayMessage>)this);
            _runner.Subscribe<EventProcedureInfo>((IHandle<EventProcedureInfo>)CurrentProcedureInfoItemsViewModel);
            _runner.Subscribe<EventInstrumentLineInfo>((IHandle<EventInstrumentLineInfo>)this.InstrumentLineViewModel);
            _runner.Subscribe<EventUpdateButtonStates>((IHandle<EventUpdateButtonStates>)this);
            _runner.Subscribe<EventUpdateProcedureInfo>((IHandle<EventUpdateProcedureInfo>)this);
            _runner.Subscribe<EventAutoPlay>((IHandle<EventAutoPlay>)this);
            _runner.Subscribe<EventLogInAsNewUser>((IHandle<EventLogInAsNewUser>)this);
            _runner.Subscribe<EventFilterResults>((IHandle<EventFilterResults>)this.RunTimeResultsViewModel);
        }

        public RunTimeResultsViewModel RunTimeResultsViewModel { get; private set; }
        public StepsBoxViewModel StepsBoxViewModel { get; private set; }
        public SustainedItemsViewModel CurrentSustainedItemsViewModel { get; private set; }
        public PictureViewModel CurrentPictureViewModel { get; private set; }
        public ProgressViewModel CurrentProgressViewModel { get; private set; }
        public ProcedureInfoViewModel CurrentProcedureInfoItemsViewModel { get; private set; }

        // this is a kludge, the Loaded event is firing multiple times
        public void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The key becomes "TabRun_ProcedureInfoWidth" under the main window's registry subkey.
            const string SECTION_NAME = "TabRun";

            //this is a bit of a kludge to get around the fact that this event fires multiple times after startup.
            if (!_mainGridLoaded)
            {
                _mainGridLoaded = true;

                try
                {
                    // The subkey comes from the main window, so every tab's size keys sit under
                    // the same per-window location.
                    string recorderWindowRegistrySubkey = RegistryHelper.GetRegistrySubkey(WindowHelper.MainWindow);
                    string key = SECTION_NAME + "_ProcedureInfoWidth"; //$NON-NLS-1$
                    string val = RegistryHelper.ReadFromRegistry(recorderWindowRegistrySubkey, key);
                    // A missing or blank value leaves the column at its current width and
                    // ProcedureInfoColumnWidth at 200.
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        double w = Convert.ToDouble(val);
                        (sender as Grid).ColumnDefinitions[MAIN_GRID_COLUMN].Width = new GridLength(w);
                        // Keeps the property in step with the width actually applied, so the two
                        // do not disagree after a restore.
                        ProcedureInfoColumnWidth = w;
                    }
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex, true);
                }
            }
        }

        /// <summary>
        /// Restores two row heights from one registry subkey. Both reads share one try block, so an
        /// exception while handling the first value skips the second.
        /// </summary>
        public void SidePanelGrid_Loaded(object sender, RoutedEventArgs e)
        {
            const string SECTION_NAME = "TabRun";

            //this is a bit of a kludge to get around the fact that this event fires multiple times after startup.
            if (!_sidePanelGridLoaded)
            {
                _sidePanelGridLoaded = true;

                try
                {
                    string recorderWindowSubkey = RegistryHelper.GetRegistrySubkey(WindowHelper.MainWindow);
                    // The keys become "TabRun_ProcedureInfoHeight" and
                    // "TabRun_ResultsCountHeight".
                    string procKey = SECTION_NAME + "_ProcedureInfoHeight"; //$NON-NLS-1$
                    string resultkey = SECTION_NAME + "_ResultsCountHeight"; //$NON-NLS-1$
                    string val = RegistryHelper.ReadFromRegistry(recorderWindowSubkey, procKey);
                    
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        double h = Convert.ToDouble(val);
                        (sender as Grid).RowDefinitions[SIDE_PANEL_GRID_PROC_ROW].Height = new GridLength(h);
                        ProcedureInfoRowHeight = h;
                    }

                    // The second lookup reuses val. A blank result leaves the results-count row at
                    // its current height and ResultsCountRowHeight at 150.
                    val = RegistryHelper.ReadFromRegistry(recorderWindowSubkey, resultkey);
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        double h = Convert.ToDouble(val);
                        (sender as Grid).RowDefinitions[SIDE_PANEL_GRID_RESULTS_COUNT_ROW].Height = new GridLength(h);
                        ResultsCountRowHeight = h;
                    }
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex, true);
                }
            }
        }

        //save the new width of the ProcedureInfo panel whenever the user drags the divider.
        public void ResultsSplitterDragComplete(object sender, DragCompletedEventArgs e)
        {
            // The splitter's Parent must be a Grid, or the cast throws. ActualWidth is the width
            // as rendered after the drag, not the GridLength that was requested.
            Grid sidePanel = ((Grid)((GridSplitter)sender).Parent);
            ProcedureInfoColumnWidth = sidePanel.ColumnDefinitions[MAIN_GRID_COLUMN].ActualWidth; 
        }

        public void ProcInfoSplitterDragComplete(object sender, DragCompletedEventArgs e) 
        {
            Grid sidePanel = ((Grid)((GridSplitter)sender).Parent);
            // Reads row 0 of the splitter's parent grid, the same row that SidePanelGrid_Loaded
            // restores.
            ProcedureInfoRowHeight = sidePanel.RowDefinitions[SIDE_PANEL_GRID_PROC_ROW].ActualHeight;
        }
        
        public void ResultCountSplitterDragComplete(object sender, DragCompletedEventArgs e) 
        {
            Grid sidePanel = ((Grid)((GridSplitter)sender).Parent);
            ResultsCountRowHeight = sidePanel.RowDefinitions[SIDE_PANEL_GRID_RESULTS_COUNT_ROW].ActualHeight;
        }

        public RunTimeResultsCountViewModel CurrentRuntimeResultsCountViewModel { get; private set; }

        public InstrumentLineViewModel InstrumentLineViewModel { get; private set; }

        public string SelectedAssetName { get; set; }

        public bool IsRunButtonVisible
        {
            get
            {
                // Visibility depends only on the run permission, while CanPlay also checks engine
                // state.
                return _metcalConfigSecurity.IsVisible(SecurableItem.RUN_RUNTIME);

            }
        }

        public bool IsStopButtonVisible
        {
            get
            {
                // The Stop button shows with the stop permission alone, or, when UseMetConnect is
                // set, with the run permission alone.
                return (_metcalConfigSecurity.IsVisible(SecurableItem.STOP_RUNTIME)) || 
                    (global::Zaltevik.RunTime.UseMetConnect && _metcalConfigSecurity.IsVisible(SecurableItem.RUN_RUNTIME));
            }
        }

        public bool IsExportButtonVisible
        {
            get
            {
                return _metcalConfigSecurity.IsVisible(SecurableItem.EXPORT_GRID_DATA);
            }
        }

        /// <summary>
        /// Export is allowed only with the export permission and while no procedure is running;
        /// ProcedureIsRunning is read only after the permission check passes.
        /// </summary>
        public bool CanExportGridData
        {
            get
            {
                bool exportGridData = false;
                exportGridData = _metcalConfigSecurity.IsEnabled(SecurableItem.EXPORT_GRID_DATA);
                if (exportGridData)
                {
                    exportGridData = !ProcedureIsRunning;
                }

                return exportGridData;
            }
        }

        /// <summary>
        /// Starts from the run permission and asks the engine's CanStart only when that permission
        /// is granted.
        /// </summary>
        public bool CanPlay
        {
            get
            {
                bool canPlay = _metcalConfigSecurity.IsEnabled(SecurableItem.RUN_RUNTIME);
                if (canPlay)
                {
                    canPlay = _runTimeEngine.CanStart;
                }

                return canPlay;
            }
        }

        /// <summary>
        /// Uses the same permission rule as IsStopButtonVisible, then also requires that the engine
        /// can stop and that no prompt file is being shown.
        /// </summary>
        public bool CanStop
        {
            get
            {
                bool canStop = (_metcalConfigSecurity.IsEnabled(SecurableItem.STOP_RUNTIME)) || 
                    (global::Zaltevik.RunTime.UseMetConnect && _metcalConfigSecurity.IsEnabled(SecurableItem.RUN_RUNTIME));
                if (canStop)
                {
                    canStop = _runTimeEngine.CanStop && !ShowingPromptFile;
                }

                return canStop;
            }
        }

        public bool CanAbort
        {
            get
            {
                // There is no permission check here: the engine state and the prompt-file flag
                // alone decide it.
                return _runTimeEngine.CanAbort && !ShowingPromptFile;
            }
        }

        /// <summary>
        /// A running procedure is inferred from the engine reporting that it can stop.
        /// </summary>
        public bool ProcedureIsRunning
        {
            get
            {
                return _runTimeEngine.CanStop;
            }
        }

        /// <summary>
        /// Set only by Handle(EventShowingPromptFile), and it blocks both Stop and Abort while
        /// true.
        /// </summary>
        private bool ShowingPromptFile { get; set; }

        /// <summary>
        /// Publishes reset events that RunTimeResultsViewModel and RunTimeResultsCountViewModel
        /// receive through the subscriptions made in the constructor.
        /// </summary>
        void ClearData()
        {
            _runner.TriggerEvent<EventUpdateTestPoint>(new EventUpdateTestPoint(TestPointMode.ResetGrid, null));
            _runner.TriggerEvent<EventResultCount>(new EventResultCount(ResultCountMode.Reset, null));
        }

        //runs delays
        private void PerformDelay(EventDisplayMessage msgPayLoad)
        {
            foreach (MessageLine item in msgPayLoad.MessageEx.MessageLines)
            {
                if (item.DelayAfter > 0 || item.DelayBefore > 0)
                {
                    int totalDelay = item.DelayAfter + item.DelayBefore;
                    Thread.Sleep(totalDelay);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Only writes a file when the results grid has data and the user confirms the save dialog;
        /// cancelling the dialog does nothing and shows no message.
        /// </summary>
        public void ExportGridData()
        {
            if (RunTimeResultsViewModel.HasData())
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Filter = $"{L.Instance.__("CSV")} (*.csv)|*.csv|{L.Instance.__("ALL_FILES")} (*.*)|*.*";
                // The default file name is built from the asset, so an asset named "A1" suggests
                // "A1_data.csv".
                dlg.FileName = SelectedAssetName + "_data.csv";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var path = dlg.FileName;
                    // Columns are separated by tabs, even though the dialog offers a .csv filter.
                    var results = RunTimeResultsViewModel.GetDataAsString('\t');
                    try
                    {
                        // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark. An
                        // I/O failure is reported in an error dialog rather than thrown.
                        System.IO.File.WriteAllText(path, results, Encoding.Unicode);
                        MCMessageBox.ShowDialog("EXPORT_SUCCESS");
                    }
                    catch (Exception ex)
                    {
                        MCMessageBox.ShowErrorDialog($"{L.Instance.__("EXPORT_ERROR")}: {ex.Message}");
                    }
                }
            }
            else
            {
                MCMessageBox.ShowDialog("EXPORT_NO_DATA");
            }
        }

        public void Play()
        {
            // Runs before any check, so the grids are reset even when a license or prompt-file
            // check then stops the start.
            ClearData();

            // These checks apply only when UseMetConnect is set. They run in order (license still
            // valid, license expired, prompt files valid), and the first failure shows an error
            // and returns without starting the engine.
            if (global::Zaltevik.RunTime.UseMetConnect)
            {
                if (global::Zaltevik.RunTime.IsLicenseStillValid() == false)
                {
                    MCMessageBox.ShowErrorDialog("LICENSE_NO_LONGER_VALID");
                    return;
                }

                if (global::Zaltevik.RunTime.IsLicenseExpired())
                {
                    MCMessageBox.ShowErrorDialog("License_Expired");
                    return;
                }

                // Checks the pre-test, pass and fail prompt files together and returns one success
                // flag and one message for all three.
                var (isValidateFileSuccess, resultMessage) = PromptHelper.ValidatePromptFiles(
                MetcalConfigurationManager.Instance.PreTestPrompt,
                MetcalConfigurationManager.Instance.PassPrompt,
                MetcalConfigurationManager.Instance.FailPrompt);
                if(!isValidateFileSuccess)
                {
                    MCMessageBox.ShowErrorDialog($"{L.Instance.__("PROMPT_FILE_ERROR")}{Environment.NewLine}{Environment.NewLine}{resultMessage}");
                    return;
                }
            }

            // Start is given IntPtr.Zero; its long result is used below only to decide the
            // auto-run shutdown.
            long result = _runTimeEngine.Start(IntPtr.Zero);
            NotifyOfPropertyChange(() => CanPlay);
            NotifyOfPropertyChange(() => CanExportGridData);

            // In auto-run mode, a Start result of 1 closes the application's main window.
            if (_runTimeEngine.AutoRun && result == 1)
            {
                System.Windows.Application.Current.MainWindow.Close();
            }            
        }

        public void Stop()
        {
            _runTimeEngine.Stop();
            // Only CanStop is re-notified here; the other buttons refresh when an
            // EventUpdateButtonStates arrives.
            NotifyOfPropertyChange(() => CanStop);
        }

        public void Abort()
        {
            //confirm the abort
            EventDisplayMessage msgPayLoad = new EventDisplayMessage(
                        message: L.Instance.__("TERMINATE_CONFIRM"),
                         title: L.Instance.__("TERMINATE_RUN"),
                         buttons: MessageButtons.YesNo,
                         response: MessageResponse.No,
                         valueType: MessageValueType.None,
                         type: MessageDisplayType.Question);
            // Calls this class's own message handler directly. That handler blocks until the
            // dialog closes and writes the user's choice back into msgPayLoad.Response.
            Handle(msgPayLoad);

            // The payload starts as No, and Handle overwrites it with the view model's response,
            // so only a No response cancels the abort.
            if (msgPayLoad.Response == MessageResponse.No)
            {
                return; //this is ok, its just how we forced a response
            }

            // Silences any beep still sounding before the engine is aborted.
            Beeper.Instance.Stop(true); //stop any beeps, because we are terminating the run.

            _runTimeEngine.Abort();
            NotifyOfPropertyChange(() => CanAbort);
        }

        /// <summary>
        /// Events - IHandle<T>
        /// </summary>
        /// <param name="payload"></param>

        /// <summary>
        /// This occurs occasionally during a procedure like a new test point.  We don't have a scenario, and therefore no requirement for using this.  
        /// Yet, it is registered with _runTimeEngine, so we need to have this event.
        /// </summary>
        /// <param name="payload"></param>
        public void Handle(EventUpdateControlGUI payload)
        {
            //do nothing
        }

        public void Handle(EventSelectAsset assetPayload)
        {
            // A null asset name becomes an empty string, so the bound text never receives null.
            this.SelectedAssetName = assetPayload.AssetName ?? string.Empty;
            NotifyOfPropertyChange(() => SelectedAssetName);
        }

        /// <summary>
        /// Shows a message built from the payload and blocks until it closes, in one of two ways.
        /// Messages with special constructs open a modeless window that this method pumps until it
        /// closes; all others open as a modal dialog. Information messages beep for the whole time
        /// they are shown. The user's response is copied back into the payload so the caller can
        /// read it.
        /// </summary>
        public void Handle(EventDisplayMessage msgPayLoad)
        {
            // Null check for the future where null may be used as a display file
            // to improve performance by avoiding opening and closing of the file repeatedly.
            if (msgPayLoad != null)
            {
                dynamic settings = new ExpandoObject();
                settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                settings.Owner = WindowHelper.MainWindow;
                SimpleMessageViewModel msgViewModel = new SimpleMessageViewModel(msgPayLoad);

                if (msgPayLoad.Type == MessageDisplayType.Information)
                {
                    Beeper.Instance.Beep();
                }

                //if its a message with special LPXML that requires a Metroscreen to process.  We have to show the window our own way because of how we need to keep it open.
                if (msgPayLoad.HasSpecialConstructs)
                {
                    // When the message is not shown line by line, the delays for every line run
                    // together before the window opens.
                    if (msgPayLoad.MessageEx.LineByLine == false)
                    {
                        PerformDelay(msgPayLoad);
                    }

                    // Opened modeless so the view model can keep running the message content; the
                    // loop below then makes the call block as if it were modal.
                    _windowManager.ShowWindow(msgViewModel, null, settings);

                    //allow the dialog to run lpxml or perform delays. This is an awful hack
                    msgViewModel.TriggerMessageEx(_runner);

                    //make sure its in front of maincontrols
                    Window window = ((ViewAware)msgViewModel).GetView(null) as Window;
                    window?.Focus();

                    // Pumps WPF messages until the view model reports it is no longer displayed.
                    // Without this loop the method would return at once, and the response would be
                    // read before the user answered.
                    while (msgViewModel.IsDisplayed)
                    {
                        //The dialog box needs to trigger the next part of the LPXML and close when done
                        EventProcessing.WpfDoEvents();
                    }

                    //clear any drawing
                    _runner.TriggerEvent<EventDrawErase>(new EventDrawErase());
                }
                else
                {
                    _windowManager.ShowDialog(msgViewModel, null, settings);
                }

                if (msgPayLoad.Type == MessageDisplayType.Information)
                {
                    Beeper.Instance.Stop(false);
                }

                // This write-back is how Abort and other callers that raise the event get the
                // answer.
                msgPayLoad.Response = msgViewModel.Response;
            }
        }

        /// <summary>
        /// Re-queries all four button states, then updates the status bar. If Play is allowed it
        /// sets Ready; otherwise, if Stop is allowed, it publishes a run-datetime item with empty
        /// text. If neither is allowed it sends no status-bar event. EventUpdateRunState is always
        /// published.
        /// </summary>
        public void Handle(EventUpdateButtonStates message)
        {
            NotifyOfPropertyChange(() => CanPlay);
            NotifyOfPropertyChange(() => CanStop);
            NotifyOfPropertyChange(() => CanAbort);
            NotifyOfPropertyChange(() => CanExportGridData);

            //update the status bar. I didn't want to publish two events from a single event handler, so doing it this way is a bit of a hack.  
            if (CanPlay)
            {
                EventStatusBarInfo statusBarInfo = new EventStatusBarInfo(StatusBarStatuses.Ready);
                _runner.TriggerEvent(statusBarInfo);
            }
            else if (CanStop)
            {
                EventStatusBarInfo statusBarInfo = new EventStatusBarInfo(StatusBarItemType.Run_Datetime, ""); //If a user can stop, the procedure is alreaddy running
                _runner.TriggerEvent(statusBarInfo);
            }

            _runner.TriggerEvent(new EventUpdateRunState());
        }

        public void Handle(EventShowingPromptFile showPromptFilePayload)
        {
            // Stop and Abort both depend on this flag, so both are re-notified.
            ShowingPromptFile = showPromptFilePayload.IsShowingPromptFile;
            NotifyOfPropertyChange(() => CanAbort);
            NotifyOfPropertyChange(() => CanStop);
        }

        public void Handle(EventUpdateProcedureInfo pxePayload)
        {
            // Passes the selected procedure, its path and its UID straight to the engine.
            _runTimeEngine.UpdateProcedureInfo(pxePayload.SelectedPxe, pxePayload.Path, pxePayload.TpdUid);
        }

        /// <summary>
        /// Permissions can differ from one user to the next, so every property that depends on
        /// permissions or engine state is re-notified.
        /// </summary>
        public void Handle(EventLogInAsNewUser payload)
        {
            NotifyOfPropertyChange(() => CanPlay);
            NotifyOfPropertyChange(() => CanAbort);
            NotifyOfPropertyChange(() => CanExportGridData);
            NotifyOfPropertyChange(() => CanStop);
            NotifyOfPropertyChange(() => IsExportButtonVisible);
            NotifyOfPropertyChange(() => IsRunButtonVisible);
            NotifyOfPropertyChange(() => IsStopButtonVisible);
            NotifyOfPropertyChange(() => ProcedureIsRunning);
            NotifyOfPropertyChange(() => SelectedAssetName);
        }

        public void Handle(EventAutoPlay payload)
        {
            NotifyOfPropertyChange(() => CanPlay);
            NotifyOfPropertyChange(() => CanExportGridData);
        }

        #region Drawing

        /// <summary>
        /// Uses the line from the most recent EventDrawCreate, or null if none has arrived yet.
        /// </summary>
        public void Handle(EventDraw eventDraw)
        {
            _runTimeEngine.Draw(eventDraw.Draw, _drawLine);
        }

        public void Handle(EventDrawCreate eventDrawCreate)
        {
            _drawLine = eventDrawCreate.Line;
        }

        public void Handle(EventDrawErase none)
        {
            // Also reached from Handle(EventDisplayMessage), which publishes EventDrawErase once a
            // special message closes.
            _runTimeEngine.DestroyDraw();
        }

        #endregion
    }
}
