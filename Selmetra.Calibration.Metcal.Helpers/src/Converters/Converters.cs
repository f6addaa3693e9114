/*
 * Supplies WPF binding converters for the application's views. One group builds UI Automation ids
 * for data grid cells, list items, tree items and tree toggle buttons. It walks the visual tree or
 * asks the owning ItemsControl, then joins an automation id with a property name, a row index or
 * the item's text. Another group treats the binding parameter as a resource key, translates it
 * through L.Instance.__ and reshapes the result by upper-casing it, trimming colons or adding
 * suffixes. The rest map booleans and strings to Visibility or enabled flags, show line
 * terminators by name, and format numbers and percentages with the culture from CultureHelper. All
 * but the two bool-to-Visibility converters are one-way: their ConvertBack throws
 * NotSupportedException or returns null or false.
 */
using Selmetra.Calibration.DatabaseUtils;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Selmetra.Calibration.Metcal.Converters
{
    /// <summary>
    /// This converter is used to provide a class binding to a datagrid cell as an automation id
    /// </summary>
    public class DataGridCellAutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// Anything that is not a DataGridCell gives "unknown". For a cell, the row and the grid
        /// are found by walking up the visual tree, so the cell must already be attached to that
        /// tree.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string automationId = "unknown";
            var obj = value as DataGridCell;

            if (obj is DataGridCell cell)
            {
                // The id has the form "<bound property>_<row index>", and is prefixed with "<grid
                // name>_" when the grid is found. For example, a cell in column "Value" on row 3
                // of grid "Points" gives "Points_Value_3". If no row ancestor is found yet,
                // the id stays "unknown".
                DataGridRow row = GetDataGridRowFromCell(cell);
                if (row == null) return automationId;
                // When the column's binding path cannot be read, GetBoundPropertyName returns null
                // and interpolation leaves that part empty, so row 3 gives "_3".
                automationId = $"{GetBoundPropertyName(cell)}_{row.GetIndex()}";

                DataGrid dataGrid = GetDataGridFromCell(cell);
                if (dataGrid != null)
                {
                    // A grid without a name adds an empty prefix, which gives ids such as
                    // "_Value_3".
                    automationId = $"{dataGrid.Name}_{automationId}";
                }
            }

            return automationId ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported.");
        }

        /// <summary>
        /// The name is read only from two kinds of column: a text column bound with a Binding, and
        /// a template column whose template root is a ToggleButton bound on IsChecked. Every other
        /// column kind gives null.
        /// </summary>
        private string GetBoundPropertyName(DataGridCell cell)
        {
            // Retrieve the binding path from the DataGridCell
            if (cell.Column is DataGridTextColumn textColumn && textColumn.Binding is Binding binding)
            {
                return binding.Path.Path; // Get the property name from the binding path
            }
            else if (cell.Column is DataGridTemplateColumn templateColumn && templateColumn.CellTemplate is DataTemplate template)
            {
                // LoadContent builds a new copy of the template's content on each call, only to
                // read its binding; the copy is not attached to the cell.
                var content = template.LoadContent();
                if (content is ToggleButton toggleButton)
                {
                    var toggleBinding = BindingOperations.GetBinding(toggleButton, ToggleButton.IsCheckedProperty);
                    if (toggleBinding != null)
                    {
                        return toggleBinding.Path.Path;
                    }
                }
            }

            return null;
        }

        private DataGridRow GetDataGridRowFromCell(DataGridCell cell)
        {
            return FindVisualParent<DataGridRow>(cell);
        }

        private DataGrid GetDataGridFromCell(DataGridCell cell)
        {
            // This finds the row again and continues upward from it; Convert only reaches this
            // after a row was found.
            return FindVisualParent<DataGrid>(GetDataGridRowFromCell(cell));
        }

        /// <summary>
        /// The recursive search starts at the parent of child, never at child itself. It returns
        /// the nearest ancestor of type T, or null once the top of the tree is passed.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                return FindVisualParent<T>(parentObject);
            }
        }
    }
    /// <summary>
    /// Used to append a localized string to another String
    /// </summary>
    public class i18nAppendString : IValueConverter
    {

        /// <summary>
        /// The parameter has the form "key|suffix". The key part is trimmed and translated, the
        /// suffix is kept as written, and the two are joined by one space, so "KEY|(V)" gives the
        /// translation of KEY followed by " (V)". A parameter without '|' still ends with the
        /// space.
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            if (parameter == null)
            {
                return string.Empty;
            }

            // A parameter that is not a string becomes an empty array here, so the method returns
            // a single space.
            var valueString = (parameter as String)?.Split('|') ?? new string[0];
            var result = valueString.Length > 0 ? L.Instance.__(valueString[0].Trim()) : string.Empty;
            var appended = valueString.Length > 1 ? valueString[1] : string.Empty;
            return result + " " + appended;

        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }
    }

    public class NonZeroValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Only a first value of "NumberOfSamplesDUT" together with a WorkOrderFullResults second
        /// value can give true. It is true when the work order's NumberOfSamplesDUT is not equal to
        /// "0". Any other model name, or a second value of another type, gives false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is string modelName && modelName.Equals("NumberOfSamplesDUT"))
            {
                if (values[1] is WorkOrderFullResults workOrder)
                {
                    return !workOrder.NumberOfSamplesDUT.Equals("0");
                }
            }
            return false;
        }

        public object[] ConvertBack(object values, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }

    /// <summary>
    /// This converter is used to provide a class binding to a list box as an automation id
    /// </summary>
    public class ItemsControlItemAutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// A value that is not a ListBoxItem gives null, and an item with no owning ItemsControl
        /// gives "unknown". Otherwise the result is the owner's automation id cut at the first ':',
        /// so an owner id of "AssetList:1" gives "AssetList".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string automationId = "unknown";
            var obj = value as ListBoxItem;
            if (obj == null) return null;

            ItemsControl myListBox = ItemsControl.ItemsControlFromItemContainer(obj);
            if (myListBox != null)
            {
                automationId = AutomationProperties.GetAutomationId(myListBox);
                automationId = automationId.Split(':')[0];
            }
            return automationId ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported.");
        }
    }

    /// <summary>
    /// This converter is used to provide a class binding, and a object property name, to a list box as an automation id
    /// </summary>
    public class ItemsControlItemCompoundAutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// The result has the form "&lt;owner id&gt;||&lt;item text&gt;", with the owner id cut at
        /// the first ':' as in ItemsControlItemAutomationIdConverter. An item in an owner with id
        /// "Assets:main" that shows "DMM" gives "Assets||DMM". Without an owner, the first part
        /// stays "unknown".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string automationId = "unknown";
            var obj = value as ListBoxItem;
            if (obj == null) return null;

            ItemsControl myItemsControl = ItemsControl.ItemsControlFromItemContainer(obj);

            if (myItemsControl != null)
            {
                automationId = AutomationProperties.GetAutomationId(myItemsControl);
                automationId = automationId.Split(':')[0];
            }

            // By default the item text is the data context's ToString(), and it is empty when the
            // data context is null.
            string DataContextToString = $"{obj.DataContext}";

            //DisplayMemberPath region
            if (myItemsControl != null && !string.IsNullOrWhiteSpace(myItemsControl.DisplayMemberPath))
            {
                // DisplayMemberPath is looked up as a single public property name on the data
                // context's runtime type. The value that property returns is turned into text the
                // same way as above.
                System.Reflection.PropertyInfo pInfo = obj.DataContext.GetType().GetProperty(myItemsControl.DisplayMemberPath);
                DataContextToString = $"{pInfo.GetValue(obj.DataContext, null)}";
            }
            return $"{automationId}||{DataContextToString}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported.");
        }
    }

    /// <summary>
    /// Converts string into the Visible enum (Visible, Hidden, Collapsed)
    /// </summary>
    public class StringToVisibility : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // Null and empty strings give Hidden, which, unlike Collapsed, keeps the element's
            // layout space. Any other string gives Visible.
            return string.IsNullOrEmpty((string)value) ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Converts the string "\r" into "CR" and other such screw ups
    /// </summary>
    public class TerminatorConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The cases are verbatim strings, so they match the typed escape text backslash-r,
        /// backslash-n and their pair, not real carriage-return or line-feed characters. Null and
        /// empty both show the translated M_CE_LB_NONE label. A value that is not a string also
        /// turns into null through 'as string' and shows that same label. Any other string is
        /// returned unchanged.
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
        {
            switch (value as string)
            {
                case @"\r":
                    return "CR";

                case @"\n":
                    return "LF";

                case @"\r\n":
                    return "CRLF";

                case "":
                    return L.Instance.__("M_CE_LB_NONE");

                case null:
                    return L.Instance.__("M_CE_LB_NONE");

                default:
                    return value;
            }
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// This converter is used to provide a class binding, and a object property name, to a treeview as an automation id
    /// </summary>
    public class TreeViewItemsControlItemCompoundAutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// Unlike the list-box converters, this uses the owner's automation id whole, without
        /// cutting it at ':'. The item text comes from a public property named "Name" on the item's
        /// data context, so the bound items need that property.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string automationId = "unknown";

            var obj = value as TreeViewItem;
            if (obj == null) { return null; }

            ItemsControl myItemsControl = ItemsControl.ItemsControlFromItemContainer(obj);
            if (myItemsControl != null)
            {
                automationId = AutomationProperties.GetAutomationId(myItemsControl);
            }

            string DataContextToString = $"{obj.DataContext.GetType().GetProperty("Name").GetValue(obj.DataContext, null)}";

            return $"{automationId}||{DataContextToString}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported.");
        }
    }

    /// <summary>
    /// This converter is used to provide a class binding, and a object property name, to a treeview as an automation id
    /// </summary>
    public class TreeViewToggleButtonAutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// The id part comes from the nearest TreeView above the toggle button, found by walking
        /// the visual tree. The text part comes from the toggle button's data context "Name"
        /// property, and the two are joined as "&lt;tree id&gt;||&lt;name&gt;".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string automationId = "unknown";

            var obj = value as ToggleButton;
            if (obj == null) { return null; }

            TreeView myTreeView = FindAncestor<TreeView>(obj);
            if (myTreeView != null)
            {
                automationId = AutomationProperties.GetAutomationId(myTreeView);
            }

            string DataContextToString = $"{obj.DataContext.GetType().GetProperty("Name").GetValue(obj.DataContext, null)}";

            return $"{automationId}||{DataContextToString}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported.");
        }

        /// <summary>
        /// Unlike FindVisualParent in the data grid converter, this test starts with current
        /// itself, so a TreeView passed in is returned at once. It then climbs parent by parent and
        /// gives null after the root.
        /// </summary>
        private T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }
    }

    /**
  * An xml value converter that converts raw text fo a Microsoft textblock to an uppercase non-
  * colonized string loaded from the raw input.
  */
    public class i18nAllCapsAndRemoveColon : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The parameter is a resource key and the bound value is not used. After translation,
        /// every trailing ASCII ':' and full-width '：' is trimmed and the rest is upper-cased, so a
        /// translation "Serial number:" becomes "SERIAL NUMBER".
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            char[] charsToTrim = { ':', '：' };
            return L.Instance.__((string)parameter).TrimEnd(charsToTrim)?.ToUpper();
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    public class IsNullOrWhiteSpace : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // Returns true when the string has at least one non-whitespace character, so null,
            // empty and blank strings give false.
            return !string.IsNullOrWhiteSpace((string)value);
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            throw new NotSupportedException();
        }

        #endregion // IValueConverter Members
    }


    /**
   * An xml value converter that converts raw text fo a Microsoft textblock to a non-
   * colonized string loaded from the raw input.
   */
    public class i18nRemoveColon : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // Only ASCII colons are trimmed here and the case is kept, unlike
            // i18nAllCapsAndRemoveColon, which also trims the full-width colon.
            return L.Instance.__((string)parameter).TrimEnd(':');
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Inverses a boolean value
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The binding target must be exactly bool. A bool? target or any other type throws
            // InvalidOperationException before the value is read.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            return !(bool)value;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a string into an enabled flag
    /// </summary>
    public class StringToEnabled : IValueConverter
    {
        /// <summary>
        /// Both labels are translated once, when the type is first used, and are shared by every
        /// instance.
        /// </summary>
        static String _englishNone = L.Instance.__("M_CE_LB_NONE");
        static String _triggerCable = L.Instance.__("M_CE_LB_TRIGGER_CABLE");

        #region IValueConverter Members

        /// <summary>
        /// Null or empty text gives false, and so does text equal, ignoring case, to either
        /// translated label. Any other text gives true, so choosing either label disables the bound
        /// control.
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            var enabled = false;
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                enabled = !((string)value).Equals(_englishNone, StringComparison.OrdinalIgnoreCase) && !((string)value).Equals(_triggerCable, StringComparison.OrdinalIgnoreCase);
            }
            return enabled;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class BoolToVisibility : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // Only a boxed true gives Visible; false, null and values that are not bool give
            // Collapsed.
            return value is bool && (bool)value
                       ? Visibility.Visible
                       : Visibility.Collapsed;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            // Only Visible converts back to true; Hidden and Collapsed both give false.
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }

        #endregion
    }

    public class InverseBoolToVisibility : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // This mirrors BoolToVisibility: only true collapses the element, while false, null
            // and values that are not bool leave it Visible.
            return value is bool && (bool)value
                       ? Visibility.Collapsed
                       : Visibility.Visible;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            // Only Collapsed converts back to true; Visible and Hidden give false.
            return value is Visibility && (Visibility)value == Visibility.Collapsed;
        }

        #endregion
    }

    public class i18n : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The bound value is ignored and the binding parameter is the resource key to translate.
        /// The i18nAllCaps, i18nAppendBlank and i18nAppendColonAndBlank converters below follow the
        /// same pattern.
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            return L.Instance.__((string)parameter);
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    public class i18nAllCaps : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            return L.Instance.__((string)parameter).ToUpper();
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    public class i18nAppendBlank : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            return L.Instance.__((string)parameter) + " ";
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    public class i18nAppendColonAndBlank : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            // A colon and a space are added after the translation, so a key translated as "Range"
            // shows "Range: ".
            return L.Instance.__((string)parameter) + ": ";
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }

        #endregion
    }

    public class NumericConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The parameter is required, since ToString() is called on it.
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            var cultureHelper = new CultureHelper();
            var currentCulture = cultureHelper.CurrentCulture();
            // The parameter is placed inside the custom format "{0:0.0 <unit>}", so value 12.345
            // with parameter "V" gives "12.3 V", using the decimal separator of CultureHelper's
            // culture. The unit text becomes part of a custom numeric format, so characters such
            // as 0, #, % or . in it are read as format symbols, not as literal text.
            return String.Format(currentCulture, "{0:0.0 " + parameter.ToString() + "}", value);
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }
        #endregion
    }

    public class PercentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo language)
        {
            var cultureHelper = new CultureHelper();
            var currentCulture = cultureHelper.CurrentCulture();
            double number;
            // The value's text is parsed with double.TryParse under the thread's current culture.
            // Text that does not parse gives null.
            bool success = double.TryParse(value.ToString(), out number);
            // The number is divided by 100 because the "%" format multiplies by 100: 42.56 becomes
            // 0.4256 and shows "42.6%".
            return success ? String.Format(currentCulture, "{0:0.0%}", number / 100) : null;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo language)
        {
            return null;
        }
        #endregion
    }

    public class LabelTemplateRowBackcolorConverter : IValueConverter
    {
        /// <summary>
        /// A null value gives AliceBlue. Any other value must be a boxed int: 0 gives White and any
        /// other number a light grey of RGB 248, 248, 248, as a new brush on each call.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush backgroundColor = Brushes.AliceBlue;
            if (value != null)
            {
                backgroundColor = (int)value == 0 ? Brushes.White : new SolidColorBrush(Color.FromArgb(255, 248, 248, 248));
            }
            return backgroundColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
