/*
 * Field data kinds; StringEnumConverter writes each to JSON by member name, not by number or
 * Description.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataTypeEnum
    {
        [Description("Combo")]
        Combo,

        [Description("Text")]
        Text,
    }
}
