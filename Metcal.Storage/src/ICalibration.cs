using System;
using System.Collections.Generic;

namespace Metcal.Storage
{
    /// <summary>One calibration run of an asset, as the runtime fills it and a storage back end saves it.</summary>
    public interface ICalibration
    {
        DateTime? StartDateTime { get; set; }

        DateTime? StopDateTime { get; set; }

        /// <summary>Name of the procedure run.</summary>
        string ProcedureUsed { get; set; }

        /// <summary>Path of the procedure file run.</summary>
        string ProcPath { get; set; }

        string Rev { get; set; }

        string RevDate { get; set; }

        /// <summary>Uid of the type/procedure default the procedure came from, if any.</summary>
        string TPDUid { get; set; }

        string ProcedureSplitterTagMap { get; set; }

        IList<IAsset> Standards { get; set; }

        IList<Result> Results { get; set; }

        IList<ResultsRaw> ResultsRaw { get; set; }

        IList<CalResults> CalResults { get; set; }
    }
}
