namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// A keyword of the procedure language: its token type, and the help id and description that
    /// LoadQuickInfo fills in from the FSC definitions.
    /// </summary>
    internal class METCALToken
    {
        public METCALToken(METCALTokenType type)
        {
            Type = type;
        }

        public METCALTokenType Type { get; private set; }

        public string HelpId { get; set; }

        public string Description { get; set; }
    }
}
