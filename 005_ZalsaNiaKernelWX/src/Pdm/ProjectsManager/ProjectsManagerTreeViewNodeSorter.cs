using System.Collections;
using ZalsaNia.Kernel.WX.Controls;

using static ZalsaNia.Kernel.SX.String;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	/// <summary>
	/// Orders the nodes of the projects manager: the projects by their text in logical order, then the template
	/// folders (the user's, the company's, the standard ones) and the recycle bin last.
	/// </summary>
	internal sealed class ProjectsManagerTreeViewNodeSorter : IComparer
	{
		private readonly ProjectsManager manager;

		public ProjectsManagerTreeViewNodeSorter(ProjectsManager inManager)
		{
			manager = inManager;
		}

		public int Compare(object x, object y)
		{
			int lXRank = Rank(x);
			int lYRank = Rank(y);
			if (lXRank != lYRank)
				return lXRank.CompareTo(lYRank);

			return LogicalComparer.Compare(((System.Windows.Forms.TreeNode)x).Text, ((System.Windows.Forms.TreeNode)y).Text);
		}

		/// <summary>
		/// 0 for a project, then the place of a special folder.
		/// </summary>
		private int Rank(object inNode)
		{
			DataGridTreeRow lRow = (inNode as DataGridTreeNode)?.Row;
			if (lRow == null)
				return 0;
			if (lRow == manager.MyTemplatesNode?.Row)
				return 1;
			if (lRow == manager.CompanyTemplatesNode?.Row)
				return 2;
			if (lRow == manager.StandardTemplatesNode?.Row)
				return 3;
			if (lRow == manager.RecycleBinNode?.Row)
				return 4;
			return 0;
		}
	}
}
