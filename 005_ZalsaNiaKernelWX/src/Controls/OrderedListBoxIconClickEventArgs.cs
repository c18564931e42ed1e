/*
 * Carries the icon that was clicked to an icon-click event handler.
 */
using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class OrderedListBoxIconClickEventArgs : EventArgs
	{
		public OrderedListBoxIcon Icon;

		public OrderedListBoxIconClickEventArgs(OrderedListBoxIcon inIcon)
		{
			Icon = inIcon;
		}
	}
}
