/*
 * Keeps an editable list of instrument aliases for the XAML view, which binds to the control
 * itself. On load it fetches the aliases already in use and, unless editing mode was set
 * beforehand, fills the list from Zaltevik.InstrumentAliases. The Add button asks for a name in a
 * dialog and rejects it if it fails the character pattern, looks like a port, address or reserved
 * word, or matches a listed or in-use alias, ignoring case. Delete removes the selection and moves
 * the selection to a neighbouring entry.
 */
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;


namespace MetCalInstrumentLibrary.GeneralControls
{
    /// <summary>
    /// Interaction logic for AliasesControl.xaml
    /// </summary>
    public partial class AliasesControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list for the Aliases property, which the view binds to; AddAlias and RemoveAlias
        /// change it in place.
        /// </summary>
        private ObservableCollection<string> _aliases = new ObservableCollection<string>();
        /// <summary>
        /// Aliases already used elsewhere, filled on load; Add_Click rejects any new name found
        /// here, ignoring case.
        /// </summary>
        private List<string> _usedAliases = new List<string>();
        private string _selectedAlias;
        /// <summary>
        /// Must be set through SetIsEditing before the Loaded event, because UserControl_Loaded
        /// reads it to decide whether to load the default aliases.
        /// </summary>
        private bool _isEditing;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AliasesControl()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            DataContext = this;
        }

        /// <summary>
        /// Appends each default alias through AddAlias, which also selects it, then selects the
        /// first one.
        /// </summary>
        private void LoadDefaultAliases()
        {
            for (int i = 0; i < Zaltevik.InstrumentAliases.AliasCount(); i++)
            {
                AddAlias(Zaltevik.InstrumentAliases.GetAlias(i));
            }

            if (Aliases.Count > 0)
            {
                SelectedAlias = Aliases[0];
            }
        }

        private void LoadCurrentlyUsedAliases()
        {
            _usedAliases = Zaltevik.AliasesInfo.GetCurrentAliases();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedAlias != null)
            {
                RemoveAlias(SelectedAlias);
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            GenericDialog dialog = new GenericDialog
            {
                IsRequired = true,
                MinLength = 1,
                MaxLength = 7,
                Owner = WindowHelper.MainWindow,
                ItemLabelText = L.Instance.__("M_CE_TITLE_INSTR_ALIAS")
            };

            if (dialog.ShowDialog() ?? false)
            {
                // The pattern is checked on the trimmed value; IsInvalidName trims the value
                // itself, so both checks see the same text.
                if (!Regex.IsMatch(dialog.ItemValue.Trim(), @"^[a-zA-Z0-9_]+$") || IsInvalidName(dialog.ItemValue))
                {
                    MCMessageBox.ShowDialog(L.Instance.__("E_DEV_ALIAS", dialog.ItemValue.Trim()), MBImage.Error);
                    return;
                }
                else if (Aliases.Contains(dialog.ItemValue.Trim(), StringComparer.OrdinalIgnoreCase))
                {
                    MCMessageBox.ShowDialog(L.Instance.__("E_CE_DUPLICATE_ALIAS", dialog.ItemValue.Trim()), MBImage.Error);
                    return;
                }
                else if (_usedAliases.Contains(dialog.ItemValue.Trim(), StringComparer.OrdinalIgnoreCase))
                {
                    // Checked after the local list, so a name that is both listed and in use gets
                    // the duplicate-alias message.
                    MCMessageBox.ShowDialog(L.Instance.__("E_DEV_DUPALIAS", dialog.ItemValue.Trim()), MBImage.Error);
                    return;
                }
                else
                {
                    AddAlias(dialog.ItemValue.Trim());
                }
            }
        }

        public void SetIsEditing(bool value)
        {
            _isEditing = value;
        }

        /// <summary>
        /// Selecting the new alias also raises CanDelete through the SelectedAlias setter.
        /// </summary>
        public void AddAlias(string alias)
        {
            Aliases.Add(alias);
            NotifyPropertyChanged("Aliases");
            SelectedAlias = alias;
        }

        public void RemoveAlias(string alias)
        {
            // The index comes from the current selection, so the neighbour chosen is relative to
            // it.
            int index = Aliases.IndexOf(SelectedAlias);
            Aliases.Remove(alias);
            NotifyPropertyChanged("Aliases");
            if (Aliases.Count > 0)
            {
                // Keeps the selection at the same position, or steps back when the last entry was
                // removed. With [A,B,C] and C selected, index 2 is not below the new count 2, so B
                // is selected. With B selected, removing it leaves [A,C] and index 1 selects C.
                SelectedAlias = index < Aliases.Count ? Aliases[index] : Aliases[--index];
            }
        }

        public ObservableCollection<string> Aliases
        {
            get
            {
                return _aliases;
            }
            set
            {
                _aliases = value;
                NotifyPropertyChanged("Aliases");
            }
        }

        public string SelectedAlias
        {
            get
            {
                return _selectedAlias;
            }
            set
            {
                _selectedAlias = value;
                NotifyPropertyChanged("SelectedAlias");
                // CanDelete depends on SelectedAlias, so both changes must be raised together.
                NotifyPropertyChanged("CanDelete");
            }
        }

        public bool CanDelete
        {
            get
            {
                return (!string.IsNullOrEmpty(SelectedAlias));
            }
        }

        // Check if alias is invalid
        private bool IsInvalidName(string alias)
        {
            // Check it starts with COM followed by a port value
            if (alias.Trim().StartsWith("COM", System.StringComparison.InvariantCultureIgnoreCase))
            {
                // Rejects COM1 up to the maximum standard port; a COM name above that maximum
                // passes this check.
                for (int x = 1; x <= Zaltevik.Instruments.GetMaxStdPortValue(); x++)
                {
                    if (alias.Trim().Equals(string.Format("COM{0}", x), System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            // Check against reserved words
            switch (alias.ToUpper().Trim())
            {
                // These names are rejected whatever the port maximum is, and the comparison uses
                // the upper-cased, trimmed value.
                case "COM5500":
                case "COM5520":
                case "COM5800":
                case "COM5820":
                case "COM5522":
                case "COM5502A":
                case "LEMO525A":
                case "COM5502E":
                case "LEMO525B":
                case "LEMO7526A":
                    return true;
            }
            // Check if it is a single digit
            if (alias.Trim().Length == 1)
            {
                // Any single character that parses as an integer is rejected, so every digit from
                // 0 to 9 is refused.
                if (int.TryParse(alias.Trim(), out int x))
                {
                    return true;
                }
            }
            // Check if it is a two digit address or a three digit address (100 shifted) for a simulated device
            if (alias.Trim().Length == 2)
            {
                // A two-digit value such as "07" parses to 7 and is rejected when it is no higher
                // than the maximum address.
                if (int.TryParse(alias.Trim(), out int x) && x >= 0 && x <= Zaltevik.Instruments.GetMaxAddrValue())
                {
                    return true;
                }
            }
            if (alias.Trim().Length == 3)
            {
                // Three-digit values are checked against the same address range shifted by 100, so
                // "105" is rejected when 5 is a valid address.
                if (int.TryParse(alias.Trim(), out int x) && x >= 100 && x <= 100 + Zaltevik.Instruments.GetMaxAddrValue())
                {
                    return true;
                }
            }
            // Check if it starts with USB
            if (alias.Trim().StartsWith("USB", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        #region EventHandlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadCurrentlyUsedAliases();
            // Used aliases are loaded first in every mode. Defaults are loaded only for a new
            // entry, so an edit keeps the list given through AddAlias.
            if (!_isEditing)
            {
                LoadDefaultAliases();
            }
        }

        #endregion
    }
}
