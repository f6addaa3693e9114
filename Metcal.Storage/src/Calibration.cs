/*
 * Base for a storage's own calibration class: plain get/set properties, with the four lists
 * created empty so a new run can be filled by Add without null checks.
 */
using System;
using System.Collections.Generic;

namespace Metcal.Storage
{
    /// <summary>
    /// The runtime's data of one calibration run, shared by the storages' own calibration classes.
    /// </summary>
    public abstract class Calibration : ICalibration
    {
        public DateTime? StartDateTime { get; set; }

        public DateTime? StopDateTime { get; set; }

        public string ProcedureUsed { get; set; }

        public string ProcPath { get; set; }

        public string Rev { get; set; }

        public string RevDate { get; set; }

        public string TPDUid { get; set; }

        public string ProcedureSplitterTagMap { get; set; }

        /// <summary>
        /// The lists start empty but stay settable, so assigning null brings back the null case the
        /// initializers avoid.
        /// </summary>
        public IList<IAsset> Standards { get; set; } = new List<IAsset>();

        public IList<Result> Results { get; set; } = new List<Result>();

        public IList<ResultsRaw> ResultsRaw { get; set; } = new List<ResultsRaw>();

        public IList<CalResults> CalResults { get; set; } = new List<CalResults>();
    }
}
