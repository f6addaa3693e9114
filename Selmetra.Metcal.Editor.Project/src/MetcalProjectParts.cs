using System;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualStudio.Project;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Makes the project's configurations: every configuration is an McProjectConfig, which cannot
    /// be debug-launched and clears the Error List before it builds.
    /// </summary>
    internal class MetcalConfigProvider : ConfigProvider
    {
        public MetcalConfigProvider(ProjectNode manager)
            : base(manager)
        {
        }

        protected override ProjectConfig CreateProjectConfiguration(string configName)
        {
            return new McProjectConfig(ProjectMgr, configName);
        }
    }

    /// <summary>
    /// The custom-tool runner of procedure and miscellaneous files; its presence selects the
    /// Metcal property objects for the file nodes.
    /// </summary>
    internal class MetcalSingleFileGenerator : SingleFileGenerator
    {
        public MetcalSingleFileGenerator(ProjectNode projectMgr)
            : base(projectMgr)
        {
        }
    }

    /// <summary>
    /// Display name of a property taken from the package's string resources (MetcalSR); the
    /// resource name itself when there is no such string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    internal sealed class MetcalLocDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string name;

        public MetcalLocDisplayNameAttribute(string name)
        {
            this.name = name;
        }

        public override string DisplayName => MetcalSR.GetString(name, CultureInfo.CurrentUICulture) ?? name;
    }

    /// <summary>
    /// Description of a property taken from the package's string resources (MetcalSR), looked up
    /// once on first use.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class MetcalSRDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;

        public MetcalSRDescriptionAttribute(string description)
            : base(description)
        {
        }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    replaced = true;
                    DescriptionValue = MetcalSR.GetString(base.Description, CultureInfo.CurrentUICulture) ?? base.Description;
                }

                return base.Description;
            }
        }
    }
}
