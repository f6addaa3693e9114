using System.Collections.Generic;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// A standard (reference instrument) with the indexes of the procedures that use it.
    /// </summary>
    internal class Standard : List<int>
    {
        internal Standard(string title)
        {
            Title = title;
        }

        internal string Title { get; set; }
    }

    /// <summary>
    /// A sub-procedure with the indexes of the procedures that call it.
    /// </summary>
    internal class SubProcedure : List<int>
    {
        internal SubProcedure(string title)
        {
            Title = title;
        }

        internal string Title { get; set; }
    }
}
