/*
 * Lets the user pick an instrument type from a sorted list that can be filtered, then opens the
 * instrument viewer for that choice. Before the dialog is shown, the caller supplies the names
 * with SetInstrumentList. Typing sets FilterText, which rebuilds the view source and preselects
 * the first sorted name. Add, or a double-click on a list item, hides this modal window. It asks
 * for a name when the user-configured entry is chosen, checks the primary device limit and shows
 * the viewer. After Close, CancelWasClicked and Handled report the outcome to the caller.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using Metcal.i18n;
using MetCalInstrumentLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace MetCalInstrumentLibrary
{
    public partial class AddInstrumentDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so any close other than a successful viewer launch reads as a cancel; only
        /// the branch that calls the viewer sets it false.
        /// </summary>
        public bool CancelWasClicked { get; private set; } = true;

        private List<string> _allInstrumentsList = new();
        private List<string> _subInstrumentsList;
        private List<string> _filteredInstrumentsList;
        private CollectionViewSource _sortedInstrumentList;
        private string _selectedInstrumentName;

        public event PropertyChangedEventHandler PropertyChanged;

        public AddInstrumentDialog()
        {
            InitializeComponent();
            DataContext = this;
            Owner = WindowHelper.MainWindow;

            SortedInstrumentList = new CollectionViewSource();
            // A SortDescription with an empty property name sorts the items themselves, so the
            // string names appear in ascending alphabetical order.
            SortedInstrumentList.SortDescriptions.Add(new System.ComponentModel.SortDescription(string.Empty, ListSortDirection.Ascending));
            WindowTitle = L.Instance.__("M_CE_TITLE_ADD_INSTRUMENT");

            // Activated fires every time the window gains focus, so the raise and control-box
            // removal are repeated on each activation, not only on first show.
            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }

        /// <summary>
        /// Write-only, so each value pushed by a binding reruns the filter. A null, empty or
        /// whitespace value restores the full list.
        /// </summary>
        public string FilterText
        {
            set
            {
                FilterInstruments(value);
            }
        }

        public string WindowTitle
        {
            get;
            set;
        }

        public CollectionViewSource SortedInstrumentList
        {
            get
            {
                return _sortedInstrumentList;
            }

            private set
            {
                _sortedInstrumentList = value;
                NotifyPropertyChanged(nameof(SortedInstrumentList));
            }
        }

        public string SelectedInstrumentName
        {
            get
            {
                return _selectedInstrumentName;
            }
            set
            {
                _selectedInstrumentName = value;
                NotifyPropertyChanged(nameof(SelectedInstrumentName));
            }
        }

        public bool Handled
        {
            get;
            private set;
        }

        /// <summary>
        /// This sets the list of instruments that will used to populate the 'Instrument Type' combo-box.
        /// </summary>
        public void SetInstrumentList(List<string> instruments, bool insertUserConfiguredInstrument = true)
        {
            // The caller's list is kept by reference, so the insert below also adds the bracketed
            // user-configured entry to the caller's own list. It goes in at index 0, but the view
            // is sorted, so its displayed position comes from the sort.
            _allInstrumentsList = instruments;
            if (insertUserConfiguredInstrument)
            {
                _allInstrumentsList.Insert(0, GeneralHelper.GetBracketedUserConfiguredInstrumentText());
            }

            FilterInstruments(string.Empty);
        }

        /// <summary>
        /// This adds the supplied list of instruments to the list of sub-instruments.
        /// </summary>
        public void AddInstrumentSubList(List<string> instruments)
        {
            // The first call keeps a reference to the caller's list. Later calls use Concat and
            // ToList to build a new combined list, so those calls leave both the earlier list and
            // the new list unchanged.
            if (_subInstrumentsList == null)
            {
                _subInstrumentsList = new List<string>();
                _subInstrumentsList = instruments;
            }
            else
            {
                _subInstrumentsList = _subInstrumentsList.Concat(instruments).ToList();
            }
        }

        /// <summary>
        /// This method filters the list of instruments and sets the result as the data source of the 'Instrument Type' combo-box.
        /// </summary>
        public void FilterInstruments(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                SetSortedInstrumentListSource(_allInstrumentsList);
                return;
            }

            // FindAll returns a new list, so the full list is never narrowed; each filter starts
            // again from every instrument. A match is any case-insensitive substring, so "55"
            // matches both "Selmetra 5500A" and "5520A".
            _filteredInstrumentsList = _allInstrumentsList;
            _filteredInstrumentsList = _filteredInstrumentsList.FindAll(u => u.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0);

            SetSortedInstrumentListSource(_filteredInstrumentsList);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // With no selected name nothing happens and the dialog stays open and visible.
            if (!string.IsNullOrWhiteSpace(SelectedInstrumentName))
            {
                //this dialog must be hidden prior to running the InstrumentViewer window because this dialog is a modal and must be closed so that the InstrumentViewer dialog appears on top.
                Hide();

                bool isSuccessful = true;
                bool isUserConfigured = false;

                if (GeneralHelper.IsUserConfiguredInstrument(SelectedInstrumentName))
                {
                    isUserConfigured = true;
                    GenericDialog genericPrompt = new()
                    {
                        IsRequired = true,
                        MinLength = 1,
                        MaxLength = 50,
                        Owner = WindowHelper.MainWindow,
                        ItemLabelText = L.Instance.__("Instrument_Name"),
                    };

                    // ShowDialog returns a nullable bool, so a null result counts as failure just
                    // like false.
                    isSuccessful = (genericPrompt.ShowDialog() == true);
                    if (isSuccessful)
                    {
                        string name = genericPrompt.ItemValue.Trim();
                        // A name that already resolves to a known device code is refused with a
                        // message. Control then falls through to Close with CancelWasClicked still
                        // true.
                        if (Zaltevik.Instruments.GetDeviceCode(name) != DeviceCode.Undefined)
                        {
                            MCMessageBox.ShowDialog(L.Instance.__("INSTRUMENT_IN_LIST", name));
                            isSuccessful = false;
                        }
                        else
                        {
                            SelectedInstrumentName = name;
                        }
                    }
                }
                if (isSuccessful)
                {
                    // The limit applies only to non-user-configured instruments. For example, with
                    // 64 devices already counted, picking a listed instrument shows the limit
                    // message and closes as a cancel, while a user-configured one still proceeds.
                    if (!isUserConfigured && (InstrumentConfigurationManager.Instance.GetConfiguredDeviceCount(true) >= 64))
                    {
                        MCMessageBox.ShowDialog($"{L.Instance.__("MAX_PRIMARY_DEVICES_CONFIGURED")} ({64})");
                        CancelWasClicked = true;
                    }
                    else
                    {
                        Handled = InstrumentViewer.ShowDialogForIcm(SelectedInstrumentName, false, isUserConfigured);
                        CancelWasClicked = false;
                    }
                }
                // Close runs on every path after Hide, whether the prompt was declined, the name
                // refused, the limit hit or the viewer shown, so the hidden dialog never
                // reappears.
                Close();
            }
        }

        private void InstrumentList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Elements outside the list inherit the dialog itself as DataContext, so a
            // double-click there is ignored. Add then works from SelectedInstrumentName, not from
            // the clicked item.
            object item = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (item != null && item != DataContext)
            {
                Add_Click(sender, e);
            }
        }

        /// <summary>
        /// A method to set a given source on SortedInstrumentList
        /// to update bindings due to sparse source otherwise.
        /// Also sets the selected instrument to the first instrument
        /// in the source.
        /// </summary>
        /// <param name="value">The source to set.</param>
        private void SetSortedInstrumentListSource(List<string> value)
        {
            // Setting Source and then raising the notification makes the bindings pick up the new
            // collection even though the CollectionViewSource object itself is unchanged.
            SortedInstrumentList.Source = value;
            NotifyPropertyChanged(nameof(SortedInstrumentList));

            // The first name is read from the sorted View, not the source list. For the filter
            // "55" over "5520A" and "Selmetra 5500A", "5520A" is selected. If no name matches, the
            // previous selection is left in place.
            if (SortedInstrumentList != null && SortedInstrumentList.View.Cast<string>().Count() > 0)
            {
                SelectedInstrumentName = SortedInstrumentList.View.Cast<string>().ElementAt(0);
            }
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            ConfiguredInstruments.ShowHelp(4522);
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
