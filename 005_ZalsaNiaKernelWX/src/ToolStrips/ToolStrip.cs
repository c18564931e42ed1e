/// <summary>
/// ToolStrip class.
/// </summary>
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Win32;
using ZalsaNia.Kernel.SX.Serialization;
using Color = System.Drawing.Color;

#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// Represents a customizable horizontal or vertical area containing all kind of items.
	/// </summary>
	[ToolboxItem(false)]
	public class ToolStrip : System.Windows.Forms.ToolStrip, IToolStrip, IControl
	{
		/// <summary>
		/// A Windows Forms tool strip that builds its items from a MenuItemList, sizes images from
		/// configuration with DPI scaling, and draws a drag-and-drop insertion mark.
		/// UpdateFromMenuItems clears the strip and rebuilds it through InsertMenuItems, which asks
		/// each available menu item to create its own tool strip item at the current
		/// ImageScalingSize. SearchInsertionIndex turns a client point into an item index. Setting
		/// InsertionMarkIndex erases the old mark and draws the new one at once, and OnPaint draws
		/// it again after every repaint. The default image size is cached in a static field shared
		/// by every instance, and Size.Empty means it has not been computed yet.
		/// </summary>
		private static Size defaultImageSize = Size.Empty;
		/// <summary>
		/// One engine instance is shared by every strip whose UsesSpacingLayoutEngine is true.
		/// </summary>
		private static SpacingLayoutEngine spacingLayoutEngine = new SpacingLayoutEngine();

		/// <summary>
		/// ToolStrip constructor.
		/// </summary>
		public ToolStrip()
		{
			// In design mode the constructor stops here, so the designer shows the base tool
			// strip's renderer, sizes and colors.
			if (IsDesigned)
				return;

			ShowItemToolTips = true;

			Renderer = ToolStripRenderer.CurrentRenderer;

			// DefaultMinimumSize is the default image size plus ten scaled pixels on each axis;
			// with a 24x24 image and a scale factor of 1 this gives 34x34.
			base.MinimumSize = DefaultMinimumSize;
			// Set before any item exists, because InsertMenuItems passes ImageScalingSize to each
			// menu item when it creates that item's tool strip item.
			ImageScalingSize = DefaultImageSize;

			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
		}

		/// <summary>
		/// This event is raised when the IsShown property has changed.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		private bool isShown = true;

		/// <summary>
		/// Tells or sets whether the control is displayed.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the control is displayed."), DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				// Assigning the current value again neither touches Visible nor raises
				// IsShownChanged.
				if (isShown == value)
					return;

				isShown = value;

				// In design mode only the stored value changes, so the control stays visible in
				// the designer and no event is raised.
				if (IsDesigned)
					return;

				Visible = value;

				OnIsShownChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				// Looked up again on every read by walking the parents; nothing is cached.
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				// When DesignMode is false, the answer comes from WX.Controls.Tools.IsDesigned.
				if (DesignMode)
					return true;

				return WX.Controls.Tools.IsDesigned(this);
			}
		}

		/// <summary>
		/// This event is raised when the PaneTitle property has changed.
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the PaneTitle property has changed.")]
		public event EventHandler PaneTitleChanged;

		private PaneTitle paneTitle;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get
			{
				return paneTitle;
			}
			set
			{
				// Assigning the same PaneTitle does not raise PaneTitleChanged.
				if (paneTitle == value)
					return;

				paneTitle = value;

				OnPaneTitleChanged(EventArgs.Empty);
			}
		}

		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (IsShownChanged != null)
				IsShownChanged(this, e);
		}

		protected virtual void OnPaneTitleChanged(EventArgs e)
		{
			if (PaneTitleChanged != null)
				PaneTitleChanged(this, e);
		}

		/// <summary>
		/// Gets the default size of images.
		/// </summary>
		public static Size DefaultImageSize
		{
			get
			{
				// The configured size defaults to 24 and is then passed through
				// DpiHelper.GetScaledBitmapSize. If that returns an empty size, the computation is
				// repeated on every read.
				if (defaultImageSize == Size.Empty)
				{
					int imageSize = Config.GetIntValue(typeof(ToolStrip), "DefaultImageSize", 24);
					defaultImageSize = DpiHelper.GetScaledBitmapSize(new Size(imageSize, imageSize));
				}

				return defaultImageSize;
			}
		}

		/// <summary>
		/// Gets the default size of small images.
		/// </summary>
		public static Size DefaultSmallImageSize
		{
			get
			{
				// Each standard size maps one step down: 24 to 16, 32 to 24 and 48 to 32, while 16
				// stays 16. Any other size, for example a scaled 36x36, is returned unchanged.
				if (DefaultImageSize == new Size(16, 16))
				{
					return new Size(16, 16);
				}
				else if (DefaultImageSize == new Size(24, 24))
				{
					return new Size(16, 16);
				}
				else if (DefaultImageSize == new Size(32, 32))
				{
					return new Size(24, 24);
				}
				else if (DefaultImageSize == new Size(48, 48))
				{
					return new Size(32, 32);
				}
				else
				{
					return DefaultImageSize;
				}
			}
		}

		/// <summary>
		/// Gets the default minimum size.
		/// </summary>
		public static Size DefaultMinimumSize
		{
			get
			{
				// The ten-pixel margin is scaled with DpiHelper, so the margin grows with the DPI
				// just as the image does.
				return new Size(DefaultImageSize.Width + DpiHelper.MultiplyByScaleFactor(10), DefaultImageSize.Height + DpiHelper.MultiplyByScaleFactor(10));
			}
		}

		/// <summary>
		/// Tells or sets whether the spacing layout engine is used.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the spacing layout engine is used."), DefaultValue(false)]
		public bool UsesSpacingLayoutEngine { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override LayoutEngine LayoutEngine
		{
			get
			{
				// Checked on every read, so changing UsesSpacingLayoutEngine takes effect at the
				// next layout pass.
				if (UsesSpacingLayoutEngine)
					return spacingLayoutEngine;

				return base.LayoutEngine;
			}
		}

		/// <summary>
		/// This class only stores the style, the renderer-color flag and the four gradient colors
		/// and hands them back; none of them is read anywhere in this class.
		/// </summary>
		private ToolStripStyle style = ToolStripStyle.Filled;
		private bool usesRendererColors = true;
		private Color gradientTopColor = Colors.DialogBackColor;
		private Color gradientBottomColor = Colors.DialogBackColor;
		private Color darkGradientTopColor = Colors.DialogBackColor;
		private Color darkGradientBottomColor = Colors.DialogBackColor;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UsesRendererColors
		{
			get
			{
				return usesRendererColors;
			}
			set
			{
				usesRendererColors = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color GradientTopColor
		{
			get
			{
				return gradientTopColor;
			}
			set
			{
				gradientTopColor = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color GradientBottomColor
		{
			get
			{
				return gradientBottomColor;
			}
			set
			{
				gradientBottomColor = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DarkGradientTopColor
		{
			get
			{
				return darkGradientTopColor;
			}
			set
			{
				darkGradientTopColor = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DarkGradientBottomColor
		{
			get
			{
				return darkGradientBottomColor;
			}
			set
			{
				darkGradientBottomColor = value;
			}
		}

		[Category("ZalsaNia"), DefaultValue(ToolStripStyle.Filled)]
		public ToolStripStyle Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		private ToolStripCornersStyle cornersStyle;

		[Category("ZalsaNia"), DefaultValue(ToolStripCornersStyle.None)]
		public ToolStripCornersStyle CornersStyle
		{
			get
			{
				return cornersStyle;
			}
			set
			{
				cornersStyle = value;
			}
		}

		/// <summary>
		/// Only forwards to the base property; the constructor writes base.MinimumSize directly.
		/// </summary>
		public override Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				base.MinimumSize = value;
			}
		}

		internal MenuItemList MenuItems
		{
			get
			{
				return menuItems;
			}
		}

		/// <summary>
		/// Stays null until UpdateFromMenuItems runs, and Clear sets it back to null.
		/// </summary>
		private MenuItemList menuItems = null;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual int InsertionMarkIndex
		{
			get
			{
				return insertionMarkIndex;
			}
			set
			{
				// An unchanged index leaves the current mark as it is, with no erasing or
				// redrawing.
				if (insertionMarkIndex == value)
					return;

				// Clears the previous mark in order to bypass the next invalidation, since invalidating overlapping rectangles seems to mess up a bit.
				if (insertionMarkRectangle != Rectangle.Empty)
				{
					// Invalidates only the old mark's area, without children, and then resets the
					// rectangle. DrawInsertionMark stores a new rectangle only when it actually
					// draws.
					Invalidate(insertionMarkRectangle, false);
					insertionMarkRectangle = Rectangle.Empty;
				}

				// Changes.
				insertionMarkIndex = value;

				// Draws the new mark, if any.
				if (insertionMarkIndex != -1)
				{
					using (Graphics graphics = CreateGraphics())
					{
						DrawInsertionMark(graphics);
					}
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Rectangle InsertionMarkRectangle
		{
			get
			{
				return insertionMarkRectangle;
			}
		}

		private int insertionMarkIndex = -1;
		private System.Drawing.Rectangle insertionMarkRectangle = System.Drawing.Rectangle.Empty;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool DrawsInsertionMark
		{
			get
			{
				return drawsInsertionMark;
			}
			set
			{
				drawsInsertionMark = value;
			}
		}

		private bool drawsInsertionMark = true;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int VisibleItemsCount
		{
			get
			{
				// Counts the items whose Visible is true. DisplayedItemsCount instead counts the
				// items the base layout placed on the strip itself.
				int count = 0;

				foreach (ToolStripItem item in Items)
				{
					if (item.Visible)
						++count;
				}

				return count;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DisplayedItemsCount
		{
			get
			{
				return DisplayedItems.Count;
			}
		}

		/// <summary>
		/// This property and the next five re-declare base members only to add Localizable(false),
		/// so a localizable designer form keeps them out of its resource files.
		/// </summary>
		[Localizable(false)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		[Localizable(false)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		[Localizable(false)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		[Localizable(false)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		[Localizable(false)]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Clears all items.
		/// </summary>
		public void Clear()
		{
			// Resetting the list means a later UpdateFromMenuItems with the same list is not
			// skipped as unchanged.
			menuItems = null;

			// Disposing an item removes it from Items, which is how Items[0] moves on to the next
			// item on each pass.
			while (Items.Count > 0)
			{
				try
				{
					Items[0].Dispose();
				}
				catch
				{
					// This collection seems to belong to an another thread (0xC002E65F: The collection belongs to another thread; it cannot be modified.).
				}
			}
		}

		public void UpdateFromMenuItems(MenuItemList inMenuItems, bool inIsFullUpdate)
		{
			// The list is compared by reference. With the same list and inIsFullUpdate false,
			// nothing is rebuilt even if the list's contents have changed.
			if (menuItems == inMenuItems && !inIsFullUpdate)
				return;

			// Layout stays suspended while the items are cleared and inserted, and
			// ResumeLayout(true) then lays the strip out once at the end.
			this.SuspendLayout();
			Clear();

			// Stored even when it is null, in which case the strip stays empty.
			menuItems = inMenuItems;

			if (menuItems != null)
				InsertMenuItems(0, menuItems);

			this.ResumeLayout(true);
		}

		internal void InsertMenuItems(int inIndex, MenuItemList inMenuItems)
		{
			// The index moves forward only for items that were actually inserted. Menu items that
			// are not Available, or that create no tool strip item, leave no gap, and the order of
			// the list is kept.
			int index = inIndex;

			// Suspensions nest. Called from UpdateFromMenuItems, the inner ResumeLayout leaves the
			// layout to the outer ResumeLayout(true).
			this.SuspendLayout();

			foreach (Menus.MenuItem menuItem in inMenuItems)
			{
				if (!menuItem.Available)
					continue;

				ToolStripItem item = menuItem.CreateItemForToolStrip(ImageScalingSize);

				if (item != null)
				{
					Items.Insert(index, item);
					++index;
				}
			}

			this.ResumeLayout();
		}

		internal int SearchInsertionIndex(Point inPosition)
		{
			// One pass over Items in order. before becomes the last item lying wholly before the
			// point, at the item under the point, and after the first later item that GetNextItem
			// reports as following at or before. Horizontal example: A spans x 0 to 20 and B spans
			// x 20 to 40. At x 25, A becomes before and B becomes at; 25 is less than B's midpoint
			// 30, so the result is index 1. At x 35 the result is 2.
			ToolStripItem before = null;
			ToolStripItem at = null;
			ToolStripItem after = null;

			foreach (ToolStripItem item in Items)
			{
				if (Orientation == Orientation.Horizontal)
				{
					if (inPosition.X > item.Bounds.Right)
					{
						before = item;
						continue;
					}

					if (inPosition.X >= item.Bounds.Left && inPosition.X <= item.Bounds.Right)
					{
						at = item;
						continue;
					}

					if (inPosition.X < item.Bounds.Left)
					{
						if (at != null)
						{
							if (item != GetNextItem(at, ArrowDirection.Right))
								continue;

							after = item;
							break;
						}

						if (before != null)
						{
							if (item != GetNextItem(before, ArrowDirection.Right))
								continue;

							after = item;
							break;
						}

						after = item;
						break;
					}
				}
				else
				{
					if (inPosition.Y > item.Bounds.Bottom)
					{
						before = item;
						continue;
					}

					if (inPosition.Y >= item.Bounds.Top && inPosition.Y <= item.Bounds.Bottom)
					{
						at = item;
						continue;
					}

					if (inPosition.Y < item.Bounds.Top)
					{
						if (at != null)
						{
							if (item != GetNextItem(at, ArrowDirection.Down))
								continue;

							after = item;
							break;
						}

						if (before != null)
						{
							if (item != GetNextItem(before, ArrowDirection.Down))
								continue;

							after = item;
							break;
						}

						after = item;
						break;
					}
				}
			}

			// A drop is refused with -1 when the point is on a sub-context-menu item, directly
			// before one, or just past one with no item under the point.
			bool isBeforeItemASubContextMenu = (before is IToolStripItem) && (((IToolStripItem)before).MenuItem is SubContextMenuItem);
			bool isAtItemASubContextMenu = (at is IToolStripItem) && (((IToolStripItem)at).MenuItem is SubContextMenuItem);
			bool isAfterItemASubContextMenu = (after is IToolStripItem) && (((IToolStripItem)after).MenuItem is SubContextMenuItem);

			if ((isBeforeItemASubContextMenu && at == null) || isAtItemASubContextMenu || isAfterItemASubContextMenu)
				return -1;

			// After a sub-context-menu item, the drop always goes behind the item under the point,
			// whichever half of that item the point is in.
			if (isBeforeItemASubContextMenu && at != null)
			{
				return Items.IndexOf(at) + 1;
			}

			if (at != null)
			{
				if (Orientation == Orientation.Horizontal)
				{
					if (inPosition.X < at.Bounds.Left + at.Width / 2)
						return Items.IndexOf(at);
				}
				else
				{
					if (inPosition.Y < at.Bounds.Top + at.Height / 2)
						return Items.IndexOf(at);
				}

				return Items.IndexOf(at) + 1;
			}

			if (at == null)
			{
				// When no item is under the point, the index goes right after the last item
				// passed. It is 0 when the point lies before every item or when Items is empty.
				if (before != null)
					return Items.IndexOf(before) + 1;

				return 0;
			}

			return -1;
		}

		/// <summary>
		/// The mark is a 4-pixel bar inset 3 pixels from the strip's edges, drawn as an I-beam: two
		/// center lines plus two-pixel caps at both ends.
		/// </summary>
		private void DrawInsertionMark(Graphics inGraphics)
		{
			if (!drawsInsertionMark)
				return;

			int index = insertionMarkIndex;
			Pen pen = Drawing.Pens.Blue;

			if (Orientation == Orientation.Horizontal)
			{
				// Example: with Height 30 the bar is x, 3, 4, 24. For index 1, where Items[1].Left
				// is 40, the bar sits just left of it at x 36.
				Rectangle rectangle = new Rectangle(0, 3, 4, Height - 6);

				if (index == 0 || Items.Count == 0)
				{

					rectangle.X = 0;
				}
				else if (index == Items.Count)
				{
					ToolStripItem item = Items[index - 1];
					Rectangle bounds = item.Bounds;
					rectangle.X = bounds.Right;
				}
				else if (index < Items.Count)
				{
					ToolStripItem item = Items[index];
					Rectangle bounds = item.Bounds;
					rectangle.X = bounds.Left - rectangle.Width;
				}
				else
				{
					// An index greater than Items.Count draws nothing and leaves
					// insertionMarkRectangle unchanged.
					return;
				}

				insertionMarkRectangle = rectangle;

				inGraphics.DrawLine(pen, rectangle.Left + 1, rectangle.Top, rectangle.Left + 1, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Left + 2, rectangle.Top, rectangle.Left + 2, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Top + 1, rectangle.Right - 1, rectangle.Top + 1);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 2, rectangle.Right - 1, rectangle.Bottom - 2);
			}
			else
			{
				// The vertical case mirrors the horizontal one: a bar 4 pixels tall, inset 3
				// pixels from the left and right edges, placed above the item at the index or
				// below the last item.
				Rectangle rectangle = new Rectangle(3, 0, Width - 6, 4);

				if (index == 0 || Items.Count == 0)
				{
					rectangle.Y = 0;
				}
				else if (index == Items.Count)
				{
					ToolStripItem item = Items[index - 1];
					Rectangle bounds = item.Bounds;
					rectangle.Y = bounds.Bottom;
				}
				else if (index < Items.Count)
				{
					ToolStripItem item = Items[index];
					Rectangle bounds = item.Bounds;
					rectangle.Y = bounds.Top - rectangle.Height;
				}
				else
				{
					return;
				}

				insertionMarkRectangle = rectangle;

				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Top + 1, rectangle.Right, rectangle.Top + 1);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Top + 2, rectangle.Right, rectangle.Top + 2);
				inGraphics.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Left, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Left + 1, rectangle.Top, rectangle.Left + 1, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				inGraphics.DrawLine(pen, rectangle.Right - 2, rectangle.Top, rectangle.Right - 2, rectangle.Bottom - 1);
			}

			return;
		}

		/// <summary>
		/// Tells whether the cursor is over the tool strip and returns its client position if so.
		/// </summary>
		/// <param name="outClientPosition"></param>
		/// <returns></returns>
		protected bool IsCursorOver(out Point outClientPosition)
		{
			// Cursor.Position is in screen coordinates, so it is converted before testing it
			// against the client rectangle.
			outClientPosition = PointToClient(Cursor.Position);
			return this.ClientRectangle.Contains(outClientPosition);
		}

		/// <summary>
		/// Returning false keeps the base class from scaling the items, and ScaleControl below
		/// scales only the strip's own bounds.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Location and size are both multiplied whatever specified says, and the results are
		/// truncated. For example, a factor of 1.5 turns a Width of 101 into 151.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Scales itself manually since items get larger spacings when it autoscales the Size property.
			Left = (int)(Left * factor.Width);
			Top = (int)(Top * factor.Height);
			Width = (int)(Width * factor.Width);
			Height = (int)(Height * factor.Height);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal virtual bool IsCustomizable
		{
			get
			{
				return isCustomizable;
			}
			set
			{
				isCustomizable = value;
			}
		}

		/// <summary>
		/// Only stored and returned here; nothing in this class reads it.
		/// </summary>
		private bool isCustomizable = true;

		/// <summary>
		/// Called when the background has to be painted.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}

		/// <summary>
		/// Called when the tool strip is painted.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Draws possible insertion mark on top.
			if (insertionMarkIndex != -1)
				DrawInsertionMark(e.Graphics);
		}

		/// <summary>
		/// Called when the tool strip is disposed.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Clear();//fix the DEP1450 , clear item first to make sure all the items were dispose, then dispose the tool strip

				// The overflow drop-down is disposed explicitly and then, where the runtime allows
				// it, detached from the overflow button.
				if (OverflowButton != null && OverflowButton.DropDown != null)
				{
					OverflowButton.DropDown.Dispose();
					// Mono's setter refuses null (it gives the new drop-down its owner): there the disposed one stays.
					if (Type.GetType("Mono.Runtime") == null)
						OverflowButton.DropDown = null;
				}

				// When SX.GC checking is on, the strip is passed to CheckIfObjectIsCollected as
				// part of disposal.
				if (SX.GC.IsCheckingOn)
					SX.GC.CheckIfObjectIsCollected(this);
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Called when the visibility has changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Starts at the enum's default value.
		/// </summary>
		private AutoUpdateMode updateAutoMode;

		/// <summary>
		/// Enables or disables the drawing of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoUpdateMode AutoUpdateMode
		{
			get { return updateAutoMode; }
			set
			{
				if (updateAutoMode == value)
					return;

				updateAutoMode = value;

				// Any mode other than NoAutoUpdate registers the strip with ApplicationUpdater, so
				// switching between two such modes calls AddToolStrip again.
				if (updateAutoMode != AutoUpdateMode.NoAutoUpdate)
				{
					ApplicationUpdater.AddToolStrip(this);
				}
				else
				{
					ApplicationUpdater.RemoveToolStrip(this);
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Mouse-move messages are dropped when Handle no longer names a window, so the base
			// handler does not process them.
			if (m.Msg == (int)Msgs.WM_MOUSEMOVE && !User32.IsWindow(Handle))
				return;

			base.WndProc(ref m);

			// After the base handling, MA_ACTIVATEANDEAT is turned into MA_ACTIVATE, so the click
			// that activates the window also reaches the strip's items instead of being discarded.
			if (m.Msg == (int)Msgs.WM_MOUSEACTIVATE)
				if (m.Result == (IntPtr)(int)MouseActivate.MA_ACTIVATEANDEAT) m.Result = (IntPtr)(int)MouseActivate.MA_ACTIVATE;
		}

		public void SetToolStripItemLocation(ToolStripItem item, Point location)
		{
			// Makes the protected SetItemLocation of the base tool strip available to callers
			// outside the class.
			SetItemLocation(item, location);
		}
	}
}
