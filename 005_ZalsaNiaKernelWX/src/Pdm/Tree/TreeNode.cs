using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// Describes a node in a tree view representing PDM structural entity.
	/// </summary>
	public abstract class TreeNode : ZalsaNia.Kernel.WX.Controls.TreeNode
	{
		/// <summary>
		/// Hides the base property so callers get the PDM tree view, or null when the node sits in
		/// another kind of tree.
		/// </summary>
		new public TreeView TreeView
		{
			get	{ return base.TreeView as TreeView; }
		}

		/// <summary>
		/// Gets whether this node has any child nodes.
		/// </summary>
		public abstract bool HasChildNodes { get; }

		/// <summary>
		/// Gets the PDM object behind this node.
		/// </summary>
		private IPdmAbstractObject pdmObject;
		public IPdmAbstractObject PdmObject
		{
			get { return this.pdmObject; }
		}

		/// <summary>
		/// Modifications memorized on this node.
		/// </summary>
		private PdmObjectModificationType modifications;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNode"/> class.
		/// </summary>
		public TreeNode()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNode"/> class.
		/// </summary>
		public TreeNode( IPdmAbstractObject inPdmObject )
		{
			if( inPdmObject == null )
				throw new ArgumentNullException("inPdmObject");

			this.pdmObject = inPdmObject;
		}

		/// <summary>
		/// Fills the child nodes of this node.
		/// </summary>
		/// <param name="inCreateChildren"><see langword="true"/> if new tree nodes should call the method to create their child nodes.</param>
		public abstract void MakeChildNodes( Boolean inCreateChildren );

		/// <summary>
		/// Gets whether the child nodes of this node have already been created.
		/// </summary>
		public Boolean AreChildNodesCreated
		{
			get
			{
				// A lone DummyTreeNode child is the placeholder for children not yet built; a node
				// with no children counts as created.
				if( Nodes.Count == 1 && Nodes[0] is DummyTreeNode )
					return false;

				return true;
			}
		}

		/// <summary>
		/// Gets the tool tip for this node.
		/// </summary>
		public override String ToolTipText
		{
			get
			{
				if( this.pdmObject == null )
					return null;

				try
				{
					// An UndoableException while building the tip shows no tip instead of failing
					// the hover.
					return this.pdmObject.GetToolTipText();
				}
				catch( ZalsaNia.Kernel.TX.Undo.UndoableException )
				{
					return null;
				}
			}
			// The tip is always derived from the PDM object, so it cannot be set.
			set	{ throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets a <see langword="int"/> used by <see cref="TreeViewImageList.GetIconIndex"/> to get the index of the node icon in the image list.
		/// </summary>
		public virtual Int32 GetImageIndex()
		{
			return 0;
		}

		public virtual Int32 GetSelectedImageIndex()
		{
			return this.GetImageIndex();
		}

		public virtual Int32 GetExpandedImageIndex()
		{
			return this.GetImageIndex();
		}

		/// <summary>
		/// Updates the <see cref="TreeNode.StateImageIndex"/> member.
		/// </summary>
		public virtual void UpdateStateImageIndex()
		{
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
			// State icons are left unchanged when no client exists or PDM is hidden.
			if( pdmClient == null || !pdmClient.IsPdmVisible )
				return;

			if( this.pdmObject != null )
				this.StateImageIndex = GetStateImageIndex( this.pdmObject );
		}

		/// <summary>
		/// Updates the <see cref="TreeNode.ImageIndex"/> member according to the value of <see langword="inIsDisabled"/>.
		/// </summary>
		public virtual void UpdateImageIndex( Boolean inIsDisabled )
		{
			// Icons come in groups laid out by TreeViewImageList: base, then disabled at +1, then
			// read-only at +2, e.g. base 12 gives 13 disabled and 14 read-only.
			int index = this.GetImageIndex();

			if( inIsDisabled )
			{
				// Disabled takes priority, so a disabled read-only project still shows the
				// disabled icon.
				index++;
			}
			else
			{
				IProject project = this.pdmObject as IProject;
				if( project != null && project.IsReadOnly )
					index += 2;
			}

			this.SetAllImageIndex( index );
		}

		/// <summary>
		/// Calls <see cref="MakeChildNodes"/> if their creation has not yet occured.
		/// </summary>
		public void EnsureChildNodesAreCreated()
		{
			if( Nodes.Count == 1 && Nodes[0] is DummyTreeNode )
				MakeChildNodes( false );
		}

		public virtual void EnsureDeepChildNodeIsCreated( IPdmAbstractObject inAbstractObject )
		{}

		/// <summary>
		/// Populate this node with its child nodes.
		/// </summary>
		public virtual void Populate()
		{}

		/// <summary>
		/// Updates the node depending on modification occurred.
		/// </summary>
		/// <param name="inModificationType">Type of modification occurred.</param>
		public virtual void Update( PdmObjectModificationType inModificationType )
		{
			TreeView treeView = this.TreeView;

			if( treeView == null )
				return;

			if( (inModificationType & PdmObjectModificationType.PropertiesChanged) != 0 ||
			    (inModificationType & PdmObjectModificationType.Renamed   ) != 0 )
			{
				if( this.PdmObject != null )
				{
					string text = PdmObject.GetTreeText();
					// The suffix rule differs for the resource explorer tree, so the tree's use is
					// passed in.
					string suffix = PdmObject.GetTreeTextSuffix( treeView.TreeViewUse == TreeViewUse.ResourceExplorer );
					if( !String.IsNullOrEmpty( suffix ) )
						text = text + " " + suffix;
					// Renaming and re-sorting happen only when the text really changed, which
					// keeps idle re-sorts rare.
					if( this.Text != text )
					{
						this.Text = text;
						treeView.ResortOnIdle( this );
					}
				}
			}
		}

		protected internal virtual void MemorizeModification( PdmObjectModificationEventArgs inEventArgs )
		{
			// Modification flags are OR-ed so several events between refreshes are applied in one
			// Update.
			this.modifications |= inEventArgs.ModificationType;
			TreeView treeView = this.TreeView;
			if( treeView != null )
				treeView.IsUpdateNeeded = true;
		}

		protected internal virtual void ClearMemorizedModifications()
		{
			this.modifications = 0;
		}

		/// <summary>
		/// Memorizes a modification on this node.
		/// </summary>
		internal void MemorizeModification( PdmObjectModificationType inModificationType )
		{
			this.modifications |= inModificationType;
			TreeView treeView = this.TreeView;
			if( treeView != null )
				treeView.IsUpdateNeeded = true;
		}

		/// <summary>
		/// Mark this node deep.
		/// </summary>
		internal void MarkDeep( PdmObjectModificationType inModificationType )
		{
			// This node is marked before its children; every PDM descendant gets the same flags.
			this.MemorizeModification( inModificationType );

			foreach( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				TreeNode treeNode = node as TreeNode;

				if( treeNode != null )
					treeNode.MarkDeep( inModificationType );
			}
		}

		internal void RemoveMarkDeep()
		{
			this.ClearMemorizedModifications();

			foreach( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				TreeNode treeNode = node as TreeNode;

				if( treeNode != null )
					treeNode.RemoveMarkDeep();
			}
		}

		internal void RefreshDeep()
		{
			try
			{
				if( this.modifications != 0 )
					this.Update( this.modifications );
				// A root that is not a project stops here, so its children are not refreshed.
				if( this.Parent == null && !(this.pdmObject is IProject))
					return;

				// Copy the node list to a List to avoid "collection against continaing randomly changed" exception.
				List<System.Windows.Forms.TreeNode> nodes = new List<System.Windows.Forms.TreeNode>();
				foreach( System.Windows.Forms.TreeNode currNode in this.Nodes )
				{
					nodes.Add( currNode );
				}

				foreach( System.Windows.Forms.TreeNode node in nodes )
				{
					TreeNode treeNode = node as TreeNode;

					if( treeNode != null )
						treeNode.RefreshDeep();
				}
			}
			finally
			{
				// Flags are cleared even when Update throws, so a failing change is not re-applied
				// on every refresh.
				this.modifications = 0;
			}
		}

		public virtual Boolean SearchAndUpdateNode( IPdmObject inPdmObject, PdmObjectModificationType inModificationType )
		{
			// The base walks children depth-first and stops at the first node that reports a
			// match; subclasses decide what a match is.
			foreach( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				TreeNode treeNode = node as TreeNode;

				if( treeNode != null && treeNode.SearchAndUpdateNode( inPdmObject, inModificationType ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Call Update function recursively on the entire sub way.
		/// </summary>
		/// <param name="inModificationType">Type of modification occurred.</param>
		public virtual void UpdateChildNodes( PdmObjectModificationType inModificationType )
		{
			foreach( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				TreeNode treeNode = node as TreeNode;

				if( treeNode != null )
					treeNode.Update( inModificationType );
			}
		}

		/// <summary>
		/// Search the Tree node associated to the input PDM object.
		/// </summary>
		/// <param name="inPdmObject">The research base.</param>
		/// <returns>The Tree node research, null otherwise.</returns>
		public TreeNode SearchTreeNode( IPdmAbstractObject inPdmObject )
		{
			// Matching is by reference, and this node is checked before its subtree, so the
			// shallowest match wins.
			if( this.PdmObject == inPdmObject )
				return this;

			foreach( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				TreeNode treeNode = node as TreeNode;

				if( treeNode != null )
				{
					TreeNode child = treeNode.SearchTreeNode( inPdmObject );
					if( child != null )
						return child;
				}
			}

			return null;
		}

		/// <summary>
		/// Called when the node is double-clicked.
		/// </summary>
		public virtual void OnDoubleClick()
		{ }

		/// <summary>
		/// Gets the index of stated image.
		/// Index is found in <see cref="TreeViewImageList.ImageList"/> using <see cref="TreeView.SetStateImageList"/>.
		/// </summary>
		/// <param name="inPdmObject">Pdm object which state is locked.</param>
		/// <returns>Snapshot Index.</returns>
		internal static Int32 GetStateImageIndex( IPdmAbstractObject inPdmObject )
		{
			// Index into the state image list. A dirty object locked by the current user in
			// MySpace shows 1, and clean shows 0. Globally locked by another user shows 5 if dirty
			// and 4 if clean.
			switch( inPdmObject.ObjectState )
			{
				case PdmClientSideObjectState.Default:
					return 0;
				case PdmClientSideObjectState.LockOwnedByCurrentUserMySpace:
				{
					if( inPdmObject.IsDirty )
						return 1;
					
					return 0;
				}
				case PdmClientSideObjectState.LockOwnedByAnotherUserMySpace:
					return 2;
				case PdmClientSideObjectState.LockOwnedByCurrentUserGlobal:
				{
					return 3;
				}
				case PdmClientSideObjectState.LockOwnedByAnotherUserGlobal:
				{
					if( inPdmObject.IsDirty )
						return 5;
					
					return 4;
				}
				case PdmClientSideObjectState.LockSharedByAnUser:
				case PdmClientSideObjectState.DiskBeingEvaluated:
				{
					return 6;
				}
				case PdmClientSideObjectState.ReleasedOrphanMySpace:
				case PdmClientSideObjectState.LockOwnedByAnotherUserReleasedConflict:
				{
					return 7;
				}
				case PdmClientSideObjectState.ReleasedGlobal:
				{
					IPdmObject pdmObject = inPdmObject as IPdmObject;
					// Released new object is considered deleted.
					if( pdmObject != null && pdmObject.IsNew )
						return 12;
					
					return 8;
				}
				case PdmClientSideObjectState.LockOwnedByAnotherUserGlobalNotFound:
				case PdmClientSideObjectState.LockOwnedByAnotherUserMySpaceNotFound:
					return 9;
				case PdmClientSideObjectState.NormalReleasedModified:
				{
					return 10;
				}
				case PdmClientSideObjectState.OwnLockFound:
				{
					return 11;
				}
				default:
				{
					// A state with no mapping throws, so any new state value needs an icon here.
					throw new NotSupportedException((inPdmObject.ObjectState).ToString());
				}
			}
		}
	}
}
