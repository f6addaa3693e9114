/*
 * Finds where the step table header of a procedure text sits in an editor snapshot, as a count of
 * lines.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Text;

namespace Selmetra.Metcal.Editor.Project
{
    internal static class EditorHelper
    {
        public static int GetLastHeaderLine(ITextSnapshot textSnapshot)
        {
            int lastHeader = 0;
            string header = "STEP    FSC    RANGE NOMINAL        TOLERANCE     MOD1        MOD2  3  4 CON";

            foreach (var line in textSnapshot.Lines)
            {
                lastHeader++;
                // Only the line is upper-cased, so the header matches in any case. Example: the
                // header on the third line returns 3; with no header, the line count is returned.
                if (line.GetText().ToUpper().Contains(header))
                {
                    break;
                }
            }
            return lastHeader;
        }
    }
}
