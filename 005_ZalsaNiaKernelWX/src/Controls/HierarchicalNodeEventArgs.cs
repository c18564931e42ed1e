using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides data for an HierarchicalNodeMouseUp, HierarchicalNodeMouseUp and HierarchicalNodeSelectionChanged event.
	/// </summary>
	public sealed class HierarchicalNodeEventArgs : EventArgs
	{
		/// <summary>
		/// Button is captured when the event args are built; for selection changes it holds
		/// whatever the raiser passed in.
		/// </summary>
		private MouseButtons button;
		/// <summary>
		/// The node may not be bound to a grid row yet, so Row can be null.
		/// </summary>
		private HierarchicalNode node;

		/// <summary>
		/// Instantiates a HierarchicalNodeEventArgs.
		/// </summary>
		/// <param name="inButton"></param>
		/// <param name="inNode"></param>
		public HierarchicalNodeEventArgs(MouseButtons inButton, HierarchicalNode inNode)
		{
			this.button = inButton;
			this.node = inNode;
		}

		/// <summary>
		/// Gets the button state for the event.
		/// </summary>
		public MouseButtons Button
		{
			get
			{
				return this.button;
			}
		}

		/// <summary>
		/// Gets the node to check.
		/// </summary>
		public HierarchicalNode Node
		{
			get
			{
				return this.node;
			}
		}
	}
}
