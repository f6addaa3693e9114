/*
 * Represents a virtual folder in the project tree, which exists only as a caption and a set of
 * file names, not as a directory on disk. The include string given at construction lists the files
 * that belong under it, and Matches tests a file node against that list. Its Url is derived from
 * the project file's directory and the node's virtual name. Renaming only replaces the in-memory
 * caption, after checking siblings for a name clash.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;

namespace Selmetra.Metcal.Editor.Project {
    using VSConstants = Microsoft.VisualStudio.VSConstants;

    public class McFolderNode : HierarchyNode {
        string caption;
        /// <summary>
        /// Names are compared case-insensitively, so Matches treats "A.txt" and "a.txt" as the same
        /// entry.
        /// </summary>
        readonly HashSet<string> includes;

        public McFolderNode(ProjectNode root, ProjectElement element, string caption, string include) : base(root, element) {
            this.caption = caption;
            // Empty entries are dropped, so "a.txt;;b.txt;" yields two names. A null include
            // throws here.
            var strings = include.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries);
            includes = new HashSet<string>(strings, StringComparer.OrdinalIgnoreCase);
        }

        public override int SortPriority => 500;

        protected override NodeProperties CreatePropertiesObject() {
            return new FolderNodeProperties(this);
        }
        public override object GetIconHandle(bool open) {
            return ProjectMgr.ImageHandler.GetIconHandle(open ? (int)ProjectNode.ImageName.OpenFolder : (int)ProjectNode.ImageName.Folder);
        }

        public override int SetEditLabel(string label) {
            // Url ends with a separator, which is trimmed so GetFileName returns the last segment.
            // For "C:\p\Docs\" it gives "Docs", and a label identical to that returns without
            // change.
            if (string.Compare(Path.GetFileName(Url.TrimEnd('\\')), label, StringComparison.Ordinal) == 0)
                return VSConstants.S_OK;
            var fullPath = Path.Combine(new DirectoryInfo(Url).Parent.FullName, label);
            // Validate the filename.
            for (var child = Parent.FirstChild; child != null; child = child.NextSibling)
                if (child != this && string.Compare(child.Caption, label, StringComparison.OrdinalIgnoreCase) == 0)
                    return VSConstants.S_FALSE; // Name already exist.
            try {
                // The caption field takes the new name, then the property browser and caption are
                // refreshed; no directory is moved on disk.
                caption = label;
                // The caption is assigned before this call, so if the refresh fails the exception
                // below is raised with the new caption already in place.
                ErrorHandler.ThrowOnFailure((ProjectMgr.GetService(typeof(SVsUIShell)) as IVsUIShell).RefreshPropertyBrowser(0));
                OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_Caption, 0);
            }
            catch (Exception e) {
                // Any failure in the block is rewrapped as an InvalidOperationException, with the
                // original message placed in the localized rename-folder text.
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, SR.GetString(SR.RenameFolder, CultureInfo.CurrentUICulture), e.Message));
            }
            return VSConstants.S_OK;
        }

        [SuppressMessage("Code documentation", "CodeDoc001:Missing XML Code Documentation", Justification = "Ok here")]
        public override int MenuCommandId => 1073;

        public override string Url {
            get {
                // For example, a project file at "C:\p\x.proj" with VirtualNodeName "Docs" gives
                // "C:\p\Docs\". SetEditLabel trims that trailing separator.
                var fullsolutionpath = Path.GetDirectoryName(ProjectMgr.Url);
                return Path.Combine(fullsolutionpath, VirtualNodeName) + Path.DirectorySeparatorChar;
            }
        }

        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result) {
            // Clipboard, rename, add-item and new-folder commands are enabled. Unmatched
            // standard-97 and standard-2K commands fall to the base class, but any other command
            // group is reported as unknown without consulting it.
            if (cmdGroup == VsMenus.guidStandardCommandSet97) {
                switch ((VSConstants.VSStd97CmdID)cmd) {
                    case VSConstants.VSStd97CmdID.Copy:
                    case VSConstants.VSStd97CmdID.Cut:
                    case VSConstants.VSStd97CmdID.Paste:
                    case VSConstants.VSStd97CmdID.Rename:
                        result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                        return VSConstants.S_OK;
                    case VSConstants.VSStd97CmdID.AddNewItem:
                    case VSConstants.VSStd97CmdID.AddExistingItem:
                    case VSConstants.VSStd97CmdID.NewFolder:
                        result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                        return VSConstants.S_OK;
                }
            } else if (cmdGroup == VsMenus.guidStandardCommandSet2K) {
                if (cmd == (uint)VSConstants.VSStd2KCmdID.EXCLUDEFROMPROJECT) {
                    result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                    return VSConstants.S_OK;
                }
            }
            else {
                return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
            }
            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation) {
            // Only deletion from storage is offered, and only when the project permits deletes.
            // Removing the folder from the project alone is refused.
            return deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage && ProjectMgr.CanProjectDeleteItems;
        }

        public override Guid ItemTypeGuid => VSConstants.GUID_ItemType_VirtualFolder;

        /// <summary>
        /// Returns the in-memory name, which SetEditLabel changes; the name in Url stays the same.
        /// </summary>
        public override string Caption => caption;

        internal bool Matches(FileNode node) {
            // An exact file-name lookup that ignores case, with no wildcard or path matching.
            return includes.Contains(node.FileName);
        }
    }
}
