using System;
using System.Linq;

namespace MetConnect.Storage
{
    /// <summary>Copies what the runtime recorded for a calibration into its MetConnect work order rows.</summary>
    public static class ToConCalibration
    {
        /// <summary>The work order takes the procedure that was run.</summary>
        public static void ToCallSheet(ConCalibration calibration, Guid? procedureUid)
        {
            if (procedureUid.HasValue)
                calibration.CallSheet.nProcedureUID = procedureUid;
        }

        /// <summary>
        /// Each result section takes the run's times and procedure; each section's extension row
        /// takes the prompt answers (the prompt XML blob) in mField001.
        /// </summary>
        public static void ToCallSheetResults(ConCalibration calibration, string prompts)
        {
            foreach (var result in calibration.CallSheetResults)
            {
                result.tStartTime = calibration.StartDateTime;
                result.tEndTime = calibration.StopDateTime;
                result.nProcedureUID = calibration.CallSheet.nProcedureUID;
            }

            foreach (var resultEx in calibration.CallSheetResultExes.Where(x => !string.IsNullOrEmpty(prompts)))
                resultEx.mField001 = prompts;
        }
    }
}
