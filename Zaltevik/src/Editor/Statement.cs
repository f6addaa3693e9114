using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zaltevik
{
    /// <summary>The function select codes (FSCs) that the editor looks for in a procedure's statements.</summary>
    public enum StatementNumbers
    {
        Other,
        CALL,
        PIC,
        PICE,
        DLDPIC,
        PROMPTPIC,
        DOS,
        EXT,
    }

    /// <summary>
    /// One statement of a procedure: a step line ("1.002  PIC  name") with its continuation lines
    /// (later lines that repeat the same step number).
    /// </summary>
    public class Statement
    {
        internal Statement(string step, string fsc, IList<string> texts, int lineIndex)
        {
            Step = step;
            Fsc = fsc;
            Texts = texts;
            LineIndex = lineIndex;
            Number = Enum.TryParse(fsc, true, out StatementNumbers number) && Enum.IsDefined(typeof(StatementNumbers), number)
                ? number : StatementNumbers.Other;
        }

        public StatementNumbers Number { get; }

        public string Step { get; }

        public string Fsc { get; }

        /// <summary>The text after the FSC, one entry per line of the statement.</summary>
        public IList<string> Texts { get; }

        /// <summary>0-based index of the statement's first line in the procedure.</summary>
        public int LineIndex { get; }

        public string Text => string.Join(" ", Texts.Select(t => t.Trim())).Trim();

        /// <summary>The statements of the procedure's lines; comment and header lines are not statements.</summary>
        internal static List<Statement> Parse(IList<string> lines)
        {
            var statements = new List<Statement>();
            for (int i = 0; i < lines.Count; i++)
            {
                var tokens = Split(lines[i], 3);
                if (tokens.Length < 2 || !IsStep(tokens[0]))
                {
                    continue;
                }

                var texts = new List<string> { tokens.Length > 2 ? tokens[2] : string.Empty };
                int start = i;
                while (i + 1 < lines.Count)
                {
                    var next = Split(lines[i + 1], 3);
                    if (next.Length < 2 || next[0] != tokens[0] || !string.Equals(next[1], tokens[1], StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }

                    texts.Add(next.Length > 2 ? next[2] : string.Empty);
                    i++;
                }

                statements.Add(new Statement(tokens[0], tokens[1].ToUpperInvariant(), texts, start));
            }

            return statements;
        }

        private static string[] Split(string line, int count)
            => line.Trim().Split(new[] { ' ', '\t' }, count, StringSplitOptions.RemoveEmptyEntries);

        private static bool IsStep(string token)
            => token.Length > 0 && char.IsDigit(token[0]) && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
    }

    /// <summary>
    /// A picture statement (PIC, PICE, DLDPIC, PROMPTPIC): the picture file it shows. Options start
    /// with '-'; a name made of variables ([S1], [V x]) is an expression known only at run time.
    /// </summary>
    public class FscPic
    {
        public FscPic(Statement statement, bool isUtf8)
        {
            Line = statement.Text;
            var first = statement.Texts
                .SelectMany(t => t.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(t => !t.StartsWith("-", StringComparison.Ordinal));
            Path = first ?? string.Empty;
            HasExpression = Path.Contains("[");
        }

        public string Line { get; }

        public string Path { get; }

        public bool HasPath => Path.Length > 0;

        public bool HasExpression { get; }
    }

    /// <summary>An external command statement (DOS, EXT): its command line.</summary>
    public class FscDos
    {
        public FscDos(Statement statement, bool isUtf8)
        {
            Line = statement.Text;
        }

        public string Line { get; }
    }
}
