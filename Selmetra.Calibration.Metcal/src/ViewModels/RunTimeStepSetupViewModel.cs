/*
 * Backs the setup tab where a user picks a device under test and a calibration procedure before a
 * run. Permission checks against MetCalConfiguration decide which buttons and procedure-selector
 * entries are visible and enabled, and most of them also pass when RunTime.UseMetConnect is set
 * and the shared METCONNECT securable allows it. Selections go through App.RunTime; afterwards the
 * view model raises property changes and triggers EventUpdateButtonStates through the
 * CommandRunner so other views recheck their state. Login and run-state events arrive through the
 * Handle methods and refresh the same bindings, and the constructor subscribes the procedure-info
 * and run-history panels to the runner. The widths of the recent-list and device columns are read
 * from the registry once when the grid loads and tracked again after each splitter drag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Caliburn.Micro;
using Selmetra.Calibration;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Zaltevik;
using Metcal.Storage;
using MetCalConfigurationLib;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// Exported under its concrete type so MEF builds it through the ImportingConstructor below,
    /// which also sets up the runner subscriptions that deliver login and run-state events.
    /// </summary>
    [Export(typeof(RunTimeStepSetupViewModel))]
    public class RunTimeStepSetupViewModel : PropertyChangedBase,
                                             IHandle<EventUpdateRunState>,
                                             IHandle<EventLogInAsNewUser>,
                                             IRunTimeStepSetupViewModel
    {
        #region private members

        private IWindowManager _windowManager;
        private IEventAggregator _events;
        /// <summary>
        /// Used both to subscribe handlers and to trigger events such as EventUpdateButtonStates,
        /// EventSelectAsset and EventTabChange.
        /// </summary>
        private CommandRunner runner;
        /// <summary>
        /// Singleton permission store. Every visibility and enabled property queries it on read, so
        /// bindings see a change only after a property-change notification.
        /// </summary>
        private MetCalConfiguration _metcalConfigSecurity;

        /// <summary>
        /// Starting widths for the two resizable columns, kept until MainGrid_Loaded finds saved
        /// widths in the registry.
        /// </summary>
        private const double DUT_COL_DEFAULT_WIDTH = 250;
        private const double RECENT_LIST_COL_DEFAULT_WIDTH = 250;
        /// <summary>
        /// Indexes into the grid's ColumnDefinitions, used by MainGrid_Loaded and the splitter
        /// handlers to find the two resizable columns.
        /// </summary>
        private const int MAIN_GRID_RECENT_COLUMN = 0;
        private const int MAIN_GRID_DUT_COLUMN = 2;

        /// <summary>
        /// Current entry of the procedure selector. It is null when no entry is visible or enabled,
        /// and the text and tooltip properties read it.
        /// </summary>
        private ComboBoxItem _selectedProcedureItem;
        private bool _isSelectPxeVisible;
        private bool _isSelectPxeEnabled;
        private bool _isSelectVELLAVANProcedureVisible;
        private bool _isSelectVELLAVANProcedureEnabled;
        /// <summary>
        /// Backing list for the procedure selector, cleared and rebuilt by
        /// SetupSelectProcedureItems at construction and on every new login.
        /// </summary>
        private readonly ObservableCollection<ComboBoxItem> _lstSelectProcedureItems = new ObservableCollection<ComboBoxItem>();
        private bool _isSelectProcedureDropDownButtonVisible;
        private bool _canBtnSelectProcedureDropDown;
        /// <summary>
        /// Ensures saved widths are applied only on the first Loaded event; WPF can raise Loaded
        /// again when the grid re-enters the visual tree.
        /// </summary>
        private bool _mainGridLoaded = false;
        /// <summary>
        /// Index of the current selector entry; SaveProcedureSelectionMode persists it as
        /// ProcedureSelectionMode, and it is -1 when nothing is selected.
        /// </summary>
        private int _procedureSelectionIndex;

        #endregion

        #region public properties

        public ProcedureInfoViewModel CurrentProcedureInfoItemsViewModel { get; set; }

        public RunHistoryViewModel CurrentRunHistoryViewModel { get; set; }

        /// <summary>
        /// Always returns the same collection instance, because SetupSelectProcedureItems clears
        /// and refills it rather than replacing it.
        /// </summary>
        public ObservableCollection<ComboBoxItem> cmboSelectProcedure
        {
            get
            {
                return _lstSelectProcedureItems;
            }
        }

        public bool IsSelectProcedureDropDownButtonVisible
        {
            get { return _isSelectProcedureDropDownButtonVisible; }
            set
            {
                _isSelectProcedureDropDownButtonVisible = value;
                NotifyOfPropertyChange(() => IsSelectProcedureDropDownButtonVisible);
            }
        }

        public bool IsSelectProcedureDropDownComboVisible
        {
            // Computed from the list count, so it must be re-notified by hand whenever the list is
            // rebuilt; it is true only with two or more entries.
            get { return _lstSelectProcedureItems.Count > 1; }
        }

        public bool IsSelectVELLAVANProcedureEnabled
        {
            get { return this._isSelectVELLAVANProcedureEnabled; }
            set
            {
                this._isSelectVELLAVANProcedureEnabled = value;
                NotifyOfPropertyChange(() => IsSelectVELLAVANProcedureEnabled);
            }
        }

        public bool IsSelectVELLAVANProcedureVisible
        {
            get { return this._isSelectVELLAVANProcedureVisible; }
            set
            {
                this._isSelectVELLAVANProcedureVisible = value;
                NotifyOfPropertyChange(() => IsSelectVELLAVANProcedureVisible);
            }
        }

        public bool IsSelectPxeEnabled
        {
            get { return this._isSelectPxeEnabled; }
            set
            {
                this._isSelectPxeEnabled = value;
                NotifyOfPropertyChange(() => IsSelectPxeEnabled);
            }
        }

        public bool IsSelectPxeVisible
        {
            get { return this._isSelectPxeVisible; }
            set
            {
                this._isSelectPxeVisible = value;
                NotifyOfPropertyChange(() => IsSelectPxeVisible);
            }
        }

        /// <summary>
        /// Visible when the user's own securable allows it, or when RunTime.UseMetConnect is set
        /// and the shared METCONNECT securable is visible. The permission properties that follow
        /// repeat this pattern, using IsEnabled for the Can variants.
        /// </summary>
        public bool IsSelectUUTVisible {
            get {
                return _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_SELECT_UUT) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool IsRemoveUUTVisible {
            get {
                return _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_REMOVE_UUT) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool CanRemoveUUT {
            get {
                return _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_REMOVE_UUT) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool IsRecentRemoveVisible {
            get {
                return _metcalConfigSecurity.IsVisible(SecurableItem.PREVIOUS_TEST_REMOVE) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool CanRemoveRecent {
            get {
                return _metcalConfigSecurity.IsEnabled(SecurableItem.PREVIOUS_TEST_REMOVE) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool IsRecentSelectVisible {
            get {
                return _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_HISTORY_RECALL) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsVisible(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public bool CanSelectPreviousHistoryTest {
            get {
                return _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_HISTORY_RECALL) ||
                       (RunTime.UseMetConnect && _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            }
        }

        public IRunTimeEngineViewModel RunTimeEngineViewModel
        {
            get
            {
                return App.RunTime.Engine.RunTimeEngineViewModel;
            }
        }

        public string SelectedProcedureName
        {
            get
            {
                return App.RunTime.SelectedProcedureName;
            }
        }

        public bool CanBtnSelectProcedureDropDown
        {
            get
            {
                return _canBtnSelectProcedureDropDown;
            }

            set
            {
                _canBtnSelectProcedureDropDown = value;
                NotifyOfPropertyChange(() => CanBtnSelectProcedureDropDown);
            }
        }

        public string SelectedProcedureItemText
        {
            get
            {
                // Null when no selector entry could be chosen, for example when no procedure entry
                // is visible to this user.
                if (_selectedProcedureItem == null)
                {
                    return string.Empty;
                }
                return _selectedProcedureItem.Content.ToString();
            }
        }

        public string SelectProcedureToolTip
        {
            get
            {
                string tip = string.Empty;
                if (_selectedProcedureItem != null)
                {
                    string currentSelection = _selectedProcedureItem.Content.ToString();
                    // Entries are matched by their displayed, upper-cased localized text rather
                    // than by index, ignoring case; any other entry yields an empty tooltip.
                    if (currentSelection.Equals(TextForSelectPXE(), StringComparison.OrdinalIgnoreCase))
                    {
                        tip = TextForSelectPXEToolTip();
                    }
                    else if (currentSelection.Equals(TextForSelectVellaVanProcedure(), StringComparison.OrdinalIgnoreCase))
                    {
                        tip = TextForSelectVellaVanProcedureToolTip();
                    }
                }
                return tip;
            }
        }

        public bool CanSelectAssetViaUI
        {
            get
            {
                // Device selection is blocked while the engine reports CanAbort, whatever the
                // permissions say. Handle(EventUpdateRunState) re-notifies this property when the
                // run state changes.
                return (!App.RunTime.Engine.CanAbort &&
                        (_metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_SELECT_UUT) ||
                         (RunTime.UseMetConnect && _metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT))));
            }
        }

        public bool IsProcedureRunning
        {
            get
            {
                // A running procedure is inferred from the engine's CanStop flag.
                return App.RunTime.Engine.CanStop;
            }
        }

        /// <summary>
        /// SelectedProcedureName isn't empty
        ///  AND There are some UUTs in the list
        /// </summary>
        public bool CanExecuteProcedure
        {
            get
            {
                // A whitespace-only name counts as empty. Because the value is computed from
                // App.RunTime, it is re-notified after every asset or procedure change.
                return !string.IsNullOrWhiteSpace(SelectedProcedureName) &&
                       UUTs.Any();
            }
        }

        public ObservableCollection<IRunTimeAsset> UUTs
        {
            get
            {
                // This is the engine's own collection, so the Clear, Add and Remove calls in this
                // class change the engine's device list directly.
                return App.RunTime.UUTs;
            }
        }

        /// <summary>
        /// Set by MainGrid_Loaded from the registry and by DutColumnSplitterDragComplete from the
        /// column's ActualWidth.
        /// </summary>
        public double DutColumnWidth { get; private set; } = DUT_COL_DEFAULT_WIDTH;

        public double RecentListColumnWidth { get; private set; } = RECENT_LIST_COL_DEFAULT_WIDTH;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public RunTimeStepSetupViewModel(CommandRunner cmdRunner, IWindowManager windowManager, IEventAggregator events)
        {
            _windowManager = windowManager;
            _events = events;

            runner = cmdRunner;

            // Permissions must be loaded before SetupLocalProperties runs, because it reads them
            // to build the procedure selector.
            _metcalConfigSecurity = MetCalConfiguration.GetInstance();

            SetupLocalProperties();

            //Attach the procedure information panel to its event aggregators
            CurrentProcedureInfoItemsViewModel = new ProcedureInfoViewModel(App.RunTime.Engine);
            runner.Subscribe<EventProcedureInfo>(CurrentProcedureInfoItemsViewModel);

            //Attach the recent run history panel to its event aggregators
            CurrentRunHistoryViewModel = new RunHistoryViewModel(App.RunTime.Engine);
            runner.Subscribe<EventRunHistory>(CurrentRunHistoryViewModel);
            // A double-click in the history panel reaches SelectPreviousHistoryTest only when the
            // history-recall permissions allow it.
            CurrentRunHistoryViewModel.DoubleClickRunHistoryItem += CurrentRunHistoryViewModel_DoubleClickRunHistoryItem;

            // Login and run-state events are handled by this view model itself, through the two
            // Handle methods below.
            runner.Subscribe<EventLogInAsNewUser>(this);
            runner.Subscribe<EventUpdateRunState>(this);
        }

        #endregion

        #region Init

        /// <summary>
        /// Recomputes the four procedure-entry flags from the current permissions and then rebuilds
        /// the selector. It runs at construction and again on each login, so the entries follow the
        /// logged-in user.
        /// </summary>
        private void SetupLocalProperties()
        {
            // The PXE entry follows the same MetConnect override as the asset permissions. The
            // VELLAVAN entry depends only on its own securable.
            this.IsSelectPxeVisible = this._metcalConfigSecurity.IsVisible(SecurableItem.PROCEDURE_SELECT_PXE) ||
                                      (RunTime.UseMetConnect && this._metcalConfigSecurity.IsVisible(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            this.IsSelectPxeEnabled = this._metcalConfigSecurity.IsEnabled(SecurableItem.PROCEDURE_SELECT_PXE) ||
                                      (RunTime.UseMetConnect && this._metcalConfigSecurity.IsEnabled(SecurableItem.ASSET_PREVIOUS_SELECT_METCONNECT));
            this.IsSelectVELLAVANProcedureVisible = this._metcalConfigSecurity.IsVisible(SecurableItem.PROCEDURE_SELECT_VELLAVAN_PROC);
            this.IsSelectVELLAVANProcedureEnabled = this._metcalConfigSecurity.IsEnabled(SecurableItem.PROCEDURE_SELECT_VELLAVAN_PROC);

            // Must come after the flag assignments, because the list is built from those flags.
            SetupSelectProcedureItems();
        }

        /// <summary>
        /// Acts on the current selector entry. Callers must set _selectedProcedureItem first, as
        /// OnProcedureSelectionChanged does, because Content is read without a null check.
        /// </summary>
        private void PerformSelectingProcedure()
        {
            string value = _selectedProcedureItem.Content.ToString();
            NotifyOfPropertyChange(() => SelectedProcedureItemText);
            NotifyOfPropertyChange(() => SelectProcedureToolTip);
            // The mode is saved before the branch runs, so the choice is remembered even when the
            // VELLAVAN path stops at the "select DUT first" message.
            SaveProcedureSelectionMode();

            // Only the two known entries trigger an action; any other text falls through with just
            // the mode saved.
            if (value.Equals(TextForSelectPXE(), StringComparison.OrdinalIgnoreCase))
            {
                SelectProcedureExecutable();
            }
            else if (value.Equals(TextForSelectVellaVanProcedure(), StringComparison.OrdinalIgnoreCase))
            {
                // A VELLAVAN procedure is chosen for a device, so one must already be in the UUT
                // list.
                if (App.RunTime.UUTs.Count > 0)
                {
                    SelectVELLAVANProcedure();
                }
                else
                {
                    MCMessageBox.ShowDialog("SELECT_DUT_FIRST");
                }
            }
        }

        private string TextForSelectPXE()
        {
            // Upper-cased so the entry text and the comparisons in SelectProcedureToolTip and
            // PerformSelectingProcedure use identical strings. The tooltip texts are used as
            // returned.
            return L.Instance.__("SELECT_PXE").ToUpper();
        }

        private string TextForSelectPXEToolTip()
        {
            return L.Instance.__("Select_PXE_File");
        }

        private string TextForSelectVellaVanProcedure()
        {
            return L.Instance.__("SELECT_VELLAVAN_PROC").ToUpper();
        }

        private string TextForSelectVellaVanProcedureToolTip()
        {
            return L.Instance.__("Select_VELLAVAN_Procedure");
        }

        /// <summary>
        /// Builds the entries in a fixed order, the PXE entry first and the second entry after it.
        /// A saved index therefore points at a different entry depending on which entries are
        /// visible.
        /// </summary>
        private void SetupSelectProcedureItems()
        {
            ComboBoxItem item = null;

            _lstSelectProcedureItems.Clear();

            // A hidden entry is left out entirely, while a visible but disabled entry is added
            // with IsEnabled false, so it shows but cannot be picked.
            if (IsSelectPxeVisible)
            {
                item = new ComboBoxItem();
                item.Content = TextForSelectPXE();
                item.IsEnabled = IsSelectPxeEnabled;
                _lstSelectProcedureItems.Add(item);
            }

            if (IsSelectVELLAVANProcedureVisible)
            {
                item = new ComboBoxItem();
                item.Content = TextForSelectVellaVanProcedure();
                item.IsEnabled = IsSelectVELLAVANProcedureEnabled;
                _lstSelectProcedureItems.Add(item);
            }

            // With no items, SetCurrentProcedureItem would find nothing to select, so the
            // selection is cleared and the bindings are refreshed here.
            if (_lstSelectProcedureItems.Any())
            {
                SetCurrentProcedureItem();
            }
            else
            {
                _selectedProcedureItem = null;
                IsSelectProcedureDropDownButtonVisible = false;
                CanBtnSelectProcedureDropDown = false;
                NotifyOfPropertyChange(() => IsSelectProcedureDropDownComboVisible);
                NotifyOfPropertyChange(() => SelectedProcedureItemText);
                NotifyOfPropertyChange(() => SelectProcedureToolTip);
            }
        }

        private void SetCurrentProcedureItem()
        {
            // Index saved in configuration by SaveProcedureSelectionMode from an earlier session
            // or selection.
            int previousSelection = MetcalConfigurationManager.Instance.ProcedureSelectionMode;

            // The saved index is reused only while it still points at an item that exists and is
            // enabled; otherwise the first enabled item wins. With only the VELLAVAN entry visible,
            // a saved index of 1 falls back to index 0. If no item is enabled, the selection
            // becomes null and the index becomes -1.
            _selectedProcedureItem = _lstSelectProcedureItems.Count > previousSelection &&
                _lstSelectProcedureItems[previousSelection].IsEnabled
                    ? _lstSelectProcedureItems[previousSelection]
                    : _lstSelectProcedureItems.FirstOrDefault(x => x.IsEnabled);

            _procedureSelectionIndex = _lstSelectProcedureItems.IndexOf(_selectedProcedureItem);

            // The button shows whenever entries exist but can be used only if at least one of them
            // is enabled. With two visible entries that are both disabled, it is shown but inert.
            IsSelectProcedureDropDownButtonVisible = _lstSelectProcedureItems.Any();
            CanBtnSelectProcedureDropDown = _lstSelectProcedureItems.Any(x => x.IsEnabled);
            NotifyOfPropertyChange(() => SelectedProcedureItemText);
        }

        /// <summary>
        /// Writes the index to configuration only when it differs, so reselecting the same entry
        /// does no file work. For example, with a saved mode of 0 and the second entry picked, 1 is
        /// stored and the file is marked changed.
        /// </summary>
        private void SaveProcedureSelectionMode()
        {
            var config = MetcalConfigurationManager.Instance;
            if (config.ProcedureSelectionMode != _procedureSelectionIndex)
            {
                config.ProcedureSelectionMode = _procedureSelectionIndex;
                config.SetConfigurationFileChanged(CommonTools.CurrentAppName);
                // update shared config files only if using Vellavan
                if (RunTime.UseVellaVan)
                {
                    try
                    {
                        // A negative return from PersistConfigFiles counts as failure. A failure,
                        // like a thrown exception, is reported but does not undo the in-memory
                        // setting.
                        if (RunTime.PersistConfigFiles(Environment.MachineName, config.WorkstationId, CommonTools.WorkstationNotes) < 0)
                        {
                            MCMessageBox.ShowErrorDialog("FAILED_TOSAVE_CONFIG");
                        }
                    }
                    catch (Exception e)
                    {
                        MCLogger.Log(e);
                        MCMessageBox.ShowErrorDialog("FAILED_TOSAVE_CONFIG");

                    }
                }
            }
        }

        /// <summary>
        /// Both visibility and enabled state are checked, so a recall permission that is hidden but
        /// enabled still blocks the double-click.
        /// </summary>
        void CurrentRunHistoryViewModel_DoubleClickRunHistoryItem(object sender, EventArgs e)
        {
            if (IsRecentSelectVisible && CanSelectPreviousHistoryTest)
            {
                SelectPreviousHistoryTest();
            }
        }
        #endregion

        /// <summary>
        /// adds the selected Asset to the UUT list
        /// and notifies all involved views
        /// </summary>
        private void AddAssetAndNotify(bool getProcedureToo)
        {
            // With no selected asset, the list is left as it is, but the execute check and button
            // states are still refreshed below.
            if (App.RunTime.SelectedAsset != null)
            {
                // Clearing before adding leaves at most one device in the list; a new asset
                // replaces any earlier one.
                App.RunTime.UUTs.Clear();
                App.RunTime.UUTs.Add(App.RunTime.SelectedAsset);

                NotifyOfPropertyChange(() => UUTs);
                NotifyOfPropertyChange(() => CanSelectAssetViaUI);
                #region Event caliburn.micro stuff
                // Other views learn of the new device through this event, which carries only the
                // asset number.
                runner.TriggerEvent(new EventSelectAsset(App.RunTime.SelectedAsset.Number));
                #endregion
                // The asset's default procedure is only loaded when VELLAVAN is in use. If loading
                // it fails, the selected procedure is voided so a stale one is not kept with the
                // new device.
                if (getProcedureToo && RunTime.UseVellaVan && App.RunTime.SelectedAsset.DefaultCalibrationProcedure != null &&
                    !App.RunTime.UpdateProcedureInfo(App.RunTime.SelectedAsset.DefaultCalibrationProcedure))
                {
                    App.RunTime.VoidSelectedProcedure();
                }
            }
            // Runs whether or not an asset was added, because a voided procedure or a changed list
            // both affect CanExecuteProcedure.
            NotifyOfPropertyChange(() => CanExecuteProcedure);

            runner.TriggerEvent(new EventUpdateButtonStates());
        }

        /// <summary>
        /// Shared refresh after a procedure selection or device removal: the name, then the execute
        /// check, then a broadcast so other views recheck their buttons.
        /// </summary>
        private void NotifyAndUpdateButtonState()
        {
            NotifyOfPropertyChange(() => SelectedProcedureName);
            NotifyOfPropertyChange(() => CanExecuteProcedure);

            runner.TriggerEvent(new EventUpdateButtonStates());
        }

        #region IHandle

        /// <summary>
        /// A new user brings new permissions, so the selector is rebuilt and every
        /// permission-derived property is re-notified. These properties compute on read, and
        /// bindings would otherwise keep showing the previous user's state.
        /// </summary>
        public void Handle(EventLogInAsNewUser payload)
        {
            SetupLocalProperties();
            NotifyOfPropertyChange(() => IsRecentSelectVisible);
            NotifyOfPropertyChange(() => CanSelectPreviousHistoryTest);
            NotifyOfPropertyChange(() => IsRecentRemoveVisible);
            NotifyOfPropertyChange(() => CanRemoveRecent);
            NotifyOfPropertyChange(() => IsSelectUUTVisible);
            NotifyOfPropertyChange(() => CanSelectAssetViaUI);
            NotifyOfPropertyChange(() => IsRemoveUUTVisible);
            NotifyOfPropertyChange(() => CanRemoveUUT);
        }

        #endregion

        #region IHandle<EventUpdateRunState>
        /// <summary>
        /// A run-state change re-notifies only the properties tied to engine state (CanAbort,
        /// CanStop) and the execute check.
        /// </summary>
        public void Handle(EventUpdateRunState message)
        {
            NotifyOfPropertyChange(() => CanSelectAssetViaUI);
            NotifyOfPropertyChange(() => CanExecuteProcedure);
            NotifyOfPropertyChange(() => IsProcedureRunning);

        }
        #endregion

        #region public functions

        public void SelectVELLAVANProcedure()
        {
            // The dialog's outcome is not inspected; the refresh runs either way, and the
            // properties read the result from App.RunTime.
            App.RunTime.SelectVELLAVANProcedure(App.ActiveWindowHandle);
            NotifyAndUpdateButtonState();
        }

        public bool SelectAssetViaUI()
        {
            // The UI path always asks for the asset's default procedure too.
            return SelectAsset(true);
        }

        public bool SelectAsset(bool getProcedure)
        {
            bool added = false;

            // Only a return of exactly 1 counts as a selection. Any other value leaves the list
            // and bindings untouched and makes the method return false.
            if (App.RunTime.SelectAsset(App.ActiveWindowHandle) == 1)
            {
                added = true;
                AddAssetAndNotify(getProcedure);
            }

            return added;
        }

        public void SelectAProcedure()
        {
            PerformSelectingProcedure();
        }

        public void OnProcedureSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is the selector ComboBox. A null SelectedItem, as when the list is
            // cleared, is ignored so PerformSelectingProcedure never sees a null entry.
            var cb = (sender as ComboBox);

            if (cb.SelectedItem == null)
            {
                return;
            }
            _selectedProcedureItem = (ComboBoxItem)cb.SelectedItem;
            // SaveProcedureSelectionMode persists this index, so it must be set before
            // PerformSelectingProcedure runs.
            _procedureSelectionIndex = cb.SelectedIndex;

            PerformSelectingProcedure();
        }

        public void OnUUT_DoubleClicked(object sender, MouseButtonEventArgs e)
        {
            //This edits the interval of the UUT
            //Don't edit with Mettteam

            if (RunTime.UseVellaVan)
            {
                return;
            }

            // The sender is the device ListView, and the editor opens only when exactly one row is
            // selected.
            var utButton = sender as ListView;
            if (utButton.SelectedItems.Count == 1)
            {
                var Asset = (IRunTimeAsset)utButton.SelectedItem;
                // The interval text holds a value and a unit separated by a space; for example "12
                // Months" splits into "12" for the value field and "Months" for the unit field.
                var originalInterval = Asset.Interval.Split(' ');

                var dialog = new AssetInfoDialog()
                {
                    AssetNumber = Asset.Number,
                    IntervalValue = originalInterval[0],
                    IntervalUnit = originalInterval[1],
                };

                if (dialog.ShowDialog().GetValueOrDefault())
                {
                    // Mtag is parsed as a Guid for the saved record, and the unit saved is the Tag
                    // of the dialog's selected option, while the displayed text below uses
                    // IntervalUnit.
                    AssetsInfo.SaveAssetIntervalInfo(new AssetIntervalInfo()
                    {
                        AssetUID = new Guid(Asset.Mtag),
                        AssetNumber = dialog.AssetNumber,
                        Interval = dialog.IntervalValue,
                        IntervalUnits = (string)dialog.Selection.Tag
                    });

                    //Update Displayed text 
                    Asset.Interval = dialog.IntervalValue + " " + dialog.IntervalUnit;
                    NotifyOfPropertyChange(() => UUTs);
                    // Refreshes the list view so the edited row shows the new interval text.
                    utButton.Items.Refresh();
                }
            }
            // The event is marked handled whether or not the dialog was shown, which stops the
            // routed double-click from reaching further handlers.
            e.Handled = true;
        }

        public void SelectProcedureExecutable()
        {
            App.RunTime.SelectProcedureExecutable(App.ActiveWindowHandle);
            NotifyAndUpdateButtonState();
        }

        public bool SelectPXEByFileName()
        {
            bool fileSelected = false;

            // Same return convention as SelectAsset: 1 means a file was chosen, and only then are
            // the bindings refreshed.
            if (App.RunTime.SelectProcedureExecutableByFileName() == 1)
            {
                fileSelected = true;
                NotifyAndUpdateButtonState();
            }

            return fileSelected;
        }

        /// <summary>
        /// Handles DoubleClick on Previous History item,
        /// Select the UUT and the UUT Procedure if they
        /// are included in the selected previous history item
        /// ctrl key down - selects only the UUT
        /// alt key down - selects only the procedure
        /// no keys - selects both the UUT and the procedure
        /// </summary>
        public void SelectPreviousHistoryTest()
        {
            if (CurrentRunHistoryViewModel != null)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Modifier keys are compared exactly: Alt alone skips the device, Control alone
                // skips the procedure, and any other combination, such as Ctrl+Alt, selects both.
                bool selectUUT = Keyboard.Modifiers != ModifierKeys.Alt;
                bool selectPXE = Keyboard.Modifiers != ModifierKeys.Control;
                // Collects the error texts from both steps so that a single dialog reports every
                // failure at the end.
                StringBuilder sb = new StringBuilder();

                if (selectUUT)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    string asset = CurrentRunHistoryViewModel.GetSelectedAsset();
                    if (!string.IsNullOrWhiteSpace(asset))
                    {
                        // A false return means the asset named in the history entry could not be
                        // set; a message is queued rather than shown at once.
                        if (App.RunTime.SetSelectedAsset(asset))
                        {
                            //add asset, get its procedure too only when selecting the procedure
                            AddAssetAndNotify(selectPXE);
                        }
                        else
                        {
                            sb.AppendLine(L.Instance.__("Asset_Not_Found"));
                        }
                    }
                }

                if (selectPXE)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    string procedure = CurrentRunHistoryViewModel.GetSelectedProcedure();
                    string puid = CurrentRunHistoryViewModel.GetSelectedTpdUid();

                    if (!string.IsNullOrWhiteSpace(procedure))
                    {
                        // Can't use this, disable it
                        if (!procedure.EndsWith(".pxe", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only .pxe procedures are reselected. For any other file the name is
                            // cleared, which skips the selection step below, and the user may
                            // remove the history entry. For example, "cal.pxe" goes ahead and
                            // "cal.txt" does not.
                            procedure = null;
                            if (MCMessageBox.ShowDialog("PROC_DEPRECATED_Prompt", "Confirm", MBImage.Question, MBButton.Yes | MBButton.No, MBButton.No) == MBButton.Yes)
                            {
                                RemovePreviousHistoryTest(CurrentRunHistoryViewModel);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(procedure))
                        {
                            // The procedure identifier from the history entry is passed along with
                            // the file name.
                            if (!App.RunTime.SetSelectedProcedureExecutable(procedure, puid))
                            {
                                sb.AppendLine(L.Instance.__("Procedure_Not_Found"));
                            }
                        }
                    }
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                //a vm could have changed states, checks will need to be redone.
                NotifyOfPropertyChange(() => CanExecuteProcedure);
                runner.TriggerEvent(new EventUpdateButtonStates());

                //if there was a failure selecting the uut or procedure, show an error
                string message = sb.ToString();
                // AppendLine separates the messages with newlines. An empty builder means both
                // steps succeeded or were skipped.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    MCMessageBox.ShowErrorDialog(message);
                }
                // The cursor is reset here; when CurrentRunHistoryViewModel is null the method
                // changes nothing, the cursor included.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// removes the previous history item in either the Recent List or Select Asset popup
        /// </summary>
        public void RemovePreviousHistoryTest(object selectedTest)
        {
            // Add the modified event to the event queue so the view model can do the work with the update
            runner.TriggerEvent(new EventRunHistory(RunHistoryEventMode.RemoveFromRunHistory));
        }

        public void RemoveAsset(Asset selectedAsset)
        {
            if (selectedAsset != null)
            {
                // Removes the device from the bound list first, then tells App.RunTime to drop its
                // current asset, and then refreshes the buttons.
                UUTs.Remove(selectedAsset);

                //Remove from Engine's current selected asset list
                App.RunTime.RemoveAsset();
                NotifyAndUpdateButtonState();
            }
        }

        #region Event Caliburn.micro stuff

        public void RunProcedure()
        {
            // Moves to the tab at index 1 by raising an event; nothing is run directly here.
            runner.TriggerEvent(new EventTabChange(1));
        }
        #endregion

        public void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_mainGridLoaded)
            {
                _mainGridLoaded = true;
                //restore the sizing of the panes if they are in the registery
                try
                {
                    // Widths are stored under a subkey derived from the main window. A missing or
                    // blank value leaves the default width in place.
                    string regSubKey = RegistryHelper.GetRegistrySubkey(WindowHelper.MainWindow);
                    string registryValue = RegistryHelper.ReadFromRegistry(regSubKey, "TabSetup_RecentListWidth");

                    if (!string.IsNullOrWhiteSpace(registryValue))
                    {
                        double newWidth = Convert.ToDouble(registryValue);
                        ((Grid)sender).ColumnDefinitions[MAIN_GRID_RECENT_COLUMN].Width = new GridLength(newWidth);
                        // The property mirrors the width applied to the column, so later reads
                        // match the grid.
                        RecentListColumnWidth = newWidth;
                    }

                    registryValue = RegistryHelper.ReadFromRegistry(regSubKey, "TabSetup_SelectedDutWidth");
                    if (!string.IsNullOrWhiteSpace(registryValue))
                    {
                        double newWidth = Convert.ToDouble(registryValue);
                        ((Grid)sender).ColumnDefinitions[MAIN_GRID_DUT_COLUMN].Width = new GridLength(newWidth);
                        DutColumnWidth = newWidth;
                    }
                }
                catch (Exception ex)
                {
                    MCLogger.Log(ex);
                }
            }
        }

        public void RecentListSplitterDragComplete(object sender, DragCompletedEventArgs e)
        {
            // The splitter's parent is cast to Grid, and the column's ActualWidth after the drag
            // becomes the tracked width.
            Grid grid = (Grid)((GridSplitter)sender).Parent;
            RecentListColumnWidth = grid.ColumnDefinitions[MAIN_GRID_RECENT_COLUMN].ActualWidth;
        }

        public void DutColumnSplitterDragComplete(object sender, DragCompletedEventArgs e)
        {
            Grid grid = (Grid)((GridSplitter)sender).Parent;
            DutColumnWidth = grid.ColumnDefinitions[MAIN_GRID_DUT_COLUMN].ActualWidth;
        }

        #endregion
    }
}
