/*
 * A tool strip that, when built as regioned, clips its window Region to the shapes of its items,
 * so whatever lies beneath shows through the gaps. Because the controls under the strip then
 * receive the mouse, it subscribes to their mouse and drag events through UnderlyingControls. When
 * IsCursorOver reports the cursor inside the strip, it turns those events into hover highlighting,
 * clicks on its items and its own drag events. The region is cached behind isRegionUpToDate and
 * rebuilt by UpdateRegion only after something marks it stale, such as a new insertion mark or the
 * mouse leaving.
 */
using ZalsaNia.Kernel.WX.Drawing;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public class RegionedToolStrip : ToolStrip
	{
		#region Members
		/// <summary>
		/// False until UpdateRegion has built a region for the current items; anything that changes
		/// item shapes must reset it before calling UpdateRegion.
		/// </summary>
		private bool isRegionUpToDate;
		private ToolStripItem hoveredItem;
		/// <summary>
		/// Press position in strip client coordinates, compared with the release position to tell a
		/// click from a drag.
		/// </summary>
		private Point mouseDownPos = Point.Empty;
		private List<Control> underlyingControls;
		/// <summary>
		/// Last position handled by UpdateHoveredItem, used to skip repeated calls for the same
		/// point.
		/// </summary>
		private Point lastCursorPosition;
		/// <summary>
		/// Passed to each item's GetRegion when the region is built.
		/// </summary>
		private byte mimimumTransparency;
		/// <summary>
		/// Fixed at construction; when false no region is built and underlying controls are never
		/// subscribed.
		/// </summary>
		private bool isRegioned;
		#endregion

		#region Constructors
		public RegionedToolStrip( byte inMimimumTransparency, bool inRegioned )
		{
			mimimumTransparency = inMimimumTransparency;
			isRegioned = inRegioned;
		}
		#endregion

		#region Properties
		internal bool IsRegioned
		{
			get
			{
				return isRegioned;
			}
		}

		public bool IsRegionUpToDate
		{
			get
			{
				return isRegionUpToDate;
			}

			set
			{
				if ( isRegionUpToDate == value )
				{
					return;
				}

				isRegionUpToDate = value;
			}
		}

		internal ToolStripItem HoveredItem
		{
			get
			{
				return hoveredItem;
			}

			set
			{
				if ( hoveredItem == value )
				{
					return;
				}

				// Restore the unhovered bitmap
				IBitmapToolStripItem bitmapItem = hoveredItem as IBitmapToolStripItem;
				if ( bitmapItem != null )
				{
					// An ArgumentException from GetBitmap is rethrown with the command and item
					// type names added, so the failing bitmap can be traced.
					try
					{
						hoveredItem.Image = bitmapItem.GetBitmap( ImageScalingSize );
					}
					catch ( ArgumentException ex )
					{
						ICommandToolStripItem commandItem = hoveredItem as ICommandToolStripItem;
						throw new Exception
						( string.Format
							( "Bitmap is invalid: {0} Command is: {1} ToolStripItem is: {2}"
							, ex.Message
							, commandItem != null ? commandItem.Command.GetType().FullName : "null"
							, hoveredItem.GetType().FullName
							)
						);
					}
				}

				hoveredItem = value;

				// Highlight the new hovered item bitmap
				bitmapItem = hoveredItem as IBitmapToolStripItem;
				if ( bitmapItem != null )
				{
					// Only a Bitmap image can be brightened; other image types are left as they
					// are.
					Bitmap bitmap = hoveredItem.Image as Bitmap;
					if ( bitmap != null )
					{
						Bitmap highlightedBitmap = MakeHighlightedBitmap( bitmap );
						hoveredItem.Image = highlightedBitmap;
					}
				}
			}
		}

		public List<Control> UnderlyingControls
		{
			get
			{
				return underlyingControls;
			}

			set
			{
				// A non-regioned strip ignores the assignment, so UnderlyingControls stays null.
				if ( !isRegioned )
				{
					return;
				}

				// Assigning the same list instance again does nothing, so controls added to that
				// list later are not subscribed until a different list is assigned.
				if ( value == underlyingControls )
				{
					return;
				}

				// Handlers come off the old controls before the new ones are wired, so no replaced
				// control keeps calling into this strip.
				if ( underlyingControls != null )
				{
					foreach ( Control control in underlyingControls )
					{
						control.MouseMove -= underlyingControl_MouseMove;
						control.MouseLeave -= underlyingControl_MouseLeave;
						control.MouseDown -= underlyingControl_MouseDown;
						control.MouseClick -= underlyingControl_MouseClick;
						control.DragOver -= underlyingControl_DragOver;
						control.DragLeave -= underlyingControl_DragLeave;
						control.DragDrop -= underlyingControl_DragDrop;
					}
				}

				underlyingControls = value;

				if ( underlyingControls != null )
				{
					foreach ( Control control in underlyingControls )
					{
						control.MouseMove += underlyingControl_MouseMove;
						control.MouseLeave += underlyingControl_MouseLeave;
						control.MouseDown += underlyingControl_MouseDown;
						control.MouseClick += underlyingControl_MouseClick;
						control.DragOver += underlyingControl_DragOver;
						control.DragLeave += underlyingControl_DragLeave;
						control.DragDrop += underlyingControl_DragDrop;
					}
				}
			}
		}
		#endregion

		#region Methods
		internal override int InsertionMarkIndex
		{
			get
			{
				return base.InsertionMarkIndex;
			}
			set
			{
				if ( InsertionMarkIndex == value )
				{
					return;
				}

				// A new insertion mark marks the region stale and rebuilds it at once.
				base.InsertionMarkIndex = value;
				IsRegionUpToDate = false;
				UpdateRegion();
			}
		}

		/// <summary>
		/// Together with the empty ScaleControl below, this keeps the strip and its items at their
		/// designed size when the form is scaled.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		// No resizing
		protected override void ScaleControl( SizeF factor, BoundsSpecified specified )
		{
			return;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Assigning null detaches every handler from the underlying controls, so they no
				// longer reference this strip.
				UnderlyingControls = null;
			}

			base.Dispose( disposing );
		}

		public void UpdateRegion()
		{
			if ( !isRegioned || isRegionUpToDate )
			{
				return;
			}

			// The old region is disposed only after the new one is assigned, and the strip is
			// invalidated so it repaints within the new shape.
			Region oldRegion = Region;
			Region = UpdateRegionRaw();

			if ( oldRegion != null )
			{
				oldRegion.Dispose();
			}

			Invalidate();
			isRegionUpToDate = true;
		}

		protected virtual Region UpdateRegionRaw()
		{
			Region region = new Region();
			region.MakeEmpty();
			// While menu customization is active on a customizable strip, the whole client
			// rectangle is included instead of the item shapes.
			if ( Menus.MenuCustomizer.IsActive && IsCustomizable )
			{
				region.Union( ClientRectangle );
			}
			else
			{
				foreach ( ToolStripItem item in Items )
				{
					if ( item.Available )
					{
						// Items that are not IToolStripItem give null and add nothing; each item
						// region is disposed once it has been merged.
						Region itemRegion = GetRegion( item );
						if ( itemRegion != null )
						{
							region.Union( itemRegion );
							itemRegion.Dispose();
						}
					}
				}
			}

			return region;
		}

		protected virtual Region GetRegion( ToolStripItem inItem )
		{
			IToolStripItem toolStripItem = inItem as IToolStripItem;
			if ( toolStripItem == null )
			{
				return null;
			}

			return toolStripItem.GetRegion( mimimumTransparency );
		}

		public void UpdateToolStripButtonBitmap( ToolStripButton inButton )
		{
			// Only bitmap items are reloaded, at ImageScalingSize; if the button is the hovered
			// one it gets the highlighted copy, so the highlight survives the reload.
			var bitmapItem = inButton as IBitmapToolStripItem;
			if ( bitmapItem == null )
			{
				return;
			}

			try
			{
				Bitmap bitmap = bitmapItem.GetBitmap( ImageScalingSize );
				if ( (ToolStripItem)inButton == hoveredItem )
				{
					bitmap = MakeHighlightedBitmap( bitmap );
				}

				inButton.Image = bitmap;
			}
			catch ( ArgumentException ex )
			{
				ICommandToolStripItem commandItem = inButton as ICommandToolStripItem;
				throw new Exception
				( string.Format
					( "Bitmap is invalid: {0} Command is: {1} ToolStripItem is: {2}"
					, ex.Message
					, commandItem != null ? commandItem.Command.GetType().FullName : "null"
					, inButton.GetType().FullName
					)
				);
			}
		}

		/// <summary>
		/// Returns a new bitmap of the same size with red raised by 80, green by 50 and blue by 20,
		/// each capped at 255, and alpha kept; a pixel (A 128, R 100, G 200, B 250) becomes (128,
		/// 180, 250, 255). A null input gives null.
		/// </summary>
		private Bitmap MakeHighlightedBitmap( Bitmap inBitmap )
		{
			if ( inBitmap == null )
			{
				return null;
			}

			Bitmap result = new Bitmap( inBitmap.Width, inBitmap.Height );
			for ( int i = 0; i < inBitmap.Width; i++ )
			{
				for ( int j = 0; j < inBitmap.Height; j++ )
				{
					Color c = inBitmap.GetPixel( i, j );
					byte r = (byte)Math.Min( c.R + 80, 255 );
					byte g = (byte)Math.Min( c.G + 50, 255 );
					byte b = (byte)Math.Min( c.B + 20, 255 );
					result.SetPixel( i, j, Color.FromArgb( c.A, r, g, b ) );
				}
			}

			return result;
		}

		private void underlyingControl_MouseMove( object sender, MouseEventArgs e )
		{
			UpdateHoveredItem();
		}

		private void underlyingControl_MouseLeave( object sender, EventArgs e )
		{
			UpdateHoveredItem();
		}

		private void underlyingControl_MouseDown( object sender, MouseEventArgs e )
		{
			// Cursor.Position is used instead of e.Location because e is relative to the
			// underlying control, not to this strip.
			mouseDownPos = PointToClient( Cursor.Position );
		}

		private void underlyingControl_MouseClick( object sender, MouseEventArgs e )
		{
			if ( IsDisposed )
			{
				return;
			}

			Point localPosition;
			// Clicks outside the strip are ignored and left to the underlying control.
			if ( !IsCursorOver( out localPosition ) )
			{
				return;
			}

			// If we're clicking on a control below, then we can't drag.
			// Important for buttons !
			if ( Math.Abs( localPosition.X - mouseDownPos.X ) > SystemInformation.DragSize.Width
			     || Math.Abs( localPosition.Y - mouseDownPos.Y ) > SystemInformation.DragSize.Height
			)
			{
				return;
			}

			// The first visible, enabled item whose bounds contain the point takes the click, and
			// the loop stops there.
			foreach ( ToolStripItem item in Items )
			{
				if ( item.Visible && item.Enabled )
				{
					if ( item.Bounds.Contains( localPosition ) )
					{
						var dropDownButton = item as ToolStripDropDownButton;
						if ( dropDownButton != null )
						{
							if ( dropDownButton.DropDown.Visible )
							{
								dropDownButton.HideDropDown();
							}
							else
							{
								dropDownButton.ShowDropDown();
							}

							return;
						}

						var splitButton = item as ToolStripSplitButton;
						if ( splitButton != null )
						{
							if ( e.Button == MouseButtons.Left )
							{
								// We have to correct the local position
								// to compare it with dropDownButtonBounds
								localPosition.X -= splitButton.Bounds.X;
								localPosition.Y -= splitButton.Bounds.Y;
								if ( splitButton.DropDownButtonBounds.Contains( localPosition ) )
								{
									// We click the arrow
									if ( splitButton.DropDown.Visible )
									{
										splitButton.HideDropDown();
									}
									else
									{
										splitButton.ShowDropDown();
									}
								}
								else
								{
									// We click out of the arrow
									splitButton.PerformButtonClick();
								}
							}
							else if ( e.Button == MouseButtons.Right )
							{
								// A right click on a split button always opens the drop-down and
								// never runs the button action.
								splitButton.ShowDropDown();
							}
						}
						else if ( item is System.Windows.Forms.ToolStripButton )
						{
							// Plain tool strip buttons are clicked by any mouse button.
							item.PerformClick();
						}
						else
						{
							// For ToolStripMenuItem, ToolStripComboBox
							// and probably some others, we only
							// use the left button to perform clicking
							if ( e.Button == MouseButtons.Left )
							{
								item.PerformClick();
							}
						}

						return;
					}
				}
			}
		}

		private void underlyingControl_DragOver( object sender, DragEventArgs e )
		{
			Point localPosition;
			// Drag events are forwarded to this strip's own handlers only while the cursor is over
			// it.
			if ( !IsCursorOver( out localPosition ) )
			{
				return;
			}

			OnDragOver( e );
		}

		private void underlyingControl_DragLeave( object sender, EventArgs e )
		{
			Point localPosition;
			if ( !IsCursorOver( out localPosition ) )
			{
				return;
			}

			OnDragLeave( e );
		}

		private void underlyingControl_DragDrop( object sender, DragEventArgs e )
		{
			Point localPosition;
			if ( !IsCursorOver( out localPosition ) )
			{
				return;
			}

			OnDragDrop( e );
		}

		/// <summary>
		/// Called from the strip's own mouse events and from the underlying controls' events; the
		/// first available, enabled item with an image under the cursor becomes HoveredItem, and if
		/// none qualifies or the cursor is outside, the hover is cleared.
		/// </summary>
		private void UpdateHoveredItem()
		{
			Point localPosition;
			// We don't need to test if(Visible) because of IsCursorOver()
			bool isCursorOver = IsCursorOver( out localPosition );

			// Check if we really need to do what is next
			if ( localPosition == lastCursorPosition )
			{
				return;
			}

			lastCursorPosition = localPosition;

			if ( isCursorOver )
			{
				// If the mouse move on the hover item, do nothing
				foreach ( ToolStripItem item in Items )
				{
					if ( item.Available && item.Enabled && item.Image != null )
					{
						if ( ( item.Bounds ).Contains( localPosition ) )
						{
							if ( hoveredItem != item )
							{
								HoveredItem = item;
							}

							return;
						}
					}
				}
			}

			// Test if the mouse leave the control
			if ( hoveredItem != null )
			{
				HoveredItem = null;
			}
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			if ( !isRegioned )
			{
				return;
			}

			// Do it in UpdateHoveredItem() and in underlyingControl_MouseMove
			// because it is impossible to know in which order they are processed.
			// Otherwise some buttons of the ToolStrip don't have the focus whereas
			// they should !
			UpdateHoveredItem();
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			if ( !isRegioned )
			{
				return;
			}

			HoveredItem = null;

			// Update the regionedToolStrip in order to suppress its highlight on
			// the hovering health
			isRegionUpToDate = false;
			UpdateRegion();
		}
		#endregion
	}
}
