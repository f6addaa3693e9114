// Stand-in for MPFProj's project configurations (ProjectConfig, BuildableProjectConfig, ConfigProvider) and
// single-file generators: the shell asks these to build, debug and run custom tools.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project
{
    public class ConfigProvider
    {
        private readonly Dictionary<string, ProjectConfig> configurations = new Dictionary<string, ProjectConfig>(StringComparer.OrdinalIgnoreCase);

        public ConfigProvider(ProjectNode manager)
        {
            ProjectMgr = manager;
        }

        protected ProjectNode ProjectMgr { get; }

        protected virtual ProjectConfig CreateProjectConfiguration(string configName) => new ProjectConfig(ProjectMgr, configName);

        /// <summary>The configuration of that name, made once and kept.</summary>
        public ProjectConfig GetProjectConfiguration(string configName)
        {
            if (!configurations.TryGetValue(configName, out var config))
            {
                configurations[configName] = config = CreateProjectConfiguration(configName);
            }

            return config;
        }
    }

    public class ProjectConfig
    {
        public ProjectConfig(ProjectNode project, string configuration)
        {
            ProjectMgr = project;
            ConfigName = configuration;
        }

        public ProjectNode ProjectMgr { get; }

        public string ConfigName { get; }

        public virtual int QueryDebugLaunch(uint flags, out int fCanLaunch)
        {
            fCanLaunch = 0;
            return VSConstants.S_OK;
        }

        public virtual int DebugLaunch(uint grfLaunch) => VSConstants.E_NOTIMPL;

        public virtual int get_BuildableProjectCfg(out IVsBuildableProjectCfg pb)
        {
            pb = new BuildableProjectConfig(this);
            return VSConstants.S_OK;
        }
    }

    /// <summary>Builds a configuration: the project node's Build is run with the shell's output pane.</summary>
    public class BuildableProjectConfig : IVsBuildableProjectCfg
    {
        private readonly ProjectConfig config;

        public BuildableProjectConfig(ProjectConfig config)
        {
            this.config = config;
        }

        public virtual int StartBuild(IVsOutputWindowPane pane, uint options)
        {
            var result = config.ProjectMgr.Build(options, config.ConfigName, pane, null);
            return result == MSBuildResult.Successful ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        /// <summary>
        /// The callback is ignored and the cookie is 0; MPFProj keeps the callbacks and tells them
        /// when a build begins and ends.
        /// </summary>
        public int AdviseBuildStatusCallback(IVsBuildStatusCallback pIVsBuildStatusCallback, out uint pdwCookie)
        {
            pdwCookie = 0;
            return VSConstants.S_OK;
        }

        public int get_ProjectCfg(out IVsProjectCfg ppIVsProjectCfg)
        {
            ppIVsProjectCfg = null;
            return VSConstants.E_NOTIMPL;
        }

        public int QueryStartBuild(uint dwOptions, int[] pfSupported, int[] pfReady)
        {
            if (pfSupported != null && pfSupported.Length > 0) pfSupported[0] = 1;
            if (pfReady != null && pfReady.Length > 0) pfReady[0] = 1;
            return VSConstants.S_OK;
        }

        public int QueryStartClean(uint dwOptions, int[] pfSupported, int[] pfReady) => QueryStartBuild(dwOptions, pfSupported, pfReady);

        public int QueryStartUpToDateCheck(uint dwOptions, int[] pfSupported, int[] pfReady) => QueryStartBuild(dwOptions, pfSupported, pfReady);

        /// <summary>
        /// Always reports the build as done, where MPFProj reports it as not done while a build is
        /// in progress.
        /// </summary>
        public int QueryStatus(out int pfBuildDone)
        {
            pfBuildDone = 1;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Does nothing yet returns success, unlike MPFProj, which runs the Clean target.
        /// </summary>
        public int StartClean(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions) => VSConstants.S_OK;

        public int StartUpToDateCheck(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions) => VSConstants.E_NOTIMPL;

        public int Stop(int fSync) => VSConstants.S_OK;

        public int UnadviseBuildStatusCallback(uint dwCookie) => VSConstants.S_OK;

        public int Wait(uint dwMilliseconds, int fTickWhenMessageQNotEmpty) => VSConstants.S_OK;
    }

    public interface ISingleFileGenerator
    {
        void RunGenerator(string document);
    }

    /// <summary>Runs the custom tool of a file; custom tools are shell components, so nothing runs here.</summary>
    public class SingleFileGenerator : ISingleFileGenerator
    {
        public SingleFileGenerator(ProjectNode projectMgr)
        {
            ProjectMgr = projectMgr;
        }

        protected ProjectNode ProjectMgr { get; }

        public virtual void RunGenerator(string document)
        {
        }
    }
}
