/*
 * Splits a command line into words on spaces and tabs, keeping quoted runs together and dropping
 * the quote marks.
 */
using System.Collections.Generic;
using System.Text;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class StringHelper
    {
        public static List<string> ParseText(string input)
        {
            var sb = new StringBuilder();
            var inStr = false;
            var words = new List<string>();

            // Null or empty input returns an empty list.
            if (string.IsNullOrEmpty(input)) return words;

            foreach (var c in input)
            {
                switch (c)
                {
                    // Outside quotes, whitespace ends the current word, and repeated whitespace
                    // adds no empty words. Inside quotes, it is kept.
                    case '\t':
                    case ' ':
                        if (!inStr)
                        {
                            if (sb.Length > 0)
                            {
                                words.Add(sb.ToString());
                                sb.Clear();
                            }
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                    // A closing quote ends the word, so `set "a b" c` gives set, "a b" without
                    // quotes, and c. An opening quote does not end a word, so `ab"cd"` gives abcd.
                    // Empty quotes add nothing.
                    case '"':
                        if (inStr && sb.Length > 0)
                        {
                            words.Add(sb.ToString());
                            sb.Clear();
                        }
                        inStr = !inStr;
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }

            // The last word is added here, including text after an unclosed quote.
            if (sb.Length > 0)
            {
                words.Add(sb.ToString());
                sb.Clear();
            }

            return words;
        }
    }
}
