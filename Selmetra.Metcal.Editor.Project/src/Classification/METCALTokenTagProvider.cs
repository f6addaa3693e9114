/*
 * Gives each buffer of the METCALLanguage content type its own token tagger, whose tags the
 * classifier reads through an aggregator.
 */
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Provides the METCALTokenTagger for buffers of the "METCALLanguage" content type.
    /// </summary>
    [Export(typeof(ITaggerProvider))]
    [ContentType("METCALLanguage")]
    [TagType(typeof(METCALTokenTag))]
    internal sealed class METCALTokenTagProvider : ITaggerProvider
    {
        public ITagger<T> CreateTagger<T>(ITextBuffer buffer) where T : ITag
        {
            // While mass conversion is flagged, no tagger is created, so the buffer gets no token
            // tags.
            if (Calibration.Metcal.McRegistry.IsMassConversion)
                return null;

            // The as cast gives null when T is not METCALTokenTag.
            return new METCALTokenTagger(buffer) as ITagger<T>;
        }
    }
}
