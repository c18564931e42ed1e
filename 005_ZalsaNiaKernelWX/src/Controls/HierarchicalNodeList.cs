using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represent a list of HierarchicalNodes.
	/// </summary>
	public sealed class HierarchicalNodeList : List<HierarchicalNode>
	{
		/// <summary>
		/// Instantiates an empty HierarchicalNodeList.
		/// </summary>
		public HierarchicalNodeList()
		{
		}
	}
}
