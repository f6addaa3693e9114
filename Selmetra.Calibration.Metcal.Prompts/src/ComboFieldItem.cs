/*
 * Wraps the text of one drop-down choice; the parameterless form leaves ComboItem null, and
 * ComboField.PrepareForSave drops such rows.
 */
using Newtonsoft.Json;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public class ComboFieldItem
    {
        public string ComboItem   { get; set; }

        public ComboFieldItem()
        {
        }
        public ComboFieldItem(string value) : this()
        {
            ComboItem = value;
        }
    }
}
