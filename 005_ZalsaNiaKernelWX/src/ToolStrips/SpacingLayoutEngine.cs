/*
 * Lays out the items of a ToolStrip that also implements IToolStrip in one row or column, centring
 * each item across the strip, and lets separators with FillsRemainingSpace set share the leftover
 * length. Each orientation makes two passes over the items. The first pass subtracts the preferred
 * size and margins of each available item from the length left after the grip, and counts the
 * filling separators. The second pass sizes each item and places it through
 * IToolStrip.SetToolStripItemLocation, while a running cursor moves past the item and its margins.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;
using System.Windows.Forms.Layout;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	sealed class SpacingLayoutEngine : LayoutEngine
	{
		public SpacingLayoutEngine()
		{
		}

		public override bool Layout( object container, LayoutEventArgs layoutEventArgs )
		{
			System.Windows.Forms.ToolStrip toolStrip = container as System.Windows.Forms.ToolStrip;

			if( toolStrip == null || toolStrip.Items.Count == 0 )
				return false;

			// Locations are set through IToolStrip, so a plain ToolStrip gets no layout from this
			// engine.
			IToolStrip iToolStrip = toolStrip as IToolStrip;
			if( iToolStrip == null )
				return false;

			if( toolStrip.Orientation == Orientation.Horizontal )
			{
				int width = toolStrip.Width - 2 * toolStrip.GripMargin.Horizontal - toolStrip.GripRectangle.Width;
				int autoSizingItemCount = 0;

				if( toolStrip is StatusStrip )
					width -= 5;

				foreach( System.Windows.Forms.ToolStripItem toolStripItem in toolStrip.Items )
				{
					// Hidden items are skipped in both passes, so they take no space and the
					// separator count matches what the second pass sees.
					if( !toolStripItem.Available )
						continue;

					if( toolStripItem is ToolStripSeparator && ( (ToolStripSeparator)toolStripItem ).FillsRemainingSpace )
					{
						autoSizingItemCount++;
					}
					else
					{
						width -= toolStripItem.GetPreferredSize( toolStrip.MinimumSize ).Width;
					}

					// Margins are subtracted for every available item, including the filling
					// separators.
					width -= toolStripItem.Margin.Horizontal;
				}

				int left = toolStrip.GripMargin.Horizontal + toolStrip.GripRectangle.Width;
				// The leftover length is split evenly with integer division: 81 pixels over 2
				// filling separators gives 40 each and leaves 1 pixel unused. A leftover of zero
				// or less gives 0, so the separators keep their preferred width.
				int autoSizingWidth = ( width > 0 && autoSizingItemCount > 0 ) ? width / autoSizingItemCount : 0;

				foreach( System.Windows.Forms.ToolStripItem toolStripItem in toolStrip.Items )
				{
					if( !toolStripItem.Available )
						continue;

					Size toolStripItemSize = toolStripItem.GetPreferredSize( toolStrip.MinimumSize );
					// Centres the item vertically using integer halves of the strip height and the
					// item height.
					int top = toolStrip.Height / 2 - toolStripItemSize.Height / 2;

					left += toolStripItem.Margin.Left;

					if( toolStripItem is ToolStripSeparator && ( (ToolStripSeparator)toolStripItem ).FillsRemainingSpace )
						toolStripItemSize.Width = System.Math.Max( autoSizingWidth, toolStripItemSize.Width );

					toolStripItem.Size = toolStripItemSize;

					if( ( left + toolStripItem.Width + toolStripItem.Margin.Right ) > toolStrip.Width )
						iToolStrip.SetToolStripItemLocation( toolStripItem, new Point( left + toolStripItem.Width + toolStripItem.Margin.Right, top ) );
					else
						iToolStrip.SetToolStripItemLocation( toolStripItem, new Point( left, top ) );

					// Moves the cursor past the item and its right margin; the next item adds its
					// own left margin first.
					left += ( toolStripItem.Width + toolStripItem.Margin.Right );
				}
			}
			else
			{
				int height = toolStrip.Height - 2 * toolStrip.GripMargin.Vertical - toolStrip.GripRectangle.Height;
				int autoSizingItemCount = 0;

				foreach( System.Windows.Forms.ToolStripItem toolStripItem in toolStrip.Items )
				{
					if( !toolStripItem.Available )
						return false;

					if( toolStripItem is ToolStripSeparator && ( (ToolStripSeparator)toolStripItem ).FillsRemainingSpace )
					{
						autoSizingItemCount++;
					}
					else
					{
						height -= toolStripItem.GetPreferredSize( toolStrip.MinimumSize ).Height;
					}

					height -= toolStripItem.Margin.Vertical;
				}

				int top = toolStrip.GripMargin.Vertical + toolStrip.GripRectangle.Height;
				int autoSizingHeight = ( height > 0 && autoSizingItemCount > 0 ) ? height / autoSizingItemCount : 0;

				foreach( System.Windows.Forms.ToolStripItem toolStripItem in toolStrip.Items )
				{
					if( !toolStripItem.Available )
						return false;

					Size toolStripItemSize = toolStripItem.GetPreferredSize( toolStrip.MinimumSize );
					int left = toolStrip.Width / 2 - toolStripItemSize.Width / 2;

					top += toolStripItem.Margin.Top;

					if( toolStripItem is ToolStripSeparator && ( (ToolStripSeparator)toolStripItem ).FillsRemainingSpace )
						toolStripItemSize.Height = System.Math.Max( autoSizingHeight, toolStripItemSize.Height );

					toolStripItem.Size = toolStripItemSize;
					iToolStrip.SetToolStripItemLocation( toolStripItem, new Point( left, top ) );

					top += ( toolStripItem.Height + toolStripItem.Margin.Bottom );
				}
			}

			// Always returns false, so the parent is not asked to lay out again.
			return false;
		}
	}
}
