namespace ZalsaNia.Kernel.WX.Controls
{
	#region Using directives

	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	using ZalsaNia.Kernel.WX.Commands;
	using ZalsaNia.Kernel.WX.Dialogs;
	using ZalsaNia.Kernel.WX.Documents;
	using ZalsaNia.Kernel.WX.DragDrop;
	using ZalsaNia.Kernel.WX.Drawing;
	using ZalsaNia.Kernel.WX.EnhancedContainers;
	using static ZalsaNia.Kernel.WX.Resources;

	using DpiHelper = ZalsaNia.Kernel.SX.Drawing.DpiHelper;
	using ResourceDictionary = ZalsaNia.Kernel.SX.ResourceDictionary;
	using ToolStrip = ZalsaNia.Kernel.WX.ToolStrips.ToolStrip;

	#endregion

	/// <summary>
	/// Pane title control.
	/// </summary>
	[ToolboxBitmap(typeof(Label))]
	[ToolboxItem(true)]
	[DefaultProperty("Text")]
	[DebuggerDisplayAttribute("Text = {Text}")]
	public class PaneTitle : UserControl, IPresettableControl, IControl, IContextMenuControl, ITemplatableControl, IValueProviderEditingControl
	{
		#region Location/Size Members

		const int DragWidth = 15;
		/// <summary>
		/// The image moves down by this scaled pixel when a check box is shown, and the control
		/// grows by the same amount.
		/// </summary>
		static int ImageCheckOffset = DpiHelper.MultiplyByScaleFactor(1);

		#endregion

		#region General Members

		/// <summary>
		/// Gets the default pane header color.
		/// </summary>
		internal static Color TopColor { get { return SX.Drawing.Color.Lighten(Colors.TitleTopColor, 30); } }

		/// <summary>
		/// Gets the default pane header color.
		/// </summary>
		internal static Color BottomColor { get { return Colors.TitleBottomColor; } }

		#endregion

		#region Image Members

		static Font boldFont;
		bool usesIconImageSize;
		const int differenceBetweenBgAndImageSize = 0;
		static Region relativeImageRegion;
		static GraphicsPath imagePath;
		static Bitmap backgroundDpiBitmap;
		static Bitmap backgroundDpiHighlightedBitmap;
		static int backgroundDpiImageSize;
		int horizontalMargin = 0;

		/// <summary>
		/// Gets the default image size.
		/// </summary>
		public static Size DefaultImageSize
		{
			get
			{
				if (defaultDpiImageSize == Size.Empty)
				{
					// The value is computed once and cached, with Size.Empty as the "not yet
					// computed" marker. It is never smaller than DefaultIconImageSize.
					defaultDpiImageSize = DpiHelper.GetScaledBitmapSize(new Size(24, 24));
					if (defaultDpiImageSize.Width < DefaultIconImageSize.Width)
						defaultDpiImageSize = DefaultIconImageSize;
				}
				return defaultDpiImageSize;

			}
		}
		static Size defaultDpiImageSize = Size.Empty;

		static Bitmap backgroundIconBitmap;
		static Bitmap backgroundIconHighlightedBitmap;
		static int backgroundIconImageSize;

		/// <summary>
		/// Gets the default icon image size.
		/// </summary>
		public static Size DefaultIconImageSize
		{
			get
			{
				if (defaultIconImageSize == Size.Empty)
					defaultIconImageSize = ToolStrip.DefaultImageSize;
				return defaultIconImageSize;
			}
		}
		static Size defaultIconImageSize = Size.Empty;

		#endregion

		static PaneTitle()
		{
			boldFont = new Font(Application.Font, FontStyle.Bold);

			int height = DefaultImageSize.Width;
			// With differenceBetweenBgAndImageSize at 0, the background is 1.5 times a 24, 36 or
			// 48 bucket. Image widths below 32 give 36 px, widths below 48 give 54 px, and 48 or
			// more give 72 px.
			if (height < 32)
				backgroundDpiImageSize = (int)((24 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			else if (height < 48)
				backgroundDpiImageSize = (int)((36 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			else
				backgroundDpiImageSize = (int)((48 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			Size size = new Size(backgroundDpiImageSize, backgroundDpiImageSize);

			if (Application.IsUsingDarkTheme)
			{
				backgroundDpiBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Dark.ico", size).ToBitmap();
				backgroundDpiHighlightedBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Highlighted.Dark.ico", size).ToBitmap();
			}
			else
			{
				backgroundDpiBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.ico", size).ToBitmap();
				backgroundDpiHighlightedBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Highlighted.ico", size).ToBitmap();
			}

			// The same bucketing is applied to the toolbar icon size, giving the background used
			// when UsesIconImageSize is true.
			height = ToolStrip.DefaultImageSize.Width;
			if (height < 32)
				backgroundIconImageSize = (int)((24 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			else if (height < 48)
				backgroundIconImageSize = (int)((36 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			else
				backgroundIconImageSize = (int)((48 + (2 * differenceBetweenBgAndImageSize)) * 1.5);
			size = new Size(backgroundIconImageSize, backgroundIconImageSize);

			if (Application.IsUsingDarkTheme)
			{
				backgroundIconBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Dark.ico", size).ToBitmap();
				backgroundIconHighlightedBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Highlighted.Dark.ico", size).ToBitmap();
			}
			else
			{
				backgroundIconBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.ico", size).ToBitmap();
				backgroundIconHighlightedBitmap = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Background.Highlighted.ico", size).ToBitmap();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PaneTitle"/> class.
		/// </summary>
		public PaneTitle()
		{
			base.AllowDrop = true;
			SetStyle(ControlStyles.Selectable, false);
			// Titles without an image are two pixels taller than the bold font. This height is
			// also the height of the title band.
			defaultHeight = boldFont.Height + 2;
			titlePoints = new Point[7];
			Image = null;
			base.Cursor = Cursors.Default;
		}

		void UpdateHeight()
		{
			if (usesIconImageSize)
				UpdateHeightIcon();
			else
				UpdateHeightDpi();
		}

		void UpdateHeightDpi()
		{
			// Separators collapse to zero height, and OnPaint draws nothing for them.
			if (IsSeparator)
				Height = 0;
			else if (Image != null && !isShownInContextMenu)
				Height = backgroundDpiImageSize + (IsCheckable ? ImageCheckOffset : 0);
			else
				Height = defaultHeight;
		}

		void UpdateHeightIcon()
		{
			if (IsSeparator)
				Height = 0;
			else if (Image != null && !isShownInContextMenu)
				Height = backgroundIconImageSize + (IsCheckable ? ImageCheckOffset : 0);
			else
				Height = defaultHeight;
		}

		void UpdateTitlePoints()
		{
			titleRectangle = ClientRectangle;
			// The title band is defaultHeight tall and centred vertically. With Height 36 and
			// defaultHeight 18, it starts at Y = 9. A horizontal margin trims the band on both
			// sides.
			titleRectangle.Offset(horizontalMargin, (Height - defaultHeight) / 2);
			if (horizontalMargin > 0)
				titleRectangle.Width -= horizontalMargin * 2;

			// When an image and a check box are both shown, the band moves down by
			// ImageCheckOffset to match the image.
			if (IsCheckable && Image != null)
				// Move title down
				titleRectangle.Offset(0, ImageCheckOffset);
			titleRectangle.Height = defaultHeight;

			// These seven points form a closed outline with 3 px chamfered top corners. The last
			// point repeats the first. Paint fills and outlines it, and UpdateRegion turns a
			// shifted copy into the hit region.
			titlePoints = new Point[]
				{
					new Point(titleRectangle.Left, titleRectangle.Bottom),
					new Point(titleRectangle.Right - 1, titleRectangle.Bottom),
					new Point(titleRectangle.Right - 1, titleRectangle.Top + 3),
					new Point(titleRectangle.Right - 4, titleRectangle.Top),
					new Point(titleRectangle.Left + 3, titleRectangle.Top),
					new Point(titleRectangle.Left, titleRectangle.Top + 3),
					new Point(titleRectangle.Left, titleRectangle.Bottom)
				};
		}

		void UpdateRegion()
		{
			// Without a handle no region is set. OnParentChanged and OnSizeChanged recompute it
			// later.
			if (!IsHandleCreated)
				return;
			if (IsSeparator || isShownInContextMenu)
			{
				Region = null;
				return;
			}
			// The control's Region is the union of the image shape, the check box, the visible
			// error icon and, when shown, the title band. Any area outside it is neither painted
			// nor hit-tested by this control.
			Region newRegion = new Region();
			newRegion.MakeEmpty();

			if (Image != null)
			{
				if (imageRegion == null)
				{
					// relativeImageRegion and imagePath are static and are computed from the first
					// image that reaches this point. Every instance reuses that shape and
					// translates its own clone.
					if (relativeImageRegion == null)
						relativeImageRegion = SX.Drawing.Bitmap.GetBitmapRegion(image as Bitmap, out imagePath);
					imageRegion = relativeImageRegion.Clone();
					// The clone is cached per instance. IsCheckable resets it to null because the
					// image offset depends on the check box.
					imageRegion.Translate(0, IsCheckable ? ImageCheckOffset : 0);
				}
				newRegion.Union(imageRegion);
			}

			if (IsCheckable)
				newRegion.Union(new Rectangle(checkBoxLocation.X, checkBoxLocation.Y, checkBoxSize.Width, checkBoxSize.Height));

			if (errorStateIcon != null && !IsExpanded && Enabled && IsShown)
				newRegion.Union(errorStateIconRegion);

			DialogPane dialogPane = Dialog as DialogPane;
			// The title band is shown when the pane is not floating on a document, when expanded,
			// or when there is no image. Paint uses the same condition, so the region and the
			// drawing stay in step.
			if ((dialogPane != null && !dialogPane.IsShownOnDocument) || (IsExpanded || Image == null))
			{
				UpdateTitlePoints();
				using (GraphicsPath titlePath = new GraphicsPath())
				{
					Point[] workPoints = (Point[])titlePoints.Clone();

					// The right and bottom points are pushed out by 1 px so the region covers the
					// outline that DrawPolygon paints on those edges.
					workPoints[0].Offset(0, +1);
					workPoints[1].Offset(+1, +1);
					workPoints[2].Offset(+1, +0);
					workPoints[3].Offset(+1, +0);
					workPoints[6].Offset(+0, +1);

					titlePath.AddLines(workPoints);

					using (Region region = new Region(titlePath))
						newRegion.Union(region);
				}
			}
			// The old region is disposed only after the new one is assigned, so the control never
			// points at a disposed region.
			Region oldRegion = Region;
			Region = newRegion;
			if (oldRegion != null)
				oldRegion.Dispose();
		}

		void UpdateCursor()
		{
			Rectangle clientRectangle = RectangleToScreen(ClientRectangle);
			if (!clientRectangle.Contains(Cursor.Position) || GetCheckableRectangle().Contains(Cursor.Position) || isShownInContextMenu)
				Cursor = Cursors.Default;
			else
				Cursor = Cursors.Hand;
		}

		void UpdateCheckDraw()
		{
			CheckBoxState newCheckDrawState;
			Rectangle checkableRectangle = GetCheckableRectangle();
			bool overCheckableRectangle = checkableRectangle.Contains(Cursor.Position);

			switch (checkstate)
			{
				case CheckState.Checked:
					if (Enabled)
						newCheckDrawState = overCheckableRectangle ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal;
					else
						newCheckDrawState = CheckBoxState.CheckedDisabled;
					break;
				case CheckState.Indeterminate:
					if (Enabled)
						newCheckDrawState = overCheckableRectangle ? CheckBoxState.MixedHot : CheckBoxState.MixedNormal;
					else
						newCheckDrawState = CheckBoxState.MixedDisabled;
					break;
				case CheckState.Unchecked:
					if (Enabled)
						newCheckDrawState = overCheckableRectangle ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal;
					else
						newCheckDrawState = CheckBoxState.UncheckedDisabled;
					break;
				default:
					newCheckDrawState = CheckBoxState.UncheckedNormal;
					break;
			}
			if (newCheckDrawState != checkDrawState)
			{
				checkDrawState = newCheckDrawState;
				Invalidate(new Rectangle(checkBoxLocation, checkBoxSize));
			}
		}

		void SetText(string inText)
		{
			base.Text = inText;
		}

		void SetImage(Image inImage)
		{
			if (usesIconImageSize)
				SetImageIcon(inImage);
			else
				SetImageDpi(inImage);
		}

		void SetImageDpi(Image inImage)
		{
			// The gap centres the image on its background. A 36 px background with a 24 px image
			// gives 36/2 - 24/2 = 6 px on each side.
			int gap = backgroundDpiImageSize / 2 - (DefaultImageSize.Width) / 2;

			// Draw background + image
			image = new Bitmap(backgroundDpiImageSize, backgroundDpiImageSize);
			using (Graphics g = Graphics.FromImage(image))
			{
				// Both composite bitmaps are built at the same size as the background. The plain
				// one is painted normally and the highlighted one when IsHighlighted is true.
				Bitmap realImage = new Bitmap(inImage, DefaultImageSize);
				g.DrawImage(backgroundDpiBitmap, new Point(0, 0));
				g.DrawImage(realImage, new Point(gap, gap));
				realImage.Dispose();
			}

			// Draw highlighted background + image
			highlightedImage = new Bitmap(backgroundDpiImageSize, backgroundDpiImageSize);
			using (Graphics g = Graphics.FromImage(highlightedImage))
			{
				Bitmap realImage = new Bitmap(inImage, DefaultImageSize);
				g.DrawImage(backgroundDpiHighlightedBitmap, new Point(0, 0));
				g.DrawImage(realImage, new Point(gap, gap));
				realImage.Dispose();
			}

			// The check box sits just right of the image, at the top. The image itself is drawn
			// ImageCheckOffset lower.
			if (IsCheckable)
				checkBoxLocation = new Point(DefaultImageSize.Width + 1, 0);

			UpdateHeight();
		}

		void SetImageIcon(Image inImage)
		{
			int gap = backgroundIconImageSize / 2 - (DefaultIconImageSize.Width) / 2;

			// Draw background + image
			image = new Bitmap(backgroundIconImageSize, backgroundIconImageSize);
			using (Graphics g = Graphics.FromImage(image))
			{
				g.CompositingQuality = CompositingQuality.HighQuality;
				g.SmoothingMode = SmoothingMode.None;
				Bitmap realImage = new Bitmap(inImage, DefaultIconImageSize);
				g.DrawImage(backgroundIconBitmap, new Point(0, 0));
				g.DrawImage(realImage, new Point(gap, gap));
				realImage.Dispose();
			}

			// Draw highlighted background + image
			highlightedImage = new Bitmap(backgroundIconImageSize, backgroundIconImageSize);
			using (Graphics g = Graphics.FromImage(highlightedImage))
			{
				g.CompositingQuality = CompositingQuality.HighQuality;
				g.SmoothingMode = SmoothingMode.None;
				Bitmap realImage = new Bitmap(inImage, DefaultIconImageSize);
				g.DrawImage(backgroundIconHighlightedBitmap, new Point(0, 0));
				g.DrawImage(realImage, new Point(gap, gap));
				realImage.Dispose();
			}

			if (IsCheckable)
				checkBoxLocation = new Point(DefaultIconImageSize.Width + 1, 0);

			UpdateHeight();
		}

		internal void SetErrorState(ErrorState inErrorState)
		{
			// Setting the same state again does nothing, so the icon and region are only rebuilt
			// on a real change.
			if (errorState == inErrorState)
				return;

			errorState = inErrorState;

			// The error overlay is 16 px, 24 px when images are 32 px, and 32 px when images are
			// 48 px. Other image widths keep 16.
			int iconInOverlaySize = 16;
			if (DefaultImageSize.Width == 32)
				iconInOverlaySize = 24;
			else if (DefaultImageSize.Width == 48)
				iconInOverlaySize = 32;

			switch (errorState)
			{
				case ErrorState.Empty:
					errorStateIcon = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Required.ico", new Size(iconInOverlaySize, iconInOverlaySize));
					break;
				case ErrorState.Error:
					errorStateIcon = CurrentErrorControlManager.GetErrorProviderIcon(new Size(iconInOverlaySize, iconInOverlaySize));
					break;
				default:
					errorStateIcon = null;
					break;
			}

			if (errorStateIcon != null)
			{
				// With an image, the overlay sits at the bottom-right of the background, reaching
				// 3 px past its right edge. It is lowered by ImageCheckOffset when checked.
				// Without an image, it follows the check box or sits at (2,2).
				if (Image != null)
					if (!usesIconImageSize)
						errorStateIconLocation = new Point
							(
								backgroundDpiImageSize - errorStateIcon.Width + 3,
								Checked ? ImageCheckOffset + backgroundDpiImageSize - errorStateIcon.Height : backgroundDpiImageSize - errorStateIcon.Height
							);
					else
						errorStateIconLocation = new Point
							(
								backgroundIconImageSize - errorStateIcon.Width + 3,
								Checked ? ImageCheckOffset + backgroundIconImageSize - errorStateIcon.Height : backgroundIconImageSize - errorStateIcon.Height
							);
				else
					errorStateIconLocation = new Point
					(
						isCheckable ? checkBoxLocation.X + checkBoxSize.Width + 3 : 2,
						2
					);

				using (Bitmap bitmap = errorStateIcon.ToBitmap())
				{
					GraphicsPath path;
					// The icon's opaque shape becomes a region, so the error icon can be added to
					// the control Region.
					errorStateIconRegion = SX.Drawing.Bitmap.GetBitmapRegion(bitmap, out path);
				}
				errorStateIconRegion.Translate(errorStateIconLocation.X, errorStateIconLocation.Y);
			}

			// While expanded, the error icon is neither drawn nor part of the region. Collapsing
			// later rebuilds the region through the IsExpanded setter.
			if (IsExpanded)
				return;

			UpdateRegion();

			if (Dialog is DialogPane)
				((DialogPane)Dialog).UpdateRegion();
			Invalidate();
		}

		#region System.Windows.Forms.Control Adaptations

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// Gets or sets whether the control accepts dropped data.
		/// </summary>
		[DefaultValue(true)]
		public new bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		/// <summary>
		/// Handler of <see cref="Control.OnCreateControl"/>, it updates the height and the check box size.
		/// </summary>
		protected override void OnCreateControl()
		{
			// The height is set before the base creation so the client rectangle used next is
			// already final.
			UpdateHeight();
			base.OnCreateControl();
			titleRectangle = ClientRectangle;

			using (Graphics g = CreateGraphics())
			{
				// The check box size comes from the current visual style, measured once when the
				// control is created.
				Size currentCheckBoxSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
				checkBoxSize = new Size(currentCheckBoxSize.Width, currentCheckBoxSize.Height);
			}
		}

		/// <summary>
		/// Disposes <c>this</c> control and releases all object related to it.
		/// </summary>
		/// <param name="disposing">Whether managed resources are released.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (image != null)
					image.Dispose();
				if (highlightedImage != null)
					highlightedImage.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Handles the <see cref="Control.OnParentChanged"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			UpdateRegion();
		}

		/// <summary>
		/// Handles the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Zero height means a separator, so nothing is painted.
			if (Height == 0)
				return;

			if (!Tools.CanDrawControl(this))
				return;

			// While painting is locked, the control invalidates itself again so the paint is
			// retried later instead of being lost.
			if (ZalsaNia.Kernel.SX.UI.Application.IsPaintingLocked)
			{
				Invalidate();
				return;
			}

			if (!IsDesigned)
			{
				IPaneLayoutControl paneLayoutControl = Parent as IPaneLayoutControl;
				// Painting is skipped while the parent layout is being rebuilt, because positions
				// are not final yet.
				if (paneLayoutControl != null && paneLayoutControl.ManagesLayout && paneLayoutControl.IsUpdatingLayout)
					return;
			}

			// In a context menu, the title is a plain gradient rectangle with an optional check
			// box, and never shows an image or an error icon.
			if (isShownInContextMenu)
			{
				Rectangle rectangle = DisplayRectangle;
				rectangle.Width--;
				rectangle.Height--;

				using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, TopColor, BottomColor, LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(brush, rectangle);
				}
				e.Graphics.DrawRectangle(Renderer.TitleBorderPen, rectangle);

				if (IsCheckable)
				{
					e.Graphics.FillRectangle(Renderer.DialogBackBrush, new Rectangle(checkBoxLocation, checkBoxSize));
					Tools.DrawCheckBox(e.Graphics, checkBoxLocation, checkDrawState);
				}
			}
			else
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(DisplayRectangle, TopColor, BottomColor, LinearGradientMode.Vertical))
				{
					DialogPane dialogPane = Dialog as DialogPane;
					if ((dialogPane != null && !dialogPane.IsShownOnDocument) || (IsExpanded || Image == null))
					{
						UpdateTitlePoints();
						e.Graphics.FillPolygon(brush, titlePoints);
						e.Graphics.DrawPolygon(Renderer.TitleBorderPen, titlePoints);
					}
				}

				if (Image != null)
				{
					// The highlighted composite replaces the normal one while IsHighlighted is
					// true.
					Image image = IsHighlighted ? highlightedImage : this.image;
					if (Enabled)
					{
						using (Pen pen = new Pen(Colors.TitleBorderColor, 2f))
							e.Graphics.DrawPolygon(pen, imagePath.PathPoints);

						e.Graphics.DrawImage(
							image, 0,
							IsCheckable ? ImageCheckOffset : 0,
							image.Width,
							image.Height);
					}
					else
					{
						ControlPaint.DrawImageDisabled(e.Graphics,
							image, 0,
							IsCheckable ? ImageCheckOffset : 0,
							Color.Transparent);
					}
				}

				if (IsCheckable)
				{
					// The scale is the mean DPI over 96. For example, 144 DPI gives 1.5. A
					// 2560x1440 working area then counts as 1706x960, below 1920x1080, so the
					// spaced layout is used.
					double dpi = (DpiHelper.DeviceDpiX + DpiHelper.DeviceDpiY) / 2.0;
					double factor = dpi / 96.0;

					// The checkboxes are painted correctly at 100%... However, when using higher DPI, they're too close to each other
					// We increase the space between them at the cost of showing it again when resolution is >=1920x1080.
					var workingArea = SystemInformation.WorkingArea;
					if (factor > 1 && (workingArea.Width / factor < 1920 || workingArea.Height / factor < 1080))
					{
						int borderX = checkBoxLocation.X + DpiHelper.MultiplyByScaleFactor(1);
						int borderY = checkBoxLocation.Y + DpiHelper.MultiplyByScaleFactor(1);
						int borderWidth = checkBoxSize.Width - 1;
						int borderHeight = checkBoxSize.Height - 1;

						// Background
						e.Graphics.FillRectangle(Renderer.DialogBackBrush, new Rectangle(new Point(borderX, borderY), new Size(borderWidth, borderHeight)));

						// Centering the checkbox since it's going to be bigger than the border around it
						borderX += (borderWidth - checkBoxSize.Width) / 2;
						borderY += (borderHeight - checkBoxSize.Height) / 2;

						// Checkbox
						Tools.DrawCheckBox(e.Graphics, new Point(borderX, borderY), checkDrawState);
					}
					else
					{
						// Background
						e.Graphics.FillRectangle(Renderer.DialogBackBrush, new Rectangle(new Point(checkBoxLocation.X + DpiHelper.MultiplyByScaleFactor(1), checkBoxLocation.Y + DpiHelper.MultiplyByScaleFactor(1)),
																						 new Size(checkBoxSize.Width - 1, checkBoxSize.Height - 1)));

						// Checkbox
						Tools.DrawCheckBox(e.Graphics, new Point(checkBoxLocation.X - DpiHelper.MultiplyByScaleFactor(1), checkBoxLocation.Y - DpiHelper.MultiplyByScaleFactor(1)), checkDrawState);
					}
				}

				if (errorStateIcon != null && !IsExpanded && Enabled && IsShown)
					e.Graphics.DrawIcon(errorStateIcon, errorStateIconLocation.X, errorStateIconLocation.Y);
			}

			// Texte à afficher
			Size size = e.Graphics.MeasureString(Text, boldFont).ToSize();
			// The text is centred vertically in the title band, plus 1 px.
			int top = titleRectangle.Top + (titleRectangle.Height - size.Height) / 2 + 1;

			int left;
			// The text starts after whichever is furthest right: the image background, the check
			// box, or the error icon. Otherwise it starts 3 px inside the margin.
			if (Image != null && !isShownInContextMenu)
			{
				if (!usesIconImageSize)
					left = backgroundDpiImageSize;
				else
					left = backgroundIconImageSize;
				if (IsCheckable)
					left = System.Math.Max(left, checkBoxLocation.X + checkBoxSize.Width);
			}
			else if (errorStateIcon != null && !IsExpanded && Enabled && IsShown)
				left = errorStateIconLocation.X + errorStateIcon.Width;
			else if (IsCheckable)
				left = checkBoxLocation.X + checkBoxSize.Width;
			else
				left = horizontalMargin + 3;
			// The text is trimmed to fit, leaving 2 px at the right edge.
			int width = Width - left - 2;
			string trimmedText = Tools.TrimText(e.Graphics, boldFont, Text, width);

			using (SolidBrush brush = new SolidBrush(Colors.TitleTextColor))
				e.Graphics.DrawString(trimmedText, boldFont, brush, left, top);

			// Paint subscribers are raised after the control's own drawing, so they draw on top.
			RaisePaintEvent(this, e);
		}

		/// <summary>
		/// Handles the <see cref="Control.PaintBackground"/> event.
		/// </summary>
		/// <param name="pevent">Event information.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Do not paint the background here to avoid flickering.
		}

		/// <summary>
		/// Handler of <see cref="Control.OnSizeChanged"/> that updates the region and repaints the control.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateRegion();
			Invalidate();
		}

		/// <summary>
		/// Handles the <see cref="Control.OnClick"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnClick(EventArgs e)
		{
			// The base Click is deferred to ManageClick, which decides whether it is raised at
			// all.
			ManageClick(delegate { base.OnClick(e); });
		}

		/// <summary>
		/// Handles the <see cref="Control.OnDoubleClick"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			ManageClick(delegate { base.OnDoubleClick(e); });
		}

		void ManageClick(Action inBaseHandler)
		{
			Point position = Cursor.Position;
			if (Dialog != null)
			{
				Command command = Dialog.Command;
				if (command != null)
				{
					int index = command.Dialogs.IndexOf(Dialog);
					if (index != -1)
					{
						// The click is ignored entirely while any dialog after this one in the
						// same command is not yet post-initialized.
						for (int i = index + 1; i < command.Dialogs.Count; i++)
						{
							if (!command.Dialogs[i].IsPostInitialized)
								return;
						}
					}
				}
			}

			// Clicks on the check box do not raise the base Click or DoubleClick events. Only
			// clicks on the rest of the title do.
			bool checkableRectangleClick = IsCheckable && GetCheckableRectangle().Contains(position);
			if (!checkableRectangleClick)
				inBaseHandler();

			// A click acts only if it ends inside a 30x30 square centred on the cursor, extending
			// DragWidth (15 px) each way. The press position must lie in that square. A press at
			// (100,100) released at (120,100) still counts as a click. Released at (116,100) or
			// farther, it counts as a move.
			Rectangle dragRectangle = new Rectangle(position.X - DragWidth, position.Y - DragWidth, DragWidth * 2, DragWidth * 2);
			if (!dragRectangle.Contains(mouseDownPosition))
				return;

			if (IsCheckable)
			{
				if (checkableRectangleClick)
				{
					if (threeState)
					{
						// The three-state cycle is Unchecked, then Checked, then Indeterminate,
						// then Unchecked again.
						switch (CheckState)
						{
							case CheckState.Unchecked:
								CheckState = CheckState.Checked;
								break;
							case CheckState.Checked:
								CheckState = CheckState.Indeterminate;
								break;
							case CheckState.Indeterminate:
								CheckState = CheckState.Unchecked;
								break;
						}
					}
					else
						Checked = !Checked;
				}
				else
				{
					// Clicking an expanded checkable title collapses it without changing its check
					// state.
					if (IsExpanded)
						IsExpanded = false;
					else
					{
						// A collapsed, checkable title expands on click only when it is checked,
						// or when it is indeterminate and DoesIndeterminateExpand is true.
						// Otherwise it gets checked. When DoesCheckExpand is true, the CheckState
						// setter then expands it.
						if (CheckState == CheckState.Checked || (CheckState == CheckState.Indeterminate && DoesIndeterminateExpand))
							IsExpanded = true;
						else if (DoesExpandCheck)
							Checked = true;
					}
				}
			}
			else
				IsExpanded = !IsExpanded;
		}

		/// <summary>
		/// Raises the <see cref="PaneTitle.CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			// Handlers run before any context menu is closed and before any resulting expansion.
			if (CheckedChanged != null)
				CheckedChanged(this, e);

			// A check change closes the context menu that shows this title, if there is one.
			Tools.CloseContextMenuControl(this);

			SX.Diagnostics.Trace.WriteTimeAndLine(Tools.GetNameForTrace(this) + " CheckedChanged: " + Checked.ToString());
		}

		/// <summary>
		/// Raises the <see cref="PaneTitle.IsExpandedChanged"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected virtual void OnIsExpandedChanged(EventArgs e)
		{
			if (IsExpandedChanged != null)
				IsExpandedChanged(this, e);
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseEnter"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (IsCheckable)
				UpdateCheckDraw();
			UpdateCursor();
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (IsCheckable)
				UpdateCheckDraw();
			UpdateCursor();
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Listens only while the base mouse-down handlers run. If one of them shows a message
			// box, the press has been consumed, so no drag is started and no press position is
			// recorded.
			MessageBox.MessageBoxShowing += new EventHandler(MessageBox_MessageBoxShowing);
			base.OnMouseDown(e);
			MessageBox.MessageBoxShowing -= new EventHandler(MessageBox_MessageBoxShowing);

			if (messageBoxShown)
			{
				messageBoxShown = false;
				return;
			}

			if (IsDesigned)
				return;

			mouseDownPosition = Cursor.Position;

			DialogPane dialogPane = Dialog as DialogPane;
			if (dialogPane != null && dialogPane.IsShownOnDocument)
			{
				if (dialogPane.DialogPaneContainer != null)
				{
					isDragging = true;
					lastCursorPosition = Cursor.Position;
					containerPosition = dialogPane.DialogPaneContainer.Location;
				}
			}
		}

		void MessageBox_MessageBoxShowing(object sender, EventArgs e)
		{
			messageBoxShown = true;
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (IsDesigned)
				return;

			isDragging = false;
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (IsCheckable)
				UpdateCheckDraw();
			UpdateCursor();

			if (isDragging)
			{
				// The floating pane does not move until the cursor leaves the 30x30 square around
				// the press point. Small jitters while clicking therefore never move it.
				Rectangle rectangle = new Rectangle(Cursor.Position.X - DragWidth, Cursor.Position.Y - DragWidth, DragWidth * 2, DragWidth * 2);
				if (rectangle.Contains(mouseDownPosition))
					return;
				// Skips the move when the cursor has not moved since the last update.
				if (lastCursorPosition == Cursor.Position)
					return;

				DialogPane dialogPane = Dialog as DialogPane;
				if (dialogPane == null)
					return;
				// Dragging only applies when the pane sits in a DialogPaneContainer that is itself
				// a child of a DocumentWindow.
				DialogPaneContainer container = dialogPane.Parent as DialogPaneContainer;
				if (container == null)
					return;
				DocumentWindow documentWindow = container.Parent as DocumentWindow;
				if (documentWindow == null)
					return;

				// The new location is the container location at press time plus the total cursor
				// movement since the press. For example, start (200,50) and cursor moved by
				// (+30,-10) give (230,40).
				Point newLocation = new Point(containerPosition.X + Cursor.Position.X - mouseDownPosition.X, containerPosition.Y + Cursor.Position.Y - mouseDownPosition.Y);

				// Landing within 20 px of the top-left corner snaps the container to (2,2).
				// Otherwise each coordinate is fitted so the container stays at least 2 px from
				// the top-left corner and 60 px (X) or 65 px (Y) from the parent's right and
				// bottom edges.
				Rectangle topLeftCorner = new Rectangle(0, 0, 20, 20);
				if (topLeftCorner.Contains(newLocation))
					newLocation = new Point(2, 2);
				else
				{
					newLocation.X = SX.Math.Fit(2, container.Parent.Width - 60, newLocation.X);
					newLocation.Y = SX.Math.Fit(2, container.Parent.Height - 65, newLocation.Y);
				}

				container.Location = newLocation;
				lastCursorPosition = Cursor.Position;
			}
		}

		/// <summary>
		/// Handles the <see cref="Control.EnabledChanged"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			UpdateCheckDraw();
			UpdateRegion();
		}

		/// <summary>
		/// Handles the <see cref="Control.DragLeave"/> event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			DragManager.NotifyDragLeave(this, e);
		}

		/// <summary>
		/// Handles the <see cref="Control.DragEnter"/> event.
		/// </summary>
		/// <param name="drgevent">Drag event information.</param>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			DragManager.NotifyDragEnter(this, drgevent);
		}

		/// <summary>
		/// Handles the <see cref="Control.DragOver"/> event.
		/// </summary>
		/// <param name="drgevent">Drag event information.</param>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			DragManager.NotifyDragOver(this, drgevent);
		}

		/// <summary>
		/// Handles the <see cref="Control.DragDrop"/> event.
		/// </summary>
		/// <param name="drgevent">Drag event information.</param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			DragManager.NotifyDragDrop(this, drgevent);
		}

		/// <summary>
		/// Handles the <see cref="Control.QueryContinueDrag"/> event.
		/// </summary>
		/// <param name="qcdevent">Drag event information.</param>
		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);
			DragManager.NotifyQueryContinueDrag(this, qcdevent);
		}
		#endregion

		/// <summary>
		/// Prevents from scaling the pane title!
		/// </summary>
		/// <param name="factor">Factor.</param>
		/// <param name="specified">Specified.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
		}

		/// <summary>
		/// Gets a value indicating whether to scale child controls.
		/// </summary>
		/// <returns>true to scale child controls; otherwise, false.</returns>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the rectangle for children or an empty rectangle is there are no children controls
		/// </summary>
		public Rectangle GetChildrenRectangle()
		{
			if (!(Parent is IPaneLayoutControl))
				throw new Exception("Parent must be a IPaneLayoutControl.");

			if (!IsDesigned && !IsExpanded)
				throw new Exception("Children controls are collapsed.");

			Control parent = Parent;
			int firstIndex = parent.Controls.IndexOf(this);
			int lastIndex = firstIndex + 1;

			// The children are the siblings after this title, up to the next shown PaneTitle.
			// Trailing hidden controls are excluded. With none, an empty rectangle at the title's
			// bottom-left is returned.
			if (lastIndex == parent.Controls.Count)
				return new Rectangle(Left, Bottom, 0, 0);

			while (lastIndex < parent.Controls.Count)
			{
				// Every sibling scanned must implement IControl, or this throws.
				IControl shownControl = parent.Controls[lastIndex] as IControl;
				if (shownControl == null)
					throw new Exception("Control must be a IControl.");

				if (shownControl.IsShown && shownControl is PaneTitle)
					break;
				lastIndex++;
			}

			while (!((IControl)parent.Controls[lastIndex - 1]).IsShown)
				lastIndex--;

			if (lastIndex - 1 == firstIndex)
				return new Rectangle(Left, Bottom, 0, 0);

			// The area ends 4 px below the last shown child and starts at the bottom of the title
			// band.
			int h = parent.Controls[lastIndex - 1].Bottom + 4;

			int top = Top + titleRectangle.Bottom;
			return new Rectangle(Left, top, Width, h - top);
		}

		Rectangle GetCheckableRectangle()
		{
			Rectangle checkableRectangle;
			if (IsCheckable)
			{
				// Without an image, the whole left strip, as tall as the control and as wide as
				// the check box, toggles the check. With an image, only the glyph does.
				if (Image != null)
					checkableRectangle = new Rectangle(checkBoxLocation, checkBoxSize);
				else
					checkableRectangle = new Rectangle(new Point(0, 0), new Size(checkBoxSize.Width, Height));
			}
			else
				checkableRectangle = new Rectangle();
			// The rectangle is returned in screen coordinates so it can be compared with
			// Cursor.Position. When not checkable, it is empty and contains nothing.
			return RectangleToScreen(checkableRectangle);
		}

		/// <summary>
		/// Enumeration of pane title types.
		/// </summary>
		public enum PaneTitleType : byte
		{
			/// <summary>
			/// Advanced options type
			/// </summary>
			AdvancedOptions = 1,
			/// <summary>
			/// Custom type
			/// </summary>
			Custom = 2,
			/// <summary>
			/// Options type
			/// </summary>
			Options = 3
		}

		/// <summary>
		/// Occurs when <see cref="PaneTitle.Checked"/> property has changed
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the Checked property has changed.")]
		public event EventHandler CheckedChanged;

		/// <summary>
		/// Occurs when <see cref="PaneTitle.IsExpanded"/> property has changed
		/// </summary>
		[Category("ZalsaNia"), Description("This event is raised when the IsExpanded property has changed.")]
		public event EventHandler IsExpandedChanged;

		#region IPresettableControl Members

		bool presetsValue = true;
		/// <summary>
		/// Gets/sets whether the value is automatically preset with the last edited value.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the value is automatically preset with the last edited value.")]
		[DefaultValue(true)]
		public bool PresetsValue
		{
			get { return presetsValue; }
			set { presetsValue = value; }
		}

		bool doesCheckExpand = true;
		bool doesIndeterminateExpand = true;
		bool doesExpandCheck = true;

		/// <summary>
		/// Gets the preset value type.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type PresetValueType
		{
			get { return typeof(string); }
		}

		/// <summary>
		/// Gets the current presettable value. This method must return nonnull data.
		/// </summary>
		/// <returns>The current presettable value.</returns>
		public object GetPresetValue()
		{
			// Produces "IsExpanded;Checked" from Boolean.ToString, for example "True;False".
			// SetPresetValue parses this format by its prefix and suffix.
			return IsExpanded.ToString() + ";" + Checked.ToString();
		}

		/// <summary>
		/// Tries to set the given value.
		/// </summary>
		/// <param name="inValue">The value to preset the control.</param>
		/// <returns>True if the value has been set, false if not.</returns>
		public bool SetPresetValue(object inValue)
		{
			// The preset has the form "IsExpanded;Checked", for example "True;False". The first
			// part is matched with StartsWith and the second with EndsWith, so any value that is
			// not a string throws an InvalidCastException. Expansion is applied before the check.
			// When DoesCheckExpand is true, setting Checked can override the restored expansion.
			IsExpanded = ((string)inValue).StartsWith("True");
			Checked = ((string)inValue).EndsWith("True");
			return true;
		}

		#endregion

		#region IValueProviderEditingControl Members

		/// <summary>
		/// Gets the editing value type.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type EditingValueType
		{
			get { return typeof(bool); }
		}
		#endregion

		#region IEditingControl Members

		/// <summary>
		/// Gets or sets the editing value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingValue
		{
			get
			{
				return Checked;
			}
			set
			{
				// Values that are not bool are ignored silently.
				if (!(value is bool))
					return;
				Checked = (bool)value;
			}
		}
		#endregion

		#region Members

		int defaultHeight = 18;
		bool isExpandable = true;
		bool isExpanded;
		bool isCheckable;
		bool threeState;
		CheckState checkstate;
		bool isHighlighted;
		Image image;
		Image highlightedImage;
		Region imageRegion;
		CheckBoxState checkDrawState;
		Point checkBoxLocation;
		Size checkBoxSize;
		Point[] titlePoints;
		Rectangle titleRectangle;
		PaneTitleType type = PaneTitleType.Custom;
		ErrorState errorState = ErrorState.None;
		Icon errorStateIcon;
		Point errorStateIconLocation;
		Region errorStateIconRegion;
		bool isSeparator;
		bool isInContextMenu;

		bool isShownInContextMenu;
		Control templateControl;
		bool isDragging;
		Point lastCursorPosition;
		Point mouseDownPosition;
		Point containerPosition;
		bool messageBoxShown;

		#endregion

		/// <summary>
		/// Gets/sets the text.
		/// </summary>
		[Category("ZalsaNia"), Description("Gets or sets the text."), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Localizable(true)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				// Only Custom titles accept text from outside. The Type setter writes through
				// SetText to bypass this rule.
				if (Type != PaneTitleType.Custom)
					return;
				SetText(value);
			}
		}

		/// <summary>
		/// Gets/sets the tooltip text.
		/// </summary>
		public override string ToolTipText
		{
			get { return base.ToolTipText; }
			set
			{
				if (Type != PaneTitleType.Custom)
					return;
				base.ToolTipText = value;
			}
		}

		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get { return image; }
			set
			{
				// Null and the current image are ignored, so an image can never be cleared once
				// set.
				if (ReferenceEquals(value, image) || value == null)
					return;

				// The design surface may still change the image of a non-Custom title.
				if (Type != PaneTitleType.Custom && !IsDesigned)
					throw new System.Exception("Image cannot be changed if this.Type isn't PaneTitleType.Custom.");

				SetImage(value);
			}
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		[Category("ZalsaNia"), Description("Gets or sets the type of pane title."), DefaultValue(PaneTitleType.Custom)]
		public PaneTitleType Type
		{
			get { return type; }
			set
			{
				if (type == value)
					return;

				type = value;
				// Switching to Custom keeps the text and image already set.
				switch (type)
				{
					case PaneTitleType.AdvancedOptions:
						if (IsDesigned)
							SetText("Advanced Options");
						else
						{
							SetText(Resources.Manager.GetString("Advanced Options"));
							// At run time, the tooltip repeats the localized title text.
							base.ToolTipText = Text;
						}
						Bitmap bmp = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Advanced.ico", DefaultImageSize).ToBitmap();
						SetImage(bmp);
						break;

					case PaneTitleType.Options:
						if (IsDesigned)
							SetText("Options");
						else
						{
							SetText(Resources.Manager.GetString("Options"));
							base.ToolTipText = Text;
						}
						bmp = ResourceDictionary.GetIconWithExtension(typeof(PaneTitle), "Advanced.ico", DefaultImageSize).ToBitmap();
						SetImage(bmp);
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the pane title is expandable.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsExpandable
		{
			get { return isExpandable; }
			set { isExpandable = value; }
		}

		/// <summary>
		/// Gets or sets whether the pane title is expanded.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the pane title is expanded."), DefaultValue(false)]
		public virtual bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				// A non-expandable title ignores every expansion change, including those triggered
				// by checking.
				if (!isExpandable)
					return;

				if (isExpanded == value)
					return;
				isExpanded = value;
				// The region is rebuilt first, because the title band and error icon depend on the
				// expanded state.
				UpdateRegion();

				IPaneLayoutControl paneLayoutControl = Parent as IPaneLayoutControl;
				if (paneLayoutControl != null && paneLayoutControl.ManagesLayout)
					paneLayoutControl.InvalidateLayout();

				DialogPane dialogPane = Dialog as DialogPane;
				// A newly expanded pane inside a container is scrolled so the title and its
				// children are visible.
				if (dialogPane != null && dialogPane.DialogPaneContainer != null && IsExpanded)
				{
					Rectangle childrenRectangle = GetChildrenRectangle();
					dialogPane.DialogPaneContainer.EnsureAreaIsVisible(Top, childrenRectangle.Bottom);
				}

				OnIsExpandedChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets whether the pane title is checkable.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the pane title is checkable."), DefaultValue(false)]
		public virtual bool IsCheckable
		{
			get { return isCheckable; }
			set
			{
				// Only Custom titles can become checkable.
				if (type != PaneTitleType.Custom)
					return;

				isCheckable = value;
				if (Image != null && !isShownInContextMenu)
				{
					// With an image, the check box sits right of the image and the cached image
					// region is dropped, since its offset changes. Without one, the check box sits
					// at (5,2) in the band.
					checkBoxLocation = new Point(DefaultImageSize.Width + 1, 0);
					imageRegion = null;
				}
				else
					checkBoxLocation = new Point(5, 2);
				UpdateRegion();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the pane title is checked.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the pane title is checked."), DefaultValue(false)]
		public bool Checked
		{
			get
			{
				// A title that is not checkable always reports false, whatever check state it
				// holds.
				return IsCheckable && checkstate != CheckState.Unchecked;
			}
			set
			{
				// Setting Checked false also clears an indeterminate state.
				CheckState = value ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Gets or sets the check state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CheckState CheckState
		{
			get
			{
				return checkstate;
			}
			set
			{
				// Order matters. The glyph is redrawn, then CheckedChanged is raised, and only
				// then is the expansion updated.
				if (checkstate == value)
					return;
				checkstate = value;
				UpdateCheckDraw();
				OnCheckedChanged(EventArgs.Empty);

				if (DoesCheckExpand)
					IsExpanded = (value == CheckState.Checked || (DoesIndeterminateExpand && value == CheckState.Indeterminate));

			}
		}

		/// <summary>
		/// Gets or sets if the check box will allow three check states rather than two.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the check box will allow three check states rather than two."), DefaultValue(false)]
		public bool ThreeState
		{
			get { return threeState; }
			set { threeState = value; }
		}

		/// <summary>
		/// Gets or sets whether the pane title is automatically expanded or collapsed when the checked state changes.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the pane title is automatically expanded or collapsed when the checked state changes."), DefaultValue(true)]
		public bool DoesCheckExpand
		{
			// A title that is not checkable always reports true here, whatever was assigned. The
			// same holds for the two flags below.
			get { return IsCheckable ? doesCheckExpand : true; }
			set { doesCheckExpand = value; }
		}

		/// <summary>
		/// Gets or sets whether the pane title is automatically expanded or collapsed when the checked state becomes indeterminate.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the pane title is automatically expanded or collapsed when the checked state becomes indeterminate."), DefaultValue(true)]
		public bool DoesIndeterminateExpand
		{
			get { return IsCheckable ? doesIndeterminateExpand : true; }
			set { doesIndeterminateExpand = value; }
		}

		/// <summary>
		/// Gets or sets whether when the pane title becomes checked when expanded.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether when the pane title becomes checked when expanded."), DefaultValue(true)]
		public bool DoesExpandCheck
		{
			get { return IsCheckable ? doesExpandCheck : true; }
			set { doesExpandCheck = value; }
		}

		/// <summary>
		/// Gets or sets the error state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ErrorState ErrorState
		{
			get { return errorState; }
			set
			{
				DialogPane dialogPane = Dialog as DialogPane;
				if (dialogPane != null && dialogPane.ManagesCurrentErrorControls)
					throw new System.Exception("You must override DialogPane.ManagesCurrentErrorControls to false in order to assign ErrorState by yourself.");
				SetErrorState(value);
			}
		}

		#region IPaneTitleInternals Members
		/// <summary>
		/// Gets or sets whether this instance is a separator.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsSeparator
		{
			get { return isSeparator; }
			set
			{
				if (isSeparator == value)
					return;

				isSeparator = value;
				// A separator's height drops to 0, and it is restored from the image or font when
				// it stops being one.
				UpdateHeight();
				if (isSeparator)
					titleRectangle = ClientRectangle;
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets whether the title is highlighted.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHighlighted
		{
			get { return isHighlighted; }
			set
			{
				if (isHighlighted == value)
					return;

				isHighlighted = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether to use the icon image size.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UsesIconImageSize
		{
			get { return usesIconImageSize; }
			set { usesIconImageSize = value; }
		}

		/// <summary>
		/// Gets or sets the left/right horizontal margin.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HorizontalMargin
		{
			get { return horizontalMargin; }
			set { horizontalMargin = value; }
		}

		#region IContextMenuControl Members
		/// <summary>
		/// Gets or sets whether the control will be shown in the current context menu.
		/// </summary>
		[Category("ZalsaNia"), Description("Tells or sets whether the control will be shown in the current context menu."), DefaultValue(false)]
		public bool IsInContextMenu
		{
			get { return isInContextMenu; }
			set { isInContextMenu = value; }
		}

		bool IContextMenuControl.IsShownInContextMenu
		{
			get { return isShownInContextMenu; }
			set { isShownInContextMenu = value; }
		}
		#endregion

		#region ITemplatableControl Members
		/// <summary>
		/// Gets the template control from which this instance has been created or null if none.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.Control TemplateControl
		{
			get { return templateControl; }
		}

		/// <summary>
		/// Initializes the control from the given templatable container.
		/// </summary>
		/// <param name="inTemplateControl">The templatable container from which to initialize the container.</param>
		public virtual void InitializeFromTemplate(System.Windows.Forms.Control inTemplateControl)
		{
			PaneTitle paneTitle = inTemplateControl as PaneTitle;
			if (paneTitle == null)
				throw new Exception("Template control must inherit from PaneTitle.");
			Type = paneTitle.Type;
			Text = paneTitle.Text;
			// The image is copied only for Custom titles. Other types already got theirs from the
			// Type setter.
			if (Type == PaneTitleType.Custom)
				Image = paneTitle.Image;
			// Expansion is copied before the check state, so with DoesCheckExpand the copied
			// Checked value decides the final expansion.
			IsExpanded = paneTitle.IsExpanded;
			IsCheckable = paneTitle.IsCheckable;
			Checked = paneTitle.Checked;
			DoesCheckExpand = paneTitle.DoesCheckExpand;
			DoesIndeterminateExpand = paneTitle.DoesIndeterminateExpand;
			DoesExpandCheck = paneTitle.DoesExpandCheck;

			if (isShownInContextMenu)
				MinimumSize = new Size(150, defaultHeight);

			templateControl = paneTitle;
		}
		#endregion
	}
}
