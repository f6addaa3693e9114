using System;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>One saved run of a procedure on an asset for a work order, with its sections' results.</summary>
    public class WorkOrderSummary
    {
        public string AssetNumber { get; set; }
        public Guid AssetKey { get; set; }
        public Guid WorkOrderKey { get; set; }
        public DateTime? GroupStartDateTime { get; set; }
        public string WorkOrderNumber { get; set; }
        public string ProcedureName { get; set; }
        public Guid ResultGroupKey { get; set; }
        public bool LaunchedFromCalStudio { get; set; }
        public List<WorkOrderResultSummary> ResultSummaries { get; } = new List<WorkOrderResultSummary>();

        public override string ToString() => $"{GroupStartDateTime} {WorkOrderNumber} {ProcedureName}";
    }

    /// <summary>The result of one section of a run.</summary>
    public class WorkOrderResultSummary
    {
        public string WorkOrderResultPassFail { get; set; }
        public string WorkOrderResultSection { get; set; }
        public Guid WorkOrderResultUID { get; set; }

        public override string ToString() => $"{WorkOrderResultSection} {WorkOrderResultPassFail}";
    }
}
