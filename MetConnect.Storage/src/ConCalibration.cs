using System;
using System.Collections.Generic;
using Metcal.Storage;

namespace MetConnect.Storage
{
    /// <summary>One calibration run of a MetConnect asset: the runtime's data and the database rows made for it.</summary>
    public class ConCalibration : Calibration
    {
        public ConCalibration(ConAsset asset)
        {
            Asset = asset;
        }

        public ConAsset Asset { get; }

        /// <summary>The work order (call sheet) the run is saved under, and its extension row.</summary>
        public RaldeNor.CallSheet CallSheet { get; set; }
        public RaldeNor.CallSheetEx CallSheetEx { get; set; }

        /// <summary>The result sections of the work order, with their extension rows.</summary>
        public IList<RaldeNor.CallSheetResult> CallSheetResults { get; set; } = new List<RaldeNor.CallSheetResult>();
        public IList<RaldeNor.CallSheetResultEx> CallSheetResultExes { get; set; } = new List<RaldeNor.CallSheetResultEx>();
    }
}
