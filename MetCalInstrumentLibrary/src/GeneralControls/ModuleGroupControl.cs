/*
 * Presents a WPF group of up to eight dropdown rows, each paired with an asset-number control, and
 * keeps them in step with flat dictionaries keyed in pairs. DropdownData must be assigned first:
 * it copies and sorts the option list, gives every row its own copy, resets each selection to the
 * localized none text and hides every row but the first. AssetData then fills the first free rows
 * from key pairs and reveals rows as it goes, while GetData writes the selections back out in the
 * same pair layout. Unless duplicates are allowed, a value chosen in one row is taken out of the
 * other rows' lists and handed back when deselected. Add and remove buttons show or hide one row
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using L = Metcal.i18n.L;

namespace MetCalInstrumentLibrary.GeneralControls
{
    public partial class ModuleGroupControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed number of row slots; the per-row arrays, the option1 to option8 branches and the
        /// grid loops all use exactly this many.
        /// </summary>
        private const int MAX_ITEMS = 8;
        /// <summary>
        /// Height in device-independent units given to a grid row when AddItem reveals it; hidden
        /// rows get height 0.
        /// </summary>
        private const int GRID_ROW_HEIGHT = 30;

        /// <summary>
        /// Sorted copy of the assigned option list; AddItem(value, items) reads it to restore
        /// similar entries.
        /// </summary>
        private List<string> _dropDownData;
        private Dictionary<int, string> _assetData;

        /// <summary>
        /// One option list per row, indexed 0 to 7; each is a separate collection, so removing a
        /// choice from one row leaves the other rows' lists intact.
        /// </summary>
        private ObservableCollection<string>[] _availableDropDownOptions = new ObservableCollection<string>[MAX_ITEMS];
        /// <summary>
        /// Current selection per row; holds the none text for an empty row once DropdownData has
        /// been set, and null before that.
        /// </summary>
        private string[] _selectedDropDownOptions = new string[MAX_ITEMS];

        /// <summary>
        /// Localized text marking a row as unselected; compared ignoring case in SetItemData,
        /// SetDropDownItemAndAssetValue and the selection handler, but exactly in the other
        /// methods.
        /// </summary>
        private string _noneText;
        /// <summary>
        /// Index of the next grid row to reveal; rows 0 and 1 stay visible, so 2 means only the
        /// first item row is shown, and the number of shown item rows is this value minus 1.
        /// </summary>
        private int _rowsShown = 2;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised with null event args every time any SelectedDropDownOptionN setter runs,
        /// including resets to the none text.
        /// </summary>
        public event EventHandler ItemConfiguredEvent;

        #region PROPERTIES
        public string GroupLabel { get; set; }
        public bool AllowDuplicates { get; set; }
        /// <summary>
        /// First key PopulateControls reads; row n (counting from 0) takes its item from key
        /// AssetDataStartKey + 2n and its asset number from the key after it.
        /// </summary>
        public int AssetDataStartKey { get; set; } = 1;
        /// <summary>
        /// Upper bound on revealed rows and on the rows GetData writes; AddItem stops revealing
        /// past it, and GetData's switch ignores positions above 8.
        /// </summary>
        public uint MaxItemsToShow { get; set; } = MAX_ITEMS;
        /// <summary>
        /// Counts rows whose selection differs exactly from the none text; needs DropdownData to
        /// have been set, since before then each slot is null and Equals would throw.
        /// </summary>
        public int ItemsConfigured
        {
            get
            {
                int count = 0;
                foreach (var item in _selectedDropDownOptions)
                {
                    if (!item.Equals(_noneText))
                    {
                        count++;
                    }
                }

                return count;
            }
        }
        public bool RemoveSimilarItems { get; set; } //This will remove any item that contains the selected item value

        public Dictionary<int, string> AssetData
        {
            get
            {
                return _assetData;
            }

            set
            {
                // Stores a copy, so later changes to the caller's dictionary are not seen; rows
                // are filled at once, so DropdownData must already be set because
                // SetDropDownItemAndAssetValue compares each slot with the none text.
                _assetData = new Dictionary<int, string>(value);
                PopulateControls();
            }
        }

        public List<string> DropdownData
        {
            get
            {
                return _dropDownData;
            }

            set
            {
                // Assigning a list rebuilds every row list and clears all selections and extra
                // rows, so anything loaded through AssetData has to be loaded again afterwards.
                _dropDownData = new List<string>(value);
                InitializeGroupControlGrid();
            }
        }

        /// <summary>
        /// Bound per-row option lists; SetComboBoxDropDownData fills the backing array directly and
        /// raises a single refresh instead of eight separate notices.
        /// </summary>
        public ObservableCollection<string> AvailableDropDownOption1 { get => _availableDropDownOptions[0]; private set { _availableDropDownOptions[0] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption2 { get => _availableDropDownOptions[1]; private set { _availableDropDownOptions[1] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption3 { get => _availableDropDownOptions[2]; private set { _availableDropDownOptions[2] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption4 { get => _availableDropDownOptions[3]; private set { _availableDropDownOptions[3] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption5 { get => _availableDropDownOptions[4]; private set { _availableDropDownOptions[4] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption6 { get => _availableDropDownOptions[5]; private set { _availableDropDownOptions[5] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption7 { get => _availableDropDownOptions[6]; private set { _availableDropDownOptions[6] = value; NotifyPropertyChanged(); } }
        public ObservableCollection<string> AvailableDropDownOption8 { get => _availableDropDownOptions[7]; private set { _availableDropDownOptions[7] = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// A null from the binding becomes the none text, so a slot never returns to null once set;
        /// each set notifies the binding and raises ItemConfiguredEvent.
        /// </summary>
        public string SelectedDropDownOption1 { get => _selectedDropDownOptions[0]; set { _selectedDropDownOptions[0] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption2 { get => _selectedDropDownOptions[1]; set { _selectedDropDownOptions[1] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption3 { get => _selectedDropDownOptions[2]; set { _selectedDropDownOptions[2] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption4 { get => _selectedDropDownOptions[3]; set { _selectedDropDownOptions[3] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption5 { get => _selectedDropDownOptions[4]; set { _selectedDropDownOptions[4] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption6 { get => _selectedDropDownOptions[5]; set { _selectedDropDownOptions[5] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption7 { get => _selectedDropDownOptions[6]; set { _selectedDropDownOptions[6] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }
        public string SelectedDropDownOption8 { get => _selectedDropDownOptions[7]; set { _selectedDropDownOptions[7] = value ?? _noneText; NotifyPropertyChanged(); RaiseInstrumentUpdateEvent(); } }

        #endregion

        public ModuleGroupControl()
        {
            InitializeComponent();
            // Read after InitializeComponent; until DropdownData is set the selection slots are
            // still null.
            _noneText = L.Instance.__("M_CE_LB_NONE");
            // Bindings in the control's markup resolve against this instance's properties.
            DataContext = this;
        }

        private void RaiseInstrumentUpdateEvent()
        {
            ItemConfiguredEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Runs RemoveItem once per slot so every open extra row is hidden, each clearing its row's
        /// selection; e.g. with four rows shown, three calls hide them and the rest return early.
        /// The first row is cleared separately because RemoveItem never hides it.
        /// </summary>
        public void ResetViewableItems()
        {
            for (int ii = 0; ii < MAX_ITEMS; ii++)
            {
                RemoveItem();
            }

            UpdateDropDown(0);
        }

        /// <summary>
        /// With true every row is enabled; with false a row stays enabled only while its selection
        /// differs exactly from the none text.
        /// </summary>
        public void EnableUnconfiguredItems(bool enabled)
        {
            //Keep controls active for items that have already been configured
            option1.IsEnabled = enabled || !_selectedDropDownOptions[0].Equals(_noneText);
            option2.IsEnabled = enabled || !_selectedDropDownOptions[1].Equals(_noneText);
            option3.IsEnabled = enabled || !_selectedDropDownOptions[2].Equals(_noneText);
            option4.IsEnabled = enabled || !_selectedDropDownOptions[3].Equals(_noneText);
            option5.IsEnabled = enabled || !_selectedDropDownOptions[4].Equals(_noneText);
            option6.IsEnabled = enabled || !_selectedDropDownOptions[5].Equals(_noneText);
            option7.IsEnabled = enabled || !_selectedDropDownOptions[6].Equals(_noneText);
            option8.IsEnabled = enabled || !_selectedDropDownOptions[7].Equals(_noneText);
        }

        /// <summary>
        /// Writes each selected row as two keys, the item at startKeyValue + 2(i - 1) and the asset
        /// number at the key after it; e.g. with start 0, row 1 uses keys 0 and 1 and row 3 uses 4
        /// and 5. Unselected rows still use up their pair, so keys are not compacted. Uses
        /// Dictionary.Add, so a key already present in data throws ArgumentException. To read the
        /// result back through AssetData, AssetDataStartKey must equal the start used here.
        /// </summary>
        public void GetData(ref Dictionary<int, string> data, int startKeyValue = 0)
        {
            int currentKeyValue = startKeyValue;

            for (int i = 1; i <= MaxItemsToShow; i++, currentKeyValue += 2)
            {
                switch (i)
                {
                    case 1:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption1, option1Asset);
                        break;
                    case 2:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption2, option2Asset);
                        break;
                    case 3:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption3, option3Asset);
                        break;
                    case 4:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption4, option4Asset);
                        break;
                    case 5:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption5, option5Asset);
                        break;
                    case 6:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption6, option6Asset);
                        break;
                    case 7:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption7, option7Asset);
                        break;
                    case 8:
                        SetItemData(ref data, currentKeyValue, SelectedDropDownOption8, option8Asset);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Skips empty and none selections; otherwise adds the item at key and, when the trimmed
        /// asset number is non-empty, that number at key + 1, since the post-increment moves key on
        /// after the first Add.
        /// </summary>
        private void SetItemData(ref Dictionary<int, string> data, int key, string selectedValue, AssetInfoControl assetInfoCtrl)
        {
            if (!string.IsNullOrEmpty(selectedValue) && !selectedValue.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                data.Add(key++, selectedValue);

                if (!string.IsNullOrEmpty(assetInfoCtrl.AssetNumber.Trim()))
                {
                    data.Add(key, assetInfoCtrl.AssetNumber.Trim());
                }
            }
        }

        /// <summary>
        /// Does nothing until AssetData is set. Reads all eight key pairs whatever MaxItemsToShow
        /// is, e.g. start key 1 reads (1,2), (3,4) up to (15,16); TryGetValue leaves a missing
        /// key's value null, and the next call skips a null item.
        /// </summary>
        private void PopulateControls()
        {
            if (_assetData == null)
            {
                return;
            }

            int startKeyValue = AssetDataStartKey;

            for (int i = 0; i < MAX_ITEMS; i++)
            {
                _assetData.TryGetValue(startKeyValue, out string valueOne);
                _assetData.TryGetValue(startKeyValue + 1, out string valueTwo);
                

                SetDropDownItemAndAssetValue(valueOne, valueTwo);
                startKeyValue += 2;
            }
        }

        /// <summary>
        /// Puts the item into the first row still holding the none text, so gaps in the key pairs
        /// close up: items found only at the first and third pairs land in rows 1 and 2. Filling a
        /// row after the first also calls AddItem to reveal a grid row, which keeps the revealed
        /// rows in step only when filling starts from a cleared state. The asset number is set only
        /// when non-empty, leaving any earlier number in place; once all eight rows are full the
        /// item is dropped.
        /// </summary>
        private void SetDropDownItemAndAssetValue(string itemValue, string assetNumber)
        {
            if (string.IsNullOrEmpty(itemValue))
            {
                return;
            }
            
            if (SelectedDropDownOption1.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption1 = itemValue;
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option1Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption2.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption2 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option2Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption3.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption3 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option3Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption4.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption4 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option4Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption5.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption5 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option5Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption6.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption6= itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option6Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption7.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption7 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option7Asset.AssetNumber = assetNumber;
                }
            }
            else if (SelectedDropDownOption8.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                SelectedDropDownOption8 = itemValue;
                AddItem();
                if (!string.IsNullOrEmpty(assetNumber))
                {
                    option8Asset.AssetNumber = assetNumber;
                }
            }
        }

        /// <summary>
        /// Sorts with the default string comparer, then moves the none text to the top if the list
        /// contains it; if it is absent it is not added.
        /// </summary>
        private void SortDropDownData()
        {
            _dropDownData.Sort();
            if (_dropDownData.Remove(_noneText))
            {
                _dropDownData.Insert(0, _noneText);
            }
        }

        /// <summary>
        /// Returns if no list is set yet. Each row gets its own copy of the sorted list, and
        /// selections are written to the array directly, so no ItemConfiguredEvent fires here.
        /// </summary>
        private void SetComboBoxDropDownData()
        {
            if (_dropDownData == null)
            {
                return;
            }

            SortDropDownData();

            for (int i = 0; i < MAX_ITEMS; i++)
            {
                _availableDropDownOptions[i] = new ObservableCollection<string>(_dropDownData);
                _selectedDropDownOptions[i] = _noneText;
            }

            // An empty property name tells WPF bindings that all properties changed, refreshing
            // every bound list and selection at once.
            NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Resets the selection of the row at 0-based index idx to the none text through its
        /// property setter, so both the binding and ItemConfiguredEvent see the change; any other
        /// index does nothing.
        /// </summary>
        private void UpdateDropDown(int idx)
        {
            switch (idx)
            {
                case 0:
                    SelectedDropDownOption1 = _noneText;
                    break;
                case 1:
                    SelectedDropDownOption2 = _noneText; 
                    break;
                case 2:
                    SelectedDropDownOption3 = _noneText; 
                    break;
                case 3:
                    SelectedDropDownOption4 = _noneText;
                    break;
                case 4:
                    SelectedDropDownOption5 = _noneText;
                    break;
                case 5:
                    SelectedDropDownOption6= _noneText;
                    break;
                case 6:
                    SelectedDropDownOption7 = _noneText;
                    break;
                case 7:
                    SelectedDropDownOption8 = _noneText;
                    break;
                default:
                    break;
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the cut point used to derive a comparison prefix: with two or more spaces the
        /// last hyphen or space, otherwise only the last hyphen, or -1 if there is none; e.g.
        /// "XY-10" gives 2 and "A B C" gives 3.
        /// </summary>
        private int IndexOfVal(string value)
        {
            char[] delimiterList;
            int wordCount = value.Count(c => c == ' ');
            if (wordCount > 1)
            {
                delimiterList = new char[] { '-', ' ' };
            }
            else
            {
                delimiterList = new char[] { '-' };
            }

            return value.LastIndexOfAny(delimiterList);
        }

        /// <summary>
        /// With RemoveSimilarItems set, cuts value at IndexOfVal and removes every entry containing
        /// that prefix anywhere, so selecting "XY-10" also removes "XY-20"; otherwise only the
        /// exact value goes. It loops over a snapshot because removing from the collection while
        /// enumerating that same collection would throw.
        /// </summary>
        private void RemoveItem(string value, ObservableCollection<string> items)
        {
            if (string.IsNullOrEmpty(value)) 
            {
                return;
            }

            if (RemoveSimilarItems)
            {
                string cmpVal;
                int index = IndexOfVal(value);
                if (index >= 0)
                {
                    cmpVal = value.Substring(0, index);
                }
                else
                {
                    cmpVal = value;
                }
                
                var removeItems = items.ToList();
                foreach (string tmpVal in removeItems)
                {
                    if (tmpVal.Contains(cmpVal))
                    {
                        items.Remove(tmpVal);
                    }
                }
            }
            else
            {
                items.Remove(value);
            }

        }

        /// <summary>
        /// Counterpart of RemoveItem(string, ...): with RemoveSimilarItems it appends every entry
        /// of the full option list that contains the prefix, otherwise just value. Entries are
        /// appended at the end, so a restored list loses its sorted order.
        /// </summary>
        private void AddItem(string value, ObservableCollection<string> items)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (RemoveSimilarItems)
            {
                string cmpVal;
                int index = IndexOfVal(value);
                if (index >= 0)
                {
                    cmpVal = value.Substring(0, index);
                }
                else
                {
                    cmpVal = value;
                }
                
                var addItems = _dropDownData.ToList();
                foreach (string tmpVal in addItems)
                {
                    if (tmpVal.Contains(cmpVal))
                    {
                        items.Add(tmpVal);
                    }
                }
            }
            else
            {
                items.Add(value);
            }

        }

        /// <summary>
        /// Keeps each option chosen in at most one row: the changed combo box's previous selection
        /// is handed back to the other seven lists, then the new selection is taken out of them.
        /// The sender's own list is left alone, so its current selection stays present in it. With
        /// AllowDuplicates every list keeps all options.
        /// </summary>
        private void DropDown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AllowDuplicates)
            {
                return;
            }

            string selectedValue = string.Empty;
            string removedValue = string.Empty;
            if (e.AddedItems?.Count > 0)
            {
                selectedValue = e.AddedItems[0].ToString();
            }

            if (e.RemovedItems?.Count > 0)
            {
                removedValue = e.RemovedItems[0].ToString();
            }

            // Handing back before removing matters with RemoveSimilarItems: switching a row from
            // "XY-10" to "XY-20" first restores the XY entries in the other rows and then strips
            // them again, whereas in the reverse order they would stay available.
            if (!string.IsNullOrEmpty(removedValue) && !removedValue.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                if (sender != option1)
                    AddItem(removedValue, AvailableDropDownOption1);
                if (sender != option2)
                    AddItem(removedValue, AvailableDropDownOption2);
                if (sender != option3)
                    AddItem(removedValue, AvailableDropDownOption3);
                if (sender != option4)
                    AddItem(removedValue, AvailableDropDownOption4);
                if (sender != option5)
                    AddItem(removedValue, AvailableDropDownOption5);
                if (sender != option6)
                    AddItem(removedValue, AvailableDropDownOption6);
                if (sender != option7)
                    AddItem(removedValue, AvailableDropDownOption7);
                if (sender != option8)
                    AddItem(removedValue, AvailableDropDownOption8);
            }

            if (!string.IsNullOrEmpty(selectedValue) && !selectedValue.Equals(_noneText, StringComparison.OrdinalIgnoreCase))
            {
                if (sender != option1)
                    RemoveItem(selectedValue, AvailableDropDownOption1);
                if (sender != option2)
                    RemoveItem(selectedValue, AvailableDropDownOption2);
                if (sender != option3)
                    RemoveItem(selectedValue, AvailableDropDownOption3);
                if (sender != option4)
                    RemoveItem(selectedValue, AvailableDropDownOption4);
                if (sender != option5)
                    RemoveItem(selectedValue, AvailableDropDownOption5);
                if (sender != option6)
                    RemoveItem(selectedValue, AvailableDropDownOption6);
                if (sender != option7)
                    RemoveItem(selectedValue, AvailableDropDownOption7);
                if (sender != option8)
                    RemoveItem(selectedValue, AvailableDropDownOption8);
            }
        }

        /// <summary>
        /// Runs whenever DropdownData is set: rebuilds the lists, then hides grid rows 2 to 8 so
        /// only rows 0 and 1 remain, leaving one item row; the grid needs at least nine row
        /// definitions.
        /// </summary>
        private void InitializeGroupControlGrid()
        {
            SetComboBoxDropDownData();
            removePowerSensor.IsEnabled = false;
            addPowerSensor.IsEnabled = true;
            _rowsShown = 2;

            for (int i = 2; i < MAX_ITEMS + 1; i++)
            {
                mainGrid.RowDefinitions[i].Height = new GridLength(0);
            }
        }

        /// <summary>
        /// Reveals the row at _rowsShown; with MaxItemsToShow 8, successive calls show rows 2
        /// through 8, the add button is disabled once _rowsShown reaches 9, and later calls return
        /// early.
        /// </summary>
        private void AddItem()
        {
            if (_rowsShown > MaxItemsToShow)
            {
                return;
            }

            removePowerSensor.IsEnabled = true;

            mainGrid.RowDefinitions[_rowsShown].Height = new GridLength(GRID_ROW_HEIGHT);

            _rowsShown++;

            if (_rowsShown == MaxItemsToShow + 1)
            {
                addPowerSensor.IsEnabled = false;
            }
        }

        /// <summary>
        /// Hides the last shown row and resets its selection: row r belongs to slot r - 1, so going
        /// from _rowsShown 4 to 3 hides row 3 and clears SelectedDropDownOption3. The first item
        /// row is never hidden.
        /// </summary>
        private void RemoveItem()
        {
            if (_rowsShown <= 2)
            {
                return;
            }

            addPowerSensor.IsEnabled = true;

            _rowsShown--;

            UpdateDropDown(_rowsShown - 1);
            mainGrid.RowDefinitions[_rowsShown].Height = new GridLength(0);

            if (_rowsShown == 2)
            {
                removePowerSensor.IsEnabled = false;
            }
        }

        private void AddItem_Click(object sender, RoutedEventArgs e)
        {
            AddItem();
        }

        private void RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            RemoveItem();
        }
    }
}
