/*
 * Code-behind for the runtime main window. It routes routed commands to the view models behind the
 * Setup, Run, Configure and Results tabs, and enables those commands from flags on the view
 * models. Each tab's view model is found by walking the tab's Content to a ContentControl holding
 * the expected view and reading that view's DataContext, giving null on any mismatch. Most
 * handlers discard exceptions, so a missing view model makes a command do nothing. On first
 * activation the window registers its handle, restores its layout from the registry and sets its
 * title; on closing it saves column and row sizes and shuts the application down. Leaving the
 * Configure tab, or opening the hamburger menu with unsaved configuration, prompts the user and
 * then republishes the workstation ID to the status bar.
 */
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using MetCalOptions.Views;
using MetCalOptions.ViewModels;
using Zaltevik;
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.ViewModels;
using Selmetra.Calibration.Metcal.Configuration;
using Metcal.i18n;
using System.Windows.Input;
using Selmetra.Calibration.Metcal.Dialogs;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for MCRuntimeView.xaml
    /// </summary>
    public partial class MCRuntimeView : Window
    {
        /// <summary>
        /// Help topic IDs, one per tab. ShowHelp passes the one for the selected tab to the main
        /// view model.
        /// </summary>
        private const uint HELP_TOPIC_SETUP_TAB = 4434;
        private const uint HELP_TOPIC_RUN_TAB = 4435;
        private const uint HELP_TOPIC_CONFIGURE_TAB = 4436;
        private const uint HELP_TOPIC_RESULTS_TAB = 4438;

        /// <summary>
        /// Because this flag is static, it is shared by every instance, so only the first
        /// successful activation in the process runs the one-time setup. It stays false when
        /// MustShutdown returns true, so the setup is tried again at the next activation.
        /// </summary>
        private static bool _activated = false;
        /// <summary>
        /// Shared configuration manager. Its IsUiDirty flag decides whether leaving the Configure
        /// tab or clicking the hamburger button prompts the user.
        /// </summary>
        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="MCRuntimeView"/> class.
        /// </summary>
        public MCRuntimeView()
        {
            InitializeComponent();
            WindowHelper.MainWindow = this;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On a forced shutdown, closing proceeds without the running check, without saving the
            // layout and without the Shutdown call below.
            if (MCRuntimeViewModel.MustShutdown()) return;

            RunTimeEngineViewModel vmRun = GetRunVM();
            // Comparing to true means a missing Run view model does not block closing; only a
            // running procedure cancels the close, after showing an error.
            if (vmRun?.ProcedureIsRunning == true)
            {
                MCMessageBox.ShowErrorDialog("E_RUNTIME_NO_CLOSE", null);
                e.Cancel = true;
                return;
            }

            // Any failure while saving is logged and closing continues, so a registry error does
            // not stop shutdown.
            try
            {
                // need to override RegistryHelper defaults which use WindowMode.Editor
                RegistryHelper.SaveToRegistry(this, MetApp.Runtime);

                // Each tab setting is written as a string value under this window's subkey. A tab
                // whose view model cannot be found is skipped.
                string subKey = RegistryHelper.GetRegistrySubkey(this);

                if (vmRun != null)
                {
                    // save Run Tab settings
                    RegistryHelper.SaveToRegistry(subKey, "TabRun_ProcedureInfoWidth", vmRun.ProcedureInfoColumnWidth.ToString(), MetApp.Runtime);
                    RegistryHelper.SaveToRegistry(subKey, "TabRun_ProcedureInfoHeight", vmRun.ProcedureInfoRowHeight.ToString(), MetApp.Runtime);
                    RegistryHelper.SaveToRegistry(subKey, "TabRun_ResultsCountHeight", vmRun.ResultsCountRowHeight.ToString(), MetApp.Runtime);
                }

                RunTimeStepSetupViewModel vmSetup = GetSetupVM();
                if (vmSetup != null)
                {
                    // save Setup Tab settings
                    RegistryHelper.SaveToRegistry(subKey, "TabSetup_SelectedDutWidth", vmSetup.DutColumnWidth.ToString(), MetApp.Runtime);
                    RegistryHelper.SaveToRegistry(subKey, "TabSetup_RecentListWidth", vmSetup.RecentListColumnWidth.ToString(), MetApp.Runtime);
                }

                OptionsDialogViewModel vmConfig = GetConfigurationVM();
                if (vmConfig != null)
                {
                    // save Configuration Tab settings
                    RegistryHelper.SaveToRegistry(subKey, "TabConfiguration_ConfigureListWidth", vmConfig.ConfigureListColumnWidth.ToString(), MetApp.Runtime);
                }

                // The Results tab width is saved only when UseMetConnect is set.
                if (RunTime.UseMetConnect)
                {
                    RunTimeResultsTabViewModel vmResults = GetResultsVM();
                    if (vmResults != null)
                    {
                        // save Results Tab settings
                        RegistryHelper.SaveToRegistry(subKey, "TabResults_SearchResultsWidth", vmResults.SearchResultsColumnWidth.ToString(), MetApp.Runtime);
                    }
                }
            }
            catch (Exception ec)
            {
                MCLogger.Log(ec, true);
            }
            // Runs after every close that is neither forced nor cancelled, and ends the whole
            // application rather than only this window.
            Application.Current.Shutdown();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            if (!_activated)
            {
                if (MCRuntimeViewModel.MustShutdown()) return;

                // The native handle exists once the window has been shown, so it is read here on
                // activation rather than in the constructor. It is then stored on App and passed
                // to the runtime.
                App.ActiveWindowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                App.RunTime.SetActiveWindowHandle(App.ActiveWindowHandle);
                try
                {
                    // need to override RegistryHelper defaults which use WindowMode.Editor
                    RegistryHelper.ReadFromRegistry(this, MetApp.Runtime);
                }
                catch (Exception er)
                {
                    MCLogger.Log(er, true);
                }

                if (RunTime.UseMetConnect)
                {
                    // MinValue remains as the "no date" marker when the call below throws, because
                    // the exception is discarded.
                    DateTime licenseExpirationDate = DateTime.MinValue;

                    try
                    {
                        // can get an error here if the user is no longer logged in.
                        licenseExpirationDate = App.RunTime.GetLicenseExpirationDate();
                    }
                    catch { }

                    // Both MinValue and MaxValue fall back to the plain title. Any other date is
                    // appended in short date form after the text L.Instance.__ returns for
                    // "Expiration_Date". The title is set only when UseMetConnect is set.
                    if (!licenseExpirationDate.Equals(DateTime.MinValue) && !licenseExpirationDate.Equals(DateTime.MaxValue))
                    {
                        this.Title = "MET/CAL Runtime (" + L.Instance.__("Expiration_Date") + " - " + licenseExpirationDate.ToShortDateString() + ")";
                    }
                    else
                    {
                        this.Title = "MET/CAL Runtime";
                    }
                }
            }
            _activated = true;
        }

        private void PromptToSaveConfigChanges()
        {
            if (this.tabConfigure != null && _mcm.IsUiDirty)
            {
                // When the configuration file has changed for the current app, the unsaved edits
                // are dropped: a notice is shown and the settings are reloaded. The method then
                // returns without the Yes/No prompt and without the status bar update.
                if (_mcm.ConfigurationFileChanged(CommonTools.CurrentAppName))
                {
                    MCMessageBox.ShowDialog("refresh_config_disregard", null);
                    _mcm.ReloadSettings();
                    return;
                }
                else
                {
                    // Yes raises EventApplyConfigChanges and No raises EventDiscardConfigChanges.
                    // Cancel raises nothing, so the unsaved edits stay as they are.
                    var ret = MCMessageBox.ShowDialog("SAVE_CONFIGURATION_CHANGES_PROMPT", "Confirm",
                        MBImage.Question, MBButton.Yes, MBButton.No, MBButton.Cancel, MBButtonOption.AutoSized, MBButtonOption.Restore);
                    if (ret == MBButton.No)
                    {
                        // revert changes
                        GUI.GetCommandRunner().TriggerEvent(new EventDiscardConfigChanges());
                    }
                    else if (ret == MBButton.Yes)
                    {
                        // save changes
                        GUI.GetCommandRunner().TriggerEvent(new EventApplyConfigChanges());
                    }
                }
                // Runs after any of the three answers, so the status bar shows the workstation ID
                // the configuration manager currently holds.
                UpdateStatusBar();
            }
        }

        private void UpdateStatusBar()
        {
            // RunTimeStatusBarViewModel.Handle copies this event's text into WorkstationInfo when
            // it receives the Workstaion_Id item.
            var eb = new EventStatusBarInfo(StatusBarItemType.Workstaion_Id, _mcm.WorkstationId);
            GUI.GetCommandRunner().TriggerEvent(eb);
        }

        private void TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs. Matching RemovedItems against tabConfigure limits the prompt to the case where
            // the Configure tab itself is being left.
            foreach (var item in e.RemovedItems)
            {
                if (item == this.tabConfigure)
                {
                    PromptToSaveConfigChanges();
                    break;
                }
            }
        }

        private void btnHamburger_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // suppress right-click
            e.Handled = true;
        }

        private void btnHamburger_Click(object sender, RoutedEventArgs e)
        {
            // With unsaved configuration the click only prompts and the menu stays closed, so a
            // second click is needed to open it.
            if (_mcm.IsUiDirty)
            {
                PromptToSaveConfigChanges();
                return;
            }
            myHamburgerMenu.PlacementTarget = this;
            myHamburgerMenu.IsOpen = true;
        }

        private void ExecuteSelectSetupTab(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabSetup.IsSelected = true;
        }

        private void ExecuteSelectResultsTab(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabResults.IsSelected = true;
        }

        private void ExecuteSelectRunTab(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabRun.IsSelected = true;
        }

        private void ExecuteSelectConfigureTab(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabConfigure.IsSelected = true;
        }

        private void ExecuteConfigureInstruments(object sender, ExecutedRoutedEventArgs e)
        {
            // Switches to the Configure tab first, then asks the options view held in
            // CurrentConfigurationViewModel.Content to show its Instruments area. Nothing more
            // happens if either of them is null.
            this.tabConfigure.IsSelected = true;
            if (CurrentConfigurationViewModel != null)
            {
                var content = CurrentConfigurationViewModel;
                if (content != null)
                {
                    FrameworkElement element = (FrameworkElement)content.Content;
                    if (element != null)
                    {
                        OptionsDialogView optionsDialog = (OptionsDialogView)element;
                        optionsDialog.SelectOptionItemArea("Instruments");
                    }
                }
            }
        }

        private void ShowHelp(object sender, ExecutedRoutedEventArgs e)
        {
            // Stays 0 when no tab is selected, and 0 is still passed to ShowHelp.
            uint helpTopic = 0;
            try
            {
                if (this.tabConfigure.IsSelected)
                {
                    helpTopic = HELP_TOPIC_CONFIGURE_TAB;
                }
                else if (this.tabRun.IsSelected)
                {
                    helpTopic = HELP_TOPIC_RUN_TAB;
                }
                else if (this.tabSetup.IsSelected)
                {
                    helpTopic = HELP_TOPIC_SETUP_TAB;
                }
                else if (this.tabResults.IsSelected)
                {
                    helpTopic = HELP_TOPIC_RESULTS_TAB;
                }
                // Any exception here, including one from a null view model returned by GetVM, is
                // discarded, so the help command then does nothing.
                GetVM().ShowHelp(helpTopic);
            }
            catch { }
        }

        private void DoLogInAsNewUser(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetVM().DoLogInAsNewUser();
            }
            catch { }
        }

        private void ExecuteSelectUUT(object sender, ExecutedRoutedEventArgs e)
        {
            // The tab switch runs before the try block, so it happens even when the later view
            // model call fails; the run commands below follow the same order.
            this.tabSetup.IsSelected = true;

            try
            {
                GetSetupVM().SelectAsset(true);
            }
            catch { }
        }

        private void ExecuteSelectPxe(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabSetup.IsSelected = true;

            try
            {
                GetSetupVM().SelectProcedureExecutable();
            }
            catch { }
        }

        private void ExecuteRunProcedure(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabRun.IsSelected = true;

            try
            {
                GetRunVM().Play();
            }
            catch { }
        }

        private void ExecuteStopProcedure(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabRun.IsSelected = true;

            try
            {
                GetRunVM().Stop();
            }
            catch { }
        }

        private void ExecuteTerminateProcedure(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabRun.IsSelected = true;

            try
            {
                GetRunVM().Abort();
            }
            catch { }
        }

        private void ExecuteExportResults(object sender, ExecutedRoutedEventArgs e)
        {
            this.tabRun.IsSelected = true;

            try
            {
                GetRunVM().ExportGridData();
            }
            catch { }
        }

        private void CanAccessSetupTab(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // If the lookup throws, CanExecute keeps its default of false and the command
                // stays disabled.
                e.CanExecute = GetVM().CanAccessSetupTab;
            }
            catch { }
        }

        private void CanSelectUut(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetVM().CanSelectUut;
            }
            catch { }
        }

        private void CanSelectPxe(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetVM().CanSelectPxe;
            }
            catch { }
        }

        private void CanAccessRunTab(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetVM().CanAccessRunTab;
            }
            catch { }
        }

        private void CanAccessConfigureTab(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetVM().CanAccessConfigureTab;
            }
            catch { }
        }

        private void CanAccessResultsTab(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetVM().CanAccessResultsTab;
            }
            catch { }
        }

        private void CanRunProcedure(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The run-state commands read CanPlay, CanStop and CanAbort from the Run tab's
                // view model, not from the main one.
                e.CanExecute = GetRunVM().CanPlay;
            }
            catch { }
        }

        private void CanStopProcedure(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetRunVM().CanStop;
            }
            catch { }
        }

        private void CanTerminateProcedure(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = GetRunVM().CanAbort;
            }
            catch { }
        }

        private void CanExportResults(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Export is enabled by the same flag that grants access to the Run tab.
                e.CanExecute = GetVM().CanAccessRunTab;
            }
            catch { }
        }

        private MCRuntimeViewModel GetVM()
        {
            MCRuntimeViewModel ret = null;
            try
            {
                // The as cast gives null when DataContext holds another type, so callers must
                // allow for null.
                ret = this.DataContext as MCRuntimeViewModel;
            }
            catch { }
            return ret;
        }

        private RunTimeStepSetupViewModel GetSetupVM()
        {
            RunTimeStepSetupViewModel ret = null;
            try
            {
                // The tab's Content must be a ContentControl whose own Content is the Setup view,
                // and that view's DataContext is the view model. Any other shape gives null, and
                // the three lookups below work the same way for their own tabs.
                if (this.tabSetup.Content is ContentControl content)
                {
                    if (content.Content is RunTimeStepSetupView)
                    {
                        ret = ((RunTimeStepSetupView)content.Content).DataContext as RunTimeStepSetupViewModel;
                    }
                }
            }
            catch { }
            return ret;
        }

        private RunTimeEngineViewModel GetRunVM()
        {
            RunTimeEngineViewModel ret = null;
            try
            {
                if (this.tabRun.Content is ContentControl content)
                {
                    if (content.Content is RunTimeEngineView)
                    {
                        ret = ((RunTimeEngineView)content.Content).DataContext as RunTimeEngineViewModel;
                    }
                }
            }
            catch { }
            return ret;
        }

        private OptionsDialogViewModel GetConfigurationVM()
        {
            OptionsDialogViewModel ret = null;
            try
            {
                if (this.tabConfigure.Content is ContentControl content)
                {
                    if (content.Content is OptionsDialogView)
                    {
                        ret = ((OptionsDialogView)content.Content).DataContext as OptionsDialogViewModel;
                    }
                }
            }
            catch { }
            return ret;
        }

        private RunTimeResultsTabViewModel GetResultsVM()
        {
            RunTimeResultsTabViewModel ret = null;
            try
            {
                if (this.tabResults.Content is ContentControl content)
                {
                    if (content.Content is RunTimeResultsTabView)
                    {
                        ret = ((RunTimeResultsTabView)content.Content).DataContext as RunTimeResultsTabViewModel;
                    }
                }
            }
            catch { }
            return ret;
        }
    }
}
