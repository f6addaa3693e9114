/*
 * MEF-exported editor parts for "METCALLanguage" content let the user toggle breakpoints by
 * clicking the left margin, and draw glyph tags on those lines. A text view creation listener
 * attaches a BreakpointController to each editable view's left margin. A qualifying click is
 * turned into a line number and passed to TestRunManager.AddRemoveBreakpoint. BreakpointTagger
 * reads TestRunManager.BreakPoints, a dictionary keyed by procedure name, to tag lines, and
 * re-tags the whole buffer whenever BreakpointsChanged fires. Both the listener and the tagger
 * provider do nothing while McRegistry.IsMassConversion is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;
using Selmetra.Calibration.Metcal;

namespace Selmetra.Metcal.Editor.Project.UI
{
    [Export(typeof(IVsTextViewCreationListener))]
    [ContentType("METCALLanguage")]
    [TextViewRole("EDITABLE")]
    class BreakpointTextViewListener : IVsTextViewCreationListener
    {

    #region Fields

        /// <summary>
        /// MEF fills this import before the editor calls VsTextViewCreated.
        /// </summary>
        [Import]
        private IVsEditorAdaptersFactoryService AdaptersFactory;
    #endregion Fields

        public void VsTextViewCreated(IVsTextView textViewAdapter)
        {
            //set or unset breakpoint does not work at mass conversion.
            if (McRegistry.IsMassConversion)
            {
                return;
            }
            IWpfTextViewHost viewHost = AdaptersFactory.GetWpfTextViewHost(textViewAdapter);
            IWpfTextView textView = AdaptersFactory.GetWpfTextView(textViewAdapter);
            // "Left" is the name of the margin that holds the breakpoint glyphs and receives the
            // clicks.
            IWpfTextViewMargin breakpointMargin = viewHost.GetTextViewMargin("Left");

            if (textView == null || viewHost == null || breakpointMargin == null)
                return;

            // The controller is not stored. It stays reachable through the MouseDown handler it
            // subscribes on the margin element.
            new BreakpointController(textView, breakpointMargin);
        }
    }

    class BreakpointController
    {
        IWpfTextView textView;
        IWpfTextViewMargin margin;

        public BreakpointController(IWpfTextView textView, IWpfTextViewMargin margin)
        {
            this.textView = textView;
            this.margin = margin;

            this.margin.VisualElement.MouseDown += MarginClicked;
        }

        void MarginClicked(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the text view and shifted by the viewport: X minus
            // ViewportLeft, Y plus ViewportTop. Clicks in the left margin have negative X, and
            // only X of -20 or less goes on. For example, X = -35 is handled and X = -10 is
            // ignored.
            Point point = RelativeToView(e.GetPosition(textView.VisualElement));
            if (point.X > -20)
                return;

            // Adding ViewportTop above puts Y in the same coordinate space that TextViewLines uses
            // to find the clicked line.
            Microsoft.VisualStudio.Text.Formatting.ITextViewLine line =
                textView.TextViewLines.GetTextViewLineContainingYCoordinate(point.Y);

            if (line == null)
                return;

            string lineContents = textView.TextSnapshot.GetText(line.Start, line.Length);
            // Blank lines and lines whose trimmed text starts with "#" never take a breakpoint.
            if (string.IsNullOrEmpty(lineContents) || lineContents.Trim().StartsWith("#"))
                return;

            //   need the first line number that can have breakpoints, it is the line after declaration line.

            int lineNumber = textView.TextBuffer.CurrentSnapshot.GetLineNumberFromPosition(line.Start);
            int lastHeaderLine = EditorHelper.GetLastHeaderLine(textView.TextSnapshot);
            if (lineNumber < lastHeaderLine)
                return;

            // Adding or removing the breakpoint is left to TestRunManager, which keeps the list
            // that GetTags reads.
            METCALProjectPackage.Instance.TestRunManager.AddRemoveBreakpoint(textView, lineNumber);
        }

        Point RelativeToView(Point position)
        {
            return new Point(position.X - textView.ViewportLeft, position.Y + textView.ViewportTop);
        }
    }

    /// <summary>
    /// Marker tag with no data. Its presence on a span is what places a breakpoint glyph.
    /// </summary>
    internal class BreakpointTag : Microsoft.VisualStudio.Text.Editor.IGlyphTag
    {
    }

    /// <summary>
    /// Creates glyph tags from the shared breakpoint list, and asks the editor to refresh them
    /// whenever that list changes.
    /// </summary>
    class BreakpointTagger : ITagger<BreakpointTag>
    {
        #region Events

        public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakpointTagger"/> class.
        /// </summary>
        /// <param name="textView">The text view.</param>
        /// <param name="textBuffer">The text buffer.</param>

        internal BreakpointTagger(ITextView textView, ITextBuffer textBuffer)
        {
            // The constructor subscribes to the package-wide TestRunManager, so each tagger stays
            // subscribed until TextViewClosed runs for its view.
            this.textView = textView;
            this.textBuffer = textBuffer;

            // The tagger subscribes to a shared manager and unsubscribes when the view closes.
            METCALProjectPackage.Instance.TestRunManager.BreakpointsChanged += new BreakpointsChangedEvent(BreakpointsChanged);
            this.textView.Closed += TextViewClosed;
        }

        #endregion Constructor

        #region Fields

        private ITextView textView;
        private ITextBuffer textBuffer;

        #endregion Fields

        #region ITagger Members

        /// <summary>
        /// The procedure name for this buffer selects its list of breakpoint line numbers. With no
        /// name, or no entry for it, no tags are produced. Each requested span is tagged whole when
        /// the line holding its start is in the list.
        /// </summary>
        public IEnumerable<ITagSpan<BreakpointTag>> GetTags(NormalizedSnapshotSpanCollection spans)
        {
            var procName = METCALProjectPackage.Instance.GetProcNameFromTextBuffer(textBuffer);
            if (string.IsNullOrEmpty(procName))
            {
                yield break;
            }

            var bpDict = METCALProjectPackage.Instance.TestRunManager.BreakPoints;
            if (!bpDict.ContainsKey(procName))
            {
                yield break;
            }

            var breakpointList = bpDict[procName];

            foreach (SnapshotSpan span in spans)
            {
                int lineNumber = textBuffer.CurrentSnapshot.GetLineNumberFromPosition(span.Start.Position);
                if (breakpointList.Contains(lineNumber))
                {
                    yield return new TagSpan<BreakpointTag>(span, new BreakpointTag());
                }
            }
        }

        #endregion ITagger Members

        #region Public Methods

        /// <summary>
        /// The changed range covers the entire current snapshot, so the editor asks again for tags
        /// on every line, whichever breakpoint changed.
        /// </summary>
        private void BreakpointsChanged(object sender, EventArgs e)
        {
            if (TagsChanged != null)
            {
                // It is OK to get the snapshot here because this is an event handler
                TagsChanged(this, new SnapshotSpanEventArgs(new SnapshotSpan(textBuffer.CurrentSnapshot, 0,
                    textBuffer.CurrentSnapshot.Length)));
            }
        }

        /// <summary>
        /// Removing through a new delegate instance works because delegate removal matches on
        /// target and method. This also drops the tagger's reference from the shared manager.
        /// </summary>
        private void TextViewClosed(object sender, EventArgs e)
        {
            textView.Closed -= TextViewClosed;
            METCALProjectPackage.Instance.TestRunManager.BreakpointsChanged -= new BreakpointsChangedEvent(BreakpointsChanged);
        }

        #endregion Public Methods
    }

    /// <summary>
    /// This class defines how the BreakpointTagger should be provided.
    /// The provider class is marked with [Export(typeof(IViewTaggerProvider))] so
    /// that it will get loaded by MEF when the editor starts up.
    /// </summary>
    [Export(typeof(IViewTaggerProvider))]
    [ContentType("METCALLanguage")]
    [TagType(typeof(BreakpointTag))]
    sealed class BreakpointTagProvider : IViewTaggerProvider
    {
        #region IViewTaggerProvider Members

        /// <summary>
        /// Returns null during mass conversion so that no tagger exists. Otherwise each call builds
        /// a new tagger that subscribes to TestRunManager.
        /// </summary>
        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer textBuffer) where T : ITag
        {
            //set or unset breakpoint does not work at mass conversion.
            if (McRegistry.IsMassConversion)
            {
                return null;
            }

            BreakpointTagger tagger = new BreakpointTagger(textView, textBuffer);
            return tagger as ITagger<T>;
        }

        #endregion IViewTaggerProvider Members
    }
}
