using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Win32;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Guid = System.Guid;

namespace ZalsaNia.Kernel.WX.Controls
{
	using Cursors = System.Windows.Forms.Cursors;

	public class TreeNode : System.Windows.Forms.TreeNode, IComparer<TreeNode>, IComparable<TreeNode>
	{
		static private Bitmap shortcutBitmap = null;
		static private Size defaultImageSize = Size.Empty;

		private object key = null;

		static TreeNode ()
		{
			// Loaded at DefaultImageSize, which also computes and caches the DPI-scaled size on
			// first use.
			shortcutBitmap = ResourceDictionary.GetResourceBitmap(typeof(TreeNode), "Shortcut.ico", DefaultImageSize);
		}

		/// <summary>
		/// Retieves the default size of the bitmaps used by a TreeNode.
		/// </summary>
		static public Size DefaultImageSize
		{
			get
			{
				// Size.Empty marks "not computed", so scaling runs once and the result is reused.
				if (defaultImageSize == Size.Empty)
				{
					defaultImageSize = DpiHelper.GetScaledBitmapSize(new Size(16, 16));
				}
				return defaultImageSize;
			}
		}

		static public Bitmap CreateShortcutBitmap(Bitmap inBitmap)
		{
			// Create a copy of inBitmap with a schortcut sign at the lower left corner.
			Bitmap lReturnBitmap = new Bitmap(inBitmap);
			using (Graphics lFormGraphics = Graphics.FromImage(lReturnBitmap))
			{
				// The mark sits at x 0 with its bottom on the bitmap's bottom edge: on a 32 by 32
				// image with a 16 by 16 mark it is drawn at y 16.
				lFormGraphics.DrawImage(shortcutBitmap, 0, lReturnBitmap.Height - shortcutBitmap.Height);
			}
			return lReturnBitmap;
		}


		private int collapsedImageIndex = -1;
		private int selectedCollapsedImageIndex = -1;
		private int expandedImageIndex = -1;
		private int selectedExpandedImageIndex = -1;

		private bool doesDoubleClickExpand = true;

		public TreeNode()
		{
			this.BackColor = Colors.ControlEditBackgroundColor;
			this.ForeColor = Colors.ControlEditForegroundColor;
		}

		public TreeNode(string inText) : base(inText)
		{
			this.BackColor = Colors.ControlEditBackgroundColor;
			this.ForeColor = Colors.ControlEditForegroundColor;
		}

		public new TreeView TreeView
		{
			get
			{
				return base.TreeView as TreeView;
			}
		}

		/// <summary>
		/// Gets or sets the text associated with this node.
		/// </summary>
		/// <remarks>Does not repaint nodes to avoid flicker in big trees while updating.</remarks>
		new public string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// An unchanged value is not passed to the base, so repeated refreshes of large
				// trees do not touch the control.
				if (base.Text == value)
				{
					return;
				}
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the tool tip text to associate with this node.
		/// </summary>
		new public virtual string ToolTipText
		{
			get
			{
				return base.ToolTipText;
			}
			set
			{
				base.ToolTipText = value;
			}
		}

		/// <summary>
		/// Gets or sets the font if the text for this node.
		/// </summary>
		new public Font NodeFont
		{
			get
			{
				return base.NodeFont;
			}
			set
			{
				// Returns without assigning when the font is unchanged, or when the node has none
				// and the value equals the tree's font, so equal values do not reset the node.
				if (base.NodeFont != null && base.NodeFont.Equals(value))
				{
					return;
				}
				if (base.NodeFont == null && this.TreeView != null && this.TreeView.Font.Equals(value))
				{
					return;
				}
				base.NodeFont = value;
				if (value != null && (value.Style & FontStyle.Bold) != 0)
				{
					// Update bounds to big enough measure when bold font is used.
					base.Text = base.Text + string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of this node.
		/// </summary>
		new public Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				if (base.BackColor == value)
				{
					return;
				}
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Indicates if this node has any more nodes.  It is typically used for delayed loading of nodes.
		/// </summary>
		/// <remarks>Allows to display + at left of node, if it has no children yet but may have some after expanding node.</remarks>
		public virtual bool HasNodes
		{
			get
			{
				// Returns false iff node is a leaf.
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is deselected.
		/// This property is hidden, because IsSelected and IsExpanded must be used to set this property.
		/// </summary>
		[Obsolete("ImageIndex cannot be used. Use SetAllImageIndex or both CollapsedImageIndex and ExpandedImageIndex.", true), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		new public int ImageIndex
		{
			get
			{
				return base.ImageIndex;
			}
			set
			{
				base.ImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is deselected.
		/// This property is hidden, because IsSelected and IsExpanded must be used to set this property.
		/// </summary>
		[Obsolete("SelectedImageIndex cannot be used. Use both SelectedCollapsedImageIndex and SelectedExpandedImageIndex.", true), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		new public int SelectedImageIndex
		{
			get
			{
				return base.SelectedImageIndex;
			}
			set
			{
				base.SelectedImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is collapsed and deselected.
		/// </summary>
		public int CollapsedImageIndex
		{
			get
			{
				return collapsedImageIndex;
			}
			set
			{
				collapsedImageIndex = value;
				// The base index always takes the collapsed image here, even for an expanded node;
				// UpdateBitmap puts in the right pair for the current state.
				base.ImageIndex = value;
				// -1 marks "not set": the selected image follows the collapsed image until it is
				// set itself. A new node given CollapsedImageIndex 3 also gets selected-collapsed
				// 3; setting 5 later leaves the selected image at 3.
				if (selectedCollapsedImageIndex == -1)
				{
					selectedCollapsedImageIndex = value;
					base.SelectedImageIndex = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is collapsed and selected.
		/// </summary>
		public int SelectedCollapsedImageIndex
		{
			get
			{
				return selectedCollapsedImageIndex;
			}
			set
			{
				selectedCollapsedImageIndex = value;
				base.SelectedImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is expanded and deselected.
		/// </summary>
		public int ExpandedImageIndex
		{
			get
			{
				return expandedImageIndex;
			}
			set
			{
				// Only the field changes; the displayed index follows when UpdateBitmap runs on an
				// expanded node.
				expandedImageIndex = value;
				if (selectedExpandedImageIndex == -1)
				{
					selectedExpandedImageIndex = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image index rendered for this node when this node is expanded and selected.
		/// </summary>
		public int SelectedExpandedImageIndex
		{
			get
			{
				return selectedExpandedImageIndex;
			}
			set
			{
				selectedExpandedImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets if DoubleClick event expands or collapses node.
		/// Default value is true.
		/// </summary>
		public bool DoesDoubleClickExpand
		{
			get
			{
				return doesDoubleClickExpand;
			}
			set
			{
				doesDoubleClickExpand = value;
			}
		}

		/// <summary>
		/// Systematically place edit box around node text
		/// </summary>
		public void BeginEdit()
		{
			// The node is selected now; editing starts on the next idle, once the selection has
			// been processed.
			TreeView.SelectedNode = this;
			Application.Idle += new EventHandler(StartLabelEdit_Idle);
		}

		private void StartLabelEdit_Idle(object sender, EventArgs e)
		{
			// The handler removes itself, so each BeginEdit starts at most one edit; an equal new
			// delegate removes the one added.
			Application.Idle -= new EventHandler(StartLabelEdit_Idle);
			// The node may have left its tree before the application became idle.
			if (TreeView != null)
			{
				TreeView.StartLabelEdit();
			}
		}

		/// <summary>
		/// Assigns same Bitmap to all possible states : CollapsedImageIndex, ExpandedImageIndex, SelectedCollapsedImageIndex and SelectedExpandedImageIndex.
		/// </summary>
		public void SetAllImageIndex(int inIndex)
		{
			// Collapsed is set first; the explicit selected values that follow then replace
			// whatever it copied across.
			CollapsedImageIndex = inIndex;
			ExpandedImageIndex = inIndex;
			SelectedCollapsedImageIndex = inIndex;
			SelectedExpandedImageIndex = inIndex;
		}

		/// <summary>
		/// Recompute image, label and children of Tree Node, if possible
		/// </summary>
		public void UpdateContent()
		{
			// UpdateContent(true) returns the label; the second call then refreshes bitmap and
			// tool tip for the node that already holds the new text.
			Text = UpdateContent(true);
			UpdateContent(false);
		}

		/// <summary>
		/// Recompute bitmap and ToolTipText of Tree Node
		/// </summary>
		public virtual string UpdateContent(bool inReturnText)
		{
			return null;
		}

		#region Insert Nodes

		/// <summary>
		/// Searches nodes whose updated text matches inSearch regular expression and adds them, with computed text, to ioMatchingNodes. All nodes, including children, are updated.
		/// </summary>
		/// <param name="inPreviousTopNodeKey">The key of the top node of the tree before an issue. The matching node will be returned for it to be made visible after refreshing the tree.</param>
		/// <param name="inSearch">A Regex object to search nodes from their updated texts.</param>
		/// <param name="ioMatchingNodes">The TreeNodes whose updated texts has a match within the tree.</param>
		/// <returns>
		/// The TreeNode having the same key as inPreviousTopNodeKey or null if such node does not exist or if inPreviousTopNodeKey is null and caller should reflect it,
		/// i.e. when node is found but not in interactive state a back up must be available at the caller.
		/// </returns>
		internal TreeNode SearchNodes(object inPreviousTopNodeKey, SX.Collections.Generic.List<object> ioPreviousExpandedNodeKeys, Regex inSearch, Dictionary<TreeNode, string> ioMatchingNodes)
		{
			return UpdateNodesRaw(false, true, inPreviousTopNodeKey, ioPreviousExpandedNodeKeys, inSearch, ioMatchingNodes, true);
		}

		#region Update Nodes without Searching

		/// <summary>
		/// Updatenodes children and their content whose children or expanded status should be known.
		/// </summary>
		/// <param name="inRecursive">If true, update whole sub tree from this node. Otherwise, use lazy fetching : connect nodes w/ children</param>
		/// <param name="inPreviousTopNodeKey">The key of the top node of the tree before an issue. The matching node will be returned for it to be made visible after refreshing the tree.</param>
		/// <returns>
		/// The TreeNode having the same key as inPreviousTopNodeKey or null if such node does not exist or if inPreviousTopNodeKey is null and caller should reflect it,
		/// i.e. when node is found but not in interactive state a back up must be available at the caller.
		/// </returns>
		internal TreeNode UpdateNodes(bool inRecursive, object inPreviousTopNodeKey, SX.Collections.Generic.List<object> ioPreviousExpandedNodeKeys, Regex inSearch, Dictionary<TreeNode, string> ioMatchingNodes, bool inOnlySearchNodes)
		{
			return UpdateNodesRaw(true, inRecursive, inPreviousTopNodeKey, ioPreviousExpandedNodeKeys, inSearch, ioMatchingNodes, inOnlySearchNodes);
		}

		#endregion Update Nodes without Searching

		/// <summary>
		/// Updates children and, if inUpdateContent is true, their content.
		/// Updatenodes children and their content whose children or expanded status should be known.
		/// </summary>
		/// <param name="inUpdateContent">
		/// If false, only search children and the parents of nodes matching regular expression.
		/// If true, Recursive nodes could be added during recursive updates.
		/// Allows to display + at left of node, if it has no children yet but may have some after expanding node.
		/// </param>
		/// <param name="inRecursive">If true, update whole sub tree from this node. Otherwise, use lazy fetching : connect nodes w/ children</param>
		/// <param name="inPreviousTopNodeKey">The key of the top node of the tree before an issue. The matching node will be returned for it to be made visible after refreshing the tree.</param>
		/// <param name="inSearch">A Regex object to search nodes from their updated texts.</param>
		/// <returns>
		/// The TreeNode having the same key as inPreviousTopNodeKey or null if such node does not exist or if inPreviousTopNodeKey is null and caller should reflect it,
		/// i.e. when node is found but not in interactive state a back up must be available at the caller.
		/// </returns>
		private TreeNode UpdateNodesRaw(bool inUpdateContent, bool inRecursive, object inPreviousTopNodeKey, SX.Collections.Generic.List<object> ioPreviousExpandedNodeKeys, Regex inSearch, Dictionary<TreeNode, string> ioMatchingNodes, bool inOnlySearchNodes)
		{
			if (inUpdateContent)
			{
				// Update children.
				if (TreeView != null && !inRecursive)
				{
					TreeView.BeginUpdate();
					Cursor.Current = Cursors.WaitCursor;
				}
				if (!inOnlySearchNodes)
				{
					// Children are rebuilt from scratch by MakeNodes; a search-only pass keeps the
					// existing children.
					Nodes.Clear();
					MakeNodes();
				}
			}
			// Stays null when inPreviousTopNodeKey is null or no node in this subtree has that
			// key.
			TreeNode lMatchFormerTopNode = null;
			foreach (TreeNode lNode in Nodes)
			{
				// Update text.
				string lNodeText;
				if (inUpdateContent)
				{
					lNodeText = lNode.UpdateContent(true);
					lNode.UpdateBitmap();
				}
				else
				{
					lNodeText = lNode.Text;
				}
				if (lNodeText != null)
				{
					// Multi-line text is flattened so the pattern sees one line; in a search this
					// flattened text is what goes into ioMatchingNodes.
					lNodeText = lNodeText.Replace(System.Environment.NewLine, " ");
				}

				// Search.
				if (inSearch != null)
				{
					if (lNodeText != null && inSearch.IsMatch(lNodeText))
					{
						// Dictionary.Add throws if the node is already a key, so ioMatchingNodes
						// must not hold nodes of this subtree when the walk starts.
						ioMatchingNodes.Add(lNode, lNodeText);
					}
				}
				else
				{
					if (inUpdateContent)
					{
						// Text is assigned only when not searching; during a search the computed
						// text is kept in ioMatchingNodes instead.
						lNode.Text = lNodeText;
						lNode.UpdateContent(false); // Keep this. UpdateBitmap uses bitmaps created here.
					}
				}
				// Check if lNode matches inPreviousTopNodeKey, to remake top node correctly, if requested.
				if (inPreviousTopNodeKey != null && inPreviousTopNodeKey.Equals(lNode.Key))
				{
					lMatchFormerTopNode = lNode;
				}
				// No need to update content and children of lNode if it does not have children. Save resources.
				if (inUpdateContent ? lNode.HasNodes : lNode.Nodes.Count > 0)
				{
					// Recursively update all lNode nodes to be able to highlight matching and expanded descendants.

					int lIndex = -1;
					if (ioPreviousExpandedNodeKeys != null)
					{
						// A matched key is removed, so each recorded key reopens at most one node
						// and the list shrinks as the walk goes on.
						lIndex = ioPreviousExpandedNodeKeys.IndexOf(lNode.Key);
						if (lIndex != -1)
						{
							ioPreviousExpandedNodeKeys.RemoveAt(lIndex);
						}
					}
					// Descend when the whole subtree is refreshed or searched, or when the node is
					// open now; otherwise only nodes recorded as previously expanded are filled.
					if ((inUpdateContent ? inRecursive : inSearch != null) || lNode.IsExpanded)
					{
						TreeNode lNodeMatchFormerTopNode = lNode.UpdateNodesRaw(inUpdateContent, inRecursive, inPreviousTopNodeKey, ioPreviousExpandedNodeKeys, inSearch, ioMatchingNodes, inOnlySearchNodes);
						if (lNodeMatchFormerTopNode != null)
						{
							lMatchFormerTopNode = lNodeMatchFormerTopNode;
						}
					}
					else if (lIndex != -1)
					{
						TreeNode lNodeMatchFormerTopNode = lNode.UpdateNodesRaw(inUpdateContent, inRecursive, inPreviousTopNodeKey, ioPreviousExpandedNodeKeys, inSearch, ioMatchingNodes, inOnlySearchNodes);
						lNode.Expand(); // Must be there to ensure children insertion. Call it even if lNode does not have children yet : children may be added during update.
						if (lNodeMatchFormerTopNode != null)
						{
							lMatchFormerTopNode = lNodeMatchFormerTopNode;
						}
					}
					else if (inUpdateContent)
					{
						// Connect lNode to its children w/o insert them, since they are not needed at the time.
						// Dummy child is removed when lNode is expanded, saving useless delay when node is not expanded.
						lNode.Nodes.Add(new DummyChildTreeNode());
					}
				}
			}
			if (inUpdateContent && TreeView != null && !inRecursive)
			{
				TreeView.EndUpdate();
				Cursor.Current = Cursors.Default;
			}
			return lMatchFormerTopNode;
		}

		/// <summary>
		/// Fills the children of this TreeNode with every descendant TreeNode one level deeper than this.
		/// </summary>
		protected virtual void MakeNodes()
		{
		}

		#endregion Insert Nodes

		/// <summary>
		/// Gets or sets the key of the node.
		/// </summary>
		public virtual object Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		/// <summary>
		/// ImageListIds runs in parallel with ImageList.Images: position i in one names the bitmap
		/// at position i in the other. A bitmap is added only for a new id, so the first bitmap
		/// stored under an id is reused for all later calls with that id.
		/// </summary>
		protected int SetBitmap(Bitmap inBitmap, TreeView inTreeView, TreeNodeBitmapId inId)
		{
			if (inTreeView == null)
			{
				return -1;
			}
			// Bitmap must always be exactly DefaultImageSize.
			Bitmap lBitmap = null;
			if (inBitmap != null)
			{
				if (inBitmap.Width != DefaultImageSize.Width && inBitmap.Height != DefaultImageSize.Height)
				{
					lBitmap = new Bitmap(inBitmap, DefaultImageSize);
				}
				else
				{
					lBitmap = inBitmap;
				}
			}
			else
			{
				lBitmap = new Bitmap(DefaultImageSize.Width, DefaultImageSize.Height);
			}
			// Add shortcut sign when necessary.
			if ((inId.state & TreeNodeState.Shortcut) != 0)
			{
				lBitmap = CreateShortcutBitmap(lBitmap);
			}
			if (inTreeView.ImageList == null)
			{
				inTreeView.ImageList = new ImageList();
				// The size is set while the list is still empty, before any image is added.
				inTreeView.ImageList.ImageSize = DefaultImageSize;
				// The TreeView must be the same size as Images and not allow stretching.
				inTreeView.ImageList.ColorDepth = ColorDepth.Depth32Bit;
			}
			int lIndex = inTreeView.ImageListIds.IndexOf(inId);
			if (lIndex == -1)
			{
				// If images were added to the list without an id, positions would no longer line
				// up and indexes would point at the wrong bitmap.
				if (Checking.IsOn && inTreeView.ImageList.Images.Count != inTreeView.ImageListIds.Count)
				{
					throw new Exception("TreeView.ImageList.Images.Count must equal TreeView.ImageListIds.Count when TreeNodeBitmapIds are used to identify bitmaps.");
				}
				inTreeView.ImageList.Images.Add(lBitmap);
				inTreeView.ImageListIds.Add(inId);
				// The new image was appended, so its index is the last position.
				lIndex = inTreeView.ImageList.Images.Count - 1;
			}
			// The Selected and Expanded flags pick which one of the four state indexes receives
			// the image.
			if ((inId.state & TreeNodeState.Selected) != 0)
			{
				if ((inId.state & TreeNodeState.Expanded) != 0)
				{
					SelectedExpandedImageIndex = lIndex;
				}
				else
				{
					SelectedCollapsedImageIndex = lIndex;
				}
			}
			else
			{
				if ((inId.state & TreeNodeState.Expanded) != 0)
				{
					ExpandedImageIndex = lIndex;
				}
				else
				{
					CollapsedImageIndex = lIndex;
				}
			}
			return lIndex;
		}

		protected int SetStateBitmap(Bitmap inBitmap, TreeView inTreeView, Guid inGuid)
		{
			if (inTreeView == null)
			{
				return -1;
			}
			// Unlike ImageList, the state list is never created here, so the tree must set it up
			// first.
			if (inTreeView.StateImageList == null)
			{
				throw new Exception("StateImageList must be initialized before using SetStateBitmap. TreeView=" + inTreeView.GetType().FullName);
			}
			if (inBitmap == null)
			{
				// A null bitmap clears the state image.
				StateImageIndex = -1;
				return -1;
			}
			Bitmap lBitmap = new Bitmap(inBitmap, DefaultImageSize);
			// The colour of the top-left pixel becomes transparent throughout the bitmap.
			lBitmap.MakeTransparent(lBitmap.GetPixel(0, 0));
			// Images are keyed by Guid; a later bitmap under a known Guid is not stored, and the
			// first one is shown.
			int lIndex = inTreeView.StateImageListIds.IndexOf(inGuid);
			if (lIndex == -1)
			{
				inTreeView.StateImageList.Images.Add(lBitmap);
				inTreeView.StateImageListIds.Add(inGuid);
				lIndex = inTreeView.StateImageList.Images.Count - 1;
			}
			StateImageIndex = lIndex;
			return -1;
		}

		/// <summary>
		/// Copies the pair of indexes that match the current expanded state into the base
		/// properties the control draws from.
		/// </summary>
		internal void UpdateBitmap()
		{
			if (IsExpanded)
			{
				base.ImageIndex = expandedImageIndex;
				base.SelectedImageIndex = selectedExpandedImageIndex;
			}
			else
			{
				base.ImageIndex = collapsedImageIndex;
				base.SelectedImageIndex = selectedCollapsedImageIndex;
			}
		}

		public void SetCollapsedImageIndexRaw(int inIndex)
		{
			collapsedImageIndex = inIndex;
		}

		/// <summary>
		/// Ensure the TreeNode and path of TreeNode's ancestors are visible.
		/// </summary>
		public new void EnsureVisible()
		{
			TreeView lTreeView = TreeView;
			if (lTreeView == null)
			{
				throw new Exception("TreeNode must belong to a TreeView.");
			}
			// Fix AllowsePathAncestors problem on 64 bit machines. (Win32.User32.SendMessage used rather than TreeView.Scroll method.)
			// Expand ancestors of node selected in the tree.
			lTreeView.BeginUpdate();
			// Every collapsed ancestor is expanded first, because Bounds only gives a usable
			// position once the node is laid out in the visible tree.
			for (System.Windows.Forms.TreeNode lAncestorNode = Parent; lAncestorNode != null; lAncestorNode = lAncestorNode.Parent)
			{
				if (!lAncestorNode.IsExpanded)
				{
					lAncestorNode.Expand();
				}
			}
			// Create vertical scroll until target node is visible.
			Rectangle lBounds;
			do
			{
				// Bounds is read again after each page scroll, since each WM_VSCROLL shifts the
				// node's position.
				lBounds = Bounds;
				if (lBounds.Bottom >= lTreeView.ClientRectangle.Bottom)
				{
					// Scroll down.
					Win32.User32.SendMessage(lTreeView.Handle, (int)Win32.WindowsMessage.WM_VSCROLL, (IntPtr)Win32.ScrollBarMessage.SB_PAGEDOWN, IntPtr.Zero);
				}
				else if (lBounds.Top < lTreeView.ClientRectangle.Top)
				{
					// Scroll up.
					Win32.User32.SendMessage(lTreeView.Handle, (int)Win32.WindowsMessage.WM_VSCROLL, (IntPtr)Win32.ScrollBarMessage.SB_PAGEUP, IntPtr.Zero);
				}
				else
				{
					break;
				}
			} while (Bounds.Y != lBounds.Y);
			lTreeView.EndUpdate();
		}

		/// <summary>
		/// Ensure the TreeNode and path of TreeNode's ancestors are visible.
		/// Allows to control horizontal scrolling.
		/// </summary>
		/// <param name="inScrollHorizontally">If false, prevent horizontal scrolling.</param>
		public void EnsureVisible(bool inScrollHorizontally)
		{
			// base.EnsureVisible may also scroll sideways; the parameterless overload here only
			// pages vertically.
			if (inScrollHorizontally)
			{
				base.EnsureVisible();
			}
			else
			{
				this.EnsureVisible();
			}
		}

		public override object Clone()
		{
			// Copies this class's private fields to the clone, since the base Clone does not set
			// them.
			object lClone = base.Clone();
			TreeNode lTreeNode = lClone as TreeNode;
			if (lTreeNode != null)
			{
				lTreeNode.collapsedImageIndex = collapsedImageIndex;
				lTreeNode.selectedCollapsedImageIndex = selectedCollapsedImageIndex;
				lTreeNode.expandedImageIndex = expandedImageIndex;
				lTreeNode.selectedExpandedImageIndex = selectedExpandedImageIndex;
				lTreeNode.doesDoubleClickExpand = doesDoubleClickExpand;
				lTreeNode.key = key;
			}
			return lClone;
		}

		#region IComparer Members

		public int Compare(TreeNode inXTreeNode, TreeNode inYTreeNode)
		{
			string lXText;
			// A null node or null text sorts as an empty string, so either argument may be null.
			if (inXTreeNode == null || inXTreeNode.Text == null)
			{
				lXText = string.Empty;
			}
			else
			{
				lXText = inXTreeNode.Text;
			}
			string lYText;
			if (inYTreeNode == null || inYTreeNode.Text == null)
			{
				lYText = string.Empty;
			}
			else
			{
				lYText = inYTreeNode.Text;
			}
			return SX.String.LogicalComparer.Compare(lXText, lYText);
		}

		#endregion IComparer Members

		#region IComparable Members

		/// <summary>
		/// Same ordering as Compare, with this node on the left.
		/// </summary>
		public int CompareTo(TreeNode other)
		{
			return Compare(this, other);
		}

		#endregion IComparable Members
	}
}
