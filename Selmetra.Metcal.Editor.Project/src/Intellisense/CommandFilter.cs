/*
 * Hooks METCAL editing into the Visual Studio editor. CommandFilter intercepts editor commands. It
 * passes the package's compile and line-continuation commands to METCALProjectPackage, opens,
 * commits and dismisses completion sessions, and turns Return into a line split followed by a
 * single-line compile of the finished line. Any command it does not consume goes on to Next.
 * FscHelpCommandFilter is attached to editable METCAL views by its provider and shows help for a
 * token on the caret line. The completion and quick info sources read METCALTokenList, and each
 * provider here returns nothing while McRegistry.IsMassConversion is set.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio;
using System.Collections.Generic;
using System.Linq;

using Selmetra.Calibration.Metcal;
using Selmetra.Metcal.Editor.Project.Classification;
using Selmetra.Metcal.Editor.Project.Helpers;

namespace Selmetra.Metcal.Editor.Project.Intellisense
{
    /// <summary>
    /// Next is assigned from outside this class. Exec and QueryStatus forward every command they do
    /// not answer to it, so it must be set before the first command arrives.
    /// </summary>
    class CommandFilter : IOleCommandTarget
    {
        /// <summary>
        /// The alternate Return (a line break without compiling). The served SDK's VSStd2K set has
        /// no RETURN_ALTERNATE; its open-line command (Ctrl+Shift+Enter) is the key it answers.
        /// </summary>
        private const VSConstants.VSStd2KCmdID ReturnAlternate = VSConstants.VSStd2KCmdID.OPENLINEBELOW;

        private IWpfTextView TextView { get; set; }
        private Microsoft.VisualStudio.Language.Intellisense.ICompletionBroker Broker { get; set; }
        internal IOleCommandTarget Next { get; set; }

        public CommandFilter(IWpfTextView textView, ICompletionBroker broker)
        {
            this.currentSession = null;
            this.TextView = textView;
            this.Broker = broker;
        }

        /// <summary>
        /// Unboxes the native VARIANT of a typed-character command as a 16-bit value and converts
        /// it to the typed char.
        /// </summary>
        private char GetTypeChar(IntPtr pvaIn)
        {
            return (char)(ushort)Marshal.GetObjectForNativeVariant(pvaIn);
        }

        /// <summary>
        /// The completion session this filter started or adopted, or null when none is open. The
        /// Dismissed handler added in StartSession resets it, and Return, Tab and Escape fall back
        /// to plain behavior while it is null.
        /// </summary>
        private ICompletionSession currentSession;

        /// <summary>
        /// Works in three stages. Package commands are acted on but never marked handled, so they
        /// still reach Next. Standard editor commands may be consumed. After Next succeeds on a
        /// TYPECHAR, Filter narrows the open completion list to the text that now includes the new
        /// character.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            bool handled = false;

            int hresult = VSConstants.S_OK;

            // 1. Pre-process
            if (pguidCmdGroup == McCommands.METCALCmdSet)
            {
                switch (nCmdID)
                {
                    case (uint)ProjectCommandId.cmdidSingleLineCompile:
                        METCALProjectPackage.Instance.ClearMetcalOutput();
                        METCALProjectPackage.Instance.DoSingleLineCompile(TextView);
                        break;
                    case (uint)ProjectCommandId.cmdidFullCompile:
                        METCALProjectPackage.Instance.ClearMetcalOutput();
                        METCALProjectPackage.Instance.DoFullCompile(TextView);
                        break;
                    case (uint)ProjectCommandId.cmdidProcedureContConditional:
                        METCALProjectPackage.Instance.ContinueLine(TextView);
                        break;
                }
            }

            if (pguidCmdGroup == VSConstants.VSStd2K)
            {
                // The caret line's text is read for every standard editor command, because the
                // separator-line checks for Return, the alternate Return and Tab all need it.
                var caretLine = TextView.Caret.ContainingTextViewLine;
                var lineSnapShotPoint = caretLine.Start;
                var caretlinetext = lineSnapShotPoint.GetContainingLine().GetText();
                switch ((VSConstants.VSStd2KCmdID)nCmdID)
                {
                    case VSConstants.VSStd2KCmdID.AUTOCOMPLETE:
                    case VSConstants.VSStd2KCmdID.COMPLETEWORD:
                        handled = StartSession();
                        break;
                    // With a session open, Complete(false) commits only a selected item and
                    // consumes the key. Otherwise it dismisses the list and the newline goes
                    // through to Next.
                    case VSConstants.VSStd2KCmdID.RETURN:
                        if (currentSession == null)
                        {
                            // Return on a separator line is consumed and does nothing, so the line
                            // cannot be split.
                            if (METCALClassificationSource.IsSeparatorLine(caretlinetext))
                            { 
                                handled = true; 
                                break;
                            }
                            // The caret is split off, moved back onto the end of the completed
                            // upper line while DoSingleLineCompile runs, and then moved forward
                            // onto the new lower line. The else branch does the same whenever
                            // something other than whitespace lies before the caret.
                            if (this.IsCaretAtEndOfLine(TextView))
                            {
                                this.InsertCrLfAtCaret(TextView);
                                this.MoveCaretToEndOfPreviousLine(TextView);
                                METCALProjectPackage.Instance.ClearMetcalOutput();
                                METCALProjectPackage.Instance.DoSingleLineCompile(TextView);
                                this.MoveCaretToStartOfNextLine(TextView);
                                handled = true;
                                break;
                            }
                            else
                            {
                                // When only whitespace precedes the caret, nothing is split or
                                // compiled. The key is left unhandled, so Next inserts an ordinary
                                // newline.
                                if (this.IsCaretAtStartOfLine(TextView))
                                    break;
                                this.InsertCrLfAtCaret(TextView);
                                this.MoveCaretToEndOfPreviousLine(TextView);
                                METCALProjectPackage.Instance.ClearMetcalOutput();
                                METCALProjectPackage.Instance.DoSingleLineCompile(TextView);
                                this.MoveCaretToStartOfNextLine(TextView);
                                handled = true;
                                break;
                            }
                        }
                        handled = Complete(false);
                        break;
                    // Outside a session this key is always consumed and never compiles. It splits
                    // the line unless the line is a separator. Inside a session it is not handled
                    // and goes to Next.
                    case ReturnAlternate:
                        if (currentSession == null)
                        {
                            if (!METCALClassificationSource.IsSeparatorLine(caretlinetext))
                                this.InsertCrLfAtCaret(TextView);
                            handled = true;
                        }
                        break;
                    // Tab is swallowed on separator lines. Otherwise Complete(true) commits the
                    // session even when no item is selected. With no session Complete returns
                    // false, so the tab reaches Next.
                    case VSConstants.VSStd2KCmdID.TAB:
                        if (METCALClassificationSource.IsSeparatorLine(caretlinetext))
                        {
                            handled = true;
                            break;
                        }
                        handled = Complete(true);
                        break;
                    // Escape is consumed only when it dismisses an open session. Otherwise it
                    // passes on.
                    case VSConstants.VSStd2KCmdID.CANCEL:
                        handled = Cancel();
                        break;
                }
            }

            if (!handled)
                hresult = Next.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);

            // Filtering runs only after Next has inserted the typed character, so the list matches
            // the buffer text.
            if (ErrorHandler.Succeeded(hresult))
                if (pguidCmdGroup == VSConstants.VSStd2K && nCmdID == (uint)VSConstants.VSStd2KCmdID.TYPECHAR)
                    Filter();

            return hresult;
        }

        /// <summary>
        /// True at column 0 or when only whitespace lies before the caret. Example: for line "  X"
        /// with the caret at offset 2, the substring is two spaces, which trims to empty, so the
        /// result is true.
        /// </summary>
        private Boolean IsCaretAtStartOfLine(IWpfTextView textView)
        {
            var startSpot = textView.Caret.ContainingTextViewLine.Start.Position;
            var numCharToCaret = textView.Caret.Position.BufferPosition.Position - startSpot;
            if (numCharToCaret == 0)
                return true;
            var nonWhiteChars = textView.Caret.ContainingTextViewLine.Start.GetContainingLine().GetText()
                .Substring(0, numCharToCaret);
            return nonWhiteChars.Trim().Equals(string.Empty);
        }

        /// <summary>
        /// Counts the characters from the caret to the view line's end and checks that they are all
        /// whitespace. Example: for "ABC  " (5 chars) with the caret after C, numCharFromEnd is 2
        /// and Substring(3, 2) is two spaces, so the result is true.
        /// </summary>
        private Boolean IsCaretAtEndOfLine(IWpfTextView textView)
        {
            var numCharFromEnd = textView.Caret.ContainingTextViewLine.End.Position - textView.Caret.Position.BufferPosition.Position;
            if (numCharFromEnd == 0)
                return true;
            var allChars = textView.Caret.ContainingTextViewLine.Start.GetContainingLine().GetText();
            var nonWhiteChars = allChars.Substring(allChars.Length - numCharFromEnd, numCharFromEnd);
            return nonWhiteChars.Trim().Equals(string.Empty);
        }

        /// <summary>
        /// Line numbers are zero based, so the caret is on the last line when its line number plus
        /// one equals LineCount.
        /// </summary>
        private Boolean IsCaretOnLastLine(IWpfTextView textView)
        {
            var snapTotalLines = textView.TextSnapshot.LineCount;
            var caretPos = textView.Caret.Position.BufferPosition.Position;
            if (textView.TextSnapshot.GetLineNumberFromPosition(caretPos) + 1 == snapTotalLines)
                return true;
            return false;
        }

        /// <summary>
        /// In one edit, replaces the whole caret line with the text before the caret plus CR LF,
        /// followed by the text after the caret. Example: "ABC DEF" with the caret before D becomes
        /// "ABC " and "DEF". It then moves the caret to the start of the view line it is on;
        /// callers reposition it afterwards.
        /// </summary>
        private void InsertCrLfAtCaret(IWpfTextView textView)
        {
            var lineStart = textView.Caret.ContainingTextViewLine.Start.Position;
            var lineText = textView.Caret.ContainingTextViewLine.Start.GetContainingLine().GetText();
            var numCharToCaret = textView.Caret.Position.BufferPosition.Position - lineStart;

            var beforeCaret = lineText.Substring(0, numCharToCaret) + "\r\n";
            var afterCaret = lineText.Substring(numCharToCaret, lineText.Length - numCharToCaret);

            var edit = textView.TextBuffer.CreateEdit();
            edit.Delete(lineStart, lineText.Length);
            edit.Insert(lineStart, beforeCaret);
            edit.Insert(lineStart, afterCaret);
            edit.Apply();
            this.MoveCaretToCurrentLineStart(textView);
        }

        private void MoveCaretToCurrentLineStart(IWpfTextView textView)
        {
            textView.Caret.MoveTo(textView.Caret.ContainingTextViewLine.Start);
        }

        /// <summary>
        /// Going to the line start and stepping back one caret position lands after the last
        /// character of the line above, skipping the line break as a unit.
        /// </summary>
        private void MoveCaretToEndOfPreviousLine(IWpfTextView textView)
        {
            textView.Caret.MoveTo(textView.Caret.ContainingTextViewLine.Start);
            textView.Caret.MoveToPreviousCaretPosition();
        }

        /// <summary>
        /// Going to the view line's end and one caret position forward crosses the line break onto
        /// the start of the next line.
        /// </summary>
        private void MoveCaretToStartOfNextLine(IWpfTextView textView)
        {
            textView.Caret.MoveTo(textView.Caret.ContainingTextViewLine.End);
            textView.Caret.MoveToNextCaretPosition();
        }

        /// <summary>
        /// Reselects the best match for the text typed so far and recalculates the set's filtering.
        /// It does nothing when no session is open.
        /// </summary>
        private void Filter()
        {
            if (currentSession == null)
                return;
            currentSession.SelectedCompletionSet.SelectBestMatch();
            currentSession.SelectedCompletionSet.Recalculate();
        }

        private bool Cancel()
        {
            if (currentSession == null)
                return false;
            currentSession.Dismiss();
            return true;
        }

        /// <summary>
        /// Returns whether the key was consumed. Without force, an unselected list is dismissed and
        /// the key passes on; with force, used by Tab, the session commits regardless of selection.
        /// </summary>
        private bool Complete(bool force)
        {
            if (currentSession == null)
                return false;
            if (!currentSession.SelectedCompletionSet.SelectionStatus.IsSelected && !force)
            {
                currentSession.Dismiss();
                return false;
            }
            else
            {
                currentSession.Commit();
                return true;
            }
        }

        /// <summary>
        /// Refuses if this filter already tracks a session. Otherwise it creates a session at a
        /// positive tracking point on the caret, which stays after text inserted there, or adopts
        /// the broker's first session if completion is already active. The Dismissed handler clears
        /// currentSession, which Filter, Cancel and Complete depend on.
        /// </summary>
        private bool StartSession()
        {
            if (currentSession != null)
                return false;

            SnapshotPoint caret = TextView.Caret.Position.BufferPosition;
            ITextSnapshot snapshot = caret.Snapshot;

            if (!Broker.IsCompletionActive(TextView))
            {
                currentSession = Broker.CreateCompletionSession(TextView, snapshot.CreateTrackingPoint(caret, PointTrackingMode.Positive), true);
            }
            else
            {
                currentSession = Broker.GetSessions(TextView)[0];
            }
            currentSession.Start();

            currentSession.Dismissed += (sender, args) =>
            {
                currentSession = null;
            };

            return true;
        }

        /// <summary>
        /// Reports the two completion commands as supported and enabled so they reach Exec. Only
        /// prgCmds[0] is examined, and every other query is answered by Next.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if (pguidCmdGroup == VSConstants.VSStd2K)
            {
                VSConstants.VSStd2KCmdID cmd = (VSConstants.VSStd2KCmdID)prgCmds[0].cmdID;
                if (cmd == VSConstants.VSStd2KCmdID.AUTOCOMPLETE || cmd == VSConstants.VSStd2KCmdID.COMPLETEWORD)
                {
                    prgCmds[0].cmdf = (uint)OLECMDF.OLECMDF_ENABLED | (uint)OLECMDF.OLECMDF_SUPPORTED;
                    return VSConstants.S_OK;
                }
            }
            return Next.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }
    }

    /// <summary>
    /// Gives each METCAL view a SmartIndent whose desired indentation is always 0, so new lines
    /// start at the first column.
    /// </summary>
    [Export(typeof(ISmartIndentProvider))]
    [ContentType("METCALLanguage")]
    internal class SmartIndentProvider : ISmartIndentProvider
    {
        ISmartIndent ISmartIndentProvider.CreateSmartIndent(ITextView textView)
        {
            return new SmartIndent();
        }

    }

    internal class SmartIndent : ISmartIndent
    {
        int? ISmartIndent.GetDesiredIndentation(ITextSnapshotLine line)
        {
            return 0;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// For editable METCAL views, except during mass conversion or when no WPF view can be
    /// obtained, inserts an FscHelpCommandFilter into the view's command chain. nextTarget is
    /// filled from AddCommandFilter's out parameter, and Exec forwards through it.
    /// </summary>
    [Export(typeof(IVsTextViewCreationListener))]
    [ContentType("METCALLanguage")]
    [TextViewRole(PredefinedTextViewRoles.Editable)]
    internal class FscHelpControllerProvider : IVsTextViewCreationListener
    {

        /// <summary>
        /// Supplied by MEF through the Import attribute.
        /// </summary>
        [Import]
        private IVsEditorAdaptersFactoryService AdaptersFactory = null;

        public void VsTextViewCreated(IVsTextView textViewAdapter)
        {
            if (McRegistry.IsMassConversion)
            {
                return;
            }
            IWpfTextView textView = AdaptersFactory.GetWpfTextView(textViewAdapter);
            if (textView == null)
                return;
            var filter = new FscHelpCommandFilter(textView);
            IOleCommandTarget next;
            textViewAdapter.AddCommandFilter(filter, out next);
            filter.nextTarget = next;
        }
    }

    internal class FscHelpCommandFilter : IOleCommandTarget
    {
        IWpfTextView textView;
        internal IOleCommandTarget nextTarget;

        public FscHelpCommandFilter(IWpfTextView textView)
        {
            this.textView = textView;
        }

        /// <summary>
        /// For the FSC help command, sets FscHelpHandled, splits the caret line on single spaces,
        /// lowercases each piece, and shows help for the first piece found in TokenMap, or
        /// ShowFscHelp(null) when none is found. Runs of spaces yield empty pieces, for example "A
        /// B" gives "A", "", "B". The command is always forwarded to nextTarget afterwards,
        /// including the help command.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if(pguidCmdGroup == McCommands.METCALCmdSet && nCmdID == (uint)ProjectCommandId.cmdidFscHelp)
            {
                var span = textView.Caret.ContainingTextViewLine.Extent.Span;
                var tokens = textView.TextSnapshot.GetText(span).Split(' ');

                var showWindow = false;

                METCALProjectPackage.Instance.FscHelpHandled = true;

                // search for key tokens
                foreach(var token in tokens)
                {
                    var key = token.ToLower();
                    if(METCALTokenList.TokenMap.ContainsKey(key))
                    {
                        var url = METCALTokenList.TokenMap[key].HelpId;
                        METCALProjectPackage.Instance.ShowFscHelp(url);
                        showWindow = true;
                        break;
                    }
                }

                if(!showWindow)
                {
                    METCALProjectPackage.Instance.ShowFscHelp(null);
                }
            }

            // continue
            return nextTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }

        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            return nextTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }
    }

    [Export(typeof(ICompletionSourceProvider))]
    [ContentType("METCALLanguage")]
    [Name("metcalCompletion")]
    internal class METCALCompletionSourceProvidor : ICompletionSourceProvider
    {
        /// <summary>
        /// Returning null during mass conversion means METCAL buffers get no completion source
        /// then.
        /// </summary>
        public ICompletionSource TryCreateCompletionSource(ITextBuffer textBuffer)
        {
            if (McRegistry.IsMassConversion)
            {
                return null;
            }
            return new METCALCompletionSource(textBuffer);
        }
    }

    internal class METCALCompletionSource : ICompletionSource
    {
        private ITextBuffer buffer;
        private bool disposed = false;

        public METCALCompletionSource(ITextBuffer buffer)
        {
            this.buffer = buffer;
        }

        /// <summary>
        /// Throws once disposed. It walks back from the trigger point to the preceding whitespace
        /// or line start to find the word being typed, and offers InstrumentFSCs against that span.
        /// Example: for "X ABC" with the trigger after C, the span starts at offset 2 and covers
        /// "ABC". The span is EdgeInclusive, so it grows as typing continues.
        /// </summary>
        public void AugmentCompletionSession(ICompletionSession session,
           IList<CompletionSet> completionSets)
        {
            if (this.disposed)
                throw new ObjectDisposedException("METCALCompletionSource");

            var snapshot = this.buffer.CurrentSnapshot;

            SnapshotPoint currentPoint = session.GetTriggerPoint(snapshot).Value;

            var containingLine = currentPoint.GetContainingLine();

            SnapshotPoint spanStart = currentPoint;
            // The line-start check comes first, so the character before the line start is never
            // read.
            while ((spanStart > containingLine.Start) &&
                !Char.IsWhiteSpace((spanStart - 1).GetChar()))
            {
                spanStart -= 1;
            }

            var trackingSpan = snapshot.CreateTrackingSpan(
                    new SnapshotSpan(spanStart, currentPoint),
                    SpanTrackingMode.EdgeInclusive
                );

            completionSets.Add(
             new CompletionSet(
                 "FSCs",
                 "FSCs",
                 trackingSpan,
                 METCALTokenList.InstrumentFSCs,
                 Enumerable.Empty<Completion>()));
        }

        public void Dispose()
        {
            disposed = true;
        }

    }

    [Export(typeof(IQuickInfoSourceProvider))]
    [ContentType("METCALLanguage")]
    [Name("metcalQuickInfo")]
    internal class METCALQuickInfoSourceProvider : IQuickInfoSourceProvider
    {
        [Import]
        IBufferTagAggregatorFactoryService aggregatorFactory = null;

        /// <summary>
        /// Each quick info source gets its own aggregator of METCALTokenTag tags over the buffer.
        /// </summary>
        public IQuickInfoSource TryCreateQuickInfoSource(ITextBuffer textBuffer)
        {
            if (McRegistry.IsMassConversion)
            {
                return null;
            }
            return new METCALQuickInfoSource(textBuffer, aggregatorFactory.CreateTagAggregator<METCALTokenTag>(textBuffer));
        }
    }

    internal class METCALQuickInfoSource : IQuickInfoSource
    {
        private ITagAggregator<METCALTokenTag> aggregator;
        private ITextBuffer buffer;
        private bool disposed = false;

        public METCALQuickInfoSource(ITextBuffer buffer, ITagAggregator<METCALTokenTag> aggregator)
        {
            this.aggregator = aggregator;
            this.buffer = buffer;
        }

        /// <summary>
        /// Collects the METCALTokenTag tags touching the empty span at the trigger point. For each
        /// tag whose lowercased name is a TokenMap key, the applicable span becomes the tag's first
        /// buffer span. If the token has a description, text made of the uppercased name and a
        /// colon, then the description on the next line, is added. When several tags match, each
        /// adds content and the last one's span is kept.
        /// </summary>
        public void AugmentQuickInfoSession(IQuickInfoSession session, IList<object> quickInfoContent, out ITrackingSpan applicableToSpan)
        {
            applicableToSpan = null;

            if (this.disposed)
                throw new ObjectDisposedException("METCALQuickInfoSource");

            SnapshotPoint currentPoint = (session.GetTriggerPoint(buffer.CurrentSnapshot)).Value;
            var currentSpan = new SnapshotSpan(currentPoint, currentPoint);
            var mappingSpan = aggregator.GetTags(currentSpan);
            foreach (var item in mappingSpan)
            { 
                var currentWord = item.Tag.Name;
                if(!String.IsNullOrEmpty(currentWord) && METCALTokenList.TokenMap.ContainsKey(currentWord.ToLower()))
                {
                    var s = item.Span.GetSpans(buffer).First();
                    applicableToSpan = buffer.CurrentSnapshot.CreateTrackingSpan(
                        s,
                        SpanTrackingMode.EdgeExclusive
                        );

                    var token = METCALTokenList.TokenMap[currentWord.ToLower()];

                    if(!String.IsNullOrEmpty(token.Description))
                    {
                        var sb = new StringBuilder();

                        sb.AppendLine(currentWord.ToUpper() + ":");
                        sb.Append(token.Description);

                        quickInfoContent.Add(sb.ToString());
                    }
                }
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }


    /// <summary>
    /// Registered for the "text" content type, so it is offered for every text view, not only
    /// METCAL ones. It returns null during mass conversion and otherwise hands the view, its
    /// subject buffers and this provider to QuickInfoController.
    /// </summary>
    [Export(typeof(IIntellisenseControllerProvider))]
    [Name("QuickInfo Controller")]
    [ContentType("text")]
    internal class QuickInfoControllerProvider : IIntellisenseControllerProvider
    {

        /// <summary>
        /// Set by MEF composition through the Import attribute.
        /// </summary>
        [Import]
        internal IQuickInfoBroker QuickInfoBroker { get; set; }

        public IIntellisenseController TryCreateIntellisenseController(ITextView textView, IList<ITextBuffer> subjectBuffers)
        {
            if (McRegistry.IsMassConversion)
            {
                return null;
            }
            return new QuickInfoController(textView, subjectBuffers, this);
        }
    }
}
