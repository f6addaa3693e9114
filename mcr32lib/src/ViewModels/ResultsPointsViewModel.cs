/*
 * Backs a grid of point results. An EventResultsFullData message replaces the rows, and an
 * EventEditResults message switches the grid between read-only and editable. While read-only,
 * clicking a NumberOfSamplesDUT cell or left-double-clicking a row opens a readings dialog, but
 * only for rows whose sample count is not "0". Whether that dialog allows edits depends on the
 * ChangeResults security setting. While editable, a finished cell edit is compared with the row's
 * current property value, and a change sets one dirty flag chosen by the property's table
 * attribute; the handler then raises an event so the apply button state can refresh.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using MetCalConfigurationLib;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using System.Reflection;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    public class ResultsPointsViewModel : PropertyChangedBase,
        IHandle<EventEditResults>,
        IHandle<EventResultsFullData>
    {
        /// <summary>
        /// Read only when a readings dialog opens, to decide whether that dialog allows edits.
        /// </summary>
        private MetCalConfiguration _metcalConfigSecurity;

        private BindableCollection<WorkOrderFullResults> _pointData = new BindableCollection<WorkOrderFullResults>();

        /// <summary>
        /// Starts true, so the click handlers open readings dialogs until an EventEditResults
        /// message makes the grid editable.
        /// </summary>
        private bool _isGridReadOnly = true;
        private CommandRunner _runner;

        public BindableCollection<WorkOrderFullResults> PointData
        {
            get => _pointData; 
            set
            {
                // The two visibility properties are computed from whether the collection has
                // items, so they are re-announced here. Only replacing the collection refreshes
                // them; adding items to the existing one does not.
                _pointData = value;
                NotifyOfPropertyChange(() => PointData);
                NotifyOfPropertyChange(() => NoResultsVisibility);
                NotifyOfPropertyChange(() => NoResultsMobileVisibility);
            }
        }

        public bool IsGridReadOnly
        {
            get => _isGridReadOnly;
            set
            {
                _isGridReadOnly = value;
                NotifyOfPropertyChange(() => IsGridReadOnly);
            }
        }

        public Visibility NoResultsVisibility
        {
            // The placeholder shows only when there are no rows.
            get => PointData.Any()? Visibility.Collapsed : Visibility.Visible;
        }

        public Visibility NoResultsMobileVisibility
        {
            get
            {
                // The mobile placeholder shows only when the grid is empty and the workstation is
                // mobile; elsewhere it stays collapsed even with no rows.
                if (PointData.Any()
                    || !global::Zaltevik.RunTime.IsMobileWorkstation)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The configuration instance is fetched once and reused for every dialog opened later.
        /// </summary>
        public ResultsPointsViewModel(CommandRunner cmdRunner)
        {
            _metcalConfigSecurity = MetCalConfiguration.GetInstance();
            _runner = cmdRunner;
        }

        private void ShowResultsReadingsDialog(WorkOrderFullResults workOrderFullResults)
        {
            var readings = new ResultsReadingsDialog(workOrderFullResults.PointUID.Value);
            // CanEdit is set before ShowDialog so the modal dialog opens with the permission
            // already applied.
            readings.CanEdit = _metcalConfigSecurity.IsEnabled(Enums.SecurableItem.ChangeResults);
            readings.ShowDialog();
        }

        /// <summary>
        /// <see cref="DataGrid.AutoGeneratingColumn"/> event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"><see cref="DataGridAutoGeneratingColumnEventArgs"/> data.</param>
        public void AutoGeneratingColumnHandler(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Columns whose name matches no public property of WorkOrderFullResults are left
            // exactly as generated.
            var prop = typeof(WorkOrderFullResults).GetProperty(e.PropertyName);
            if (prop == null)
            {
                return;
            }
            // Hiding wins: a cancelled column never reaches the read-only check below.
            if (Attribute.IsDefined(prop, typeof(Attributes.HideColumnAttribute)))
            {
                e.Cancel = true;
                return;
            }
            if (Attribute.IsDefined(prop, typeof(Attributes.ReadOnlyColumnAttribute)))
            {
                // Only text columns are locked, so ReadOnlyColumn on a property that generates
                // another column type has no effect.
                if (e.Column is DataGridTextColumn textColumn)
                {
                    textColumn.IsReadOnly = true;
                }
            }
        }

        /// <summary>
        /// <see cref="DataGrid.CellEditEnding"/> event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"><see cref="DataGridCellEditEndingEventArgs"/> data.</param>
        public void CellEditEndingHandler(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Edits on other column kinds, other bindings, or rows of another type end without a
            // dirty flag or an apply-button event.
            if (e.Column is DataGridBoundColumn boundColumn2
                && boundColumn2.Binding is Binding binding2
                && e.Row.DataContext is WorkOrderFullResults workOrderFullResults2)
            {
                // The binding path is used directly as a property name, so this works for
                // single-property paths only.
                string propertyName = binding2.Path.Path;
                var textbox = e.EditingElement as TextBox;
                if (textbox != null)
                {
                    var memberInfo = workOrderFullResults2.GetType().GetProperty(propertyName);
                    if (memberInfo == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    string valueBefore = (string)memberInfo.GetValue(workOrderFullResults2);
                    // A blank or whitespace-only entry counts as null, so clearing a cell compares
                    // null with the old value.
                    string valueAfter = string.IsNullOrWhiteSpace(textbox.Text) ? null : textbox.Text;
                    // NullableDouble properties accept a blank entry or a parsable number. For
                    // example, "abc" fails TryParse: the old text is restored, a beep sounds, and
                    // the handler returns before the apply-button event.
                    if (Attribute.IsDefined(memberInfo, typeof(Attributes.NullableDoubleAttribute)))
                    {
                        if (valueAfter == null)
                        {
                            // A whitespace-only entry is emptied so the cell commits as blank.
                            textbox.Text = null;
                        }
                        else if (!double.TryParse(valueAfter, out _))
                        {
                            // On invalid input, keep old value.
                            textbox.Text = valueBefore;
                            System.Console.Beep();
                            return;
                        }
                        // The comparison is on strings, not numbers, so changing "1.5" to "1.50"
                        // still marks the row dirty.
                        if (!Object.Equals(valueBefore, valueAfter))
                        {
                            SetDirtyFlag(workOrderFullResults2, propertyName);
                        }
                    }
                    else if (!Object.Equals(valueBefore, valueAfter)
                        && (!string.IsNullOrEmpty(valueBefore) || !string.IsNullOrEmpty(valueAfter)))
                    {
                        // For other text properties a change is counted only if at least one side
                        // is non-empty. For example, a stored "" left blank (null) is unequal but
                        // both sides are empty, so no flag is set.
                        SetDirtyFlag(workOrderFullResults2, propertyName);
                    }
                }
                else if (e.EditingElement is CheckBox checkbox)
                {
                    // Object.Equals boxes both values, and a bool? with a value boxes as a plain
                    // bool, so true against true is equal. An indeterminate (null) checkbox always
                    // counts as a change.
                    bool valueBefore = (bool)workOrderFullResults2.GetType().GetProperty(propertyName)?.GetValue(workOrderFullResults2);
                    bool? valueAfter = checkbox.IsChecked;
                    if (!Object.Equals(valueBefore, valueAfter))
                    {
                        SetDirtyFlag(workOrderFullResults2, propertyName);
                    }
                }
                // Raised after every edit that reaches this point, whether or not a dirty flag was
                // set.
                _runner.TriggerEvent(new EventUpdatePointsApplyButtonState());
            }
        }

        /// <summary>
        /// <see cref="DataGrid.PreviewMouseLeftButtonUp"/> event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"><see cref="MouseButtonEventArgs"/> data.</param>
        public void PreviewMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            // In Results Mode? 
            if (!_isGridReadOnly)
                return;

            // The click source is usually an element inside the cell, not the cell itself.
            DependencyObject dependencyObject = e.OriginalSource as DependencyObject;

            if (dependencyObject != null)
            {
                // Walks up visual parents until a DataGridCell is found. A click outside any cell
                // ends with null, so nothing opens.
                while (dependencyObject != null && !(dependencyObject is DataGridCell))
                {
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                }

                if (dependencyObject is DataGridCell cell)
                {
                    // The sample count is compared as a string: only exactly "0" suppresses the
                    // dialog, so "00" would still open it.
                    if (cell.Column is DataGridBoundColumn column 
                        && column.Binding is Binding binding 
                        && binding.Path.Path.Equals("NumberOfSamplesDUT")
                        && cell.DataContext is WorkOrderFullResults selectedItem 
                        && !selectedItem.NumberOfSamplesDUT.Equals("0"))
                    {
                        ShowResultsReadingsDialog(selectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="DataGrid.MouseDoubleClick"/> event handler.
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <param name="e"><see cref="MouseButtonEventArgs"/> data.</param>
        public void MouseDoubleClickHandler(object selectedItem, MouseButtonEventArgs e)
        {
            // In Results Mode? 
            if (!_isGridReadOnly)
                return;

            // Only left-button double-clicks qualify. With null event args, e?.ChangedButton is
            // null, which never equals Left.
            if (selectedItem is WorkOrderFullResults item 
                && MouseButton.Left == e?.ChangedButton 
                && !item.NumberOfSamplesDUT.Equals("0"))
            {
                ShowResultsReadingsDialog(item);
            }
        }

        public void Handle(EventEditResults message)
        {
            if (message is null)
                return;

            // The message's IsEditable is inverted. This drives the grid's editability and also
            // gates both click handlers.
            IsGridReadOnly = !message.IsEditable;
        }

        public void Handle(EventResultsFullData message)
        {
            if (message is null)
                return;

            // Going through the setter also refreshes both placeholders. The message's items are
            // copied into a new collection, so later changes to the message list are not seen.
            PointData = new BindableCollection<WorkOrderFullResults>(message.WorkOrderFullResults);
        }

        /// <summary>
        /// Sets the IsDirty flag of the object for the corresponding table type of the cell edited.
        /// </summary>
        /// <param name="record">The WorkOrderFullResults corresponding data context of the row being edited.</param>
        /// <param name="propertyName">The property being edited.</param>
        private void SetDirtyFlag(WorkOrderFullResults record, string propertyName)
        {
            // Attributes are checked in a fixed order and the first match wins, so a property
            // carrying several table attributes marks only the first-listed flag. A property name
            // with no match is ignored silently.
            PropertyInfo memberInfo = typeof(WorkOrderFullResults).GetProperty(propertyName);
            if (memberInfo != null)
            {
                if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointsTableAttribute)))
                {
                    record.IsPointsDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointStatisticsTableAttribute)))
                {
                    record.IsPointStatisticsDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointTolerancesTableAttribute)))
                {
                    record.IsPointTolerancesDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointUncertaintiesTableAttribute)))
                {
                    record.IsPointUncertaintiesDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointExNumericsTableAttribute)))
                {
                    record.IsPointExNumericsDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointExLogicalsTableAttribute)))
                {
                    record.IsPointExLogicalsDirty = true;
                    return;
                }
                else if (Attribute.IsDefined(memberInfo, typeof(Attributes.PointExStringsTableAttribute)))
                {
                    record.IsPointExStringsDirty = true;
                    return;
                }
                // Reached when the property exists but has none of the seven table attributes. No
                // flag is set, yet the caller still raises the apply-button event.
                MCLogger.Log("Warning: Unable to set dirty flag for property " + propertyName + " - supported table attribute not found!", LogVerbosity.Warning);
            }
        }

    }
}
