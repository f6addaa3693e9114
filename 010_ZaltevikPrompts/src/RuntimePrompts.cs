using System.IO;
using System.Linq;
using Selmetra.Calibration.Metcal.Prompts;

namespace Zaltevik.Prompts
{
    /// <summary>
    /// The prompt files of a run (pre-test, pass and fail prompts). Partial: the other prompt calls
    /// live in files of their own.
    /// </summary>
    public static partial class RuntimePrompts
    {
        /// <summary>
        /// Opens the prompt designer on the prompt file; when the user saves, the fields that have a
        /// label are written back to the file.
        /// </summary>
        public static void ShowDesigner(string promptFilePath)
        {
            Prompt prompt = Prompt.Deserialize(File.ReadAllText(promptFilePath)) ?? new Prompt();
            prompt.PromptFileSpec = promptFilePath;
            var designer = new SetupDialog(prompt)
            {
                Owner = Selmetra.Calibration.Metcal.Helpers.WindowHelper.MainWindow
            };
            if (designer.ShowDialog() == true)
            {
                prompt.Fields = designer.Fields.Where(f => !string.IsNullOrWhiteSpace(f.Label)).ToList();
                prompt.Serialize();
            }
        }
    }
}
