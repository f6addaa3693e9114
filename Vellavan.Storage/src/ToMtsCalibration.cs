using System.Linq;

namespace Vellavan.Storage
{
    /// <summary>Copies what a calibration run found into the work order records saved for it.</summary>
    internal static class ToMtsCalibration
    {
        /// <summary>The work order records the procedure that was run (when it is known).</summary>
        public static void ToCallSheet(MtsCalibration calibration, System.Guid? procedureUid)
        {
            if (procedureUid.HasValue)
            {
                calibration.CallSheet.nProcedureUID = procedureUid;
            }
        }

        /// <summary>
        /// The run's result records get the run's procedure and, where the points did not already set them,
        /// its start and stop times.
        /// </summary>
        public static void ToCallSheetResults(MtsCalibration calibration)
        {
            foreach (var csr in calibration.CallSheetResults.Where(r => r != null))
            {
                csr.nProcedureUID = calibration.CallSheet.nProcedureUID;
                csr.tStartTime = csr.tStartTime ?? calibration.StartDateTime;
                csr.tEndTime = csr.tEndTime ?? calibration.StopDateTime;
            }
        }
    }
}
