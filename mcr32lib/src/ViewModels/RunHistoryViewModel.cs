/*
 * Keeps a tree of run-history records grouped by calendar day. It loads the tree from the history
 * file when constructed and rewrites the whole file after each add or delete. EventRunHistory
 * messages drive the changes: an add message stamps a new record with the current time and puts it
 * at the top, and a remove message deletes whatever SetSelectedItem last recorded. The same
 * recorded selection feeds the GetSelected accessors. A double-click subscriber can use those
 * accessors, because the event itself carries no data.
 */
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
    /// Class to handle the Viewing of the RunHistory
    /// </summary>
    public class RunHistoryViewModel : PropertyChangedBase, IHandle<EventRunHistory>
    {
        private IRunTimeEngine _runTimeEngine;
        /// <summary>
        /// Day groups, each holding its records. Entries added at run time go to index 0, so the
        /// newest day and the newest record sit at the top.
        /// </summary>
        private ObservableCollection<RunHistory> _theRunHistory = new ObservableCollection<RunHistory>();
        /// <summary>
        /// Either a RunHistoryItem record, a RunHistory day group, or null. It is set only by
        /// SetSelectedItem and read by the accessors and by deletion.
        /// </summary>
        private object _selectedItem;

        /// <summary>
        /// Event for the double click of a run history item
        /// </summary>
        public event EventHandler DoubleClickRunHistoryItem;

        /// <summary>
        /// Construct a RunHistoryViewModel
        /// </summary>
        /// <param name="runTimeEngine">IRunTimeEngine to use in the class</param>
        public RunHistoryViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;

            // Read the run history file
            ReadHistoryFile();
        }

        /// <summary>
        /// Data for the tree
        /// </summary>
        public ObservableCollection<RunHistory> tvRunHistories
        {
            get
            {
                return _theRunHistory;
            }
        }

        /// <summary>
        /// Selected item in the tree
        /// </summary>
        /// <param name="selectedItem">The object selected</param>
        public void SetSelectedItem(object selectedItem)
        {
            _selectedItem = selectedItem;
        }

        /// <summary>
        /// Double Click mouse event for the tree view
        /// </summary>
        /// <param name="selectedItem">The object selected</param>
        public void MouseDoubleClicked(object selectedItem)
        {
            // Only records raise the event, so double-clicking a day group does nothing. The
            // handler gets null EventArgs, so subscribers read the selection through the
            // GetSelected methods. Those methods use the value from SetSelectedItem, not this
            // argument.
            if (selectedItem is RunHistoryItem)
            {
                EventHandler handler = DoubleClickRunHistoryItem;
                if (handler != null)
                {
                    handler(this, null);
                }
            }
        }

        /// <summary>
        /// Gets the asset number of the currently selected item
        /// </summary>
        /// <returns>UUTAssetNumber</returns>
        public string GetSelectedAsset()
        {
            // Null when nothing is selected or when the selection is a day group rather than a
            // record.
            string assetNumber = null;
            var runHistoryItem = _selectedItem as RunHistoryItem;
            if (runHistoryItem != null)
            {
                assetNumber = runHistoryItem.UUTAssetNumber;
            }

            return assetNumber;
        }

        /// <summary>
        /// Gets the procedure of the currently selected item
        /// </summary>
        /// <returns></returns>
        public string GetSelectedProcedure()
        {
            // Follows the same null rule as GetSelectedAsset.
            string procedure = null;
            var runHistoryItem = _selectedItem as RunHistoryItem;
            if (runHistoryItem != null)
            {
                procedure = runHistoryItem.Procedure;
            }

            return procedure;
        }

        /// <summary>
        /// Get the TPD UID of the currently selected item
        /// </summary>
        /// <returns></returns>
        public string GetSelectedTpdUid()
        {
            string tpdUID = null;
            var runHistoryItem = _selectedItem as RunHistoryItem;
            if (runHistoryItem != null)
            {
                tpdUID = runHistoryItem.TpdUid;
            }

            return tpdUID;
        }

        /// <summary>
        /// Handle a EventRunHistory event
        /// </summary>
        /// <param name="message"></param>
        public void Handle(EventRunHistory message)
        {
            // Null messages are ignored, as are modes other than the two handled here.
            if (message != null)
            {
                if (message.RunHistoryMode == RunHistoryEventMode.RemoveFromRunHistory)
                {
                    // Remove from history
                    DeleteFromHistory();
                }
                else if (message.RunHistoryMode == RunHistoryEventMode.AddToRunHistory)
                {
                    // Create our object and write out the history.
                    var rhi = new RunHistoryItem { DateTimeItem = DateTime.Now,
                                                UUTAssetNumber = message.UUTAssetNumber,
                                                Procedure = message.Procedure,
                                                Instrument = message.Instrument,
                                                SectionsChosen = message.NumSectionsChosen,
                                                TotalSections = message.TotalSections,
                                                TpdUid = message.TpdUid };
                    // AddToHistory also saves the whole tree, so each added run is written at
                    // once.
                    AddToHistory(rhi);
                }
            }
        }

        // 0 means DateTime1 = DateTime2, -1 means DateTime1 < DateTime2, and 1 means DateTime1 > DateTime2.
        private int CompareDates(string date1, string date2)
        {
            // Both strings are parsed by Convert.ToDateTime under the current culture, and text
            // that does not parse throws a FormatException. The result compares the parsed values,
            // not the text.
            int res = 0;
            DateTime dt1 = Convert.ToDateTime(date1);
            DateTime dt2 = Convert.ToDateTime(date2);
            if (dt1 < dt2)
            {
                res = -1;
            }
            else if (dt1 > dt2)
            {
                res = 1;
            }
            return res;
        }

        private bool DatesAreEqual(string date1, string date2)
        {
            return CompareDates(date1, date2) == 0;
        }

        private bool addHistoryItem(RunHistoryItem rhi)
        {
            bool foundIt = false;

            if (_theRunHistory.Any())
            {
                // Existing member
                if (DatesAreEqual(rhi.DateTimeItem.ToShortDateString(), _theRunHistory[0].Date))
                {
                    // When the record falls on the same day as the top group, it goes first within
                    // that group.
                    _theRunHistory[0].Members.Insert(0, rhi);
                }
                else
                {
                    // New date member
                    var newRunHistory = new RunHistory { Date = (rhi.DateTimeItem.ToShortDateString()) };
                    newRunHistory.Members.Add(rhi);
                    // Otherwise a new day group goes on top. Only group 0 is checked, so a day
                    // that matches an older group further down still gets a fresh group.
                    _theRunHistory.Insert(0, newRunHistory);
                }
                // Returns true whenever the tree was non-empty, whether or not the day matched.
                foundIt = true;
            }

            return foundIt;
        }

        private void AddToHistory(RunHistoryItem rhi)
        {
            if (rhi != null)
            {
                // There are three cases. An empty tree gets its first group, a null first slot is
                // replaced in place, and otherwise addHistoryItem files the record by day.
                if (_theRunHistory.Any() == false)
                {
                    var newRunHistory = new RunHistory {Date = rhi.DateTimeItem.ToShortDateString() };
                    newRunHistory.Members.Add(rhi);
                    _theRunHistory.Add(newRunHistory);
                }
                else if (_theRunHistory[0] == null)
                {
                    var newRunHistory = new RunHistory {Date = rhi.DateTimeItem.ToShortDateString() };
                    newRunHistory.Members.Add(rhi);
                    _theRunHistory[0] = newRunHistory;
                }
                else
                {
                    addHistoryItem(rhi);
                }

                // Write the collection out
                WriteCurrentTreeCollectionToFile();
            }
        }

        private bool deleteItemFromTree()
        {
            bool successful = false;
            if (_selectedItem != null)
            {
                if (_selectedItem is RunHistoryItem)
                {
                    // A record is removed from the first group that holds it, and a group left
                    // empty is removed too. The loop then stops at once, so it never walks the
                    // shifted indices.
                    for (int i = 0; i < _theRunHistory.Count; i++)
                    {
                        RunHistory rh = _theRunHistory[i];
                        if (rh.Members.Remove(_selectedItem as RunHistoryItem))
                        {
                            if (rh.Members.Any() == false)
                            {
                                // Last member so remove RunHistory item
                                _theRunHistory.Remove(rh);
                            }
                            successful = true;
                            break;
                        }
                    }
                }
                else if (_selectedItem is RunHistory)
                {
                    // Deleting a whole day asks for confirmation, with No as the default.
                    // Declining leaves successful false, so DeleteFromHistory writes nothing.
                    if (MCMessageBox.ShowDialog("DELETE_HISTORY_ALL", string.Empty, MBImage.Question, (MBButton.Yes | MBButton.No), MBButton.No) == MBButton.Yes)
                    {
                        _theRunHistory.Remove(_selectedItem as RunHistory);
                        successful = true;
                    }
                }
            }

            // Also false when nothing is selected, when the selection is of another type, or when
            // the record is in no group.
            return successful;
        }

        private void WriteCurrentTreeCollectionToFile()
        {
            // The writer is a shared instance, so its data is cleared before it is refilled with
            // each group's records in tree order. The file then mirrors the full tree rather than
            // only the change.
            RunHistoryWriter rhw = RunHistoryWriter.Instance;
            rhw.ClearData();

            for (int i = 0; i < _theRunHistory.Count; i++)
            {
                RunHistory rh = _theRunHistory[i];
                rhw.AddRunHistoryList(rh.Members.ToList());
            }
            var result = rhw.WriteRunHistoryFile();
            // A failed write only shows an error dialog, and the tree in memory keeps the change.
            if (result == false)
            {
                MCMessageBox.ShowErrorDialog("ERROR_UPD_HISTORY");
            }
        }

        private void DeleteFromHistory()
        {
            if (deleteItemFromTree())
            {
                // Write the collection out
                WriteCurrentTreeCollectionToFile();
            }
        }

        private void ReadHistoryFile()
        {
            RunHistory aRunHistory = null;
            RunHistoryReader rhr = RunHistoryReader.Instance;
            string currDate = string.Empty;
            bool ok = rhr.ReadRunHistoryFile(true, null);
            if (ok == true)
            {
                // Records are grouped by runs of the same short date string, and a new group opens
                // whenever the day differs from the previous record. Days A, A, B, A give three
                // groups: A with two records, then B, then A again. The grouping therefore depends
                // on the file order.
                for (int i = 0; i < rhr.HistoryNodesCount; i++)
                {
                    RunHistoryItem node = rhr.GetHistoryItem(i);
                    if (currDate.Equals(node.DateTimeItem.ToShortDateString()) == false)
                    {
                        // Add Item on to the ObservableCollection first
                        if (aRunHistory != null)
                        {
                            if (aRunHistory.Members.Any())
                            {
                                // A group is added only when the next day starts, so the group
                                // still open after the loop is added below.
                                _theRunHistory.Add(aRunHistory);
                            }
                        }
                        currDate = node.DateTimeItem.ToShortDateString();
                        aRunHistory = new RunHistory { Date = currDate };
                    }

                    aRunHistory.Members.Add(node);
                }
            }
            // Last one
            _theRunHistory.Add(aRunHistory);
        }

    }
}
