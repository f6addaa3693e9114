using System.Collections.Generic;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;

namespace Selmetra.Metcal.Editor.Project.Intellisense
{
    /// <summary>
    /// Shows the quick info of the keyword under the mouse: a hover over procedure text starts a
    /// quick info session (METCALQuickInfoSource fills it) unless one is already open.
    /// </summary>
    internal class QuickInfoController : IIntellisenseController
    {
        private ITextView textView;
        private readonly IList<ITextBuffer> subjectBuffers;
        private readonly QuickInfoControllerProvider provider;
        private IQuickInfoSession session;

        internal QuickInfoController(ITextView textView, IList<ITextBuffer> subjectBuffers, QuickInfoControllerProvider provider)
        {
            this.textView = textView;
            this.subjectBuffers = subjectBuffers;
            this.provider = provider;
            textView.MouseHover += OnTextViewMouseHover;
        }

        private void OnTextViewMouseHover(object sender, MouseHoverEventArgs e)
        {
            // The hover position is mapped to the subject buffer; text outside it shows nothing.
            SnapshotPoint? point = textView.BufferGraph.MapDownToFirstMatch(
                new SnapshotPoint(textView.TextSnapshot, e.Position),
                PointTrackingMode.Positive,
                snapshot => subjectBuffers.Contains(snapshot.TextBuffer),
                PositionAffinity.Predecessor);

            if (point != null && !provider.QuickInfoBroker.IsQuickInfoActive(textView))
            {
                ITrackingPoint triggerPoint = point.Value.Snapshot.CreateTrackingPoint(point.Value.Position, PointTrackingMode.Positive);
                session = provider.QuickInfoBroker.TriggerQuickInfo(textView, triggerPoint, true);
            }
        }

        public void Detach(ITextView view)
        {
            if (textView == view)
            {
                textView.MouseHover -= OnTextViewMouseHover;
                textView = null;
            }
        }

        public void ConnectSubjectBuffer(ITextBuffer subjectBuffer)
        {
        }

        public void DisconnectSubjectBuffer(ITextBuffer subjectBuffer)
        {
        }
    }
}
