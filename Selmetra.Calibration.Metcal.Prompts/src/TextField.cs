/*
 * Stores a single-line text answer, with Length defaulting to 32. Reset and SetValue fill Value by
 * formatting the default or the given object as a string, and HasValue treats blank text as
 * unanswered.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public class TextField : IField
    {
        public DataTypeEnum DataType  { get; set; } = DataTypeEnum.Text;
        public string Label           { get; set; }
        public int Length             { get; set; } = Constants.DEFAULT_FIELD_LENGTH;
        public string Instructions    { get; set; }
        public bool IsMandatory       { get; set; }
        public object DefaultValue    { get; set; }
        public string Variable        { get; set; }
        public string Value           { get; set; }
        public bool MakeBlank         { get; set; }

        public TextField()
        {
        }

        /// <summary>
        /// Copies the shared settings from any IField, sets DataType to Text and leaves Value null.
        /// </summary>
        public TextField(IField source)
        {
            DataType     = DataTypeEnum.Text;
            DefaultValue = source.DefaultValue;
            Instructions = source.Instructions;
            IsMandatory  = source.IsMandatory;
            Label        = source.Label;
            Length       = source.Length;
            Variable     = source.Variable;
            MakeBlank    = source.MakeBlank;
        }

        public string GetValueAsString()
        {
            // Null only before Reset or SetValue has run, because both always store a string.
            return this.Value;
        }

        public bool PrepareForSave()
        {
            return true;
        }

        public void Reset()
        {
            // A null default becomes "", not null.
            this.Value = $"{this.DefaultValue}";
        }

        public void SetValue(object value)
        {
            // Any object is stored through its string form.
            this.Value = $"{value}";
        }

        public bool HasValue()
        {
            // Whitespace-only text counts as empty, so Prompt.Validate fails a mandatory field
            // holding it.
            return !string.IsNullOrWhiteSpace(this.Value);
        }
    }
}
