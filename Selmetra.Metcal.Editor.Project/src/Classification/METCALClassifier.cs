using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using System;
using System.Collections.Generic;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// METCALClassifier is the TextMarker responsible for highlighting the METCALToken 
    /// instances added by METCALTokenTagger.
    /// </summary>
    internal sealed class METCALClassifier : ITagger<ClassificationTag>
    {
        private ITextBuffer buffer;
        private ITagAggregator<METCALTokenTag> aggregator;
        private METCALClassificationSource metcalClassificationSource;

        internal METCALClassifier(
            ITextBuffer buffer,
            ITagAggregator<METCALTokenTag> metcalTagAggregator,
            IClassificationTypeRegistryService typeService)
        {
            this.buffer = buffer;
            aggregator = metcalTagAggregator;

            metcalClassificationSource = new METCALClassificationSource(typeService);
        }

        /// <summary>
        /// Tags are never reported as changed, so colors refresh only when the editor asks for them
        /// again on its own.
        /// </summary>
        public event EventHandler<SnapshotSpanEventArgs> TagsChanged
        {
            add { }
            remove { }
        }

        public IEnumerable<ITagSpan<ClassificationTag>> GetTags(NormalizedSnapshotSpanCollection spans)
        {
            foreach (var tagSpan in aggregator.GetTags(spans))
            {
                var snapshotSpan = tagSpan.Span.GetSpans(spans[0].Snapshot);
                // This stops the whole loop at the first unknown token type rather than skipping
                // it, so tags after it in the same request get no classification.
                if (!metcalClassificationSource.ClassificationTypes.ContainsKey(tagSpan.Tag.Type))
                {
                    //Not one of the known types of tags, so move on
                    break;
                }

                //create the desired span, and use it and the type to create a classification span
                var ct = new ClassificationTag(metcalClassificationSource.ClassificationTypes[tagSpan.Tag.Type]);
                // Only the first mapped span is used; a tag that maps to several pieces of the
                // snapshot is colored on its first piece alone.
                yield return new TagSpan<ClassificationTag>(snapshotSpan[0], ct);
            }
        }
    }
}
