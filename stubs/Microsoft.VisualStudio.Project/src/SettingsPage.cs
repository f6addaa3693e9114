// Stand-in for MPFProj's SettingsPage: a project property page shown in the project designer. The page binds
// its properties from the project when the project is set and writes them back on Apply.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project
{
    [ComVisible(true)]
    public abstract class SettingsPage : IDisposable
    {
        private bool isDirty;

        [System.ComponentModel.Browsable(false)]
        public string Name { get; set; }

        [System.ComponentModel.Browsable(false)]
        public ProjectNode ProjectMgr { get; private set; }

        /// <summary>Set by the pages themselves; protected, since a page's public writable properties are taken for its project properties.</summary>
        protected bool IsDirty
        {
            get => isDirty;
            set => isDirty = value;
        }

        protected abstract void BindProperties();

        protected abstract int ApplyChanges();

        /// <summary>The page is shown for the project: its properties are read from it.</summary>
        public void SetObjects(uint count, object[] objects)
        {
            ProjectMgr = objects?.OfType<ProjectNode>().FirstOrDefault() ?? objects?.OfType<NodeProperties>().Select(p => p.Node.ProjectMgr).FirstOrDefault();
            if (ProjectMgr != null)
            {
                BindProperties();
                isDirty = false;
            }
        }

        /// <summary>Writes the changed properties to the project.</summary>
        public int Apply()
        {
            if (!isDirty)
            {
                return VSConstants.S_OK;
            }

            var result = ApplyChanges();
            if (result == VSConstants.S_OK)
            {
                isDirty = false;
            }

            return result;
        }

        public void Dispose()
        {
            ProjectMgr = null;
        }
    }
}
