using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Selmetra.Metcal.Editor.Project {
    /// <summary>
    /// This GUID must match the project factory GUID that the package registers.
    /// </summary>
    [Guid(McCommands.guidMETCALProjectFactory)]
    internal class McProjectFactory : ProjectFactory {
        private readonly METCALProjectPackage package;

        internal List<McProjectNode> Projects
        {
            get => projects;
        }

        private readonly List<McProjectNode> projects = new List<McProjectNode>();

        public McProjectFactory(METCALProjectPackage package)
            : base(package)
        {
            this.package = package;
            package.ProjectPurge += Package_ProjectPurge;
        }

        private void Package_ProjectPurge()
        {
            Cleanup();
        }

        /// <summary>
        /// Create the project via COM delegation.
        /// Applications can call McProjectFactory.CreateInstance<McProjectFactory>
        /// These applications will not go through the IVsSolution2.CreateInstance() method
        /// which is implemented in ProjectFactory base class.
        /// In that case, they call us directly, we will create the project upon reception.
        /// </summary>
        /// <returns>ProjectNode</returns>
        public McProjectNode CreateMcProject()
        {
            return CreateProject() as McProjectNode;
        }

        #region base members
        /// <summary>
        /// Every project created is tracked so that Cleanup can dispose it later.
        /// </summary>
        protected override ProjectNode CreateProject()
        {
            var project = new McProjectNode();
            // The site comes from the package's OLE service provider; the cast throws if the
            // package does not supply one.
            project.SetSite((IServiceProvider)((System.IServiceProvider)this.package).GetService(typeof(IServiceProvider)));
            projects.Add(project);
            return project;
        }

        protected override void Dispose(bool disposing)
        {
            // Projects are cleaned up before the base dispose runs, so the base class sees an
            // empty list.
            Cleanup();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Remove loaded projects.
        /// </summary>
        public void Cleanup()
        {
            foreach (var p in projects.Where(x => x != null))
            {
                // Children are disposed before their project, and each project's ItemIdMap is
                // cleared.
                this.DisposeChildren(p);
                p.Dispose();
            }
            // Clearing the list makes a second Cleanup, for example a purge followed by Dispose,
            // do nothing.
            projects.Clear();
        }

        void DisposeChildren(HierarchyNode p)
        {
            // This walks the child nodes and recurses into their children, so each node in the
            // tree is disposed once.
            for (HierarchyNode n = p.FirstChild; n != null; )
            {
                HierarchyNode next = n.NextSibling;
                if (n.FirstChild != null)
                {
                    this.DisposeChildren(n);
                }
                n.Dispose();
                n = next;
            }
            p.ProjectMgr.ItemIdMap.Clear();
        }
        #endregion
    }
}
