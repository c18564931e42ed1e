namespace ZalsaNia.Kernel.WX.Controls
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Runtime.InteropServices;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using ZalsaNia.Kernel.SX;
	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.SX.Drawing;
	using ZalsaNia.Kernel.SX.UI;
	using ZalsaNia.Kernel.TX.Undo;
	using ZalsaNia.Kernel.WX.DragDrop;
	using ZalsaNia.Kernel.WX.Drawing;
	using ZalsaNia.Kernel.WX.EnhancedContainers;
	using ZalsaNia.Kernel.WX.Menus;
	using ZalsaNia.Kernel.WX.ToolStrips;
	using ZalsaNia.Kernel.WX.Win32;
	using Bitmap = System.Drawing.Bitmap;
	using Color = System.Drawing.Color;
	using Font = System.Drawing.Font;
	using Guid = System.Guid;
	using Object = System.Object;

	/// <summary>
	/// Provide a extended <see cref="System.Windows.Forms.TreeView"/>.
	/// It allows:
	/// - multiple selection with color indication.
	/// - default <see cref="System.Windows.Forms.TreeView"/> drawing.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.TreeView))]
	public class TreeView :
		System.Windows.Forms.TreeView,
		IKeyForHelpControl,
		IControl,
		IContextMenuDisplayer
	{
		private int updateDisplayCounter;
		private bool skipsRedraw;
		private bool useFirstImageWhenEmpty;
		private bool disableTreeViewBeginEndUpdateCall;
		private bool allowsMultipleSelections;
		private TreeNodeList selectedNodes;
		private bool selectingDefaultNodeOnSetFocus;
		private bool canReselectNodeOnSetFocus;
		private bool reselectedNodeOnSetFocus;
		private bool assigningSelectedNodes;
		private bool keepSelectedNodes;
		private bool isUpdating;
		private List<object> previousExpandedNodeKeys;
		private List<object> expandedNodeKeysBeforeSearch;
		private string searchString;
		private bool onlySearchNodes;
		private bool nodesFullyCreated;
		private PrintDocument printDocument;
		private bool isPrinting;
		private int printedNodeLevel;
		private System.Windows.Forms.TreeNode nextNodeToPrint;
		private bool isShown;
		private PaneTitle paneTitle;
		private ContextMenuMaker contextMenuMaker;
		private bool lButtonDblClickRaised;
		private bool labelEdit;
		private bool leftDoubleClicked;
		private bool cancelLabelEdit;
		private bool ignoreLabelEditTimer;
		private bool startingLabelEdit;
		private bool isEditingLabel;
		private bool processingTimer;
		private string viewedLabel;
		private bool showNodeToolTips;
		private System.Windows.Forms.Timer toolTipTimer;
		private bool threeStateCheckBoxes;
		private bool autoThreeStateCheckBoxes;
		private bool allowsUserToChangeVisibleLineCount;
		private bool showsVisibleLineCountOnlyOnEmptyAreaClick;
		private bool unselectNodesOnEmptyAreaClick;
		protected Bitmap collapsedBmp;
		protected Bitmap expandedBmp;
		private ArrayList imageListIds = new ArrayList();

		[DefaultValue(true)]
		public new bool AllowDrop
		{
			get => base.AllowDrop;
			set => base.AllowDrop = value;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ScrollsOnDrag
		{
			get { return scrollsOnDrag; }
			set { scrollsOnDrag = value; }
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			DragManager.NotifyDragEnter(this, drgevent);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (ScrollsOnDrag)
			{
				Point pt = PointToClient(Cursor.Position);
				SCROLLINFO si = new SCROLLINFO
				{
					cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO)),
					fMask = (uint)(ScrollInfoMask.SIF_RANGE | ScrollInfoMask.SIF_PAGE | ScrollInfoMask.SIF_POS | ScrollInfoMask.SIF_DISABLENOSCROLL | ScrollInfoMask.SIF_TRACKPOS)
				};
				User32.GetScrollInfo(Handle, (int)Orientation.Vertical, ref si);

				// Scrolls while dragging near an edge: within two rows of the top, or within three
				// rows of the bottom, when there is room to scroll. The first pass only records
				// the time. Later passes within 50 ms are skipped, then two lines are scrolled
				// each time, and the time is reset afterwards.
				if (si.nPos != si.nMin && pt.Y > 0 && pt.Y < 2 * ItemHeight)
				{
					if (scrollOnDragDate == DateTime.MinValue)
					{
						scrollOnDragDate = DateTime.Now;
						return;
					}
					else if ((DateTime.Now - scrollOnDragDate).TotalMilliseconds < 50.0)
						return;
					User32.SendMessage(Handle, (int)Messages.WM_VSCROLL, (IntPtr)ScrollDirection.SB_LINEUP, IntPtr.Zero);
					User32.SendMessage(Handle, (int)Messages.WM_VSCROLL, (IntPtr)ScrollDirection.SB_LINEUP, IntPtr.Zero);
				}
				else if (si.nPos + si.nPage <= si.nMax && pt.Y < Height && pt.Y > Height - ItemHeight * 3)
				{
					if (scrollOnDragDate == DateTime.MinValue)
					{
						scrollOnDragDate = DateTime.Now;
						return;
					}
					else if ((DateTime.Now - scrollOnDragDate).TotalMilliseconds < 50.0)
						return;
					User32.SendMessage(Handle, (int)Messages.WM_VSCROLL, (IntPtr)ScrollDirection.SB_LINEDOWN, IntPtr.Zero);
					User32.SendMessage(Handle, (int)Messages.WM_VSCROLL, (IntPtr)ScrollDirection.SB_LINEDOWN, IntPtr.Zero);
				}
				else
				{
					DragManager.NotifyDragOver(this, e);
				}

				scrollOnDragDate = DateTime.MinValue;
			}
			else
				DragManager.NotifyDragOver(this, e);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			DragManager.NotifyDragDrop(this, drgevent);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			DragManager.NotifyDragLeave(this, e);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);
			DragManager.NotifyQueryContinueDrag(this, qcdevent);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			bool result;
			if (e.Button == MouseButtons.Left)
			{
				Point p = PointToClient(MousePosition);
				TreeNodeList selections;
				if (AllowsMultipleSelections)
				{
					TreeNode nodeToSelect;
					// The node that was pressed becomes selected when it is not already selected,
					// so dragging an unselected node drags that node and not the previous
					// selection.
					if (nodeOnMouseDownRef.TryGetTarget(out nodeToSelect))
						if (!SelectedNodes.Contains(nodeToSelect))
							base.SelectedNode = nodeToSelect;
					selections = new TreeNodeList(selectedNodes);
				}
				else
				{
					selections = new TreeNodeList(1);
					TreeNode nodeOnMouseDown;
					if (nodeOnMouseDownRef.TryGetTarget(out nodeOnMouseDown))
						selections.Add(nodeOnMouseDown);
				}
				if (!selections.IsEmpty)
				{
					var item = new DragDropArgs();
					item.Selections = selections;
					item.Source = this;
					item.SourcePosition = p;
					result = DragManager.DragStart(item);
				}
			}
		}

		/// <summary>
		/// Tells whether the tree view is drawing classic nodes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool DrawsClassicNodes
		{
			get { return false; }
		}

		/// <summary>
		/// Images collection associated to the <see cref="TreeView"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageList ImageList
		{
			get { return base.ImageList; }
			set { base.ImageList = value; }
		}

		/// <summary>
		/// Tells the list of ids for images in the image list..
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList ImageListIds => imageListIds;

		/// <summary>
		/// Images collection associated to the <see cref="TreeView"/>.
		/// This images list show states of the <see cref="TreeNode"/>s.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageList StateImageList
		{
			get { return base.StateImageList; }
			set { base.StateImageList = value; }
		}

		/// <summary>
		/// Tells the list of ids for images in the state image list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Guid> StateImageListIds => stateImageListIds;

		private List<Guid> stateImageListIds = new List<Guid>();

		public bool UseFirstImageWhenEmpty
		{
			get { return useFirstImageWhenEmpty; }
			set { useFirstImageWhenEmpty = value; }
		}

		public bool IsUpdatingDisplay()
		{
			return (updateDisplayCounter > 0);
		}

		/// <summary>
		/// These calls nest through a counter. Only the outermost pair reaches the native
		/// BeginUpdate/EndUpdate, and an unmatched EndUpdate is ignored.
		/// </summary>
		public new void BeginUpdate()
		{
			if (updateDisplayCounter == 0 && !disableTreeViewBeginEndUpdateCall)
				base.BeginUpdate();
			updateDisplayCounter++;
		}

		public new void EndUpdate()
		{
			if (updateDisplayCounter > 0)
			{
				updateDisplayCounter--;
				if (updateDisplayCounter == 0 && !disableTreeViewBeginEndUpdateCall)
					base.EndUpdate();
			}
		}

		public void DrawOrEraseDropLine(
			bool inDraw,
			TreeNode inDropNode,
			TreeNodeDropPlace inDropPlace)
		{
			if (inDropNode == null)
				return;
			int left = inDropNode.Bounds.Left;
			int right = ClientRectangle.Right;
			Color color = inDraw ? Color.Red : BackColor;
			using (Graphics g = CreateGraphics())
			{
				using (Pen pen = new Pen(color, 2.0f))
				{
					switch (inDropPlace)
					{
						case TreeNodeDropPlace.Above:
							g.DrawLine(pen, left, inDropNode.Bounds.Top, right, inDropNode.Bounds.Top);
							break;
						case TreeNodeDropPlace.Inside:
							g.DrawRectangle(pen, left, inDropNode.Bounds.Top, right - left - 2, inDropNode.Bounds.Height);
							break;
						case TreeNodeDropPlace.Under:
							g.DrawLine(pen, left, inDropNode.Bounds.Bottom, right, inDropNode.Bounds.Bottom);
							break;
						default:
							break;
					}
				}
			}
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			DrawTreeNode(e);
			base.OnDrawNode(e);
		}

		private void DrawTreeNode(System.Windows.Forms.TreeNode inNode)
		{
			if (!IsHandleCreated || IsDisposed)
				return;
			if (inNode == null)
				return;
			using (Graphics g = CreateGraphics())
			{
				Rectangle bounds = inNode.Bounds;
				bounds.X -= 1;
				bounds.Width += 3;
				DrawTreeNode(new DrawTreeNodeEventArgs(g, inNode, bounds, TreeNodeStates.Default));
			}
		}

		/// <summary>
		/// While the update counter is above zero, drawing is skipped, so nothing is painted during
		/// batched changes.
		/// </summary>
		protected virtual void DrawTreeNode(DrawTreeNodeEventArgs e)
		{
			if (!IsHandleCreated || IsDisposed)
				return;
			if (IsUpdatingDisplay())
				return;
			if (!e.Node.IsVisible)
				return;
			if (e.Node.Bounds.IsEmpty)
				return;
			TreeNode node = e.Node as TreeNode;
			if (node == null)
				return;

			// Call node drawing.
			Rectangle bounds = e.Node.Bounds;
			if (bounds.IsEmpty || !ClientRectangle.IntersectsWith(bounds))
				return;

			// Get colors.
			Color foreColor = ((node.ForeColor.A != 0) ? node.ForeColor : ForeColor);
			Color backColor = ((node.BackColor.A != 0) ? node.BackColor : BackColor);

			Font nodeFont = node.NodeFont != null ? node.NodeFont : Font;
			Size nodeSizeString = TextRenderer.MeasureText(node.Text, nodeFont);

			// Get image indices.
			int stateImageIndex = -1, imageIndex = -1;
			// The bounds are widened to the left for the state image, with a 3-pixel gap. For a
			// 16-pixel image they move left by 13.
			if (StateImageList != null &&
				node.StateImageIndex >= 0 &&
				node.StateImageIndex < StateImageList.Images.Count)
			{
				stateImageIndex = node.StateImageIndex;

				// ListBox interval between images : 3.
				int width = StateImageList.ImageSize.Width - 3;
				bounds.X -= width;
				bounds.Width += width;
			}
			if (ImageList != null)
			{
				if (AllowsMultipleSelections && SelectedNodes.Contains(node) || node == SelectedNode)
				{
					if (node.IsExpanded)
						imageIndex = node.ExpandedImageIndex;
					else
						imageIndex = node.SelectedImageIndex;
				}
				else
				{
					if (node.IsExpanded)
						imageIndex = node.ExpandedImageIndex;
					else
						imageIndex = node.ImageIndex;
				}
				if (imageIndex == -1 && useFirstImageWhenEmpty)
					imageIndex = 0;

				// ListBox interval between images : 4.
				int width = ImageList.ImageSize.Width + 4;
				bounds.X -= width;
				bounds.Width += width;
			}

			// Compute width to selected.
			if (FullRowSelect)
			{
				if (DrawsClassicNodes)
					bounds.Width = Math.Max(Width - bounds.Left, bounds.Right);
				else
					bounds.Width = Math.Max(Width - bounds.Left - 5, bounds.Right);
			}

			if (CheckBoxes)
				bounds.X += 2;

			// Draw color and focus rectangle.
			if (AllowsMultipleSelections && SelectedNodes.Contains(node) || node == SelectedNode)
			{
				foreColor = Colors.ControlEditSelectedTextColor;
				backColor = Colors.TreeViewActiveTopColor;
				if (DrawsClassicNodes)
				{
					Rectangle backgroundRectangle = new Rectangle(new Point(node.Bounds.X, bounds.Top), bounds.Size);
					using (Brush brush = new SolidBrush(backColor))
					{
						e.Graphics.FillRectangle(brush, backgroundRectangle);
					}
				}
				else
				{
					Rectangle backgroundRectangle = new Rectangle(new Point(node.Bounds.X, bounds.Top), new Size(nodeSizeString.Width, bounds.Height));
					Renderer.DrawActiveItemBackground(e.Graphics, backgroundRectangle, ItemState.Selected, Colors.TreeViewActiveTopColor, Colors.TreeViewActiveBottomColor);
				}
			}
			else if (DrawsClassicNodes)
			{
				using (Brush brush = new SolidBrush(backColor))
				{
					e.Graphics.FillRectangle(brush, bounds);
				}
			}
			else if (backColor != BackColor)
			{
				Rectangle backgroundRectangle = new Rectangle(new Point(node.Bounds.X, bounds.Top), new Size(nodeSizeString.Width, bounds.Height));
				using (Brush brush = new SolidBrush(backColor))
				{
					e.Graphics.FillRectangle(brush, backgroundRectangle);
				}
			}

			ReplacePlusMinusIcon(e);

			// Draw state image.
			if (StateImageList != null && stateImageIndex != -1 && StateImageList.Images.Count > stateImageIndex)
			{
				if (Enabled)
					e.Graphics.DrawImage(StateImageList.Images[stateImageIndex], bounds.Left - 2, bounds.Top + 1);
				else
					ControlPaint.DrawImageDisabled(e.Graphics, StateImageList.Images[stateImageIndex], bounds.Left - 2, bounds.Top + 1, BackColor);

				// ListBox interval between images : 3.
				bounds.X += StateImageList.ImageSize.Width - 3;
			}

			// Draw image.
			if (ImageList != null && imageIndex != -1 && imageIndex < ImageList.Images.Count)
			{
				if (Enabled)
					e.Graphics.DrawImage(ImageList.Images[imageIndex], bounds.Left + 1, bounds.Top + (int)Math.Round(((double)(bounds.Height - ImageList.ImageSize.Height) / 2)));
				else
					ControlPaint.DrawImageDisabled(e.Graphics, ImageList.Images[imageIndex], bounds.Left + 1, bounds.Top + (int)Math.Round(((double)(bounds.Height - ImageList.ImageSize.Height) / 2)), BackColor);

				// ListBox interval between images : 4.
				bounds.X += ImageList.ImageSize.Width + 4;
			}

			if (CheckBoxes)
			{
				// Nodes that are not three-state still get a two-state box when
				// ThreeStateCheckBoxes is on. Three-state nodes are drawn in the next block
				// instead.
				if (!ThreeStateCheckBoxes || (ThreeStateCheckBoxes && node as ThreeStateTreeNode == null))
				{
					CheckBoxState state;
					if (e.Node.Checked)
						state = (Enabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled);
					else
						state = (Enabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled);

					Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
					Point location = new Point(bounds.Left - size.Width - 1,
						bounds.Top + (int)Math.Round(((double)(bounds.Height - size.Height) / 2)));
					if (imageIndex != -1 && ImageList != null && imageIndex < ImageList.Images.Count)
					{
						location.X -= ImageList.ImageSize.Width + 5;
					}

					Tools.DrawCheckBox(e.Graphics, location, state);
				}
			}

			if (ThreeStateCheckBoxes)
			{
				ThreeStateTreeNode threeStateNode = node as ThreeStateTreeNode;
				if (threeStateNode != null)
				{
					CheckBoxState state;
					switch (threeStateNode.CheckState)
					{
						case CheckState.Checked:
							state = (Enabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled);
							break;
						case CheckState.Indeterminate:
							state = (Enabled ? CheckBoxState.MixedNormal : CheckBoxState.MixedDisabled);
							break;
						case CheckState.Unchecked:
							state = (Enabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled);
							break;
						default:
							state = CheckBoxState.UncheckedNormal;
							break;
					}

					Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
					Point location = new Point(bounds.Left - size.Width - 1,
						bounds.Top + (int)Math.Round(((double)(bounds.Height - size.Height) / 2)));
					if (e.Node.ImageIndex != -1 && ImageList != null)
					{
						location.X -= ImageList.ImageSize.Width + 3;
					}

					Tools.DrawCheckBox(e.Graphics, location, state);
				}
			}

			Color nodeForeColor = Enabled ? foreColor : Color.Gray;
			// The text always starts at the node's own X, whatever offsets were applied for the
			// images and check box.
			TextRenderer.DrawText(e.Graphics, node.Text, nodeFont,
				new Point(node.Bounds.X, bounds.Top + (int)Math.Round(((double)(bounds.Height - nodeSizeString.Height) / 2))),
				nodeForeColor, backColor, TextFormatFlags.NoPrefix);
		}

		protected void ReplacePlusMinusIcon(DrawTreeNodeEventArgs e)
		{
			if (!IsHandleCreated || isUpdating)
				return;
			if (e.Bounds.IsEmpty)
				return;
			if (!e.Node.IsVisible)
				return;
			if (e.Node.Nodes.Count > 0)
			{
				if ((e.Node.Parent != null && e.Node.Parent.IsExpanded) ||
					(ShowRootLines && e.Node.Parent == null))
				{
					Point location = GetPlusMinusIconLocation(e);
					if (CheckBoxes || ThreeStateCheckBoxes)
					{
						var size = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
						location.X -= size.Width - 2;
					}
					e.Graphics.DrawImage(e.Node.IsExpanded ? expandedBmp : collapsedBmp, location);
				}
			}
		}

		/// <summary>
		/// Places the plus/minus glyph to the left of the node images. The result is clamped to at
		/// most 18 scaled pixels left of the node, so that root nodes without an image list do not
		/// get a glyph outside the control.
		/// </summary>
		protected virtual Point GetPlusMinusIconLocation(DrawTreeNodeEventArgs e)
		{
			// Location in node line.
			int x = e.Node.Bounds.Location.X - (2 * ImageList?.ImageSize.Width ?? 0) - DpiHelper.MultiplyByScaleFactor(4) - ((Nodes.Contains(e.Node) && ImageList == null) ? Indent : 0);
			int y = e.Node.Bounds.Location.Y + DpiHelper.MultiplyByScaleFactor(2);

			// Avoid bad root nodes x coordinate:
			int bad = e.Node.Bounds.Location.X - DpiHelper.MultiplyByScaleFactor(18);
			if (x > bad)
				x = e.Node.Bounds.Location.X - DpiHelper.MultiplyByScaleFactor(18);

			return new Point(x, y);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event System.EventHandler AllNodesUnselected;

		[DefaultValue(false)]
		public new bool HideSelection
		{
			get => base.HideSelection;
			set => base.HideSelection = value;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event EventHandler SelectedNodesChanged;

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the multiple selection is allowed.")]
		[DefaultValue(false)]
		public bool AllowsMultipleSelections
		{
			get
			{
				return allowsMultipleSelections;
			}
			set
			{
				allowsMultipleSelections = value;
				if (value)
					selectedNodes = new TreeNodeList();
				else
					selectedNodes = null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TreeNode SelectedNode
		{
			// Setting this replaces the multiple selection unless KeepSelectedNodes is set.
			// AllNodesUnselected is raised only when a selection actually goes to null.
			get => base.SelectedNode as TreeNode;
			set
			{
				if (AllowsMultipleSelections && !keepSelectedNodes)
					ClearSelectedNodes();
				bool raiseAllNodesUnselected = base.SelectedNode != null && value == null;
				base.SelectedNode = value;
				if (raiseAllNodesUnselected)
					OnAllNodesUnselected(EventArgs.Empty);
				if (AllowsMultipleSelections && value != null)
					AddSelectedNodes(new TreeNodeList { value });
				if (value != null && value.TreeView != null)
					value.EnsureVisible();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNodeList SelectedNodes
		{
			get { return selectedNodes; }
			set
			{
				// An identical list is ignored. Otherwise the first node becomes the native
				// selection, while assigningSelectedNodes keeps OnAfterSelect from reapplying
				// modifier-key logic, and then the whole list is added.
				if (value != null && selectedNodes.HasSameContent(value))
					return;

				BeginUpdate();
				try
				{
					bool raiseAllNodesUnselected = base.SelectedNode != null && value == null;
					base.SelectedNode = null;
					ClearSelectedNodes();
					if (raiseAllNodesUnselected)
						OnAllNodesUnselected(EventArgs.Empty);
					if (value == null)
						return;
					assigningSelectedNodes = true;
					foreach (TreeNode node in value)
						if (base.SelectedNode == null)
						{
							base.SelectedNode = node;
							break;
						}
					assigningSelectedNodes = false;
					AddSelectedNodes(value);
				}
				finally
				{
					EndUpdate();
				}
			}
		}

		private TreeNode ShiftStartNode
		{
			get
			{
				shiftStartNodeRef.TryGetTarget(out TreeNode treeNode);
				return treeNode;
			}
			set
			{
				shiftStartNodeRef.SetTarget(value);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNode HighlightedNode
		{
			get
			{
				highlightedNodeRef.TryGetTarget(out TreeNode treeNode);
				return treeNode;
			}
			set
			{
				// Restores the previous highlight. When the node holds a saved selection color,
				// the saved value is replaced instead, so that unselecting it later does not bring
				// the highlight back.
				if (highlightedNodeRef.TryGetTarget(out TreeNode treeNode))
					if (treeNode == value)
						return;
				if (treeNode != null)
				{
					if (nodesBackColor.ContainsKey(treeNode))
						nodesBackColor[treeNode] = BackColor;
					else
						treeNode.BackColor = BackColor;
				}
				// A selected node is not highlighted, because the selection color takes
				// precedence.
				if (AllowsMultipleSelections ? SelectedNodes.Contains(value) : SelectedNode == value)
					highlightedNodeRef.SetTarget(null);
				else
				{
					highlightedNodeRef.SetTarget(value);
					if (value != null)
					{
						value.BackColor = Colors.ActiveBottomColor;
						if (!value.IsVisible)
							value.EnsureVisible();
					}
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool KeepSelectedNodes { get => keepSelectedNodes; set => keepSelectedNodes = value; }

		/// <summary>
		/// Adds nothing and returns false as soon as one of the nodes is already selected. Callers
		/// use that result to toggle the node.
		/// </summary>
		protected internal virtual bool AddSelectedNodes(TreeNodeList inNodes)
		{
			if (!AllowsMultipleSelections)
				throw new Exception("AllowsMultipleSelection must be true.");
			foreach (TreeNode node in inNodes)
				if (selectedNodes.Contains(node))
					return false;
			selectedNodes.AddRange(inNodes);
			UpdateSelectedNodesColor();
			OnSelectedNodesChanged(EventArgs.Empty);
			return true;
		}

		private void UpdateSelectedNodesColor()
		{
			// In normal draw mode the colors are stored in the nodes, and the originals are saved
			// once per node so they can be restored. The primary SelectedNode keeps the native
			// selection look. In owner-draw modes the nodes are only repainted.
			if (DrawMode == TreeViewDrawMode.Normal)
			{
				TreeNode selectedNode = SelectedNode;
				foreach (TreeNode node in selectedNodes)
					if (node != selectedNode)
					{
						if (!nodesForeColor.ContainsKey(node))
						{
							nodesForeColor.Add(node, node.ForeColor);
							node.ForeColor = Colors.ControlEditSelectedTextColor;
						}
						if (!nodesBackColor.ContainsKey(node))
						{
							nodesBackColor.Add(node, node.BackColor);
							node.BackColor = Colors.ActiveTopColor;
						}
					}
			}
			else
			{
				foreach (TreeNode node in selectedNodes)
					DrawTreeNode(node);
			}
		}

		protected internal virtual bool RemoveSelectedNode(TreeNode inNode)
		{
			if (!AllowsMultipleSelections)
				throw new Exception("AllowsMultipleSelection must be true.");

			if (selectedNodes == null)
				return false;

			int index = selectedNodes.IndexOf(inNode);
			if (index == -1)
				return false;

			if (DrawMode == TreeViewDrawMode.Normal)
			{
				selectedNodes.RemoveAt(index);

				TreeNode selectedNode = SelectedNode;
				foreach (TreeNode node in selectedNodes)
					if (node != selectedNode)
					{
						if (!nodesForeColor.ContainsKey(node))
						{
							nodesForeColor.Add(node, node.ForeColor);
							node.ForeColor = Colors.ControlEditSelectedTextColor;
						}
						if (!nodesBackColor.ContainsKey(node))
						{
							nodesBackColor.Add(node, node.BackColor);
							node.BackColor = Colors.ActiveTopColor;
						}
					}

				Color color;
				if (nodesForeColor.TryGetValue(inNode, out color))
				{
					inNode.ForeColor = color;
					nodesForeColor.Remove(inNode);
				}
				if (nodesBackColor.TryGetValue(inNode, out color))
				{
					inNode.BackColor = color;
					nodesBackColor.Remove(inNode);
				}
				else if (inNode == SelectedNode)
					inNode.BackColor = BackColor;
			}
			else
			{
				DrawTreeNode(inNode);
				selectedNodes.RemoveAt(index);
			}

			return true;
		}

		protected internal virtual void ClearSelectedNodes()
		{
			if (!AllowsMultipleSelections)
				throw new Exception("AllowsMultipleSelection must be true.");
			if (selectedNodes == null)
				return;
			BeginUpdate();
			// Removal goes through RemoveSelectedNode so that each node gets its saved colors
			// back.
			while (selectedNodes.Count > 0)
				RemoveSelectedNode(selectedNodes[0]);
			EndUpdate();
		}

		public void Select(TreeNodeCollection inNodes, bool inRecurse)
		{
			TreeNodeList nodes = new TreeNodeList();
			GetAllNodes(inNodes, nodes);
			AddSelectedNodes(nodes);
		}

		public void GetAllNodes(TreeNodeCollection inNodes, TreeNodeList ioNodes)
		{
			foreach (TreeNode node in inNodes)
			{
				ioNodes.Add(node);
				GetAllNodes(node.Nodes, ioNodes);
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);

			// The default selection that the native control makes when it gets focus is canceled,
			// so focusing the tree does not select its first node.
			if (selectingDefaultNodeOnSetFocus)
			{
				e.Cancel = true;
				selectingDefaultNodeOnSetFocus = false;
				return;
			}

			TreeNode node = (TreeNode)e.Node;

			if (!allowsMultipleSelections)
				return;
			bool ctrl = ModifierKeys == Keys.Control;
			bool shift = ModifierKeys == Keys.Shift;
			bool both = (ModifierKeys == (Keys.Control | Keys.Shift));
			// Ctrl-clicking a selected node removes it from the selection. If one node remains, it
			// becomes the primary selection.
			if (selectedNodes.Contains(node) && ctrl)
			{
				e.Cancel = true;
				RemoveSelectedNode(node);
				if (selectedNodes.Count == 1)
					SelectedNode = selectedNodes[0];
			}
			else
				if (!shift && !both)
				ShiftStartNode = node;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			HighlightedNode = null;

			TreeNode node = e.Node as TreeNode;
			if (AllowsMultipleSelections && node != null && !assigningSelectedNodes)
			{
				bool ctrl = ModifierKeys == Keys.Control;
				bool shift = ModifierKeys == Keys.Shift;
				bool both = (ModifierKeys == (Keys.Control | Keys.Shift));
				if (ctrl)
				{
					if (!AddSelectedNodes(new TreeNodeList { node }))
						RemoveSelectedNode(node);
				}
				else
					if (shift || both)
				{
					TreeNode startNode = ShiftStartNode;
					TreeNode endNode = node;
					if (startNode != null && endNode != null)
					{
						TreeNodeList nodesToSelect = new TreeNodeList();
						// The range runs from the shift anchor to the clicked node over visible
						// nodes only, in the direction given by their vertical positions.
						if (startNode.Bounds.Top > endNode.Bounds.Top)
						{
							for (TreeNode n = startNode; n != null; n = n.PrevVisibleNode as TreeNode)
							{
								if (!SelectedNodes.Contains(n))
									nodesToSelect.Add(n);
								if (n == endNode)
									break;
							}
						}
						else
						{
							for (TreeNode n = startNode; n != null; n = n.NextVisibleNode as TreeNode)
							{
								if (!SelectedNodes.Contains(n))
									nodesToSelect.Add(n);
								if (n == endNode)
									break;
							}
						}
						AddSelectedNodes(nodesToSelect);
					}
					ShiftStartNode = node;
				}
				else
				{
					if (!keepSelectedNodes)
					{
						// A click on an already selected node leaves the multiple selection as it
						// is for a right click, or when no button is down as with keyboard or
						// programmatic selection, except in the data grid tree.
						if (SelectedNodes.Contains(node))
							if (Control.MouseButtons == MouseButtons.Right ||
								(Control.MouseButtons == MouseButtons.None && !(this is DataGridTreeView.DataGridTreeViewTreeView)))
								return;
						ClearSelectedNodes();
						AddSelectedNodes(new TreeNodeList { node });
					}
				}
			}

			base.OnAfterSelect(e);

			OnActivateNode(e);
		}

		protected virtual void OnAllNodesUnselected(EventArgs e)
		{
			AllNodesUnselected?.Invoke(this, e);
		}

		protected virtual void OnSelectedNodesChanged(EventArgs e)
		{
			if (!AllowsMultipleSelections)
				throw new Exception("AllowsMultipleSelection must be true.");
			SelectedNodesChanged?.Invoke(this, e);
		}

		[Localizable(false)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		[Localizable(false)]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		[Localizable(false)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}

		[Localizable(false)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		[Localizable(false)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		public new event EventHandler VisibleChanged;

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Throws for subscribers of the hidden VisibleChanged event. IsShownChanged must be
			// used instead.
			if (VisibleChanged != null)
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			base.OnVisibleChanged(e);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription
		{
			get { return base.AccessibleDescription; }
			set { base.AccessibleDescription = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName
		{
			get { return base.AccessibleName; }
			set { base.AccessibleName = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole
		{
			get { return base.AccessibleRole; }
			set { base.AccessibleRole = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { base.RightToLeft = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}

		/// <summary>
		/// Every expanded node must have a Key, otherwise an exception is thrown, because expanded
		/// states are saved and restored by Key.
		/// </summary>
		internal static void GetExpandedNodeKeys(TreeNodeCollection inNodes, List<Object> ioExpandedNodeKeys)
		{
			foreach (TreeNode node in inNodes)
			{
				if (node.IsExpanded)
				{
					if (node.Key == null)
						throw new Exception(string.Format("TreeNode.Key cannot be null in order to save/restore node expanded states: {0}, {1}", node.Text != null ? node.Text : "null", node.GetType()));
					ioExpandedNodeKeys.Add(node.Key);
				}
				if (node.Nodes.Count != 0)
					GetExpandedNodeKeys(node.Nodes, ioExpandedNodeKeys);
			}
		}

		/// <summary>
		/// Removes every node that is not in ioNodesToKeep, recursing into the kept nodes and the
		/// removed nodes alike. Each kept node is taken out of the set when it is met. index is
		/// decremented after a removal so that the following sibling is not skipped.
		/// </summary>
		private static void RemoveNodes(IList inNodes, Set<TreeNode> ioNodesToKeep)
		{
			for (int index = 0; index < inNodes.Count; index++)
			{
				// Recursive call.
				if (inNodes[index] is TreeNode node)
				{
					// Parent could be a root, so treat everything as TreeView.

					if (ioNodesToKeep.Contains(node))
						ioNodesToKeep.Remove(node);
					else
					{
						inNodes.RemoveAt(index);
						index--;
					}

					if (node.Nodes.Count > 0)
						RemoveNodes(node.Nodes, ioNodesToKeep);
				}
			}
		}

		private static void RemoveNodes(List<TreeNode> inNodes, Set<TreeNode> ioNodesToKeep)
		{
			for (int index = 0; index < inNodes.Count; index++)
			{
				// Recursive call.
				TreeNode node = inNodes[index];
				if (node != null)
				{
					// Parent could be a root, so treat everything as TreeView.

					if (ioNodesToKeep.Contains(node))
						ioNodesToKeep.Remove(node);
					else
						inNodes.RemoveAt(index--);

					if (node.Nodes.Count > 0)
						RemoveNodes(node.Nodes, ioNodesToKeep);
				}
			}
		}

		public event EventHandler NodesUpdating;

		public event EventHandler NodesUpdated;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool UsesUpdateNodes
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsUpToDate
		{
			get { return isUpToDate; }

			set
			{
				if (!UsesUpdateNodes)
					throw new Exception("IsUpToDate cannot be used if TreeView isn't updated automatically: see TreeView(bool) constructor.");

				if (this.IsDisposed)
					return;

				if (isUpToDate == value)
					return;
				isUpToDate = value;

				// Becoming out of date schedules one rebuild on the next Idle event. The early
				// return above keeps the handler from being added twice.
				if (!isUpToDate)
					System.Windows.Forms.Application.Idle += new System.EventHandler(this.Application_Idle_ForUpdateNodes);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SearchString
		{
			get { return searchString; }
			set
			{
				if (searchString == value)
					return;

				if (!string.IsNullOrEmpty(value))
				{
					// If the new text contains the old one, for example "ab" becoming "abc", the
					// matches can only shrink. The existing nodes can then be filtered without
					// being recreated.
					if (nodesFullyCreated && !string.IsNullOrEmpty(searchString) && value.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) != -1)
						onlySearchNodes = true;
					else
						onlySearchNodes = false;
					// The expanded states are captured only when a search starts from an empty
					// string, so they can be restored once the search is cleared.
					if (string.IsNullOrEmpty(searchString))
					{
						expandedNodeKeysBeforeSearch = new List<object>();
						GetExpandedNodeKeys(Nodes, expandedNodeKeysBeforeSearch);
					}
				}
				searchString = value;

				if (UsesUpdateNodes)
					IsUpToDate = false;
				else
					System.Windows.Forms.Application.Idle += new System.EventHandler(this.Application_IdleForSearch);
			}
		}

		private void Application_Idle_ForUpdateNodes(object sender, EventArgs e)
		{
			// The rebuild is postponed while a message box is open, while an unhandled exception
			// is being processed or when a restart is pending. The handler stays attached, so it
			// retries on the next Idle event.
			if (SX.UI.Application.IsShowingMessageBox || WX.Application.IsProcessingAnUnhandledException || WX.Application.ReturnCode == ApplicationReturnCode.RestartRequested)
				return;

			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdateNodes);

			if (this.IsDisposed)
				return;

			UpdateNodes();
		}

		public void UpdateNodes()
		{
			if (!UsesUpdateNodes || IsUpToDate || isUpdating)
				return;
			UpdateNodesRaw(true);
		}

		private void Application_IdleForSearch(object sender, EventArgs e)
		{
			if (SX.UI.Application.IsShowingMessageBox || WX.Application.IsProcessingAnUnhandledException || WX.Application.ReturnCode == ApplicationReturnCode.RestartRequested)
				return;
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_IdleForSearch);
			SearchNodes();
		}

		private void SearchNodes()
		{
			if (isUpdating)
				return;
			UpdateNodesRaw(false);
		}

		/// <summary>
		/// Rebuilds or filters the node set. With inUpdateContent true, nodes are recreated through
		/// MakeNodes and their content refreshed; with false, only the existing texts are matched
		/// against searchString. disableTreeViewBeginEndUpdateCall stays true until the very end,
		/// so nested BeginUpdate/EndUpdate calls only count and never toggle redraw on the native
		/// control while the tree is rebuilt.
		/// </summary>
		private void UpdateNodesRaw(bool inUpdateContent)
		{
			isUpdating = true;
			disableTreeViewBeginEndUpdateCall = true;
			// Nodes are only filtered in place, without being recreated, when the new search
			// string narrows the previous one. nodesFullyCreated is reset to true at the end of
			// the update.
			nodesFullyCreated = onlySearchNodes;
			Cursor.Current = Cursors.WaitCursor;

			Regex regex = null;
			if (!string.IsNullOrWhiteSpace(searchString))
			{
				// A lone "*" matches everything and restores the unfiltered tree. Any other "*"
				// becomes ".*", so "ab*cd" matches "abXYcd" anywhere in the text, ignoring case.
				// Other characters are escaped and match literally.
				if (searchString == "*")
					regex = null;
				else if (searchString.Contains("*"))
					regex = new Regex(Regex.Escape(searchString).Replace("\\*", ".*"), RegexOptions.IgnoreCase);
				else
					regex = new Regex(Regex.Escape(searchString), RegexOptions.IgnoreCase);
			}

			OnNodesUpdating(new UpdateNodesEventArgs(regex != null));

			System.Collections.Generic.Dictionary<TreeNode, string> foundNodes = new System.Collections.Generic.Dictionary<TreeNode, string>();

			TreeNode seekedNode = TopNode as TreeNode;
			object seekedKey = (seekedNode != null ? seekedNode.Key : null);

			// Without a filter, the expanded states saved before the search started are restored.
			// If no search took place, the current expanded states are captured so the rebuilt
			// tree can reopen the same nodes.
			if (regex == null)
			{
				if (expandedNodeKeysBeforeSearch != null)
				{
					previousExpandedNodeKeys.AddRange(expandedNodeKeysBeforeSearch);
					expandedNodeKeysBeforeSearch = null;
				}
				else
					GetExpandedNodeKeys(Nodes, previousExpandedNodeKeys);
			}

			BeginUpdate();

			TreeNode[] nodesToReuse = null;
			try
			{
				if (!onlySearchNodes)
				{
					Nodes.Clear();
					MakeNodes();
				}

				// A new key typed during the rebuild abandons this pass. The handler raised by the
				// key has already queued another update, so this pass only restores what it
				// removed and returns.
				if (regex != null && HasNewSearch())
				{
					if (nodesToReuse != null)
						Nodes.AddRange(nodesToReuse);
					if (inUpdateContent)
						foreach (TreeNode node in Nodes)
							node.UpdateBitmap();
					EndUpdate();
					disableTreeViewBeginEndUpdateCall = false;
					return;
				}

				// Root nodes are detached while they are processed and re-added at the end in one
				// AddRange, which avoids a native update for each change.
				nodesToReuse = new TreeNode[Nodes.Count];
				Nodes.CopyTo(nodesToReuse, 0);
				Nodes.Clear();
				if (regex != null)
					seekedNode = null;

				bool previousExpandedNodeKeysFound = false;
				foreach (TreeNode node in nodesToReuse)
				{
					string nodeText;
					if (inUpdateContent)
						nodeText = node.UpdateContent(true);
					else
						nodeText = node.Text;
					if (regex != null)
					{
						if (nodeText != null && regex.IsMatch(nodeText))
							foundNodes.Add(node, nodeText);
					}
					else
					{
						if (!(this is WX.Pdm.Tree.TreeView) & inUpdateContent)
							node.Text = nodeText;
					}

					if ((seekedKey != null && seekedKey.Equals(node.Key)) ||
						(seekedKey == null && node.Key == null))
						seekedNode = node;

					// Collapsed nodes with children get a DummyChildTreeNode so the expand glyph
					// shows. OnBeforeExpand later replaces the dummy with real children.
					if (inUpdateContent ? node.HasNodes : node.Nodes.Count > 0)
					{
						int indexOfKey = previousExpandedNodeKeys.IndexOf(node.Key);
						if (indexOfKey != -1)
							previousExpandedNodeKeysFound = true;
						if (node.IsExpanded || regex != null)
						{
							TreeNode subNodeToReveal;
							if (inUpdateContent)
								subNodeToReveal = node.UpdateNodes(regex != null, seekedKey, previousExpandedNodeKeys, regex, foundNodes, onlySearchNodes);
							else
								subNodeToReveal = node.SearchNodes(seekedKey, previousExpandedNodeKeys, regex, foundNodes);
							if (subNodeToReveal != null)
								seekedNode = subNodeToReveal;
						}
						else
						{
							if (indexOfKey != -1)
							{
								TreeNode subNodeToReveal;
								if (inUpdateContent)
									subNodeToReveal = node.UpdateNodes(false, seekedKey, previousExpandedNodeKeys, regex, foundNodes, onlySearchNodes);
								else
									subNodeToReveal = node.SearchNodes(seekedKey, previousExpandedNodeKeys, regex, foundNodes);
								node.Expand();
								if (subNodeToReveal != null)
									seekedNode = subNodeToReveal;
							}
							else
								if (inUpdateContent)
								node.Nodes.Add(new DummyChildTreeNode());
						}
					}
				}

				// The saved keys are cleared only once at least one of them has matched a node.
				// Otherwise they are kept for a later update that may create those nodes.
				if (previousExpandedNodeKeysFound)
					previousExpandedNodeKeys.Clear();

				if (regex != null)
				{
					Set<TreeNode> nodesToKeep = new Set<TreeNode>();
					foreach (System.Collections.Generic.KeyValuePair<TreeNode, string> kv in foundNodes)
					{
						nodesToKeep.Add(kv.Key);
						kv.Key.Text = kv.Value;
						if (inUpdateContent)
							kv.Key.UpdateContent(false);
						// Every ancestor of a match is kept and expanded so that the match stays
						// reachable. The nodesToKeep check makes sure each ancestor's content is
						// refreshed only once, even when it has several matching descendants.
						for (TreeNode node = kv.Key.Parent as TreeNode; node != null; node = node.Parent as TreeNode)
						{
							if (!nodesToKeep.Contains(node))
							{
								nodesToKeep.Add(node);
								if (inUpdateContent)
								{
									node.Text = node.UpdateContent(true);
									node.UpdateContent(false);
								}
							}
							node.Expand();
						}
					}
					if (nodesToReuse != null)
					{
						List<TreeNode> nodesToReuseList = new List<TreeNode>(nodesToReuse.Length);
						nodesToReuseList.AddRange(nodesToReuse);
						RemoveNodes(nodesToReuseList, nodesToKeep);
						nodesToReuse = new TreeNode[nodesToReuseList.Count];
						nodesToReuseList.CopyTo(nodesToReuse, 0);
					}
					else
					{
						RemoveNodes(Nodes, nodesToKeep);
					}
				}
			}
			catch (UndoableException ex)
			{
				Reporting.ReportError(ex.Message);
			}

			if (nodesToReuse != null)
				Nodes.AddRange(nodesToReuse);
			if (inUpdateContent)
			{
				TreeNodeList allNodes = new TreeNodeList();
				GetAllNodes(Nodes, allNodes);
				foreach (TreeNode node in allNodes)
				{
					node.UpdateBitmap();
					if (!(this is WX.Pdm.Tree.TreeView))
						node.UpdateContent(false);
				}
			}

			EndUpdate();

			// Setting TopNode can scroll the tree horizontally, so the horizontal position is
			// saved first and then put back.
			int scrollPos = User32.GetScrollPos(Handle, (int)Orientation.Horizontal);
			TopNode = seekedNode;
			BeginUpdate();
			User32.SetScrollPos(Handle, (int)Orientation.Horizontal, scrollPos, true);
			EndUpdate();

			Cursor.Current = Cursors.Default;
			nodesFullyCreated = true;
			onlySearchNodes = false;
			isUpdating = false;
			if (inUpdateContent)
				IsUpToDate = true;

			OnNodesUpdated(new UpdateNodesEventArgs(regex != null));

			// Reset value at the end because it's necessary during the process.
			disableTreeViewBeginEndUpdateCall = false;
		}

		protected virtual void MakeNodes()
		{
		}

		/// <summary>
		/// Pumps one pending keyboard message. When it is a key-up that changes searchString, the
		/// rebuild in progress is stale. isUpToDate is forced to true while the message is
		/// dispatched, so the IsUpToDate setter sees a real false-to-true-to-false change instead
		/// of adding a second Idle handler. isUpdating is cleared when a new search is found so the
		/// next update is allowed to run.
		/// </summary>
		private bool HasNewSearch()
		{
			MSG msg = new MSG();
			while (User32.PeekMessage(ref msg, IntPtr.Zero, (uint)Messages.WM_KEYDOWN, (uint)Messages.WM_KEYLAST, 1))
				if (msg.message == (int)Messages.WM_KEYUP)
				{
					string previousSearchString = searchString;
					isUpToDate = true;
					User32.TranslateMessage(ref msg);
					User32.DispatchMessage(ref msg);
					isUpToDate = false;
					if (searchString != previousSearchString)
					{
						isUpdating = false;
						return true;
					}
					return false;
				}
				else
				{
					User32.TranslateMessage(ref msg);
					User32.DispatchMessage(ref msg);
					return false;
				}

			return false;
		}

		protected virtual void OnNodesUpdating(UpdateNodesEventArgs e)
		{
			NodesUpdating?.Invoke(this, e);
		}

		protected virtual void OnNodesUpdated(UpdateNodesEventArgs e)
		{
			NodesUpdated?.Invoke(this, e);
		}

		public class UpdateNodesEventArgs : EventArgs
		{
			private bool isRecursive;

			public UpdateNodesEventArgs(bool inIsRecursive)
			{
				isRecursive = inIsRecursive;
			}

			public bool IsRecursive => isRecursive;
		}

		public bool IsPrinting
		{
			get { return isPrinting; }
		}

		public void Print()
		{
			printDocument = new PrintDocument();
			printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
			printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
			PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
			printPreviewDialog.Document = printDocument;
			printPreviewDialog.Icon = WX.Application.Icon;
			printPreviewDialog.WindowState = FormWindowState.Maximized;
			try
			{
				printPreviewDialog.ShowDialog();
			}
			catch (InvalidPrinterException ex)
			{
				Reporting.ReportError(ex.Message);
			}
		}

		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			if (Nodes.Count > 0)
			{
				nextNodeToPrint = Nodes[0];
				printedNodeHeight = nextNodeToPrint.Bounds.Height;
			}
			else
				nextNodeToPrint = null;
			printedNodeLevel = 0;
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			e.Graphics.Clear(Color.White);
			e.Graphics.SetClip(e.PageBounds);

			// Each page starts 5 pixels down. When a node would cross the bottom margin, printing
			// stops with HasMorePages set, and nextNodeToPrint keeps the place for the next page.
			int currentTop = 5;
			isPrinting = true;
			try
			{
				while (nextNodeToPrint != null)
				{
					if (!PrintTreeNode(nextNodeToPrint, currentTop, e))
					{
						e.HasMorePages = true;
						return;
					}
					currentTop += printedNodeHeight;

					if (nextNodeToPrint.Nodes.Count > 0)
					{
						nextNodeToPrint = nextNodeToPrint.Nodes[0];
						printedNodeLevel++;
					}
					else if (nextNodeToPrint.NextNode != null)
					{
						nextNodeToPrint = nextNodeToPrint.NextNode;
					}
					else
					{
						// Climbs back up until an ancestor with a next sibling is found, and
						// lowers the level at each step. At the root, printing is over.
						do
						{
							System.Windows.Forms.TreeNode parentNode = nextNodeToPrint.Parent;
							if (parentNode != null)
							{
								printedNodeLevel--;
								if (parentNode.NextNode != null)
								{
									nextNodeToPrint = parentNode.NextNode;
									break;
								}
								nextNodeToPrint = parentNode;
							}
							else
								nextNodeToPrint = null;
						} while (nextNodeToPrint != null);
					}
				}
			}
			finally
			{
				isPrinting = false;
			}
			e.HasMorePages = false;
		}

		private bool PrintTreeNode(System.Windows.Forms.TreeNode inNode, int inTop, PrintPageEventArgs e)
		{
			// The indent is the node level times the row height, plus two control indents. At
			// level 2 with 20-pixel rows and an indent of 19, x is 78.
			Rectangle rect = new Rectangle(printedNodeLevel * printedNodeHeight + 2 * Indent, inTop, e.PageBounds.Width, printedNodeHeight);
			if (rect.Bottom > e.MarginBounds.Bottom)
				return false;

			OnDrawNode(new DrawTreeNodeEventArgs(e.Graphics, inNode, rect, TreeNodeStates.Default));
			return true;
		}

		private System.Collections.Generic.Dictionary<TreeNode, Color> nodesBackColor = new System.Collections.Generic.Dictionary<TreeNode, Color>();
		private System.Collections.Generic.Dictionary<TreeNode, Color> nodesForeColor = new System.Collections.Generic.Dictionary<TreeNode, Color>();
		private WeakReference<TreeNode> shiftStartNodeRef = new WeakReference<TreeNode>(null);
		private WeakReference<TreeNode> highlightedNodeRef = new WeakReference<TreeNode>(null);
		private WeakReference<TreeNode> nodeOnMouseDownRef = new WeakReference<TreeNode>(null);
		private bool isUpToDate = true;
		private int printedNodeHeight = -1;

		[Category("ZalsaNia")]
		[Description("This event is raised when a node is activated by a selection or the focus of the tree.")]
		public event System.Windows.Forms.TreeViewEventHandler ActivateNode;

		[Category("ZalsaNia")]
		[Description("This event is raised when a node label text is about to be edited.")]
		public event System.Windows.Forms.NodeLabelEditEventHandler BeforeLabelEditing;

		[Obsolete(".NET Bug Workaround: Use BeforeLabelEditing, BeforeLabelEdit is raised too late for changing TreeNode.Text value.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.Windows.Forms.NodeLabelEditEventHandler BeforeLabelEdit;

		[Category("ZalsaNia")]
		[Description("This event is raised when the context menu is about to be shown.")]
		public event ContextMenuStripShowingEventHandler ContextMenuStripShowing;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event EventHandler VisibleLineCountChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event EventHandler PaintRequired;

		private WeakReference<TreeNode> nodeToEditRef = new WeakReference<TreeNode>(null);
		private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
		private WeakReference<TreeNode> toolTipNodeRef = new WeakReference<TreeNode>(null);
		private int toolTipDelay = 500;
		private TreeNodeList threeStateNodesBeingUpdated = new TreeNodeList();
		private bool scrollsOnDrag = true;
		private DateTime scrollOnDragDate = DateTime.MinValue;

		public TreeView()
		{
			base.AllowDrop = true;
			DrawMode = TreeViewDrawMode.OwnerDrawAll;
			HideSelection = false;
			base.LabelEdit = true;
			base.ShowNodeToolTips = false;

			// Set default colors.
			BackColor = Colors.ControlEditBackgroundColor;
			ForeColor = Colors.ControlEditForegroundColor;

			IsShown = true;

			previousExpandedNodeKeys = new List<object>();

			Size size = DpiHelper.GetScaledBitmapSize(new Size(16, 16));
			if (WX.Application.IsUsingDarkTheme)
			{
				expandedBmp = SX.Drawing.Icon.GetIcon(typeof(TreeView), "Expanded.Dark.ico", size).ToBitmap();
				collapsedBmp = SX.Drawing.Icon.GetIcon(typeof(TreeView), "Collapsed.Dark.ico", size).ToBitmap();
			}
			else
			{
				expandedBmp = SX.Drawing.Icon.GetIcon(typeof(TreeView), "Expanded.Light.ico", size).ToBitmap();
				collapsedBmp = SX.Drawing.Icon.GetIcon(typeof(TreeView), "Collapsed.Light.ico", size).ToBitmap();
			}
			// Icons that come back smaller than the scaled size are stretched to it.
			if (expandedBmp.Width < size.Width || expandedBmp.Height < size.Height)
				expandedBmp = new Bitmap(expandedBmp, size);
			if (collapsedBmp.Width < size.Width || collapsedBmp.Height < size.Height)
				collapsedBmp = new Bitmap(collapsedBmp, size);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ToolStrips.ContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip as ToolStrips.ContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}

		[DefaultValue(false)]
		public new bool LabelEdit
		{
			get { return labelEdit; }
			set { labelEdit = value; }
		}

		/// <summary>
		/// Tells or sets whether check boxes allow three check states rather than two.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether check boxes allow three check states rather than two.")]
		[DefaultValue(false)]
		public bool ThreeStateCheckBoxes
		{
			get { return threeStateCheckBoxes; }
			set
			{
				if (threeStateCheckBoxes == value)
					return;
				threeStateCheckBoxes = value;
				if (threeStateCheckBoxes)
				{
					DrawMode = TreeViewDrawMode.OwnerDrawAll;
					AfterCheck += new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
				}
				else
				{
					DrawMode = TreeViewDrawMode.OwnerDrawAll;
					AfterCheck -= new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
				}
			}
		}

		/// <summary>
		/// Tells or sets whether three check states is automatically managed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether three check states is automatically managed.")]
		[DefaultValue(false)]
		public bool AutoThreeStateCheckBoxes
		{
			get { return autoThreeStateCheckBoxes; }
			set
			{
				if (autoThreeStateCheckBoxes == value)
					return;
				autoThreeStateCheckBoxes = value;
				if (AutoThreeStateCheckBoxes)
					ThreeStateCheckBoxes = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Sorted
		{
			get { return base.Sorted; }
			set
			{
				skipsRedraw = value;
				try
				{
					base.Sorted = value;
				}
				finally
				{
					skipsRedraw = false;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Collections.IComparer TreeViewNodeSorter
		{
			get { return base.TreeViewNodeSorter; }
			set
			{
				skipsRedraw = true;
				try
				{
					base.TreeViewNodeSorter = value;
				}
				finally
				{
					skipsRedraw = false;
				}
			}
		}

		protected ContextMenuMaker ContextMenuMaker
		{
			get { return contextMenuMaker; }
			set { contextMenuMaker = value; }
		}

		[DefaultValue(false)]
		public new bool ShowNodeToolTips
		{
			get { return showNodeToolTips; }
			set { showNodeToolTips = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ToolTipDelay
		{
			get { return toolTipDelay; }
			set { toolTipDelay = value; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams result = base.CreateParams;
				// Native tooltips are turned off because node tooltips are shown with the
				// timer-driven ToolTip.
				result.Style |= 0x80; // TVS_NOTOOLTIPS
				return result;
			}
		}

		private TreeNode NodeToEdit
		{
			get
			{
				nodeToEditRef.TryGetTarget(out TreeNode treeNode);
				return treeNode;
			}
			set
			{
				nodeToEditRef.SetTarget(value);
			}
		}

		private TreeNode ToolTipNode
		{
			get
			{
				toolTipNodeRef.TryGetTarget(out TreeNode treeNode);
				return treeNode;
			}
			set
			{
				toolTipNodeRef.SetTarget(value);
			}
		}

		#region IKeyForHelpControl Membres
		private string controlKeyForHelp;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ControlKeyForHelp
		{
			get { return controlKeyForHelp; }

			set { controlKeyForHelp = value; }
		}
		#endregion

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowsUserToChangeVisibleLineCount
		{
			get { return allowsUserToChangeVisibleLineCount; }
			set { allowsUserToChangeVisibleLineCount = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsVisibleLineCountOnlyOnEmptyAreaClick
		{
			get { return showsVisibleLineCountOnlyOnEmptyAreaClick; }
			set { showsVisibleLineCountOnlyOnEmptyAreaClick = value; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether to unselect nodes when clicking on empty area at the end of the tree view.")]
		[DefaultValue(false)]
		public bool UnselectNodesOnEmptyAreaClick
		{
			get { return unselectNodesOnEmptyAreaClick; }
			set { unselectNodesOnEmptyAreaClick = value; }
		}

		public new void Sort()
		{
			// The first assignment sets false where Sorted and TreeViewNodeSorter set true, so
			// redraw is not suppressed while sorting here.
			skipsRedraw = false;
			try
			{
				base.Sort();
			}
			finally
			{
				skipsRedraw = false;
			}
		}

		protected override void OnCreateControl()
		{
			if (AllowsUserToChangeVisibleLineCount)
				SetVisibleLineCount(GetVisibleLineCount());
			base.OnCreateControl();
			if (UsesUpdateNodes)
				IsUpToDate = false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (isEditingLabel)
			{
				return false;
			}
			else
			{
				if (msg.Msg == (int)Messages.WM_KEYDOWN && AllowsMultipleSelections)
				{
					if (ModifierKeys == Keys.Control && msg.WParam == ((IntPtr)('A')))
					{
						BeginUpdate();
						SelectedNodes.Clear();
						Select(Nodes, true);
						WX.DataGridTreeView.DataGridTreeViewTreeView dataGridTreeView = this as WX.DataGridTreeView.DataGridTreeViewTreeView;
						if (dataGridTreeView != null)
							dataGridTreeView.UpdateSelectedRows();
						EndUpdate();
						return true;
					}
					else if (CheckBoxes && msg.WParam == ((IntPtr)Keys.Space))
					{
						if (SelectedNodes.Count > 0)
						{
							BeginUpdate();
							bool check = !SelectedNodes[0].Checked;
							foreach (TreeNode node in SelectedNodes)
								node.Checked = check;
							EndUpdate();
						}
						return true;
					}
				}

				if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData))
					return true;
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			try
			{
				TreeNode node = e.Node as TreeNode;
				if (node != null)
				{
					// A double click on a node whose DoesDoubleClickExpand is false cancels the
					// expand or collapse it would cause. The flag is consumed once.
					if (!node.DoesDoubleClickExpand && lButtonDblClickRaised)
					{
						e.Cancel = true;
						lButtonDblClickRaised = false;
					}
					else if (UsesUpdateNodes)
					{
						// Real children are created on the first expand, or when only the
						// placeholder dummy is present.
						if (node.Nodes.Count == 0 || node.Nodes[0] is DummyChildTreeNode)
							node.UpdateNodes(false, null, previousExpandedNodeKeys, null, null, false);
					}
				}
				base.OnBeforeExpand(e);
			}
			catch (UndoableException ex)
			{
				Reporting.ReportError(ex.Message);
			}
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);

			TreeNode node = e.Node as TreeNode;
			if (node == null)
				return;
			node.UpdateBitmap();
		}

		protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
		{
			TreeNode node = e.Node as TreeNode;
			if (node != null)
				if (!node.DoesDoubleClickExpand && lButtonDblClickRaised)
				{
					e.Cancel = true;
					lButtonDblClickRaised = false;
				}
			base.OnBeforeCollapse(e);
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			TreeNode node = e.Node as TreeNode;
			if (node == null)
				return;
			node.UpdateBitmap();
		}

		#region Handling of label editing.
		#region Start.
		internal void StartLabelEdit()
		{
			if (this.IsDisposed)
				return;
			if (SelectedNode == null)
				return;
			startingLabelEdit = true;
			try
			{
				viewedLabel = SelectedNode.Text;
				NodeLabelEditEventArgs e = new NodeLabelEditEventArgs(SelectedNode);
				OnBeforeLabelEditing(e);
				if (e.CancelEdit)
				{
					cancelLabelEdit = true;
					return;
				}
				SelectedNode.BeginEdit();
			}
			finally
			{
				startingLabelEdit = false;
			}
		}
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			try
			{
				if (LabelEdit)
				{
					// When the native label-edit timer fires, the native edit is canceled and
					// StartLabelEdit is run on Idle. This way BeforeLabelEditing can still change
					// the text before editing begins.
					if (!startingLabelEdit && processingTimer && !cancelLabelEdit)
					{
						e.CancelEdit = true;
						base.OnBeforeLabelEdit(e);
						System.Windows.Forms.Application.Idle += new System.EventHandler(this.Application_Idle_ForStartLabelEdit);
					}
					else
					{
						if (SelectedNode != e.Node)
						{
							e.CancelEdit = true; // May occur on double click -> edit mode cannot be canceled by using cancelLabelEdit => cancel here.
							base.OnBeforeLabelEdit(e);
						}
						else
						{
							// The displayed text is put back into the node before the native edit
							// box reads it.
							e.CancelEdit = cancelLabelEdit;
							if (SelectedNode != null)
								SelectedNode.Text = viewedLabel;
							base.OnBeforeLabelEdit(e);
							if (BeforeLabelEdit != null)
								throw new Exception(".NET Bug Workaround: Use BeforeLabelEditing, BeforeLabelEdit is raised too late for changing TreeNode.Text value.");
						}
					}
				}
				else
				{
					e.CancelEdit = true;
					base.OnBeforeLabelEdit(e);
				}
			}
			finally
			{
				cancelLabelEdit = false;
			}
			if (!e.CancelEdit)
				isEditingLabel = true;
		}

		private void Application_Idle_ForStartLabelEdit(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForStartLabelEdit);
			StartLabelEdit();
		}

		protected virtual void OnBeforeLabelEditing(NodeLabelEditEventArgs e)
		{
			if (BeforeLabelEditing != null)
				BeforeLabelEditing(this, e);
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			isEditingLabel = false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (LabelEdit && e.KeyCode == System.Windows.Forms.Keys.F2)
				StartLabelEdit();
			base.OnKeyDown(e);
		}
		#endregion

		protected override void OnGotFocus(EventArgs e)
		{
			// Called when focus is give to the control.
			base.OnGotFocus(e);

			// Raise activate node if a node is selected.
			TreeNode node = SelectedNode;
			if (node != null)
				OnActivateNode(new TreeViewEventArgs(node, TreeViewAction.Unknown));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Ignore click on check box with more than one node selected.
			if (CheckBoxes && selectedNodes != null && selectedNodes.Count > 1)
				if (HitTest(e.X, e.Y).Location == TreeViewHitTestLocations.StateImage)
					return;

			// Track node under mouse.
			TreeNode nodeAt = GetNodeAt(e.X, e.Y) as TreeNode;
			nodeOnMouseDownRef.SetTarget(nodeAt);

			// Manage label editing.
			{
				if (nodeAt != null)
				{
					// Do not get label edit for the selected node until focus is given to the control or click on an unselected node.
					if (selectingDefaultNodeOnSetFocus)
						selectingDefaultNodeOnSetFocus = false;
					else
						if (nodeAt == SelectedNode && canReselectNodeOnSetFocus)
					{
						canReselectNodeOnSetFocus = false;
						reselectedNodeOnSetFocus = true;
					}
					else
					{
						canReselectNodeOnSetFocus = false;
						reselectedNodeOnSetFocus = false;
					}
				}
				else
				{
					canReselectNodeOnSetFocus = false;
					reselectedNodeOnSetFocus = false;
				}
			}

			// Manage selection.
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Right)
			{
				// A right click selects the node under the cursor natively for the context menu
				// without clearing the multiple selection. The colors are then reapplied.
				base.SelectedNode = nodeAt;
				if (AllowsMultipleSelections)
					UpdateSelectedNodesColor();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Manage context menu selection for right click but do not catch context menu key.
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				if (CheckBoxes && selectedNodes != null && selectedNodes.Count > 1)
					if (HitTest(e.X, e.Y).Location == TreeViewHitTestLocations.StateImage)
						return;

				TreeNode nodeAt = (TreeNode)GetNodeAt(e.X, e.Y);
				if (nodeAt == null && UnselectNodesOnEmptyAreaClick)
					SelectedNode = null;

				if (FullRowSelect && nodeAt != null)
				{
					if (!nodeAt.Bounds.Contains(e.Location))
						if (e.X >= nodeAt.Bounds.Left)
							base.SelectedNode = nodeAt;
				}

				ignoreLabelEditTimer = false;
				if (AllowsMultipleSelections && SelectedNodes.Contains(nodeAt))
				{
					if (ModifierKeys == Keys.Control)
					{
						// Remove selected node.
						if (SelectedNode == nodeAt)
							base.SelectedNode = null;
					}
					else
						if (ModifierKeys == Keys.None && !KeepSelectedNodes && SelectedNodes.Count > 1)
					{
						// Reselect only this node.
						SelectedNode = nodeAt;
						// Reducing to a single node suppresses the label-edit timer, so that this
						// click does not also begin editing.
						ignoreLabelEditTimer = true;
					}
				}

				// Manage label editing.
				if (nodeAt == SelectedNode)
				{
					// The mouse-up that follows a double click must not schedule a label edit.
					if (leftDoubleClicked)
					{
						leftDoubleClicked = false;
						return;
					}

					if (LabelEdit && !reselectedNodeOnSetFocus)
						NodeToEdit = nodeAt;
				}
			}
			else if (e.Button == MouseButtons.Right)
				if (AllowsUserToChangeVisibleLineCount)
			{
				if (ContextMenuStrip != null)
				{
					// The context menu is rebuilt on every right click. The old one is disposed
					// first.
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				if (ShowsVisibleLineCountOnlyOnEmptyAreaClick && GetNodeAt(e.X, e.Y) != null)
					return;

				ContextMenuStrip = new WX.ToolStrips.ContextMenuStrip();
				ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
				AddLineCountItem(5);
				AddLineCountItem(10);
				AddLineCountItem(15);
				AddLineCountItem(20);
				AddLineCountItem(25);
				AddLineCountItem(30);
				AddLineCountItem(40);
				AddLineCountItem(50);

				ContextMenuStripShowingEventArgs inEventArgs = new ContextMenuStripShowingEventArgs(ContextMenuStrip, SelectedNode);
				OnContextMenuStripShowing(inEventArgs);
				ContextMenuStrip.Show(Cursor.Position);
			}
		}

		private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag is int)
			{
				SetVisibleLineCount((int)e.ClickedItem.Tag);
				if (VisibleLineCountChanged != null)
					VisibleLineCountChanged(this, EventArgs.Empty);
			}
		}

		private void AddLineCountItem(int inCount)
		{
			ToolStrips.ToolStripMenuItem item = ContextMenuStrip.AddMenuItem(Resources.Manager.GetString(inCount.ToString() + " Lines"));
			item.Checked = GetVisibleLineCount() == inCount;
			item.Tag = inCount;
		}

		public int GetVisibleLineCount()
		{
			EnhancedContainer enhancedContainer = EnhancedContainer.SearchEnhancedContainer(this);
			if (enhancedContainer == null)
				throw new NotSupportedException("A TreeView must belong to an EnhancedContainer in order to use AllowsUserToChangeVisibleLineCount.");

			if (this.Name != null)
			{
				int lineCount;
				if (Config.IsIntValue(enhancedContainer.GetType(), this.Name + "_VisibleNodeCount", out lineCount))
					return lineCount;
			}
			return -1;
		}

		public void SetVisibleLineCount(int inLineCount)
		{
			EnhancedContainer enhancedContainer = EnhancedContainer.SearchEnhancedContainer(this);
			if (enhancedContainer == null)
				throw new NotSupportedException("A TreeView must belong to an EnhancedContainer in order to use AllowsUserToChangeVisibleLineCount.");
			if (inLineCount <= 0)
				return;

			SCROLLINFO si = new SCROLLINFO
			{
				cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO)),
				fMask = (uint)(ScrollInfoMask.SIF_RANGE | ScrollInfoMask.SIF_PAGE | ScrollInfoMask.SIF_POS | ScrollInfoMask.SIF_DISABLENOSCROLL | ScrollInfoMask.SIF_TRACKPOS)
			};
			User32.GetScrollInfo(Handle, (int)Orientation.Horizontal, ref si);
			// The height fits the requested rows, plus one row when a horizontal scroll bar range
			// exists, plus 5 pixels. For example, 10 rows of 18 pixels with no scroll bar give
			// 185.
			Height = ItemHeight * (si.nMax == 0 ? inLineCount : inLineCount + 1) + 5;

			Config.SetIntValue(enhancedContainer.GetType(), this.Name + "_VisibleNodeCount", inLineCount);

			WX.Dialogs.DialogPane dialogPane = enhancedContainer as WX.Dialogs.DialogPane;
			if (dialogPane != null)
				dialogPane.InvalidateLayout();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// Enable double buffering.
			User32.SendMessage(Handle, (int)Messages.TVM_SETEXTENDEDSTYLE, (IntPtr)4, (IntPtr)4);

			base.OnHandleCreated(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				leftDoubleClicked = true;
			base.OnMouseDoubleClick(e);

			lButtonDblClickRaised = false;

			TreeNode nodeAt = (TreeNode)GetNodeAt(e.X, e.Y);
			if (FullRowSelect && nodeAt != null)
			{
				if (!nodeAt.Bounds.Contains(e.Location))
					if (e.X >= nodeAt.Bounds.Left)
						nodeAt.Toggle();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.IsDisposed)
				return;
			base.OnMouseMove(e);

			if (!showNodeToolTips)
				return;

			TreeNode nodeToolTip = GetNodeAt(e.Location) as TreeNode;
			if (nodeToolTip == ToolTipNode)
				return;

			// Save tooltip node.
			ToolTipNode = nodeToolTip;

			// Hide actual tooltip.
			toolTip.RemoveAll();

			if (nodeToolTip == null)
				return;

			if (string.IsNullOrEmpty(nodeToolTip.Text))
				return;

			// Recreate tooltip timer.
			if (toolTipTimer != null && toolTipTimer.Enabled)
			{
				toolTipTimer.Tick -= toolTipTimer_Tick;
				toolTipTimer.Stop();
			}
			else
			{
				toolTipTimer = new System.Windows.Forms.Timer();
				toolTipTimer.Interval = toolTipDelay;
			}
			toolTipTimer.Tick += new System.EventHandler(this.toolTipTimer_Tick);
			toolTipTimer.Start();
		}

		private void toolTipTimer_Tick(object sender, System.EventArgs e)
		{
			toolTipTimer.Tick -= toolTipTimer_Tick;
			toolTipTimer.Stop();
			Point ptCursor = PointToClient(Cursor.Position);
			TreeNode nodeAt = GetNodeAt(ptCursor) as TreeNode;
			// The tooltip is shown only when the cursor is still on the node it was armed for.
			if (nodeAt == null || nodeAt != ToolTipNode)
				return;
			string toolTipText = nodeAt.Text;
			if (!string.IsNullOrEmpty(nodeAt.ToolTipText))
				toolTipText += Environment.NewLine + Environment.NewLine + nodeAt.ToolTipText;
			if (string.IsNullOrEmpty(toolTipText))
				return;
			toolTip.RemoveAll();
			Point ptTooltip = PointToClient(Cursor.Position);
			toolTip.Show(toolTipText, this, nodeAt.Bounds.Right + 4, nodeAt.Bounds.Top);
		}

		protected override void OnMouseLeave(System.EventArgs eventargs)
		{
			base.OnMouseLeave(eventargs);
			if (toolTipTimer != null)
			{
				toolTipTimer.Dispose();
				toolTipTimer = null;
			}
			toolTip.RemoveAll();
		}

		#region Three state nodes methods.
		/// <summary>
		/// Updates the tristate node and its parent after a node changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void ThreeStateTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			ThreeStateTreeNode treeNode = e.Node as ThreeStateTreeNode;
			if (treeNode == null)
				return;
			if (treeNode.Checked)
				treeNode.CheckState = CheckState.Checked;
			else
				treeNode.CheckState = CheckState.Unchecked;
			if (!AutoThreeStateCheckBoxes)
				return;
			// The handler is detached while parents and children are updated, so the Checked
			// changes it makes do not call it again. It is attached again afterwards.
			AfterCheck -= new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
			UpdateParentThreeStateNode(treeNode);
			UpdateChildrenThreeStateNode(treeNode);
			AfterCheck += new TreeViewEventHandler(ThreeStateTreeView_AfterCheck);
			this.Invalidate();
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);

			if (SelectedNodes == null)
				return;

			// Only user-driven checks, where Action is not Unknown, spread to the other selected
			// nodes. Programmatic changes would otherwise recurse.
			if (e.Action != TreeViewAction.Unknown)
			{
				bool nodeIsSelected = false;
				foreach (TreeNode node in SelectedNodes)
					if (node == e.Node)
					{
						nodeIsSelected = true;
						break;
					}
				if (nodeIsSelected)
					foreach (TreeNode node in SelectedNodes)
						node.Checked = e.Node.Checked;
			}
		}

		private void UpdateParentThreeStateNode(ThreeStateTreeNode inNode)
		{
			ThreeStateTreeNode parentNode = inNode.Parent as ThreeStateTreeNode;
			if (parentNode == null)
				return;
			int checkedCount = 0;
			int indeterminateCount = 0;
			foreach (ThreeStateTreeNode checkBoxNode in parentNode.Nodes)
			{
				if (checkBoxNode.CheckState == CheckState.Checked)
					++checkedCount;
				else
					if (checkBoxNode.CheckState == CheckState.Indeterminate)
					++indeterminateCount;
			}
			CheckState checkState = CheckState.Unchecked;
			// The parent is checked only when every child is checked, indeterminate when any child
			// is checked or indeterminate, and unchecked otherwise.
			if (checkedCount == parentNode.Nodes.Count)
				checkState = CheckState.Checked;
			else
				if (checkedCount != 0 || indeterminateCount != 0)
				checkState = CheckState.Indeterminate;
			parentNode.CheckState = checkState;
			UpdateParentThreeStateNode(parentNode);
		}

		private void UpdateChildrenThreeStateNode(ThreeStateTreeNode inNode)
		{
			// An indeterminate node does not push a state down to its children.
			if (inNode.CheckState == CheckState.Indeterminate)
				return;
			foreach (ThreeStateTreeNode childNode in inNode.Nodes)
			{
				childNode.Checked = inNode.Checked;
				UpdateChildrenThreeStateNode(childNode);
			}
		}
		#endregion

		public void SetCheckState(TreeNodeCollection inNodes, bool inChecked, bool inRecurse)
		{
			foreach (System.Windows.Forms.TreeNode node in inNodes)
			{
				node.Checked = inChecked;
				if (inRecurse)
					SetCheckState(node.Nodes, inChecked, inRecurse);
			}
		}

		protected virtual void OnActivateNode(TreeViewEventArgs e)
		{
			if (ActivateNode != null)
				ActivateNode(this, e);
		}

		protected virtual void OnContextMenuStripShowing(ContextMenuStripShowingEventArgs e)
		{
			if (ContextMenuStripShowing != null)
				ContextMenuStripShowing(this, e);
		}

		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			switch (msg.Msg)
			{
				case (int)Messages.WM_KEYDOWN:
					if (this is WX.DataGridTreeView.DataGridTreeViewTreeView dataGridTreeView
						&& dataGridTreeView.DataGridTreeView.DataGridView.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
						if (msg.WParam == ((IntPtr)Keys.Left) || msg.WParam == ((IntPtr)Keys.Right))
						{
							User32.SendMessage(dataGridTreeView.DataGridTreeView.Handle, msg.Msg, msg.WParam, msg.LParam);
							return;
						}
					break;

				case (int)Messages.TVM_DELETEITEM:
					if (AllowsMultipleSelections)
					{
						// The node being deleted natively is also removed from the multiple
						// selection and gets its colors back.
						TreeNode node = System.Windows.Forms.TreeNode.FromHandle(this, (IntPtr)msg.LParam) as TreeNode;
						RemoveSelectedNode(node);
					}
					break;

				case (int)Messages.WM_SETREDRAW:
					// Redraw toggles are swallowed while sorting and while a label edit starts,
					// which keeps the tree from flickering.
					if (skipsRedraw)
						return;
					else if (startingLabelEdit)
						return;
					break;

				case (int)Messages.WM_LBUTTONDBLCLK:
					if (CheckBoxes)
					{
						Point position = PointToClient(Cursor.Position);
						TreeViewHitTestInfo hitTestInfo = HitTest(position);
						// A double click on a check box is swallowed, so it neither expands the
						// node nor toggles it twice.
						if (hitTestInfo.Location == TreeViewHitTestLocations.StateImage)
						{
							msg.Result = IntPtr.Zero;
							return;
						}
					}
					lButtonDblClickRaised = true;
					break;

				case (int)Messages.WM_SETFOCUS:
					// Focus with no selection means the native control is about to select a
					// default node. OnBeforeSelect cancels that.
					if (SelectedNode == null && Nodes.Count > 0)
						selectingDefaultNodeOnSetFocus = true;
					else
					{
						Point position = PointToClient(Cursor.Position);
						if (SelectedNode == GetNodeAt(position))
							canReselectNodeOnSetFocus = true;
					}
					break;

				case (int)Messages.WM_TIMER:
					if (ignoreLabelEditTimer)
						return;

					try
					{
						// Manage label editing.
						if (NodeToEdit == SelectedNode)
						{
							// WM_TIMER message raised for label editing. (used for mouse and keyboard).
							if (LabelEdit)
							{
								// This marks the timer as consumed before editing starts. The
								// finally block below resets it.
								ignoreLabelEditTimer = true; // Avoid second label edit initialization if user triggers label edition with context menu item.

								StartLabelEdit();
							}
							return;
						}
						else if (reselectedNodeOnSetFocus)
							return;
					}
					finally
					{
						NodeToEdit = null;
						ignoreLabelEditTimer = false;
					}
					break;

				case (int)Messages.WM_PAINT:
					if (PaintRequired != null)
						PaintRequired(this, EventArgs.Empty);
					break;
			}

			try
			{
				// processingTimer tells OnBeforeLabelEdit that the edit was started by the native
				// timer.
				if (msg.Msg == (int)Messages.WM_TIMER)
					processingTimer = true;
				base.WndProc(ref msg);
				if (msg.Msg == (int)Messages.WM_TIMER)
					processingTimer = false;
			}
			catch (Exception ex)
			{
				// Access violations raised by the native control while handling a message are
				// swallowed. Every other exception is rethrown.
				if (ex is AccessViolationException)
					return;

				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (previousExpandedNodeKeys != null)
				{
					previousExpandedNodeKeys.Clear();
				}

				// The Idle handlers are detached so that a disposed tree is not kept alive or
				// updated.
				System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForUpdateNodes);
				System.Windows.Forms.Application.Idle -= new EventHandler(Application_IdleForSearch);

				if (toolTipTimer != null)
				{
					toolTipTimer.Tick -= toolTipTimer_Tick;
					toolTipTimer.Dispose();
					toolTipTimer = null;
				}

				if (toolTip != null)
				{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}

				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				foreach (TreeNode treeNode in Nodes)
					if (treeNode.ContextMenuStrip != null)
					{
						treeNode.ContextMenuStrip.Dispose();
						treeNode.ContextMenuStrip = null;
					}

				if (SX.GC.IsCheckingOn)
					SX.GC.CheckIfObjectIsCollected(this);
			}
			base.Dispose(disposing);
		}

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event System.EventHandler IsShownChanged;

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control is displayed.")]
		[DefaultValue(true)]
		public bool IsShown
		{
			get { return isShown; }
			set
			{
				if (isShown == value)
					return;
				isShown = value;
				if (IsDesigned)
					return;
				base.Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WX.Dialogs.Dialog Dialog
		{
			get { return WX.Dialogs.Tools.SearchParentDialog(this); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				if (this.DesignMode)
					return true;
				return Tools.IsDesigned(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get { return paneTitle; }
			set { paneTitle = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEditingLabel
		{
			get { return isEditingLabel; }
		}

		protected virtual void OnIsShownChanged(System.EventArgs e)
		{
			if (IsShownChanged != null)
				IsShownChanged(this, e);
		}
		#region IContextMenuDisplayer Members

		void IContextMenuDisplayer.ShowContextMenu()
		{
			if (ContextMenuMaker == null)
				return;
			ContextMenuMaker.ShowContextMenuStrip(PointToClient(Cursor.Position));
		}

		#endregion
	}
}
