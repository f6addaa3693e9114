using System;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Finds and rewrites unit symbols listed in the tables below.
    /// </summary>
    public static class SymbolHelper
    {
        #region Symbol Replacement Members

        /// <summary>
        /// List of symbol replacements. Key is the symbol to be found. Value is the symbol to replace the key.
        /// </summary>
        private static readonly Dictionary<string, string> _symbolReplacements = new Dictionary<string, string>
        {
            {"Î©", "â„¦"},
            {"Ω", "\u2126"},
        };

        /// <summary>
        /// List of symbols that are known to replace symbols that are used in the replacement symbol list.
        /// </summary>
        private static readonly List<string> _corruptibleSymbols = new List<string>
        {
            "â„¦",
            "Â°",
            "Âµ"
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces invalid symbols with symbols that are known to be ok to use.
        /// </summary>
        /// <param name="text">Text to search for invalid symbols</param>
        /// <param name="replacements">Replacements that were found and replaced.</param>
        /// <returns>Text after any replacements</returns>
        public static string ReplaceInvalidSymbols(string text, out List<string> replacements)
        {
            // Entries are applied in dictionary order, and each one sees the output of the
            // previous one.
            string answer = text;
            replacements = new List<string>();

            if (!string.IsNullOrWhiteSpace(answer))
            {
                foreach (KeyValuePair<string, string> replaceSymbol in _symbolReplacements)
                {
                    var symbol = replaceSymbol.Key;
                    if (answer.Contains(symbol))
                    {
                        var replacement = replaceSymbol.Value;

                        MCLogger.Log("ReplaceInvalidSymbols - incoming text: " + text, LogVerbosity.Detailed);
                        MCLogger.Log("  Found - replacing '" + symbol + "' with '" + replacement + "'...", LogVerbosity.Detailed);
                        answer = answer.Replace(symbol, replacement); // replacement
                        // Records the symbols that were found, each listed once.
                        if (!replacements.Contains(symbol))
                        {
                            replacements.Add(symbol);
                        }
                        MCLogger.Log("  Replacements made - result: " + answer + "...", LogVerbosity.Detailed);
                    }
                }
            }

            return answer;
        }

		/// <summary>
		/// Checks if a block of text contains a character that is known to be corrupted by the CSV printer.
		/// </summary>
		/// <param name="text">Text which may/may not contain corruptible symbols</param>
		public static bool ContainsCorruptibleSymbol(string text)
		{
			// Any listed symbol counts as a match. A null text throws.
			foreach (string symbol in _corruptibleSymbols)
			{
				if (text.Contains(symbol))
				{
					MCLogger.Log("Text contains a corruptible symbol: " + text, LogVerbosity.Detailed);
					return true;
				}
			}

			return false;
		}

        #endregion
    }
}
