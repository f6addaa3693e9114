/*
 * Stores a long free-text answer, with a default Length of 4096 where other text fields default to
 * 32. Reset and SetValue fill Value by formatting the default or the given object as a string.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public class MemoField : IField
    {
        public DataTypeEnum DataType  { get; set; } = DataTypeEnum.Text;
        public string Label           { get; set; }
        public int Length             { get; set; } = Constants.DEFAULT_MEMO_LENGTH;
        public string Instructions    { get; set; }
        public bool IsMandatory       { get; set; }
        public object DefaultValue    { get; set; }
        public string Variable        { get; set; }
        public string Value           { get; set; }
        public bool MakeBlank         { get; set; }

        public MemoField()
        {
        }

        /// <summary>
        /// Copies the shared settings from any IField, including Length, so a copied field loses
        /// the 4096 default.
        /// </summary>
        public MemoField(IField source)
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
            return this.Value;
        }

        public bool PrepareForSave()
        {
            return true;
        }

        public void Reset()
        {
            // A null default becomes "", not null, so GetValueAsString returns "" after a reset.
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
