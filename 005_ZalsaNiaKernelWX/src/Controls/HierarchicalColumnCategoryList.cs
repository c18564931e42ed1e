/*
 * A list of root categories that passes menu filling and column replacement on to each category,
 * in list order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represent a list of categories of HierarchicalColumnDefinitions.
	/// </summary>
	public sealed class HierarchicalColumnCategoryList : List<HierarchicalColumnCategory>
	{
		/// <summary>
		/// Instantiates a HierarchicalColumnCategoryList.
		/// </summary>
		public HierarchicalColumnCategoryList()
		{
		}

		internal void FillContextMenuStrip(ToolStripItemCollection ioItems, EventHandler inItemClick)
		{
			foreach (HierarchicalColumnCategory hierarchicalColumnCategory in (List<HierarchicalColumnCategory>)this)
				hierarchicalColumnCategory.FillContextMenuStrip(ioItems, inItemClick);
		}

		/// <summary>
		/// Every root gets the same replacement list, so a replacement applied under an earlier
		/// root is no longer available to later ones.
		/// </summary>
		internal void ReplaceColumnsIfExist(HierarchicalColumnDefinitionList ioNewColumns)
		{
			foreach (HierarchicalColumnCategory hierarchicalColumnCategory in (List<HierarchicalColumnCategory>)this)
				hierarchicalColumnCategory.ReplaceColumnsIfExist(ioNewColumns);
		}
	}
}
