using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represent a list of HierarchicalColumnDefinitions.
	/// </summary>
	public sealed class HierarchicalColumnDefinitionList : List<HierarchicalColumnDefinition>
	{
		/// <summary>
		/// Orders columns by ascending Index, so unplaced columns at -1 come first.
		/// </summary>
		private static int CompareIndex(HierarchicalColumnDefinition x, HierarchicalColumnDefinition y)
		{
			return x.Index.CompareTo(y.Index);
		}

		/// <summary>
		/// Instantiates an emptyHierarchicalColumnDefinitionList.
		/// </summary>
		public HierarchicalColumnDefinitionList()
		{
		}

		/// <summary>
		/// Instantiates a HierarchicalColumnDefinitionList from an IEnumerable of HierarchicalColumnDefinitions.
		/// </summary>
		/// <param name="inCollection"></param>
		public HierarchicalColumnDefinitionList(IEnumerable<HierarchicalColumnDefinition> inCollection)
		  : base(inCollection)
		{
		}

		/// <summary>
		/// List.Sort is not stable, so columns with the same Index may change order.
		/// </summary>
		internal void SortByIndex()
		{
			this.Sort(new Comparison<HierarchicalColumnDefinition>(HierarchicalColumnDefinitionList.CompareIndex));
		}
	}
}
