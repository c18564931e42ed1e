using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides the interface implemented by concrete <c>TreeNode</c> makers.
	/// </summary>
	public interface ITreeNodeMaker
	{
		/// <summary>
		/// Determines if the <c>TreeNode</c> maker can make a <c>TreeNode</c> instance from the passed object.
		/// </summary>
		/// <param name="inTreeView">The <c>TreeView</c> calling this method.</param>
		/// <param name="inParentNode">The parent <c>TreeNode</c>.</param>
		/// <param name="inObject">The object from which a <c>TreeNode</c> must be made, or <c>null</c> if we want to know the possibilities offered.</param>
		/// <param name="outKnownType">When returns, the known type of the item, or <c>null</c> depending on the value returned by the method.</param>
		/// <returns><c>true</c> if the maker can make a <c>TreeNode</c> instance from the passed object, <c>false</c> otherwise.</returns>
		bool CanMakeTreeNode(TreeView inTreeView, TreeNode inParentNode, object inObject, out System.Type outKnownType);

		/// <summary>
		/// Makes a <c>TreeNode</c> instance from the passed object.
		/// </summary>
		/// <param name="inTreeView">The <c>TreeView</c> calling this method.</param>
		/// <param name="inParentNode">The parent <c>TreeNode</c>.</param>
		/// <param name="inObject">The object from which a <c>TreeNode</c> must be made.</param>
		/// <returns>A <c>TreeNode</c> instance if the maker is able to make a <c>TreeNode</c> instance from the passed object, <c>null</c> otherwise.</returns>
		TreeNode MakeTreeNode(TreeView inTreeView, TreeNode inParentNode, object inObject);
	}
}
