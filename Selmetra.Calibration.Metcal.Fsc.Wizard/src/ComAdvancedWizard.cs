using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Form which presents the user with the data types of selected properties and methods and allows them to invoke the selected
    /// method or property to make Advanced COM components.
    /// </summary>
    public partial class ComAdvancedWizard : Form
    {
        #region Private Fields

        /// <summary>
        /// Instance information for the base COM component.
        /// </summary>
        private object _baseComponentInstance;
        /// <summary>
        /// Name of the base COM component.
        /// </summary>
        private string _baseComponentName = string.Empty;
        /// <summary>
        /// List of properties of the selected component.
        /// </summary>
        private List<Property> _properties;
        /// <summary>
        /// List of methods of the selected component.
        /// </summary>
        private List<Method> _methods;
        /// <summary>
        /// Name of the definition file being written.
        /// </summary>
        private string _xmlDefinitionFile = string.Empty;

        /// <summary>
        /// Binding source to dynamically change the list in the properties/methods list based on 
        /// the selected component.
        /// </summary>
        private BindingSource _propMethSource = new BindingSource();

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Class constructor used for the Standalone component nodes which do not have any base components associated with them.
        /// </summary>
        /// <param name="xmlFilename">Name of the definition file being written.</param>
        /// <param name="componentName">Name of the base COM component.</param>
        /// <param name="componentInstance">Instance information for the base COM component.</param>
        /// <param name="failedComponents"> List of undefined COM components.</param>
        public ComAdvancedWizard(string xmlFilename, string componentName, object componentInstance, List<string> failedComponents)
        {
            // Handlers are attached before the data source and the first tree node are set, so
            // AddComponentToTree's selection raises AfterSelect and fills the property and method
            // lists during construction.
            InitializeComponent();

            SetupEventHandlers();

            _xmlDefinitionFile = xmlFilename;

            foreach (string item in failedComponents)
            {
                // The list box is sorted, so these names appear in alphabetical order, not in the
                // order passed in.
                lbFailed.Items.Add(item);
            }

            cboPropertyMethodName.DataSource = _propMethSource;

            AddComponentToTree(componentName, componentInstance, null);
            UpdateStatus(string.Empty);
        }

        #endregion Constructors

        #region Public Fields

        /// <summary>
        /// List of items which still exist in the undefined component list.
        /// </summary>
        public List<string> OutstandingItems = new List<string>();

        #endregion Public Fields

        #region Private Methods

        /// <summary>
        /// Subscribes to event handlers.
        /// </summary>
        private void SetupEventHandlers()
        {
            // The combo box is a DropDownList, so typing cannot enter free text and only moves the
            // selection through AutoComplete.
            cboPropertyMethodName.KeyPress += delegate(object s, KeyPressEventArgs e)
            {
                Utilities.AutoComplete(cboPropertyMethodName, e);
            };

            radMethod.CheckedChanged += delegate(object s, EventArgs e)
            {
                // CheckedChanged fires for both the radio button being cleared and the one being
                // set; only the newly checked one refreshes the list, so the list is filled once.
                if (radMethod.Checked)
                {
                    // User wants to view the methods:
                    btnInvoke.Text = "Invoke Method";
                    PopulatePropertyMethodList();
                }
            };

            radProperty.CheckedChanged += delegate(object s, EventArgs e)
            {
                if (radProperty.Checked)
                {
                    // User wants to view the properties.
                    btnInvoke.Text = "Invoke Property";
                    PopulatePropertyMethodList();
                }
            };

            tvwComponents.AfterSelect += delegate(object s, TreeViewEventArgs e)
            {
                SelectComponent();
            };

            // Closing copies whatever still sits in the undefined list into OutstandingItems for
            // the caller, including the "<successfully created all components>" marker if every
            // component was written.
            btnClose.Click += delegate(object s, EventArgs e)
                {
                    foreach (object item in lbFailed.Items)
                    {
                        OutstandingItems.Add(item.ToString());
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                };

            cboPropertyMethodName.SelectedIndexChanged += delegate(object s, EventArgs e)
                {
                    SelectPropertyMethod();
                };

            btnInvoke.Click += delegate(object s, EventArgs e)
            {
                // Which invoke runs is decided by the radio state, not by the button text.
                if (radProperty.Checked)
                {
                    InvokeProperty();
                }
                else if (radMethod.Checked)
                {
                    InvokeMethod();
                }

                UpdateStatus(string.Empty);
            };
        }

        /// <summary>
        /// Updates the status label with a custom message.
        /// </summary>
        /// <param name="message">text that describes the current status of an operation</param>
        private void UpdateStatus(string message)
        {
            lblStatus.Text = message;
            lblStatus.Refresh();
        }

        /// <summary>
        /// Builds a list of the available property/methods or properties depending on the current state of the
        /// property/method list.
        /// </summary>
        private void PopulatePropertyMethodList()
        {
            btnInvoke.Enabled = false;
            txtSelectedDataType.Text = string.Empty;
            // The data source is cleared first so the binding source rebinds, and the combo box
            // shows the new list even when the same list object is set again.
            _propMethSource.DataSource = null;
            cboPropertyMethodName.Text = string.Empty;

            if (radProperty.Checked)
            {
                _propMethSource.DataSource = _properties;
                // When the chosen list is empty the code switches to the other radio button. That
                // raises CheckedChanged and calls this method again, and the button just emptied
                // is disabled, so the switch cannot bounce back.
                if (cboPropertyMethodName.Items.Count <= 0)
                {
                    cboPropertyMethodName.ForeColor = Color.Red;
                    radProperty.Enabled = false;
                    if (radMethod.Enabled)
                    {
                        radMethod.Checked = true;
                    }
                }
                else
                {
                    cboPropertyMethodName.ForeColor = SystemColors.WindowText;
                    radProperty.Enabled = true;
                }
            }
            else
            {
                _propMethSource.DataSource = _methods;
                if (cboPropertyMethodName.Items.Count <= 0)
                {
                    cboPropertyMethodName.ForeColor = Color.Red;
                    radMethod.Enabled = false;
                    if (radProperty.Enabled)
                    {
                        radProperty.Checked = true;
                    }
                }
                else
                {
                    cboPropertyMethodName.ForeColor = SystemColors.WindowText;
                    radMethod.Enabled = true;
                }
            }

            // Setting -1 before 0 makes SelectedIndexChanged fire even when index 0 was already
            // selected, so the data type box and the Invoke button are updated for the new list.
            cboPropertyMethodName.SelectedIndex = -1;
            if (cboPropertyMethodName.Items.Count > 0)
            {
                cboPropertyMethodName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles the changing of the selected property/method from the property/method list.
        /// </summary>
        private void SelectPropertyMethod()
        {
            // Nothing happens when no item is selected, so the Invoke button stays disabled after
            // PopulatePropertyMethodList.
            if (cboPropertyMethodName.SelectedIndex >= 0)
            {
                // Entries beginning with "<" are placeholder entries, not members, and cannot be
                // invoked.
                if (cboPropertyMethodName.Text.StartsWith("<"))
                {
                    btnInvoke.Enabled = false;
                    lblDataTypeWarning.Visible = true;
                    return;
                }

                if (radProperty.Checked)
                {
                    Property property = _properties.Find(
                        delegate(Property prop)
                        {
                            return prop.Name == cboPropertyMethodName.Text;
                        });

                    if (property != null)
                    {
                        txtSelectedDataType.Text = property.DataTypeName;
                    }
                    else
                    {
                        txtSelectedDataType.Text = "<property not found>";
                    }
                }
                else
                {
                    Method method = _methods.Find(
                        delegate(Method meth)
                        {
                            return meth.Name == cboPropertyMethodName.Text;
                        });

                    if (method != null)
                    {
                        txtSelectedDataType.Text = method.ReturnDataTypeName;
                    }
                    else
                    {
                        txtSelectedDataType.Text = "<method not found>";
                    }
                }

                // Only types that may be COM components can be invoked: "System.Object" is allowed
                // because it can wrap one, and every other "System." type, such as
                // "System.String", is refused.
                if (txtSelectedDataType.Text.StartsWith("<") ||
                    (txtSelectedDataType.Text.StartsWith("System.") && !txtSelectedDataType.Text.Equals("System.Object")))
                {
                    btnInvoke.Enabled = false;
                    txtSelectedDataType.ForeColor = Color.Red;
                    lblDataTypeWarning.Visible = true;
                }
                else
                {
                    btnInvoke.Enabled = true;
                    lblDataTypeWarning.Visible =  false;
                    txtSelectedDataType.ForeColor = SystemColors.WindowText;
                }
            }
        }

        /// <summary>
        /// Records the change in the selected item and updates the property/method list.
        /// </summary>
        private void SelectComponent()
        {
            // The lookup walks from the clicked node up to the root and stops at the first node
            // whose component is already in the definition file; that node becomes the selection
            // and the base component.
            cboPropertyMethodName.Text = string.Empty;

            System.Windows.Forms.TreeNode node = tvwComponents.SelectedNode;

            do
            {
                if (Component.IsDefined(_xmlDefinitionFile, ComponentType.COM, node.Text))
                {
                    // Setting SelectedNode to another node raises AfterSelect again, and that call
                    // stops at the same node, so the walk settles after one extra pass.
                    tvwComponents.SelectedNode = node;
                    _baseComponentName = node.Text;
                    _baseComponentInstance = node.Tag;
                    break;
                }
                node = node.Parent;
            } while (node != null);

            // If no node on the path is defined, all controls are disabled and the selection is
            // cleared; the base name and instance still hold the previous component.
            if (node == null)
            {
                radProperty.Enabled = false;
                radMethod.Enabled = false;
                cboPropertyMethodName.Enabled = false;
                btnInvoke.Enabled = false;
                tvwComponents.SelectedNode = null;
                return;
            }

            _properties = Component.GetAllProperties(_xmlDefinitionFile, ComponentType.COM, _baseComponentName);
            _properties.Sort();

            // Items are removed from the end backwards so RemoveAt does not move items that have
            // not been checked yet.
            for (int index = _properties.Count - 1; index >= 0; index--)
            {
                // remove the properties that are write only.
                if (_properties[index].CanRead == false)
                {
                    _properties.RemoveAt(index);
                }
            }

            _methods = Component.GetAllMethods(_xmlDefinitionFile, ComponentType.COM, _baseComponentName);
            _methods.Sort();

            for (int index = _methods.Count - 1; index >= 0; index--)
            {
                // remove the methods that have no return type.
                if (_methods[index].ReturnDataTypeName.Equals("System.Void", StringComparison.CurrentCultureIgnoreCase))
                {
                    _methods.RemoveAt(index);
                }
            }

            radProperty.Enabled = _properties.Count > 0;
            radMethod.Enabled = _methods.Count > 0;

            cboPropertyMethodName.Enabled = radProperty.Enabled || radMethod.Enabled;

            // Both buttons are cleared first so that checking one always raises CheckedChanged and
            // refills the list, even if it was already checked.
            radProperty.Checked = false;
            radMethod.Checked = false;

            if (radProperty.Enabled)
            {
                radProperty.Checked = true;
            }
            else
            {
                radMethod.Checked = true;
            }
        }

        /// <summary>
        /// Adds a new component to the component tree.
        /// </summary>
        /// <param name="name">Name of the component.</param>
        /// <param name="instance">Instance information for the component.</param>
        /// <param name="parent">tree node to which the compnent is being added.</param>
        private void AddComponentToTree(string name, object instance, TreeNode parent)
        {
            // The node key is the component name, so the handlers can find the node later with
            // Nodes.Find. Selecting it raises AfterSelect and loads its members.
            TreeNode node = parent == null ? tvwComponents.Nodes.Add(name, name) : parent.Nodes.Add(name, name);
            node.Tag = instance;
            tvwComponents.SelectedNode = node;
        }

        /// <summary>
        /// Invokes the selected method of the selected component.
        /// </summary>
        private void InvokeMethod()
        {
            // Build the return data type.
            Method method = _methods.Find(
                delegate(Method meth)
                {
                    return meth.Name == cboPropertyMethodName.Text;
                });

            if (method == null)
            {
                MessageBox.Show(
                    string.Format("The method '{0}' was not found.", cboPropertyMethodName.Text),
                    "Method Not Found",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            // An unresolved return type is treated as object before the argument values are
            // gathered.
            if (method.ReturnDataType == null)
            {
                method.ReturnDataType = typeof(object);
            }

            // Get the argument values.
            string arguments = ComUtilities.GetArbitraryArgumentValues(_baseComponentName, method.Name, method.ReturnDataType, method.Arguments, true, false, false);

            // A null result means the argument values are not usable; an empty string is still
            // passed on as "no arguments".
            if (arguments == null)
            {
                MessageBox.Show(
                    "Arguments were not properly configured.",
                    "Invalid Arguments",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            object componentInstance = null;

            // The call counts as a success only if it reports success and also returns an
            // instance.
            if (ComUtilities.HandleMethodByInvokeMember(_xmlDefinitionFile, _baseComponentInstance, _baseComponentName, 
                                                        method.Name, arguments, ref componentInstance) && componentInstance != null)
            {
                string typeName = method.ReturnDataTypeName;
                MessageBox.Show(
                    string.Format("Successfully created the '{0}' component.", typeName),
                    "COM Component Created",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                // The undefined list is checked before the "System.Object" case, because that case
                // replaces typeName with the name the user enters.
                bool itemExists = IsItemInFailedList(typeName);

                // A "System.Object" result is renamed by the user, and that name is written to the
                // definition file as the member's return type. The new component is then always
                // written to the file instead of only being added to the tree.
                if (typeName.Equals("System.Object"))
                {
                    // Resolve the return type to a real COM component.
                    // User will have opportunity to resubmit invoke to create the child component.
                    typeName = GetNewComponentName(method.Name, typeName);
                    Component.ReplaceMethodReturnDataType(_xmlDefinitionFile, ComponentType.COM, _baseComponentName, method.Name, typeName);
                    itemExists = true;
                }

                if (itemExists)
                {
                    AddComponentToDefinitionFile(componentInstance, typeName);
                }
                else
                {
                    // A type already defined is only added to the tree under the current node so
                    // the user can go on through it; nothing is written to the file.
                    AddComponentToTree(typeName, componentInstance, tvwComponents.SelectedNode);
                }
            }
            else
            {
                if (MessageBox.Show(
                    string.Format("The Wizard was unable to invoke the '{0}' method of the '{1}' component. Would you like to see more details?", method.Name, _baseComponentName),
                    "Invoke Method Failed",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    MessageBox.Show(
                        ComUtilities.LastErrorMessage,
                        "Exception Details",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Asks the user for a unique name for the component.
        /// </summary>
        /// <param name="name">suggested name of the component (usually the method/property name).</param>
        /// <param name="typeName">data type of the component being added.</param>
        /// <returns>unique name entered by the user.</returns>
        private string GetNewComponentName(string name, string typeName)
        {
            GetComponentName getComponentName = new GetComponentName(_baseComponentName, name, typeName, true);
            // The name is read after the dialog closes, whatever button the user clicked.
            getComponentName.ShowDialog();
            return getComponentName.ComponentName;
        }

        /// <summary>
        /// Invokes the selected property of the selected component.
        /// </summary>
        private void InvokeProperty()
        {
            Property property = _properties.Find(
                delegate(Property prop)
                {
                    return prop.Name == cboPropertyMethodName.Text;
                });

            if (property == null)
            {
                MessageBox.Show(
                    string.Format("The property '{0}' was not found.", cboPropertyMethodName.Text),
                    "Property Not Found",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            if (property.DataType == null)
            {
                property.DataType = typeof(object);
            }

            // Get the argument values.
            string arguments = ComUtilities.GetArbitraryArgumentValues(_baseComponentName, property.Name, property.DataType, property.Arguments, true, false, true);

            if (arguments == null)
            {
                MessageBox.Show(
                    "Arguments were not properly configured.",
                    "Invalid Arguments",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            object componentInstance = null;

            // CanRead is always true here, because write-only properties were removed in
            // SelectComponent.
            if (ComUtilities.HandlePropertyByInvokeMember(_xmlDefinitionFile, _baseComponentInstance, _baseComponentName,
                                                          property.Name, arguments, property.CanRead, ref componentInstance) && componentInstance != null)
            {
                string typeName = property.DataTypeName;
                MessageBox.Show(
                    string.Format("Successfully created the '{0}' component.", typeName),
                    "COM Component Created",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                bool itemExists = IsItemInFailedList(typeName);

                if (typeName.Equals("System.Object"))
                {
                    // Resolve the return type to a real COM component.
                    // User will have opportunity to resubmit invoke to create the child component.
                    typeName = GetNewComponentName(property.Name, typeName);
                    Component.ReplacePropertyDataType(_xmlDefinitionFile, ComponentType.COM, _baseComponentName, property.Name, typeName);
                    itemExists = true;
                }

                if (itemExists)
                {
                    AddComponentToDefinitionFile(componentInstance, typeName);
                }
                else
                {
                    AddComponentToTree(typeName, componentInstance, tvwComponents.SelectedNode);
                }
            }
            else
            {
                if (MessageBox.Show(
                    string.Format("The Wizard was unable to invoke the '{0}' property of the '{1}' component. Would you like to see more details?", property.Name, _baseComponentName), 
                    "Invoke Property Failed",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    MessageBox.Show(
                        ComUtilities.LastErrorMessage, 
                        "Exception Details", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Launches processing for creation of advanced component definition in the definition file.
        /// </summary>
        /// <param name="comp">component instance to check for additional properties/methods</param>
        /// <param name="typeName">component data type name--used to build the component instance name</param>
        private void AddComponentToDefinitionFile(object comp, string typeName)
        {
            Cursor.Current = Cursors.WaitCursor;

            // subscribe to event handlers
            ComUtilities.WriteCOMComponentFailed += new WriteCOMComponentFailedEventHandler(ComUtilities_WriteCOMComponentFailed);
            ComUtilities.WriteCOMComponentSuccess += new WriteCOMComponentSuccessEventHandler(ComUtilities_WriteCOMComponentSuccess);
            ComUtilities.ProcessCOMComponent += new ProcessCOMComponentEventHandler(ComUtilities_ProcessCOMComponent);

            try
            {
                ComUtilities.WriteCOMInfoToDefinitionFile(_xmlDefinitionFile, comp, typeName, string.Empty, true, true, true, true, _baseComponentName, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format("An exception was thrown while attempting to write the definition of the component '{0}' to the definition file.\n\n{1}.", typeName, Utilities.GetFullExceptionMessage(ex)),
                     "Unexpected Error Occurred",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // un-subscribe from event handlers.
                ComUtilities.WriteCOMComponentFailed -= new WriteCOMComponentFailedEventHandler(ComUtilities_WriteCOMComponentFailed);
                ComUtilities.WriteCOMComponentSuccess -= new WriteCOMComponentSuccessEventHandler(ComUtilities_WriteCOMComponentSuccess);
                ComUtilities.ProcessCOMComponent -= new ProcessCOMComponentEventHandler(ComUtilities_ProcessCOMComponent);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks to see if the item is in the undefined list.
        /// </summary>
        /// <param name="name">Name of the component to check.</param>
        /// <returns>True if the item is in the undefined list, otherwise false.</returns>
        private bool IsItemInFailedList(string name)
        {
            for (int index = 0; index < lbFailed.Items.Count; index++)
            {
                if (name.Equals(lbFailed.Items[index].ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        #region Event Handlers

        /// <summary>
        /// Handles the change of status event from the COM utility class.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">MessageEventArgs object</param>
        private void ComUtilities_ProcessCOMComponent(object sender, ProcessComponentEventArgs e)
        {
            UpdateStatus(e.Message);
        }

        /// <summary>
        /// Handles successful completion of creation of a component by the COM utility class.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">WriteComponentEventArgs object</param>
        private void ComUtilities_WriteCOMComponentSuccess(object sender, WriteComponentEventArgs e)
        {
            // These handlers assume the sender is a Component; any other sender throws an
            // InvalidCastException.
            Component component = (Component)sender;

            MessageBox.Show(
                string.Format("The definition for the component '{0}' has been successfully written to the definition file.", component.Name),
                "Component Definition Recorded",
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);

            // When the last undefined name is removed, a green marker entry is added so the list
            // is never shown empty.
            if (lbFailed.Items.Contains(component.Name))
            {
                lbFailed.Items.Remove(component.Name);

                if (lbFailed.Items.Count <= 0)
                {
                    lbFailed.Items.Add("<successfully created all components>");
                    lbFailed.ForeColor = Color.Green;
                }
            }

            // The parent node is found by its key, which is the component name set in
            // AddComponentToTree; if no node matches, the component is still written to the file
            // but is not added to the tree.
            TreeNode[] foundNodes = tvwComponents.Nodes.Find(e.ParentName, true);

            if (foundNodes.Length > 0)
            {
                AddComponentToTree(component.Name, e.Instance, foundNodes[0]);
            }

            UpdateStatus(string.Format("Successfully defined the '{0}' component!", component.Name));
        }

        /// <summary>
        /// Handles unsuccessful completion of creation of a component by the COM utility class.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">WriteComponentEventArgs object</param>
        private void ComUtilities_WriteCOMComponentFailed(object sender, WriteComponentEventArgs e)
        {
            Component component = (Component)sender;

            // A failed component is added only once, so a repeated failure does not list it twice.
            if (!lbFailed.Items.Contains(component.Name))
            {
                lbFailed.Items.Add(component.Name);
            }

            UpdateStatus(string.Format("Unable to define the '{0}' component!", component.Name));
        }
        #endregion Event Handlers 

        #endregion Private Methods
    }
}
