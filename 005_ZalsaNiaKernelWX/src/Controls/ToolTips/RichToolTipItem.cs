/*
 * An abstract item of a rich tooltip, which gets its rectangle from a container through
 * UpdateBounds. Margins lie outside the border and padding lies between the border and the
 * content. GetMinSize adds both to the subclass's ContentSize, and the Content* properties
 * subtract them from the bounds. DrawItem fills the background, lets the subclass draw its
 * content, and then draws the chosen border style. The + operators gather items into a column
 * group.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	public abstract class RichToolTipItem : IDisposable
	{
		#region Constructors

		protected RichToolTipItem()
		{
		}

		/// <summary>
		/// If the left item is already a group, the text is appended to it and that same group is
		/// returned. Otherwise the item is wrapped in a new Columns group that takes over its
		/// parent. A null item or a null or empty text throws ArgumentNullException.
		/// </summary>
		public static RichToolTipItem operator + (RichToolTipItem inItem, string inText )
		{
			if(inItem == null || string.IsNullOrEmpty(inText) )
			{
				throw new ArgumentNullException();
			}

			RichToolTipGroupItem lGroupItem;

			if(inItem is RichToolTipGroupItem )
			{
				lGroupItem = (RichToolTipGroupItem)inItem;
			}
			else
			{
				lGroupItem = new RichToolTipGroupItem();
				lGroupItem.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
				lGroupItem.parent	= inItem.parent;
				lGroupItem += inItem;
			}

			lGroupItem += new RichToolTipTextItem(inText);
			return lGroupItem;
		}

		public static RichToolTipItem operator + (RichToolTipItem inItem, Image inImage )
		{
			RichToolTipGroupItem lGroupItem;

			if(inItem is RichToolTipGroupItem )
			{
				lGroupItem = (RichToolTipGroupItem)inItem;
			}
			else
			{
				lGroupItem = new RichToolTipGroupItem();
				lGroupItem.ItemsLayout = RichToolTipGroupItem.Layout.Columns;
				lGroupItem.parent	= inItem.parent;
				lGroupItem += inItem;
			}

			lGroupItem += new RichToolTipImageItem(inImage);
			return lGroupItem;
		}

		#endregion

		#region Public members

		public Color						TopColor
		{
			get;
			set;
		}

		public Color						BottomColor
		{
			get;
			set;
		}

		public ToolTipItemBorderStyle		BorderStyle
		{
			get;
			set;
		}

		public Rectangle					Bounds
		{
			get
			{
				return itemBounds;
			}
		}

		public Point						ContentLocation
		{
			get
			{
				// Content starts inside both margin and padding. With bounds X 10, left margin 2
				// and left padding 3, it starts at X 15.
				return new Point(itemBounds.X + Margins.Left + Padding.Left, itemBounds.Y + Margins.Top + Padding.Top);
			}
		}

		public int							ContentWidth
		{
			get
			{
				return Width - Margins.Horizontal - Padding.Horizontal;
			}
		}

		public int							ContentHeight
		{
			get
			{
				return Height - Margins.Vertical - Padding.Vertical;
			}
		}

		public Rectangle					ContentRectangle
		{
			get
			{
				return new Rectangle(ContentLocation, new Size(ContentWidth, ContentHeight));
			}
		}

		#endregion

		#region Protected members and properties

		protected IToolTipItemContainer		parent;
		protected Rectangle					itemBounds;

		protected Padding					margins = new Padding(0);
		protected Padding					padding = new Padding(0);
		#endregion

		#region Abstract members and properties

		public abstract bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// An internal abstract member cannot be overridden outside this assembly, so every
		/// concrete item type has to be declared in it.
		/// </summary>
		internal abstract void SealedInternal();

		#endregion

		#region Virtual members and properties

		protected virtual Point	BorderLocation
		{
			get
			{
				return new Point(itemBounds.X + margins.Left, itemBounds.Y + margins.Top);
			}
		}

		protected virtual Rectangle		BorderRectangle
		{
			get
			{
				// The border encloses everything inside the margins, padding included.
				return new Rectangle(BorderLocation, new Size(itemBounds.Width  - margins.Horizontal, itemBounds.Height - margins.Vertical));
			}
		}

		#endregion

		#region Public members

		public int Width
		{
			get
			{
				return itemBounds.Width;
			}
		}

		public int Height
		{
			get
			{
				return itemBounds.Height;
			}
		}

		public virtual Point Location
		{
			get
			{
				return itemBounds.Location;
			}
			set
			{
				itemBounds.Location = value;
			}
		}

		public Padding Margins
		{
			get
			{
				return margins;
			}
			set
			{
				margins = value;
			}
		}

		public Padding Padding
		{
			get
			{
				return padding;
			}
			set
			{
				padding = value;
			}
		}

		#endregion

		#region Protected members

		protected virtual Size ContentSize
		{
			get
			{
				return new Size(0, 0);
			}
		}

		#endregion

		#region Internal members

		internal IToolTipItemContainer Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		#endregion

		#region Unknown members

		/// <summary>
		/// Grows the first size to the larger width and the larger height: (10,5) with (4,8) gives
		/// (10,8).
		/// </summary>
		protected void UnionSize(ref Size ioSize1, Size inSize2)
		{
			if(inSize2.Width > ioSize1.Width)
			{
				ioSize1.Width = inSize2.Width;
			}

			if(inSize2.Height > ioSize1.Height)
			{
				ioSize1.Height = inSize2.Height;
			}
		}

		protected internal Size GetMinSize()
		{
			Size lContentSize = ContentSize;
			Size lSize	= new Size(Margins.Horizontal + Padding.Horizontal + lContentSize.Width, Margins.Vertical + Padding.Vertical + lContentSize.Height);

			return lSize;
		}

		protected internal virtual void UpdateBounds(Rectangle inBounds)
		{
			itemBounds = inBounds;
		}

		protected virtual void DrawItemContent(Graphics inGfx)
		{
		}

		internal void DrawItem(Graphics inGfx)
		{
			// An item that has not been given a size yet draws nothing at all, border included.
			if(Width == 0 || Height == 0)
			{
				return;
			}

			Rectangle lBorderRectangle = BorderRectangle;

			if(TopColor != Color.Empty)
			{
				Brush lFillBrush;

				// A vertical gradient is used only when BottomColor is set and differs from
				// TopColor; otherwise the fill is solid.
				if(BottomColor != Color.Empty && BottomColor != TopColor)
				{
					lFillBrush = new LinearGradientBrush(lBorderRectangle, TopColor, BottomColor, LinearGradientMode.Vertical);
				}
				else
				{
					lFillBrush = new SolidBrush(TopColor);
				}

				inGfx.FillRectangle(lFillBrush, lBorderRectangle);
				lFillBrush.Dispose();
			}

			DrawItemContent(inGfx);

			if(BorderStyle == ToolTipItemBorderStyle.None)
			{
				return;
			}

			using (Pen lBorderPen = new Pen(Color.Black))
			{
				DashStyle	lDashStyle				= DashStyle.Solid;
				int			lBorderWidth			= 1;

				int			lRectAdjustmentStart	= 0;
				// DrawRectangle covers width + 1 pixels, so shrinking by 1 keeps a one-pixel
				// border inside the rectangle. A 100×20 border is drawn as 0,0,99,19. Thick styles
				// use a 2-pixel pen, offset 1 and shrink 2.
				int			lRectAdjustmentLength	= 1;
				int			lInflateAdjustment		= 0;

				switch(BorderStyle)
				{
					case ToolTipItemBorderStyle.ThickSingle:
						lRectAdjustmentStart	= 1;
						lRectAdjustmentLength	= 2;
						lBorderWidth		= 2;
						break;

					case ToolTipItemBorderStyle.Double:
						lInflateAdjustment	= -2;
						break;

					case ToolTipItemBorderStyle.ThickDouble:
						lRectAdjustmentStart	= 1;
						lRectAdjustmentLength	= 2;
						lBorderWidth		= 2;
						lInflateAdjustment	= -3;
						break;

					case ToolTipItemBorderStyle.Dot:
						lDashStyle = DashStyle.Dot;
						break;

					case ToolTipItemBorderStyle.ThickDot:
						lDashStyle = DashStyle.Dot;
						lRectAdjustmentStart	= 1;
						lRectAdjustmentLength	= 2;
						lBorderWidth		= 2;
						break;

					case ToolTipItemBorderStyle.Dashed:
						lDashStyle = DashStyle.Dash;
						break;

					case ToolTipItemBorderStyle.ThickDashed:
						lDashStyle = DashStyle.Dash;
						lRectAdjustmentStart	= 1;
						lRectAdjustmentLength	= 2;
						lBorderWidth		= 2;
						break;
				}

				lBorderPen.Width		= lBorderWidth;
				lBorderPen.DashStyle	= lDashStyle;

				lBorderRectangle.Offset(lRectAdjustmentStart, lRectAdjustmentStart);
				lBorderRectangle.Width	-= lRectAdjustmentLength;
				lBorderRectangle.Height	-= lRectAdjustmentLength;

				inGfx.DrawRectangle(lBorderPen, lBorderRectangle);

				if(lInflateAdjustment != 0)
				{
					// Double styles draw a second rectangle inset by 2 on each side, or by 3 for
					// ThickDouble.
					lBorderRectangle.Inflate(lInflateAdjustment, lInflateAdjustment);
					inGfx.DrawRectangle(lBorderPen, lBorderRectangle);
				}
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Does nothing here; items that own GDI objects override it.
		/// </summary>
		public virtual void Dispose()
		{
		}
		#endregion
	}
}
