/*
 * Pairs a title string with a list of integers; the class adds only the Title property and
 * constructors to List<int>.
 */
using System.Collections.Generic;

namespace Selmetra.Calibration.ProcedureSelector
{
    internal class ExternalProgram: List<int>
    {
        string title;

        internal ExternalProgram()
        {
        }

        internal ExternalProgram(string title)
            : this()
        {
            this.title = title;
        }

        internal string Title { get => title; set => title = value; }
    }
}
