using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using CheckBox = System.Windows.Forms.CheckBox;
using DataGridView = ZalsaNia.Kernel.WX.Controls.DataGridView;
using DataGridViewColumn = ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
using Label = System.Windows.Forms.Label;
using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;
using TreeView = ZalsaNia.Kernel.WX.Controls.TreeView;
using UserControl = ZalsaNia.Kernel.WX.Controls.UserControl;
using Panel = ZalsaNia.Kernel.WX.Controls.Panel;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// A tree whose nodes have values in columns: a grid holds one row a node, in the order of the tree,
	/// and the tree is drawn over the first column of the grid, row for row. Collapsed nodes hide the rows
	/// of their descendants; selecting a node selects its row and the other way round; sorting on a column
	/// sorts the nodes of each level. Above the grid, a bar tells the filter the grid applies and switches
	/// it on or off (<see cref="FilterDefinitionChecked"/>).
	/// </summary>
	public class DataGridTreeView : UserControl
	{
		#region Fields

		private readonly DataGridView dataGridView;
		private readonly DataGridTreeViewTreeView treeView;
		private readonly DataGridTreeNodeCollection nodes;
		private readonly Panel filterPanel;
		private readonly CheckBox filterCheckBox;
		private readonly Label filterLabel;
		private bool ignoresDataGridViewSelectionChanged;
		private bool isSynchronizingScroll;
		private System.Windows.Forms.DataGridViewColumn sortedColumn;
		private SortOrder sortOrder = SortOrder.None;
		private IComparer sorter;
		private bool showsAlternatedRows;

		#endregion Fields

		#region Constructors

		public DataGridTreeView()
		{
			dataGridView = CreateDataGridView();
			dataGridView.Dock = DockStyle.Fill;
			dataGridView.RowHeadersVisible = false;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.AddColumn(string.Empty, typeof(string));

			treeView = new DataGridTreeViewTreeView(this);
			treeView.BorderStyle = BorderStyle.None;
			treeView.Scrollable = false;
			treeView.HideSelection = false;
			dataGridView.RowTemplate.Height = treeView.ItemHeight;
			dataGridView.Controls.Add(treeView);

			filterLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
			filterCheckBox = new CheckBox { Dock = DockStyle.Left, AutoSize = true, Text = ZalsaNia.Kernel.WX.Controls.Resources.Manager.GetString("Filter"), Checked = true };
			filterPanel = new Panel { Dock = DockStyle.Top, Height = filterCheckBox.PreferredSize.Height + 4, Visible = false };
			filterPanel.Controls.Add(filterLabel);
			filterPanel.Controls.Add(filterCheckBox);
			Controls.Add(dataGridView);
			Controls.Add(filterPanel);

			nodes = new DataGridTreeNodeCollection(treeView.Nodes, this, null);

			treeView.AfterExpand += (sender, e) => UpdateRowsVisibility(e.Node);
			treeView.AfterCollapse += (sender, e) => UpdateRowsVisibility(e.Node);
			treeView.AfterSelect += (sender, e) => OnTreeViewAfterSelect();
			treeView.SelectedNodesChanged += (sender, e) => SelectedNodesChanges?.Invoke(this, e);
			treeView.AllNodesUnselected += (sender, e) => AllNodesUnselected?.Invoke(this, e);
			treeView.AfterCheck += (sender, e) => AfterNodeCheck?.Invoke(this, e);
			treeView.MouseDoubleClick += OnTreeViewMouseDoubleClick;
			treeView.MouseDown += (sender, e) => RaiseTreeViewCellMouseEvent(CellMouseDown, e);
			treeView.MouseUp += (sender, e) => RaiseTreeViewCellMouseEvent(CellMouseUp, e);
			dataGridView.SelectionChanged += OnDataGridViewSelectionChanged;
			dataGridView.Scroll += (sender, e) => SynchronizeTreeView();
			dataGridView.ColumnWidthChanged += (sender, e) => PlaceTreeView();
			dataGridView.ColumnHeadersHeightChanged += (sender, e) => PlaceTreeView();
			dataGridView.SizeChanged += (sender, e) => PlaceTreeView();
			dataGridView.CellMouseDoubleClick += (sender, e) => DataGridViewCellMouseDoubleClick?.Invoke(this, e);
			dataGridView.CellMouseDown += (sender, e) => CellMouseDown?.Invoke(this, e);
			dataGridView.CellMouseUp += (sender, e) => CellMouseUp?.Invoke(this, e);
			dataGridView.ColumnHeaderMouseClick += OnDataGridViewColumnHeaderMouseClick;
			dataGridView.FilterChanged += (sender, e) => FilterChanged?.Invoke(this, e);
			filterCheckBox.CheckedChanged += (sender, e) => FilterDefinitionCheckedChanged?.Invoke(this, e);
		}

		#endregion Constructors

		#region Nested types

		/// <summary>
		/// The tree of a <see cref="DataGridTreeView"/>, drawn over the first column of its grid.
		/// </summary>
		public class DataGridTreeViewTreeView : TreeView
		{
			private readonly DataGridTreeView dataGridTreeView;

			public DataGridTreeViewTreeView(DataGridTreeView inDataGridTreeView)
			{
				dataGridTreeView = inDataGridTreeView;
			}

			public DataGridTreeView DataGridTreeView
			{
				get { return dataGridTreeView; }
			}

			/// <summary>
			/// Tells whether a label is edited as soon as a selected node is clicked again.
			/// </summary>
			public bool QuickEditMode { get; set; }

			/// <summary>
			/// Selects the rows of the selected nodes, and only them.
			/// </summary>
			public void UpdateSelectedRows()
			{
				dataGridTreeView.ignoresDataGridViewSelectionChanged = true;
				try
				{
					foreach (System.Windows.Forms.DataGridViewRow lRow in dataGridTreeView.dataGridView.Rows)
					{
						DataGridTreeRow lTreeRow = lRow as DataGridTreeRow;
						bool lIsSelected = lTreeRow != null && (SelectedNodes != null ? SelectedNodes.Contains(lTreeRow.DataGridTreeNode) : SelectedNode == lTreeRow.DataGridTreeNode);
						if (lRow.Selected != lIsSelected)
						{
							lRow.Selected = lIsSelected;
						}
					}
				}
				finally
				{
					dataGridTreeView.ignoresDataGridViewSelectionChanged = false;
				}
			}
		}

		#endregion Nested types

		#region Events

		[Category("ZalsaNia")]
		public event EventHandler SelectedNodeChanged;

		[Category("ZalsaNia")]
		public event EventHandler SelectedNodesChanges;

		[Category("ZalsaNia")]
		public event EventHandler AllNodesUnselected;

		[Category("ZalsaNia")]
		public event TreeViewEventHandler AfterNodeCheck;

		[Category("ZalsaNia")]
		public event EventHandler Sorted;

		[Category("ZalsaNia")]
		public event DataGridViewFilterChangedEventHandler FilterChanged;

		[Category("ZalsaNia")]
		public event EventHandler FilterDefinitionCheckedChanged;

		[Category("ZalsaNia")]
		public event DataGridViewCellMouseEventHandler DataGridViewCellMouseDoubleClick;

		/// <summary>
		/// Raised when a node is double-clicked, with the row of the node and the first column.
		/// </summary>
		[Category("ZalsaNia")]
		public event DataGridViewCellMouseEventHandler TreeViewMouseDoubleClick;

		[Category("ZalsaNia")]
		public event DataGridViewCellMouseEventHandler CellMouseDown;

		[Category("ZalsaNia")]
		public event DataGridViewCellMouseEventHandler CellMouseUp;

		#endregion Events

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeView TreeView
		{
			get { return treeView; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGridView DataGridView
		{
			get { return dataGridView; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGridTreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGridTreeNode SelectedNode
		{
			get { return treeView.SelectedNode as DataGridTreeNode; }
			set { treeView.SelectedNode = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNodeList SelectedNodes
		{
			get
			{
				return treeView.SelectedNodes;
			}
			set
			{
				treeView.SelectedNodes = value;
				treeView.UpdateSelectedRows();
			}
		}

		[Category("ZalsaNia")]
		[DefaultValue(false)]
		public bool AllowsMultipleSelections
		{
			get
			{
				return treeView.AllowsMultipleSelections;
			}
			set
			{
				treeView.AllowsMultipleSelections = value;
				dataGridView.MultiSelect = value;
			}
		}

		[Category("ZalsaNia")]
		[DefaultValue(false)]
		public bool AllowsUserToSortColumns
		{
			get { return dataGridView.AllowsUserToSortColumns; }
			set { dataGridView.AllowsUserToSortColumns = value; }
		}

		[DefaultValue(false)]
		public bool CheckBoxes
		{
			get { return treeView.CheckBoxes; }
			set { treeView.CheckBoxes = value; }
		}

		[DefaultValue(false)]
		public bool ThreeStateCheckBoxes
		{
			get { return treeView.ThreeStateCheckBoxes; }
			set { treeView.ThreeStateCheckBoxes = value; }
		}

		[DefaultValue(false)]
		public bool AutoThreeStateCheckBoxes
		{
			get { return treeView.AutoThreeStateCheckBoxes; }
			set { treeView.AutoThreeStateCheckBoxes = value; }
		}

		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return treeView.ImageList; }
			set { treeView.ImageList = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ImageList TreeViewStateImageList
		{
			get { return treeView.StateImageList; }
			set { treeView.StateImageList = value; }
		}

		[DefaultValue(false)]
		public bool ShowNodeToolTips
		{
			get { return treeView.ShowNodeToolTips; }
			set { treeView.ShowNodeToolTips = value; }
		}

		[DefaultValue(true)]
		public bool ShowLines
		{
			get { return treeView.ShowLines; }
			set { treeView.ShowLines = value; }
		}

		[DefaultValue(true)]
		public bool ShowRootLines
		{
			get { return treeView.ShowRootLines; }
			set { treeView.ShowRootLines = value; }
		}

		[DefaultValue(true)]
		public bool TreeViewShowRootLines
		{
			get { return treeView.ShowRootLines; }
			set { treeView.ShowRootLines = value; }
		}

		[DefaultValue(false)]
		public bool UnselectNodesOnEmptyAreaClick
		{
			get { return treeView.UnselectNodesOnEmptyAreaClick; }
			set { treeView.UnselectNodesOnEmptyAreaClick = value; }
		}

		/// <summary>
		/// The header of the first column, the column of the tree.
		/// </summary>
		[Localizable(true)]
		public string TreeViewColumnHeaderText
		{
			get { return dataGridView.Columns[0].HeaderText; }
			set { dataGridView.Columns[0].HeaderText = value; }
		}

		/// <summary>
		/// Tells whether every other row is drawn in the alternate color.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowsAlternatedRows
		{
			get
			{
				return showsAlternatedRows;
			}
			set
			{
				showsAlternatedRows = value;
				dataGridView.AlternatingRowsDefaultCellStyle.BackColor = value ? (Color)Colors.DialogBackColor : dataGridView.DefaultCellStyle.BackColor;
			}
		}

		/// <summary>
		/// Tells whether the filter told in the filter bar is applied.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterDefinitionChecked
		{
			get { return filterCheckBox.Checked; }
			set { filterCheckBox.Checked = value; }
		}

		/// <summary>
		/// Compares the nodes when they are sorted without a sorted column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer Sorter
		{
			get { return sorter; }
			set { sorter = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.DataGridViewColumn SortedColumn
		{
			get { return sortedColumn; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SortOrder SortOrder
		{
			get { return sortOrder; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ColumnCount
		{
			get { return dataGridView.ColumnCount; }
		}

		internal bool IgnoresDataGridViewSelectionChanged
		{
			get { return ignoresDataGridViewSelectionChanged; }
			set { ignoresDataGridViewSelectionChanged = value; }
		}

		#endregion Properties

		#region Columns and filters

		/// <summary>
		/// Creates the grid; a derived tree gives its own kind of grid.
		/// </summary>
		protected virtual DataGridView CreateDataGridView()
		{
			return new DataGridView();
		}

		/// <summary>
		/// Adds a text column after the others; returns its index.
		/// </summary>
		public int AddColumn(string inHeaderText)
		{
			return dataGridView.AddColumn(inHeaderText, typeof(string));
		}

		/// <summary>
		/// Adds a text column filtered by the conditions; returns its index.
		/// </summary>
		public int AddColumn(string inHeaderText, DataGridViewFilterCondition inFilteringConditions)
		{
			int lIndex = AddColumn(inHeaderText);
			EnableFiltering(lIndex, inFilteringConditions, new Set<string>());
			return lIndex;
		}

		public DataGridViewColumn GetColumn(int inIndex)
		{
			return dataGridView.Columns[inIndex] as DataGridViewColumn;
		}

		public void EnableFiltering(int inColumnIndex, DataGridViewFilterCondition inFilteringConditions, Set<string> inFilteringStrings)
		{
			dataGridView.EnableFiltering(inColumnIndex, inFilteringConditions, inFilteringStrings);
		}

		public void ReplaceFiltering(int inColumnIndex, DataGridViewFilter inFilter)
		{
			dataGridView.ReplaceFiltering(inColumnIndex, inFilter);
		}

		public List<DataGridViewFilter> GetCurrentFilters()
		{
			return dataGridView.GetCurrentFilters();
		}

		/// <summary>
		/// Tells the filter applied in the filter bar, shown when there is one.
		/// </summary>
		public void UpdateFilterContentLabel(string inContent)
		{
			filterLabel.Text = inContent;
			filterPanel.Visible = !string.IsNullOrEmpty(inContent);
		}

		public void AutoResizeColumn(int inColumnIndex, DataGridViewAutoSizeColumnMode inMode)
		{
			dataGridView.AutoResizeColumn(inColumnIndex, inMode);
			PlaceTreeView();
		}

		public void AutoResizeColumns()
		{
			dataGridView.AutoResizeColumns();
			PlaceTreeView();
		}

		/// <summary>
		/// Resizes every column in the given mode.
		/// </summary>
		public void AutoResizeColumns(DataGridViewAutoSizeColumnMode inMode)
		{
			for (int i = 0; i < dataGridView.ColumnCount; i++)
			{
				dataGridView.AutoResizeColumn(i, inMode);
			}
			PlaceTreeView();
		}

		#endregion Columns and filters

		#region Nodes

		public void BeginUpdate()
		{
			treeView.BeginUpdate();
			dataGridView.SuspendLayout();
		}

		public void EndUpdate()
		{
			dataGridView.ResumeLayout();
			treeView.EndUpdate();
			SynchronizeTreeView();
		}

		/// <summary>
		/// Removes every node and its row.
		/// </summary>
		public void Clear()
		{
			nodes.Clear();
		}

		/// <summary>
		/// Removes every node, and the columns but the tree column when asked; the filters of the columns
		/// kept are dropped unless asked to be kept.
		/// </summary>
		public void ClearAll(bool inRemovesColumns, bool inKeepsFilters)
		{
			List<DataGridViewFilter> lFilters = inKeepsFilters ? GetCurrentFilters() : null;
			Clear();
			if (inRemovesColumns)
			{
				while (dataGridView.ColumnCount > 1)
				{
					dataGridView.Columns.RemoveAt(dataGridView.ColumnCount - 1);
				}
			}
			if (lFilters != null)
			{
				foreach (DataGridViewFilter lFilter in lFilters)
				{
					if (lFilter.ColumnIndex < dataGridView.ColumnCount)
					{
						ReplaceFiltering(lFilter.ColumnIndex, lFilter);
					}
				}
			}
			sortedColumn = null;
			sortOrder = SortOrder.None;
		}

		/// <summary>
		/// Gets every node, depth first.
		/// </summary>
		public TreeNodeList GetAllNodes()
		{
			TreeNodeList lNodes = new TreeNodeList();
			treeView.GetAllNodes(treeView.Nodes, lNodes);
			return lNodes;
		}

		/// <summary>
		/// Shows the rows of the descendants of a node whose ancestors are all expanded, and hides the others.
		/// </summary>
		private void UpdateRowsVisibility(System.Windows.Forms.TreeNode inNode)
		{
			dataGridView.SuspendLayout();
			SetChildRowsVisible(inNode, inNode.IsExpanded && (inNode.Parent == null || IsShownRow(inNode)));
			dataGridView.ResumeLayout();
			SynchronizeTreeView();
		}

		private static bool IsShownRow(System.Windows.Forms.TreeNode inNode)
		{
			DataGridTreeNode lNode = inNode as DataGridTreeNode;
			return lNode != null && lNode.Row.Visible;
		}

		private static void SetChildRowsVisible(System.Windows.Forms.TreeNode inNode, bool inVisible)
		{
			foreach (System.Windows.Forms.TreeNode lChild in inNode.Nodes)
			{
				DataGridTreeNode lNode = lChild as DataGridTreeNode;
				if (lNode != null && lNode.Row.Index >= 0 && lNode.Row.Visible != inVisible)
				{
					lNode.Row.Visible = inVisible;
				}
				SetChildRowsVisible(lChild, inVisible && lChild.IsExpanded);
			}
		}

		#endregion Nodes

		#region Sorting

		/// <summary>
		/// Sorts the nodes again, by the sorted column or else by <see cref="Sorter"/>.
		/// </summary>
		public void Sort()
		{
			if (sortedColumn != null)
			{
				Sort(sortedColumn, sortOrder);
			}
			else
			{
				SortRaw(null, SortOrder.None);
				OnSorted(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Sorts the nodes by a column, ascending, or descending when it was sorted ascending.
		/// </summary>
		public void Sort(System.Windows.Forms.DataGridViewColumn inColumn)
		{
			Sort(inColumn, inColumn == sortedColumn && sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
		}

		public void Sort(System.Windows.Forms.DataGridViewColumn inColumn, SortOrder inSortOrder)
		{
			if (sortedColumn != null && sortedColumn.DataGridView == dataGridView)
			{
				sortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
			}
			sortedColumn = inColumn;
			sortOrder = inSortOrder;
			SortRaw(inColumn as DataGridViewColumn, inSortOrder);
			if (inColumn != null)
			{
				inColumn.HeaderCell.SortGlyphDirection = inSortOrder;
			}
			OnSorted(EventArgs.Empty);
		}

		/// <summary>
		/// Sorts the nodes of each level by the values of a column (by <see cref="Sorter"/> without one), then
		/// puts the rows in the order of the tree.
		/// </summary>
		protected virtual void SortRaw(DataGridViewColumn inColumn, SortOrder inSortOrder)
		{
			IComparer lComparer = inColumn != null ? new ColumnComparer(inColumn.Index, inSortOrder) : sorter;
			if (lComparer == null)
			{
				return;
			}
			System.Windows.Forms.TreeNode lSelectedNode = treeView.SelectedNode;
			BeginUpdate();
			try
			{
				SortNodes(treeView.Nodes, lComparer);
				ignoresDataGridViewSelectionChanged = true;
				nodes.ReorderRows();
			}
			finally
			{
				ignoresDataGridViewSelectionChanged = false;
				EndUpdate();
			}
			if (lSelectedNode != null)
			{
				treeView.UpdateSelectedRows();
			}
		}

		/// <summary>
		/// Sorts the nodes of a collection and of every level below, keeping the expanded nodes expanded.
		/// </summary>
		private static void SortNodes(TreeNodeCollection inNodes, IComparer inComparer)
		{
			System.Windows.Forms.TreeNode[] lNodes = new System.Windows.Forms.TreeNode[inNodes.Count];
			inNodes.CopyTo(lNodes, 0);
			ArrayList.Adapter(lNodes).Sort(inComparer);
			bool[] lExpanded = new bool[lNodes.Length];
			for (int i = 0; i < lNodes.Length; i++)
			{
				lExpanded[i] = lNodes[i].IsExpanded;
			}
			inNodes.Clear();
			inNodes.AddRange(lNodes);
			for (int i = 0; i < lNodes.Length; i++)
			{
				SortNodes(lNodes[i].Nodes, inComparer);
				if (lExpanded[i])
				{
					lNodes[i].Expand();
				}
			}
		}

		/// <summary>
		/// Compares two nodes by the value of a column in their rows (text by text when they are not comparable).
		/// </summary>
		private sealed class ColumnComparer : IComparer
		{
			private readonly int columnIndex;
			private readonly int sign;

			public ColumnComparer(int inColumnIndex, SortOrder inSortOrder)
			{
				columnIndex = inColumnIndex;
				sign = inSortOrder == SortOrder.Descending ? -1 : 1;
			}

			public int Compare(object inFirst, object inSecond)
			{
				object lFirst = GetValue(inFirst);
				object lSecond = GetValue(inSecond);
				if (lFirst == null || lSecond == null)
				{
					return sign * ((lFirst == null ? 0 : 1) - (lSecond == null ? 0 : 1));
				}
				IComparable lComparable = lFirst as IComparable;
				if (lComparable != null && lFirst.GetType() == lSecond.GetType())
				{
					return sign * lComparable.CompareTo(lSecond);
				}
				return sign * string.Compare(lFirst.ToString(), lSecond.ToString(), StringComparison.CurrentCultureIgnoreCase);
			}

			private object GetValue(object inNode)
			{
				DataGridTreeNode lNode = inNode as DataGridTreeNode;
				if (lNode == null)
				{
					return null;
				}
				return columnIndex == 0 ? lNode.Text : lNode.Row.Cells[columnIndex].Value;
			}
		}

		protected virtual void OnSorted(EventArgs e)
		{
			Sorted?.Invoke(this, e);
		}

		private void OnDataGridViewColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && AllowsUserToSortColumns && e.ColumnIndex >= 0)
			{
				Sort(dataGridView.Columns[e.ColumnIndex]);
			}
		}

		#endregion Sorting

		#region Tree and grid

		/// <summary>
		/// Places the tree over the cells of the first column.
		/// </summary>
		private void PlaceTreeView()
		{
			if (dataGridView.ColumnCount == 0)
			{
				return;
			}
			int lTop = dataGridView.ColumnHeadersVisible ? dataGridView.ColumnHeadersHeight : 0;
			int lBottom = dataGridView.DisplayRectangle.Bottom;
			treeView.Bounds = new Rectangle(1, lTop + 1, Math.Max(0, dataGridView.Columns[0].Width - 1), Math.Max(0, lBottom - lTop - 1));
			SynchronizeTreeView();
		}

		/// <summary>
		/// Shows at the top of the tree the node of the first row shown by the grid.
		/// </summary>
		private void SynchronizeTreeView()
		{
			if (isSynchronizingScroll || treeView.IsUpdatingDisplay())
			{
				return;
			}
			isSynchronizingScroll = true;
			try
			{
				int lFirstRow = dataGridView.FirstDisplayedScrollingRowIndex;
				DataGridTreeRow lRow = lFirstRow >= 0 && lFirstRow < dataGridView.Rows.Count ? dataGridView.Rows[lFirstRow] as DataGridTreeRow : null;
				if (lRow != null && lRow.DataGridTreeNode != null && lRow.DataGridTreeNode.TreeView == treeView)
				{
					treeView.TopNode = lRow.DataGridTreeNode;
				}
			}
			finally
			{
				isSynchronizingScroll = false;
			}
		}

		private void OnTreeViewAfterSelect()
		{
			DataGridTreeNode lNode = SelectedNode;
			if (lNode != null && lNode.Row.Index >= 0 && lNode.Row.Visible && !lNode.Row.Displayed)
			{
				dataGridView.FirstDisplayedScrollingRowIndex = lNode.Row.Index;
			}
			treeView.UpdateSelectedRows();
			SelectedNodeChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// A row selected in the grid selects its node.
		/// </summary>
		private void OnDataGridViewSelectionChanged(object sender, EventArgs e)
		{
			if (ignoresDataGridViewSelectionChanged || dataGridView.CurrentRow == null)
			{
				return;
			}
			DataGridTreeRow lRow = dataGridView.CurrentRow as DataGridTreeRow;
			if (lRow != null && lRow.DataGridTreeNode != null && treeView.SelectedNode != lRow.DataGridTreeNode)
			{
				treeView.SelectedNode = lRow.DataGridTreeNode;
			}
		}

		private void OnTreeViewMouseDoubleClick(object sender, MouseEventArgs e)
		{
			DataGridTreeNode lNode = treeView.GetNodeAt(e.Location) as DataGridTreeNode;
			if (lNode != null)
			{
				TreeViewMouseDoubleClick?.Invoke(this, new DataGridViewCellMouseEventArgs(0, lNode.Row.Index, e.X, e.Y, e));
			}
		}

		private void RaiseTreeViewCellMouseEvent(DataGridViewCellMouseEventHandler inHandler, MouseEventArgs e)
		{
			DataGridTreeNode lNode = treeView.GetNodeAt(e.Location) as DataGridTreeNode;
			if (inHandler != null && lNode != null)
			{
				inHandler(this, new DataGridViewCellMouseEventArgs(0, lNode.Row.Index, e.X, e.Y, e));
			}
		}

		#endregion Tree and grid
	}
}
