// Stand-in for the Managed Package Framework for Projects (MPFProj): ProjectPackage, ProjectFactory.
// Visual Studio is the host and does not run here; these keep the members the procedure editor package calls.
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project
{
    /// <summary>Base of a package that owns a project type.</summary>
    public abstract class ProjectPackage : Package
    {
        /// <summary>The help context of the product (F1 keyword).</summary>
        public abstract string ProductUserContext { get; }
    }

    /// <summary>
    /// Creates project nodes for the shell: CreateProject gives the node, which then loads the project file.
    /// </summary>
    public abstract class ProjectFactory : IVsProjectFactory, IDisposable
    {
        protected ProjectFactory(Package package)
        {
            Package = package;
        }

        protected Package Package { get; private set; }

        protected abstract ProjectNode CreateProject();

        public virtual int CanCreateProject(string pszFilename, uint grfCreateFlags, out int pfCanCreate)
        {
            pfCanCreate = 1;
            return VSConstants.S_OK;
        }

        public virtual int CreateProject(string pszFilename, string pszLocation, string pszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppvProject, out int pfCanceled)
        {
            var node = CreateProject();
            node.Load(pszFilename);
            ppvProject = Marshal.GetIUnknownForObject(node);
            pfCanceled = 0;
            return VSConstants.S_OK;
        }

        public virtual int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) => VSConstants.S_OK;

        public virtual int Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
