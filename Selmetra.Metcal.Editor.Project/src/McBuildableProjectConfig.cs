/*
 * Build configuration that empties the Error List's tasks and then hands the build to the base
 * BuildableProjectConfig, so tasks from an earlier build are gone before the new one starts.
 */
using Microsoft.VisualStudio.Shell.Interop;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Buildable configuration that clears the Error List before each build
    /// </summary>
    internal class McBuildableProjectConfig : Microsoft.VisualStudio.Project.BuildableProjectConfig
    {
        private McProjectConfig projectConfig;

        public McBuildableProjectConfig(McProjectConfig projectConfig)
            : base(projectConfig)
        {
            this.projectConfig = projectConfig;
        }

        public override int StartBuild(IVsOutputWindowPane output, uint options)
        {
            // Clearing has to come before base.StartBuild, so the tasks the new build adds are
            // kept.
            METCALProjectPackage.Instance.ErrorList.Tasks.Clear();

            return base.StartBuild(output, options);
        }
    }
}
