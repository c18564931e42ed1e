using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;
using Collections = System.Collections;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Specify a node for an HierarchicalViewer.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Key = {Key}")]
	public class HierarchicalNode
	{
		private object key;
		private List<object> values = new List<object>();
		private int imageIndex;
		private int stateImageIndex = -1;
		private Color foreColor;
		private HierarchicalNodeList nodes = new HierarchicalNodeList();
		/// <summary>
		/// While treeNode is null, expand, check and double-click state live in the fields here;
		/// once it is bound, the tree node is the source.
		/// </summary>
		private DataGridTreeNode treeNode;
		private bool isVisibleInFlatView = true;
		private bool isExpanded;
		private CheckState checkState;
		private bool areNodesUpToDate = true;
		private object tag;
		private bool doesDoubleClickExpand;

		/// <summary>
		/// Instantiates an HierarchicalNode.
		/// </summary>
		/// <param name="inKey" cref="HierarchicalNode.Key"></param>
		/// <param name="inValues" cref="HierarchicalNode.Values"></param>
		/// <param name="inImageIndex" cref="HierarchicalNode.ImageIndex"></param>
		public HierarchicalNode(object inKey, List<object> inValues, int inImageIndex)
		{
			this.key = inKey;
			// The list passed in is stored as is, replacing the empty default list.
			this.values = inValues;
			this.imageIndex = inImageIndex;
		}

		/// <summary>
		/// Gets an unique key.
		/// </summary>
		public object Key
		{
			get
			{
				return this.key;
			}
		}

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		public List<object> Values
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}

		/// <summary>
		/// Gets or sets an index to an image which is shown on node left, or -1 if no image must be shown.
		/// </summary>
		public int ImageIndex
		{
			get
			{
				return this.imageIndex;
			}
			set
			{
				this.imageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets an index to an image which is shown on expand state, or -1 if no image must be shown.
		/// </summary>
		public int StateImageIndex
		{
			get
			{
				return this.stateImageIndex;
			}
			set
			{
				this.stateImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the fore color.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				this.foreColor = value;
			}
		}

		/// <summary>
		/// Gets the parent node.
		/// </summary>
		public HierarchicalNode Parent
		{
			get
			{
				if (this.treeNode == null)
					return (HierarchicalNode)null;
				DataGridTreeNode parent = this.treeNode.Parent;
				if (parent == null)
					return (HierarchicalNode)null;
				// The parent is found through the tree node's Tag, so it is null before the node
				// is bound or when the parent tag holds some other object.
				return parent.Tag as HierarchicalNode;
			}
		}

		/// <summary>
		/// Gets the children nodes.
		/// </summary>
		public HierarchicalNodeList Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		/// <summary>
		/// Gets or sets if the node is visible when ViewStyle is Flat.
		/// </summary>
		public bool IsVisibleInFlatView
		{
			get
			{
				return this.isVisibleInFlatView;
			}
			set
			{
				this.isVisibleInFlatView = value;
			}
		}

		/// <summary>
		/// Gets or sets if the node is expanded.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				if (this.treeNode != null)
					return this.treeNode.IsExpanded;
				return this.isExpanded;
			}
			set
			{
				if (this.treeNode != null)
				{
					if (value)
						this.treeNode.Expand();
					else
						this.treeNode.Collapse();
				}
				else
					this.isExpanded = value;
			}
		}

		/// <summary>
		/// Gets or sets if the node is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				if (this.treeNode != null)
					return this.treeNode.Checked;
				// Before binding only Checked or Unchecked can be set from here; Indeterminate
				// comes only from UpdateStates.
				return this.checkState == CheckState.Checked;
			}
			set
			{
				if (this.treeNode != null)
					this.treeNode.Checked = value;
				else if (value)
					this.checkState = CheckState.Checked;
				else
					this.checkState = CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Gets or sets if the node is to expanded or collapsed on double-click.
		/// </summary>
		public bool DoesDoubleClickExpand
		{
			get
			{
				// Before binding this returns false even if true was set; the stored value is
				// passed on once TreeNode is assigned.
				if (this.treeNode == null)
					return false;
				return this.treeNode.DoesDoubleClickExpand;
			}
			set
			{
				if (this.treeNode != null)
					this.treeNode.DoesDoubleClickExpand = value;
				else
					this.doesDoubleClickExpand = value;
			}
		}

		/// <summary>
		/// Gets the check-state of the node.
		/// </summary>
		public CheckState CheckedState
		{
			get
			{
				if (this.treeNode != null)
					return this.treeNode.CheckState;
				return this.checkState;
			}
		}

		internal DataGridTreeNode TreeNode
		{
			get
			{
				return this.treeNode;
			}
			set
			{
				// Assigning null throws, because the next line dereferences the new value.
				this.treeNode = value;
				this.treeNode.DoesDoubleClickExpand = this.doesDoubleClickExpand;
			}
		}

		/// <summary>
		/// Gets or sets if the children nodes information are up to date.
		/// </summary>
		public bool AreNodesUpToDate
		{
			get
			{
				return this.areNodesUpToDate;
			}
			set
			{
				this.areNodesUpToDate = value;
			}
		}

		/// <summary>
		/// Gets the DataGridTreeRow represented by the node, which may be null if the rows have not yet been generated.
		/// </summary>
		public DataGridTreeRow Row
		{
			get
			{
				if (this.TreeNode == null)
					return (DataGridTreeRow)null;
				return this.TreeNode.Row;
			}
		}

		/// <summary>
		/// Gets or sets an object containing data from the user.
		/// </summary>
		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Copies the bound tree node's state into the fields, so it survives if the node is later
		/// rebuilt.
		/// </summary>
		internal void UpdateStates()
		{
			if (this.treeNode == null)
				return;
			this.isExpanded = this.treeNode.IsExpanded;
			this.checkState = this.treeNode.CheckState;
		}
	}
}
