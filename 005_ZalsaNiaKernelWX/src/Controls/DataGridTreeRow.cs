using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// Extends the System.Windows.Forms.DataGridViewRow class to be included in DataGridTree nodes.
  /// </summary>
  public sealed class DataGridTreeRow : DataGridViewRow
  {
    /// <summary>
    /// Null until the owning tree assigns a node; only code in this assembly can set it.
    /// </summary>
    DataGridTreeNode _dataGridTreeNode = null;

    public DataGridTreeRow()
    {
    }

    /// <summary>
    /// Gets this row's tree node.
    /// </summary>
    public DataGridTreeNode DataGridTreeNode
    {
      get { return _dataGridTreeNode; }
      internal set { _dataGridTreeNode = value; }
    }
  }
}
