using System.Collections.Generic;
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
        /// label are written back to the file, with the kinds the designer does not show.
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
                prompt.Fields = WithDesignerRows(prompt.Fields, designer.Fields);
                prompt.Serialize();
            }
        }

        /// <summary>
        /// The fields of a prompt after the designer: its rows stand, in order, in the places of the
        /// text and combo fields it showed, the rows after them (new fields) come last, and a row
        /// without a label is dropped. The fields it did not show keep their places.
        /// </summary>
        public static List<IField> WithDesignerRows(IEnumerable<IField> fields, IEnumerable<IField> rows)
        {
            bool Shown(IField f) => f is TextField || f is ComboField;
            var designed = new Queue<IField>(rows);
            var result = fields.Select(f => Shown(f) ? designed.Dequeue() : f).ToList();
            result.AddRange(designed);
            return result.Where(f => !Shown(f) || !string.IsNullOrWhiteSpace(f.Label)).ToList();
        }
    }
}
