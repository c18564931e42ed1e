using System.Collections;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A node of a <see cref="DataGridTreeView"/>: a tree node whose row of the grid holds its values, the
	/// first one being its text.
	/// </summary>
	public class DataGridTreeNode : TreeNode
	{
		#region Fields

		private readonly DataGridTreeView dataGridTreeView;
		private readonly DataGridTreeRow row;
		private DataGridTreeNodeCollection nodes;
		private CheckState checkState;

		#endregion Fields

		#region Constructors

		public DataGridTreeNode(DataGridTreeView inDataGridTreeView, DataGridTreeRow inRow)
		{
			dataGridTreeView = inDataGridTreeView;
			row = inRow;
			row.DataGridTreeNode = this;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The row of the grid holding the values of the node.
		/// </summary>
		public DataGridTreeRow Row
		{
			get { return row; }
		}

		public DataGridTreeView DataGridTreeView
		{
			get { return dataGridTreeView; }
		}

		/// <summary>
		/// The parent node, null for a root node.
		/// </summary>
		public new DataGridTreeNode Parent
		{
			get { return base.Parent as DataGridTreeNode; }
		}

		/// <summary>
		/// The check state of the node: checked with its check box, else unchecked or indeterminate as set.
		/// </summary>
		public CheckState CheckState
		{
			get { return Checked ? CheckState.Checked : checkState == CheckState.Indeterminate ? CheckState.Indeterminate : CheckState.Unchecked; }
			set
			{
				checkState = value;
				Checked = value == CheckState.Checked;
			}
		}

		/// <summary>
		/// The child nodes, added and removed with their rows.
		/// </summary>
		public new DataGridTreeNodeCollection Nodes
		{
			get
			{
				if (nodes == null)
				{
					nodes = new DataGridTreeNodeCollection(base.Nodes, dataGridTreeView, this);
				}
				return nodes;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets the values of the row, one a column; the first one is also the text of the node.
		/// </summary>
		public void SetValues(IEnumerable inValues)
		{
			if (row.Cells.Count == 0)
			{
				row.CreateCells(dataGridTreeView.DataGridView);
			}
			int lIndex = 0;
			foreach (object lValue in inValues)
			{
				if (lIndex == 0)
				{
					Text = lValue != null ? lValue.ToString() : string.Empty;
				}
				if (lIndex < row.Cells.Count)
				{
					row.Cells[lIndex].Value = lValue;
				}
				lIndex++;
			}
		}

		#endregion Methods
	}
}
