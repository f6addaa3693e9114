/*
 * Reacts to editor commands and keeps METCAL settings in step. It hooks Visual Studio's
 * recent-project and recent-file commands so that the error list is cleared before one opens.
 * After a procedure is removed in Solution Explorer, it checks that the project still has a main
 * .mc procedure. It cancels the project-properties command when no project is active. It merges
 * FSC quick-tip help text from an embedded XML resource into the shared METCAL token map, collects
 * the file paths of the current selection, and fills a procedure's $author$ placeholder with the
 * user's full name. The four trace flags read and write MetcalConfigurationManager.Instance
 * directly, and each setter then persists its own ini key through UpdateIni.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Project;
using VsMenus = Microsoft.VisualStudio.Project.VsMenus;
using Caliburn.Micro;    // used for Framework events
using Microsoft.VisualStudio.Shell.Interop;
using Selmetra.Calibration.Metcal.Events;
using EnvDTE80;
using EnvDTE;
using System.Windows;
using Selmetra.Calibration.Metcal;
using static Selmetra.Calibration.Metcal.McRegistry;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.IO;

namespace Selmetra.Metcal.Editor.Project
{

    #region Events
    partial class METCALProjectPackage : IHandle<EventDisplayMessage>, IHandle<EventDraw>, IHandle<EventDrawCreate>, IHandle<EventDrawErase>
    {
        #region Delegates, Fields, Properties, etc.
        /// <summary>
        /// Lazy defers building the procedure-open form until its Value is first read, and the
        /// static field shares that one form across all package instances.
        /// </summary>
        private static Lazy<Selmetra.Calibration.ProcedureSelector.FormProcedureOpen> procSelectorOpen = new Lazy<Selmetra.Calibration.ProcedureSelector.FormProcedureOpen>();
        /// <summary>
        /// Tool window identifiers in braced GUID form; each index pairs with the same index in
        /// toolWindowStates.
        /// </summary>
        private static string[] toolWindowGuids = new string[]{ "{3AE79031-E1BC-11D0-8F78-00A0C9110057}", 
                                                                "{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}", 
                                                                "{D78612C7-9962-4B83-95D9-268046DAD23A}"
                                                              };
        /// <summary>
        /// Holds one flag per entry of toolWindowGuids, so its length follows that array; static
        /// initializers run in textual order, so the GUID array above is already built when this
        /// runs.
        /// </summary>
        private static bool[] toolWindowStates = new bool[toolWindowGuids.Length];
        public enum StatusBarAnimation { General, Print, Save, Deploy, Synch, Build, Find };
        private static bool unusedRemoved = false; 
        #endregion

        #region Event Handlers and Routines
        private void AfterProjectRemoveProcedure(object sender, EventArgs e)
        {
            // Each handler here logs its name first, which gives a call trace in the editor log.
            EditorLogger.Log("AfterProjectRemoveProcedure");

            // Only a VSCommandInterceptor sender carries the DTE needed below, and any other
            // sender ends the handler silently.
            VSCommandInterceptor unInterceptor = sender as VSCommandInterceptor;
            if (unInterceptor == null)
                return;
            // Without a DTE there is no active window to check, so the handler stops.
            DTE dte = unInterceptor.Dte;
            if (dte == null)
                return;
            // Make sure this is from the solution explorer window.
            if (!dte.ActiveWindow.Caption.Equals("Solution Explorer"))
                return;
            // The typed range variable casts every project file node to McFileNode. Only
            // extensions equal to ".mc" pass, and the comparison is case-sensitive, so a file
            // named "Proc.MC" is skipped.
            var mcFileNodes = from McFileNode fn in ActiveMetcalProject.FileNodes
                                where Path.GetExtension(fn.FileName) == ".mc"
                                select fn;
            // Count() runs the query over all file nodes, and a project with no .mc files needs no
            // main procedure, so nothing is reported.
            if (mcFileNodes.Count() == 0)       // No procedure files in the metcal project
                return;
            // This filters every .mc node still in the project, not only removed ones, and each
            // node's NodeProperties must be MetcalSingleFileGeneratorNodeProperties for the cast
            // to succeed.
            var mainProcFilesInRemovedNodes = from McFileNode proc in mcFileNodes
                                                where ((MetcalSingleFileGeneratorNodeProperties)proc.NodeProperties).MainProcedure
                                                select proc;
            // The warning appears only when none of the remaining procedures is marked main, and
            // having two or more marked main raises nothing here.
            if (mainProcFilesInRemovedNodes.Count() == 0)   // There are no main procedures in the project
            {
                // The project name is passed to ShowMessageBox together with the {0} message
                // template.
                ShowMessageBox("Please designate a main procedure for:\r\n{0}", ActiveMetcalProject.Name);
            }
        }

        /// <summary>
        /// When a project is active the Properties command runs normally; only with no active
        /// project is the default handling cancelled and the user shown a message instead.
        /// </summary>
        private void HandleProjectProperties(object sender, VSCommandEventArgs eventArgs)
        {
            EditorLogger.Log("HandleProjectProperties");

            // If there is no active project, disable the command.
            if (ActiveDteProject == null)
            {
                // Prevent the default menu handling from proceeding.
                eventArgs.CancelDefault = true;

                ShowMessageBox("This option is not implemented in the current context.");
            }
            return;
        }

        private void LoadQuickInfo()
        {
            EditorLogger.Log("LoadQuickInfo");
            // The Type overload prefixes the resource name with that type's namespace, so the XML
            // must be embedded as the package namespace plus "Resources.FSCQuickTips.xml", and
            // moving the file or the class changes the name that is looked up.
            var FSCInfo = Assembly.GetExecutingAssembly().
                        GetManifestResourceStream(typeof(METCALProjectPackage), "Resources.FSCQuickTips.xml");
            

            // The query is deferred: XElement.Load reads the stream only when the foreach starts,
            // which is why the stream is closed after the loop and not before. The string casts
            // give null for any missing child element.
            var rv = from element in XElement.Load(FSCInfo).Elements("FSCInfo") 
                        select new { 
                            HelpId = (string)element.Element("HelpID"), 
                            Name = (string)element.Element("Name"),
                            Description = (string)element.Element("Description")
                        } 
                    ;

            foreach (var fsc in rv)
            {
                // Matching uses the lowercased name, so TokenMap keys must be lowercase; an entry
                // named "ACV" updates the key "acv". Entries whose name is not in the map are
                // ignored, and tokens with no entry keep their current help data.
                if (METCALTokenList.TokenMap.ContainsKey(fsc.Name.ToLower()))
                {   // Overwrite the Token data if in list
                    METCALToken token = METCALTokenList.TokenMap[fsc.Name.ToLower()];
                    // Only HelpId and Description are replaced, and the token's other fields stay
                    // as they were loaded.
                    token.HelpId = fsc.HelpId;
                    token.Description = fsc.Description;
                }
            }

            FSCInfo.Close();
        }
        
        private void InterceptMRUs()
        {
            EditorLogger.Log("InterceptMRUs");

            // Grab Most Recently Used Projects clicks
            var openMostRecentlyUsedProject00 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 900);
            // Command ids 900 to 924 in the standard command set give 25 interceptors for the
            // recent-project entries; extending the list means adding both an interceptor here and
            // its subscription below.
            var openMostRecentlyUsedProject01 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 901);
            var openMostRecentlyUsedProject02 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 902);
            var openMostRecentlyUsedProject03 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 903);
            var openMostRecentlyUsedProject04 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 904);
            var openMostRecentlyUsedProject05 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 905);
            var openMostRecentlyUsedProject06 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 906);
            var openMostRecentlyUsedProject07 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 907);
            var openMostRecentlyUsedProject08 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 908);
            var openMostRecentlyUsedProject09 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 909);
            var openMostRecentlyUsedProject10 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 910);
            var openMostRecentlyUsedProject11 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 911);
            var openMostRecentlyUsedProject12 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 912);
            var openMostRecentlyUsedProject13 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 913);
            var openMostRecentlyUsedProject14 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 914);
            var openMostRecentlyUsedProject15 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 915);
            var openMostRecentlyUsedProject16 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 916);
            var openMostRecentlyUsedProject17 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 917);
            var openMostRecentlyUsedProject18 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 918);
            var openMostRecentlyUsedProject19 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 919);
            var openMostRecentlyUsedProject20 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 920);
            var openMostRecentlyUsedProject21 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 921);
            var openMostRecentlyUsedProject22 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 922);
            var openMostRecentlyUsedProject23 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 923);
            var openMostRecentlyUsedProject24 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 924);
            // Ids 600 to 624 give 25 more interceptors for the recent-file entries, following the
            // same pattern as the project block.
            var openMostRecentlyUsedFiles00 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 600);
            var openMostRecentlyUsedFiles01 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 601);
            var openMostRecentlyUsedFiles02 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 602);
            var openMostRecentlyUsedFiles03 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 603);
            var openMostRecentlyUsedFiles04 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 604);
            var openMostRecentlyUsedFiles05 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 605);
            var openMostRecentlyUsedFiles06 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 606);
            var openMostRecentlyUsedFiles07 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 607);
            var openMostRecentlyUsedFiles08 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 608);
            var openMostRecentlyUsedFiles09 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 609);
            var openMostRecentlyUsedFiles10 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 610);
            var openMostRecentlyUsedFiles11 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 611);
            var openMostRecentlyUsedFiles12 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 612);
            var openMostRecentlyUsedFiles13 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 613);
            var openMostRecentlyUsedFiles14 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 614);
            var openMostRecentlyUsedFiles15 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 615);
            var openMostRecentlyUsedFiles16 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 616);
            var openMostRecentlyUsedFiles17 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 617);
            var openMostRecentlyUsedFiles18 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 618);
            var openMostRecentlyUsedFiles19 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 619);
            var openMostRecentlyUsedFiles20 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 620);
            var openMostRecentlyUsedFiles21 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 621);
            var openMostRecentlyUsedFiles22 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 622);
            var openMostRecentlyUsedFiles23 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 623);
            var openMostRecentlyUsedFiles24 = new VSCommandInterceptor(this, VsMenus.guidStandardCommandSet97, 624);

            // All 50 interceptors feed the same OpenMRU handler, which reads neither sender nor
            // args, so every entry gets identical handling.
            openMostRecentlyUsedProject00.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject01.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject02.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject03.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject04.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject05.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject06.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject07.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject08.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject09.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject10.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject11.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject12.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject13.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject14.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject15.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject16.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject17.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject18.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject19.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject20.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject21.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject22.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject23.BeforeExecute += OpenMRU;
            openMostRecentlyUsedProject24.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles00.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles01.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles02.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles03.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles04.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles05.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles06.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles07.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles08.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles09.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles10.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles11.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles12.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles13.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles14.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles15.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles16.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles17.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles18.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles19.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles20.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles21.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles22.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles23.BeforeExecute += OpenMRU;
            openMostRecentlyUsedFiles24.BeforeExecute += OpenMRU;

        }
        
        /// <summary>
        /// This runs before the recent item opens and never sets CancelDefault, so the open still
        /// proceeds once the error list is emptied.
        /// </summary>
        private void OpenMRU(object sender, VSCommandEventArgs e)
        {
            EditorLogger.Log("OpenMRU");
            ClearErrorList();
        }

        internal IEnumerable<string> GetSelectedFiles()
        {
            EditorLogger.Log("GetSelectedFiles");
            // The method always returns a list, which is empty when the selection query fails or
            // nothing is selected, and never returns null.
            var rv = new List<string>();
            IntPtr hierarchyPtr, selectionContainerPtr;
            uint itemid;
            IVsMultiItemSelect multiItemSelect;

            // Get the current project hierarchy, project item, and selection container for the 
            // current selection.  If the selection spans multiple hierachies, hierarchyPtr is Zero.
            var monitorSelection = (IVsMonitorSelection)GetService(typeof(SVsShellMonitorSelection));
            // Only an S_OK result is used, and any other HRESULT leaves the list empty.
            if (monitorSelection.GetCurrentSelection(out hierarchyPtr, out itemid, out multiItemSelect,
                                                        out selectionContainerPtr) == VSConstants.S_OK)
            {
                // A non-null multiItemSelect takes this branch, and then hierarchyPtr and itemid
                // are not read.
                if (multiItemSelect != null)
                {
                    // Get number of items in the selection and cycle through them to 
                    // add each one to the list
                    multiItemSelect.GetSelectionInfo(out uint numberOfSelectedItems, out int isSingleHierarchyInt);
                    // With a count of zero the array is never allocated and the list stays empty.
                    if (numberOfSelectedItems > 0)
                    {
                        var vsItemSelections = new VSITEMSELECTION[numberOfSelectedItems];
                        // The leading 0 passes no flags. The call fills one VSITEMSELECTION per
                        // selected item, each with its own hierarchy and item id, so items from
                        // different projects are all collected.
                        if (VSConstants.S_OK == multiItemSelect.GetSelectedItems(0, numberOfSelectedItems, vsItemSelections))
                        {
                            for (uint i = 0; i < numberOfSelectedItems; i++)
                            {
                                ((IVsProject)vsItemSelections[i].pHier).GetMkDocument(vsItemSelections[i].itemid, out string strFile);
                                // Each item's hierarchy is cast to IVsProject, so a selected node
                                // whose hierarchy does not implement it throws
                                // InvalidCastException; GetMkDocument supplies that item's
                                // document moniker.
                                rv.Add(strFile);
                            }
                        }
                    }
                }
                else if (hierarchyPtr != IntPtr.Zero)
                {
                    // Get single file to add to the list
                    ((IVsProject)Marshal.GetObjectForIUnknown(hierarchyPtr)).GetMkDocument(itemid, out string strFile);
                    // For a single selection, the IUnknown pointer is marshalled to a managed
                    // IVsProject first, and its one moniker is the only entry.
                    rv.Add(strFile);
                }
            }

            return rv;
        }

        public void InsertAuthorIntoProcedure(string fileName)
        {
            EditorLogger.Log("InsertAuthorIntoProcedure");
            EditorLogger.Log("  File: " + fileName);

            // A missing file is skipped without any error.
            if (File.Exists(fileName))
            {   // Read existing file as byte array
                // The author name is read before the file is opened, even when no placeholder
                // turns out to be present.
                string author = MetcalStorage.UserFullName;
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
                byte[] dataHolder = new byte[fs.Length];
                // The whole file is read into one buffer sized from its length and then decoded as
                // UTF-8.
                fs.Read(dataHolder, 0, (int)fs.Length);
                fs.Close();
                // Get File and Data Length
                int fileLength = dataHolder.Length;
                // Convert data to string for replacement of Author
                string dataStr = Encoding.UTF8.GetString(dataHolder);

                // IndexOf must return more than zero, so a placeholder at the very first character
                // leaves the file untouched. Replace then swaps every occurrence, not just the
                // first.
                if (dataStr.IndexOf("$author$") > 0)
                {
                    dataStr = dataStr.Replace("$author$", author);
                    // Convert updated string to byte array
                    byte[] newData = Encoding.UTF8.GetBytes(dataStr);
                    // Delete file if file is too short to overwrite
                    //      avoids having to pad "author" field to a fixed length
                    if (newData.Length < fileLength)
                        File.Delete(fileName);
                    // Create/Overwrite procedure with newData
                    fs = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                    // OpenOrCreate with write access does not truncate, so shorter data would
                    // leave old bytes at the end, and the delete above prevents that. Example: a
                    // 100-byte ASCII file whose 8-character $author$ becomes a 5-character name
                    // shrinks to 97 bytes, and without the delete its last 3 old bytes would
                    // remain. Longer data simply overwrites and extends the file.
                    fs.Write(newData, 0, newData.Length);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Update ini files when values change.
        /// </summary>
        private void UpdateIni(MetcalIniKey iniKey)
        {
            // The same process-wide configuration singleton backs the trace properties below.
            MetcalConfigurationManager mcm = MetcalConfigurationManager.Instance;
            // When the manager reports no unsaved change, nothing is written.
            if (mcm.IsDirty)
            {
                // A failed save is only logged with the manager's queued message, and the caller
                // is not told.
                if (!mcm.SaveSetting(iniKey))
                    EditorLogger.Log(mcm.MessageQueue);
            }
        }

        #endregion Event Handlers and Routines

        #region Trace Options Persisted in Project Package
        /// <summary>
        /// Store settings in (or from) the package.
        /// </summary>
        public bool TraceAccuracy
        {
            // The getter reads the shared configuration singleton on every call, so the package
            // keeps no copy and sees changes made elsewhere.
            get { return MetcalConfigurationManager.Instance.TraceAccuracy; }
            // The private setter allows changes only from within this class, and each set is
            // followed by a save of just its own ini key.
            private set 
            { 
                // Order matters: the manager holds the new value before UpdateIni asks it to save
                // this key.
                MetcalConfigurationManager.Instance.TraceAccuracy = value;
                UpdateIni(MetcalIniKey.TraceAccuracy);
            }
        }
        /// <summary>
        /// Same pattern as TraceAccuracy, persisted under MetcalIniKey.TraceIeee.
        /// </summary>
        public bool TraceIeee
        {
            get { return MetcalConfigurationManager.Instance.TraceIeee; }
            private set 
            { 
                MetcalConfigurationManager.Instance.TraceIeee = value;
                UpdateIni(MetcalIniKey.TraceIeee);
            }
        }
        /// <summary>
        /// Same pattern as TraceAccuracy, persisted under MetcalIniKey.TraceSerial.
        /// </summary>
        public bool TraceSerial
        {
            get { return MetcalConfigurationManager.Instance.TraceSerial; }
            private set 
            { 
                MetcalConfigurationManager.Instance.TraceSerial = value;
                UpdateIni(MetcalIniKey.TraceSerial);
            }
        }
        /// <summary>
        /// Same pattern as TraceAccuracy, persisted under MetcalIniKey.TraceVisa.
        /// </summary>
        public bool TraceVisa
        {
            get { return MetcalConfigurationManager.Instance.TraceVisa; }
            private set 
            { 
                MetcalConfigurationManager.Instance.TraceVisa = value;
                UpdateIni(MetcalIniKey.TraceVisa);
            }
        }
        #endregion
    }
    #endregion Event Handlers and Routines
}
