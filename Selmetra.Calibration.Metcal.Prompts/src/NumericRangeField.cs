/*
 * Holds a nullable decimal answer for a prompt field. Reset and SetValue both format their input
 * as text and parse it as a decimal, so input that cannot be parsed leaves Value null.
 */
using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public partial class NumericRangeField : IField
    {
        public DataTypeEnum DataType  { get; set; } = DataTypeEnum.Text;
        public string Label           { get; set; }
        public int Length             { get; set; } = Constants.DEFAULT_FIELD_LENGTH;
        public string Instructions    { get; set; }
        public bool IsMandatory       { get; set; }
        public object DefaultValue    { get; set; }
        public string Variable        { get; set; }
        public decimal? Value         { get; set; }
        public bool MakeBlank         { get; set; }

        public NumericRangeField()
        {
        }

        /// <summary>
        /// Copies the shared settings from any IField, sets DataType to Text and leaves Value null.
        /// </summary>
        public NumericRangeField(IField source)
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
            // Decimal keeps the scale it was parsed with, so input "2.50" reads back as "2.50".
            return this.Value?.ToString();
        }

        public bool PrepareForSave()
        {
            return true;
        }

        public void Reset()
        {
            decimal result;
            // Parsing uses the current culture's separators and rejects exponent form such as
            // "1E3". A null default also gives null.
            decimal? r = (decimal.TryParse($"{this.DefaultValue}", out result)) ? (decimal?)result : null;
            this.Value = r;
        }

        public void SetValue(object value)
        {
            decimal result;
            // Same parsing as Reset; a numeric argument is formatted and parsed back rather than
            // assigned directly.
            decimal? r = (decimal.TryParse($"{value}", out result)) ? (decimal?)result : null;
            this.Value = r;
        }
    }
}
