/*
 * Carries the context menu about to be shown and its tab page, with the Cancel flag inherited from
 * CancelEventArgs.
 */
using System.ComponentModel;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Docking
{
	sealed internal class ContextMenuShowingEventArgs : CancelEventArgs
	{
		ContextMenuStrip contextMenuStrip;

		TabPage tabPage;

		public ContextMenuShowingEventArgs(ContextMenuStrip inContextMenuStrip, TabPage inTabPage)
		{
			contextMenuStrip = inContextMenuStrip;
			tabPage = inTabPage;
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return contextMenuStrip;
			}
		}

		public TabPage TabPage
		{
			get
			{
				return tabPage;
			}
		}
	}

}
