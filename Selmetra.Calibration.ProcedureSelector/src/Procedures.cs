/*
 * Holds the one process-wide list of loaded procedures, built from the procedure directory file.
 * LoadProcedures clears everything and walks the directory lines in order. A group-start or
 * standalone line loads its file or cache and becomes the parent of the lines after it. Child
 * lines become copies of that parent, and rebuilt placeholder lines are loaded for later
 * expansion. Procedures report standards, subprocedures and external programs through their Added
 * event into three name-keyed lists of indexes. ProcessNewProcedures replaces placeholders with
 * one entry per listed procedure. Loading runs on the UI thread, and Application.DoEvents keeps
 * the window live and lets AbandonLoad act.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Selmetra.Calibration.Metcal;
using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    sealed class Procedures : List<Procedure>
    {
        #region FIELDS

        /// <summary>
        /// Created once when the type is initialised; the private constructor allows no other
        /// instance.
        /// </summary>
        static readonly Procedures instance = new Procedures();
        /// <summary>
        /// Keyed by CollectionKey and filled only by ProcessNewProcedures; SortedList.Add throws
        /// ArgumentException on a duplicate key, which that method catches and reports as failure.
        /// </summary>
        private SortedList sortedList = new SortedList();
        private SortedList tempSortedList = new SortedList();
        /// <summary>
        /// These three map a name to an object that collects the list indexes of procedures using
        /// it; p_Added fills them and LoadProcedures clears them.
        /// </summary>
        private SortedList standardsSortedList = new SortedList();
        private SortedList subProceduresSortedList = new SortedList();
        private SortedList externalsSortedList = new SortedList();
        /// <summary>
        /// Set by AbandonLoad, which can run from a UI event during a DoEvents call in the load
        /// loop; checked after each line and reset once honoured.
        /// </summary>
        private bool abandonLoad;

        #endregion

        #region EVENTS

        internal delegate void StatusEvent(string status);
        internal event StatusEvent Status;
        /// <summary>
        /// Each On method raises its event only when a handler is attached.
        /// </summary>
        private void OnStatus(string status)
        {
            if (this.Status != null)
            {
                this.Status(status);
            }
        }

        internal delegate void ProgressEvent(int item, int max);
        internal event ProgressEvent Progress;
        private void OnProgress(int item, int max)
        {
            if (Progress != null)
            {
                Progress(item, max);
            }
        }

        internal delegate void DirtyUpdatedEvent();
        internal event DirtyUpdatedEvent DirtyUpdated;
        private void OnDirtyUpdated()
        {
            if (DirtyUpdated != null)
            {
                DirtyUpdated();
            }
        }

        internal delegate void LoadingProceduresEvent(bool isLoading);
        internal event LoadingProceduresEvent LoadingProcedures;
        private void OnLoadingProcedures(bool isLoading)
        {
            if (LoadingProcedures != null)
            {
                LoadingProcedures(isLoading);
            }
        }

        #endregion

        Procedures()
        {
        }

        /// <summary>Gets Procedures instance</summary>
        internal static Procedures Instance { get { return instance; } }

        internal bool ProcessNewProcedures()
        {
            try
            {
                // Lazy query over this list; it is fully enumerated before RemoveNewProcedures
                // changes the list, which a List would otherwise reject during enumeration.
                var newprocs = this.Where(p => p.IsBeingRebuilt && !p.IsFileCorrupted);
                var newProcCollectionKeys = new List<Procedure>();

                foreach (var procedure in newprocs)
                {
                    // One placeholder can stand for several procedures, with their names joined by
                    // RebuildProcDir.SEPARATOR; each becomes its own copy.
                    var procedureList = procedure.DetailsProcedureProcedureList.Split(RebuildProcDir.SEPARATOR);
                    var procsInList = procedureList.Length;
                    for (int itemIndex = 0; itemIndex < procsInList; itemIndex++)
                    {
                        var cload = procedure.MemberwiseCopy();
                        // The handlers are attached to each clone.
                        cload.Added += new Procedure.ItemAddedEvent(p_Added);
                        cload.DirtyUpdated += new Procedure.DirtyUpdatedEvent(p_DirtyUpdated);
                        cload.Status += new Procedure.StatusEvent(p_Status);
                        cload.Title = procedureList[itemIndex];
                        // Passes the item's position and the list size, for example 0 and 3 for
                        // the first of three names.
                        cload.UpdateFlags(itemIndex, procsInList);

                        newProcCollectionKeys.Add(cload);
                    }
                }
                // Placeholders and their sortedList keys go before the copies are added, so the
                // new entries get indexes counted without them.
                RemoveNewProcedures();
                int parentIndex = -1;

                for (int i = 0; i < newProcCollectionKeys.Count; i++)
                {
                    Procedure procedure = newProcCollectionKeys[i];

                    this.OnStatus(procedure.Title + "...");
                    // Count before Add is the position the item will take, so Index matches its
                    // place in the list.
                    procedure.Index = this.Count;
                    if (procedure.IsGroupStart || procedure.IsStandaloneItem)
                    {
                        procedure.ParentIndex = -1;
                        // Later items that are not group starts take this as ParentIndex; a group
                        // start added at Count 10 followed by two more items gives those two
                        // ParentIndex 10.
                        parentIndex = procedure.Index;
                    }
                    else
                    {
                        procedure.ParentIndex = parentIndex;
                    }
                    this.Add(procedure);
                    if (procedure.IsSortable)
                    {
                        sortedList.Add(procedure.CollectionKey, procedure);
                    }
                    Application.DoEvents();
                }

                return true;
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return false;
            }
        }

        internal void AbandonLoad()
        {
            this.abandonLoad = true;
        }

        /// <summary>
        /// ShowCorruptedProcedureList only controls the closing message, doValidation makes each
        /// Procedure get the *.pro listing, and fromProcedureUI controls error messages and is
        /// passed to each procedure's cache read.
        /// </summary>
        internal int LoadProcedures(bool ShowCorruptedProcedureList, bool doValidation, bool fromProcedureUI)
        {
            CachedProcedures.Instance.ReadCache(doValidation);
            
            FileInfo fi = null;
            bool noProceduresLoaded = false;

            // Ensure that the procedure directory file is present and has content in it.
            try
            {
                fi = new FileInfo(Config.Instance.ProcedureDirectoryFile);
                // A file under 70 bytes counts as having no procedures, since a placeholder record
                // alone is 75 bytes.
                if (!fi.Exists || fi.Length < 70)
                {
                    noProceduresLoaded = true;
                }
            }
            catch
            {
                noProceduresLoaded = true;
            }

            // fi is only null when the FileInfo constructor threw, which already sets the flag.
            if (noProceduresLoaded || fi == null)
            {
                if (fromProcedureUI)
                {
                    ShowMessage.Error("Unable to load procedures from:\r\n" + Config.Instance.ProcedureDirectory);
                }
                OnProgress(0, 100);
                return 0;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                // Everything is cleared because p_Added refills the sorted lists while lines are
                // read.
                this.Clear();
                this.sortedList.Clear();
                this.standardsSortedList.Clear();
                this.subProceduresSortedList.Clear();
                this.externalsSortedList.Clear();

                var lines = GetProcDirLines(fi);

                // Current parent for child lines; replaced by each group-start or standalone line.
                Procedure proc = new Procedure();

                var invalids = new System.Text.StringBuilder();

                int itemIndex = 0;

                 this.OnLoadingProcedures(true);

                FileInfo[] procedureFiles = null;

                // Read in the procedure files.
                if (doValidation)
                {
                    // Read once here and handed to every Procedure constructor.
                    procedureFiles = new DirectoryInfo(Config.Instance.ProcedureDirectory).GetFiles("*.pro");
                }
                 for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
                 {
                    var s = lines[lineIndex];
                    Procedure procedure;

                    if (doValidation)
                    {
                        procedure = new Procedure(s, procedureFiles);
                    }
                    else
                    {
                        procedure = new Procedure(s);
                    }

                    // Progress is raised every 20 lines, so 100 lines report 0, 20, 40, 60 and 80.
                    if (lineIndex % 20 == 0)
                    {
                        OnProgress(lineIndex, lines.Length);
                    }

                    // itemIndex counts only added items, so Index is the position the item gets in
                    // this list, and ParentIndex values index the list too.
                    procedure.Index = itemIndex;
                    procedure.Status += new Procedure.StatusEvent(p_Status);
                    procedure.Added += new Procedure.ItemAddedEvent(p_Added);
                     if (procedure.IsGroupStart || procedure.IsStandaloneItem)
                    {
                        procedure.ParentIndex = -1;
                        proc = procedure;
                        if (procedure.ReadCache(fromProcedureUI))                           
                        {
                            procedure.FireAddedEventsForClonedProcedure();
                        }
                        else
                        {
                            procedure.LoadProcedureFile();
                        }
                    }
                    else if (procedure.IsBeingRebuilt)
                    {
                        // A placeholder is loaded a second time with the flag set when the first
                        // load fails or yields no procedure list.
                        if(!procedure.LoadProcedureFile())
                        {
                            procedure.LoadProcedureFile(true);
                        }
                        else if(procedure.DetailsProcedureProcedureList == Config.MISSING)
                        {
                            procedure.LoadProcedureFile(true);
                        }
                        procedure.Index = itemIndex;
                    }
                    else
                    {
                        if (!proc.IsFileCorrupted)
                        {
                            // The child's own Index, Flags and Title from its directory line are
                            // saved, since the copy of the parent would overwrite them.
                            int index = procedure.Index;
                            string flags = procedure.Flags;
                            string title = procedure.Title;
                        
                            procedure = proc.MemberwiseCopy();
                            procedure.Added += new Procedure.ItemAddedEvent(p_Added);
                            
                            procedure.Index = index;
                            procedure.Flags = flags;
                            procedure.Title = title;
                            // The copy carries the parent's data but points back to it, and the
                            // parent records the child's title.
                            procedure.ParentIndex = proc.Index;
 
                            procedure.FireAddedEventsForClonedProcedure();
                            proc.AddChild(procedure.Title);
                        }
                        else
                        {
                            // With a corrupted parent the child gets the missing-title marker;
                            // whether it is added still depends on its own IsFileCorrupted flag.
                            procedure.Title = Config.MISSING;
                        }
                    }

                    // Corrupted files are not added and do not advance itemIndex; each shortened
                    // path is listed once, found by a substring search over the text collected so
                    // far.
                    if (!procedure.IsFileCorrupted)
                    {
                        this.Add(procedure);
                        itemIndex++;
                        }
                    else if (!invalids.ToString().Contains(procedure.FullFileName.TruncatePathToLength(50)))
                    {
                        invalids.AppendLine(procedure.FullFileName.TruncatePathToLength(50));
                    }

                    // DoEvents lets the UI process clicks here, which is how AbandonLoad can take
                    // effect mid-load.
                    Application.DoEvents();

                    if (abandonLoad)
                    {
                        // Reset so the next load starts fresh; the list keeps whatever was added
                        // so far.
                        abandonLoad = false;
                        OnLoadingProcedures(false);
                        Cursor.Current = Cursors.Default;
                        Application.DoEvents();
                        return 1; //not completed
                    }
                }

                foreach (var item in this)
                {
                    // Top-level items build their piped instrument lines first, so the loop below
                    // can copy them to children.
                    if (item.ParentIndex == -1)
                    {
                        item.PopulatePipedInstrumentLines();
                        Application.DoEvents();
                    }
                }

                // Performance tweak.
                for (int i = 0; i < this.Count; i++)
                {
                    Procedure item = this[i];
                    // A child with no children of its own takes its parent's piped lines; the
                    // catch ignores a parent index outside the list.
                    if (this.Where(pr => pr.ParentIndex == item.Index).Count() == 0 && item.ParentIndex > -1)
                    {
                        try
                        {
                            Procedure parent = Procedures.Instance[item.ParentIndex];
                            item.PipedInstrumentLines = parent.PipedInstrumentLines;
                        }
                        catch
                        {
                        }
                    }
                        
                    Application.DoEvents();
                }

                OnProgress(0, 100);

                OnLoadingProcedures(false);
                
                Cursor.Current = Cursors.Default;
                Application.DoEvents();

                if (ShowCorruptedProcedureList && invalids.ToString().Length > 0)
                {
                    ShowMessage.Information("The following files were detected as corrupted and have not been loaded:\r\n\r\n" + invalids.ToString());
                }

                // The cache is written only when reading changed it.
                if (CachedProcedures.Instance.IsDirty)
                {
                    CachedProcedures.Instance.WriteCache();
                }

                return -1; //success
            }
            catch (Exception e)
            {
                // On failure the loading flag is cleared, and the error is shown only to UI
                // callers.
                OnLoadingProcedures(false);
                if (fromProcedureUI)
                {
                    ShowMessage.Error(e);
                }
                return 0; //procedure load failed
            }
        }

        internal void UndoNewProcedures()
        {
            RemoveNewProcedures();
        }

        internal void RemoveNewProcedures()
        {
            // Keys are taken before RemoveAll, since removed items can no longer be found;
            // SortedList.Remove ignores a key it does not hold.
            foreach (var item in this.Where(p => p.IsBeingRebuilt).Select((p => p.CollectionKey)))
            {
                this.sortedList.Remove(item);
            }
          RemoveAll(x => x.IsBeingRebuilt);
        }

        internal static string[] GetProcDirLines(FileInfo fi)
        {            
            byte[] fileBytes = File.ReadAllBytes(fi.FullName);

            // Lines starting with x or d in either case are dropped, checked on the first
            // character only, so placeholder records, which start with a space, stay.
            string[] linesUTF8 = Encoding.UTF8.GetString(fileBytes).Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries).Where(l => !l.ToLower().StartsWith("x") && !l.ToLower().StartsWith("d")).ToArray();
            string[] linesANSI = Encoding.Default.GetString(fileBytes).Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Where(l => !l.ToLower().StartsWith("x") && !l.ToLower().StartsWith("d")).ToArray();

            for (int i = 0; i < linesUTF8.Length; i++)
            {
                // A replacement character marks bytes that are not valid UTF-8; that line is taken
                // from the ANSI decoding, paired by position, so both decodings must split into
                // the same lines.
                if (linesUTF8[i].Contains('�'))
                {
                    linesUTF8[i] = linesANSI[i];
            }
            }
            return linesUTF8;
        }

        private void p_Status(string status)
        {
            OnStatus(status);
        }

        private void p_DirtyUpdated()
        {
            OnDirtyUpdated();
        }

        void p_Added(Procedure.Category category, string itemAdded, int indexToAdd)
        {
            // Each branch creates an entry with its first index for a new name, or adds the index
            // once to the existing entry; lookup uses the added name, while new entries are stored
            // under the object's Title. Other categories are ignored.
            switch (category)
            {
                case Procedure.Category.External:
                    ExternalProgram external;
                    if (externalsSortedList.IndexOfKey(itemAdded) == -1)
                    {
                        external = new ExternalProgram(itemAdded);
                        external.Add(indexToAdd);
                        externalsSortedList.Add(itemAdded, external);
                    }
                    else
                    {
                        var temp = (ExternalProgram)externalsSortedList[itemAdded];
                        if (!temp.Contains(indexToAdd))
                        {
                            temp.Add(indexToAdd);
                        }
                    }
                    break;

                case Procedure.Category.Standard:
                    
                    Standard standard;
                    if (standardsSortedList.IndexOfKey(itemAdded) == -1)
                    {
                        standard = new Standard(itemAdded);
                        standard.Add(indexToAdd);
                        standardsSortedList.Add(standard.Title, standard);
                    }
                    else
                    {
                         var temp = (Standard)standardsSortedList[itemAdded];
                    if (!temp.Contains(indexToAdd))
                    {
                            temp.Add(indexToAdd);
                        }
                    }
                    break;

                case Procedure.Category.SubProcedure:
                    SubProcedure subProcedure;
                    if (subProceduresSortedList.IndexOfKey(itemAdded) == -1)
                    {
                        subProcedure = new SubProcedure(itemAdded);
                        subProcedure.Add(indexToAdd);
                        subProceduresSortedList.Add(subProcedure.Title, subProcedure);
                    }
                    else
                    {
                        SubProcedure temp = (SubProcedure)subProceduresSortedList[itemAdded];
                    if (!temp.Contains(indexToAdd))
                    {
                            temp.Add(indexToAdd);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Represents the direction in which the <see cref="Procedures"/> can be sorted.
        /// </summary>
        internal enum SortDirection
        {
            /// <summary>
            /// Sort Ascending
            /// </summary>
            [Description("Ascending")]
            Ascending,

            /// <summary>
            /// Sort Descending
            /// </summary>
            [Description("Descending")]
            Descending
        }
    }
}
