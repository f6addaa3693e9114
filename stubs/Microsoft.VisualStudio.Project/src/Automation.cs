// Stand-in for MPFProj's automation objects (OAProject, OAProjectItems, OAFileItem): the EnvDTE view of a
// project node and its file nodes. Names, paths, items and the node behind each (Object) work; members that
// need the running shell (DTE, code model, extenders, saving through the shell) give nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EnvDTE;

namespace Microsoft.VisualStudio.Project.Automation
{
    [ComVisible(true)]
    public class OAProject : EnvDTE.Project
    {
        public OAProject(ProjectNode project)
        {
            Project = project;
        }

        public ProjectNode Project { get; }

        public string Name
        {
            get => Project.Caption;
            // The name set is ignored in this stub; in MPFProj setting it renames the project.
            set { }
        }

        public string FileName => Project.Url;

        public string FullName => Project.Url;

        public bool IsDirty
        {
            get => Project.IsProjectFileDirty;
            set => Project.SetProjectFileDirty(value);
        }

        public bool Saved
        {
            get => !Project.IsProjectFileDirty;
            set => Project.SetProjectFileDirty(!value);
        }

        public object Object => Project;

        public ProjectItems ProjectItems => new OAProjectItems(this, Project);

        public string UniqueName => Project.Url;

        public string Kind => Project.ProjectGuid.ToString("B");

        public Projects Collection => null;

        /// <summary>
        /// Always null in this stub, while MPFProj gets the DTE object from the project's service
        /// provider.
        /// </summary>
        public DTE DTE => null;

        public Properties Properties => null;

        public object ExtenderNames => new string[0];

        public string ExtenderCATID => string.Empty;

        public ConfigurationManager ConfigurationManager => null;

        public Globals Globals => null;

        public ProjectItem ParentProjectItem => null;

        public CodeModel CodeModel => null;

        public object get_Extender(string ExtenderName) => null;

        public void SaveAs(string NewFileName) => Project.BuildProject.Save(NewFileName);

        public void Save(string FileName = "")
        {
            Project.BuildProject.Save(string.IsNullOrEmpty(FileName) ? Project.Url : FileName);
            Project.SetProjectFileDirty(false);
        }

        public void Delete()
        {
        }
    }

    /// <summary>The items directly below a node, as automation items.</summary>
    [ComVisible(true)]
    public class OAProjectItems : ProjectItems
    {
        private readonly OAProject project;
        private readonly HierarchyNode parent;

        public OAProjectItems(OAProject project, HierarchyNode parent)
        {
            this.project = project;
            this.parent = parent;
        }

        private List<ProjectItem> Items
        {
            get
            {
                var items = new List<ProjectItem>();
                for (var node = parent.FirstChild; node != null; node = node.NextSibling)
                {
                    items.Add(new OAFileItem(project, node));
                }

                return items;
            }
        }

        public int Count => Items.Count;

        public object Parent => parent.GetAutomationObject();

        public DTE DTE => null;

        public string Kind => string.Empty;

        public EnvDTE.Project ContainingProject => project;

        /// <summary>The item by 1-based index or by name.</summary>
        public ProjectItem Item(object index)
        {
            if (index is int i)
            {
                return Items[i - 1];
            }

            return Items.FirstOrDefault(x => string.Equals(x.Name, index as string, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("No item " + index);
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        /// <summary>
        /// This and the other Add methods throw here, where EnvDTE's ProjectItems adds the file,
        /// template, directory or folder to the project.
        /// </summary>
        public ProjectItem AddFromFile(string FileName) => throw new NotSupportedException();

        public ProjectItem AddFromTemplate(string FileName, string Name) => throw new NotSupportedException();

        public ProjectItem AddFromDirectory(string Directory) => throw new NotSupportedException();

        public ProjectItem AddFolder(string Name, string Kind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}") => throw new NotSupportedException();

        public ProjectItem AddFromFileCopy(string FilePath) => throw new NotSupportedException();
    }

    [ComVisible(true)]
    public class OAFileItem : ProjectItem
    {
        private readonly OAProject project;

        public OAFileItem(OAProject project, HierarchyNode node)
        {
            this.project = project;
            Node = node;
        }

        public HierarchyNode Node { get; }

        public object Object => Node;

        public string Name
        {
            get => Node.Caption;
            set { }
        }

        public short FileCount => 1;

        public EnvDTE.Project ContainingProject => project;

        public ProjectItems ProjectItems => new OAProjectItems(project, Node);

        public ProjectItems Collection => new OAProjectItems(project, Node.Parent);

        public bool IsDirty
        {
            // Always clean here; MPFProj asks the node's open document whether it is dirty.
            get => false;
            set { }
        }

        public bool Saved
        {
            get => true;
            set { }
        }

        public string Kind => Node is FolderNode ? EnvDTE.Constants.vsProjectItemKindPhysicalFolder : EnvDTE.Constants.vsProjectItemKindPhysicalFile;

        public Properties Properties => null;

        public DTE DTE => null;

        public FileCodeModel FileCodeModel => null;

        public Document Document => null;

        public EnvDTE.Project SubProject => null;

        public ConfigurationManager ConfigurationManager => null;

        public object ExtenderNames => new string[0];

        public string ExtenderCATID => string.Empty;

        public string get_FileNames(short index) => Node.Url;

        public bool get_IsOpen(string ViewKind = "{FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF}") => false;

        public object get_Extender(string ExtenderName) => null;

        public bool SaveAs(string NewFileName)
        {
            File.Copy(Node.Url, NewFileName, true);
            return true;
        }

        /// <summary>
        /// Does nothing in this stub, while EnvDTE's ProjectItem.Save saves the item's document.
        /// </summary>
        public void Save(string FileName = "")
        {
        }

        /// <summary>
        /// Returns null without opening anything; EnvDTE's Open opens the item in the given view
        /// and returns its window.
        /// </summary>
        public Window Open(string ViewKind = "{00000000-0000-0000-0000-000000000000}") => null;

        public void Remove() => Node.Parent?.RemoveChild(Node);

        public void ExpandView()
        {
        }

        public void Delete() => Remove();
    }
}
