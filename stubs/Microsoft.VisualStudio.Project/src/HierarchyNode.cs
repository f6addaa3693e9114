// Stand-in for MPFProj's HierarchyNode, FileNode and FolderNode: the nodes of a project tree shown in
// Solution Explorer. The tree, captions, paths and MSBuild metadata work; shell interaction is left out.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project.Automation;

namespace Microsoft.VisualStudio.Project
{
    public abstract class HierarchyNode : IDisposable
    {
        private static uint nextId = 1;
        private NodeProperties nodeProperties;

        protected HierarchyNode()
        {
            // One static counter numbers the nodes of every project, so a project root also gets
            // an ordinary id; MPFProj gives the root VSITEMID_ROOT and takes the other ids from
            // the project's item map.
            ID = nextId++;
        }

        protected HierarchyNode(ProjectNode root, ProjectElement element) : this()
        {
            ProjectMgr = root;
            ItemNode = element;
            root?.ItemIdMap.Add(this);
        }

        public ProjectNode ProjectMgr { get; protected set; }

        public ProjectElement ItemNode { get; protected set; }

        public uint ID { get; }

        public HierarchyNode Parent { get; set; }

        public HierarchyNode FirstChild { get; set; }

        public HierarchyNode LastChild { get; set; }

        public HierarchyNode NextSibling { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>The full path of the item; for file items the project folder plus the include.</summary>
        public virtual string Url => ItemNode == null ? string.Empty
            : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ProjectMgr.Url), ItemNode.GetMetadata("Include")));

        public virtual string Caption => Path.GetFileName(Url.TrimEnd('\\', '/'));

        public virtual string VirtualNodeName => ItemNode?.GetMetadata("Include")?.TrimEnd('\\', '/') ?? string.Empty;

        public virtual int SortPriority => 0;

        public virtual int MenuCommandId => VsMenus.IDM_VS_CTXT_NOCOMMANDS;

        public virtual Guid ItemTypeGuid => Guid.Empty;

        public virtual int ImageIndex => -1;

        public NodeProperties NodeProperties => nodeProperties ?? (nodeProperties = CreatePropertiesObject());

        /// <summary>The object behind the node for automation: the node itself.</summary>
        public virtual object Object => this;

        public virtual object GetIconHandle(bool open) => null;

        /// <summary>Stops (true) or resumes watching the item's file for changes made outside the editor.</summary>
        public virtual void IgnoreItemFileChanges(bool ignoreFlag)
        {
        }

        public virtual int Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        public virtual string GetEditLabel() => Caption;

        public virtual int SetEditLabel(string label) => VSConstants.S_OK;

        protected virtual NodeProperties CreatePropertiesObject() => null;

        protected virtual bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation) => false;

        protected virtual int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
            => (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;

        public virtual object GetAutomationObject() => null;

        public virtual string GetMkDocument() => Url;

        protected virtual DocumentManager GetDocumentManager() => new DocumentManager(this);

        public object GetService(Type type) => ProjectMgr?.Site?.GetService(type);

        /// <summary>
        /// Only links the node into the sibling chain; unlike MPFProj, no item-added notice goes to
        /// the shell's hierarchy listeners.
        /// </summary>
        public virtual void AddChild(HierarchyNode node)
        {
            node.Parent = this;
            if (LastChild == null)
            {
                FirstChild = node;
            }
            else
            {
                LastChild.NextSibling = node;
            }

            LastChild = node;
        }

        /// <summary>
        /// Unlinks the node but leaves it in ProjectMgr.ItemIdMap, where MPFProj also removes it
        /// from the map, so NodeFromItemId still finds a removed node here.
        /// </summary>
        public virtual void RemoveChild(HierarchyNode node)
        {
            HierarchyNode previous = null;
            for (var n = FirstChild; n != null; previous = n, n = n.NextSibling)
            {
                if (n != node)
                {
                    continue;
                }

                if (previous == null)
                {
                    FirstChild = n.NextSibling;
                }
                else
                {
                    previous.NextSibling = n.NextSibling;
                }

                if (LastChild == n)
                {
                    LastChild = previous;
                }

                n.NextSibling = null;
                n.Parent = null;
                return;
            }
        }

        /// <summary>The child, at any depth, whose path or include equals the name (case-insensitive).</summary>
        public HierarchyNode FindChild(string name)
        {
            for (var child = FirstChild; child != null; child = child.NextSibling)
            {
                if (string.Equals(child.Url, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(child.VirtualNodeName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }

                var inner = child.FindChild(name);
                if (inner != null)
                {
                    return inner;
                }
            }

            return null;
        }

        public virtual void OnItemsAppended(HierarchyNode parent)
        {
        }

        public virtual void OnPropertyChanged(HierarchyNode node, int propid, uint flags)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }

    public class FileNode : HierarchyNode
    {
        public FileNode(ProjectNode root, ProjectElement element) : base(root, element)
        {
        }

        public virtual string FileName
        {
            get => Caption;
            set => ItemNode.Item.UnevaluatedInclude = Path.Combine(Path.GetDirectoryName(ItemNode.GetMetadata("Include")) ?? string.Empty, value);
        }

        public override int ImageIndex => (int)ProjectNode.ImageName.File;

        public override object GetAutomationObject() => new OAFileItem(ProjectMgr?.GetAutomationObject() as OAProject, this);

        protected override NodeProperties CreatePropertiesObject() => new FileNodeProperties(this);

        protected virtual ISingleFileGenerator CreateSingleFileGenerator() => null;

        /// <summary>Changes the item's include to the new name; the file on disk is moved by the caller.</summary>
        protected virtual FileNode RenameFileNode(string oldFileName, string newFileName, uint newParentId)
        {
            ItemNode.Item.UnevaluatedInclude = ProjectMgr.GetRelativeInclude(newFileName);
            ProjectMgr.SetProjectFileDirty(true);
            return this;
        }
    }

    public class FolderNode : HierarchyNode
    {
        public FolderNode(ProjectNode root, string relativePath, ProjectElement element) : base(root, element)
        {
            VirtualNodeNameValue = relativePath;
        }

        private string VirtualNodeNameValue { get; }

        public override string VirtualNodeName => VirtualNodeNameValue.TrimEnd('\\', '/');

        public override string Url => Path.Combine(Path.GetDirectoryName(ProjectMgr.Url), VirtualNodeNameValue);

        public override int ImageIndex => (int)ProjectNode.ImageName.Folder;

        protected override NodeProperties CreatePropertiesObject() => new FolderNodeProperties(this);
    }

    /// <summary>Open state of a node's document; without a running document table nothing is open.</summary>
    public class DocumentManager
    {
        public DocumentManager(HierarchyNode node)
        {
            Node = node;
        }

        protected HierarchyNode Node { get; }

        public void GetDocInfo(out bool isOpen, out bool isDirty, out bool isOpenedByUs, out uint docCookie, out IVsPersistDocData persistDocData)
        {
            isOpen = isDirty = isOpenedByUs = false;
            docCookie = 0;
            persistDocData = null;
        }
    }
}
