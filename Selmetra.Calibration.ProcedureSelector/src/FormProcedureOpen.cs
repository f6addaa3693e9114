using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Configuration;

namespace Selmetra.Calibration.ProcedureSelector
{
    public partial class FormProcedureOpen : Form
    {
        /// <summary>
        /// Only Open and Delete change behavior in this class: they pick the form title, and Delete
        /// also drops the chosen procedures from the cache in OpenSelected; every other value gets
        /// the "Run procedure" title.
        /// </summary>
        public enum SelectorConfiguration
        {
            Run, Open, Delete, ProcedureOnly, OnlyMissingPxes
        }

        /// <summary>
        /// Tells ToggleHiddenStateSelected which way to flip the flags; procedures already in the
        /// requested state are left alone.
        /// </summary>
        private enum HiddenState
        {
            hidden, unhidden
        }

        /// <summary>
        /// Column indexes in the grid bound to procs; the sort switch, the Shift+right-click filter
        /// copy and OpenSelected all address cells through these.
        /// </summary>
        private const int INSTR_COL = 0;
        private const int FILE_COL = 1;
        private const int REF_COL = 2;
        private const int AUTH_COL = 3;
        private const int REV_COL = 4;
        private const int DATE_COL = 5;
        private const int MC_COL = 6;
        private const int PROCV_COL = 7;
        /// <summary>
        /// Column 8 is hidden in SetDataSource but can still be sorted on by index.
        /// </summary>
        private const int INSTR_ALL_COL = 8;

        /// <summary>
        /// The filtered and sorted list bound to the grid; dataGridView1_SelectionChanged indexes
        /// it by grid row, so it must be the list the grid currently shows.
        /// </summary>
        private List<Procedure> procs;
        /// <summary>
        /// Total shown on the right of labelResults; it is set on the first Find after a directory
        /// change and then held, so later searches report matches against that first count.
        /// </summary>
        private int baseLine;
        /// <summary>
        /// One sort direction per column index, 15 slots; new arrays start as Ascending, and each
        /// directory load resets every slot to Descending so the next header click sorts ascending.
        /// </summary>
        private ListSortDirection[] currentSortOrder;
        private List<ProcedureProxy> selectedProcedureProxies = new List<ProcedureProxy>();
        private SelectorConfiguration selectorConfiguration;
        private bool autoFind;
        private bool singleSelectOnly;
        private bool editorMode;
        /// <summary>
        /// Created in the Shown handler on the first load; it owns the two file watchers and the
        /// reload panel controls and is reset when the UI is reset after a directory change.
        /// </summary>
        private ProcDirChangeHandler procDirChangeHandler;
        private ValidateProcDir validator = new ValidateProcDir();

        // Constructors

        public FormProcedureOpen()
        {
            // A failure here is only written to the console, so the form can still open with
            // nothing loaded and the singletons possibly unsubscribed.
            try
            {
                InitializeComponent();
                Config.Instance.Init();
                Procedures.Instance.Status += new Procedures.StatusEvent(Instance_Status);
                Procedures.Instance.Progress += new Procedures.ProgressEvent(Instance_Progress);
                Procedures.Instance.LoadingProcedures += new Procedures.LoadingProceduresEvent(Instance_LoadingProcedures);
                // Fifteen slots cover every column index the header-click handler can reach for
                // the nine named columns and the extra editor column.
                currentSortOrder = new ListSortDirection[15];
                // Both singletons are emptied so the Shown handler sees a count of zero and starts
                // a fresh load.
                Procedures.Instance.Clear();
                CachedProcedures.Instance.Clear();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        // Private methods

        private void Find()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // DoEvents lets the wait cursor paint before the filtering runs on the UI thread.
                Application.DoEvents();

                // Each search starts again from the full loaded list, so filters never build on an
                // earlier search.
                procs = Procedures.Instance;

                if (this.checkBoxHidden.Checked)
                    procs = procs.FindAll(delegate (Procedure p) { return (!p.IsStateHidden); });

                // Zero means no Find has run since the last directory change; the count taken here
                // is after the hidden filter but before the text filters.
                if (baseLine == 0)
                    baseLine = procs.Count();

                // A box holding only spaces is skipped; otherwise its untrimmed text is matched as
                // a case-insensitive substring, so " 34" does not match "5534A".
                if (textBoxInstrumentLine.Text.Trim().Length > 0)
                    procs = procs.FindAll(delegate (Procedure p) { return p.InstrumentLines.ToLower().Contains(textBoxInstrumentLine.Text.ToLower()); });

                if (textBoxReference.Text.Trim().Length > 0)
                    procs = procs.FindAll(delegate (Procedure p) { return p.PipedReferences.ToLower().Contains(textBoxReference.Text.ToLower()); });

                if (textBoxAuthor.Text.Trim().Length > 0)
                    procs = procs.FindAll(delegate (Procedure p) { return p.Author.ToLower().Contains(textBoxAuthor.Text.ToLower()); });

                if (textBoxRevision.Text.Trim().Length > 0)
                    procs = procs.FindAll(delegate (Procedure p) { return p.Rev.ToLower().Contains(textBoxRevision.Text.ToLower()); });

                // Unlike the other four filters, the date match is case-sensitive, a plain
                // substring test on the Date text.
                if (textBoxDate.Text.Trim().Length > 0)
                    procs = procs.FindAll(delegate (Procedure p) { return p.Date.Contains(textBoxDate.Text); });

                // For example, 3 matches out of a first count of 120 shows "3 / 120 Procedures".
                labelResults.Text = String.Format("{0} / {1} Procedures", procs.Count(), baseLine);
                
                SetDataSource();

                // Focus moves to the grid only when there is something to pick, so Return then
                // opens the current row.
                if (procs.Count > 0)
                    dataGridView1.Focus();

                Cursor.Current = Cursors.Default;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                ShowMessage.Error(ex);
            }
        }

        /// <summary>
        /// Loads the procedures from the given directory without showing the grid and returns those
        /// not hidden, or null when the directory cannot be set or the load does not return -1.
        /// </summary>
        public List<Procedure> GetAllProFiles(string procdir)
        {
            bool rv = ChangeProcDirLoadProcedures(procdir);
            if (rv)
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                // Procedures.Instance is itself a list of Procedure, so FindAll below returns a
                // new list and the singleton is not changed.
                procs = Procedures.Instance;
                // get rid of hidden procs
                procs = procs.FindAll(delegate (Procedure p) { return (!p.IsStateHidden); });

                Cursor.Current = Cursors.Default;
                Application.DoEvents();

                return procs;
            }
            return null;
        }

        private void SetDataSource()
        {
            try
            {
                // Clearing the source first forces the grid to rebuild its columns and rows even
                // when procs is the same list object that was just sorted in place.
                dataGridView1.DataSource = null;

                if (procs == null)
                    procs = new List<Procedure>();

                dataGridView1.DataSource = procs;

                // Column checks guard the index accesses, since a grid bound to an empty list may
                // have fewer columns.
                if (dataGridView1.ColumnCount > INSTR_ALL_COL)
                    dataGridView1.Columns[INSTR_ALL_COL].Visible = false;

                // Column 9 has no named constant; it is shown only in editor mode.
                if (dataGridView1.ColumnCount > 9)
                    dataGridView1.Columns[9].Visible = editorMode;

            }
            catch (Exception ex)
            {
                ShowMessage.Error(ex);
            }
        }

        private void ShowStatus(string status)
        {
            // Item 1 of the status strip is toolStripStatusLabel1; item 0 is the progress bar.
            statusStripMain.Items[1].Text = status;
            Application.DoEvents();
        }

        private void ShowProgress(int item, int max)
        {
            // The product is taken in double before dividing, so item 3 of max 12 gives 25 and no
            // integer truncation happens before the cast.
            int percentage = (int)(double)((item * 100.0) / (double)max);
            if (percentage < 0)
                percentage = 0;
            if (percentage > 100)
                percentage = 100;
            toolStripProgressBar1.Value = percentage;
            // At 0 percent the bar is hidden, so a finished or reset load clears it from the
            // strip.
            toolStripProgressBar1.Visible = (percentage > 0);
            Application.DoEvents();
        }

        private void Reset()
        {
            // Only controls whose exact type is TextBox are cleared, which covers the five filter
            // boxes in the filter panel; the change list lives inside panelReload and is not a
            // direct child, so it keeps its text.
            foreach (Control ctl in splitContainerFilterAndGrid.Panel1.Controls)
            {
                if (ctl.GetType() == typeof(TextBox))
                    ctl.Text = string.Empty;
            }
            if (textBoxInstrumentLine.Enabled)
                textBoxInstrumentLine.Focus();
        }

        /// <summary>
        /// Builds the selection from the highlighted rows, then hides the form with OK so the
        /// caller can read SelectedProcedureProxies; with nothing highlighted it returns without
        /// changing the result.
        /// </summary>
        private void OpenSelected()
        {
            try
            {
                if (dataGridView1.SelectedRows.Count == 0)
                    return;

                // The list is cleared only once there is a selection, so an empty click keeps
                // whatever an earlier call chose.
                selectedProcedureProxies.Clear();

                DataGridViewSelectedRowCollection selectedRows = dataGridView1.SelectedRows;

                for (int n = 0; n < selectedRows.Count; n++)
                {
                    // The proxy is looked up from the instrument cell text, not from the row's
                    // Procedure object.
                    ProcedureProxy p = ProcedureFileFinder.FindProFile(selectedRows[n].Cells[INSTR_COL].Value.ToString());
                    selectedProcedureProxies.Add(p);

                    if (selectorConfiguration == SelectorConfiguration.Delete)
                        CachedProcedures.Instance.RemoveProcedure(p.FullFileName);
                }

                // The cache is written once after all removals rather than once per row.
                if (selectorConfiguration == SelectorConfiguration.Delete)
                    CachedProcedures.Instance.WriteCache();

                this.DialogResult = DialogResult.OK;
                // The form is hidden rather than closed, so the caller still owns it and can read
                // its properties afterwards.
                this.Hide();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowMessage.Error(ex);
            }
        }

        /// <summary>
        /// Flips the hidden flag of every loaded procedure matching a highlighted row, rewrites the
        /// matching proc.dir lines and saves the whole file back as fixed-width records.
        /// </summary>
        private void ToggleHiddenStateSelected(HiddenState state)
        {
            try
            {
                if (dataGridView1.SelectedRows.Count == 0)
                    return;

                DataGridViewSelectedRowCollection rows = dataGridView1.SelectedRows;

                if (rows.Count == 0)
                    return;

                // backup the proc.dir
                Config.Instance.BackupProcedureDirectoryFile();

                // The file is re-read here so lines for procedures that were not touched keep
                // their exact text.
                FileInfo file = new FileInfo(Config.Instance.ProcedureDirectoryFile);

                // read in the proc.dir file
                string[] lines = Procedures.GetProcDirLines(file);

                // the flags of each procedure changed below, as they were, for a failed write
                Dictionary<Procedure, string> oldFlags = new Dictionary<Procedure, string>();

                // modify the mask for any procedures that match the ones we're modifying
                for (int i = 0; i < rows.Count; i++)
                {
                    // A row matches on both file name and instrument, trimmed and
                    // case-insensitive, so one file holding several instruments is changed only
                    // for the highlighted instrument.
                    IEnumerable<Procedure> procs = Procedures.Instance.Where(p => p.FileName.Trim().ToLower() == rows[i].Cells[FILE_COL].Value.ToString().Trim().ToLower() && p.Instrument.Trim().ToLower() == rows[i].Cells[INSTR_COL].Value.ToString().Trim().ToLower());

                    foreach (Procedure p in procs)
                    {
                        // hide or unhide this trace mask as applicable
                        if (state == HiddenState.hidden && !p.Hidden ||
                            state == HiddenState.unhidden && p.Hidden)
                        {
                            // The flags are recorded before Hide or Unhide runs, so the catch
                            // below can put them back; a procedure matched twice keeps its first
                            // recorded value in effect because the second pass skips it.
                            oldFlags[p] = p.Flags;
                            if (state == HiddenState.hidden)
                                p.Hide();
                            else
                                p.Unhide();
                            // The changed procedure is dropped from the cache so its new state is
                            // not overridden by a stale cached entry.
                            CachedProcedures.Instance.RemoveProcedure(p.FullFileName);
                            UpdateLineFromProcedure(lines, p);
                        }
                    }
                }

                byte[] arry = new byte[lines.Length * 75];
                byte[] crlf = new byte[] { 13, 10 };

                // find any procedures with a UTF8-encoded procname line and copy to lines
                IEnumerable<Procedure> p8 = Procedures.Instance.Where(p => p.MC[0] == '8');

                for (int i = 0; i < lines.Length; i++)
                {
                    // A line is written in UTF-8 when any procedure whose MC value starts with '8'
                    // has its instrument text in that line; all other lines use the system default
                    // code page.
                    if (p8.Where(p => lines[i].ToLower().Contains(p.Instrument.Trim().ToLower())).Select(p => p8).Count() > 0)
                        Encoding.UTF8.GetBytes(lines[i]).CopyTo(arry, i * 75);
                    else
                        Encoding.Default.GetBytes(lines[i]).CopyTo(arry, i * 75);

                    // The CR LF is written after the text, so it replaces bytes 73 and 74 of any
                    // line whose encoded text runs that long.
                    crlf.CopyTo(arry, (i * 75) + 73);
                }

                try
                {
                    // overwrite the proc.dir file
                    System.IO.File.WriteAllBytes(file.FullName, arry);
                }
                catch
                {
                    // proc.dir is unchanged, so the procedures get their old flags back before
                    // the failure is reported below
                    foreach (KeyValuePair<Procedure, string> old in oldFlags)
                        old.Key.Flags = old.Value;
                    // Rethrowing sends the failure to the outer catch, which shows it and then
                    // lets the cache write and rebind below run.
                    throw;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowMessage.Error(ex);
            }

            // The cache is written and the grid rebound even when the steps above threw, so the
            // on-screen state follows whatever hide or unhide changes were already made in memory
            // (none after a failed write of proc.dir, which undoes them).
            CachedProcedures.Instance.WriteCache();
            SetDataSource();
        }

        /// <summary>
        /// Replaces the first line containing both the instrument and the file name,
        /// case-insensitively, with the procedure's current proc.dir entry; returns false and
        /// leaves the lines unchanged when none matches.
        /// </summary>
        private bool UpdateLineFromProcedure(string[] lines, Procedure p)
        {
            for (int n = 0; n < lines.Length; n++)
            {
                if (lines[n].ToLower().Contains(p.Instrument.ToLower()) && lines[n].ToLower().Contains(p.FileName.ToLower()))
                {
                    lines[n] = p.ProcedureDirectoryFileEntry;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Asks the user for a proc.dir file and switches to its folder; returns false on cancel,
        /// on a file that fails the validity check, or on an empty folder path.
        /// </summary>
        private bool ChangeProcDir(bool resetUI)
        {
            openFileDialog.InitialDirectory = Config.Instance.ProcedureDirectory;
            openFileDialog.FileName = "proc.dir";
            openFileDialog.CheckFileExists = true;
            openFileDialog.AutoUpgradeEnabled = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "Procedure Directory Files (*.dir)|*.dir";
            openFileDialog.DefaultExt = "*.dir";
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = false;
            openFileDialog.SupportMultiDottedExtensions = false;
            // Cancel is the only dialog result treated as a refusal.
            if (openFileDialog.ShowDialog(this) == DialogResult.Cancel)
                return false;
            string filename = openFileDialog.FileName;
            if (!ValidateProcDir.IsValidFile(filename, true))
                return false;
            string path = Path.GetDirectoryName(filename);
            if (path.Trim().Length == 0)
                return false;
            return ChangeProcDir(path, resetUI);
        }

        /// <summary>
        /// Switches the configuration to the new directory and loads its procedures without
        /// updating the grid, title or status; it returns true only when LoadProcedures returns -1.
        /// </summary>
        private bool ChangeProcDirLoadProcedures(string newProcDir)
        {
            Procedures.Instance.Clear();
            CachedProcedures.Instance.Clear();
            procs = new List<Procedure>();
            if (!Config.Instance.SetNewProcedureDirectory(newProcDir, true, checkBoxValidate.Checked))
                return false;

            if (Procedures.Instance.LoadProcedures(false, false, false) != -1)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.Default;
                return false;
            }

            // Every column is reset so the next header click sorts ascending.
            for (int i = 0; i < currentSortOrder.Length; i++)
                currentSortOrder[i] = ListSortDirection.Descending;

            Application.DoEvents();
            return true;
        }

        /// <summary>
        /// Switches to a new procedure directory and reloads the grid, keeping the filter panel
        /// disabled until the load ends; a LoadProcedures result of 0 offers a rebuild, 1 means the
        /// load was cancelled, and anything else is treated as loaded.
        /// </summary>
        private bool ChangeProcDir(string newProcDir, bool resetUI)
        {
            splitContainerFilterAndGrid.Panel1.Enabled = false;
            if (checkBoxValidate.Checked)
                ShowStatus("Validating proc.dir, please wait...");
            else
                ShowStatus("Changing proc.dir, please wait...");

            // Both singletons and the bound list are emptied before the switch, so a failed
            // SetNewProcedureDirectory leaves an empty grid rather than the old directory's
            // procedures.
            Procedures.Instance.Clear();
            CachedProcedures.Instance.Clear();
            procs = new List<Procedure>();
            if (!Config.Instance.SetNewProcedureDirectory(newProcDir, true, checkBoxValidate.Checked))
            {
                splitContainerFilterAndGrid.Panel1.Enabled = true;
                return false;
            }

            SetDataSource();
            Reset();
            labelResults.Text = "0 / 0";
            // Zero makes the next Find take a fresh total for labelResults.
            baseLine = 0;

            // set the form title
            switch (selectorConfiguration)
            {
                case SelectorConfiguration.Open:
                    this.Text = "Open procedure from " + Config.Instance.ProcedureDirectory;
                    break;
                case SelectorConfiguration.Delete:
                    this.Text = "Delete procedure from " + Config.Instance.ProcedureDirectory;
                    break;
                default:
                    this.Text = "Run procedure from " + Config.Instance.ProcedureDirectory;
                    break;
            }

            ShowStatus("Loading procedures, please wait...");
            int result = Procedures.Instance.LoadProcedures(true, checkBoxValidate.Checked, true);
            if (result == 0)
            {
                ShowStatus("Invalid proc.dir.");
                splitContainerFilterAndGrid.Panel1.Enabled = true;
                Application.DoEvents();
                Cursor.Current = Cursors.Default;
                // If the user declines the rebuild, control falls through to the normal finish
                // below and the method returns true.
                if (ShowMessage.Question("Proc.dir is not loadable.\r\nDo you want to rebuild the procedure directory?", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    if (procDirChangeHandler != null)
                        procDirChangeHandler.Reset();
                    // rebuild the procedure directory
                    ShowStatus("Rebuilding proc.dir...");
                    // The handler is reset before the rebuild so changes made by the rebuild
                    // itself are not reported as outside changes; the rebuild's result is returned
                    // directly, skipping the normal finish below.
                    return RebuildProcDir.RebuildProcedureDirectoryFile(false);
                }
            }
            else if (result == 1)
            {
                ShowStatus("Aborted.");
                splitContainerFilterAndGrid.Panel1.Enabled = true;
                Application.DoEvents();
                this.Cursor = Cursors.Default;
                Application.DoEvents();
                // A cancelled load still reports success, so callers such as Reload go on to run
                // Find on whatever was loaded.
                return true;
            }

            for (int i = 0; i < currentSortOrder.Length; i++)
                currentSortOrder[i] = ListSortDirection.Descending;

            ShowStatus(string.Empty);
            splitContainerFilterAndGrid.Panel1.Enabled = true;
            Application.DoEvents();
            textBoxInstrumentLine.Focus();
            {
                if (procDirChangeHandler != null)
                {
                    // Only callers that pass true clear the change handler; the first load from
                    // the Shown handler passes false.
                    if (resetUI)
                        procDirChangeHandler.Reset();
                }
            }
            return true;
        }

        /// <summary>
        /// Outside editor mode hidden procedures are always excluded and the user cannot turn that
        /// off.
        /// </summary>
        private void SetHidingProcedureMenuOptions()
        {
            buttonHide.Visible = editorMode;
            buttonUnhide.Visible = editorMode;
            if (!editorMode)
                checkBoxHidden.Checked = true;
            checkBoxHidden.Enabled = editorMode;
            Application.DoEvents();
        }

        // Event Handlers

        private void Instance_LoadingProcedures(bool isLoading)
        {
            // The cancel button sits over the status strip and appears only while the singleton
            // reports a load in progress.
            buttonCancelLoading.Visible = isLoading;
        }

        private void entryField_KeyUp(object sender, KeyEventArgs e)
        {
            // Return in any filter box runs the search.
            if (e.KeyCode == Keys.Return)
                Find();
        }

        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking Return handled on key down keeps the grid from moving the current row down,
            // so the key-up handler opens the row the user was on.
            if (e.KeyCode == Keys.Return)
                e.Handled = true;
        }

        private void dataGridView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                OpenSelected();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            Reset();
        }

        private void FormProcedureOpen_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the form is hidden; KeyPreview lets the form see them before
            // the focused control does.
            if (!this.Visible) return;
            if (e.KeyCode == Keys.F && e.Control)
            {
                Find();
            }
            else if (e.KeyCode == Keys.R && e.Control)
            {
                // Shift turns Ctrl+R from a filter reset into a rebuild of proc.dir, which passes
                // true where the load-failure path passes false.
                if (e.Shift)
                    RebuildProcDir.RebuildProcedureDirectoryFile(true);
                else Reset();
            }
            else if (e.KeyCode == Keys.S && e.Control)
            {
                OpenSelected();
            }
            else if (e.KeyCode == Keys.G && e.Control)
                ChangeProcDir(true);
            else if (e.KeyCode == Keys.H && e.Control)
                ToggleHiddenStateSelected(HiddenState.hidden);
            else if (e.KeyCode == Keys.U && e.Control)
                ToggleHiddenStateSelected(HiddenState.unhidden);
            else if (e.KeyCode == Keys.X && e.Control)
                checkBoxHidden.Checked = !checkBoxHidden.Checked;
            else if (e.KeyCode == Keys.L && e.Control)
                checkBoxValidate.Checked = !checkBoxValidate.Checked;
            else if (e.KeyCode == Keys.F5 && e.Control)
                Reload();
            else if (e.KeyCode == Keys.F1 || (e.KeyCode == Keys.K && e.Control))
                ShowHelp();
        }

        /// <summary>
        /// Lists the shortcuts handled in FormProcedureOpen_KeyUp; the text must be edited by hand
        /// when a key there changes.
        /// </summary>
        private void ShowHelp()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("CTRL-F                    Find");
            sb.AppendLine("CTRL-R                    Reset");
            sb.AppendLine("CTRL-SHIFT-R         Rebuild proc.dir");
            sb.AppendLine("CTRL-S                    Select");
            sb.AppendLine("CTRL-G                    Change procedure dir");
            sb.AppendLine("CTRL-H                    Hide selected");
            sb.AppendLine("CTRL-U                    Unhide selected");
            sb.AppendLine("CTRL-L                    Toggle validate on load");
            sb.AppendLine("CTRL-X                    Toggle exclude hidden");
            sb.AppendLine("CTRL-F5                   Reload");
            sb.AppendLine("CTRL-K,F1                Show keyboard keys");
            Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog(sb.ToString(), "Keyboard Keys", null);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OpenSelected();
        }

        private void dataGridView1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Shift plus a right-button release on a cell copies that cell's value into the
                // matching filter box and searches at once; header cells have a negative row index
                // and are skipped.
                if (e.Button == MouseButtons.Right &&
                    (Control.ModifierKeys & Keys.Shift) != 0)
                {
                    if (e.RowIndex < 0 || e.ColumnIndex < 0)
                        return;

                    TextBox tb = null;

                    // The file name, MC and version columns have no filter box, so clicks on them
                    // do nothing.
                    switch (e.ColumnIndex)
                    {
                        case INSTR_COL: tb = textBoxInstrumentLine;
                            break;
                        case REF_COL: tb = textBoxReference;
                            break;
                        case AUTH_COL: tb = textBoxAuthor;
                            break;
                        case REV_COL: tb = textBoxRevision;
                            break;
                        case DATE_COL: tb = textBoxDate;
                            break;
                    }

                    if (tb != null)
                    {
                        tb.Text = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                        Find();
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowMessage.Error(ex);
            }
        }

        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Only a left click sorts; the wait cursor is shown while the list is sorted in
                // place.
                if (e.Button != MouseButtons.Left) return;
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                // Each click flips the stored direction for this column, so clicks alternate
                // ascending and descending starting from the value left by the last load.
                currentSortOrder[e.ColumnIndex] = (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
                switch (e.ColumnIndex)
                {
                    case INSTR_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresTitle);
                        else
                            procs.Sort(Procedure.CompareProceduresTitleDesc);
                        break;
                    case REF_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresReferences);
                        else
                            procs.Sort(Procedure.CompareProceduresReferencesDesc);
                        break;
                    case AUTH_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresAuthor);
                        else
                            procs.Sort(Procedure.CompareProceduresAuthorDesc);
                        break;
                    case REV_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresRev);
                        else
                            procs.Sort(Procedure.CompareProceduresRevDesc);
                        break;
                    case DATE_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresDate);
                        else
                            procs.Sort(Procedure.CompareProceduresDateDesc);
                        break;
                    case MC_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresMC);
                        else
                            procs.Sort(Procedure.CompareProceduresMCDesc);
                        break;
                    case PROCV_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresProcVer);
                        else
                            procs.Sort(Procedure.CompareProceduresProcVerDesc);
                        break;
                    case FILE_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresFileName);
                        else
                            procs.Sort(Procedure.CompareProceduresFileNameDesc);
                        break;

                    case INSTR_ALL_COL:
                        if (currentSortOrder[e.ColumnIndex] == ListSortDirection.Ascending)
                            procs.Sort(Procedure.CompareProceduresInstrumentLines);
                        else
                            procs.Sort(Procedure.CompareProceduresInstrumentLinesDesc);
                        break;
                }

                // Rebinding resets the horizontal scroll, so the first visible column is saved and
                // restored around SetDataSource.
                int firstVisible = dataGridView1.FirstDisplayedScrollingColumnIndex;
                SetDataSource();
                Application.DoEvents();
                dataGridView1.FirstDisplayedScrollingColumnIndex = firstVisible;

                Cursor.Current = Cursors.Default;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowMessage.Error(ex);
            }
        }

        private void Instance_Progress(int item, int max)
        {
            ShowProgress(item, max);
        }

        private void Instance_Status(string status)
        {
            ShowStatus(status);
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView1.CurrentRow == null)
                    return;

                // The grid is bound to procs, so the current row index is also the list index;
                // exceptions here, such as during a rebind, are ignored.
                ShowStatus(procs[dataGridView1.CurrentRow.Index].FileStatus);
            }
            catch
            {
            }
        }

        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left double-click on a data row opens the selection; a double-click on a
            // header has row index -1.
            if (e.Button != MouseButtons.Left) return;
            if (e.RowIndex > -1)
                OpenSelected();
        }

        private void FormProcedureOpen_Shown(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                // DialogResult is reset on each showing, so a form reused after an earlier OK does
                // not report it again.
                this.DialogResult = DialogResult.None;

                splitContainerFilterAndGrid.Panel1.Enabled = false;

                // With no existing procedure directory the user must pick one first; a refused or
                // invalid choice leaves the filter panel disabled and skips the rest of the setup.
                if (!Directory.Exists(Config.Instance.ProcedureDirectory))
                    if (!ChangeProcDir(true))
                        return;
                // These reads are why the properties must be set before the form is shown.
                dataGridView1.MultiSelect = !singleSelectOnly;
                SetHidingProcedureMenuOptions();

                toolTipButtons.SetToolTip(buttonFind, "Find (CTRL-F)");
                toolTipButtons.SetToolTip(buttonReset, "Reset Filter (CTRL-R)");
                toolTipButtons.SetToolTip(buttonSelect, "Select Highlighted Procedure(s) (CTRL-O)");
                toolTipButtons.SetToolTip(buttonProcDir, "Change Procedure Directory (CTRL-G)");
                toolTipButtons.SetToolTip(buttonHide, "Hide Highlighted Procedure(s) (CTRL-H)");
                toolTipButtons.SetToolTip(buttonUnhide, "Unhide Highlighted Procedure(s) (CTRL-U)");
                toolTipButtons.SetToolTip(buttonCancelLoading, "Cancel");

                Application.DoEvents();

                // set the form title
                switch (selectorConfiguration)
                {
                    case SelectorConfiguration.Open:
                        this.Text = "Open procedure from " + Config.Instance.ProcedureDirectory;
                        break;
                    case SelectorConfiguration.Delete:
                        this.Text = "Delete procedure from " + Config.Instance.ProcedureDirectory;
                        break;
                    default:
                        this.Text = "Run procedure from " + Config.Instance.ProcedureDirectory;
                        break;
                }

                // An empty singleton means this is the first showing or the directory was cleared;
                // otherwise the procedures already loaded are reused and only the panel is
                // enabled.
                if (Procedures.Instance.Count == 0)
                {
                    ShowStatus("Loading procedures, please wait...");
                    Application.DoEvents();
                    ChangeProcDir(Config.Instance.ProcedureDirectory, false);
                    if (procDirChangeHandler != null)
                    {
                        // A handler watching another directory is shut down and replaced, so
                        // change notices always refer to the configured directory.
                        if (procDirChangeHandler.ProcedureDirectory != Config.Instance.ProcedureDirectory)
                        {
                            procDirChangeHandler.ShutDown();
                            procDirChangeHandler = null;
                            procDirChangeHandler = new ProcDirChangeHandler(fileSystemWatcherMetCalIni,
                                fileSystemWatcherProcDir, errorProviderProcDirChanged, buttonReload, textBoxChanges, panelReload);
                        }
                    }
                    else
                        procDirChangeHandler = new ProcDirChangeHandler(fileSystemWatcherMetCalIni,
                            fileSystemWatcherProcDir, errorProviderProcDirChanged, buttonReload, textBoxChanges, panelReload);
                }
                else
                    splitContainerFilterAndGrid.Panel1.Enabled = true;

                Application.DoEvents();

                // Set by the AutoFind property, this runs the search at once on the full list with
                // empty filters.
                if (autoFind)
                    Find();
            }
            catch (Exception ex)
            {
                ShowMessage.Error(ex);
            }
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            Find();
        }

        private void buttonProcDir_Click(object sender, EventArgs e)
        {
            ChangeProcDir(true);
        }

        private void FormProcedureOpen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The handlers are removed here because the Procedures singleton outlives the form and
            // would otherwise keep calling into a closed form.
            RegistrySettings.SaveSettings(this);
            Procedures.Instance.Status -= new Procedures.StatusEvent(Instance_Status);
            Procedures.Instance.Progress -= new Procedures.ProgressEvent(Instance_Progress);
            Procedures.Instance.LoadingProcedures -= new Procedures.LoadingProceduresEvent(Instance_LoadingProcedures);
        }

        private void FormProcedureOpen_Load(object sender, EventArgs e)
        {
            // Loads saved form settings before the first showing; SaveSettings in FormClosing is
            // its counterpart.
            RegistrySettings.LoadRegistrySettings(this);
        }

        private void buttonHide_Click(object sender, EventArgs e)
        {
            ToggleHiddenStateSelected(HiddenState.hidden);
        }

        private void buttonUnhide_Click(object sender, EventArgs e)
        {
            ToggleHiddenStateSelected(HiddenState.unhidden);
        }

        private void buttonReload_Click(object sender, EventArgs e)
        {
            Reload();
        }

        public void Reload()
        {
            // The directory comes from MetcalConfigurationManager here, not from Config.Instance
            // as elsewhere in this class.
            string procdir = MetcalConfigurationManager.Instance.ProcedureDirectory;
            Reload(procdir);
        }

        public void Reload(string procdir)
        {
            // A missing directory falls back to the file dialog; Find runs afterwards whatever the
            // outcome of the change.
            if (Directory.Exists(procdir))
                ChangeProcDir(procdir, true);
            else
                ChangeProcDir(true);
            Find();
        }

        private void buttonCancelLoading_Click(object sender, EventArgs e)
        {
            // The visibility check ignores Escape presses made when no load is running.
            if (buttonCancelLoading.Visible)
            {
                Procedures.Instance.AbandonLoad();
                if (procDirChangeHandler != null)
                    procDirChangeHandler.LoadAbanoned();
            }
        }

        private void FormProcedureOpen_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape, which cancels a running load through the same path as the
            // button.
            if ((int)e.KeyChar == 27)
                buttonCancelLoading_Click(null, null);
        }

        /// <summary>
        /// Having a handler attached, even an empty one, stops the grid from showing its default
        /// error dialog for bad cell values.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void checkBoxValidate_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made while the form is not visible, such as settings applied at load, do not
            // prompt.
            if (!this.Visible)
                return;
            // Only switching validation on offers a reload; switching it off takes effect at the
            // next load.
            if (!checkBoxValidate.Checked)
                return;
            if (MCMessageBox.ShowDialog("RELOAD_PROCEDURES",
                                        "VALIDATION_SETTING_ENABLED",
                                        MBImage.imgStop,
                                        MBButton.btnYes,
                                        MBButton.btnCancel,
                                        MBButtonOption.OptNone,
                                        null) == MBButton.btnYes)
                Reload();
        }

        // Properties
        public List<ProcedureProxy> SelectedProcedureProxies
        {
            get { return selectedProcedureProxies; }
        }

        public bool SingleSelectOnly
        {
            set { this.singleSelectOnly = value; }
        }

        public bool EditorMode
        {
            set { this.editorMode = value; }
        }

        public bool HideSubProcedures
        {
            set { this.checkBoxHidden.Checked = value; }
        }

        public bool AutoFind
        {
            set { this.autoFind = value; }
        }

        public SelectorConfiguration Configuration
        {
            set { this.selectorConfiguration = value; }
        }

        /// <summary>
        /// Loads the full procedure list through ProcedureFileFinder and, when the instrument line
        /// is found, makes that proxy the only selected one; a miss returns null and keeps the
        /// previous selection.
        /// </summary>
        public ProcedureProxy FindProFile(string instrumentLine)
        {
            ProcedureFileFinder.LoadAllProcedures(false);
            ProcedureProxy p = ProcedureFileFinder.FindProFile(instrumentLine);
            if (p != null)
            {
                selectedProcedureProxies.Clear();
                selectedProcedureProxies.Add(p);
            }
            return p;
        }
    }
}
