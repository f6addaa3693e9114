/*
 * Shows one combo-box prompt and keeps it tied to a ComboField. The constructor copies the label,
 * instructions, mandatory flag, item texts and starting value into the controls. It also adds
 * SaveEventHandler_Save to the caller's save delegate. When that delegate fires, the mandatory
 * check runs and the combo's text is written back to the field's Value. Losing focus runs the same
 * check, so the missing marker shows before saving.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Prompts;
using System.Collections.ObjectModel;
using System.Linq;


namespace Zaltevik.Prompts
{
    /// <summary>
    /// Interaction logic for ComboFieldUI.xaml
    /// </summary>
    public partial class ComboFieldUI : UserControl
    {
		private readonly ComboField _ComboFieldRef;

        public ObservableCollection<string> Items { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboFieldUI"/> class.
		/// </summary>
		public ComboFieldUI()
		{
			this.InitializeComponent();
			// Sets the control as its own binding source so the XAML can bind to Items and the
			// other properties declared here.
			this.DataContext = this;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboFieldUI"/> class.
		/// </summary>
		/// <param name="comboField">The ComboField.</param>
		/// <param name="save">The save.</param>
		public ComboFieldUI(ComboField comboField, ref SaveEventHandler save)
			: this()
		{
			_ComboFieldRef = comboField;
			// Because save is passed by ref, the handler is added to the caller's own delegate
			// variable and not to a local copy.
			save += SaveEventHandler_Save;

			IsRequired = comboField.IsMandatory;
			// PrepareForSave runs before ComboItems is read, so the list is built from the field's
			// state after that call.
			_ComboFieldRef.PrepareForSave();
			Items = new ObservableCollection<string>(comboField.ComboItems.Select(x => x.ComboItem).ToList());
			PromptLabelText = comboField.Label;
			// A stored Value wins; if it is blank, the default is shown instead, formatted through
			// interpolation so a null default becomes an empty string.
			PromptValue = string.IsNullOrWhiteSpace(comboField.Value) ? $"{comboField.DefaultValue}" : comboField.Value;
			Instructions = comboField.Instructions;
            // The label doubles as the automation id, so UI automation finds the combo by its
            // prompt text.
            AutomationProperties.SetAutomationId(PromptCombo, comboField.Label);
		}

		/// <summary>
		/// Gets or sets the prompt label text.
		/// </summary>
		/// <value>
		/// The prompt label text.
		/// </value>
		public string PromptLabelText
		{
			get { return this.PromptLabel.Content.ToString(); }
			set { this.PromptLabel.Content = value; }
		}

		public string PromptValue
		{
			get { return this.PromptCombo.Text; }
			set { this.PromptCombo.Text = value; }
		}

        public bool IsRequired { get; set; } = true;

        public bool ShowInstructions { get; set; } = true;

        public string Instructions
        {
            get { return this.PromptInstructions.Text; }
            set
            {
                this.PromptInstructions.Text = value;
                ShowInstructions = value?.Trim().Length > 0;
            }
        }

		#region UI Events

		private bool Validate()
		{
			if (IsRequired)
			{
				// A null Text is treated as empty, so a required prompt with nothing typed or
				// selected shows PromptMissing.
				if ((PromptCombo.Text ?? string.Empty).Trim().Length == 0)
				{
					PromptMissing.Visibility = Visibility.Visible;
					
					return false;
				}
				else
					PromptMissing.Visibility = Visibility.Hidden;
			}
			return true;
		}

        private void PromptCombo_LostFocus(object sender, RoutedEventArgs e)
        {
           Validate();
        }

		#endregion
		private void SaveEventHandler_Save()
		{
			Validate();

			// Value is written even when Validate fails; the result only toggles the missing
			// marker.
			this._ComboFieldRef.Value = PromptValue;
		}

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from focusing is swallowed so focus handling never stops the form.
                this.PromptCombo.Focus();
            }
            catch { }
        }
	}
}
