/*
 * A project configuration that reports it cannot be debug-launched and hands out one cached
 * buildable configuration.
 */
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

using VSConstants = Microsoft.VisualStudio.VSConstants;

namespace Selmetra.Metcal.Editor.Project
{
    public class McProjectConfig : ProjectConfig
    {
        BuildableProjectConfig buildableCfg;

        public McProjectConfig(ProjectNode project, string configuration)
            :base(project, configuration)
        { }

		#region IVsDebuggableProjectCfg methods
        public override int QueryDebugLaunch(uint flags, out int fCanLaunch)
        {
            // Zero tells the shell that launching is unavailable. DebugLaunch below does nothing
            // and reports success.
            fCanLaunch = 0;
            return VSConstants.S_OK;
        }

		public override int DebugLaunch(uint flags)
        {
			return VSConstants.S_OK;
	    }
		#endregion

        public override int get_BuildableProjectCfg(out IVsBuildableProjectCfg pb)
        {
            // Created on the first request and reused, so every caller of this configuration gets
            // the same object.
            if (buildableCfg == null)
                buildableCfg = new McBuildableProjectConfig(this);
            pb = buildableCfg;
            return VSConstants.S_OK;
        }
    }
}
