/*
 * Runs a wizard dialog that registers a chosen COM component and the related components it reaches
 * in an XML definition file. The private _step counter selects which of three overlapping panels
 * is shown, and DoNextStep and DoPreviousStep move it between the constants below. Construction
 * starts a short timer whose tick fills the component list, so discovery runs after the form is
 * displayed. Pressing Next on the selection step creates an instance, writes its definition, and
 * collects the names reported by ComUtilities write events into success and failure lists bound to
 * the result list boxes. Remaining failures can be handed to the advanced wizard, which returns
 * the items that are still outstanding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard {
    public partial class ComWizard : Form {
        /// <summary>
        /// Holds one of the four step constants below; it only changes together with the matching
        /// panel's visibility.
        /// </summary>
        private int _step;
        /// <summary>
        /// The COM instance created for the selected component; it is kept after a successful write
        /// so the advanced wizard can reuse it.
        /// </summary>
        private object _componentInstance;
        /// <summary>
        /// Component names reported as written; filled by the write event handlers and shown
        /// through _addedComponentsSource.
        /// </summary>
        private List<string> _addedComponents = new List<string>();
        /// <summary>
        /// Component names reported as failed; the handlers keep each name in only one of the two
        /// lists.
        /// </summary>
        private List<string> _failedComponents = new List<string>();

        private BindingSource _addedComponentsSource = new BindingSource();
        private BindingSource _failedComponentsSource = new BindingSource();
        private BindingSource _registeredComponentsSource = new BindingSource();

        /// <summary>
        /// ComponentName of the last selected registered component, passed on to the advanced
        /// wizard.
        /// </summary>
        private string _componentName = string.Empty;
        private string _xmlDefinitionFile = string.Empty;

        const int _initializingStep = 0;
        const int _selectComponentStep = 1;
        const int _successfulResultsStep = 2;
        const int _failedResultsStep = 3;

        public ComWizard(string xmlDefinitionFile) {
            InitializeComponent();

            SetupEventHandlers();

            lbSuccess.DataSource = _addedComponentsSource;
            lbFailed.DataSource = _failedComponentsSource;
            cboFriendlyName.DataSource = _registeredComponentsSource;

            _xmlDefinitionFile = xmlDefinitionFile;

            // DoNextStep from the initializing step only arms the timer and shows the selection
            // panel, so the constructor returns before discovery runs.
            _step = _initializingStep;
            DoNextStep();
        }

        private void SetupEventHandlers() {
            // The handler disables the timer at once, so discovery runs once per form.
            timInitialize.Tick += (s, e) => DiscoverRegisteredCOMComponents();
            btnBack.Click += (s, e) => DoPreviousStep();
            btnNext.Click += (s, e) => DoNextStep();
            btnAdvanced.Click += (s, e) => ShowAdvancedComWizardDialog();

            cboFriendlyName.KeyPress += (s, e) => Utilities.AutoComplete(cboFriendlyName, e);
            cboFriendlyName.SelectedIndexChanged += (s, e) => COMComponentSelected();

            btnCancel.Click += (s, e) => {
                if (MessageBox.Show("Are you sure you want to cancel?", "Confirm Cancel",
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            };
        }

        private void COMComponentSelected() {
            // Next stays disabled until a component is selected; an empty combo text, as during
            // loading, keeps it off.
            btnNext.Enabled = !cboFriendlyName.Text.Equals(string.Empty);
        }

        private void ShowAdvancedComWizardDialog() {
            // The advanced wizard receives the current failure list and returns whatever it still
            // could not define.
            var cawForm =
                new ComAdvancedWizard(_xmlDefinitionFile, _componentName, _componentInstance, _failedComponents);
            cawForm.ShowDialog();

            // Clearing the data source before assigning the returned list makes the binding source
            // rebind to that list, whether or not it is the same object.
            _failedComponentsSource.DataSource = null;
            _failedComponents = cawForm.OutstandingItems;
            _failedComponentsSource.DataSource = _failedComponents;

            // If the first listed item starts with "<", the list turns green, the failures are
            // cleared so Finish closes without asking, and Advanced is disabled; otherwise the
            // list is shown in red.
            if (!lbFailed.Items[0].ToString().StartsWith("<")) {
                lbFailed.ForeColor = System.Drawing.Color.Red;
            } else {
                lbFailed.ForeColor = System.Drawing.Color.Green;
                _failedComponents.Clear();
                btnAdvanced.Enabled = false;
            }
        }

        private void DiscoverRegisteredCOMComponents() {
            timInitialize.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;

            try {
                // Progress handlers are attached only for the duration of this call and detached
                // in finally, so later discovery events from ComUtilities do not reach this form.
                ComUtilities.DiscoveryProgress += ComUtilities_DiscoveryProgress;
                ComUtilities.DiscoveryComplete += ComUtilities_DiscoveryComplete;

                // Components already cached from an earlier discovery are reused, and only the
                // count is reported; discovery runs only when the cache is empty.
                if (ComUtilities.Components.Count > 0) {
                    UpdateStatus(string.Format("{0} components found", ComUtilities.Components.Count));
                } else {
                    ComUtilities.DiscoverRegisteredCOMObjects();
                }

            } finally {
                ComUtilities.DiscoveryProgress -= ComUtilities_DiscoveryProgress;
                ComUtilities.DiscoveryComplete -= ComUtilities_DiscoveryComplete;

                // Bound in finally so the combo box is filled and Cancel re-enabled even if
                // discovery throws.
                _registeredComponentsSource.DataSource = ComUtilities.Components;

                COMComponentSelected();

                btnCancel.Enabled = true;

                Cursor.Current = Cursors.Default;
            }
        }

        private void DoPreviousStep() {
            // Each case shows the previous panel, restores the non-final button states and
            // decrements _step; the selection and initializing steps have no previous step and do
            // nothing.
            switch (_step) {
                case _failedResultsStep:
                    pnlSeccessfulResultsStep.Visible = true;
                    pnlFailedResultsStep.Visible = false;
                    pnlSeccessfulResultsStep.BringToFront();

                    UndoSetupForLastStep();

                    _step--;

                    break;
                case _successfulResultsStep:
                    pnlSelectComponentStep.Visible = true;
                    pnlSeccessfulResultsStep.Visible = false;
                    pnlSelectComponentStep.BringToFront();

                    UndoSetupForLastStep();

                    _step--;
                    break;
            }
        }

        private void DoNextStep() {
            switch (_step) {
                case _initializingStep:
                    // A 100 ms interval lets the form paint before the tick starts the blocking
                    // discovery; Next and Cancel stay disabled until discovery finishes.
                    timInitialize.Interval = 100;
                    timInitialize.Enabled = true;
                    pnlSeccessfulResultsStep.Visible = false;
                    pnlFailedResultsStep.Visible = false;
                    pnlSelectComponentStep.Visible = true;
                    pnlSelectComponentStep.BringToFront();
                    btnNext.Enabled = false;
                    btnCancel.Enabled = false;

                    _step++;
                    break;
                case _selectComponentStep:
                    // On failure or refusal the wizard stays on the selection step so the user can
                    // pick another component.
                    if (DefineSelectedComponent()) {
                        PopulateResults();
                        pnlSelectComponentStep.Visible = false;
                        pnlSeccessfulResultsStep.Visible = true;
                        pnlSeccessfulResultsStep.BringToFront();

                        // With no failures the success panel is the final page, so Next becomes
                        // Finish here rather than on the next press.
                        if (_failedComponents.Count == 0) {
                            SetupForLastStep();
                        }

                        _step++;
                    }

                    break;
                case _successfulResultsStep:
                    pnlSeccessfulResultsStep.Visible = false;
                    // The failure page is shown only when failures remain; otherwise pressing
                    // Finish closes the dialog with OK.
                    if (_failedComponents.Count > 0) {
                        pnlFailedResultsStep.Visible = true;
                        pnlFailedResultsStep.BringToFront();

                        SetupForLastStep();

                        _step++;
                    } else {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    break;
                case _failedResultsStep:
                    // Closes with OK when nothing is outstanding, or when the user answers
                    // anything other than No to the confirmation.
                    if (_failedComponents.Count == 0 ||
                        MessageBox.Show("Are you sure you want to close the Wizard without defining these components?",
                            "Confirm Closing Wizard", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                        DialogResult.No) {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    break;
            }
        }

        private void SetupForLastStep() {
            // Marks the current page as final: Next becomes Finish, and Back and Cancel are
            // disabled.
            btnNext.Text = "Finish";
            btnNext.Enabled = true;
            btnBack.Enabled = false;
            btnCancel.Enabled = false;
        }

        private void UndoSetupForLastStep() {
            btnNext.Text = "Next >";
            btnNext.Enabled = true;
            btnBack.Enabled = false;
            btnCancel.Enabled = true;
        }

        private bool DefineSelectedComponent() {
            // Button states are saved before disabling them all and restored in the outer finally,
            // so every return path, including exceptions, puts them back as they were.
            bool tempbtnNextEnabled = btnNext.Enabled;
            bool tempbtnBackEnabled = btnBack.Enabled;
            bool tempbtnCancelEnabled = btnCancel.Enabled;

            btnNext.Enabled = false;
            btnBack.Enabled = false;
            btnCancel.Enabled = false;

            // Both lists are cleared so results from a previous attempt are not mixed with this
            // one.
            _addedComponents.Clear();
            _failedComponents.Clear();

            try {
                RegisteredComponent regComp = (RegisteredComponent)cboFriendlyName.SelectedItem;
                _componentName = regComp.ComponentName;

                Cursor.Current = Cursors.WaitCursor;
                _componentInstance = ComUtilities.CreateInstance(regComp.ComponentName);

                UpdateStatus(string.Empty);

                Cursor.Current = Cursors.Default;

                // A null instance is treated as creation failure; the user can view
                // ComUtilities.LastErrorMessage, and the step does not advance.
                if (_componentInstance == null) {
                    if (MessageBox.Show(
                            string.Format("The Wizard was unable to create an instance of the '{0}' component. " +
                                          "This component may not be properly registered on this computer or it may not be a creatable " +
                                          "component. Would you like to see more details?", regComp.ComponentName),
                            "Create Instance Failed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                        DialogResult.Yes) {
                        MessageBox.Show(ComUtilities.LastErrorMessage, "Exception Details", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }

                    return false;
                }

                // Existing definitions are overwritten only if the user does not answer No;
                // answering No returns false without writing.
                if (Component.ComponentExists(_xmlDefinitionFile, ComponentType.COM,
                        regComp.ComponentName) &&
                    MessageBox.Show(
                        "This component is already in the definition file. Do you want to overwrite it?\n\n" +
                        "WARNING: Overwriting this component's definition will cause any manually defined properties or methods to be lost!",
                        "Definition Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                    return false;
                }

                Cursor.Current = Cursors.WaitCursor;

                UpdateStatus("Writing component definition to file...");

                // While the write runs, these handlers collect per-component outcomes and status
                // messages; they are detached in the inner finally even when the write throws.
                ComUtilities.WriteCOMComponentFailed += ComUtilities_WriteCOMComponentFailed;
                ComUtilities.WriteCOMComponentSuccess += ComUtilities_WriteCOMComponentSuccess;
                ComUtilities.ProcessCOMComponent += ComUtilities_ProcessCOMComponent;

                try {
                    ComUtilities.WriteCOMInfoToDefinitionFile(_xmlDefinitionFile, _componentInstance,
                        regComp.ComponentName, regComp.FriendlyName, radCOMPromptToSelectComp.Checked,
                        chkCOMUseProperties.Checked, chkCOMUseMethods.Checked, radCOMPromptForArgs.Checked, "", true);
                } catch (Exception ex) {
                    // Any exception from the write is reported with an optional full message and
                    // returns false, leaving the wizard on the selection step.
                    if (
                        MessageBox.Show(
                                string.Format(
                                    "The Wizard was unable to get the definition of the '{0}' component. " +
                                    "Would you like to see more details?", regComp.ComponentName),
                                "Get Definition Failed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                            DialogResult.Yes) {
                        MessageBox.Show(Utilities.GetFullExceptionMessage(ex), "Exception Details", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }

                    return false;
                } finally {
                    ComUtilities.WriteCOMComponentFailed -= ComUtilities_WriteCOMComponentFailed;
                    ComUtilities.WriteCOMComponentSuccess -= ComUtilities_WriteCOMComponentSuccess;
                    ComUtilities.ProcessCOMComponent -= ComUtilities_ProcessCOMComponent;

                    UpdateStatus(string.Empty);
                    Cursor.Current = Cursors.Default;
                }
            } finally {
                btnNext.Enabled = tempbtnNextEnabled;
                btnBack.Enabled = tempbtnBackEnabled;
                btnCancel.Enabled = tempbtnCancelEnabled;

                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        private void UpdateStatus(string message) {
            lblStatus.Text = message;
            // Refresh repaints the label immediately, since the surrounding work blocks the UI
            // thread and normal painting would not happen until it ends.
            lblStatus.Refresh();
        }

        private void ComUtilities_DiscoveryComplete(object sender, DiscoveryCompleteEventArgs e) {
            UpdateStatus(string.Format("{0} components found", e.Count));
            // Fills the bar before hiding it so it reads as complete if it is shown again.
            pbProgress.Value = pbProgress.Maximum;
            pbProgress.Visible = false;
        }

        private void ComUtilities_DiscoveryProgress(object sender, DiscoveryProgressEventArgs e) {
            // The first progress event sizes the bar from e.Total; later events only move its
            // value.
            if (!pbProgress.Visible) {
                pbProgress.Maximum = e.Total;
                pbProgress.Value = 0;
                pbProgress.Visible = true;
            }

            // The status text is updated every 50 items and on the last one; with a Total of 120
            // it changes at 50, 100 and 120.
            if (e.Count % 50 == 0 || e.Count == e.Total) {
                UpdateStatus(string.Format("{0} components of {1} processed...", e.Count, e.Total));
            }

            pbProgress.Value = e.Count;
        }

        private void ComUtilities_ProcessCOMComponent(object sender, ProcessComponentEventArgs e) {
            UpdateStatus(e.Message);
        }

        private void ComUtilities_WriteCOMComponentSuccess(object sender, EventArgs e) {
            // The sender is cast to Component, whose Name is recorded.
            var comp = (Component)sender;

            // Adds the name once and removes it from the failures, so a later success overrides an
            // earlier failure for the same name.
            if (!_addedComponents.Contains(comp.Name)) {
                _addedComponents.Add(comp.Name);
            }

            _failedComponents.Remove(comp.Name);
        }

        private void ComUtilities_WriteCOMComponentFailed(object sender, EventArgs e) {
            var comp = (Component)sender;

            // Mirrors the success handler: the most recent outcome for a name decides which list
            // holds it.
            if (!_failedComponents.Contains(comp.Name)) {
                _failedComponents.Add(comp.Name);
            }

            _addedComponents.Remove(comp.Name);
        }

        private void PopulateResults() {
            // Binding is done after the write so the list boxes show the lists filled by the write
            // events.
            _failedComponentsSource.DataSource = _failedComponents;
            _addedComponentsSource.DataSource = _addedComponents;
        }
    }
}
