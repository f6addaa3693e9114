/*
 * Plain style records for the editor: TextFormat holds one style with optional foreground and
 * background colors plus bold and italic flags. ColorScheme groups one TextFormat per syntax
 * category, and a brush for a disabled window background.
 */
using System.Windows.Media;

namespace Selmetra.Metcal.Editor.Project.Helpers
{
    class TextFormat
    {
        /// <summary>
        /// The colors are nullable, so a TextFormat can leave either color unset while still
        /// setting the bold or italic flags.
        /// </summary>
        public Color? Foreground { get; set; }
        public Color? Background { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }

    class ColorScheme
    {
        public TextFormat MetCalComment { get; set; }
        public TextFormat Configuration { get; set; }
        public TextFormat Deprecated { get; set; }
        public TextFormat DoWhile { get; set; }
        public TextFormat Header { get; set; }
        public TextFormat HeaderBlue { get; set; }
        public TextFormat IfElse { get; set; }
        public TextFormat Jump { get; set; }
        public TextFormat Label { get; set; }
        public TextFormat Port { get; set; }
        public TextFormat Separator { get; set; }
        public TextFormat Target { get; set; }
        public TextFormat Tag { get; set; }
        public TextFormat RequiredTag { get; set; }
        public Brush DisabledWindowBackground { get; set; }
    }
}
