/*
 * Carries a token's type and its lowercased text; comment and separator tags carry a null name
 * instead.
 */
using Microsoft.VisualStudio.Text.Tagging;
namespace Selmetra.Metcal.Editor.Project.Classification
{
    internal class METCALTokenTag : ITag
    {
        public METCALTokenTag(METCALTokenType type, string name)
        {
            Type = type;
            Name = name;
        }

        public METCALTokenType Type { get; private set; }
        public string Name { get; private set; }
    }
}
