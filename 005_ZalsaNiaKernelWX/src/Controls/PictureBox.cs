/*
 * A WinForms picture box that switches among a normal image, a hover ("hot") image and a greyed
 * copy built on demand. It can make the colour of the top-left pixel transparent, and it can scale
 * the image to cover the whole control, cropping the overflow. The Image setter is the central
 * path: ImageIndex, ImageKey, ImageList, ShowsHotImage, mouse enter and leave, enable changes and
 * handle creation all assign through it. That setter records the image assigned while enabled and
 * drops the cached grey copy. Visibility is driven by IsShown instead of Visible, and the tool tip
 * object is created only when there is text to show.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.WX;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides a PictureBox control.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.PictureBox))]
	public class PictureBox : System.Windows.Forms.PictureBox, IControl
	{
		#region Fields

		/// <summary>
		/// Backing field for IsShown; it starts false, so the constructor's assignment of true
		/// passes the equality check in the setter.
		/// </summary>
		private bool isShown;
		private PaneTitle paneTitle;

		/// <summary>
		/// enabledImage is the processed image last assigned while Enabled; disabledImage caches a
		/// grey copy of it and is cleared whenever enabledImage changes; enabledHotImage is the
		/// hover image as given.
		/// </summary>
		private Image enabledHotImage;
		private Image enabledImage;
		private Image disabledImage;

		/// <summary>
		/// hasHotImage turns hover swapping on; showsHotImage records whether the hover image is
		/// currently displayed.
		/// </summary>
		private bool hasHotImage;
		private bool showsHotImage;

		private string toolTipText = string.Empty;

		/// <summary>
		/// -1 and an empty key mean no selection; the ImageList setter tests for exactly these
		/// values.
		/// </summary>
		private int imageIndex;
		private string imageKey;
		private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// Protected so derived controls can read it; the constructor sets it to true, matching the
		/// DefaultValue.
		/// </summary>
		protected bool usesTransparency;

		/// <summary>
		/// Created on first use, by ToolTipText or OnMouseEnter, and disposed in Dispose.
		/// </summary>
		private ToolTip toolTip;

		/// <summary>
		/// When true, OnPaint draws the image itself instead of using the base layout.
		/// </summary>
		private bool fitsImageToControl;

		#endregion Fields

		#region Constructors

		public PictureBox ()
		{
			// Since isShown starts false, this sets base.Visible and raises IsShownChanged, which
			// has no subscribers yet.
			this.IsShown = true;

			this.usesTransparency = true;

			this.imageIndex = -1;
			this.imageKey = "";
		}

		#endregion Constructors

		#region Properties

		[Category ("ZalsaNia")]
		[Description ("Gets or sets the tool tip text.")]
		[DefaultValue ("")]
		[Localizable(true)]
		public string ToolTipText
		{
			get { return this.toolTipText; }
			// Acts only when the text changes. Null or empty text clears every tool tip
			// registration. Other text is registered at once only if the cursor is over the
			// control; otherwise OnMouseEnter registers it on the next hover.
			set
			{
				if (!string.Equals (this.toolTipText, value))
				{
					this.toolTipText = value;

					if (string.IsNullOrEmpty (this.toolTipText))
					{
						if (toolTip != null)
							toolTip.RemoveAll ();
					}
					else
					{
						// Cursor.Position is in screen coordinates, so it is converted before
						// testing it against ClientRectangle.
						Point mousePos = this.PointToClient (Cursor.Position);

						if (this.ClientRectangle.Contains (mousePos))
						{
							if (toolTip == null)
								toolTip = new ToolTip ();
							toolTip.SetToolTip (this, this.ToolTipText);
						}
					}
				}
			}
		}

		[Category ("ZalsaNia")]
		[DefaultValue (false)]
		public bool HasHotImage
		{
			get { return this.hasHotImage; }
			set { this.hasHotImage = value; }
		}

		[Category ("ZalsaNia")]
		[DefaultValue (null)]
		public Image HotImage
		{
			get { return this.enabledHotImage; }
			set { this.enabledHotImage = value; }
		}

		[Category ("ZalsaNia")]
		[DefaultValue (false)]
		public bool ShowsHotImage
		{
			get { return this.showsHotImage; }
			// Before the handle exists, or while disabled, only the flag is stored.
			// OnCreateControl and OnEnabledChanged pick the displayed image later.
			set
			{
				this.showsHotImage = value;

				if (this.Created && this.Enabled)
				{
					if (this.showsHotImage)
						this.Image = this.enabledHotImage;
					else
						this.Image = this.enabledImage;
				}
			}
		}

		[Category ("ZalsaNia")]
		[Description ("Tells or sets whether the image is fitted to the control bounds.")]
		[DefaultValue (false)]
		public bool FitsImageToControl
		{
			get { return fitsImageToControl; }
			set { fitsImageToControl = value; }
		}

		// Localization
		[Localizable (false)]
		public new int TabIndex
		{
			// These redeclarations only attach Localizable(false) for resource serialization; each
			// one forwards to the base member.
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		// Localization
		[Localizable (false)]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		// Localization
		[Localizable (false)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		// Localization
		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}

		// Localization
		[Localizable (false)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		// Localization
		[Localizable (false)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			// Sealed and always false, so keyboard focus cues are never drawn, and derived classes
			// cannot turn them back on.
			get { return false; }
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Obsolete ("Visible property cannot be used, use IsShown.", true)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public new bool Visible
		{
			// Obsolete with error=true, so code using this member does not compile; show and hide
			// the control through IsShown.
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Obsolete ("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public new event EventHandler VisibleChanged;

		protected override void OnVisibleChanged(EventArgs e)
		{
			// If any handler is attached to the hidden event, every visibility change throws
			// before the base handling runs.
			if (VisibleChanged != null)
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			base.OnVisibleChanged(e);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription 
		{
			// This and the members below are hidden from the property grid and from designer
			// serialization; each one forwards to base.
			get { return base.AccessibleDescription;}
			set { base.AccessibleDescription = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName 
		{
			get { return base.AccessibleName;}
			set { base.AccessibleName = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole 
		{
			get { return base.AccessibleRole;}
			set { base.AccessibleRole = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize 
		{
			get { return base.AutoSize;}
			set { base.AutoSize = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor 
		{
			get { return base.BackColor;}
			set { base.BackColor = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage 
		{
			get {
				return base.BackgroundImage;
			}

			set {
				base.BackgroundImage = value;
			} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation 
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value;} 
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public override ContextMenuStrip ContextMenuStrip 
		{
			get { return base.ContextMenuStrip; }
			set { base.ContextMenuStrip = value;} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor 
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode 
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft 
		{
			get { return base.RightToLeft; }
			set { base.RightToLeft = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag 
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor 
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}

		[Category ("ZalsaNia")]
		[Description ("Tells or sets whether to use or not the first pixel (0,0) as the transparency color of the bitmap.")]
		[DefaultValue (true)]
		public bool UsesTransparency
		{
			get { return this.usesTransparency; }
			// Only stores the flag; it takes effect on the next Image assignment, not on the image
			// already shown.
			set { this.usesTransparency = value; }
		}

		[Category ("ZalsaNia")]
		[Description ("Gets or sets the image index.")]
		[DefaultValue (-1)]
		public int ImageIndex
		{
			get { return this.imageIndex; }
			set
			{
				// The index is always stored. It is looked up only when a list is present, and the
				// list's indexer rejects values outside 0 to Count-1, including -1.
				this.imageIndex = value;

				if (this.imageList == null)
					return;

				this.Image = ImageList.Images [value];
			}
		}

		[Category ("ZalsaNia")]
		[Description ("Gets or sets the image key.")]
		[DefaultValue ("")]
		public string ImageKey
		{
			get { return this.imageKey; }
			set
			{
				// A key that is not in the list makes the collection return null, which clears the
				// image.
				this.imageKey = value;

				if (this.imageList == null)
					return;

				this.Image = ImageList.Images [value];
			}
		}

		[Category ("ZalsaNia")]
		[Description ("Gets or sets the image list.")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return this.imageList; }
			set
			{
				// The index is applied before the key, so when both are set the image found by the
				// key is the one that ends up shown.
				this.imageList = value;

				if (this.imageIndex >= 0)
					this.Image = ImageList.Images [this.imageIndex];

				if (!string.IsNullOrEmpty (this.imageKey))
					this.Image = ImageList.Images [this.imageKey];
			}
		}

		[Category ("ZalsaNia")]
		[Description ("Gets or sets the image.")]
		[DefaultValue(null)]
		public new Image Image
		{
			get { return base.Image; }
			set
			{
				// With transparency on, a new Bitmap copy is made and every pixel matching pixel
				// (0,0) becomes transparent. For example, an icon drawn on a white background
				// loses all of its white pixels, including any white inside the icon.
				base.Image = value;

				if (base.Image != null && this.UsesTransparency)
				{
					Bitmap bitmap = new Bitmap(base.Image);

					Color transparentColor = bitmap.GetPixel (0, 0);
					bitmap.MakeTransparent (transparentColor);

					base.Image = bitmap;
				}

				// Only assignments made while enabled replace enabledImage, so showing the grey
				// copy never overwrites it. With transparency on, each assignment produces a new
				// bitmap, so the comparison is true for every non-null image.
				if (this.Enabled && this.enabledImage != base.Image)
				{
					this.enabledImage = base.Image;

					// To create: see DisabledImage property.
					this.disabledImage = null;
				}
			}
		}

		protected Image DisabledImage
		{
			get
			{
				// Built lazily from enabledImage and cached until the Image setter clears it. If
				// creation throws, the exception is traced and null is returned. With no
				// enabledImage the result is also null.
				if (disabledImage == null && enabledImage != null)
				{
					try
					{
						disabledImage = ToolStripRenderer.CreateDisabledImage (enabledImage);
					}
					catch (Exception exc)
					{
						Trace.WriteTimeAndLine ("PictureBox.DisabledImage: " + exc.ToString ());
					}
				}

				return disabledImage;
			}
		}

		#endregion Properties

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The context menu strip and tool tip are disposed with the control and their
				// references cleared.
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				if (toolTip != null)
				{
					toolTip.RemoveAll ();
					toolTip.Dispose ();
					toolTip = null;
				}

				// When the kernel's GC checking is on, the control is passed to its collection
				// check after being disposed.
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected (this);
			}
			base.Dispose(disposing);
		}

		protected override void OnCreateControl()
		{
			// Runs once the handle exists and resyncs the state. With no image both caches are
			// cleared; otherwise the enabled or grey variant is reassigned to match Enabled.
			base.OnCreateControl();

			if (Image == null)
			{
				enabledImage = null;
				disabledImage = null;
			}
			else
			{
				if (Enabled)
					Image = enabledImage;
				else
					Image = DisabledImage;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// Swaps only when enabled, when hover images are turned on and when not already
			// swapped. The ShowsHotImage setter then assigns the hot image a second time, because
			// the control is created by this point.
			if (this.Enabled && this.HasHotImage && !this.ShowsHotImage)
			{
				Image = this.enabledHotImage;
				this.ShowsHotImage = true;
			}

			// Registered on every entry, because OnMouseLeave removes all tool tip registrations.
			if (!string.IsNullOrEmpty (ToolTipText))
				{
					if (toolTip == null)
						toolTip = new ToolTip ();

					toolTip.SetToolTip (this, this.ToolTipText);
				}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			// Assigns enabledImage through the Image setter; clearing ShowsHotImage then assigns
			// enabledImage once more.
			if (this.Enabled && this.HasHotImage && this.ShowsHotImage)
			{
				Image = enabledImage;
				this.ShowsHotImage = false;
			}

			if (toolTip != null)
				toolTip.RemoveAll ();
		}

		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (IsShownChanged != null)
				IsShownChanged (this, e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// Enabled already holds the new value. When disabling, the grey copy is shown and
			// enabledImage stays untouched. When enabling, reassigning enabledImage creates a
			// fresh transparent copy, which replaces enabledImage and clears the grey cache.
			if (this.Created)
			{
				if (Enabled)
					Image = enabledImage;
				else
					Image = DisabledImage;
			}

			base.OnEnabledChanged(e);
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			// Cover mode scales the image so it fills both dimensions, keeps its aspect ratio and
			// centres it, cropping the overflow. A null image is drawn as a WhiteSmoke fill
			// instead.
			if (this.FitsImageToControl)
			{
				if (this.Image == null)
					e.Graphics.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Brushes.WhiteSmoke, this.ClientRectangle);
				else
				{
					float imageRatio = (float)this.Image.Width / (float) this.Image.Height;
					float boxRatio = (float)this.Width / (float)this.Height;

					Rectangle displayBounds = new Rectangle();

					if (imageRatio > boxRatio)
					{
						// Wider image: a 200x100 image in a 100x100 box gives ratios of 2 and 1,
						// so Width = 100*2/1 = 200 and X = -(200-100)/2 = -50, which trims 50
						// pixels from each side.
						displayBounds.Width = (int)((float)this.Width * imageRatio / boxRatio);
						displayBounds.X = - (displayBounds.Width - this.Width) / 2;
						displayBounds.Y = 0;
						displayBounds.Height = this.Height;
					}
					else
					{
						displayBounds.X = 0;
						displayBounds.Width = this.Width;

						// Taller image: a 100x100 image in a 200x100 box gives ratios of 1 and 2,
						// so Height = 100*2/1 = 200 and Y = -50, which trims the top and bottom.
						displayBounds.Height = (int)((float)this.Height * boxRatio / imageRatio);
						displayBounds.Y = - (displayBounds.Height - this.Height) / 2;
					}

					e.Graphics.DrawImage(this.Image, displayBounds);
				}

				// base.OnPaint is skipped in this branch, so the Paint event is raised here for
				// subscribers.
				this.RaisePaintEvent(this, e);
			}
			else
				base.OnPaint (e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

			// The cover layout depends on the control size, so the whole control is repainted
			// after a resize.
			if (this.FitsImageToControl)
				this.Invalidate();
		}

		/// <summary>
		/// This event is raised when the IsShown property has changed. 
		/// </summary>
		[Category ("ZalsaNia")]
		[Description ("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		/// <summary>
		/// Tells or sets if the control is displayed. 
		/// </summary>
		[Category ("ZalsaNia")]
		[Description ("Tells or sets whether the control is displayed.")]
		[DefaultValue (true)]
		public bool IsShown
		{
			get { return isShown; }
			set
			{
				// Setting the same value again does nothing and raises no event.
				if (isShown == value)
					return;

				isShown = value;

				// In the designer only the flag is stored; the control stays visible there and no
				// event is raised.
				if (IsDesigned)
					return;

				base.Visible = value;
				OnIsShownChanged (EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			// Looked up through the parent chain on every read; the result is not cached.
			get { return Dialogs.Tools.SearchParentDialog (this); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				// True when the control's own DesignMode is set, or when Tools.IsDesigned reports
				// a designed control.
				if (this.DesignMode)
					return true;
				else
					return Tools.IsDesigned (this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			// Only stored here; nothing in this class reads it.
			get { return paneTitle; }
			set { paneTitle = value; }
		}

		#endregion Methods
	}
}
