/*
 * Holds a nullable date answer for a prompt field. Reset and SetValue both format their input as
 * text and parse it as a DateTime, so a failed parse leaves Value null. Shared settings can be
 * copied from any IField.
 */
using System;
using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public partial class DateField : IField
    {
        public DataTypeEnum DataType  { get; set; } = DataTypeEnum.Text;
        public string Label           { get; set; }
        public int Length             { get; set; } = Constants.DEFAULT_FIELD_LENGTH;
        public string Instructions    { get; set; }
        public bool IsMandatory       { get; set; }
        public object DefaultValue    { get; set; }
        public string Variable        { get; set; }
        public DateTime? Value        { get; set; }
        public bool MakeBlank         { get; set; }

        public DateField()
        {
        }

        /// <summary>
        /// Copies the shared settings from any IField, sets DataType to Text and leaves Value null.
        /// </summary>
        public DateField(IField source)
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
            // Formats with the current culture's date and time pattern, so the text includes a
            // time part.
            return this.Value?.ToString();
        }

        public bool PrepareForSave()
        {
            return true;
        }

        public void Reset()
        {
            DateTime result;
            // Parsing uses the current culture, so day and month order depends on machine
            // settings. A null default becomes an empty string and gives null.
            DateTime? r = (DateTime.TryParse($"{this.DefaultValue}", out result)) ? (DateTime?)result : null;
            this.Value = r;
        }

        public void SetValue(object value)
        {
            DateTime result;
            // Same parsing as Reset; a DateTime argument is formatted to text and parsed back
            // rather than assigned directly.
            DateTime? r = (DateTime.TryParse($"{value}", out result)) ? (DateTime?)result : null;
            this.Value = r;
        }
    }
}
