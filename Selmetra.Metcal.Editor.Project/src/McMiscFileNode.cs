/*
 * A file node that applies the same command-visibility rules as McFileNode, except for that
 * class's extra hidden command group. It exposes its properties through the Misc generator
 * property type and has none of McFileNode's icon, rename or document helpers.
 */
using System;

using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

using VSConstants = Microsoft.VisualStudio.VSConstants;

namespace Selmetra.Metcal.Editor.Project
{
    public class McMiscFileNode : Microsoft.VisualStudio.Project.FileNode
    {
        /// <summary>
        /// The same raw standard command id as in McFileNode, hidden alongside the debugging
        /// commands.
        /// </summary>
        private const int HiddenStd97CmdId = 769;

        public McMiscFileNode(Microsoft.VisualStudio.Project.ProjectNode root,
                        Microsoft.VisualStudio.Project.ProjectElement element)
            : base(root, element)
        { }

        public uint ItemID => ID;

        protected override NodeProperties CreatePropertiesObject() {
            // This class always gets the generator-aware properties, since
            // CreateSingleFileGenerator never returns null here.
            return (CreateSingleFileGenerator() != null) ? new MetcalSingleFileGeneratorMiscNodeProperties(this) : new FileNodeProperties(this);
        }

        protected override ISingleFileGenerator CreateSingleFileGenerator() {
            return new MetcalSingleFileGenerator(this.ProjectMgr);
        }

        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation) {
            // Any delete operation is decided by the project alone.
            return this.ProjectMgr.CanProjectDeleteItems;
        }
        protected override int QueryStatusOnNode(System.Guid cmdGroup, uint cmd, System.IntPtr pCmdText, ref QueryStatusResult result) {
            // Unlike McFileNode, no extra command group is hidden here. Both the standard-2K
            // branch and every other group reach the base class.
            if (cmdGroup == VsMenus.guidStandardCommandSet97)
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
            else if (cmdGroup == VsMenus.guidStandardCommandSet2K)
            {
                return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        public override string GetEditLabel()
        {
            return base.GetEditLabel();
        }
    }
}
