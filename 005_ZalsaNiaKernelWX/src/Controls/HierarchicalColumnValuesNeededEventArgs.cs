using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;

using Collections = System.Collections;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides data for a HierarchicalColumnValuesNeededEvent.
	/// </summary>
	public sealed class HierarchicalColumnValuesNeededEventArgs : EventArgs
	{
		private HierarchicalColumnDefinition column;
		private HierarchicalNodeList nodes;
		/// <summary>
		/// Handlers fill Values in the same order as Nodes, one value per node.
		/// </summary>
		private List<object> values = new List<object>();

		/// <summary>
		/// Initialize the EventArgs.
		/// </summary>
		/// <param name="inColumn"></param>
		/// <param name="inNodes"></param>
		public HierarchicalColumnValuesNeededEventArgs(HierarchicalColumnDefinition inColumn, HierarchicalNodeList inNodes)
		{
			// The node list is kept by reference, not copied.
			this.column = inColumn;
			this.nodes = inNodes;
		}

		/// <summary>
		/// Gets the column for which the event is raised
		/// </summary>
		public HierarchicalColumnDefinition Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// Gets the list of nodes for which values are to be sent back.
		/// </summary>
		public HierarchicalNodeList Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		/// <summary>
		/// Gets the list of values associated to nodes from Nodes.
		/// </summary>
		public List<object> Values
		{
			get
			{
				return this.values;
			}
		}
	}
}
