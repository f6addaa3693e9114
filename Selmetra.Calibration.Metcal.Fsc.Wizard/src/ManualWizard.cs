/*
 * Lets the user create or edit one COM component or Win32 DLL library definition held in an XML
 * definition file, covering its name, alias, description, properties and methods (shown as
 * functions for DLLs), with their data types and arguments. The constructor loads or creates the
 * in-memory Component, builds the list of selectable data type names and binds the selection
 * combo, data type combo and arguments grid through BindingSources. When the form is shown,
 * PopulateComponent fills the fields and checks a radio button, and that check binds the property
 * or method list. Every edit handler writes straight into the shared Component and enables Apply.
 * OK and Apply both run ValidateComponent and then write the whole Component back to the
 * definition file. For DLLs, exported function names can be read from the library file through a
 * native call and added as methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public partial class ManualWizard : Form
    {
        /// <summary>
        /// The definition being edited; every handler mutates it in place, so it holds unsaved
        /// edits until WriteComponent runs. It stays null when loading fails, and the constructor
        /// then stops before binding anything.
        /// </summary>
        private Component _component { get; set; }
        /// <summary>
        /// Path of the XML definition file; it is passed to every load, lookup, save and data type
        /// query made by this form.
        /// </summary>
        private string _xmlDefinitionFile = string.Empty;
        /// <summary>
        /// Names offered in the data type combo and in the grid's data type cells.
        /// ValidateComponent also uses Contains on this list to decide whether a member's type is
        /// defined, so a type missing here is reported as not defined.
        /// </summary>
        List<string> _dataTypes = new List<string>();
        /// <summary>
        /// The property being edited. It is set by PropertyMethodSelectionChanged, cleared when the
        /// Methods radio is checked, and read by the check box, data type and argument handlers.
        /// </summary>
        private Property _selectedProperty;
        /// <summary>
        /// The method being edited. It is set by PropertyMethodSelectionChanged and cleared when
        /// the Properties radio is checked. DLL components use only this one, because their
        /// property radio is hidden.
        /// </summary>
        private Method _selectedMethod;
        /// <summary>
        /// Nodes of the component tree, recreated on each DrawComponentTree call. _propertiesNode
        /// is assigned only for non-DLL components, so AddPropertyToComponentTree depends on a COM
        /// tree having been drawn.
        /// </summary>
        private TreeNode _rootNode;
        private TreeNode _propertiesNode;
        private TreeNode _methodsNode;
        /// <summary>
        /// Placeholder names given to unsaved new items. Each starts with "&lt;", which
        /// SetGetExportedFuncButtonState relies on to tell a placeholder from a real library file
        /// name.
        /// </summary>
        private const string _newLibrary = "<NewLibrary>";
        private const string _newComponent = "<NewComponent>";
        private const string _newProperty = "<NewProperty>";
        private const string _newMethod = "<NewMethod>";
        /// <summary>
        /// _propMethSource feeds the selection combo with either the Properties or the Methods
        /// list. _argSource feeds the grid. The two data type sources wrap the same _dataTypes
        /// list, but each has its own current position. Because List&lt;T&gt; raises no change
        /// notifications, the code sets DataSource to null and reassigns it after each add or
        /// remove so the bound controls read the list again.
        /// </summary>
        BindingSource _propMethSource = new BindingSource();
        BindingSource _argSource = new BindingSource();
        BindingSource _dataTypeSource = new BindingSource();
        BindingSource _argDataTypeSource = new BindingSource();

        /// <summary>
        /// Capacity in characters of the buffer that receives the exported names: 131072 is 128 ×
        /// 1024.
        /// </summary>
        const int dllFunctionBufferSize = 131072;

        /// <summary>
        /// Native export reader in ParseWin32.dll, called with ANSI strings. It fills the
        /// StringBuilder with a semicolon-separated name list, which GetExportedFunctionNames
        /// splits, and returns the export count through count. Its return value signals success.
        /// </summary>
        [DllImport("ParseWin32.dll", CharSet = CharSet.Ansi, EntryPoint = "GetDLLFileExports")]
        public static extern bool GetDLLFileExports(string filename, out int count, [MarshalAs(UnmanagedType.LPStr)] StringBuilder functions, int size);

        /// <summary>
        /// Steps run in a fixed order. Controls must exist before handlers attach, the component
        /// must be loaded before data types are built from it, and the bindings come last so they
        /// see the final list. Nothing is bound when loading fails.
        /// </summary>
        public ManualWizard(string xmlDefinitionFile, ComponentType type, string name)
        {
            this.InitializeComponent();
            this.SetupEventHandlers();
            _xmlDefinitionFile = xmlDefinitionFile;
            // The wait cursor is shown only while the definition is read.
            Cursor.Current = Cursors.WaitCursor;
            GetComponent(type, name);
            Cursor.Current = Cursors.Default;

            if (_component == null)
            {
                // Without a component, every input is disabled, OK is turned off and DialogResult
                // is set to Abort. The early return skips the event hookup on the component and
                // all binding.
                MessageBox.Show(string.Format("The Wizard was unable to get the current definition for the '{0}' component.", name),"Component Definition Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.SetComponentStates();
                this.btnOK.Enabled = false;
                this.DialogResult = DialogResult.Abort;
                return;
            }
            // These handlers are attached only here, once a component is known to exist.
            this.SetupComponentEventHandlers();

            // COM starts from the system type names and then gets custom names through
            // AddCustomDataTypes. DLL loads unmanaged type names from the definition file and then
            // reshapes the form for a library. Any other type keeps the empty list created at the
            // field.
            switch (type)
            {
                case ComponentType.COM:
                    _dataTypes = ComUtilities.SetupSystemDataTypes();
                    this.AddCustomDataTypes();
                    break;

                case ComponentType.DLL:
                    _dataTypes = DllUtilities.GetUnmanagedDataTypes(true, _xmlDefinitionFile);
                    this.SetupWin32Controls();
                    break;
            }

            // Binding to the selection combo happens here, but _propMethSource gets its list only
            // later, when PopulateComponent checks a radio button.
            _dataTypeSource.DataSource = _dataTypes;
            _argDataTypeSource.DataSource = _dataTypes;
            this.cbPropMethDataType.DataSource = _dataTypeSource;
            this.gvPropMethArguments.DataSource = _argSource;
            this.cbPropMethSelection.DataSource = _propMethSource;

        }

        /// <summary>
        /// Each handler shows a result box whose text includes the event sender formatted with
        /// string.Format.
        /// </summary>
        private void SetupComponentEventHandlers()
        {
            _component.WriteComponentSuccess += (s, args) =>
            {
                MessageBox.Show(string.Format("The definition for the '{0}' component has been successfully written to the definition file.", s), "Component Definition Recorded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            };
            _component.WriteComponentFailed += (s, args) =>
            {
                MessageBox.Show(string.Format("The definition for the '{0}' component could not be written to the definition file.", s), "Component Definition Not Recorded", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            };
        }

        /// <summary>
        /// Attaches every UI handler. Most handlers copy the control value into _component or the
        /// selected member right away and enable Apply, so Cancel only avoids writing; it does not
        /// undo in-memory edits.
        /// </summary>
        private void SetupEventHandlers()
        {
            // Population waits for Shown. Checking a radio then raises the CheckedChanged handlers
            // attached below, and those bind the member list.
            this.Shown += (s, e) =>
            {
                this.PopulateComponent();
                return;
            };

            this.radProperty.CheckedChanged += (s, e) =>
            {
                this.PropertyCheckedChanged();
                return;
            };

            this.radMethod.CheckedChanged += (s, e) =>
            {
                this.MethodCheckedChanged();
                return;
            };

            // Reloads the editor fields and the grid for the newly selected property or method.
            this.cbPropMethSelection.SelectedIndexChanged += (s, e) =>
            {
                this.PropertyMethodSelectionChanged();
                return;
            };

            this.btnCancel.Click += (s, e) =>
            {
                // A Yes answer closes with Cancel. Anything written earlier by Apply stays in the
                // definition file.
                if (MessageBox.Show("Are you sure you want to cancel? Any changes made will be lost!", "Confirm Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                return;
            };

            // OK closes only when validation passes and the write succeeds. Otherwise the dialog
            // stays open with the edits intact.
            this.btnOK.Click += (s, e) =>
            {
                if (!this.ValidateComponent())
                {
                    return;
                }

                if (this.SaveComponentDefinition())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                return;
            };

            // The alias and description go into the model on every text change. Setting Text from
            // code, as PopulateComponent does, also raises this when the value differs, which
            // enables Apply.
            this.txtAlias.TextChanged += (s, e) =>
            {
                _component.Alias = this.txtAlias.Text;
                this.btnApply.Enabled = true;
                return;
            };

            this.txtDescription.TextChanged += (s, e) =>
            {
                _component.Description = this.txtDescription.Text;
                this.btnApply.Enabled = true;
                return;
            };

            // Changes are stored only while a property is selected. When
            // PropertyMethodSelectionChanged loads a property, setting Checked raises this and
            // writes the same value back.
            this.chkPropCanRead.CheckedChanged += (s, e) =>
            {
                if (_selectedProperty != null)
                {
                    _selectedProperty.CanRead = this.chkPropCanRead.Checked;
                    this.btnApply.Enabled = true;
                }
                return;
            };

            this.chkPropCanWrite.CheckedChanged += (s, e) =>
            {
                if (_selectedProperty != null)
                {
                    _selectedProperty.CanWrite = this.chkPropCanWrite.Checked;
                    this.btnApply.Enabled = true;
                }
                return;
            };

            // The enum flag goes to the property or to the method, depending on which radio is
            // checked.
            this.chkPropMethIsEnum.CheckedChanged += (s, e) =>
            {
                if (this.radProperty.Checked && _selectedProperty != null)
                {
                    _selectedProperty.IsEnum = this.chkPropMethIsEnum.Checked;
                    this.btnApply.Enabled = true;
                }
                else if (this.radMethod.Checked && _selectedMethod != null)
                {
                    _selectedMethod.IsEnum = this.chkPropMethIsEnum.Checked;
                    this.btnApply.Enabled = true;
                }

                return;
            };

            this.cbPropMethDataType.KeyPress += (s, e) =>
            {
                Utilities.FilterDataType(e);
                Utilities.AutoComplete(cbPropMethDataType, e);
                return;
            };

            // A selection change only marks the form dirty. The type is committed to the model
            // when the combo loses focus.
            this.cbPropMethDataType.SelectedIndexChanged += (s, e) =>
            {
                this.btnApply.Enabled = true;
                return;
            };

            // Commits the combo text on leave; empty text leaves the model unchanged. The name is
            // stored as typed. Type.GetType resolves only types the runtime can load, so
            // "System.Int32" resolves, while a COM component name or an unmanaged type name
            // returns null and falls back to typeof(object).
            this.cbPropMethDataType.Leave += (s, e) =>
            {
                string dataType = this.cbPropMethDataType.Text;

                if (!dataType.Equals(string.Empty))
                {
                    if (this.radProperty.Checked && _selectedProperty != null)
                    {
                        _selectedProperty.DataTypeName = dataType;
                        _selectedProperty.DataType = Type.GetType(dataType);

                        if (_selectedProperty.DataType == null)
                        {
                            _selectedProperty.DataType = typeof(object);
                        }
                    }
                    else if (this.radMethod.Checked && _selectedMethod != null)
                    {
                        _selectedMethod.ReturnDataTypeName = dataType;
                        _selectedMethod.ReturnDataType = Type.GetType(dataType);

                        if (_selectedMethod.ReturnDataType == null)
                        {
                            _selectedMethod.ReturnDataType = typeof(object);
                        }
                    }
                }
                return;
            };

            this.cbPropMethSelection.KeyPress += (s, e) =>
            {
                Utilities.AutoComplete(cbPropMethSelection, e);
                return;
            };

            // With a DataError handler attached, the grid no longer shows its default error
            // dialog. Both DataError handlers run; the second one writes the message to the
            // console.
            this.gvPropMethArguments.DataError += (s, e) =>
            {
                return;
            };

            // Column widths are refitted after each cell edit so they follow the new contents.
            this.gvPropMethArguments.CellLeave += (s, e) =>
            {
                gvPropMethArguments.AutoResizeColumns();
                return;
            };

            // Any dirty cell enables Apply. For DLL components, editing the DataTypeName column
            // recomputes ByRef from the definition file. The argument is taken by row index, which
            // works because the grid is bound to the method's Arguments list in the same order.
            // Only _selectedMethod is used, because DLLs edit methods alone.
            this.gvPropMethArguments.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (this.gvPropMethArguments.IsCurrentCellDirty)
                {
                    this.btnApply.Enabled = true;
                }

                if (_component.CompType == ComponentType.DLL)
                {
                    if (this.gvPropMethArguments.CurrentCell.ColumnIndex == this.gvPropMethArguments.Columns["DataTypeName"].Index)
                    {
                        Argument arg = _selectedMethod.Arguments[this.gvPropMethArguments.CurrentCell.RowIndex];
                        arg.ByRef = DllUtilities.IsUnmanagedDataTypeByRef(_xmlDefinitionFile, arg.DataTypeName); 
                    }
                }
                return;
            };

            this.gvPropMethArguments.CellValidating += (s, e) =>
            {
                return;
            };

            this.gvPropMethArguments.DataError += (s, e) =>
            {
                Console.WriteLine("Argument Exception -> {0}", e.Exception.Message);
                return;
            };

            // Unbinds both sources, adds a placeholder member and rebinds through the
            // CheckedChanged routine. The member is then selected by name; Find returns the first
            // item with the placeholder name. Setting SelectedItem raises
            // PropertyMethodSelectionChanged, which sets _selectedProperty or _selectedMethod
            // before the tree node is added from it.
            this.btnPropMethNew.Click += (s, e) =>
            {
                _argSource.DataSource = null;
                _propMethSource.DataSource = null;

                if (this.radProperty.Checked)
                {
                    string propertyName = ManualWizard._newProperty;
                    // New properties start as both readable and writable, so they pass the "Can
                    // Read or Can Write" check.
                    _component.Properties.Add(new Property { Name = propertyName, CanRead = true, CanWrite = true });
                    this.PropertyCheckedChanged();
                    this.cbPropMethSelection.SelectedItem = this._component.Properties.Find(prop => prop.Name == propertyName);
                    this.AddPropertyToComponentTree(this._selectedProperty);
                }
                else
                {
                    string methodName = ManualWizard._newMethod;
                    _component.Methods.Add(new Method { Name = methodName });
                    this.MethodCheckedChanged();
                    this.cbPropMethSelection.SelectedItem = this._component.Methods.Find(meth => meth.Name == methodName);
                    this.AddMethodToComponentTree(this._selectedMethod);
                }

                this.SetPropMethStates();
                this.txtPropMethName.Focus();
                this.btnApply.Enabled = true;
                return;
            };

            // Needs a selected property or method; the button is enabled only while the grid is,
            // and the grid follows the selection. The new name is "arg" plus the count plus one,
            // so with two arguments it is "arg3". The type defaults to the first entry of
            // _dataTypes. After rebinding, the Name cell of the last row is opened for editing.
            this.btnPropMethNewArgument.Click += (s, e) =>
            {
                if (this.radProperty.Checked)
                {
                    _argSource.DataSource = null;

                    _selectedProperty.Arguments.Add(
                        new Argument
                        {
                            Name = string.Format("arg{0}", (_selectedProperty.Arguments.Count + 1)),
                            DataTypeName = _dataTypes[0]
                        });
                    this.SetupArgumentsGrid(_selectedProperty.Arguments, false);
                }
                else
                {
                    _argSource.DataSource = null;
                    _selectedMethod.Arguments.Add(
                        new Argument
                        {
                            Name = string.Format("arg{0}", (_selectedMethod.Arguments.Count + 1)),
                            DataTypeName = _dataTypes[0]
                        });
                    this.SetupArgumentsGrid(_selectedMethod.Arguments, false);
                }

                this.SetArgumentStates();
                this.gvPropMethArguments.CurrentCell = this.gvPropMethArguments.Rows[this.gvPropMethArguments.RowCount - 1].Cells["Name"];
                this.gvPropMethArguments.BeginEdit(true);
                this.btnApply.Enabled = true;
                return;
            };

            // The current row index addresses the same position in the bound Arguments list.
            // Button states are refreshed even when the user declines the deletion.
            this.btnPropMethDeleteArgument.Click += (s, e) =>
            {
                if (this.gvPropMethArguments.CurrentRow != null)
                {
                    if (MessageBox.Show(string.Format("Are you sure you want to delete the argument '{0}'?", this.gvPropMethArguments.CurrentRow.Cells["Name"].Value), "Confirm Delete Argument", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        int rowToDelete = this.gvPropMethArguments.CurrentRow.Index;

                        if (this.radProperty.Checked)
                        {
                            _argSource.DataSource = null;
                            _selectedProperty.Arguments.RemoveAt(rowToDelete);
                            this.SetupArgumentsGrid(_selectedProperty.Arguments, false);
                        }
                        else
                        {
                            _argSource.DataSource = null;
                            _selectedMethod.Arguments.RemoveAt(rowToDelete);
                            this.SetupArgumentsGrid(_selectedMethod.Arguments, false);
                        }
                    }
                }

                this.SetArgumentStates();
                this.btnApply.Enabled = true;
                return;
            };

            // Removes the selected member and rebinds through the CheckedChanged routine, which
            // selects the first remaining item, or none. The tree is then redrawn in full.
            this.btnPropMethDelete.Click += (s, e) =>
            {
                if (this.cbPropMethSelection.SelectedItem != null)
                {
                    string entityType = this.radProperty.Checked ? "Property" : "Method";
                    string name = this.cbPropMethSelection.Text;

                    if (MessageBox.Show(string.Format("Are you sure you want to delete the '{1}' {0}?", entityType.ToLower(), name), string.Format("Confirm Delete {0}", entityType), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        _argSource.DataSource = null;
                        _propMethSource.DataSource = null;

                        if (this.radProperty.Checked)
                        {
                            _component.Properties.Remove(_selectedProperty);
                            this.PropertyCheckedChanged();
                        }
                        else
                        {
                            _component.Methods.Remove(_selectedMethod);
                            this.MethodCheckedChanged();
                        }

                        this.DrawComponentTree();
                    }
                }

                this.SetPropMethStates();
                this.btnApply.Enabled = true;
                return;
            };

            // Renames on leave, using the combo text as the old name. The flag below amounts to a
            // case-insensitive equality. "Voltage" to "voltage" skips the conflict checks, which
            // would otherwise match the item itself, while "Voltage" to "Current" is checked
            // against both lists. Properties and methods share one name space. After storing the
            // name, the list is rebound and the item is reselected case-insensitively.
            this.txtPropMethName.Leave += (s, e) =>
            {
                string oldName = this.cbPropMethSelection.Text;
                string newName = this.txtPropMethName.Text;
                bool sameOrDifferentCase = ((!oldName.Equals(newName) & oldName.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase)) | oldName.Equals(newName));

                if (this.radProperty.Checked)
                {
                    if (!sameOrDifferentCase)
                    {
                        if (PropertyExists(newName))
                        {
                            MessageBox.Show(string.Format("A definition for the property '{0}' already exists.", newName), "Property Name Conflict", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.txtPropMethName.Focus();
                            return;
                        }

                        if (MethodExists(newName))
                        {
                            MessageBox.Show(string.Format("There is already a method named '{0}'. You cannot define a property with the same name as an existing method.", newName), "Property Name Conflict", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.txtPropMethName.Focus();
                            return;
                        }
                    }

                    _selectedProperty.Name = newName;
                    _propMethSource.DataSource = null;
                    this.PropertyCheckedChanged();
                    this.cbPropMethSelection.SelectedItem = this._component.Properties.Find(prop => prop.Name.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase));
                    this.btnApply.Enabled = true;
                }
                else
                {
                    if (!sameOrDifferentCase)
                    {
                        if (MethodExists(newName))
                        {
                            MessageBox.Show(string.Format("A definition for the method '{0}' already exists.", newName), "Method Name Conflict", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.txtPropMethName.Focus();
                            return;
                        }

                        if (PropertyExists(newName))
                        {
                            MessageBox.Show(string.Format("There is already a property named '{0}'. You cannot define a method with the same name as an existing property.", newName), "Method Name Conflict", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.txtPropMethName.Focus();
                            return;
                        }
                    }

                    _selectedMethod.Name = newName;
                    _propMethSource.DataSource = null;
                    this.MethodCheckedChanged();
                    this.cbPropMethSelection.SelectedItem = this._component.Methods.Find(meth => meth.Name.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase));
                    this.btnApply.Enabled = true;
                }

                this.DrawComponentTree(newName);
                return;
            };

            // The name can be edited only while the box is not read-only, which is the case for a
            // new COM placeholder until the first successful Apply. A name already defined for
            // this component type triggers a warning in ComponentExists and sends focus back to
            // the box.
            this.txtComponentName.Leave += (s, e) =>
            {
                if (!this.txtComponentName.ReadOnly)
                {
                    if (this.ComponentExists(this.txtComponentName.Text))
                    {
                        this.txtComponentName.Focus();
                        return;
                    }
                    else
                    {
                        _component.Name = this.txtComponentName.Text;
                        this.DrawComponentTree(_component.Name);
                    }
                }
                return;
            };

            this.txtComponentName.KeyPress += (s, e) =>
            {
                this.btnApply.Enabled = true;
                return;
            };

            this.txtPropMethName.KeyPress += (s, e) =>
            {
                return;
            };

            // Picks the library file. The file name becomes the component name and the folder
            // becomes Path. A library already defined is refused. After a successful pick, Browse
            // is disabled, so the file is chosen only once, and the user may import its exports
            // right away.
            this.btnBrowse.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.CheckFileExists = true;
                    ofd.CheckPathExists = true;
                    ofd.DefaultExt = "dll";
                    ofd.FileName = "*.dll";
                    ofd.Filter = "Win32 DLL Files (*.dll)|*.dll";
                    ofd.FilterIndex = 0;
                    ofd.InitialDirectory = Environment.SpecialFolder.SystemX86.ToString();
                    ofd.Multiselect = false;
                    ofd.Title = "Select Win32 DLL Library File";
                    ofd.ValidateNames = true;

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        if (ComponentExists(Path.GetFileName(ofd.FileName)))
                        {
                            this.btnBrowse.Focus();
                            return;
                        }
                        else
                        {
                            _component.Name = Path.GetFileName(ofd.FileName);
                            _component.Path = System.IO.Path.GetDirectoryName(ofd.FileName);
                            this.txtComponentName.Text = _component.Name;
                            this.DrawComponentTree(_component.Name);
                            this.btnBrowse.Enabled = false;
                            this.btnApply.Enabled = true;

                            if (MessageBox.Show("Do you want to get the exported function names from this library?", "Get Exported Function Names", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                this.GetExportedFunctionNames(Path.Combine(_component.Path, _component.Name));
                            }

                            this.SetGetExportedFuncButtonState();
                        }
                    }
                }
                return;
            };

            // Reads exports from the stored folder and file name, and prompts for the file if it
            // is not found there.
            this.btnGetExportedFunctions.Click += (s, e) =>
            {
                this.GetExportedFunctionNames(Path.Combine(_component.Path, _component.Name));
                return;
            };

            // After a successful write, the name box becomes read-only so the saved component
            // keeps its name. Apply stays off until the next edit.
            this.btnApply.Click += (s, e) =>
            {
                if (this.ValidateComponent())
                {
                    if (this.SaveComponentDefinition())
                    {
                        this.btnApply.Enabled = false;
                        this.txtComponentName.ReadOnly = true;
                    }
                }
                return;
            };

            // Opens the struct picker first; Cancel there ends the flow. If the struct editor
            // closes with OK, the data type list is reloaded so the struct names offered can
            // change.
            this.btnDefineStructs.Click += (s, e) =>
            {
                SelectStruct dlg = new SelectStruct(_xmlDefinitionFile);
                dlg.ShowDialog();

                if (dlg.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                DefineStruct ds = new DefineStruct(_xmlDefinitionFile, dlg.SelectedStruct, true);
                ds.ShowDialog();

                if (ds.DialogResult == DialogResult.OK)
                {
                    this.ReloadWin32DataTypes();
                }
                return;
            };
        }

        /// <summary>
        /// Reshapes the form for a DLL: the alias is hidden, the name comes only from Browse, the
        /// radios are hidden so only functions are edited, and the enum flag is hidden. The export
        /// button takes the radios' place. The name box is widened up to the Browse button; with
        /// lefts 6 and 429 its width becomes 423. Browse is enabled only for the new-library
        /// placeholder.
        /// </summary>
        private void SetupWin32Controls()
        {
            this.btnBrowse.Enabled = _component.Name.Equals(_newLibrary, System.StringComparison.CurrentCultureIgnoreCase);
            this.lblComponentAlias.Visible = false;
            this.txtAlias.Visible = false;
            this.lblComponentName.Text = "Library file name";
            this.btnBrowse.Visible = true;
            this.txtComponentName.Width = this.btnBrowse.Left - this.txtComponentName.Left;
            this.txtComponentName.ReadOnly = true;
            this.radProperty.Visible = false;
            this.radMethod.Visible = false;
            this.btnGetExportedFunctions.Left = this.radProperty.Left;
            this.btnGetExportedFunctions.Visible = true;
            this.btnDefineStructs.Visible = true;
            this.chkPropMethIsEnum.Visible = false;
            this.SetGetExportedFuncButtonState();
       }

        /// <summary>
        /// Exports can be read only after a real file name has replaced a placeholder, since every
        /// placeholder starts with "&lt;".
        /// </summary>
        private void SetGetExportedFuncButtonState()
        {
            this.btnGetExportedFunctions.Enabled = !_component.Name.StartsWith("<");
        }

        /// <summary>
        /// Unbinds both data type sources before replacing the list, then sorts and rebinds it. The
        /// forced grid refresh rebuilds every data type cell so it lists the new names, and the
        /// combo is pointed back at the current member's type.
        /// </summary>
        private void ReloadWin32DataTypes()
        {
            _dataTypeSource.DataSource = null;
            _argDataTypeSource.DataSource = null;
            _dataTypes = DllUtilities.GetUnmanagedDataTypes(true, _xmlDefinitionFile);
            _dataTypes.Sort();
            _dataTypeSource.DataSource = _dataTypes;
            _argDataTypeSource.DataSource = _dataTypes;

            if (this.radProperty.Checked)
            {
                if (_selectedProperty != null)
                {
                    this.SetupArgumentsGrid(_selectedProperty.Arguments, true);
                    this.cbPropMethDataType.SelectedItem = _selectedProperty.DataTypeName;
                }
            }
            else
            {
                if (_selectedMethod != null)
                {
                    this.SetupArgumentsGrid(_selectedMethod.Arguments, true);
                    this.cbPropMethDataType.SelectedItem = _selectedMethod.ReturnDataTypeName;
                }
            }
        }

        /// <summary>
        /// Completes the COM type list so ValidateComponent's Contains check accepts existing
        /// definitions. Names of all COM components in the file are added as types, and then any
        /// non-"System." type used by this component's properties, methods or arguments. Contains
        /// keeps duplicates out.
        /// </summary>
        private void AddCustomDataTypes()
        {
            // Add in any custom defined datatypes from other COM definitions
            List<Component> components = Component.GetAllComponents(_xmlDefinitionFile, ComponentType.COM);

            if (components != null)
            {
                foreach (Component component in components)
                {
                    if (!_dataTypes.Contains(component.Name))
                    {
                        _dataTypes.Add(component.Name);
                    }
                }
            }

            foreach (Property property in _component.Properties)
            {
                if (!property.DataTypeName.StartsWith("System."))
                {
                    if (!_dataTypes.Contains(property.DataTypeName))
                    {
                        _dataTypes.Add(property.DataTypeName);
                    }
                }

                foreach (Argument argument in property.Arguments)
                {
                    if (!argument.DataTypeName.StartsWith("System."))
                    {
                        if (!_dataTypes.Contains(argument.DataTypeName))
                        {
                            _dataTypes.Add(argument.DataTypeName);
                        }
                    }
                }
            }

            foreach (Method method in _component.Methods)
            {
                if (!method.ReturnDataTypeName.StartsWith("System."))
                {
                    if (!_dataTypes.Contains(method.ReturnDataTypeName))
                    {
                        _dataTypes.Add(method.ReturnDataTypeName);
                    }
                }

                foreach (Argument argument in method.Arguments)
                {
                    if (!argument.DataTypeName.StartsWith("System."))
                    {
                        if (!_dataTypes.Contains(argument.DataTypeName))
                        {
                            _dataTypes.Add(argument.DataTypeName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when loading failed. Only the new COM placeholder leaves the name editable;
        /// the DLL placeholder has a different name, so it stays read-only as SetupWin32Controls
        /// set it. The Properties radio is chosen when visible, and the Methods radio otherwise,
        /// which is the DLL case. Either check binds the member list through its handler.
        /// </summary>
        private void PopulateComponent()
        {
            if (_component == null)
            {
                return;
            }

            if (!_component.Name.Equals(_newComponent, System.StringComparison.CurrentCultureIgnoreCase))
            {
                this.txtComponentName.ReadOnly = true;
            }
            this.txtComponentName.Text = _component.Name;
            this.txtAlias.Text = _component.Alias;
            this.txtDescription.Text = _component.Description;

            if (this.radProperty.Visible)
            {
                this.radProperty.Checked = true;
            }
            else
            {
                this.radMethod.Checked = true;
            }

            this.DrawComponentTree();
        }

        /// <summary>
        /// An empty key draws the tree without selecting a node.
        /// </summary>
        private void DrawComponentTree()
        {
            this.DrawComponentTree(string.Empty);
        }

        /// <summary>
        /// Rebuilds the whole tree from the model. Member nodes are keyed by name so Find can
        /// locate them. DLLs get a single "Functions" group and no Properties group. A match for
        /// selectedKey is searched among the root's descendants; its ancestors are expanded and it
        /// is selected. The tree is then expanded in full.
        /// </summary>
        private void DrawComponentTree(string selectedKey)
        {
            this.tvComponent.Nodes.Clear();
            _rootNode = this.tvComponent.Nodes.Add(_component.Name);
            _rootNode.Expand();

            if (_component.CompType != ComponentType.DLL)
            {
                _propertiesNode = _rootNode.Nodes.Add("Properties");

                foreach (Property prop in _component.Properties)
                {
                    _propertiesNode.Nodes.Add(prop.Name, prop.Name);
                }

                _methodsNode = _rootNode.Nodes.Add("Methods");
            }
            else
            {
                _methodsNode = _rootNode.Nodes.Add("Functions");
            }

            foreach (Method method in _component.Methods)
            {
                _methodsNode.Nodes.Add(method.Name, method.Name);
            }

            if (!selectedKey.Equals(string.Empty))
            {
                TreeNode[] nodes = _rootNode.Nodes.Find(selectedKey, true);

                if (nodes.Length > 0)
                {
                    for (TreeNode node = nodes[0]; node.Parent != null; node = node.Parent)
                    {
                        node.Parent.Expand();
                    }

                    tvComponent.SelectedNode = nodes[0];
                }
            }

            this.tvComponent.ExpandAll();
        }

        /// <summary>
        /// Adds one method node under the methods group without redrawing, and selects it.
        /// </summary>
        private void AddMethodToComponentTree(Method method)
        {
            _methodsNode.Expand();
            TreeNode node = _methodsNode.Nodes.Add(method.Name, method.Name);
            this.tvComponent.SelectedNode = node;
        }

        /// <summary>
        /// Adds one property node without redrawing. _propertiesNode exists only for non-DLL trees.
        /// </summary>
        private void AddPropertyToComponentTree(Property property)
        {
            _propertiesNode.Expand();
            TreeNode node = _propertiesNode.Nodes.Add(property.Name, property.Name);
            this.tvComponent.SelectedNode = node;
        }

        /// <summary>
        /// Node removal goes by key, which is the member's name at the time the tree was drawn.
        /// </summary>
        private void RemoveMethodFromComponentTree(Method method)
        {
            _methodsNode.Nodes.RemoveByKey(method.Name);
        }

        private void RemovePropertyFromComponentTree(Property property)
        {
            _propertiesNode.Nodes.RemoveByKey(property.Name);
        }

        private void ClearArgumentsGrid()
        {
            _argSource.DataSource = null;
        }

        /// <summary>
        /// Binds the grid to the given argument list; a null list leaves the current binding in
        /// place. The columns are generated from Argument's public properties and looked up by
        /// property name, so renaming those properties breaks this method. Data type cells are
        /// replaced with combo cells over _argDataTypeSource only when they are not combo cells
        /// already, or when forced after a type reload. DLL grids show IsArray and hide ByRef,
        /// IsOptional and IsEnum; COM grids do the opposite.
        /// </summary>
        private void SetupArgumentsGrid(List<Argument> arguments, bool forceDataTypeRefresh)
        {
            if (arguments == null)
            {
                return;
            }

            _argSource.DataSource = arguments;

            this.gvPropMethArguments.AllowUserToResizeColumns = true;
            this.gvPropMethArguments.AllowUserToAddRows = false;
            this.gvPropMethArguments.AllowUserToDeleteRows = false;
            this.gvPropMethArguments.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.gvPropMethArguments.Columns["Name"].ReadOnly = false;
            this.gvPropMethArguments.Columns["Name"].DisplayIndex = 0;

            for (int row = 0; row < gvPropMethArguments.RowCount; row++)
            {
                if ((gvPropMethArguments[gvPropMethArguments.Columns["DataTypeName"].Index, row].GetType() != typeof(DataGridViewComboBoxCell)) | forceDataTypeRefresh)
                {
                    DataGridViewComboBoxCell cboCell = new DataGridViewComboBoxCell();
                    cboCell.DataSource = _argDataTypeSource;
                    cboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                    cboCell.DisplayStyleForCurrentCellOnly = true;
                    this.gvPropMethArguments[gvPropMethArguments.Columns["DataTypeName"].Index, row] = cboCell;
                }
            }

            this.gvPropMethArguments.Columns["DataTypeName"].ReadOnly = false;
            this.gvPropMethArguments.Columns["DataTypeName"].HeaderText = "Data Type";
            this.gvPropMethArguments.Columns["DataTypeName"].DisplayIndex = 1;
            this.gvPropMethArguments.Columns["DataTypeName"].Visible = true;
            this.gvPropMethArguments.Columns["ByRef"].ReadOnly = false;
            this.gvPropMethArguments.Columns["ByRef"].HeaderText = "By Ref";
            this.gvPropMethArguments.Columns["ByRef"].Resizable = DataGridViewTriState.False;
            this.gvPropMethArguments.Columns["ByRef"].DisplayIndex = 2;
            this.gvPropMethArguments.Columns["ByRef"].Visible = (_component.CompType == ComponentType.DLL) ? false : true;
            this.gvPropMethArguments.Columns["IsOptional"].ReadOnly = false;
            this.gvPropMethArguments.Columns["IsOptional"].HeaderText = "Opt";
            this.gvPropMethArguments.Columns["IsOptional"].Resizable = DataGridViewTriState.False;
            this.gvPropMethArguments.Columns["IsOptional"].DisplayIndex = 3;
            this.gvPropMethArguments.Columns["IsOptional"].Visible = (_component.CompType == ComponentType.DLL) ? false : true;
            this.gvPropMethArguments.Columns["IsEnum"].ReadOnly = false;
            this.gvPropMethArguments.Columns["IsEnum"].HeaderText = "Enum";
            this.gvPropMethArguments.Columns["IsEnum"].Resizable = DataGridViewTriState.False;
            this.gvPropMethArguments.Columns["IsEnum"].DisplayIndex = 4;
            this.gvPropMethArguments.Columns["IsEnum"].Visible = (_component.CompType == ComponentType.DLL) ? false : true;
            this.gvPropMethArguments.Columns["IsArray"].ReadOnly = false;
            this.gvPropMethArguments.Columns["IsArray"].HeaderText = "Array";
            this.gvPropMethArguments.Columns["IsArray"].Resizable = DataGridViewTriState.False;
            this.gvPropMethArguments.Columns["IsArray"].DisplayIndex = 5;
            this.gvPropMethArguments.Columns["IsArray"].Visible = (_component.CompType == ComponentType.DLL) ? true : false; 
            this.gvPropMethArguments.Columns["DataType"].Visible = false;
            this.gvPropMethArguments.Columns["Value"].Visible = false;
            this.gvPropMethArguments.Columns["Position"].Visible = false;
            this.gvPropMethArguments.Refresh();
        }

        /// <summary>
        /// Writes the whole component. OK closing and Apply resetting both depend on the returned
        /// success.
        /// </summary>
        private bool SaveComponentDefinition()
        {
            return _component.WriteComponent(_xmlDefinitionFile);
        }

        /// <summary>
        /// Delete needs an enabled grid with at least one row and a current row.
        /// </summary>
        private void SetArgumentStates()
        {
            this.btnPropMethNewArgument.Enabled = this.gvPropMethArguments.Enabled;
            this.btnPropMethDeleteArgument.Enabled = this.gvPropMethArguments.Enabled && this.gvPropMethArguments.RowCount > 0 && this.gvPropMethArguments.CurrentRow != null;
        }

        /// <summary>
        /// Enables or disables the component fields by whether a component was loaded, then updates
        /// the member editor to match.
        /// </summary>
        private void SetComponentStates()
        {
            bool hasComponent = (_component != null);
            this.lblComponentName.Enabled = hasComponent;
            this.txtComponentName.Enabled = hasComponent;
            this.lblComponentAlias.Enabled = hasComponent;
            this.txtAlias.Enabled = hasComponent;
            this.lblComponentDescription.Enabled = hasComponent;
            this.txtDescription.Enabled = hasComponent;
            this.radProperty.Enabled = hasComponent;
            this.radMethod.Enabled = hasComponent;
            this.SetPropMethStates();
        }

        /// <summary>
        /// With nothing selected, the editor fields are cleared and disabled. New stays available
        /// whenever a component exists, so the first member can still be added to an empty list.
        /// </summary>
        private void SetPropMethStates()
        {
            bool selected = (this.cbPropMethSelection.SelectedItem != null);

            if (!selected)
            {
                this.cbPropMethSelection.Text = string.Empty;
                this.txtPropMethName.Text = string.Empty;
                this.cbPropMethDataType.SelectedItem = null;
                this.chkPropCanRead.Checked = false;
                this.chkPropCanWrite.Checked = false;
                this.chkPropMethIsEnum.Checked = false;
            }

            this.lblPropMethSelect.Enabled = selected;
            this.cbPropMethSelection.Enabled = selected;
            this.btnPropMethNew.Enabled = (_component != null);
            this.btnPropMethDelete.Enabled = selected;
            this.lblPropMethName.Enabled = selected;
            this.txtPropMethName.Enabled = selected;
            this.lblPropMethDataType.Enabled = selected;
            this.cbPropMethDataType.Enabled = selected;
            this.chkPropCanRead.Enabled = selected;
            this.chkPropCanWrite.Enabled = selected;
            this.chkPropMethIsEnum.Enabled = selected; 
            this.lblPropMethArguments.Enabled = selected;
            this.gvPropMethArguments.Enabled = selected;
            this.SetArgumentStates();
        }

        /// <summary>
        /// Case-insensitive, so "Voltage" and "VOLTAGE" count as the same property.
        /// </summary>
        private bool PropertyExists(string newName)
        {
            foreach (Property property in _component.Properties)
            {
                if (property.Name.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive, so "Init" and "init" count as the same method.
        /// </summary>
        private bool MethodExists(string newName)
        {
            foreach (Method method in _component.Methods)
            {
                if (method.Name.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// COM names must pass ValidateComNetName; DLL names skip that check. The file lookup runs
        /// only when the name has changed beyond letter case.
        /// </summary>
        private bool ValidateComponentName()
        {
            string oldName = _component.Name;
            string newName = this.txtComponentName.Text;

            if ((_component.CompType != ComponentType.DLL) && (!Utilities.ValidateComNetName(newName)))
            {
                MessageBox.Show(string.Format("The component name '{0}' is invalid. Enter a valid component name.", newName), "Invalid Component Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (!oldName.Equals(newName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                if (Component.ComponentExists(_xmlDefinitionFile, _component.CompType, newName))
                {
                    MessageBox.Show(string.Format("A definition for '{0}' already exists. If you want to modify the existing definition for this component, close this dialog and launch the Wizard again, selecting the option to modify an existing component.", newName), "Component Definition Exists", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gathers every issue into one list for a single dialog. Only component-name problems set
        /// errorFound and block saving. Member problems are listed, and the user's choice in the
        /// dialog decides whether to continue. Argument positions are renumbered from zero in list
        /// order as a side effect, even when validation fails; arguments a, b and c get 0, 1 and 2.
        /// </summary>
        private bool ValidateComponent()
        {
            List<string> errors = new List<string>();
            int position = 0;
            bool errorFound = false;

            #region Component Name Validation
            if (_component.CompType == ComponentType.DLL)
            {
                if (!Utilities.ValidateDllName(_component.Name))
                {
                    errors.Add(string.Format("Component '{0}': Library name must be a valid path/file name", _component.Name));
                    errorFound = true;
                }
            }
            else
            {
                if (!Utilities.ValidateComNetName(_component.Name))
                {
                    errors.Add(string.Format("Component '{0}': Name cannot be blank and must begin with an alpha character", _component.Name));
                    errorFound = true;
                }
            }
            #endregion

            #region Properties Validation
            foreach (Property property in _component.Properties)
            {
                if (!Utilities.ValidateName(property.Name))
                {
                    errors.Add(string.Format(" - Property '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", property.Name));
                }

                if (!_dataTypes.Contains(property.DataTypeName))
                {
                    errors.Add(string.Format(" - Property '{0}': Data type not defined", property.Name));
                }

                if (!Utilities.ValidateDataType(property.DataTypeName))
                {
                    errors.Add(string.Format(" - Property '{0}': Invalid data type", property.Name));
                }

                // Fails only when both flags are clear.
                if (!property.CanRead & !property.CanWrite)
                {
                    errors.Add(string.Format(" - Property '{0}': Either Can Read or Can Write option must be selected", property.Name));
                }

                position = 0;

                foreach (Argument argument in property.Arguments)
                {
                    argument.Position = position++;

                    if (!Utilities.ValidateName(argument.Name))
                    {
                        errors.Add(string.Format("   - Argument '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", argument.Name));
                    }

                    if (!_dataTypes.Contains(argument.DataTypeName))
                    {
                        errors.Add(string.Format(" - Argument '{0}': Data type not defined", argument.Name));
                    }

                    if (!Utilities.ValidateDataType(argument.DataTypeName))
                    {
                        errors.Add(string.Format("   - Argument '{0}': Invalid data type", argument.Name));
                    }
               }
            }
            #endregion

            #region Methods Validation
            foreach (Method method in _component.Methods)
            {
                if (!Utilities.ValidateName(method.Name))
                {
                    errors.Add(string.Format(" - Method '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", method.Name));
                }

                if (!_dataTypes.Contains(method.ReturnDataTypeName))
                {
                    errors.Add(string.Format(" - Method '{0}': Return data type not defined", method.Name));
                }

                if (!Utilities.ValidateDataType(method.ReturnDataTypeName))
                {
                    errors.Add(string.Format(" - Method '{0}': Invalid return data type", method.Name));
                }

                position = 0;

                foreach (Argument argument in method.Arguments)
                {
                    argument.Position = position++;

                    if (!Utilities.ValidateName(argument.Name))
                    {
                        errors.Add(string.Format("   - Argument '{0}': Name cannot be blank and must begin with an alpha character and spaces are not allowed", argument.Name));
                    }

                    if (!_dataTypes.Contains(argument.DataTypeName))
                    {
                        errors.Add(string.Format(" - Argument '{0}': Data type not defined", argument.Name));
                    }

                    if (!Utilities.ValidateDataType(argument.DataTypeName))
                    {
                        errors.Add(string.Format("   - Argument '{0}': Invalid data type", argument.Name));
                    }
                }
            }
            #endregion

            // The header message is set only for blocking errors. The third argument is true when
            // only member issues were found.
            if (errors.Count > 0)
            {
                string message = string.Empty;

                if (errorFound)
                {
                    message = "The following validation issues were detected. One or more of these issues must be resolved before the component definition can be written to the definition file.";
                }
                ValidationIssues ci = new ValidationIssues(errors, message, !errorFound);
                ci.ShowDialog();

                // Blocking errors always fail. Otherwise the result follows the dialog, and Cancel
                // fails.
                if (errorFound || ci.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills the method list from a DLL's export table. If the file is missing, the user may
        /// locate it, but the chosen path must contain the expected file name, so choosing
        /// "C:\\lib\\meter.dll" for "meter.dll" passes. Exceptions from the native call, such as a
        /// missing ParseWin32.dll, are reported and end the method.
        /// </summary>
        private void GetExportedFunctionNames(string fileName)
        {
            StringBuilder functions = new StringBuilder(ManualWizard.dllFunctionBufferSize);
            int count = 0;
            bool success = false;

            // Test to see if the file exists given the absolute path name
            // Open a dialog to allow the user to locate and select a DLL file 
            // if it doesn't exist where expected
            if (!File.Exists(fileName))
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.CheckFileExists = true;
                    ofd.CheckPathExists = true;
                    ofd.DefaultExt = "dll";
                    ofd.FileName = Path.GetFileName(fileName);
                    ofd.Filter = "Win32 DLL Files (*.dll)|*.dll";
                    ofd.FilterIndex = 0;
                    ofd.InitialDirectory = Path.GetDirectoryName(fileName);
                    ofd.Multiselect = false;
                    ofd.Title = "Select Win32 DLL Library File";
                    ofd.ValidateNames = true;

                    if (ofd.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    if (!ofd.FileName.Contains(Path.GetFileName(fileName)))
                    {
                        MessageBox.Show(string.Format("The selected file '{0}' does not match the expected file '{1}'.", Path.GetFileName(ofd.FileName), Path.GetFileName(fileName)), "File Mismatch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    fileName = ofd.FileName;
                }
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The StringBuilder capacity is passed as the buffer size.
                success = ManualWizard.GetDLLFileExports(fileName, out count, functions, functions.Capacity);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("An exception was thrown while attempting to read the exported function names from the Win32 DLL file '{0}'.\n\n{1}.", this.txtComponentName.Text, Utilities.GetFullExceptionMessage(e)), "Unexpected Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            if (success)
            {
                Cursor.Current = Cursors.WaitCursor;

                char[] delimiters = new char[] { ';' };

                // Empty entries are dropped, so "Init;Read;;Close" yields three names.
                List<string> functionList = functions.ToString().Split(delimiters, StringSplitOptions.RemoveEmptyEntries).ToList();

                int mangledCount = 0;
                int duplicatesExcluded = 0;

                // Names that fail ValidateName are counted as mangled and skipped. Names already
                // in the method list are counted as duplicates, using an exact case-sensitive
                // match, and are not added again.
                foreach (string item in functionList)
                {
                    if (Utilities.ValidateName(item))
                    {
                        if (_component.Methods.Find(meth => meth.Name == item) == null)
                        {
                            _component.Methods.Add(new Method() {Name = item });
                        }
                        else
                        {
                            duplicatesExcluded++;
                        }
                    }
                    else
                    {
                        mangledCount++;
                    }
                }

                Cursor.Current = Cursors.Default;

                string mangled = (mangledCount > 0) ? string.Format("{0} function names have been excluded because the names were mangled.", mangledCount) : string.Empty;
                string duplicates = (duplicatesExcluded > 0) ? string.Format("{0} function names were ignored because they already exist in the current definition.", duplicatesExcluded) : string.Empty;

                // The total reported is the native count, not the number of names added.
                MessageBox.Show(string.Format("A total of {0} exported function names were successfully read from the Win32 DLL file '{1}'. {2} {3}", count, this.txtComponentName.Text, mangled, duplicates), "Get Exported Functions Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The tree is redrawn, the method list rebound and its first entry selected, so
                // the editor shows imported functions at once.
                this.DrawComponentTree();
                this._propMethSource.DataSource = null;
                this._propMethSource.DataSource = _component.Methods;
                if (_component.Methods.Count > 0)
                {
                    cbPropMethSelection.SelectedItem = _component.Methods[0];
                }
                this.PropertyMethodSelectionChanged();
                this.SetPropMethStates();
                this.txtPropMethName.Focus();
            }
            else
            {
                MessageBox.Show(string.Format("Unable to read the exported function names from the Win32 DLL file '{0}'.", this.txtComponentName.Text), "Get Exported Function Names Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Finds the member whose name equals the combo text, case-sensitively, and copies its
        /// values into the editor. Setting those controls raises their handlers, which write the
        /// same values back. Empty text only clears the grid.
        /// </summary>
        void PropertyMethodSelectionChanged()
        {
            if (!this.cbPropMethSelection.Text.Equals(string.Empty))
            {
                if (this.radProperty.Checked)
                {
                    _selectedProperty = _component.Properties.Find(prop => prop.Name == this.cbPropMethSelection.Text);

                    if (_selectedProperty != null)
                    {
                        this.txtPropMethName.Text = _selectedProperty.Name;


                        if (!_selectedProperty.DataTypeName.Equals(string.Empty))
                        {
                            this.cbPropMethDataType.SelectedItem = _selectedProperty.DataTypeName;
                        }
                        else
                        {
                            this.cbPropMethDataType.SelectedItem = null;
                        }

                        this.chkPropCanRead.Checked = _selectedProperty.CanRead;
                        this.chkPropCanWrite.Checked = _selectedProperty.CanWrite;
                        this.chkPropMethIsEnum.Checked = _selectedProperty.IsEnum;
                        this.SetupArgumentsGrid(_selectedProperty.Arguments, false);
                    }
                }
                else
                {
                    _selectedMethod = _component.Methods.Find(meth => meth.Name == cbPropMethSelection.Text);

                    if (_selectedMethod != null)
                    {
                        this.txtPropMethName.Text = _selectedMethod.Name;

                        if (!_selectedMethod.ReturnDataTypeName.Equals(string.Empty))
                        {
                            this.cbPropMethDataType.SelectedItem = _selectedMethod.ReturnDataTypeName;
                        }
                        else
                        {
                            this.cbPropMethDataType.SelectedItem = null;
                        }

                        this.chkPropMethIsEnum.Checked = _selectedMethod.IsEnum;
                        this.SetupArgumentsGrid(_selectedMethod.Arguments, false);
                    }
                }

                this.SetArgumentStates();
            }
            else
            {
                this.ClearArgumentsGrid();
            }
        }

        /// <summary>
        /// Binds the property list and resets the index to -1 before choosing 0. This raises
        /// SelectedIndexChanged even when the index was already 0, so the editor reloads from the
        /// new list.
        /// </summary>
        private void PropertyCheckedChanged()
        {
            if (this.radProperty.Checked)
            {
                _selectedMethod = null;
                this.lblPropMethSelect.Text = "Select a property";
                this.lblPropMethName.Text = "Property name";
                this.lblPropMethDataType.Text = "Property data type";
                _propMethSource.DataSource = _component.Properties;
                this.cbPropMethSelection.SelectedIndex = -1;

                if (this.cbPropMethSelection.Items.Count > 0)
                {
                    this.cbPropMethSelection.SelectedIndex = 0;
                }

                this.chkPropCanRead.Visible = true;
                this.chkPropCanWrite.Visible = true;
                this.SetPropMethStates();
            }
        }

        /// <summary>
        /// Binds the method list. COM labels say "method" and other types say "function". The index
        /// goes to -1 and then to 0 so the editor always reloads.
        /// </summary>
        private void MethodCheckedChanged()
        {
            if (this.radMethod.Checked)
            {
                _selectedProperty = null;

                if (_component.CompType == ComponentType.COM)
                {
                    this.lblPropMethSelect.Text = "Select a method";
                    this.lblPropMethName.Text = "Method name";
                    this.lblPropMethDataType.Text = "Method return data type";
                }
                else
                {
                    this.lblPropMethSelect.Text = "Select a function";
                    this.lblPropMethName.Text = "Function name";
                    this.lblPropMethDataType.Text = "Function return data type";
                }

                _propMethSource.DataSource = _component.Methods;
                this.cbPropMethSelection.SelectedIndex = -1;

                if (this.cbPropMethSelection.Items.Count > 0)
                {
                    this.cbPropMethSelection.SelectedIndex = 0;
                }

                this.chkPropCanRead.Visible = false;
                this.chkPropCanWrite.Visible = false;
                this.SetPropMethStates();
            }
        }

        /// <summary>
        /// An empty name creates a placeholder. COM components can be created and show a
        /// registration warning; DLL ones cannot be created. An empty name with any other type
        /// leaves _component null, and a failed lookup of a named component does as well; the
        /// constructor then takes its error path.
        /// </summary>
        private void GetComponent(ComponentType type, string name)
        {
            if (name.Equals(string.Empty))
            {
                // create a new Component
                switch (type)
                {
                    case ComponentType.COM:
                        _component = new Component { Name = ManualWizard._newComponent, CanCreate = true, CompType = type };
                        this.ShowWarningLabel("WARNING: COM components must be properly installed and registered on the computer running the MET/CAL procedure!!");
                        break;
                    case ComponentType.DLL:
                        _component = new Component { Name = _newLibrary, CanCreate = false, CompType = type };
                        break;
                }
            }
            else
            {
                _component = Component.GetComponent(_xmlDefinitionFile, type, name);
            }
        }

        /// <summary>
        /// The warning label stays hidden unless this is called.
        /// </summary>
        private void ShowWarningLabel(string message)
        {
            this.lblWarning.Text = message;
            this.lblWarning.Visible = true;
        }

        /// <summary>
        /// Looks up a definition of the same component type under the given name and warns with
        /// type-specific instructions if one exists. The caller keeps focus on the input when this
        /// returns true.
        /// </summary>
        private bool ComponentExists(string name)
        {
            Component component = Component.GetComponent(_xmlDefinitionFile, _component.CompType, name);

            if (component != null)
            {
                string instructions = string.Empty;

                if (_component.CompType == ComponentType.COM)
                { 
                    instructions = "Enter a unique name for this component.";
                }

                if (_component.CompType == ComponentType.DLL)
                {
                    instructions = "Select another DLL to define.";
                }
                
                MessageBox.Show(string.Format("There is already a definition for '{0}' in the definition file. {1}", name, instructions), "Component Definition Exists", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            return false;
        }
    }
}
