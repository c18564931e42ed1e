using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Data of the event raised when the filters of a <see cref="HierarchicalControl"/> change: the filters of
	/// its columns and the searched text.
	/// </summary>
	public sealed class HierarchicalFilterEventArgs : EventArgs
	{
		private readonly List<DataGridViewFilter> columnFilters;
		private readonly string searchedText;

		public HierarchicalFilterEventArgs(List<DataGridViewFilter> inColumnFilters, string inSearchedText)
		{
			columnFilters = inColumnFilters;
			searchedText = inSearchedText;
		}

		public List<DataGridViewFilter> ColumnFilters
		{
			get { return columnFilters; }
		}

		public string SearchedText
		{
			get { return searchedText; }
		}
	}
}
