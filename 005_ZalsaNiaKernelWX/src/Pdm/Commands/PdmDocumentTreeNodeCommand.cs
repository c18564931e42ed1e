/*
 * Adds the Pdm document commands to the context menu of a Pdm tree node. CanFillContextMenu
 * accepts a node holding a valid, non-obsolete major revision. It also accepts a document item
 * whose last valid major revision exists and is not obsolete. FillContextMenu resolves the node to
 * that major revision, gets per-revision clones from PdmDocumentCommandStore.GetInvokableCommands
 * and adds each one to the "Global" group.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System.Windows.Forms;

	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Menus;
	using ZalsaNia.Kernel.WX.Pdm.Tree;


	public class PdmDocumentTreeNodeCommand : TreeNodeCommand
	{
		public PdmDocumentTreeNodeCommand()
		{
		}

		protected internal override bool CanInvoke
		{
			get
			{
				return base.CanInvoke;
			}
		}

		protected internal override bool CanFillContextMenu(Control inControl)
		{
			if (!base.CanFillContextMenu(inControl))
				return false;

			if ((this.TreeView == null) || (this.TreeNode == null))
				return false;

			IDocumentItem aDocumentItem = this.TreeNode.PdmObject as IDocumentItem;
			IDocumentMajorRevision aDocumentMajorRevision = this.TreeNode.PdmObject as IDocumentMajorRevision;
			if ((aDocumentItem == null) && (aDocumentMajorRevision == null))
				return false;

			if ((aDocumentMajorRevision != null) && !aDocumentMajorRevision.IsValidAndNotObsolete)
				return false;

			if (aDocumentItem != null)
			{
				IDocumentMajorRevision aLastValidMajorRevision = aDocumentItem.GetLastValidMajorRevision();
				if (aLastValidMajorRevision == null)
					return false;
				if (!aLastValidMajorRevision.IsValidAndNotObsolete)
					return false;
			}

			return true;
		}

		protected internal override void FillContextMenu(Control inControl, ContextMenuMaker inMenuMaker)
		{
			if ((this.TreeView == null) || (this.TreeNode == null))
				return;

			IDocumentItem aDocumentItem = this.TreeNode.PdmObject as IDocumentItem;
			// A node holds either an item or a major revision; for an item, the second cast yields
			// null and is replaced by the item's last valid major revision.
			IDocumentMajorRevision aDocumentMajorRevision = this.TreeNode.PdmObject as IDocumentMajorRevision;
			if(aDocumentItem != null)
				aDocumentMajorRevision = aDocumentItem.GetLastValidMajorRevision();

			if (aDocumentMajorRevision == null)
				return;

			List<PdmDocumentCommand> aValidCommands = PdmDocumentCommandStore.GetInvokableCommands(aDocumentMajorRevision);
			foreach(PdmDocumentCommand aCommand in aValidCommands)
			{
				inMenuMaker.AddCommand(aCommand, "Global");
			}
		}
	}
}
