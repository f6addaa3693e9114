/*
 * Holds a nullable yes/no answer for a prompt field. Settings can be copied from any other IField.
 * Reset and SetValue both turn their input into text and parse it as a Boolean, so input that
 * cannot be parsed leaves Value null rather than false.
 */
using System;
using System.ComponentModel;

// Handle bool input from prompt screen and the display
namespace Selmetra.Calibration.Metcal.Prompts
{
    public partial class BooleanField : IField
    {
        public DataTypeEnum DataType  { get; set; } = DataTypeEnum.Text;
        public string Label           { get; set; }
        public int Length             { get; set; } = Constants.DEFAULT_BOOL_LENGTH;
        public string Instructions    { get; set; }
        public bool IsMandatory       { get; set; }
        public object DefaultValue    { get; set; }
        public string Variable        { get; set; }
        public bool? Value            { get; set; }
        public bool MakeBlank         { get; set; }

        public BooleanField()
        {
        }

        /// <summary>
        /// Copies the shared settings from any IField, sets DataType to Text and leaves Value null
        /// until Reset or SetValue runs.
        /// </summary>
        public BooleanField(IField source)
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
            // Null stays null; otherwise Boolean formatting gives "True" or "False".
            return this.Value?.ToString();
        }

        public bool PrepareForSave()
        {
            return true;
        }

        public void Reset()
        {
            bool result;
            // The default is formatted to text first, so a null default becomes an empty string
            // and fails to parse. Boolean.TryParse accepts only "true" or "false" in any letter
            // case, so "1" or "yes" also give null.
            bool? r = (Boolean.TryParse($"{this.DefaultValue}", out result)) ? (bool?)result : null;
            this.Value = r;
        }

        public void SetValue(object value)
        {
            bool result;
            // Same parsing as Reset; a bool argument is formatted and parsed back rather than
            // assigned directly.
            bool? r = (Boolean.TryParse($"{value}", out result)) ? (bool?)result : null;
            this.Value = r;
        }

    }
}
