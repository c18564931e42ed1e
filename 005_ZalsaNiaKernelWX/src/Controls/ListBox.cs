using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A list box of the application: its font and colors follow the application theme, it tells which item is clicked or double-clicked; it is shown or hidden through <see cref="IsShown"/>.
	/// </summary>
	public class ListBox : System.Windows.Forms.ListBox, IControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;

		#endregion Fields

		#region Constructors

		public ListBox()
		{
			Font = Application.Font;
			BackColor = Colors.ControlEditBackgroundColor;
			ForeColor = Colors.DialogTextColor;
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = Math.Max(ItemHeight, 18);
			IsShown = true;
		}

		#endregion Constructors

		#region IControl

		/// <summary>
		/// Raised when <see cref="IsShown"/> has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		/// <summary>
		/// Tells or sets whether the control is displayed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control is displayed.")]
		[DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				if (isShown == value)
				{
					return;
				}
				isShown = value;
				if (IsDesigned)
				{
					return;
				}
				Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets whether the control is being designed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				return DesignMode || Tools.IsDesigned(this);
			}
		}

		/// <summary>
		/// Gets the dialog containing this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		/// <summary>
		/// The part of the title of the pane that corresponds to this control.
		/// </summary>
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
				paneTitle = value;
			}
		}

		/// <summary>
		/// Raises the <see cref="IsShownChanged"/> event.
		/// </summary>
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			IsShownChanged?.Invoke(this, e);
		}

		#endregion IControl

		#region Events

		/// <summary>
		/// Raised when an item is clicked.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when an item is clicked.")]
		public event IndexEventHandler ItemClick;

		/// <summary>
		/// Raised when an item is double-clicked.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when an item is double-clicked.")]
		public event IndexEventHandler ItemDoubleClick;

		/// <summary>
		/// Raised before an item is drawn: handlers give the image drawn before its text.
		/// </summary>
		[Category("ZalsaNia")]
		public event ImageItemEventHandler DrawingItemImage;

		#endregion Events

		#region Properties

		/// <summary>
		/// Tells or sets whether the list box takes part in the current error of its container.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(true)]
		public bool ManagesCurrentError { get; set; } = true;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Raises <see cref="DrawingItemImage"/>, where the image of an item is given.
		/// </summary>
		protected virtual void OnDrawingItemImage(ImageItemEventArgs e)
		{
			DrawingItemImage?.Invoke(this, e);
		}

		/// <summary>
		/// The text drawn for an item.
		/// </summary>
		protected virtual string GetItemText(int inItemIndex)
		{
			return GetItemText(Items[inItemIndex]);
		}

		/// <summary>
		/// Draws an item: its image, if one is given, then its text.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				base.OnDrawItem(e);
				return;
			}
			e.DrawBackground();
			ImageItemEventArgs lArgs = new ImageItemEventArgs(e.Index, Items[e.Index]);
			OnDrawingItemImage(lArgs);
			int lLeft = e.Bounds.Left + 2;
			if (lArgs.Image != null)
			{
				e.Graphics.DrawImage(lArgs.Image, lLeft, e.Bounds.Top + (e.Bounds.Height - lArgs.Image.Height) / 2, lArgs.Image.Width, lArgs.Image.Height);
				lLeft += lArgs.Image.Width + 4;
			}
			bool lIsSelected = (e.State & DrawItemState.Selected) != 0;
			TextRenderer.DrawText(e.Graphics, GetItemText(e.Index), Font, new System.Drawing.Rectangle(lLeft, e.Bounds.Top, Math.Max(0, e.Bounds.Right - lLeft), e.Bounds.Height), lIsSelected ? System.Drawing.SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			int lIndex = IndexFromPoint(e.Location);
			if (lIndex != NoMatches)
			{
				ItemClick?.Invoke(this, new IndexEventArgs(lIndex));
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int lIndex = IndexFromPoint(e.Location);
			if (lIndex != NoMatches)
			{
				ItemDoubleClick?.Invoke(this, new IndexEventArgs(lIndex));
			}
		}

		#endregion Methods
	}
}
