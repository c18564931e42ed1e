/*
 * Mirrors a tree of data nodes into a tree-plus-grid view whose grid runs in virtual mode.
 * UpdateVirtualNodes walks the data nodes depth-first, reusing or adding tree nodes by position.
 * It appends each data node to a flat list that the grid reads by row index. Afterwards it
 * restores expansion, scroll position and the current cell by node key, then copies node labels
 * from the formatted first-column cells. A left click on the already selected node starts label
 * editing, with virtual hooks for derived classes. Sorting is rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.ComponentModel;
using ZalsaNia.Kernel.SX.Data;
using ZalsaNia.Kernel.SX.Data.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
  public abstract partial class VirtualDataGridTreeView<NodeT, CellT> : DataGridTreeView
    where NodeT : IDataNode<CellT>
  {
    #region Fields

    /// <summary>
    /// Root data nodes. When null, the next update clears all tree nodes.
    /// </summary>
    IEnumerable<IDataNode<CellT>> _virtualNodes;
    /// <summary>
    /// Holds the keys of nodes expanded before a rebuild, plus keys that InitializeNode asks to
    /// expand. Each entry is removed once its node is expanded.
    /// </summary>
    ZalsaNia.Kernel.SX.Collections.Generic.List<object> _previousExpandedNodeKeys;

    #endregion Fields

    #region Constructors

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="VirtualDataGridTreeView"/> class.
    /// </summary>
    public VirtualDataGridTreeView()
    {
      // The base must have created a grid of the nested VirtualDataGridTreeViewDataGridView type;
      // otherwise the cast in the private DataGridView property yields null.
      if (DataGridView == null)
        throw new Exception("DataGridView must inherit from VirtualDataGridTreeView.VirtualDataGridTreeViewDataGridView.");

      TreeView.LabelEdit = true;

      _previousExpandedNodeKeys = new ZalsaNia.Kernel.SX.Collections.Generic.List<object>();

      TreeView.BeforeLabelEditing += TreeView_BeforeLabelEditing;
      TreeView.AfterLabelEdit += TreeView_AfterLabelEdit;
      TreeView.MouseUp += TreeView_MouseUp;

      DataGridTreeViewTreeView treeView = TreeView as DataGridTreeViewTreeView;
      // QuickEditMode is virtual and is read here, so a derived override runs before the derived
      // constructor body.
      if (treeView != null)
        treeView.QuickEditMode = QuickEditMode;

      DataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
      DataGridView.QuickEditMode = QuickEditMode;
    }

    #endregion Public Constructors

    #endregion Constructors

    #region Properties

    #region Protected Properties

    /// <summary>
    /// Hides the base property by casting to the nested grid type. It returns null for any other
    /// grid type.
    /// </summary>
    private new VirtualDataGridTreeViewDataGridView<NodeT, CellT> DataGridView
    {
      get { return base.DataGridView as VirtualDataGridTreeViewDataGridView<NodeT, CellT>; }
    }

    #endregion Protected Properties

    #region Public Properties

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IEnumerable<IDataNode<CellT>> VirtualNodes
    {
      get { return _virtualNodes; }
      set
      {
        _virtualNodes = value;

        // Setting the roots rebuilds the view at once; the grid must already be in virtual mode.
        if (!DataGridView.VirtualMode)
          throw new Exception("VirtualMode must be true for using VirtualNodes.");

        UpdateVirtualNodes();
      }
    }

    public bool IsUpdating
    {
      get { return DataGridView.IsUpdating; }
      set { DataGridView.IsUpdating = value; }
    }

    #endregion Public Properties

    #region Protected Properties

    /// <summary>
    /// Derived classes override this to turn quick edit off. The value is pushed to the tree and
    /// the grid only in the constructor.
    /// </summary>
    protected virtual bool QuickEditMode
    {
      get { return true; }
    }

    #endregion Protected Properties

    #endregion Properties

    #region Methods

    #region Protected Methods

    /// <summary>
    /// Gets the value of the first column from the text of a tree node.
    /// </summary>
    /// <param name="inTreeNodeText">Text of the tree node.</param>
    /// <param name="inValue">Current value of the cell.</param>
    /// <returns>The value of the first column.</returns>
    protected abstract CellT GetFirstColumnValue(string inTreeNodeText, CellT inValue);

    /// <summary>
    /// Releases the unmanaged resources used by the
    /// <see cref="VirtualDataGridTreeView"/> and optionally releases the
    /// managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged
    /// resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        _previousExpandedNodeKeys.Clear();

      base.Dispose(disposing);
    }

    #endregion Protected Methods

    #region Public Methods

    public void UpdateVirtualNodes()
    {
      if (!DataGridView.VirtualMode)
        throw new Exception("VirtualMode must be true for using UpdateVirtualNodes.");

      // The scroll position, the current cell's coordinates and the key of the current row's node
      // are captured before the rebuild, because the rebuild can shift row indices.
      int firstDisplayedScrollingRowIndex = DataGridView.FirstDisplayedScrollingRowIndex;
      System.Windows.Forms.DataGridViewCell currentCell = DataGridView.CurrentCell;
      int currentRowIndex = currentCell != null ? currentCell.RowIndex : -1;
      int currentColumnIndex = currentCell != null ? currentCell.ColumnIndex : -1;
      DataGridTreeRow currentRow = currentCell?.OwningRow as DataGridTreeRow;
      object selectedNodeKey = currentRow?.DataGridTreeNode.Key;

      _previousExpandedNodeKeys.Clear();
      // Expanded keys are recorded from the current tree, so expansion survives the rebuild.
      ZalsaNia.Kernel.WX.Controls.TreeView.GetExpandedNodeKeys(TreeView.Nodes, _previousExpandedNodeKeys);

      // finally resets IsUpdating, ends the update and refreshes, even if building a node throws.
      IsUpdating = true;
      BeginUpdate();
      try
      {
        var virtualRows = DataGridView.VirtualRows as VirtualTreeRows<NodeT>;
        // The flat row list is refilled in depth-first order, so grid row i is the i-th data node
        // visited.
        virtualRows.Clear();
        UpdateVirtualNodes(null, VirtualNodes, virtualRows);

        // The old scroll position is restored only when that row index still exists and its row is
        // visible.
        if (firstDisplayedScrollingRowIndex >= 0 && firstDisplayedScrollingRowIndex < DataGridView.RowCount)
        {
          System.Windows.Forms.DataGridViewRow x = DataGridView.Rows[firstDisplayedScrollingRowIndex];
          if (x != null && x.Visible)
            DataGridView.FirstDisplayedScrollingRowIndex = firstDisplayedScrollingRowIndex;
        }

        // If the selected node's key is found, its new row replaces the old index. For example, a
        // node at row 5 whose earlier sibling was removed is found at row 4.
        if (selectedNodeKey != null)
          for (int i = 0; i < DataGridView.RowCount; i++)
          {
            DataGridTreeRow row = DataGridView.Rows[i] as DataGridTreeRow;
            if (row != null && EqualityComparer<object>.Default.Equals(row.DataGridTreeNode.Key, selectedNodeKey))
            {
              currentRowIndex = i;
              break;
            }
          }

        if (currentRowIndex >= 0 && currentRowIndex < DataGridView.RowCount &&
            currentColumnIndex >= 0 && currentColumnIndex < DataGridView.ColumnCount)
        {
          // Column 0 is the tree column, so it is selected through SelectedNode; other columns set
          // the grid's current cell.
          if (currentColumnIndex == 0)
          {
            DataGridTreeRow row = DataGridView.Rows[currentRowIndex] as DataGridTreeRow;
            if (row != null && row.Visible)
              SelectedNode = row.DataGridTreeNode;
          }
          else
          {
            currentCell = DataGridView.Rows[currentRowIndex].Cells[currentColumnIndex];
            if (currentCell.Visible)
              DataGridView.CurrentCell = currentCell;
          }
        }
      }
      finally
      {
        IsUpdating = false;
        EndUpdate();
        Refresh();
      }

      // Update tree node texts.
      foreach (DataGridViewRow row in DataGridView.Rows)
      {
        // Runs after EndUpdate. Each row's formatted first-column value becomes its tree node's
        // text. Rows with no cells, empty text or no tree node are skipped.
        if (row.Cells.Count == 0)
          continue;
        System.Windows.Forms.DataGridViewCell cell = row.Cells[0];
        if (cell == null)
          continue;
        object formattedValue = cell.FormattedValue;
        if (formattedValue == null)
          continue;
        string text = formattedValue.ToString();
        if (string.IsNullOrEmpty(text))
          continue;
        DataGridTreeRow dataGridTreeRow = row as DataGridTreeRow;
        if (dataGridTreeRow == null)
          continue;
        DataGridTreeNode treeNode = dataGridTreeRow.DataGridTreeNode;
        if (treeNode == null)
          continue;
        treeNode.Text = text;
      }
    }

    private void UpdateVirtualNodes(
      DataGridTreeNode inParent,
      IEnumerable<IDataNode<CellT>> inDataNodes,
      VirtualTreeRows<NodeT> ioVirtualRows)
    {
      // A null parent means the root node collection.
      DataGridTreeNodeCollection nodes = inParent != null ? inParent.Nodes : Nodes;

      if (inDataNodes != null)
      {
        int i = 0;
        foreach (IDataNode<CellT> dataNode_ in inDataNodes)
        {
          NodeT dataNode = (NodeT)dataNode_;

          DataGridTreeNode node;
          // The tree node at the same position is reused and refreshed with SetValues; extra data
          // nodes append new tree nodes.
          if (nodes.Count > i)
          {
            node = nodes[i];
            node.SetValues(dataNode);
          }
          else
            node = nodes.Add(dataNode);

          bool expand = false;
          // InitializeNode may set expand to true, which queues the node's key for expansion.
          InitializeNode(node, dataNode, ref expand);
          if (expand && !_previousExpandedNodeKeys.Contains(node.Key))
            _previousExpandedNodeKeys.Add(node.Key);

          // The row is added before recursing, so each parent precedes its descendants in the
          // grid.
          ioVirtualRows.AddRow(dataNode);

          i++;

          UpdateVirtualNodes(node, dataNode.Nodes, ioVirtualRows);

          // Expansion is decided after the children are built. A matched key is removed; any
          // unmatched node is collapsed.
          int index = _previousExpandedNodeKeys.IndexOf(node.Key);
          if (index != -1)
          {
            node.Expand();
            _previousExpandedNodeKeys.RemoveAt(index);
          }
          else
            node.Collapse();
        }

        // Trailing tree nodes beyond the data count are removed. For example, 5 tree nodes and 3
        // data nodes remove indices 3 and 4.
        while (i < nodes.Count)
          nodes.RemoveAt(i);
      }
      else
        nodes.Clear();
    }

    /// <summary>
    /// Per-node hook; the default does nothing and leaves outExpand false.
    /// </summary>
    protected virtual void InitializeNode(DataGridTreeNode inNode, NodeT inDataNode, ref bool outExpand)
    {
    }

    private void TreeView_BeforeLabelEditing(object sender, NodeLabelEditEventArgs e)
    {
      DataGridTreeNode dataGridTreeNode = e.Node as DataGridTreeNode;
      if (dataGridTreeNode == null)
        return;

      System.Windows.Forms.DataGridViewRow dataGridViewRow = dataGridTreeNode.Row;
      if (dataGridViewRow == null)
        return;

      OnTreeViewBeforeLabelEdit(e.Label, dataGridViewRow.Index);
    }

    private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // Canceled edits are ignored, as is a null label, which WinForms reports when the text was
      // not changed.
      if (e.CancelEdit || e.Label == null)
        return;

      DataGridTreeNode dataGridTreeNode = e.Node as DataGridTreeNode;
      if (dataGridTreeNode == null)
        return;

      System.Windows.Forms.DataGridViewRow dataGridViewRow = dataGridTreeNode.Row;
      if (dataGridViewRow == null)
        return;

      // The new label is forwarded together with the grid row index of the edited node.
      OnTreeViewAfterLabelEdit(e.Label, dataGridViewRow.Index);
    }

    protected virtual void OnTreeViewBeforeLabelEdit(string inLabel, int inRowIndex)
    {
    }

    private void TreeView_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      DataGridTreeNode node = TreeView.GetNodeAt(e.Location) as DataGridTreeNode;
      if (node == null)
        return;

      // Clicks left of the node's bounds, on the indent or glyphs, are ignored.
      if (e.X < node.Bounds.Left)
        return;

      // Only a click on the node that is already selected starts editing, so the first click just
      // selects it.
      if (node != SelectedNode)
        return;

      TreeView.StartLabelEdit();
    }

    protected override void SortRaw(DataGridViewColumn inColumn, SortOrder inSortOrder)
    {
      // Row order must stay the depth-first order of the data nodes, so sorting is rejected.
      throw new NotSupportedException();
    }

    #endregion Public Methods

    #endregion Methods

    #region Nested Types

    #region Public Nested Types

    /// <summary>
    /// Grid base type this view requires. VirtualRows always returns the grid's own
    /// VirtualTreeRows, and assigning it throws.
    /// </summary>
    public abstract class VirtualDataGridTreeViewDataGridView<NodeT1, CellT1> : VirtualDataGridView<NodeT1, CellT1>
      where NodeT1 : IDataNode<CellT1>
    {
      private VirtualTreeRows<NodeT1> virtualTreeRows = new VirtualTreeRows<NodeT1>();

      #region Protected Constructors

      protected VirtualDataGridTreeViewDataGridView()
      {
      }

      #endregion Protected Constructors

      #region Public Overrides

      public sealed override IDataList<NodeT1> VirtualRows
      {
        get { return virtualTreeRows; }
        set { throw new NotSupportedException(); }
      }

      #endregion
    }

    /// <summary>
    /// Flat list of data nodes in grid row order. UpdateVirtualNodes fills it through Clear and
    /// AddRow, and the grid reads it by index.
    /// </summary>
    internal class VirtualTreeRows<NodeT2> : IDataList<NodeT2>
    {
      ZalsaNia.Kernel.SX.Collections.Generic.List<NodeT2> rows = new ZalsaNia.Kernel.SX.Collections.Generic.List<NodeT2>();

      public VirtualTreeRows()
      {
      }

      public void Clear()
      {
        rows.Clear();
      }

      public void AddRow(NodeT2 inNode)
      {
        rows.Add(inNode);
      }

      #region IDataList implementation

      public int Count
      {
        get { return rows.Count; }
      }

      public NodeT2 this[int inIndex]
      {
        get { return rows[inIndex]; }
        set { rows[inIndex] = value; }
      }

      public IEnumerator<NodeT2> GetEnumerator()
      {
        return rows.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return rows.GetEnumerator();
      }

      #endregion

    }

    #endregion Public Nested Types

    #endregion Nested Types
  }
}
