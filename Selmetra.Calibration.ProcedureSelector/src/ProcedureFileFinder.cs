using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    public static class ProcedureFileFinder 
    {
        /// <summary>
        /// Loads and verifies all actionDetails.Procedure files in the \pro directory.
        /// Populates internal list of <see cref="Procedure"/>.
        /// </summary>
        public static void LoadAllProcedures(bool doValidation)
        {
            // Validation and the UI flag are passed through. The first argument suppresses the
            // corrupted-files message.
            Procedures.Instance.LoadProcedures(false, doValidation, true);
        }

        /// <summary>
        /// Returns a <see cref="ProcedureProxy"/> for the procedure associated with the passed in 
        /// instrument line.
        /// </summary>
        /// <param name="instrumentLine"></param>
        /// <returns></returns>
        public static ProcedureProxy FindProFile(string instrumentLine)
        {
            // The instrument line is compared without case against all six instrument line fields.
            var procs = Procedures.Instance.Where(p =>
                p.InstrumentLine1.ToLower() == instrumentLine.ToLower()
                || p.InstrumentLine2.ToLower() == instrumentLine.ToLower()
                || p.InstrumentLine3.ToLower() == instrumentLine.ToLower()
                || p.InstrumentLine4.ToLower() == instrumentLine.ToLower()
                || p.InstrumentLine5.ToLower() == instrumentLine.ToLower()
                || p.InstrumentLine6.ToLower() == instrumentLine.ToLower()
                );
            
            // Only the first match in list order is wrapped. With no match the result is null.
            return (procs.Count() > 0 ? new ProcedureProxy(instrumentLine, procs.ElementAt(0)) : null);
        }
    }
}
