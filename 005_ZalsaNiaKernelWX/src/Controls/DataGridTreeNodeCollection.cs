using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Hold a subgroup of nodes. It is an wrapper of a standard tree node collection.
  /// </summary>
  public sealed class DataGridTreeNodeCollection : IEnumerable<DataGridTreeNode>
  {
    /// <summary>
    /// Collection of nodes.
    /// </summary>
    private TreeNodeCollection treeNodeCollection;

    //Hold the parent.
    private DataGridTreeView dataGridTreeView;
    
    //Must be null for the root, not null for any other node.
    private DataGridTreeNode parentNode;

    /// <summary>
    /// Creates a <c>DataGridTreeNodeCollection</c>.
    /// </summary>
    /// <param name="inTreeNodeCollection"></param>
    /// <param name="inDataGridTreeView"></param>
    /// <param name="inParentNode">Parent node, null for the root.</param>
    internal DataGridTreeNodeCollection(TreeNodeCollection inTreeNodeCollection, DataGridTreeView inDataGridTreeView, DataGridTreeNode inParentNode)
    {
      treeNodeCollection = inTreeNodeCollection;
      dataGridTreeView = inDataGridTreeView;
      parentNode = inParentNode;
    }

    /// <summary>
    /// Gets the number of nodes in that collection.
    /// </summary>
    public int Count
    {
      get
      {
        return treeNodeCollection.Count;
      }
    }

    /// <summary>
    /// Gets the node at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the tree node to locate in the collection.</param>
    public DataGridTreeNode this[int index]
    {
      get
      {
        // The cast yields null for any plain TreeNode added directly to the wrapped collection.
        return treeNodeCollection[index] as DataGridTreeNode;
      }
    }

    /// <summary>
    /// Gets the tree view.
    /// </summary>
    private TreeView TreeView
    {
      get
      {
        return dataGridTreeView.TreeView;
      }
    }

    /// <summary>
    /// Gets the grid view.
    /// </summary>
    private DataGridView DataGridView
    {
      get
      {
        return dataGridTreeView.DataGridView;
      }
    }

    /// <summary>
    /// Adds a <see cref="T:System.Windows.Forms.TreeNode"/> with the specified label text to the end of the current <see cref="T:System.Windows.Forms.TreeNodeCollection"/>.
    /// </summary>
    /// <param name="inTreeNodeText">The label <see cref="P:System.Windows.Forms.TreeNode.Text"/> of the tree node to add.</param>
    /// <param name="inValues"></param>
    /// <returns>The <see cref="T:System.Windows.Forms.TreeNode"/> that is being added to the tree view control.</returns>
    public DataGridTreeNode Add(string inTreeNodeText, IEnumerable<object> inValues)
    {
      return Add(inTreeNodeText, inValues, null);
    }

    /// <summary>
    /// Adds a <see cref="T:System.Windows.Forms.TreeNode"/> with the specified label text to the end of the current <see cref="T:System.Windows.Forms.TreeNodeCollection"/>.
    /// </summary>
    /// <param name="inTreeNodeText">The label <see cref="P:System.Windows.Forms.TreeNode.Text"/> of the tree node to add.</param>
    /// <param name="inValues"></param>
    /// <param name="inTag"></param>
    /// <returns>The <see cref="T:System.Windows.Forms.TreeNode"/> that is being added to the tree view control.</returns>
    public DataGridTreeNode Add(string inTreeNodeText, IEnumerable<object> inValues, object inTag)
    {
      DataGridTreeNode treeNode = MakeNode(inTreeNodeText, inValues);
      treeNode.Tag = inTag;
      Add(treeNode);
      return treeNode;
    }

    /// <summary>
    /// Adds a <see cref="T:System.Windows.Forms.TreeNode"/> with the specified label text to the end of the current <see cref="T:System.Windows.Forms.TreeNodeCollection"/>.
    /// </summary>
    /// <param name="inValues"></param>
    /// <returns>The <see cref="T:System.Windows.Forms.TreeNode"/> that is being added to the tree view control.</returns>
    public DataGridTreeNode Add(System.Collections.IEnumerable inValues)
    {
      DataGridTreeNode treeNode = MakeNode(inValues);
      Add(treeNode);
      return treeNode;
    }
    
    /// <summary>
    /// Adds the specified <see cref="DataGridTreeNode"/> to the current <see cref="DataGridTreeNodeCollection"/>.
    /// </summary>
    /// <param name="inTreeNode"></param>
    public void Add(DataGridTreeNode inTreeNode)
    {
      //Insert at the end.
      Insert(Count, inTreeNode);
    }
    
    /// <summary>
    /// Adds a <see cref="T:System.Windows.Forms.TreeNode"/> with the specified label text to the end of the current <see cref="T:System.Windows.Forms.TreeNodeCollection"/>.
    /// The tree is always added at the end. If the tree is sorted, it won't be sorted.
    /// </summary>
    /// <param name="inTreeNodeText">The label <see cref="P:System.Windows.Forms.TreeNode.Text"/> of the tree node to add.</param>
    /// <param name="inValues"></param>
    /// <returns>The <see cref="T:System.Windows.Forms.TreeNode"/> that is being added to the tree view control.</returns>
    public DataGridTreeNode AddAtEnd(string inTreeNodeText, IEnumerable<object> inValues)
    {
      DataGridTreeNode treeNode = MakeNode(inTreeNodeText, inValues);
      AddAtEnd(treeNode);
      return treeNode;
    }

    /// <summary>
    /// Adds the specified <see cref="DataGridTreeNode"/> to the end of the current <see cref="DataGridTreeNodeCollection"/>.
    /// The tree is always added at the end. If the tree is sorted, it won't be sorted.
    /// </summary>
    /// <param name="inTreeNode"></param>
    public void AddAtEnd(DataGridTreeNode inTreeNode)
    {
      DataGridViewRow row = inTreeNode.Row;

      // Children of a collapsed parent get a hidden row, so the grid never shows rows for nodes
      // the tree hides.
      if (parentNode != null && !parentNode.IsExpanded)
      {
        //Make it invisible before it is added so that it won't show at the end of the grid.
        row.Visible = false;
      }
      //Add at the end.
      int index = DataGridView.Rows.Add(row);
      if (index == 0)
      {
        //First inserted row should not be selected when nothing else is.
        row.Selected = false;
      }

      //Send the new row to the end of nodes.
      bool isExpanded = inTreeNode.IsExpanded;
      // Sub-nodes are detached and re-added around the add, and the expanded state is restored
      // afterwards; the tree does not keep it when a node is re-parented.
      List<DataGridTreeNode> subNodes = new List<DataGridTreeNode>();
      subNodes.AddRange(inTreeNode.Nodes);
      inTreeNode.Nodes.Clear();
      treeNodeCollection.Add(inTreeNode);
      for (int i = 0; i < subNodes.Count; i++)
      {
        inTreeNode.Nodes.Add(subNodes[i]);
      }
      if (isExpanded)
      {
        inTreeNode.Expand();
      }
    }

    /// <summary>
    /// Inserts a <see cref="T:System.Windows.Forms.TreeNode"/> into the collection at the specified location.
    /// </summary>
    /// <param name="inIndex">The zero-based index location at which to insert the tree node.</param>
    /// <param name="inTreeNodeText"></param>
    /// <param name="inValues"></param>
    /// <returns>The <see cref="T:System.Windows.Forms.TreeNode"/> that is being added to the tree view control.</returns>
    public DataGridTreeNode Insert(int inIndex, string inTreeNodeText, IEnumerable<object> inValues)
    {
      DataGridTreeNode node = MakeNode(inTreeNodeText, inValues);
      Insert(inIndex, node);
      return node;
    }

    /// <summary>
    /// Inserts a <see cref="T:System.Windows.Forms.TreeNode"/> into the collection at the specified location.
    /// </summary>
    /// <param name="inIndex">The zero-based index location at which to insert the tree node.</param>
    /// <param name="inNode"></param>
    public void Insert(int inIndex, DataGridTreeNode inNode)
    {
      //Test target index.
      int nodeInderion = 0;
      // When the tree has a sorter, inIndex is ignored. The node is placed after every existing
      // node that does not compare greater than it, so equal nodes keep insertion order.
      System.Collections.IComparer sorter = TreeView.TreeViewNodeSorter;
      if (sorter != null)
      {
        //Sort before.
        for (int j = 0; j < treeNodeCollection.Count; j++)
        {
          int cp = sorter.Compare(treeNodeCollection[j], inNode);
          if (cp > 0)
          {
            break;
          }
          nodeInderion++;
        }
      }
      else
      {
        nodeInderion = inIndex;
      }
      // With no sorter, inIndex may equal Count to append; anything outside 0..Count is rejected
      // before any row is touched.
      if (nodeInderion < 0 || nodeInderion > Count)
      {
        throw new ArgumentOutOfRangeException("inIndex");
      }

      //Insert row.
      DataGridViewRow row = inNode.Row;
      // The row index is computed before the tree insert, while the node is not yet counted among
      // its siblings.
      int rowIndex = GetRowIndex(nodeInderion);
      if (parentNode != null && !parentNode.IsExpanded)
      {
        //Make it invisible before it is inserted so that it won't show.
        row.Visible = false;
      }
      DataGridView.Rows.Insert(rowIndex, row);
      if (rowIndex == 0)
      {
        //First inserted row should not be selected when nothing else is.
        row.Selected = false;
      }
      
      //Insert in tree and tree nodes
      //You can't add the tree node at the position you want
      //It has to be at the end.
      //So send all next nodes at the end of the collection
      //then insert their rows.
      //There is no direct method in TreeNode api to insert at any position.

      //Store expanded state.
      bool isExpanded = inNode.IsExpanded;

      //Copy all sub nodes.
      List<DataGridTreeNode> subNodes = new List<DataGridTreeNode>();
      subNodes.AddRange(inNode.Nodes);

      //Add node at the right index.
      inNode.Nodes.Clear();
      treeNodeCollection.Insert(nodeInderion, inNode);

      //Add back sub nodes.
      for (int i = 0; i < subNodes.Count; i++)
      {
        inNode.Nodes.Insert(i, subNodes[i]);
      }
      if (isExpanded)
      {
        inNode.Expand();
      }
    }

    /// <summary>
    /// Makes a node with inTreeNodeText for the first cell and inValues for following cells.
    /// </summary>
    /// <param name="inTreeNodeText"></param>
    /// <param name="inValues"></param>
    /// <returns></returns>
    private DataGridTreeNode MakeNode(string inTreeNodeText, IEnumerable<object> inValues)
    {
      List<object> values = new List<object>();
      values.Add(inTreeNodeText);
      values.AddRange(inValues);
      // The text fills the first column, so inValues needs exactly ColumnCount - 1 entries: with 4
      // columns, 3 values.
      if (values.Count != DataGridView.ColumnCount)
      {
        throw new ArgumentException("inValues count must match the column count minus the first column.");
      }
      return MakeNode(values);
    }

    /// <summary>
    /// Makes a node with inTreeNodeText for the first cell and inValues for following cells.
    /// </summary>
    /// <param name="inValues"></param>
    /// <returns></returns>
    private DataGridTreeNode MakeNode(System.Collections.IEnumerable inValues)
    {
      DataGridTreeRow row = new DataGridTreeRow();
      DataGridTreeNode treeNode = new DataGridTreeNode(dataGridTreeView, row);
      treeNode.SetValues(inValues);
      return treeNode;
    }

    /// <summary>
    /// Gets the DataGridView row index of the node that has the given node index at the same level.
    /// </summary>
    /// <param name="inNodeIndex"></param>
    /// <returns></returns>
    private int GetRowIndex(int inNodeIndex)
    {
      int rowIndex = 0;
      if (parentNode != null)
      {
        // A parent whose row is not in the grid (index -1) cannot anchor children, so the insert
        // fails instead of placing rows at a wrong index.
        int parentRowIndex = parentNode.Row.Index;
        if (parentRowIndex == -1)
        {
          throw new Exception("Invalid row index");
        }
        rowIndex += parentRowIndex + 1;
      }
      // Each earlier sibling takes one row for itself plus one per descendant. For example, with
      // parent row 5 and siblings having 2 and 0 descendants, node index 2 lands at 6 + 3 + 1 =
      // 10.
      for (int i = 0; i < inNodeIndex; i++)
      {
        DataGridTreeNode n = this[i];
        rowIndex += n.GetNodeCount(true) + 1;
      }
      return rowIndex;
    }

    /// <summary>
    /// Removes the <see cref="T:System.Windows.Forms.TreeNode"/> at the specified index from the collection.
    /// </summary>
    /// <param name="inIndex">The zero-based index of the tree node to remove from the collection.</param>
    public void RemoveAt(int inIndex)
    {
      if (inIndex < 0 || inIndex >= Count)
      {
        throw new ArgumentOutOfRangeException("inIndex");
      }

      DataGridTreeNode node = this[inIndex];
      // Descendant rows are removed first, then the node's own row, then the tree node. Removing
      // the tree node first would lose the path to the child rows.
      RemoveRowsOfNodes(((TreeNode)node).Nodes);

      //Remove the node itself from the grid.
      if (node.Row != null)
      {
        int rowIndex = dataGridTreeView.DataGridView.Rows.IndexOf(node.Row);
        if (rowIndex != -1)
        {
          dataGridTreeView.DataGridView.Rows.RemoveAt(rowIndex);
        }
      }

      //Remove node.
      treeNodeCollection.RemoveAt(inIndex);
    }

    /// <summary>
    /// Removes node from the DataGridTreeNodeCollection.
    /// </summary>
    /// <param name="inNode"></param>
    public void Remove(DataGridTreeNode inNode)
    {
      int index = -1;
      for (int i = 0; i < Count; i++)
      {
        if (this[i] == inNode)
        {
          index = i;
          break;
        }
      }
      if (index == -1)
      {
        return;
      }
      RemoveAt(index);
    }

    /// <summary>
    /// Clears the tree node list.
    /// </summary>
    internal void ClearTreeNodeCollection()
    {
      treeNodeCollection.Clear();
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    public void Clear()
    {
      try
      {
        //Note: Don't known how this thing really work. Grid event need to be
        //blocked. But unblocking them before exit doesn't solve everything.
        dataGridTreeView.IgnoresDataGridViewSelectionChanged = true;
        
        RemoveRowsOfNodes(treeNodeCollection);

        //Clear the tree.
        treeNodeCollection.Clear();

      }
      finally
      {
        dataGridTreeView.IgnoresDataGridViewSelectionChanged = false;
      }
    }

    /// <summary>
    /// Removes the rows corresponding to all the attached nodes.
    /// </summary>
    /// <param name="inNodes"></param>
    private void RemoveRowsOfNodes(TreeNodeCollection inNodes)
    {
      for (int i = 0; i < inNodes.Count; i++)
      {
        DataGridTreeNode childTreeNode = inNodes[i] as DataGridTreeNode;
        if (childTreeNode == null)
        {
          throw new Exception("Collection must contain only DataGridTreeNode.");
        }
        DataGridViewRow row = childTreeNode.Row;
        // Only rows still attached to this grid are removed, so a row already dropped elsewhere
        // does not throw.
        if (row != null && row.DataGridView == dataGridTreeView.DataGridView)
        {
          dataGridTreeView.DataGridView.Rows.Remove(row);
        }
        RemoveRowsOfNodes(inNodes[i].Nodes);
      }
    }

    /// <summary>
    /// Reorders the rows.
    /// </summary>
    internal void ReorderRows()
    {
      //Calculate new indices
      Dictionary<DataGridTreeNode, int> newIndices = new Dictionary<DataGridTreeNode, int>();
      // The whole grid is rebuilt from the tree order. Every node must appear in the dictionary
      // exactly once so the rows array has no gaps.
      GetNewRowIndices(newIndices);

      //Swap rows.
      DataGridTreeRow[] rows = new DataGridTreeRow[newIndices.Count];
      foreach (KeyValuePair<DataGridTreeNode, int> kv in newIndices)
      {
        rows[kv.Value] = kv.Key.Row;
      }
      DataGridView.Rows.Clear();
      DataGridView.Rows.AddRange(rows);
    }

    /// <summary>
    /// Gets new row indices wrt the current node arrangement.
    /// </summary>
    /// <param name="ioNewIndices"></param>
    internal void GetNewRowIndices(Dictionary<DataGridTreeNode, int> ioNewIndices)
    {
      //Add root nodes.
      for (int i = 0; i < Count; i++)
      {
        int rowIndex = 0;
        if (parentNode != null)
        {
          // The parent's new index must already be in the dictionary, which holds because each
          // level is filled before recursing into children.
          rowIndex += ioNewIndices[parentNode] + 1;
        }
        for (int j = 0; j < i; j++)
        {
          DataGridTreeNode n = this[j];
          rowIndex += n.GetNodeCount(true) + 1;
        }
        ioNewIndices.Add(this[i], rowIndex);
      }

      //Overall recursivity
      for (int i = 0; i < Count; i++)
      {
        this[i].Nodes.GetNewRowIndices(ioNewIndices);
      }
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
      // The non-generic enumerator returns the raw tree nodes; the generic one casts each node and
      // throws on any node that is not a DataGridTreeNode.
      return treeNodeCollection.GetEnumerator();
    }

    IEnumerator<DataGridTreeNode> IEnumerable<DataGridTreeNode>.GetEnumerator()
    {
      for (int i = 0; i < treeNodeCollection.Count; i++)
        yield return (DataGridTreeNode)treeNodeCollection[i];
    }
  }
}
