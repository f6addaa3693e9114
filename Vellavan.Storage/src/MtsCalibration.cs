using System;
using System.Collections.Generic;
using Metcal.Storage;
using Vellavan.Client;

namespace Vellavan.Storage
{
    /// <summary>
    /// A calibration run kept on the asset-management server: the work order (call sheet) it belongs to with
    /// its extension record, the result records made for the run, and what the runtime hands in.
    /// </summary>
    public class MtsCalibration : Calibration
    {
        public MtsCalibration(MtsAsset asset)
        {
            MtsAsset = asset;
        }

        public MtsAsset MtsAsset { get; }

        public CallSheet CallSheet { get; set; }

        public CallSheetEx CallSheetEx { get; set; }

        public List<CallSheetResult> CallSheetResults { get; set; } = new List<CallSheetResult>();

        public List<CallSheetResultEx> CallSheetResultExs { get; set; } = new List<CallSheetResultEx>();

        public IList<CallSheetFile> CallSheetFiles { get; set; }

        /// <summary>The tag map files of the procedure splitter attached to the work order.</summary>
        public IList<File> ProcedureSplitterTagMapFiles { get; set; }

    }
}
