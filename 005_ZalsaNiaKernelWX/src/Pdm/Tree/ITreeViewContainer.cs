namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// A control holding a PDM tree, whose updates are suspended and resumed with the others.
	/// </summary>
	public interface ITreeViewContainer
	{
		/// <summary>
		/// Gets the tree, or null while there is none.
		/// </summary>
		TreeView TreeView { get; }
	}
}
