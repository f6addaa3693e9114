using System.IO;
using System.Text;
using Selmetra.Calibration.Metcal.Prompts;

namespace Zaltevik.Prompts.Helpers
{
    /// <summary>Checks the prompt files a run uses before it starts.</summary>
    public static partial class PromptHelper
    {
        /// <summary>
        /// Each prompt file that is set (pre-test, pass, fail; a blank one is not used) must exist
        /// and hold a prompt. Returns false and one line per bad file when any is not usable.
        /// </summary>
        public static (bool, string) ValidatePromptFiles(params string[] promptFiles)
        {
            var problems = new StringBuilder();
            foreach (var file in promptFiles)
            {
                if (string.IsNullOrWhiteSpace(file))
                {
                    continue;
                }
                if (!File.Exists(file))
                {
                    problems.AppendLine(Metcal.i18n.L.Instance.__("ERROR_FILE_NOT_FOUND") + ": " + file);
                }
                else if (Prompt.Deserialize(File.ReadAllText(file)) == null)
                {
                    problems.AppendLine(Metcal.i18n.L.Instance.__("E_READ") + ": " + file);
                }
            }
            return (problems.Length == 0, problems.ToString().TrimEnd());
        }
    }
}
