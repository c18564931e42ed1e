using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a sorter of nodes of the <see cref="DataGridTreeNode"/> tree used in the hierarchical tables.</summary>
	public interface IDataGridTreeNodeSorter
	{
		/// <summary>Compares two objects in order to sort them.</summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <param name="inColumn">The column used for comparing.</param>
		/// <param name="inSortOrder">The <c>SortOrder</c> of the sort.</param>
		/// <returns>A negative number if the first object is greater than the second object; a positive number if the second element is greater than the first one; the value <c>0</c> if the two elements are equal.</returns>
		int Compare(DataGridTreeNode x, DataGridTreeNode y, DataGridViewColumn inColumn, SortOrder inSortOrder);
	}
}
