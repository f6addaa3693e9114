/*
 * Reacts to Visual Studio automation events for the MET/CAL project package and trims the IDE down
 * to what the editor uses. At startup it ends the process if the database logon failed. Otherwise
 * it clears the title, stores the main window reference, and once only disables toolbars, deletes
 * menu items, closes tool windows and sets the status bar. Solution and project events end any
 * running test run when QueryTerminateTestRun returns true, disable debug commands, and rebuild
 * the title. The command bar helpers look up bars and controls by name through DTE.CommandBars,
 * logging failures instead of letting them propagate.
 */
using Caliburn.Micro;
using EnvDTE;
using Selmetra.Calibration.Metcal.Events;
using Zaltevik;
using Metcal.i18n;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Diagnostics;
using Process = System.Diagnostics.Process;
using System.IO;
using vsConstants = Microsoft.VisualStudio.VSConstants;

namespace Selmetra.Metcal.Editor.Project {
    /// <summary>
    /// Represents the package for the projects MET/EDIT extends.
    /// </summary>
    public sealed partial class METCALProjectPackage : Microsoft.VisualStudio.Project.ProjectPackage, IHandle<EventDisplayMessage>, IHandle<EventDraw>, IHandle<EventDrawCreate>, IHandle<EventDrawErase>  {

        #region Event handlers

        private void dteEvents_OnStartupComplete() {
            EditorLogger.Log("OnStartupComplete");

            //test for failed login
            if (dbLogonFailed) {
                EditorLogger.Log("Login failed - shutting down...", LogVerbosity.Fine);
                Process.GetCurrentProcess().Kill();
                return;
            }

            //clear the solution name
            EditorLogger.Log("Clearing solution name from title...", LogVerbosity.Fine);
            // Passing an empty name makes SetVSTitle drop the "name - " prefix from the title.
            SetVSTitle(String.Empty);

            //save a reference to the main METCAL window for the drawing code to use
            SetupMainWindowReference();

            // unusedRemoved makes the menu, toolbar and window trimming run only on the first
            // startup completion, so repeated notifications do not try to delete controls that are
            // already gone.
            if (!unusedRemoved) {
                EditorLogger.Log("Disabling unused menus, toolbars and windows...", LogVerbosity.Fine);
                DisableUnusedMenusAndToolbars();

                //hide all unused windows
                HideUnusedWindows();

                //set the status bar text
                SetStatusBarText("Ready");

                unusedRemoved = true;
            }
        }

        /// <summary>
        /// Rebuilds the window title from the solution name, the license expiration date and the
        /// mobile label; when UseMetConnect is false the method only logs and leaves the title
        /// unchanged.
        /// </summary>
        private void SetVSTitle(String solutionName) {
            EditorLogger.Log("SetVSTitle");
            EditorLogger.Log("  Solution name: " + solutionName, LogVerbosity.Fine);

            if (global::Zaltevik.McEditor.UseMetConnect) {
                EditorLogger.Log("Checking MET/CONNECT license expiration date...", LogVerbosity.Fine);
                String dateString = String.Empty;
                // MinValue acts as the "no date" marker; it stays in place when
                // GetLicenseExpirationDate throws, so a failed lookup produces a title with no
                // expiration part.
                DateTime licenseData = DateTime.MinValue;

                //don't show an expiration date if there is no connection to the database
                try {
                    licenseData = global::Zaltevik.McEditor.GetLicenseExpirationDate();
                } catch (Exception exc) {
                    EditorLogger.Log(exc, "checking license expiration date", true);
                }

                // Both MinValue and MaxValue are treated as having no date to show, so only a real
                // date adds the "(Expiration_Date - date)" text.
                if (!licenseData.Equals(DateTime.MinValue) && !licenseData.Equals(DateTime.MaxValue)) {
                    EditorLogger.Log("Adding expiration date to title: " + licenseData.ToShortDateString(), LogVerbosity.Fine);
                    dateString = "(" + L.Instance.__("Expiration_Date") + " - " + licenseData.ToShortDateString() + ")";
                }

                // For a solution named "Cal1" this gives "Cal1 - ", so the title reads "Cal1 -
                // MET/CAL Editor ..."; a null or empty name gives no prefix.
                var solutionString = string.IsNullOrEmpty(solutionName) ? string.Empty : solutionName + " - ";
                var mobileString = global::Zaltevik.McEditor.IsMobileWorkstation ? L.Instance.__("MOBILE_LABEL") : string.Empty;

                // dateString and mobileString may each be empty, which leaves the spacing around
                // them in the title.
                WindowUtilities.SetVSTitle(AppTitle, $"{solutionString}MET/CAL Editor {dateString}  {mobileString}");
            }
        }

        private void windowEvents_WindowActivated(Window newWindow, Window oldWindow) {
            EditorLogger.Log("WindowActivated");
            EditorLogger.Log("  New Window Caption: " + newWindow?.Caption, LogVerbosity.Fine);
            EditorLogger.Log("  Old Window Caption: " + oldWindow?.Caption, LogVerbosity.Fine);
        }

        private void windowEvents_WindowCreated(Window Window) {
            EditorLogger.Log("WindowCreated");
            EditorLogger.Log("  Caption: " + Window?.Caption, LogVerbosity.Fine);
        }

        private void windowEvents_WindowClosing(Window Window) {
            EditorLogger.Log("WindowClosing");
            EditorLogger.Log("  Caption: " + Window?.Caption, LogVerbosity.Fine);

            // A running test run is terminated only when the window being closed shows the active
            // document; closing any other window leaves the run alone.
            if (TestRunManager.IsTestRunRunning && Window.Document == ActiveDocument) {
                EditorLogger.Log("Closing active document window - terminating test run...", LogVerbosity.Fine);
                // After TerminateTestRun(false) the user is told that the debugging session has
                // ended.
                TerminateTestRun(false);
                ShowMessageBox("The debugging session has been terminated.");
            }
        }

        private void solutionEvents_ProjectRemoved(EnvDTE.Project Project) {
            EditorLogger.Log("ProjectRemoved");
            EditorLogger.Log("  Project: " + Project?.FullName, LogVerbosity.Fine);
            // Adding or removing a project, opening a solution and closing one all go through
            // QueryTerminateTestRun; debug commands are disabled only when it returns true.
            if (QueryTerminateTestRun())
                EnableDebugCommands(false);
        }

        private void solutionEvents_ProjectAdded(EnvDTE.Project Project) {
            EditorLogger.Log("ProjectAdded");
            EditorLogger.Log("  Project: " + Project?.FullName, LogVerbosity.Fine);
            if (QueryTerminateTestRun())
                EnableDebugCommands(false);
        }

        private void solutionEvents_SolutionOpened() {
            EditorLogger.Log("SolutionOpened");
            if (QueryTerminateTestRun())
                EnableDebugCommands(false);

            // The title uses the bare file name, so a solution file "Cal.sln" shows as "Cal".
            String solutionName = Path.GetFileNameWithoutExtension(Solution.FileName);
            EditorLogger.Log("Solution: " + solutionName, LogVerbosity.Fine);
            SetVSTitle(solutionName);
        }

        private void solutionEvents_AfterClosingSolution() {
            EditorLogger.Log("AfterClosingSolution");
            if (QueryTerminateTestRun())
                EnableDebugCommands(false);
            // Closing the solution clears the name so the title falls back to the plain editor
            // title.
            SetVSTitle(String.Empty);
        }

        private void documentEvents_DocumentSaved(Document Document) {
            EditorLogger.Log("DocumentSaved");
            EditorLogger.Log("  Document: " + Document?.FullName, LogVerbosity.Fine);
        }

        private void documentEvents_DocumentOpening(String DocumentPath, Boolean ReadOnly) {
            EditorLogger.Log("DocumentOpening");
            EditorLogger.Log("  Path: " + DocumentPath, LogVerbosity.Fine);
            EditorLogger.Log(String.Format("  ReadOnly: {0}", ReadOnly), LogVerbosity.Fine);
        }

        private void documentEvents_DocumentOpened(Document Document) {
            EditorLogger.Log("DocumentOpened");
            EditorLogger.Log("  Document: " + Document?.FullName, LogVerbosity.Fine);
            // The Text Editor toolbar is disabled again each time a document opens.
            EnableToolbar("Text Editor", false);
        }

        private void documentEvents_DocumentClosing(Document Document) {
            EditorLogger.Log("DocumentClosing");
            EditorLogger.Log("  Document: " + Document?.FullName, LogVerbosity.Fine);
        }

        private void BuildEvents_OnBuildBegin(vsBuildScope Scope, vsBuildAction Action) {
            EditorLogger.Log("BuildBegin");
            EditorLogger.Log(String.Format("  Scope: {0}", Scope), LogVerbosity.Fine);

            // Before any build starts, each project in MetcalProjects gets
            // UpdatePackageDateSetting called.
            foreach (var project in MetcalProjects) {
                project.UpdatePackageDateSetting();
            }
        }

        private void BuildEvents_OnBuildProjConfigBegin(String Project, String ProjectConfig, String Platform, String SolutionConfig) {
            EditorLogger.Log("BuildProjConfigBegin");
            EditorLogger.Log("  Project: " + Project, LogVerbosity.Fine);
        }

        private void projectItemsEvents_ItemRenamed(ProjectItem ProjectItem, String OldName) {
            EditorLogger.Log("ItemRenamed");
            EditorLogger.Log("  Item: " + ProjectItem?.Name, LogVerbosity.Fine);
        }

        private void projectItemsEvents_ItemRemoved(ProjectItem ProjectItem) {
            EditorLogger.Log("ItemRemoved");
            EditorLogger.Log("  Item: " + ProjectItem?.Name, LogVerbosity.Fine);
        }

        private void projectItemsEvents_ItemAdded(ProjectItem ProjectItem) {
            EditorLogger.Log("ItemAdded");
            EditorLogger.Log("  Item: " + ProjectItem?.Name, LogVerbosity.Fine);
        }

        private void commandEvents_AfterExecute(String Guid, Int32 ID, Object CustomIn, Object CustomOut) {
            // Only commands in the VsStd2K group are examined; the ID is cast to VSStd2KCmdID to
            // compare against the two commands of interest.
            if (Guid.Equals(VsStd2KCommandsGuid)) {
                vsConstants.VSStd2KCmdID cmd = (vsConstants.VSStd2KCmdID)ID;
                if (cmd == vsConstants.VSStd2KCmdID.ManageUserSettings) {
                    EditorLogger.Log("ManageUserSettings", LogVerbosity.Fine);
                } else if (cmd == vsConstants.VSStd2KCmdID.ResetLayout) {
                    EditorLogger.Log("ResetLayout", LogVerbosity.Fine);

                    //hide all unused windows
                    HideUnusedWindows();
                }
            }
        }

        private void commandEvents_BeforeExecute(String Guid, Int32 ID, Object CustomIn, Object CustomOut, ref Boolean CancelDefault) {
            // For the listed IDs in the VsStd14 command group, CancelDefault is set to true so
            // Visual Studio does not run its default handler; any other ID or group passes through
            // unchanged.
            if (Guid.Equals(VsStd14CommandsGuid)) {
                switch (ID) {
                    case 40:
                        CancelDefault = true;
                        break;
                    case 31:
                    case 41:
                        CancelDefault = true;
                        break;
                }
            }
        }

        #endregion

        #region Internal interface

        /// <summary>
        /// Disables menu items and toolbars that we don't use.
        /// </summary>
        private void DisableUnusedMenusAndToolbars() {
            EditorLogger.Log("DisableUnusedMenusAndToolbars");

            // Toolbars are disabled rather than deleted, so they stay in the command bar
            // collection.
            EnableToolbar("Dialog Editor", false);
            EnableToolbar("Ribbon Editor", false);
            EnableToolbar("Build", false);
            EnableToolbar("Layout", false);
            EnableToolbar("Data Design", false);
            EnableToolbar("XML Editor", false);
            EnableToolbar("Debug", false);
            EnableToolbar("Debug Location", false);
            EnableToolbar("Formatting", false);
            EnableToolbar("HTML Source Editing", false);
            EnableToolbar("Query Designer", false);
            EnableToolbar("Source Control", false);
            EnableToolbar("Table Designer", false);
            EnableToolbar("View Designer", false);

            // DELETE THE FOLLOWING
            DeleteMenuItem("Text Editor", "Increase Line Indent");
            DeleteMenuItem("Text Editor", "Decrease Line Indent");
            DeleteMenuItem("Text Editor", "Parameter Info");
            DeleteMenuItem("Text Editor", "List Members");
            DeleteSubMenuItem("File", "New", "File");
            DeleteMenuItem("Edit", "Navigate To...");
            DeleteSubMenuItem("Edit", "Outlining", "Collapse to Definitions");
            DeleteSubMenuItem("Edit", "Advanced", "Tabify Selected Lines");
            DeleteSubMenuItem("Edit", "Advanced", "Untabify Selected Lines");
            DeleteSubMenuItem("Edit", "Advanced", "Word Wrap");
            DeleteSubMenuItem("Edit", "Advanced", "Increase Line Indent");
            DeleteSubMenuItem("Edit", "Advanced", "Decrease Line Indent");
            DeleteMenuItem("View", "Code");
            DeleteMenuItem("Project", "Refresh Project Toolbox Items");
            DeleteMenuItem("Tools", "Add-in Manager...");
            DeleteMenuItem("Tools", "Code Snippets Manager...");
            DeleteMenuItem("Tools", "Connect to Server...");
            DeleteMenuItem("Tools", "Connect to Database...");
            DeleteMenuItem("Solution", "Properties");
        }

        /// <summary>
        /// Deletes a menu item.
        /// </summary>
        /// <param name="menuName">Name of menu/toolbar (context menu) containing the menu item.</param>
        /// <param name="itemName">Name of menu item to delete.</param>
        /// <returns>True if the menu item was successfully deleted, otherwise false.</returns>
        private Boolean DeleteMenuItem(String menuName, String itemName) {
            EditorLogger.Log("DisableMenuItem (Menu: " + menuName + " Item: " + itemName + ")", LogVerbosity.Fine);
            try {
                // Both the bar indexer and the Controls indexer are inside the try, so a missing
                // bar or a missing item ends up in the catch and returns false.
                _CommandBars cb = (_CommandBars)DTE.CommandBars;
                cb[menuName].Controls[itemName].Delete();
            } catch (Exception exc) {
                EditorLogger.Log(exc, "DisableMenuItem failed for Menu: " + menuName + " Item: " + itemName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes a sub-menu item (one level below the top).
        /// </summary>
        /// <param name="menuName">Name of menu/toolbar (context menu) containing the sub menu item.</param>
        /// <param name="subMenuName">Name of sub menu containing the menu item.</param>
        /// <param name="itemName">Name of menu item to delete.</param>
        /// <returns>True if the menu item was successfully deleted, otherwise false.</returns>
        private Boolean DeleteSubMenuItem(String menuName, String subMenuName, String itemName) {
            EditorLogger.Log("DeleteSubMenuItem (Menu: " + menuName + "  Sub: " + subMenuName + "  Item: " + itemName + ")", LogVerbosity.Fine);
            try {
                _CommandBars cb = (_CommandBars)DTE.CommandBars;
                // The "as" cast gives null when the sub menu control is not a popup; the next line
                // then throws, which is caught and reported as false.
                CommandBarPopup menu = cb[menuName].Controls[subMenuName].Control as CommandBarPopup;
                menu.Controls[itemName].Delete();
            } catch (Exception exc) {
                EditorLogger.Log(exc, "DeleteSubMenuItem");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the Enabled flag of a named command bar; a bar that comes back null is skipped, and
        /// any exception from the lookup is logged and swallowed.
        /// </summary>
        private void EnableToolbar(String name, Boolean state) {
            EditorLogger.Log(String.Format("EnableToolbar (Name: {0}  State: {1})", name, state), LogVerbosity.Fine);
            try {
                _CommandBars cb = (_CommandBars)DTE.CommandBars;
                Microsoft.VisualStudio.CommandBars.CommandBar bar = cb[name];
                if (bar != null)
                    bar.Enabled = state;
            } catch (Exception exc) {
                EditorLogger.Log(exc, "EnableToolbar");
            }
        }

        /// <summary>
        /// Works like EnableToolbar but changes the Visible flag instead of Enabled.
        /// </summary>
        private void ShowToolbar(String name, Boolean state) {
            EditorLogger.Log(String.Format("ShowToolbar (Name: {0}  State: {1})", name, state), LogVerbosity.Fine);
            try {
                _CommandBars cb = (_CommandBars)DTE.CommandBars;
                Microsoft.VisualStudio.CommandBars.CommandBar bar = cb[name];
                if (bar != null)
                    bar.Visible = state;
            } catch (Exception exc) {
                EditorLogger.Log(exc, "ShowToolbar");
            }
        }

        /// <summary>
        /// Tries the item as a CommandBarButton, then as a CommandBarPopup, then as a CommandBar,
        /// and applies the state to Visible when setVisible is true, otherwise to Enabled.
        /// </summary>
        private void SetMenuItemState(Object item, Boolean state, Boolean setVisible) {

            EditorLogger.Log(String.Format("SetMenuItemState (State: {0}  Visible: {1})", state, setVisible), LogVerbosity.Fine);

            // Despite its name, error becomes true once a cast succeeds; it tells the later blocks
            // to skip their attempts.
            Boolean error = false;

            try {
                //check for menu
                EditorLogger.Log("Checking if this item is a menu...", LogVerbosity.Fine);
                CommandBarButton menu = (CommandBarButton)item;
                EditorLogger.Log("  Menu: " + menu?.Caption, LogVerbosity.Fine);

                //no exception - it's a menu
                error = true;

                //set the menu state
                if (setVisible)
                    menu.Visible = state;
                else
                    menu.Enabled = state;
            } catch {
            }

            if (!error) {
                try {
                    //check for popup
                    EditorLogger.Log("Checking if this item is a popup (submenu)...", LogVerbosity.Fine);
                    CommandBarPopup menu = (CommandBarPopup)item;
                    EditorLogger.Log("  Menu: " + menu?.Caption, LogVerbosity.Fine);

                    //no exception - it's a menu
                    error = true;

                    //set the menu state
                    if (setVisible)
                        menu.Visible = state;
                    else
                        menu.Enabled = state;
                } catch {
                }
            }

            if (!error) {
                try {
                    //check for top level menu
                    EditorLogger.Log("Checking if this item is a top level menu...", LogVerbosity.Fine);
                    Microsoft.VisualStudio.CommandBars.CommandBar menu = (Microsoft.VisualStudio.CommandBars.CommandBar)item;
                    EditorLogger.Log("  Menu: " + menu?.Name, LogVerbosity.Fine);

                    //no exception - it's a menu
                    error = true;

                    //set the menu state
                    if (setVisible)
                        menu.Visible = state;
                    else
                        menu.Enabled = state;
                } catch {
                }
            }

            // When none of the three casts succeeds an ApplicationException is thrown;
            // EnableMenuItem catches and logs it.
            if (!error) {
                EditorLogger.Log("Unknown item!", LogVerbosity.Fine);
                throw new ApplicationException("Unknown menu item type.");
            }
        }

        /// <summary>
        /// The name is a '|'-separated path: the first part is a command bar, the middle parts are
        /// popups and the last part is the control whose state is set.
        /// </summary>
        private void EnableMenuItem(String name, Boolean state, Boolean visible) {

            EditorLogger.Log(String.Format("EnableMenuItem (Name: {0}  State: {1}  Visible: {2})", name, state, visible), LogVerbosity.Fine);

            String[] nameArr = name.Split('|');
            if (nameArr.Length > 0) {
                try {
                    Microsoft.VisualStudio.CommandBars.CommandBar menu = ((_CommandBars)DTE.CommandBars)[nameArr[0]];

                    // A single part such as "Edit" sets the state on the command bar itself; two
                    // parts such as "Edit|Paste" set it on that control of the bar.
                    if (nameArr.Length == 1) {
                        SetMenuItemState(menu, state, visible);
                    } else if (nameArr.Length == 2) {
                        object menuItem = menu.Controls[nameArr[1]].Control;
                        SetMenuItemState(menuItem, state, visible);
                    } else {
                        // For "Edit|Advanced|Word Wrap" the item is the Advanced popup, the loop
                        // runs zero times, and Word Wrap gets the state; with four parts the loop
                        // descends one more popup.
                        CommandBarPopup item = (CommandBarPopup)menu.Controls[nameArr[1]].Control;
                        for (int i = 2; i < nameArr.Length - 1; i++)
                            item = (CommandBarPopup)item.Controls[nameArr[i]].Control;

                        object menuItem = item.Controls[nameArr[nameArr.Length - 1]].Control;
                        SetMenuItemState(menuItem, state, visible);
                    }
                } catch (Exception exc) {
                    EditorLogger.Log(exc, "EnableMenuItem");
                }
            }
        }

        /// <summary>
        /// Runs at startup and again after ResetLayout; unlike the command bar helpers it has no
        /// try/catch, so an exception here reaches the caller.
        /// </summary>
        private void HideUnusedWindows() {
            EditorLogger.Log("HideUnusedWindows");

            //hide toolbox window
            EditorLogger.Log("Closing Toolbox window...", LogVerbosity.Fine);
            // The Toolbox is closed without a null check, while Class View and Server Explorer are
            // closed only when the lookup returns a window.
            DTE.ToolWindows.ToolBox.Parent.Close(vsSaveChanges.vsSaveChangesNo);

            //hide class view window
            Window win = DTE.Windows.Item(EnvDTE.Constants.vsWindowKindClassView);
            if (win != null) {
                EditorLogger.Log("Closing Class View window...", LogVerbosity.Fine);
                win.Close(vsSaveChanges.vsSaveChangesNo);
            }

            //hide server explorer window
            win = DTE.Windows.Item(EnvDTE.Constants.vsWindowKindServerExplorer);
            if (win != null) {
                EditorLogger.Log("Closing Server Explorer window...", LogVerbosity.Fine);
                win.Close(vsSaveChanges.vsSaveChangesNo);
            }
        }
        #endregion

        /// <summary>
        /// Set all the propertyies needed to view trace.
        /// </summary>
        private void SetTraceSettings() {
            // The four trace options are copied onto the static fields of Zaltevik.Cmd before the
            // Update calls run.
            global::Zaltevik.Cmd.TraceAcc = TraceAccuracy;
            global::Zaltevik.Cmd.TraceIeee = TraceIeee;
            global::Zaltevik.Cmd.TraceSerial = TraceSerial;
            global::Zaltevik.Cmd.TraceVisa = TraceVisa;

            UpdateTraceSRQ();
            UpdateTraceClear();
            UpdateTraceReset();
            UpdateTracePostTest();
            UpdateTraceRun();
        }
    }
}
