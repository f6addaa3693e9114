/*
 * The contract that every prompt field follows, so Prompt can hold mixed field kinds. Prompt
 * checks mandatory fields through HasValue and reads each value as text through GetValueAsString.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public interface IField
    {
        DataTypeEnum DataType    { get; set; }
        string Label             { get; set; }
        int Length               { get; set; }
        string Instructions      { get; set; }
        bool IsMandatory         { get; set; }
        object DefaultValue      { get; set; }
        string Variable          { get; set; }
        bool MakeBlank           { get; set; }

        bool HasValue();
        string GetValueAsString();
        bool PrepareForSave();
        /// <summary>
        /// Loads Value from DefaultValue.
        /// </summary>
        void Reset();
        void SetValue(object value);
    }
}
