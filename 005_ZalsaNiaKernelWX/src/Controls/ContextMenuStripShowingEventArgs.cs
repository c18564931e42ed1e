using System;

using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides data for a ContextMenuStripShowingEvent.
	/// </summary>
	public sealed class ContextMenuStripShowingEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are set once by the constructor and never change, so a handler sees the menu
		/// and item the raiser chose.
		/// </summary>
		private ContextMenuStrip contextMenuStrip;
		/// <summary>
		/// The item is held as an untyped object; handlers cast it to whatever the raising control
		/// shows.
		/// </summary>
		private object item;

		/// <summary>
		/// Instantiates a ContextMenuStripShowingEventArgs.
		/// </summary>
		/// <param name="inContextMenuStrip"></param>
		/// <param name="inItem"></param>
		public ContextMenuStripShowingEventArgs(ContextMenuStrip inContextMenuStrip, object inItem)
		{
			this.contextMenuStrip = inContextMenuStrip;
			this.item = inItem;
		}

		/// <summary>
		/// Gets the ContextMenuStrip.
		/// </summary>
		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return this.contextMenuStrip;
			}
		}

		/// <summary>
		/// Gets the item on which the context menu strip will be displayed.
		/// </summary>
		public object Item
		{
			get
			{
				return this.item;
			}
		}
	}
}
