using System;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Attributes;

namespace Selmetra.Calibration.Metcal.Views
{
    /// <summary>
    /// Interaction logic for ResultsReadingsView.xaml
    /// </summary>
    public partial class ResultsReadingsView : ContentControl
    {
        public ResultsReadingsView()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Handles the CellEditEnding event of the DataGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.DataGridCellEditEndingEventArgs"/> instance containing the event data.</param>
        private void DataGrid_CellEditEnding ( object sender, DataGridCellEditEndingEventArgs e )
        {
            // Ensure the edited cell belongs to a bound column
            if ( e.Column is DataGridBoundColumn boundColumn &&
                 boundColumn.Binding is Binding binding)
            {
                // Only WorkOrderResultPointReading rows are handled; edits on any other row type
                // pass through untouched.
                if ( e.Row.DataContext is WorkOrderResultPointReading pointReading)
                {
                    // The binding path must be a plain property name, since it is looked up
                    // directly by reflection below.
                    string propertyName = binding.Path.Path;
                    
                    if ( e.EditingElement is TextBox EditTextBox)
                    {
                        PropertyInfo PropInfo = pointReading.GetType ().GetProperty ( propertyName );

                        // Cancelling keeps the cell in edit mode when the bound property cannot be
                        // found on the row.
                        if ( PropInfo == null )
                        {
                            e.Cancel = true;
                            return;
                        }

                        // The cast assumes every editable property is a string; any other type
                        // throws InvalidCastException.
                        string OldValue = (String)PropInfo.GetValue ( pointReading, null);
                        // Blank or whitespace-only input is stored as null.
                        string NewValue = ( string.IsNullOrWhiteSpace (EditTextBox.Text ) ) ? null : EditTextBox.Text;

                        if ( Attribute.IsDefined ( PropInfo, typeof ( NullableDoubleAttribute ) ) )
                        {
                            // If value is empty, set to null
                            if ( NewValue == null )
                            {
                                EditTextBox.Text = null;
                            }
                            else
                            {
                                // Validate numeric
                                if ( !Double.TryParse ( NewValue, out double result ) )
                                {
                                    // Invalid numbers put the old text back and beep; returning
                                    // early leaves the row clean and the Apply button unchanged.
                                    EditTextBox.Text = OldValue;
                                    Console.Beep ( );
                                    return;
                                }
                            }

                            // Check if value changed
                            if ( !object.Equals ( OldValue, NewValue ) )
                            {
                                pointReading.IsDirty = true;
                            }
                        }
                        else
                        {
                            // For text columns, a change between null and empty is not counted as
                            // an edit.
                            if ( !object.Equals ( OldValue, NewValue ) )
                            {
                                // treat null, " " and "" as being the same
                                if ( ( !string.IsNullOrEmpty ( OldValue ) ) || ( !string.IsNullOrEmpty ( NewValue ) ) )
                                {
                                    pointReading.IsDirty = true;
                                }
                            }
                        }


                        // The hosting dialog is looked for two visual levels up, and the Apply
                        // button is only refreshed if that ancestor's DataContext is a
                        // ResultsReadingsDialog.
                        if ( VisualTreeHelper.GetParent ( VisualTreeHelper.GetParent ( this )) is ContentControl ParentControl)
                        {
                            //locate hosting dialog 
                            if (ParentControl.DataContext is ResultsReadingsDialog Dialog)
                            {
                                Dialog.RefreshApplyButtonState ( );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the AutoGeneratingColumn event of the DataGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridAutoGeneratingColumnEventArgs" /> instance containing the event data.</param>
        private void DataGrid_AutoGeneratingColumn ( object sender, DataGridAutoGeneratingColumnEventArgs e )
        {
            // e.PropertyName is the source property name
            PropertyInfo prop = typeof(WorkOrderResultPointReading).GetProperty(e.PropertyName);

            // Only hide if the attribute is present
            if ( prop != null &&
                 Attribute.IsDefined(prop, typeof(HideColumnAttribute)) )
            {
                // Properties marked HideColumn never get a column at all.
                e.Cancel = true; // do not create the column
                return;
            }

            if ( prop != null &&
                 Attribute.IsDefined(prop, typeof(ReadOnlyColumnAttribute)) )
            {
                // ReadOnlyColumn only takes effect on text columns; other generated column types
                // stay editable.
                if ( e.Column is DataGridTextColumn someDataGridTextColumn)
                {
                    someDataGridTextColumn.IsReadOnly = true;
                }
            }
        }
    }
}
