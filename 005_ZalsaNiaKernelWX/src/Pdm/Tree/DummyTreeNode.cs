namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// The only child of a PDM tree node whose children are not read yet, so that the node shows it can be expanded.
	/// </summary>
	internal sealed class DummyTreeNode : System.Windows.Forms.TreeNode
	{
	}
}
