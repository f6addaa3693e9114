using System.Text.RegularExpressions;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Reduces an external procedure command line to its first space-free token, after dropping
    /// switch flags and [sN] markers.
    /// </summary>
    public static class FscLineCleanUp
    {
        //  external(w -b0.333333 "c:\\Metcal\\Pro\\37\\Selmetra3600\\procedures\\CorrosiveGasAndComponentLeakTestVerifyAccuracy.pro")
        public static string CleanUpExternalCommand(string fscStatementLine)
        {
            // Everything after this is lower case, so the flag and marker matches below are
            // case-insensitive and the returned path is lower case too.
            fscStatementLine = fscStatementLine.ToLower();

            // The flag removals only run when a dash is present at all.
            if (fscStatementLine.Contains("-"))
            {
                // Each flag, in this order, is removed only where it stands as a switch,
                // at the start of the line or after whitespace.
                foreach (char flag in "naxibwu")
                {
                    fscStatementLine = Regex.Replace(fscStatementLine, @"(?<=^|\s)-" + flag, string.Empty);
                }
            }

            // Removes the markers [s1] through [s20]; higher numbers are left in place. Trim after
            // each pass strips leading spaces the removals expose.
            for (int count = 1; count < 21; count++)
            {
                fscStatementLine = fscStatementLine.Replace("[s" + count.ToString() + "]", string.Empty).Trim();
            }

            // Only the text before the first space is kept, so anything after the first token is
            // dropped.
            if (fscStatementLine.Contains(" "))
            {
                fscStatementLine = fscStatementLine.Substring(0, fscStatementLine.IndexOf(" ")).Trim();
            }


            return fscStatementLine;
        }
    }
}
