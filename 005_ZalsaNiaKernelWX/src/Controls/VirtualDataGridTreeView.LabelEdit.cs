namespace ZalsaNia.Kernel.WX.Controls
{
  public abstract partial class VirtualDataGridTreeView<NodeT, CellT>
  {
    /// <summary>
    /// Called when the label of the node of a row has been edited, as OnTreeViewBeforeLabelEdit before.
    /// </summary>
    protected virtual void OnTreeViewAfterLabelEdit(string inLabel, int inRowIndex)
    {
    }
  }
}
