using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using ZalsaNia.Kernel.SX.Drawing;

using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.Controls
{
	//===============================================================================================
	[ToolboxBitmap(typeof(System.Windows.Forms.GroupBox))]
	public class GroupBox : System.Windows.Forms.GroupBox,
													IKeyForHelpControl,
													IControl
	{
		private Image image = null;
		private bool drawsBoldText = false;
		private bool hasCheckBox = false;
		private bool doesCheckBoxPresetsValue = true;
		private bool doesCheckBoxAutoChecks = false;
		/// <summary>
		/// Not null exactly while hasCheckBox is true, because the HasCheckBox setter keeps the two
		/// in step. Members that touch it test one or the other first.
		/// </summary>
		private CheckBox checkBox = null;
		/// <summary>
		/// Starts false so that the constructor's IsShown = true passes the equality check and
		/// applies base.Visible.
		/// </summary>
		private bool isShown = false;
		private PaneTitle paneTitle;
		private string controlKeyForHelp = null;

		//-----------------------------------------------------------------------------------------------
		public static Size DefaultImageSize
		{
			get
			{
				// Calculate the size only once, because the primary screen is never same for 2 project
				// instantiations (only one project can be opened at the same time).
				if (defaultImageSize.IsEmpty)
					defaultImageSize = DpiHelper.GetScaledBitmapSize(new Size(16, 16));
				// The static cache is filled on first access. Size.Empty marks it as not yet
				// computed.
				return defaultImageSize;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public static void DrawGroupBox(System.Drawing.Graphics inGraphics,
																		Rectangle inRectangle,
																		string inText,
																		Font inFont,
																		Image inImage,
																		GroupBoxState inGroupBoxState,
																		bool inHasCheckBox)
		{
			//Don't draw when zero size
			if (inRectangle.Width == 0 || inRectangle.Height == 0)
				return;

			Rectangle rectangle = inRectangle;
			SizeF measuredSize = inGraphics.MeasureString(inText, inFont);
			// The border's top line is drawn at half this height. Empty text falls back to 16.
			int textHeight = string.IsNullOrEmpty(inText) ? 16 : (int)Math.Round(measuredSize.Height);
			// Glyph width plus a 4 px gap, or 0 without a check box.
			int checkBoxSize = inHasCheckBox ? CheckBoxRenderer.GetGlyphSize(inGraphics, CheckBoxState.UncheckedNormal).Width + 4 : 0;
			// Width of the gap left in the top border line for the title. With a 13 px glyph, a 16
			// px image and 60 px of text it is (13 + 4) + (16 + 2) + (60 + 4) = 99, so the line
			// resumes at Left + 104. With empty text only the check box is counted, and the image
			// is left out.
			int titleSize = checkBoxSize + (string.IsNullOrEmpty(inText) ? 0 : (inImage == null ? 0 : DefaultImageSize.Width + 2) + (int)measuredSize.Width + 4);

			//Fill background
			inGraphics.FillRectangle(System.Drawing.Brushes.Transparent, rectangle);

			// The open polyline runs clockwise from the right end of the title gap around the
			// frame and stops at Left + 5, so the title area stays unframed. Each corner is cut by
			// a 2 px diagonal.
			System.Drawing.Point[] points = new System.Drawing.Point[10]
			{
				new System.Drawing.Point(rectangle.Left + 5 + titleSize, rectangle.Top + textHeight / 2),
				new System.Drawing.Point(rectangle.Right - 3, rectangle.Top + textHeight / 2),
				new System.Drawing.Point(rectangle.Right - 1, rectangle.Top + textHeight / 2 + 2),
				new System.Drawing.Point(rectangle.Right - 1, rectangle.Bottom - 3),
				new System.Drawing.Point(rectangle.Right - 3, rectangle.Bottom - 1),
				new System.Drawing.Point(rectangle.Left + 2, rectangle.Bottom - 1),
				new System.Drawing.Point(rectangle.Left, rectangle.Bottom - 3),
				new System.Drawing.Point(rectangle.Left, rectangle.Top + textHeight / 2 + 2),
				new System.Drawing.Point(rectangle.Left + 2, rectangle.Top + textHeight / 2),
				new System.Drawing.Point(rectangle.Left + 5, rectangle.Top + textHeight / 2)
			};
			inGraphics.DrawLines(Renderer.DialogBorderPen, points);

			//Draw image
			if (inImage != null)
			{
				// The image is top-aligned, after the check box and 7 px from the left edge.
				Rectangle destRectangle = new Rectangle(rectangle.Left + 7 + checkBoxSize, rectangle.Top, DefaultImageSize.Width, DefaultImageSize.Height);
				if (inGroupBoxState == GroupBoxState.Normal)
				{
					inGraphics.DrawImage(inImage, destRectangle);
				}
				else
				{
					// DrawImageDisabled takes only a location and draws at the image's own size,
					// so a copy at DefaultImageSize keeps the disabled image the same size as the
					// normal one. The copy is disposed after drawing.
					using (Bitmap image = new Bitmap(inImage, DefaultImageSize))
						ControlPaint.DrawImageDisabled(inGraphics, image, destRectangle.Left, destRectangle.Top, Color.Empty);
				}
			}

			System.Drawing.Brush brush;
			if (inGroupBoxState == GroupBoxState.Normal)
				brush = Renderer.DialogTextBrush;
			else
				brush = Renderer.DialogDisabledTextBrush;
			// Text x must match the layout used for titleSize. It is Left + 7 after the check box,
			// or Left + 7 + image width + 2 when an image is drawn, which is the same 2 px gap
			// counted in titleSize.
			inGraphics.DrawString(inText, inFont, brush, (float)(checkBoxSize + (inImage == null ? rectangle.Left + 7 : rectangle.Left + DefaultImageSize.Width + 9)), (float)(rectangle.Top));
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("This event is raised when the Checked property has changed.")]
		public event EventHandler CheckedChanged;

		//-----------------------------------------------------------------------------------------------
		public GroupBox() : base()
		{
			// These properties are hidden from designer serialization, so the values set here are
			// the ones that apply.
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			FlatStyle = FlatStyle.Standard;
			// Runs the full setter, because isShown is still false at this point.
			IsShown = true;
		}

		#region Specific members

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Gets or sets the image."), DefaultValue(null), Localizable(false)]
		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				if (image == value)
					return;

				image = value;

				if (image != null)
				{
					Padding padding = this.Padding;
					// Top padding is half the image height (a 16 px image gives 8) so child
					// controls sit below the title. Clearing the image leaves the padding as it
					// is.
					padding.Top = (int)(0.5 * image.Size.Height);
					this.Padding = padding;
				}

				//Notify change
				Invalidate(false);
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets whether a check box is displayed before image and text."), DefaultValue(false)]
		public bool HasCheckBox
		{
			get
			{
				return hasCheckBox;
			}
			set
			{
				if (hasCheckBox == value)
					return;

				hasCheckBox = value;

				if (hasCheckBox)
				{
					// A new check box is created each time HasCheckBox turns true. It takes the
					// current preset setting, so DoesCheckBoxPresetValue may be set before or
					// after.
					checkBox = new CheckBox();
					checkBox.Name = "checkBoxAutomaticallyAdded_" + Tools.GetNameForTrace(this);
					checkBox.AutoSize = true;
					checkBox.PresetsValue = doesCheckBoxPresetsValue;
					Controls.Add(checkBox);
					// Subscribed so the panel re-raises the box's change as its own
					// CheckedChanged.
					checkBox.CheckedChanged += new System.EventHandler(checkBox_CheckedChanged);
				}
				else if (checkBox != null)
				{
					Controls.Remove(checkBox);
					checkBox.CheckedChanged -= checkBox_CheckedChanged;
					checkBox = null;
				}
				// Repaints so the title gap is resized for the added or removed glyph. Without a
				// handle there is nothing to repaint yet.
				if (IsHandleCreated)
					Invalidate();
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets whether the check box value is automatically preset with the last edited value."), DefaultValue(true)]
		public bool DoesCheckBoxPresetValue
		{
			get
			{
				return doesCheckBoxPresetsValue;
			}
			set
			{
				// Stored even without a check box, so that one created later by HasCheckBox picks
				// it up.
				doesCheckBoxPresetsValue = value;
				if (checkBox != null)
					checkBox.PresetsValue = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets whether the check box value is automatically changed when the group box is clicked."), DefaultValue(false)]
		public bool DoesCheckBoxAutoChecks
		{
			get
			{
				return doesCheckBoxAutoChecks;
			}
			set
			{
				doesCheckBoxAutoChecks = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets whether the check box is checked."), DefaultValue(false)]
		public bool Checked
		{
			get
			{
				// Without a check box this reads false, and the setter is ignored.
				return (checkBox != null) && checkBox.Checked;
			}
			set
			{
				if (checkBox != null)
					checkBox.Checked = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets the check box checkState."), DefaultValue(false)]
		public CheckState CheckState
		{
			get
			{
				if (checkBox != null)
					return checkBox.CheckState;
				// Reported when there is no check box.
				return CheckState.Unchecked;
			}
			set
			{
				if (checkBox != null)
					checkBox.CheckState = value;
			}
		}

		#endregion Specific members
		#region IKeyForHelpControl members

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ControlKeyForHelp
		{
			get
			{
				return controlKeyForHelp;
			}
			set
			{
				controlKeyForHelp = value;
			}
		}

		#endregion
		// This code provides localized properties that are not specified in forms (because it would introduces conflicts with some code).
		#region Localized properties not specified in forms

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool DrawsBoldText
		{
			get
			{
				return drawsBoldText;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new FlatStyle FlatStyle
		{
			get
			{
				return base.FlatStyle;
			}
			set
			{
				base.FlatStyle = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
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

		//-----------------------------------------------------------------------------------------------
		[Localizable(false)]
		public new System.Windows.Forms.Padding Margin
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

		//-----------------------------------------------------------------------------------------------
		[Localizable(false)]
		public new System.Windows.Forms.Padding Padding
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

		//-----------------------------------------------------------------------------------------------
		[Localizable(false)]
		public new System.Windows.Forms.AnchorStyles Anchor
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

		//-----------------------------------------------------------------------------------------------
		[Localizable(false)]
		public override System.Windows.Forms.DockStyle Dock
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

		//-----------------------------------------------------------------------------------------------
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

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			get
			{
				// Keyboard cues are never shown. Sealed so derived panels keep this.
				return false;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		#endregion

		#region Hidden Visible management

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Visible property cannot be used, use IsShown.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler VisibleChanged;

		//-----------------------------------------------------------------------------------------------
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Any handler attached to the hidden VisibleChanged event makes the first visibility
			// change throw. Visibility is driven through IsShown instead.
			if (VisibleChanged != null)
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			base.OnVisibleChanged(e);
		}

		#endregion
		#region Everthing not useful for docked controls

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription
		{
			get
			{
				return base.AccessibleDescription;
			}
			set
			{
				base.AccessibleDescription = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName
		{
			get
			{
				return base.AccessibleName;
			}
			set
			{
				base.AccessibleName = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole
		{
			get
			{
				return base.AccessibleRole;
			}
			set
			{
				base.AccessibleRole = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}
		#endregion ... everthing not useful for docked controls

		//-----------------------------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A context menu strip assigned to this panel is disposed with it. Do not share
				// one strip between controls.
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
				// Collection tracking runs only when checking is switched on.
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
			}
			base.Dispose(disposing);
		}

		//-----------------------------------------------------------------------------------------------
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Help keys are handled first. The base only sees keys the help handler did not
			// consume.
			return Tools.ProcessCmdKeyForHelp(this, ref msg, keyData) || base.ProcessCmdKey(ref msg, keyData);
		}

		//-----------------------------------------------------------------------------------------------
		protected override void OnCreateControl()
		{
			if (HasCheckBox)
			{
				// Scaled fallback line height when there is no text.
				int lineHeight = DpiHelper.MultiplyByScaleFactor(16);
				using (System.Drawing.Graphics graph = CreateGraphics())
				{
					if (!string.IsNullOrEmpty(Text))
						lineHeight = (int)graph.MeasureString(Text, Font).Height;
				}
				// Positioned only when the handle is created, at x = 8 and centred on the title
				// line. For a line height of 20 and a box height of 17, y = (20 - 17) / 2 = 1.
				// Integer division truncates, so a box taller than the line by 1 px still gets y =
				// 0.
				checkBox.Location = new System.Drawing.Point(8, (lineHeight - checkBox.Height) / 2);
			}

			base.OnCreateControl();
		}

		//-----------------------------------------------------------------------------------------------
		protected override void OnPaint(PaintEventArgs e)
		{
			// When drawing is refused, Paint handlers are not raised either.
			if (!Tools.CanDrawControl(this))
				return;

			Font font = Font;
			// DrawsBoldText is read twice. An override must return the same value on both reads,
			// or the temporary bold font is not disposed, or the shared Font is disposed.
			if (DrawsBoldText)
				font = new Font(font, FontStyle.Bold);
			DrawGroupBox(e.Graphics, ClientRectangle, Text, font, Image, Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled, HasCheckBox);
			if (DrawsBoldText)
				font.Dispose();
			// Base OnPaint is not called, so the standard frame is not drawn. Paint handlers are
			// therefore raised here.
			this.RaisePaintEvent(this, e);
		}

		//-----------------------------------------------------------------------------------------------
		private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			// Re-raised so handlers receive the panel as sender, not the inner check box.
			OnCheckedChanged(e);
		}

		//-----------------------------------------------------------------------------------------------
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (this.CheckedChanged != null)
				this.CheckedChanged(this, e);
		}

		//-----------------------------------------------------------------------------------------------
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
		}

		//-----------------------------------------------------------------------------------------------
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		//-----------------------------------------------------------------------------------------------
		[Category("ZalsaNia"), Description("Tells or sets whether the control is displayed."), DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				if (isShown == value)
					return;

				isShown = value;
				// In the designer the value is recorded for serialization, but the control stays
				// visible and no event is raised, so hidden panels remain editable.
				if (IsDesigned)
					return;

				base.Visible = value;

				OnIsShownChanged(EventArgs.Empty);
			}
		}

		//-----------------------------------------------------------------------------------------------
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (IsShownChanged != null)
				IsShownChanged(this, e);
		}

		//-----------------------------------------------------------------------------------------------
		protected override void OnClick(EventArgs e)
		{
			// Click cycles the box: Unchecked goes to Checked; Checked goes to Indeterminate when
			// ThreeState is set, otherwise to Unchecked; Indeterminate goes to Unchecked.
			// HasCheckBox guarantees checkBox is not null here.
			if (DoesCheckBoxAutoChecks && HasCheckBox)
			{
				switch (checkBox.CheckState)
				{
					case CheckState.Unchecked:
						checkBox.CheckState = CheckState.Checked;
						break;
					case CheckState.Checked:
						if (checkBox.ThreeState)
							checkBox.CheckState = CheckState.Indeterminate;
						else
							checkBox.CheckState = CheckState.Unchecked;
						break;
					default:
						checkBox.CheckState = CheckState.Unchecked;
						break;
				}
			}

			// Called after toggling, so Click handlers already see the new state.
			base.OnClick(e);
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				// Searched on every access, never cached, so it follows re-parenting.
				return ZalsaNia.Kernel.WX.Dialogs.Tools.SearchParentDialog(this);
			}
		}

		//-----------------------------------------------------------------------------------------------
		/// <summary>
		/// Indicates if the dialog is considered to be in edit (or design) mode by the Visual Studio designer.
		/// WARNING Not reliable since .NET 4.5, use DesignerProperties.GetIsInDesignMode(this) (in System.Windows.Designer)
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				// DesignMode is checked first. Tools.IsDesigned covers cases where DesignMode is
				// false.
				if (DesignMode)
					return true;
				return Tools.IsDesigned(this);
			}
		}

		//-----------------------------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get { return paneTitle; }
			set { paneTitle = value; }
		}

		//-----------------------------------------------------------------------------------------------
		private static Size defaultImageSize = Size.Empty;
	}
}
