using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// This class causes a classifier to be added to the set of classifiers. Since 
    /// the content type is set to "METCALLanguage", the classifier will be present in 
    /// text buffers of that content type.
    /// </summary>
    [Export(typeof(ITaggerProvider))]
    [ContentType("METCALLanguage")]
    [TagType(typeof(ClassificationTag))]
    internal sealed class METCALClassifierProvider : ITaggerProvider
    {
        /// <summary>
        /// Export a <see cref="ContentTypeDefinition"/> named "METCALLanguage".
        /// </summary>
        [Export]
        [Name("METCALLanguage")]
        [BaseDefinition("code")]
        internal static ContentTypeDefinition METCALContentType = null;

        /// <summary>
        /// Export a file extension to the content type "METCALLanguage".
        /// </summary>
        [Export]
        [FileExtension(".mc")]
        [ContentType("METCALLanguage")]
        internal static FileExtensionToContentTypeDefinition METCALFileType = null;

        /// <summary>
        /// Export a file extension to the content type "METCALLanguage".
        /// </summary>
        [Export]
        [FileExtension(".txt")]
        [ContentType("METCALLanguage")]
        internal static FileExtensionToContentTypeDefinition METCALTextFileType = null;
        /// <summary>
        /// Import the classification registry to be used for getting a reference
        /// to the custom classification type later.
        /// </summary>
        [Import]
        internal IClassificationTypeRegistryService ClassificationTypeRegistry = null;

        /// <summary>
        /// Import the aggregator for the METCALTokenTagger
        /// </summary>
        [Import]
        internal IBufferTagAggregatorFactoryService aggregatorFactory = null;

        public ITagger<T> CreateTagger<T>(ITextBuffer buffer) where T : ITag
        {
            // During a mass conversion no tagger is made and null is returned, so bulk edits skip
            // classification entirely.
            if (Calibration.Metcal.McRegistry.IsMassConversion)
                return null;

            // The classifier reads token tags through this aggregator, so it depends on
            // METCALTokenTagProvider also being active for the buffer.
            var metcalTagAggregator = aggregatorFactory.CreateTagAggregator<METCALTokenTag>(buffer);
            return new METCALClassifier(buffer, metcalTagAggregator, ClassificationTypeRegistry) as ITagger<T>;
        }
    }
}
