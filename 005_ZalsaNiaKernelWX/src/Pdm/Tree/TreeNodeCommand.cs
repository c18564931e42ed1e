using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// Describes a command operating on a <see cref="TreeView"/>.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public abstract class TreeNodeCommand : PdmCommandBase
	{
		private TreeView treeView;

		/// <summary>
		/// Weak reference on the selected node.
		/// </summary>
		private WeakReference selectedNode;

		/// <summary>
		/// Weak reference on the selected nodes.
		/// </summary>
		private List<WeakReference> selectedNodes;
		private bool canInvokeWithoutTree;

		/// <summary>
		/// Instantiates a command.
		/// </summary>
		public TreeNodeCommand()
		{
		}

		/// <summary>
		/// Gets whether this command supports selected node set instead of only one node.
		/// </summary>
		protected virtual bool SupportsMultiSelection
		{
			[System.Reflection.Obfuscation( Exclude=true, Feature="renaming", ApplyToMembers=true )]
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the <see cref="TreeNode"/> of this command.
		/// </summary>
		public TreeNode TreeNode
		{
			[System.Reflection.Obfuscation( Exclude=true, Feature="renaming", ApplyToMembers=true )]
			get
			{
				if( this.selectedNode == null )
					return null;

				return this.selectedNode.Target as TreeNode;
			}
		}

		/// <summary>
		/// Gets the <see cref="TreeNode"/> of this command.
		/// </summary>
		public System.Collections.Generic.IEnumerable<TreeNode> TreeNodes
		{
			get
			{
				if( this.selectedNodes != null )
				{
					foreach( System.WeakReference wr in this.selectedNodes )
					{
						TreeNode selectedNode = wr.Target as TreeNode;
						if( selectedNode == null )
							continue;

						yield return selectedNode;
					}
				}
			}
		}

		/// <summary>
		/// Gets the count of selected nodes.
		/// </summary>
		public int TreeNodeCount
		{
			get
			{
				int counter = 0;
				foreach( var tmp in this.TreeNodes )
					counter++;

				return counter;
			}
		}

		/// <summary>
		/// Gets the <see cref="TreeView"/> of this command.
		/// </summary>
		public TreeView TreeView
		{
			[System.Reflection.Obfuscation( Exclude=true, Feature="renaming", ApplyToMembers=true )]
			get
			{
				if( this.treeView != null )
					return this.treeView;

				return ContextMenuMaker.CurrentControl as TreeView;
			}
			set	{ this.treeView = value; }
		}

		/// <summary>
		/// Gets whether this command needs an open document to be invoked.
		/// </summary>
		protected override bool NeedsCurrentDocument
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether this command modifies the open document once invoked.
		/// </summary>
		protected override bool ModifiesCurrentDocument
		{
			get { return false; }
		}

		/// <summary>
		/// Gets or sets whether this command can be invoked even if no tree node is selected.
		/// By default, if no tree node is selected, it will not be possible to invoke the command.
		/// </summary>
		public bool CanInvokeWithoutTree
		{
			get { return this.canInvokeWithoutTree; }
			set { this.canInvokeWithoutTree = value; }
		}

		/// <summary>
		/// Gets tree view type(s)on which the command is supported.
		/// </summary>
		protected virtual TreeViewUse SupportedTreeViewUse
		{
			get { return TreeViewUse.ProjectManagement; }
		}

		/// <summary>
		/// Gets whether this command modifies the project it belongs to once invoked.
		/// </summary>
		protected virtual bool ModifiesCurrentProject
		{
			get	{ return true; }
		}

		/// <summary>
		/// Gets whether this commands can be invoked in the MySearches and CompanySearches
		/// project.
		/// </summary>
		public virtual bool CanInvokeInSearchProject
		{
			[System.Reflection.Obfuscation( Exclude=true, Feature="renaming", ApplyToMembers=true )]
			get { return false; }
		}

		/// <summary>
		/// Gets whether this command can be invoked, depending on current <see cref="PdmCommandBase.DocumentContext"/>,
		/// step box memory usage and command state.
		/// </summary>
		protected internal override bool CanInvoke
		{
			get
			{
                if( base.CanInvoke == false )
					return false;

				// Selection is re-read from the tree on every check, so a stale selection from an
				// earlier menu never decides the result.
				this.FillSelectedNodes();
				if( !this.canInvokeWithoutTree )
				{
					// Without a tree and a focused node the command is hidden unless
					// CanInvokeWithoutTree was set.
					if( this.TreeView == null || this.TreeNode == null )
						return false;
				}

				if( this.TreeNode != null )
				{
					IPdmObject pdmObject = this.TreeNode.PdmObject as IPdmObject;
					if( pdmObject != null && pdmObject.Project != null )
					{
						// Search projects block the command unless a subclass overrides
						// CanInvokeInSearchProject to return true.
						if( pdmObject.Project.IsMySearchesProject || pdmObject.Project.IsCompanySearchesProject )
						{
							if( !this.CanInvokeInSearchProject )
								return false;
						}
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Gets whether this command can be added to the right click context menu.
		/// </summary>
		protected override bool CanFillPDMContextMenu
		{
			get
			{
				if( PdmClientStore.CurrentPdmClient.IsReadOnly )
				{
					// A read-only client hides any command that could change a document or
					// project; ModifiesCurrentProject is true by default, so subclasses must opt
					// out.
					if( this.ModifiesCurrentDocument || this.ModifiesCurrentProject )
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Returns a clone of this command.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			TreeNodeCommand dolly = base.Clone() as TreeNodeCommand;
			// The clone stores the resolved tree, which may come from
			// ContextMenuMaker.CurrentControl, so it keeps working after the menu's current
			// control changes.
			dolly.treeView = this.TreeView;

			// Copy selected nodes.
			if( this.selectedNodes != null )
			{
				List<WeakReference> weaks = new List<WeakReference>();
				foreach( WeakReference wr in this.selectedNodes )
				{
					// Each clone gets its own weak references to the same nodes; a node already
					// collected copies as a null target and is skipped by TreeNodes.
					WeakReference tmp = new WeakReference(wr.Target);
					weaks.Add(tmp);
				}
				dolly.selectedNodes = weaks;
			}
			else
				dolly.selectedNodes = null;

			return dolly;
		}

		/// <summary>
		/// Gets whether this command can be added to the right click context menu.
		/// </summary>
		protected internal override bool CanFillContextMenu( Control inControl )
		{
			if( this.TreeView == null )
				return false;

			// TreeViewUse is a flag set, so any shared bit with SupportedTreeViewUse is enough to
			// show the command.
			if( ( this.TreeView.TreeViewUse & this.SupportedTreeViewUse ) == 0 )
				return false;

			if( this.TreeView.SelectedNode == null && this.TreeView.SelectedNodes == null )
				return false;

			this.FillSelectedNodes();

			if( this.TreeNode == null )
				return false;

			// A multi-node selection hides single-node commands; TreeNodeCount walks the live weak
			// references, so collected nodes are not counted.
			if( this.TreeNodeCount > 1 && !this.SupportsMultiSelection)
				return false;

			return base.CanFillContextMenu( inControl );
		}

		/// <summary>
		/// Fills selected node member depending on current <see cref="TreeView"/>.
		/// </summary>
		private void FillSelectedNodes()
		{
			// Both fields are cleared first so an earlier selection never survives when the tree
			// is gone or has nothing selected.
			this.selectedNode = null;
			this.selectedNodes = null;
			TreeView treeView = this.TreeView;

			if( treeView == null )
				return;

			if( treeView.SelectedNode != null )
				this.selectedNode = new WeakReference(treeView.SelectedNode);

			if( treeView.SelectedNodes != null )
			{
				this.selectedNodes = new List<WeakReference>();

				foreach( ZalsaNia.Kernel.WX.Controls.TreeNode tn in ( treeView.SelectedNodes ) )
				{
					// Only PDM tree nodes are kept; other node types in the selection are dropped.
					TreeNode selectedTreeNode = tn as TreeNode;
					if( selectedTreeNode != null )
						this.selectedNodes.Add(new WeakReference(selectedTreeNode));
				}

				// An empty list is stored as null so TreeNodes and the clone treat "no PDM nodes"
				// the same as "no multi-selection".
				if( this.selectedNodes.IsEmpty )
					this.selectedNodes = null;
			}
		}
	}
}
