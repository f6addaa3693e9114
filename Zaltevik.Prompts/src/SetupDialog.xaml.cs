/*
 * Lets the user edit a Prompt's text and combo fields in a data grid. Columns are generated from
 * the field properties, then ordered, sized, styled and localized from the _columnAttributes
 * table. CellEditEnding checks each edit by column. Changing the data type replaces the row's
 * field with a converted TextField or ComboField. Selecting a combo row sets CurrentCombo and
 * widens the window to show a second grid holding that combo's items; default-value checks compare
 * against CurrentCombo. Save prepares and validates each field and sets DialogResult to true only
 * when all of them pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


using Metcal.i18n;

namespace Zaltevik.Prompts
{
	/// <summary>
	/// Interaction logic for SetupDialog.xaml
	/// </summary>
	public partial class SetupDialog : Window, INotifyPropertyChanged
	{
		#region Markup Extensions
		/// <summary>
		/// Shared by every text column in both grids so cell text sits vertically centred.
		/// </summary>
		private static readonly Style _elementStyleVertCentered = new Style()
		{
			Setters =
			{
				new Setter(FrameworkElement.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center)
			}
		};

        private static readonly Style _cellStyleCentered = new Style(typeof(DataGridCell))
        {
            Setters =
            {
                new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center)
            }
        };

        private static readonly Style _cellStyleLeft = new Style(typeof(DataGridCell))
        {
            Setters =
            {
                new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Left)
            }
        };

        /// <summary>
        /// Star widths are proportional: short, medium and long columns share the grid width in the
        /// ratio 40:50:65.
        /// </summary>
        private static readonly DataGridLength _widthShort = new DataGridLength(COL_WIDTH_SHORT, DataGridLengthUnitType.Star);
        private static readonly DataGridLength _widthMedium = new DataGridLength(COL_WIDTH_MEDIUM, DataGridLengthUnitType.Star);
        private static readonly DataGridLength _widthLong = new DataGridLength(COL_WIDTH_LONG, DataGridLengthUnitType.Star);

        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName fills in the calling property's name when no name is passed.
		/// </summary>
		private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        // Metrics
        private const int COL_WIDTH_SHORT = 40;
        private const int COL_WIDTH_MEDIUM = 50;
        private const int COL_WIDTH_LONG = 65;
        private const int MARGIN = 10;

        /// <summary>
        /// Backing list for Fields; rows are added to it in the Prompt constructor and replaced in
        /// place when a row's data type changes.
        /// </summary>
        private ObservableCollection<Selmetra.Calibration.Metcal.Prompts.IField> _fields { get; set; } = new ObservableCollection<Selmetra.Calibration.Metcal.Prompts.IField>();
        
        /// <summary>
        /// Keys are the raw property names the grid uses as column headers before localization.
        /// CellEditEnding also uses the DisplayIndex values here to tell which column was edited.
        /// </summary>
        private Dictionary<string, ColumnAttributes> _columnAttributes = new Dictionary<string, ColumnAttributes>()
        {
            { "DataType", new ColumnAttributes() { DisplayIndex = 0, Width = _widthShort, CellStyle = _cellStyleCentered }},
            { "Label", new ColumnAttributes() { DisplayIndex = 1, Width = _widthLong, CellStyle = _cellStyleLeft }},
            { "Length", new ColumnAttributes() { DisplayIndex = 2, Width = _widthShort, CellStyle = _cellStyleCentered }},
            { "Instructions", new ColumnAttributes() { DisplayIndex = 3, Width = _widthLong, CellStyle = _cellStyleLeft }},
            { "DefaultValue", new ColumnAttributes() { DisplayIndex = 4, Width = _widthLong, CellStyle = _cellStyleCentered }},
            { "Variable", new ColumnAttributes() { DisplayIndex = 5, Width = _widthLong, CellStyle = _cellStyleLeft }},
            { "IsMandatory", new ColumnAttributes() { DisplayIndex = 6, Width = _widthMedium, CellStyle = _cellStyleCentered }},
            { "MakeBlank", new ColumnAttributes() { DisplayIndex = 7, Width = _widthMedium, CellStyle = _cellStyleCentered }},
        };

        /// <summary>
        /// Choices for the DataType column: each pairs a localized description with its enum value,
        /// so the combo shows Name and stores Value.
        /// </summary>
        private ObservableCollection<DataTypeItem> DataTypeItemsSource = new ObservableCollection<DataTypeItem>
        {
            new DataTypeItem() { Name = L.Instance.__(Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Combo.GetDescription()), Value = Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Combo},
            new DataTypeItem() { Name = L.Instance.__(Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Text.GetDescription()), Value = Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Text}
        };

        public ObservableCollection<Selmetra.Calibration.Metcal.Prompts.IField> Fields
        {
            get { return _fields; }
            set
            {
                _fields = value;
                NotifyPropertyChanged("Fields");
            }
        }

        private bool _isFieldCombo;

        public bool IsFieldCombo
        {
            get { return _isFieldCombo; }
            private set
            {
                if (_isFieldCombo && !value)
                {
                    // Moving from a combo row to any other row shrinks the window by the details
                    // grid width plus MARGIN. For example, with a 300-wide details grid the window
                    // narrows by 310. Setting the same value again leaves the width unchanged.
                    this.Width -= ComboFieldDetails.Width + MARGIN;
                }
                else if (!_isFieldCombo & value)
                {
                    this.Width += ComboFieldDetails.Width + MARGIN;
                }
                _isFieldCombo = value;
                NotifyPropertyChanged("IsFieldCombo");
            }
        }

        /// <summary>
        /// Combo whose items are shown in the details grid; ValidateDefaultValueCellValue reads it,
        /// so it must be set before that method is called.
        /// </summary>
        private Selmetra.Calibration.Metcal.Prompts.ComboField _currentCombo;

        public Selmetra.Calibration.Metcal.Prompts.ComboField CurrentCombo
        {
            get { return _currentCombo; }
            set
            {
                _currentCombo = value;
                NotifyPropertyChanged("CurrentCombo");
            }
        }

        #endregion

        /// <summary>
        /// Context id passed to the HTML help call in Help_Click.
        /// </summary>
        private const uint _helpId = 4530;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupDialog"/> class.
        /// </summary>
        public SetupDialog()
        {
            InitializeComponent();

			// With the close button disabled and no minimize or maximize buttons, the dialog is
			// left through its Save or Cancel buttons.
			Selmetra.Calibration.Metcal.Helpers.WindowHelper.DisableCloseButton(this);
            Selmetra.Calibration.Metcal.Helpers.WindowHelper.HideMinimizeAndMaximizeButtons(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupDialog"/> class.
        /// </summary>
        /// <param name="prompt">The prompt.</param>
        public SetupDialog(Selmetra.Calibration.Metcal.Prompts.Prompt prompt)
            : this()
        {
            this.Title = prompt.PromptFileSpec;
            foreach (var field in prompt.Fields)
            {
                // Only text and combo fields are listed; other field kinds in the prompt are left
                // out of the grid.
                if (field is Selmetra.Calibration.Metcal.Prompts.TextField || field is Selmetra.Calibration.Metcal.Prompts.ComboField)
                    this.Fields.Add(field);
            }
            // Guarantee a minuimum number of rows
            for (int i = this.Fields.Count; i < COL_WIDTH_MEDIUM; i++)
            {
                // Pads the grid with blank TextFields until it holds COL_WIDTH_MEDIUM (50) rows,
                // so new fields can be typed into empty rows.
                this.Fields.Add(new Selmetra.Calibration.Metcal.Prompts.TextField());
            }
        }

        #region UI---CRUD

        #region ClickEvents
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool ValidateField(Selmetra.Calibration.Metcal.Prompts.IField f)
        {
            if (!(f is Selmetra.Calibration.Metcal.Prompts.TextField) && !(f is Selmetra.Calibration.Metcal.Prompts.ComboField))
                return false;
            
			// validate combo field default value
			var comboField = f as Selmetra.Calibration.Metcal.Prompts.ComboField;
			if (comboField != null)
			{
				// CurrentCombo is set only for the check, because ValidateDefaultValueCellValue
				// compares against it. It is cleared again on both paths so the details grid does
				// not keep this combo.
				CurrentCombo = comboField;
                if (!string.IsNullOrWhiteSpace($"{f.DefaultValue}") && !ValidateDefaultValueCellValue($"{f.DefaultValue}"))
				{
					CurrentCombo = null;
					return false;
				}
				CurrentCombo = null;
			}
			return true;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Hides the combo details panel and restores the window width before validating.
            IsFieldCombo = false;
            foreach (var f in Fields)
            {
                f.PrepareForSave();
                // Stops at the first invalid field without setting DialogResult, so the dialog
                // stays open; fields after it have not had PrepareForSave called yet.
                if (!ValidateField(f)) return;
            }
            this.DialogResult = true;
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            HHInterop.HtmlHelp_HelpContext(_helpId);
        }
        #endregion
        #endregion

        #region UI Events
        private void FieldSetupGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // At this point the header is still the bound property's name, which is the lookup key
            // for _columnAttributes.
            var columnHeader = e.Column.Header.ToString();

            var attributes = _columnAttributes[columnHeader];
            if (_columnAttributes == null) attributes = new ColumnAttributes() { DisplayIndex = -1, Width = _widthMedium, CellStyle = _cellStyleCentered };

            e.Column.DisplayIndex = attributes.DisplayIndex;
            e.Column.Width = attributes.Width;

			// The header is replaced by its localized, upper-cased text only after the lookup,
			// since the lookup needs the raw name.
			e.Column.Header = L.Instance.__(columnHeader).ToUpper();

            if (e.Column is DataGridTextColumn)
            {
                (e.Column as DataGridTextColumn).ElementStyle = _elementStyleVertCentered;
                e.Column.CellStyle = attributes.CellStyle;
            }
            else
            {
                // The DataType column is bound by value: choosing an entry writes its enum Value
                // to the field's DataType, and SelectedItemBinding is cleared so the DataTypeItem
                // object itself is never bound.
                if ((e.Column is DataGridComboBoxColumn) && (e.Column.SortMemberPath.Equals("DataType")))
                {
                    (e.Column as DataGridComboBoxColumn).ItemsSource = DataTypeItemsSource;
                    (e.Column as DataGridComboBoxColumn).DisplayMemberPath = "Name";
                    (e.Column as DataGridComboBoxColumn).SelectedValuePath = "Value";
                    (e.Column as DataGridComboBoxColumn).SelectedItemBinding = null;
                    (e.Column as DataGridComboBoxColumn).SelectedValueBinding = new System.Windows.Data.Binding("DataType");
                }
            }
        }

        private void ValidateVariableCellValue(DataGridCellEditEndingEventArgs e)
        {
            // Variable cells are text columns, so the editor is a TextBox; the edit is handled on
            // the trimmed text.
            var currentValue = ((TextBox)e.EditingElement).Text.Trim();

            if (String.IsNullOrWhiteSpace(currentValue))
            {
                ((TextBox)e.EditingElement).Text = default(string);
            }
            else
            {
                if (!currentValue.EndsWith("$")) currentValue += "$";
                // A "$" is appended if missing, and then the name must start with letters,
                // continue with letters, digits or underscores, and stay within 255 characters.
                // For example, "count_1" becomes "count_1$", passes, and is stored as "COUNT_1$";
                // "1abc" fails and the cell is cleared.
                if (currentValue.Length > 255 || !Regex.IsMatch(currentValue, @"^[a-zA-Z]+[a-zA-Z0-9_]*[.$]$"))
                {
                    Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog("MSG_INVALID_VARIABLE");
                    ((TextBox)e.EditingElement).Text = default(string);
                }
                else
                {
                    ((TextBox)e.EditingElement).Text = currentValue.ToUpper();
                }
            }
        }

        private bool ValidateDefaultValueCellValue(string defaultValue)
		{
			// Comparison is exact and case-sensitive against each item's text; null items are
			// skipped, so a combo with no items rejects any non-blank default.
			if ((CurrentCombo.ComboItems.Any(x => (x.ComboItem != null) && x.ComboItem.Equals(defaultValue))))
			{
				return true;
			}
			else
			{
				// The localized message is filled with the rejected value and the combo's label.
				Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(string.Format(L.Instance.__("MSG_INVALID_DEFAULT_VALUE"), defaultValue, CurrentCombo.Label));
                return false;
			}
		}

        private void FieldSetupGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // A cancelled edit keeps the old value, so no checks run.
            if (e.EditAction == DataGridEditAction.Cancel) return;
            try
            {
                ColumnAttributes attributes;
                // Identifies the edited column by comparing its DisplayIndex with the index
                // assigned from _columnAttributes in FieldSetupGrid_AutoGeneratingColumn.
                if ((_columnAttributes.TryGetValue("DefaultValue", out attributes)) && (attributes.DisplayIndex == e.Column.DisplayIndex))
                {
                    var currentValue = ((TextBox)e.EditingElement).Text.Trim();
					// A blank default is cleared. On a combo row, a default that is not one of the
					// combo's items is also cleared. On other rows CurrentCombo is null, so any
					// text is kept.
					if (String.IsNullOrWhiteSpace(currentValue) || (CurrentCombo != null && !ValidateDefaultValueCellValue(currentValue)))
                        ((TextBox)e.EditingElement).Text = default(string);	
                }
                else if ((_columnAttributes.TryGetValue("Variable", out attributes)) && (attributes.DisplayIndex == e.Column.DisplayIndex))
                {
                    ValidateVariableCellValue(e);
                }
                else if ((_columnAttributes.TryGetValue("DataType", out attributes)) && (e.Column.DisplayIndex == attributes.DisplayIndex))
                {
                    // The row index is used directly as the index into Fields.
                    var row = e.Row.GetIndex();
                    var field = Fields[row];
                    var selectedType = (e.EditingElement as ComboBox)?.SelectedValue;

                    // Converts only when the chosen type differs from the row's current class. The
                    // converted field replaces the old one at the same index, so row order is
                    // kept.
                    if ((!(field is Selmetra.Calibration.Metcal.Prompts.TextField)) && Equals(selectedType, Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Text))
                    {
                        var newField = new Selmetra.Calibration.Metcal.Prompts.TextField(field);
                        Fields.RemoveAt(row);
                        Fields.Insert(row, newField);
                    }
                    else if ((!(field is Selmetra.Calibration.Metcal.Prompts.ComboField)) && Equals(selectedType, Selmetra.Calibration.Metcal.Prompts.DataTypeEnum.Combo))
                    {
                        var newField = new Selmetra.Calibration.Metcal.Prompts.ComboField(field);
                        Fields.RemoveAt(row);
                        Fields.Insert(row, newField);
                        // Reset is called on the new ComboField after it is in the list.
                        newField.Reset();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while checking or converting is logged and reported, and the edit
                // still ends.
                Selmetra.Calibration.Metcal.Helpers.MCLogger.Log(ex, true);
				Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowErrorDialog(L.Instance.__("MSG_ERROR_SETTING_FIELD_TYPE") + Environment.NewLine + ex.Message);
            }
        }

        private void ComboFieldDetails_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (CurrentCombo == null) return;
            var defaultValue = $"{CurrentCombo.DefaultValue}";
            // Editing the combo's items can drop the item that was the default. In that case the
            // default is cleared, and the main grid view is refreshed so the cleared value shows.
            if (!string.IsNullOrWhiteSpace(defaultValue) && !ValidateDefaultValueCellValue(defaultValue))
            {
                CurrentCombo.DefaultValue = null;
                CollectionViewSource.GetDefaultView(Fields).Refresh();
            }
        }

        private void ComboFieldDetails_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Every column in the details grid gets the long width, unlike the main grid's
            // per-column table.
            e.Column.Width = _widthLong;

            if (e.Column is DataGridTextColumn)
            {
                (e.Column as DataGridTextColumn).ElementStyle = _elementStyleVertCentered;
                e.Column.CellStyle = _cellStyleCentered;
            }

            // Localize datagrid headers in upper case.
            e.Column.Header = L.Instance.__(e.Column.Header.ToString()).ToUpper();
        }

        private void FieldSetupGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            if (dg?.CurrentItem == null) return;
            var row = dg.Items.IndexOf(dg.CurrentItem);
            if (row == -1 ) return;
            // Uses an exact type match, so only a ComboField itself (not a subclass) counts as a
            // combo row. This setter also resizes the window.
            IsFieldCombo = Fields[row].GetType() == typeof(Selmetra.Calibration.Metcal.Prompts.ComboField);
            CurrentCombo = IsFieldCombo ? Fields[row] as Selmetra.Calibration.Metcal.Prompts.ComboField : null;
        }
        #endregion

    }

    /// <summary>
    /// One entry in the DataType column's drop-down: the display text and the enum value it stands
    /// for.
    /// </summary>
    class DataTypeItem
    {
        public string Name { get; set; }
        public Selmetra.Calibration.Metcal.Prompts.DataTypeEnum Value { get; set; }
    }

    /// <summary>
    /// Layout for one main-grid column, looked up by property name when the column is generated.
    /// </summary>
    class ColumnAttributes
    {
        public int DisplayIndex { get; set; }
        public DataGridLength Width { get; set; }
        public Style CellStyle { get; set; }
    }
}
