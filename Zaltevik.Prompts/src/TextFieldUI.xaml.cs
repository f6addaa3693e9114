using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Prompts;
using System.ComponentModel;

namespace Zaltevik.Prompts
{
    /// <summary>
    /// Interaction logic for TextFieldUI.xaml
    /// </summary>
    public partial class TextFieldUI : UserControl
    {
		/// <summary>
		/// Model field that this control reads at construction and writes back on save.
		/// </summary>
		private readonly TextField _textFieldRef;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextFieldUI"/> class.
		/// </summary>
		public TextFieldUI()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TextFieldUI"/> class.
		/// </summary>
		/// <param name="textField">The text field.</param>
		/// <param name="save">The save.</param>
		public TextFieldUI(TextField textField, ref SaveEventHandler save)
			: this()
		{
			// Kept so the save handler can copy the edited text back into the model.
			_textFieldRef = textField;
			// The handler is added to the caller's delegate through ref, so the owner's save call
			// reaches every field control built with it.
			save += SaveEventHandler_Save;

			IsRequired = textField.IsMandatory;
			PromptLabelText = textField.Label;
			// A stored value wins; the default is shown only when the stored value is null, empty
			// or whitespace.
			PromptValue = string.IsNullOrWhiteSpace(textField.Value) ? $"{textField.DefaultValue}" : textField.Value;
			MaxLength = textField.Length;
			Instructions = textField.Instructions;
			// The label doubles as the automation id, so UI automation finds the text box by its
			// visible label.
			AutomationProperties.SetAutomationId(PromptText, textField.Label);
		}

        public bool IsRequired { get; set; } = true;

        public bool ShowInstructions { get; set; } = true;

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
			get { return this.PromptText.Text; }
			set { this.PromptText.Text = value; }
		}

		/// <summary>
		/// Gets or sets the max length.
		/// </summary>
		/// <value>
		/// The max length.
		/// </value>
		public int MaxLength
		{
			get { return this.PromptText.MaxLength; }
			set { this.PromptText.MaxLength = value; }
		}

        public string Instructions
        {
            get { return this.PromptInstructions.Text; }
            set 
            {
                this.PromptInstructions.Text = value;
                // Whitespace-only or null instructions count as none, so ShowInstructions is false
                // for them.
                ShowInstructions = value?.Trim().Length > 0;
            }
        }
		#region UI Events

		/// <summary>
		/// Shows the red asterisk and returns false only for a required field whose trimmed text is
		/// empty; an optional field always passes.
		/// </summary>
		private bool Validate()
		{
			if(IsRequired)
            {
				if (PromptText.Text.Trim().Length == 0)
				{
                    PromptMissing.Visibility = Visibility.Visible;
					
					return false;
				}
				else
					PromptMissing.Visibility = Visibility.Hidden;
			}
			return true;
		}

        private void PromptText_LostFocus(object sender, RoutedEventArgs e)
        {
           Validate();
        }

		#endregion
		private void SaveEventHandler_Save()
		{
			// The value is written back whether or not validation passes; the asterisk only marks
			// the empty field.
			Validate();

			this._textFieldRef.Value = PromptValue;
		}

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves focus from the whole control to its text box; any failure to take focus is
                // ignored.
                this.PromptText.Focus();
            }
            catch { }
        }
    }
}
