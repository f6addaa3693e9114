/*
 * Runs a three-panel modal wizard that collects a component type (COM or Win32 DLL), automatic or
 * manual definition, and a new or existing definition to edit. The integer _step names the step
 * that the next DoNextStep call will run. DoNextStep builds that step's panel and then increments,
 * while DoPreviousStep decrements and re-shows the earlier panel. Radio-button handlers update the
 * details text and the public properties as the user clicks, so those properties hold the choices
 * when the form closes with OK. Existing definitions are read from the XML definition file only
 * when the user picks "modify", and stay cached until a type radio button is checked again.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class Wizard : Form
    {
        #region Public Properties

        /// <summary>
        /// Starts as the constructor's type. SelectCOMComponent and SelectDLLLibrary overwrite it
        /// whenever their radio button is checked.
        /// </summary>
        public ComponentType SelectedComponentType { get; set; }
        /// <summary>
        /// True until SelectManualGeneration runs. When Next is pressed on panel 2, this flag
        /// decides whether the wizard closes at once.
        /// </summary>
        public bool AutoGenerate { get; set; }
        /// <summary>
        /// Empty means no existing definition is chosen. It is filled from the combo box text and
        /// cleared by choosing New or by resetting the cached list.
        /// </summary>
        public string SelectedComponentName { get; set; }

        #endregion

        #region Constructors and Initialization

        /// <summary>
        /// Sets _step to 0 and runs DoNextStep once, so the form opens on panel 1 with _step
        /// already at 1. The combo box is bound to _componentSource only here; later code just
        /// swaps the source's DataSource.
        /// </summary>
        public Wizard(string xmlDefinitionFile, ComponentType comType)
        {
            InitializeComponent();
            // Handlers must be attached before the first step, because that step checks a type
            // radio button and relies on its handler running.
            SetupEventHandlers();
            _xmlDefinitionFile = xmlDefinitionFile;
            SelectedComponentType = comType;
            AutoGenerate = true;
            SelectedComponentName = string.Empty;
            cbExistingComponents.DataSource = _componentSource;

            lblInstructions.Text = "The MET/CAL Library FSC Wizard is used to create definitions for COM components and Win32-style DLLs for " +
                "use in a MET/CAL procedure. Select the type of component to define from the options below.";

            _step = _initializationStep;
            DoNextStep();
        }

        #endregion

        #region Event Handlers

        private void SetupEventHandlers()
        {
            //  Update the wizard interface when the Next and Back buttons have been clicked
            btnNext.Click += (s, e) =>
            {
                DoNextStep();
            };

            btnBack.Click += (s, e) =>
            {
                DoPreviousStep();
            };

            // The designer also gives this button DialogResult.Cancel and makes it the form's
            // CancelButton, so pressing Escape ends the wizard the same way.
            btnCancel.Click += (s, e) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };

            //  Update the wizard interface when a component type has been selected on Step 1
            radCOM.CheckedChanged += (s, e) =>
            {
                // CheckedChanged fires for both the newly checked and the newly unchecked button,
                // so each handler acts only on the one that became checked. Passing true drops any
                // cached definition list, since it was loaded for the other type.
                if (radCOM.Checked)
                {
                    SelectCOMComponent(true);
                }
            };

            radDLL.CheckedChanged += (s, e) =>
            {
                if (radDLL.Checked)
                {
                    SelectDLLLibrary(true);
                }
            };

            //  Update the wizard interface when a code generation type has been selected on Step 2
            radAutoGenerate.CheckedChanged += (s, e) =>
            {
                if (radAutoGenerate.Checked)
                {
                    SelectAutoGeneration();
                }
            };

            radManualGenerate.CheckedChanged += (s, e) =>
            {
                if (radManualGenerate.Checked)
                {
                    SelectManualGeneration();
                }
            };

            //  Update the wizard interface when a component type has been selected on Step 3
            radNewComponent.CheckedChanged += (s, e) =>
            {
                if (radNewComponent.Checked)
                {
                    SelectNewComponent();
                }
            };

            radExistingComponent.CheckedChanged += (s, e) =>
            {
                if (radExistingComponent.Checked)
                {
                    SelectExistingComponent();
                }
            };

            cbExistingComponents.SelectedIndexChanged += (s, e) =>
             {
                 SelectedComponentName = cbExistingComponents.Text;
             };
        }

        #endregion
 
        #region Step Methods

        /// <summary>
        /// Runs the step named by _step, then advances it. The only exception is the
        /// missing-selection warning on panel 3, which returns before _step++ so the same check
        /// runs on the next click. Trace: with _step 1, Next shows panel 2 and moves to 2; Next
        /// again shows panel 3, or closes when AutoGenerate is set, and moves to 3; a third Next
        /// closes with OK or warns.
        /// </summary>
        private void DoNextStep()
        {
            string componentType = GetSelectedComponentTypeName();

            switch(_step)
            {

                case _initializationStep:  //  Initial screen: Select the desired type of component to define
                    //  Select the default radio button and auto check for code generation
                    switch(SelectedComponentType)
                    {
                        // Setting Checked raises the radio's handler, which writes the details
                        // text and SelectedComponentType and resets the cache. A type other than
                        // COM or DLL leaves both buttons unchecked.
                        case ComponentType.COM:
                            radCOM.Checked = true;
                            break;

                        case ComponentType.DLL:
                            radDLL.Checked = true;
                            break;
                    }

                    //  Hide panels that are not necessary
                    pnlStep1.Visible = true;
                    pnlStep2.Visible = false;
                    pnlStep3.Visible = false;
                    // Back is disabled on panel 1 because DoPreviousStep has no earlier panel to
                    // show.
                    btnBack.Enabled = false;
                    break;


                case _componentSelectionStep: // Select the method to use for defining the selected component
                    //  Settings methods appropriate to the selected component type
                    switch(SelectedComponentType)
                    {
                        case ComponentType.COM:
                            radAutoGenerate.Enabled = true;
                            // The explicit SelectAutoGeneration call covers the case where
                            // radAutoGenerate was already checked. Assigning true again raises no
                            // CheckedChanged, so the details text would otherwise not refresh.
                            if (AutoGenerate)
                            {
                                radAutoGenerate.Checked = true;
                                SelectAutoGeneration();
                            }
                            else
                            {
                                SelectManualGeneration();
                            }

                            break;

                        case ComponentType.DLL:
                            // Automatic generation is COM-only. For a DLL the auto option is
                            // disabled and manual is forced, which also sets AutoGenerate to
                            // false.
                            radAutoGenerate.Enabled = false;
                            radManualGenerate.Checked = true;
                            SelectManualGeneration();
                            break;
                    }

                    lblGenerationInstructions.Text = string.Format("Select the method the Wizard should use to define the {0}.", componentType);

                    //  Hide panels that are not necessary
                    pnlStep1.Visible = false;
                    pnlStep2.Visible = true;
                    pnlStep3.Visible = false;
                    btnBack.Enabled = true;
                    break;


                case _autoManualGenerationStep: //  Select new or existing component to update
                    // Close does not leave this method, so the remaining statements of this case
                    // and the increment still run after the OK result is set.
                    if (AutoGenerate)
                    {
                        //  If the component is to be automatically generated generate the definition now and exit the wizard interface
                        DialogResult = DialogResult.OK;
                        Close();
                    }

                    //  If the user did back up past Step 3 the selectedComponentName will be defined and want to skip this part ...
                    if (SelectedComponentName.Equals(string.Empty))
                    {
                        radNewComponent.Checked = true;
                        SelectNewComponent();
                    }

                    lblMethodInstructions.Text = string.Format("Select the {0} that should be defined.", componentType);

                    //  Hide panels that are not necessary
                    pnlStep1.Visible = false;
                    pnlStep2.Visible = false;
                    pnlStep3.Visible = true;
                    break;

                case _newExistingComponentStep: //  Exit interface or repeat the last step if the selected component name is not defined
                    // Only Existing with no chosen name blocks the exit. When no definitions
                    // exist, choosing Existing leaves the name empty, so the user must switch to
                    // New to finish.
                    if (radExistingComponent.Checked && SelectedComponentName.Equals(string.Empty))
                    {
                        MessageBox.Show(string.Format("You must either select an existing {0} from the drop-down list or " +
                            "select the option to define an new {0}.", componentType), 
                            string.Format("Missing {0} Selection", componentType), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else // Exit the interface
                    {                        
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    break;
            }

            _step++;
        }

        /// <summary>
        /// Decrements _step, then dispatches on the pre-decrement value, which is the step Next
        /// would have run. From panel 2 (_step 2), Back shows panel 1 and leaves _step at 1, so
        /// Next rebuilds panel 2. From panel 3 (_step 3), Back shows panel 2 with _step at 2. Any
        /// other value only decrements.
        /// </summary>
        private void DoPreviousStep()
        {
            _step--;
            switch (_step + 1)
            {
                default:
                    break;

                case _autoManualGenerationStep: //  Select the method to use for component definition
                    //  Hide panels that are not necessary
                    pnlStep1.Visible = true;
                    pnlStep2.Visible = false;
                    pnlStep3.Visible = false;
                    btnBack.Enabled = false;

                    //  Employ generic select method for component type
                    switch(SelectedComponentType)
                    {
                        case ComponentType.COM:
                            // Passing false keeps the cached definition list because the type has
                            // not changed; only the type-specific texts are restored.
                            SelectCOMComponent(false);
                            break;

                        case ComponentType.DLL:
                            SelectDLLLibrary(false);
                            break;
                    }
                    break;

                case _newExistingComponentStep: //  Select the component to change or to define
                    pnlStep1.Visible = false;
                    pnlStep2.Visible = true;
                    pnlStep3.Visible = false;

                    if (AutoGenerate)
                    {
                        SelectAutoGeneration();
                    }
                    else
                    {
                        SelectManualGeneration();
                    }
                    break;
            }
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Returns the phrase used in the labels and message boxes. An unrecognised type gives an
        /// empty string, which leaves those sentences without a noun.
        /// </summary>
        private string GetSelectedComponentTypeName()
        {
            switch (SelectedComponentType)
            {
                case ComponentType.COM:
                    return "COM component";

                case ComponentType.DLL:
                    return "Win32 DLL";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes the COM wording into the details label and all four generic radio buttons on
        /// panels 2 and 3, and records the type. A true argument also discards the cached
        /// definition list, which was queried for the type then selected.
        /// </summary>
        private void SelectCOMComponent(bool resetExistingComponents)
        {
            lblDetails.Text = "This option creates the definition of a Component Object Model (COM) component " +
                "that can be selected from a list of registered COM components." +
                "\n\nCOM component definitions are optional but are highly recommended.";
            SelectedComponentType = ComponentType.COM;

            //  Setup generic radio button labels
            radAutoGenerate.Text = "Automatically generate definition for a registered COM component";
            radManualGenerate.Text = "Manually define properties and methods for a registered COM component";
            radNewComponent.Text = "Define properties and methods of a new COM component";
            radExistingComponent.Text = "Modify the existing definition of a COM component";

            if (resetExistingComponents)
            {
                ResetExistingComponents();
            }
        }
 
        /// <summary>
        /// Mirrors SelectCOMComponent for Win32 DLLs. Its auto-generation label states that the
        /// option does not apply, matching the disabled radio on panel 2.
        /// </summary>
        private void SelectDLLLibrary(bool resetExistingComponents)
        {
            lblDetails.Text = "This option allows the functions found in a Win32-style Dynamic " +
                "Link Library (DLL) to be defined.\n\n" +
                "Function definitions are required before a Win32-style DLL can be accessed from a MET/CAL procedure!";
            SelectedComponentType = ComponentType.DLL;

            //  Setup generic radio button labels
            radAutoGenerate.Text = "Automatically generate definition (not applicable to Win32-style DLLs)";
            radManualGenerate.Text = "Manually define functions found in a Win32-style DLL";
            radNewComponent.Text = "Define the functions in a new Win32-style DLL";
            radExistingComponent.Text = "Modify the existing definition of a Win32-style DLL";

            if (resetExistingComponents)
            {
                ResetExistingComponents();
            }
        }

        /// <summary>
        /// Acts only when a list is held. Setting the list to null marks it as not loaded, so
        /// SelectExistingComponent queries the definition file again. Clearing the binding source
        /// empties the combo box, and the chosen name is cleared along with it.
        /// </summary>
        private void ResetExistingComponents()
        {
            //  Handle form in state where user selected New Component, went back, and is now selecting an Existing Component (optimization: reduces data base queries)
            if (_existingComponents != null)
            {
                _componentSource.DataSource = null;
                _existingComponents = null;
                SelectedComponentName = string.Empty;
            }
        }

        private void SelectAutoGeneration()
        {
            lblDetails.Text = string.Format("This option allows the wizard to attempt to automatically generate the definition for a {0}.",
                GetSelectedComponentTypeName());

            AutoGenerate = true;
        }

        private void SelectManualGeneration()
        {
            lblDetails.Text = string.Format("This option allows the definition of a {0} to be created by manually entering information.",
                GetSelectedComponentTypeName());

            AutoGenerate = false;
        }

        private void SelectNewComponent()
        {
            lblDetails.Text = string.Format("This option allows the definition of a new {0} to be created by manually entering information.",
                GetSelectedComponentTypeName());

            // Clearing the name makes panel 3 treat the choice as New. It also makes the next
            // entry into panel 3 preselect New again.
            SelectedComponentName = string.Empty;
            cbExistingComponents.Enabled = false;
        }

        private void SelectExistingComponent()
        {
            lblDetails.Text = string.Format("This option allows the existing {0} definition to be modified.",
                GetSelectedComponentTypeName());

            //  The verify/modify existing component step is the only one that calls this method - so there is no need to check the component type
            if (_existingComponents == null || _existingComponents.Count <= 0)
            {
                // The file is queried only when nothing is cached. An empty result counts as not
                // cached, so every later selection of Existing queries again.
                Cursor.Current = Cursors.WaitCursor;
                _existingComponents = Component.GetAllComponents(_xmlDefinitionFile, SelectedComponentType);
                Cursor.Current = Cursors.Default;
            }
            
            //  Force user to define new component if none are available
            if (_existingComponents == null || _existingComponents.Count <= 0)
            {
                // With nothing to modify, the combo box stays disabled and the name stays empty.
                // Next on panel 3 then shows the missing-selection warning until New is chosen.
                MessageBox.Show(string.Format("There are currently no {0} definitions in the definition file.",
                    GetSelectedComponentTypeName()),
                    "No Existing Definitions", MessageBoxButtons.OK, MessageBoxIcon.Information);
                cbExistingComponents.Enabled = false;
                SelectedComponentName = string.Empty;
            }
            else
            {
                // Binding the list fills the combo box. The name is read right away from the entry
                // the binding leaves selected, so Next works without a further click.
                _componentSource.DataSource = _existingComponents;
                cbExistingComponents.Enabled = true;
                SelectedComponentName = cbExistingComponents.Text;
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblDetails = new System.Windows.Forms.Label();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.pnlComponentType = new System.Windows.Forms.Panel();
            this.radNET = new System.Windows.Forms.RadioButton();
            this.radDLL = new System.Windows.Forms.RadioButton();
            this.radCOM = new System.Windows.Forms.RadioButton();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.radManualGenerate = new System.Windows.Forms.RadioButton();
            this.radAutoGenerate = new System.Windows.Forms.RadioButton();
            this.lblGenerationInstructions = new System.Windows.Forms.Label();
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.pnlSelectComponent = new System.Windows.Forms.Panel();
            this.cbExistingComponents = new System.Windows.Forms.ComboBox();
            this.radExistingComponent = new System.Windows.Forms.RadioButton();
            this.radNewComponent = new System.Windows.Forms.RadioButton();
            this.lblMethodInstructions = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.pnlStep1.SuspendLayout();
            this.pnlComponentType.SuspendLayout();
            this.pnlStep2.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.pnlStep3.SuspendLayout();
            this.pnlSelectComponent.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.Cancel;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(466, 274);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 55);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblDetails
            // 
            this.lblDetails.Location = new System.Drawing.Point(19, 181);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(532, 90);
            this.lblDetails.TabIndex = 0;
            this.lblDetails.Text = "Details";
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.lblInstructions);
            this.pnlStep1.Controls.Add(this.pnlComponentType);
            this.pnlStep1.Location = new System.Drawing.Point(22, 9);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(529, 166);
            this.pnlStep1.TabIndex = 1;
            // 
            // pnlComponentType
            // 
            this.pnlComponentType.Controls.Add(this.radNET);
            this.pnlComponentType.Controls.Add(this.radDLL);
            this.pnlComponentType.Controls.Add(this.radCOM);
            this.pnlComponentType.Location = new System.Drawing.Point(10, 86);
            this.pnlComponentType.Name = "pnlComponentType";
            this.pnlComponentType.Size = new System.Drawing.Size(500, 77);
            this.pnlComponentType.TabIndex = 1;
            // 
            // radNET
            // 
            this.radNET.AutoSize = true;
            this.radNET.Enabled = false;
            this.radNET.Location = new System.Drawing.Point(3, 49);
            this.radNET.Name = "radNET";
            this.radNET.Size = new System.Drawing.Size(160, 21);
            this.radNET.TabIndex = 2;
            this.radNET.Text = ".NET assembly/class";
            this.radNET.UseVisualStyleBackColor = true;
            this.radNET.Visible = false;
            // 
            // radDLL
            // 
            this.radDLL.AutoSize = true;
            this.radDLL.Location = new System.Drawing.Point(3, 26);
            this.radDLL.Name = "radDLL";
            this.radDLL.Size = new System.Drawing.Size(279, 21);
            this.radDLL.TabIndex = 1;
            this.radDLL.Text = "Win32-style Dynamic Link Library (DLL)";
            this.radDLL.UseVisualStyleBackColor = true;
            // 
            // radCOM
            // 
            this.radCOM.AutoSize = true;
            this.radCOM.Location = new System.Drawing.Point(3, 3);
            this.radCOM.Name = "radCOM";
            this.radCOM.Size = new System.Drawing.Size(307, 21);
            this.radCOM.TabIndex = 0;
            this.radCOM.Text = "Component Object Model (COM) component";
            this.radCOM.UseVisualStyleBackColor = true;
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new System.Drawing.Point(10, 6);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(503, 75);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Instructions";
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.pnlOptions);
            this.pnlStep2.Controls.Add(this.lblGenerationInstructions);
            this.pnlStep2.Location = new System.Drawing.Point(22, 6);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(529, 166);
            this.pnlStep2.TabIndex = 2;
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.radManualGenerate);
            this.pnlOptions.Controls.Add(this.radAutoGenerate);
            this.pnlOptions.Location = new System.Drawing.Point(13, 112);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(494, 57);
            this.pnlOptions.TabIndex = 1;
            // 
            // radManualGenerate
            // 
            this.radManualGenerate.AutoSize = true;
            this.radManualGenerate.Location = new System.Drawing.Point(3, 26);
            this.radManualGenerate.Name = "radManualGenerate";
            this.radManualGenerate.Size = new System.Drawing.Size(384, 21);
            this.radManualGenerate.TabIndex = 1;
            this.radManualGenerate.Text = "Manually define the properties and/or methods/functions";
            this.radManualGenerate.UseVisualStyleBackColor = true;
            // 
            // radAutoGenerate
            // 
            this.radAutoGenerate.AutoSize = true;
            this.radAutoGenerate.Location = new System.Drawing.Point(3, 3);
            this.radAutoGenerate.Name = "radAutoGenerate";
            this.radAutoGenerate.Size = new System.Drawing.Size(309, 21);
            this.radAutoGenerate.TabIndex = 0;
            this.radAutoGenerate.Text = "Automatically generate definition (COM only)";
            this.radAutoGenerate.UseVisualStyleBackColor = true;
            // 
            // lblGenerationInstructions
            // 
            this.lblGenerationInstructions.Location = new System.Drawing.Point(4, 6);
            this.lblGenerationInstructions.Name = "lblGenerationInstructions";
            this.lblGenerationInstructions.Size = new System.Drawing.Size(503, 90);
            this.lblGenerationInstructions.TabIndex = 0;
            this.lblGenerationInstructions.Text = "Instructions";
            // 
            // pnlStep3
            // 
            this.pnlStep3.Controls.Add(this.pnlSelectComponent);
            this.pnlStep3.Controls.Add(this.lblMethodInstructions);
            this.pnlStep3.Location = new System.Drawing.Point(19, 6);
            this.pnlStep3.Name = "pnlStep3";
            this.pnlStep3.Size = new System.Drawing.Size(529, 166);
            this.pnlStep3.TabIndex = 3;
            // 
            // pnlSelectComponent
            // 
            this.pnlSelectComponent.Controls.Add(this.cbExistingComponents);
            this.pnlSelectComponent.Controls.Add(this.radExistingComponent);
            this.pnlSelectComponent.Controls.Add(this.radNewComponent);
            this.pnlSelectComponent.Location = new System.Drawing.Point(7, 72);
            this.pnlSelectComponent.Name = "pnlSelectComponent";
            this.pnlSelectComponent.Size = new System.Drawing.Size(503, 88);
            this.pnlSelectComponent.TabIndex = 1;
            // 
            // cbExistingComponents
            // 
            this.cbExistingComponents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExistingComponents.FormattingEnabled = true;
            this.cbExistingComponents.Location = new System.Drawing.Point(26, 50);
            this.cbExistingComponents.Name = "cbExistingComponents";
            this.cbExistingComponents.Size = new System.Drawing.Size(408, 24);
            this.cbExistingComponents.TabIndex = 2;
            // 
            // radExistingComponent
            // 
            this.radExistingComponent.AutoSize = true;
            this.radExistingComponent.Location = new System.Drawing.Point(3, 26);
            this.radExistingComponent.Name = "radExistingComponent";
            this.radExistingComponent.Size = new System.Drawing.Size(202, 21);
            this.radExistingComponent.TabIndex = 1;
            this.radExistingComponent.Text = "Modify an existing definition";
            this.radExistingComponent.UseVisualStyleBackColor = true;
            // 
            // radNewComponent
            // 
            this.radNewComponent.AutoSize = true;
            this.radNewComponent.Location = new System.Drawing.Point(3, 3);
            this.radNewComponent.Name = "radNewComponent";
            this.radNewComponent.Size = new System.Drawing.Size(185, 21);
            this.radNewComponent.TabIndex = 0;
            this.radNewComponent.Text = "Define a new component";
            this.radNewComponent.UseVisualStyleBackColor = true;
            // 
            // lblMethodInstructions
            // 
            this.lblMethodInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblMethodInstructions.Location = new System.Drawing.Point(10, 5);
            this.lblMethodInstructions.Name = "lblMethodInstructions";
            this.lblMethodInstructions.Size = new System.Drawing.Size(503, 64);
            this.lblMethodInstructions.TabIndex = 0;
            this.lblMethodInstructions.Text = "Instructions";
            // 
            // btnNext
            // 
            this.btnNext.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.right;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnNext.Location = new System.Drawing.Point(385, 274);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 55);
            this.btnNext.TabIndex = 5;
            this.btnNext.Text = "Next";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnBack
            // 
            this.btnBack.Image = global::Selmetra.Calibration.Metcal.Fsc.Wizard.Properties.Resources.left;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnBack.Location = new System.Drawing.Point(304, 274);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 55);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "Back";
            this.btnBack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnBack.UseVisualStyleBackColor = true;
            // 
            // Wizard
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(556, 337);
            this.ControlBox = false;
            this.Controls.Add(this.pnlStep3);
            this.Controls.Add(this.pnlStep2);
            this.Controls.Add(this.pnlStep1);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Wizard";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Library FSC - Component Definition Wizard";
            this.pnlStep1.ResumeLayout(false);
            this.pnlComponentType.ResumeLayout(false);
            this.pnlComponentType.PerformLayout();
            this.pnlStep2.ResumeLayout(false);
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            this.pnlStep3.ResumeLayout(false);
            this.pnlSelectComponent.ResumeLayout(false);
            this.pnlSelectComponent.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        #region Private Members

        //  Stepwise elements - define constants for use in conditional statement logic!
        private int _step;
        /// <summary>
        /// The step numbers must stay consecutive from 0, because DoNextStep and DoPreviousStep
        /// move between steps with ++ and --.
        /// </summary>
        private const int _initializationStep = 0;
        private const int _componentSelectionStep = 1;
        private const int _autoManualGenerationStep = 2;
        private const int _newExistingComponentStep = 3;

        /// <summary>
        /// Cache of definitions for SelectedComponentType, where null or empty means not loaded. It
        /// starts as an empty list, which the constructor's first type-radio check resets to null.
        /// </summary>
        private List<Component> _existingComponents = new List<Component>();
        private string _xmlDefinitionFile = string.Empty;
        /// <summary>
        /// Sits between the combo box and _existingComponents, so the list can be swapped or
        /// cleared just by changing DataSource.
        /// </summary>
        private BindingSource _componentSource = new BindingSource();

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.RadioButton radManualGenerate;
        private System.Windows.Forms.RadioButton radAutoGenerate;
        private System.Windows.Forms.Label lblGenerationInstructions;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.Panel pnlComponentType;
        private System.Windows.Forms.RadioButton radNET;
        private System.Windows.Forms.RadioButton radDLL;
        private System.Windows.Forms.RadioButton radCOM;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.Panel pnlStep3;
        private System.Windows.Forms.Panel pnlSelectComponent;
        private System.Windows.Forms.ComboBox cbExistingComponents;
        private System.Windows.Forms.RadioButton radExistingComponent;
        private System.Windows.Forms.RadioButton radNewComponent;
        private System.Windows.Forms.Label lblMethodInstructions;
        private System.Windows.Forms.Button btnBack;
    }
}
