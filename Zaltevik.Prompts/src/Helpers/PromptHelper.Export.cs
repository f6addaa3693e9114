using System.Collections.Generic;
using Selmetra.Calibration.Metcal.Prompts;

namespace Zaltevik.Prompts.Helpers
{
    /// <summary>Reading a saved prompt's answers for a results export.</summary>
    public static partial class PromptHelper
    {
        /// <summary>
        /// Every field of the saved prompt (its JSON) as label and answer; msg tells why nothing
        /// could be read (empty otherwise).
        /// </summary>
        public static List<KeyValuePair<string, string>> ToPromptData(string promptJson, out string msg)
        {
            msg = string.Empty;
            if (Prompt.Deserialize(promptJson) == null)
            {
                msg = Metcal.i18n.L.Instance.__("E_READ");
                return new List<KeyValuePair<string, string>>();
            }
            return Prompt.ReadPromptData(promptJson);
        }
    }
}
