/*
 * Represents a project file in the solution hierarchy. It supplies the file's icon, a properties
 * object tied to a single-file generator, and command visibility for the node's context menu.
 * Renaming first offers to save unsaved edits. Save, FullPath, IsOpen and TextView all reach the
 * file through its automation ProjectItem, and IsMain reads the MainProcedure item metadata.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text.Editor;

namespace Selmetra.Metcal.Editor.Project {
    using Microsoft.VisualStudio.Project;
    using VSConstants = Microsoft.VisualStudio.VSConstants;

    internal class McFileNode : FileNode {
        /// <summary>
        /// A raw standard command id with no named member used here; QueryStatusOnNode groups it
        /// with the debugging commands it hides.
        /// </summary>
        private const int HiddenStd97CmdId = 769;

        internal McProjectNode Project { get; private set; }

        internal McFileNode(McProjectNode root, ProjectElement element)
            : base(root, element) {
            Project = root;
        }

        public override object GetIconHandle(bool open) {
            // An ImageIndex of -1 means the file has no image of its own, so the project's icon is
            // used instead. The null-conditional yields null if Project is unset.
            var index = ImageIndex;
            return (-1 == index) ? Project?.ImageHandler.GetIconHandle(Project.ImageIndex) : ProjectMgr.ImageHandler.GetIconHandle(index);
        }

        public uint ItemID => ID;

        protected override NodeProperties CreatePropertiesObject() {
            // CreateSingleFileGenerator in this class always builds a new generator, so the
            // generator-aware properties object is chosen unless an override returns null.
            return (CreateSingleFileGenerator() != null) ? new MetcalSingleFileGeneratorNodeProperties(this) : new FileNodeProperties(this);
        }

        protected override ISingleFileGenerator CreateSingleFileGenerator() {
            return new MetcalSingleFileGenerator(ProjectMgr);
        }

        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation) {
            // Every delete operation, whether removing from the project or deleting from disk, is
            // allowed or refused as a whole by the project.
            return ProjectMgr.CanProjectDeleteItems;
        }
        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result) {
            // Add New Item and Add Existing Item stay enabled on a file node. Startup-project,
            // run-to-cursor and breakpoint commands are marked supported but invisible, so they
            // never show on its menu. Other standard-97 commands fall to the base class.
            if(cmdGroup == VsMenus.guidStandardCommandSet97)
            {
                switch((VSConstants.VSStd97CmdID)cmd)
                {
                    case VSConstants.VSStd97CmdID.AddNewItem:
                    case VSConstants.VSStd97CmdID.AddExistingItem:
                        result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                        return VSConstants.S_OK;
                    case VSConstants.VSStd97CmdID.SetStartupProject:
                    case VSConstants.VSStd97CmdID.RunToCursor:
                    case VSConstants.VSStd97CmdID.ToggleBreakpoint:
                    case VSConstants.VSStd97CmdID.InsertBreakpoint:
                    case (VSConstants.VSStd97CmdID)HiddenStd97CmdId:
                        result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                        return VSConstants.S_OK;
                }
            }
            else if (cmdGroup == VsMenus.guidStandardCommandSet2K) {
                return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
            }
            else if (cmdGroup.ToString() == "c9dd4a59-47fb-11d2-83e7-00c04f9902c1")
            {
                result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                return VSConstants.S_OK;
            }
            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        public override int SetEditLabel(string label) {
            var projInfo = new FileInfo(Url);
            // FileInfo.Name is compared ordinally, so a label that differs only in case still goes
            // on to the rename.
            if (projInfo.Name == label)
                return VSConstants.S_OK;
            bool isDirty, isOpen, isOpenedByMe;
            uint docCookie;
            IVsPersistDocData persistDocData;
            GetDocumentManager().GetDocInfo(out isOpen, out isDirty, out isOpenedByMe, out docCookie, out persistDocData);
            // Answering No skips the save, and the rename still proceeds.
            if (isDirty) {
                if(MessageBox.Show($"Save changes to {projInfo.Name} before renaming it to {label}?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Save();
            }
            return base.SetEditLabel(label);
        }

        public override string GetEditLabel() {
            return base.GetEditLabel();
        }

        /// <summary>
        /// Null when the automation object is not an EnvDTE ProjectItem.
        /// </summary>
        internal ProjectItem DteProjectItem => GetAutomationObject() as ProjectItem;

        internal string FullPath => DteProjectItem.GetFullPath();

        /// <summary>
        /// True if the item is open in any view kind.
        /// </summary>
        internal bool IsOpen => DteProjectItem.IsOpen[EnvDTE.Constants.vsViewKindAny];

        internal void Save() {
            DteProjectItem.Document.Save();
        }
        protected override FileNode RenameFileNode(string oldFileName, string newFileName, uint newParentId) {
            return base.RenameFileNode(oldFileName, newFileName, newParentId);
        }

        /// <summary>
        /// False when the MainProcedure metadata is missing or is not a valid boolean; see
        /// GetMetadataBool.
        /// </summary>
        internal bool IsMain => this.GetMetadataBool("MainProcedure");

        internal IWpfTextView TextView => Project.GetTextView(FullPath);
    }
}
