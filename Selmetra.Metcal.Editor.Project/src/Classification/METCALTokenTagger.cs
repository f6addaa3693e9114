/*
 * Tags METCAL text one line at a time. A comment or separator line is tagged as a whole. Any other
 * line is split on spaces, tabs and equals signs, and each piece found in the token map is tagged.
 * Header, configuration and tag-block keywords cover their whole line, while other keywords cover
 * only their own characters. Tags are built lazily for each requested span, and because
 * TagsChanged keeps no handlers, the tagger never announces changes itself.
 */
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;
using System;
using System.Collections.Generic;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// METCALTokenTagger defines the behavior of processing text and adding the TokenTag to these spans.
    /// </summary>
    internal sealed class METCALTokenTagger : ITagger<METCALTokenTag>
    {
        private ITextBuffer buffer;
        private IDictionary<string, METCALToken> metcalTokens;

        internal METCALTokenTagger(ITextBuffer buffer)
        {
            this.buffer = buffer;
            metcalTokens = METCALTokenList.TokenMap;
        }

        public event EventHandler<SnapshotSpanEventArgs> TagsChanged
        {
            add { }
            remove { }
        }

        public IEnumerable<ITagSpan<METCALTokenTag>> GetTags(NormalizedSnapshotSpanCollection spans)
        {
            //Traverse the passed-in spans to calculate their token types
            foreach (var curSpan in spans)
            {
                // Only the line holding the span's start is read, so a span that reaches into
                // later lines is tagged from its first line alone.
                var containingLine = curSpan.Start.GetContainingLine();
                int curLoc = containingLine.Start.Position;

                string text = containingLine.GetText();

                // Comment and separator lines are checked first, so keywords inside them get no
                // tags of their own.
                if (METCALClassificationSource.IsCommentLine(text))
                {
                    var tokenSpan = new SnapshotSpan(containingLine.Start, containingLine.End);
                    yield return new TagSpan<METCALTokenTag>(tokenSpan, new METCALTokenTag(METCALTokenType.comment, null));
                }
                else if (METCALClassificationSource.IsSeparatorLine(text))
                {
                    var tokenSpan = new SnapshotSpan(containingLine.Start, containingLine.End);
                    yield return new TagSpan<METCALTokenTag>(tokenSpan, new METCALTokenTag(METCALTokenType.separator, null));
                }
                else
                {
                    char[] spliters = { ' ', '\t', '=' };

                    // Lookups use the lowercased text. Adjacent separators produce empty pieces,
                    // which match nothing but still move the position forward below.
                    var tokensInLine = text.ToLower().Split(spliters);
                    //Traverse the cleaned tokens and tag them as needed
                    foreach (var token in tokensInLine)
                    {
                        if (metcalTokens.ContainsKey(token))
                        {
                            METCALToken curToken = metcalTokens[token];

                            if (curToken.Type == METCALTokenType.header ||
                                curToken.Type == METCALTokenType.headerBlue ||
                                curToken.Type == METCALTokenType.configuration ||
                                curToken.Type == METCALTokenType.tagDescription ||
                                curToken.Type == METCALTokenType.tagEnd ||
                                curToken.Type == METCALTokenType.tagExecutionTimeInMinutes ||
                                curToken.Type == METCALTokenType.tagHasOperatorPrompts ||
                                curToken.Type == METCALTokenType.tagIsRequired ||
                                curToken.Type == METCALTokenType.tagName ||
                                curToken.Type == METCALTokenType.tagNotes ||
                                curToken.Type == METCALTokenType.tagParent ||
                                curToken.Type == METCALTokenType.tagPrerequisites ||
                                curToken.Type == METCALTokenType.tagStart)
                            {
                                // These keywords color the whole line, and the tag is returned
                                // without checking overlap with curSpan. A line with several such
                                // keywords gets one whole-line tag for each.
                                var tokenSpan = new SnapshotSpan(containingLine.Start, containingLine.End);
                                yield return new TagSpan<METCALTokenTag>(tokenSpan, new METCALTokenTag(curToken.Type, token));
                            }
                            else
                            {
                                // The offset is counted from the line start, not from the span. A
                                // tag is returned only if it overlaps the requested span, so
                                // tokens on the same line but outside the span are skipped.
                                var tokenSpan = new SnapshotSpan(curSpan.Snapshot, new Span(curLoc, token.Length));
                                if (tokenSpan.IntersectsWith(curSpan))
                                {
                                    yield return new TagSpan<METCALTokenTag>(tokenSpan, new METCALTokenTag(curToken.Type, token));
                                }
                            }
                        }
                        // The extra one accounts for the single separator that Split removed,
                        // which keeps curLoc at the start of the next piece. Example: for "A=5" on
                        // a line starting at 100, "a" covers 100 to 101, and curLoc then becomes
                        // 102 for "5".
                        curLoc += token.Length + 1;
                    }
                }
            }
        }
    }
}
