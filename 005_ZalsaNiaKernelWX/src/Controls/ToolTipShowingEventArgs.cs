/*
 * Carries a tooltip, the item it belongs to and its text. Handlers can replace the text through
 * the settable ToolTipText.
 */
using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	public class ToolTipShowingEventArgs : EventArgs
	{
		public ToolTipShowingEventArgs(ToolTip inToolTip, string inToolTipText, object inItem)
		{
			toolTip = inToolTip;
			toolTipText = inToolTipText;
			item = inItem;
		}

		public ToolTip ToolTip
		{
			get
			{
				return (toolTip);
			}
		}

		public string ToolTipText
		{
			get
			{
				return (toolTipText);
			}
			set
			{
				toolTipText = value;
			}
		}

		public object Item
		{
			get
			{
				return (item);
			}
		}

		private ToolTip toolTip;
		private string toolTipText;
		private object item;
	}
}
