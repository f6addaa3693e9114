/*
 * Empty marker interface shared by MaskFormat and NumericFormat.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public interface IFormat
    {
    }
}
