/*
 * Carries the inputs and results of one PROC.DIR conversion: the caller fills in the proxy list,
 * paths and flags, then passes it to project creation. Afterwards the caller reads the failure
 * flags and log folder back from it.
 */
using System.Collections.Generic;
using Selmetra.Calibration.ProcedureSelector;

namespace Selmetra.Metcal.Editor.Project
{

    public class ProjectFromInstrumentLine
    {
        public ProjectFromInstrumentLine()
        {
        }

        public List<ProcedureProxy> procProxyList { get; set; }

        public string procdir { get; set; }

        public string tempPath { get; set; }

        public bool convertproc2pxe { get; set; }

        public string ConversionOutputDir { get; set; }

        public string outputDirPXE { get; set; }

        public bool fromPkm { get; set; }

        public bool projectFailures { get; set; }

        public bool buildFailures { get; set; }

        public bool processCanceled { get; set; }

        public string procDirOutputFolder { get; set; }

    }

}
