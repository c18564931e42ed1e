/*
 * Extends the Windows Forms text box with a fixed single border and edit colours, a watermark
 * painted while the text is empty, an optional clear button and magnifier image placed inside the
 * edit area, numeric-pad decimal conversion, recent-value autocomplete, and the members a
 * DataGridView needs to host it as an editing control. Visibility goes through IsShown instead of
 * Visible. Each text change toggles user painting for the watermark, resends the margin messages,
 * marks the hosting grid cell dirty and recomputes the current error. Recent values go from
 * SetRecentPresetValues into mostRecentStrings, reach AutoCompleteCustomSource when the control is
 * entered, and are trimmed and read back by GetRecentPresetValues. The static DrawTextBox paints a
 * look-alike box without needing a control instance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using SD = System.Drawing;
using VisualStyles = System.Windows.Forms.VisualStyles;
using SWF = System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls
{
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
	public class TextBox : System.Windows.Forms.TextBox,
		IDataGridViewGenericEditingControl,
		IControl,
		ITemplatableControl,
		IValueProviderEditingControl,
		IRecentValuesPresettableControl,
		IPresettableControl,
		IRequirableControl,
		IPromptControl,
		ICurrentErrorControl,
		IExplicitCurrentErrorControl,
		IVirtualKeyboardControl
	{
		/// <summary>
		/// Raised by ClearTextButton_Click after the text has been cleared and focus has returned
		/// to the box.
		/// </summary>
		public event System.EventHandler ClearTextButtonClicked;

		/// <summary>
		/// Upper bound on autocomplete entries kept by LimitRecentValues; one slot is held back
		/// when the current Text is not already in the list.
		/// </summary>
		private const int MaximumItemsCount = 10;

		/// <summary>
		/// Starts false, so the constructor's IsShown = true gets past the equality guard in the
		/// setter.
		/// </summary>
		private bool isShown;
		private string toolTipText = string.Empty;
		/// <summary>
		/// Extra keys that IsInputKey claims as input; null leaves only the base rules.
		/// </summary>
		private SWF.Keys[] regularInputKeys;

		/// <summary>
		/// Writes go to the base properties because this class hides BorderStyle and overrides the
		/// colour properties.
		/// </summary>
		public TextBox()
		{
			IsShown = true;
			base.BorderStyle = SWF.BorderStyle.FixedSingle;
			base.BackColor = Colors.ControlEditBackgroundColor;
			base.ForeColor = Colors.ControlEditForegroundColor;
		}

		/// <summary>
		/// Uses the shared renderer brushes for the enabled and disabled colours.
		/// </summary>
		internal static void DrawTextBox(SD.Graphics inGraphics, SD.Rectangle inBounds, string inTextBoxText, SD.Font inFont, VisualStyles.TextBoxState inState)
		{
			DrawTextBox(inGraphics, inBounds, inTextBoxText, inFont, inState, Renderer.ControlEditBackgroundBrush, Renderer.ControlEditForegroundBrush, Renderer.DialogDisabledBackBrush, Renderer.DialogDisabledTextBrush);
		}

		/// <summary>
		/// Draws the border, fills the inside, then draws the text at the left edge, centred
		/// vertically; only TextBoxState.Disabled picks the disabled brushes, and every other state
		/// uses the enabled ones.
		/// </summary>
		internal static void DrawTextBox(SD.Graphics inGraphics, SD.Rectangle inBounds, string inTextBoxText, SD.Font inFont, VisualStyles.TextBoxState inState, SD.Brush inEnabledBackColor, SD.Brush inEnabledForeColor, SD.Brush inDisabledBackColor, SD.Brush inDisabledForeColor)
		{
			SD.Rectangle textRectangle = inBounds;
			// The measured height is truncated by ToSize; for example, bounds 24 high and text 14
			// high put the text at Top + 5.
			textRectangle.Y = inBounds.Top + (int)((inBounds.Height - inGraphics.MeasureString(inTextBoxText, inFont).ToSize().Height) / 2);

			SD.Brush backColorBrush = inEnabledBackColor;
			SD.Brush foreColorBrush = inEnabledForeColor;
			if (inState == VisualStyles.TextBoxState.Disabled)
			{
				backColorBrush = inDisabledBackColor;
				foreColorBrush = inDisabledForeColor;
			}

			// DrawRectangle covers Width + 1 by Height + 1 pixels, so one is taken off to stay
			// inside the bounds; the fill is then inset by one pixel on every side so it does not
			// paint over the border.
			inGraphics.DrawRectangle(Renderer.DialogBorderPen, new SD.Rectangle(inBounds.X, inBounds.Y, inBounds.Width - 1, inBounds.Height - 1));
			inGraphics.FillRectangle(backColorBrush, new SD.Rectangle(inBounds.X + 1, inBounds.Y + 1, inBounds.Width - 2, inBounds.Height - 2));
			inGraphics.DrawString(inTextBoxText, inFont, foreColorBrush, textRectangle.Location);
		}

		#region SWF properties

		/// <summary>
		/// Read by OnKeyDown each time the numeric-pad decimal key is pressed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the decimal key of numerical pad is converted to the localized decimal separator char.")]
		[DefaultValue(false)]
		public bool ConvertsDecimalKeyToSeparatorKey
		{
			get { return convertsDecimalKeyToSeparatorKey; }
			set { convertsDecimalKeyToSeparatorKey = value; }
		}

		/// <summary>
		/// Applied by OnMouseEnter; null or empty shows no tool tip.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the tool tip text.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		// New SWF properties

		private List<string> mostRecentStrings = new List<string>();

		/// <summary>
		/// The constructor sets the base border style, and this getter always reports FixedSingle
		/// whatever was assigned.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new SWF.BorderStyle BorderStyle
		{
			get { return SWF.BorderStyle.FixedSingle; }
			set { new System.Exception("BorderStyle property can't be changed: must be SWF.BorderStyle.FixedSingle."); }
		}

		/// <summary>
		/// Compared in IsInputKey against the whole key value, modifiers included.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys[] RegularInputKeys
		{
			get { return regularInputKeys; }
			set { regularInputKeys = value; }
		}
		
		/// <summary>
		/// Passes straight to the base property; it only hides it from the property grid and from
		/// serialization.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new SWF.HorizontalAlignment TextAlign
		{
			get { return base.TextAlign; }
			set { base.TextAlign = value; }
		}

		/// <summary>
		/// Null or empty means no watermark.
		/// </summary>
		private string waterMarkText;

		/// <summary>
		/// When the stored text is null or empty, the setter attaches the watermark handlers. When
		/// the stored text is not empty and the new value is null, it detaches them. Every
		/// assignment repaints.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the water mark text.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string WaterMarkText
		{
			get 
			{ 
				return waterMarkText; 
			}
			set
			{
				if (string.IsNullOrEmpty(waterMarkText))
					CreateWaterMarkEvents();
				else if (value == null)
					RemoveWaterMarkEvents();

				waterMarkText = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Used only while the watermark is enabled and Text is empty; otherwise OnPaint uses the
		/// dialog text colour.
		/// </summary>
		private SD.Color waterMarkColor = SD.Color.Gray;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SD.Color WaterMarkColor
		{
			get { return waterMarkColor; }
			set 
			{ 
				waterMarkColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Mapped to TextFormatFlags in OnPaint, where unknown values fall back to centred.
		/// </summary>
		private System.Windows.Forms.HorizontalAlignment waterMarkTextAlign = HorizontalAlignment.Center;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.HorizontalAlignment WaterMarkTextAlign
		{
			get
			{
				return waterMarkTextAlign;
			}
			set
			{
				waterMarkTextAlign = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// The button is configured and added to Controls only in OnCreateControl, so this must be
		/// set before the control is created.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowClearTextButton
		{
			get
			{
				return showClearTextButton;
			}
			set
			{
				showClearTextButton = value;
			}
		}

		/// <summary>
		/// Like ShowClearTextButton, this is acted on at creation time in OnCreateControl, so set
		/// it before the handle exists.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowSearchBitmap
		{
			get
			{
				return showSearchBitmap;
			}
			set
			{
				showSearchBitmap = value;
			}
		}

		/// <summary>
		/// These overrides only mark the layout properties as not localizable, so they stay out of
		/// localized resources.
		/// </summary>
		[Localizable(false)]
		public new int TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
		
		[Localizable(false)]
		public new Padding Margin { get { return base.Margin; } set { base.Margin = value; } }
		
		[Localizable(false)]
		public new Padding Padding { get { return base.Padding; } set { base.Padding = value; } }
		
		[Localizable(false)]
		public new AnchorStyles Anchor { get { return base.Anchor; } set { base.Anchor = value; } }
		
		[Localizable(false)]
		public override DockStyle Dock { get { return base.Dock; } set { base.Dock = value; } }
		
		[Localizable(false)]
		public new bool Enabled { get { return base.Enabled; } set { base.Enabled = value; } }

		#endregion
		
		#region WF properties

		/// <summary>
		/// Sealed so that derived controls cannot switch keyboard cues back on.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues { get { return false; } }

		/// <summary>
		/// These pass-through members only hide the base properties from the property grid and from
		/// designer code serialization.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SD.Font Font { get { return base.Font; } set { base.Font = value; } }

		/// <summary>
		/// Any use through this type is a compile-time error; base.Visible is still changed
		/// internally by the IsShown setter.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }
		
		/// <summary>
		/// Subscribing through this type is a compile error, and OnVisibleChanged throws if a
		/// handler is somehow attached.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler VisibleChanged;

		/// <summary>
		/// The base event still fires for code that subscribes through the base type; only this
		/// hidden event is refused.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			if (VisibleChanged != null)
			{
				throw new System.NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			}

			base.OnVisibleChanged(e);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SD.Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SD.Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SWF.ContextMenuStrip ContextMenuStrip { get { return base.ContextMenuStrip; } set { base.ContextMenuStrip = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SWF.Cursor Cursor { get { return base.Cursor; } set { base.Cursor = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SD.Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft { get { return base.RightToLeft; } set { base.RightToLeft = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag { get { return base.Tag; } set { base.Tag = value; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
		
		/// <summary>
		/// Owned helpers are disposed and nulled before the base dispose; RemoveAll detaches the
		/// tool tip from this control first.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}

				if (toolTip != null)
				{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}

				if (SX.GC.IsCheckingOn)
				{
					SX.GC.CheckIfObjectIsCollected(this);
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Raised by the IsShown setter only outside design mode and only when the value really
		/// changed.
		/// </summary>
		protected virtual void OnIsShownChanged(System.EventArgs e)
		{
			if (IsShownChanged != null)
			{
				IsShownChanged(this, e);
			}
		}

		/// <summary>
		/// Keys listed in RegularInputKeys are treated as input keys and are not handled as
		/// navigation or dialog keys. A listed Keys.Enter matches plain Enter but not Shift+Enter,
		/// because the modifier bits are part of the compared value.
		/// </summary>
		protected override bool IsInputKey(Keys inKey)
		{
			bool inputKey;

			// Regular input keys

			if (RegularInputKeys != null)
			{
				foreach (Keys key in RegularInputKeys)
				{
					if (inKey == key)
					{
						return true;
					}
				}
			}

			// Default

			inputKey = base.IsInputKey(inKey);

			return inputKey;
		}

		#endregion

		#region events

		/// <summary>
		/// UserPaint stays on only while a watermark exists and the text is empty, so typed text is
		/// drawn by the native control. The later work is skipped in the designer and after
		/// disposal, where Handle must not be touched.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			SetStyle(ControlStyles.UserPaint, (!string.IsNullOrEmpty(waterMarkText) && string.IsNullOrEmpty(this.Text)));

			if (IsDesigned) return;
			if (this.IsDisposed) return;
			
			// Sends message 211 with wParam 1 and the picture box width as lParam; the same
			// message is resent from OnSizeChanged and OnLayout.
			if (showSearchBitmap)
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)1, (IntPtr)searchImagePictureBox.Width);

			// The width is shifted into the high 16 bits: a 20-pixel button gives 20 << 16 =
			// 1310720.
			if (showClearTextButton)
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)2, (IntPtr)(clearTextButton.Width << 16));
			
			// Set only while the box is hosted through EditingControlDataGridView; it marks the
			// grid's current cell as changed.
			if (dataGridView != null)
			{
				dataGridView.NotifyCurrentCellDirty(true);
			}
			UpdateCurrentError();
		}
		
		/// <summary>
		/// The error is recomputed on reparenting as well as on text changes.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			UpdateCurrentError();
		}
		
		/// <summary>
		/// IsEdited reads ContainsFocus, so IsEditedChanged is raised here and in OnLeave after the
		/// base updates focus.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			OnIsEditedChanged(EventArgs.Empty);

			UpdateCompletion();
		}

		/// <summary>
		/// Replaces any selection with the current culture's decimal separator. For example, with
		/// "1234", characters 1 and 2 selected and separator "," the text becomes "1,4" with the
		/// caret at 2. SuppressKeyPress stops the key's own character from also being inserted.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Convert decimal key to localized separator key

			if (e.KeyCode == Keys.Decimal && ConvertsDecimalKeyToSeparatorKey)
			{
				var decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
				// Captured before Text is assigned, because assigning Text moves the caret.
				var selStart = SelectionStart + 1;
				var text = Text;

				if (SelectionStart != -1 && SelectionLength > 0)
				{
					text = text.Remove(SelectionStart, SelectionLength);
				}

				// SelectionStart is still the original start here, since the property is read
				// before the new Text is applied.
				Text = text.Insert(SelectionStart, decimalSeparator);
				SelectionStart = selStart;
				e.SuppressKeyPress = true;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Rebuilds the autocomplete source from mostRecentStrings; an empty list leaves the
		/// current source untouched. Afterwards the last item moves to the front, so ["a","b","c"]
		/// gives the source a,b,c and the list becomes ["c","a","b"].
		/// </summary>
		private void UpdateCompletion()
		{
			var collection = new AutoCompleteStringCollection();

			foreach (var value in mostRecentStrings)
				collection.Add(value);

			if (collection.Count == 0)
				return;

			AutoCompleteCustomSource = collection;
			SetMostRecent(collection[collection.Count - 1]);
		}

		/// <summary>
		/// Pairs with OnEnter so that IsEditedChanged is raised on both focus transitions.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			OnIsEditedChanged(EventArgs.Empty);
		}
		
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		/// <summary>
		/// The tool tip is created on first hover and then reused; the text is reassigned each
		/// time, so a changed ToolTipText shows on the next hover.
		/// </summary>
		protected override void OnMouseEnter(EventArgs eventargs)
		{
			base.OnMouseEnter(eventargs);
			if (ToolTipText != null && ToolTipText != "")
			{
				if (toolTip == null)
				{
					toolTip = new SWF.ToolTip();
				}
				toolTip.SetToolTip(this, ToolTipText);
			}
		}

		/// <summary>
		/// RemoveAll clears the text association but keeps the instance for reuse; Dispose releases
		/// it.
		/// </summary>
		protected override void OnMouseLeave(EventArgs eventargs)
		{
			base.OnMouseLeave(eventargs);
			if (toolTip != null)
			{
				toolTip.RemoveAll();
			}
		}

		#endregion

		#region Water mark Management
		/// <summary>
		/// Runs once when the control is first created: it applies the initial watermark state and
		/// configures and adds the optional child controls.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (!string.IsNullOrEmpty(waterMarkText))
				WaterMark_Toggle(null, null);

			if (showClearTextButton)
			{
				clearTextButton.Cursor = SWF.Cursors.Default;
				clearTextButton.FlatStyle = FlatStyle.Flat;
				clearTextButton.ForeColor = this.ForeColor;
				clearTextButton.FlatAppearance.BorderSize = 0;
				// Asks for the ClearButton resource bitmap at a size derived from the button's
				// current size.
				clearTextButton.Image = ResourceDictionary.GetResourceBitmap(typeof(Tools), "ClearButton", ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBestBitmapSize(clearTextButton.Size), false));
				clearTextButton.Click += ClearTextButton_Click;
				// Resizing the child reruns OnResize on this box so its layout is recalculated.
				clearTextButton.SizeChanged += delegate(object o, EventArgs e) { OnResize(e); };
				this.Controls.Add(clearTextButton);
			}

			if (showSearchBitmap)
			{
				searchImagePictureBox.Cursor = SWF.Cursors.Default;
				searchImagePictureBox.Image = ResourceDictionary.GetResourceBitmap(typeof(TextBox), "Magnifier", ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBestBitmapSize(clearTextButton.Size), false));
				searchImagePictureBox.SizeChanged += delegate(object o, EventArgs e) { OnResize(e); };
				searchImagePictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
				this.Controls.Add(searchImagePictureBox);

			}
		}
		/// <summary>
		/// Clear raises TextChanged, which updates the watermark, margins and error before focus
		/// returns and the event fires.
		/// </summary>
		private void ClearTextButton_Click(object sender, EventArgs e)
		{
			this.Clear();
			this.Focus();
			ClearTextButtonClicked?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>
		/// Both helpers are squares with sides ClientSize.Height - 4, inset 2 pixels. A 100 by 24
		/// client area gives a 20 by 20 button at (78, 2) and a picture box at (2, 2). The margin
		/// messages are resent with the new sizes.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (showClearTextButton)
			{
				clearTextButton.Size = new SD.Size(ClientSize.Height - 4, ClientSize.Height - 4);
				clearTextButton.Location = new SD.Point(ClientSize.Width - clearTextButton.Width - 2, 2);
				clearTextButton.Image = ResourceDictionary.GetResourceBitmap(typeof(Tools), "ClearButton", ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBestBitmapSize(clearTextButton.Size), false));
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)2, (IntPtr)(clearTextButton.Width << 16));

			}
			if (showSearchBitmap)
			{
				searchImagePictureBox.Size = new SD.Size(ClientSize.Height - 4, ClientSize.Height - 4);
				searchImagePictureBox.Location = new SD.Point(2, 2);
				searchImagePictureBox.Image = ResourceDictionary.GetResourceBitmap(typeof(TextBox), "Magnifier", ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBestBitmapSize(clearTextButton.Size), false));
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)1, (IntPtr)searchImagePictureBox.Width);
			}
		}

		/// <summary>
		/// Resends both margin messages after every layout pass.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (showSearchBitmap)
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)1, (IntPtr)searchImagePictureBox.Width);
			
			if (showClearTextButton)
				WX.Win32.User32.SendMessage(Handle, 211, (IntPtr)2, (IntPtr)(clearTextButton.Width << 16));
			
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
		}

		/// <summary>
		/// Called only while UserPaint is on, and only OnTextChanged and EnableWaterMark turn it
		/// on, in the watermark case. It draws the watermark or the text itself inside the area
		/// left free by the helper controls.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			TextFormatFlags textAlign;
			switch (waterMarkTextAlign)
			{
				case HorizontalAlignment.Left:

					textAlign = TextFormatFlags.Default;

					break;

				case HorizontalAlignment.Center:

					textAlign = TextFormatFlags.HorizontalCenter;

					break;

				case HorizontalAlignment.Right:
					textAlign = TextFormatFlags.Right;
					break;

				default:

					textAlign = TextFormatFlags.HorizontalCenter;

					break;
			}
		
			// With a 100-wide client area, a 20-wide picture box and a 20-wide button, the
			// rectangle starts at x 22 and is 58 wide.
			SD.Rectangle rectangleToDraw = ClientRectangle;
			if (showSearchBitmap)
				rectangleToDraw = new SD.Rectangle(searchImagePictureBox.Width + 2, rectangleToDraw.Top, rectangleToDraw.Width - searchImagePictureBox.Width - 2, rectangleToDraw.Height);
			
			if (showClearTextButton)
				rectangleToDraw = new SD.Rectangle(rectangleToDraw.Left, rectangleToDraw.Top, rectangleToDraw.Width - clearTextButton.Width, rectangleToDraw.Height);
			
			// The watermark text is shown only while the watermark is enabled and the control is
			// enabled; its colour applies only when Text is also empty.
			TextRenderer.DrawText(e.Graphics, (waterMarkTextEnabled && Enabled) ? WaterMarkText : this.Text,
				this.Font, rectangleToDraw,
				(waterMarkTextEnabled && string.IsNullOrEmpty(this.Text)) ? this.WaterMarkColor : Colors.DialogTextColor,
				TextFormatFlags.VerticalCenter | textAlign | TextFormatFlags.TextBoxControl);

			base.OnPaint(e);
			e.Graphics.DrawRectangle(Renderer.DialogBorderPen, new System.Drawing.Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1));
		}

		/// <summary>
		/// Handler for TextChanged and LostFocus; OnCreateControl also calls it directly with null
		/// arguments.
		/// </summary>
		private void WaterMark_Toggle(object sender, EventArgs args)
		{
			if (string.IsNullOrEmpty(Text))
				EnableWaterMark();
			else
				DisableWaterMark();
		}

		/// <summary>
		/// Saves a copy of the current font so that DisableWaterMark can restore it, then forces
		/// user painting and an immediate repaint.
		/// </summary>
		private void EnableWaterMark()
		{
			this.oldWaterMarkFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, this.Font.Style, this.Font.Unit);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.waterMarkTextEnabled = true;
			this.Refresh();
		}

		/// <summary>
		/// The flag is cleared before Font is assigned. Assigning Font raises FontChanged, and
		/// WaterMark_FontChanged would otherwise overwrite the saved font.
		/// </summary>
		private void DisableWaterMark()
		{
			this.waterMarkTextEnabled = false;
			this.SetStyle(ControlStyles.UserPaint, false);
			if (this.oldWaterMarkFont != null)
				this.Font = new System.Drawing.Font(this.oldWaterMarkFont.FontFamily, this.oldWaterMarkFont.Size, this.oldWaterMarkFont.Style, this.oldWaterMarkFont.Unit);
		}

		/// <summary>
		/// While the watermark is shown, this keeps the saved font in step with font changes so
		/// DisableWaterMark restores the latest one.
		/// </summary>
		private void WaterMark_FontChanged(object sender, EventArgs args)
		{
			if (waterMarkTextEnabled)
			{
				this.oldWaterMarkFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, this.Font.Style, this.Font.Unit);
				this.Refresh();
			}
		}

		/// <summary>
		/// Mouse down hides the watermark at once; text changes and focus loss decide again whether
		/// it should show.
		/// </summary>
		private void CreateWaterMarkEvents()
		{
			this.MouseDown += TextBox_MouseDown;
			this.TextChanged += WaterMark_Toggle;
			this.LostFocus += WaterMark_Toggle;
			this.FontChanged += WaterMark_FontChanged;
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			DisableWaterMark();
			this.Refresh();
		}

		private void RemoveWaterMarkEvents()
		{
			this.MouseDown -= TextBox_MouseDown;
			this.TextChanged -= WaterMark_Toggle;
			this.LostFocus -= WaterMark_Toggle;
			this.FontChanged -= WaterMark_FontChanged;
		}

		#endregion

		#region IValueProviderEditingControl Members

		/// <summary>
		/// Values exchanged through EditingValue are always strings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type EditingValueType { get { return typeof(string); } }

		/// <summary>
		/// A value that is not a string throws InvalidCastException in the setter.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object EditingValue { get { return this.Text; } set { this.Text = (string)value; } }

		#endregion

		#region IDataGridViewGenericEditingControl Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CellType { get { return typeof(DataGridViewEditingTextBoxCell); } }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		public Type ColumnType { get { return typeof(DataGridViewEditingColumn); } }

		/// <summary>
		/// Identity conversions. EditingControlFormattedValue goes through both, so an override
		/// changes what the grid reads and writes.
		/// </summary>
		public virtual object FormatValue(object inValue)
		{
			return (string)inValue;
		}

		public virtual object ParseValue(object inValue)
		{
			return (string)inValue;
		}

		#endregion

		#region ITemplatableControl Members

		/// <summary>
		/// Copies only the colours from the template and keeps a reference to it; a template that
		/// is not this TextBox type throws.
		/// </summary>
		public virtual void InitializeFromTemplate(SWF.Control inTemplateControl)
		{
			TextBox templatedTextBox = inTemplateControl as TextBox;

			if (templatedTextBox == null)
			{
				throw new System.Exception("Template control must inherit from TextBox.");
			}

			this.BackColor = templatedTextBox.BackColor;
			this.ForeColor = templatedTextBox.ForeColor;

			templateControl = inTemplateControl;
		}

		private SWF.Control templateControl;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SWF.Control TemplateControl { get { return templateControl; } }

		#endregion

		#region IDataGridViewEditingControl Members

		/// <summary>
		/// Assigned from outside while hosted in a grid; OnTextChanged uses it to mark the cell
		/// dirty.
		/// </summary>
		private SWF.DataGridView dataGridView;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SWF.DataGridView EditingControlDataGridView { get { return dataGridView; } set { dataGridView = value; } }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingControlFormattedValue { get { return FormatValue(EditingValue); } set { EditingValue = ParseValue(value); } }
		
		public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return EditingControlFormattedValue;
		}

		/// <summary>
		/// The opposite of the grid's choice: keys the grid wants go to the grid, and all other
		/// keys go to the box.
		/// </summary>
		public virtual bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			return !inDataGridViewWantsInputKey; // Don't require DataGridView inputs.
		}

		public virtual void PrepareEditingControlForEdit(bool inSelectAll)
		{
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool RepositionEditingControlOnValueChange { get { return false; } }

		private int rowIndex;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditingControlRowIndex { get { return rowIndex; } set { rowIndex = value; } }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SWF.Cursor EditingPanelCursor { get { return this.Cursor; } }

		public virtual void ApplyCellStyleToEditingControl(SWF.DataGridViewCellStyle inDataGridViewCellStyle)
		{
		}

		/// <summary>
		/// Read and written only through the explicit IDataGridViewEditingControl member below.
		/// </summary>
		private bool editingControlValueChanged;

		bool SWF.IDataGridViewEditingControl.EditingControlValueChanged { get { return editingControlValueChanged; } set { editingControlValueChanged = value; } }

		#endregion

		#region IRecentValuesPresettableControl and IPresettableControl Members

		/// <summary>
		/// Must be true before SetRecentPresetValues is called, or that call throws.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control is automatically preset with the list of the most recent values.")]
		[DefaultValue(false)]
		public bool PresetsRecentValues 
		{ 
			get 
			{ 
				return presetsRecentValues; 
			} 
			
			set 
			{ 
				presetsRecentValues = value; 
			} 
		}

		/// <summary>
		/// Trims the autocomplete source first, then appends the current Text if it is not already
		/// there. With 10 entries and a new Text "x", the limit drops to 9, one entry is removed
		/// and "x" makes 10 again.
		/// </summary>
		public virtual List<object> GetRecentPresetValues()
		{
			List<object> values = new List<object>();

			LimitRecentValues();
			foreach (var e in this.AutoCompleteCustomSource)
				values.Add(e);

			if (!values.Contains(this.Text))
				values.Add(this.Text);

			return values;
		}

		/// <summary>
		/// Throws unless recent presets are enabled, and refuses password boxes. It switches
		/// autocomplete to suggestions from a custom source and replaces mostRecentStrings; the
		/// source itself is filled on the next OnEnter. A value that is not a string throws
		/// InvalidCastException.
		/// </summary>
		public void SetRecentPresetValues(List<object> inValues)
		{
			// Check

			if (!PresetsRecentValues)
			{
				throw new System.Exception("Control doesn't preset recent values.");
			}

			if (this.UseSystemPasswordChar || this.PasswordChar != '\0')
			{
				throw new System.Exception("TextBox showing a password value cannot be preset.");
			}

			// Setting

			AutoCompleteMode = AutoCompleteMode.Suggest;
			AutoCompleteSource = AutoCompleteSource.CustomSource;
			mostRecentStrings.Clear();
			foreach (var e in inValues)
				mostRecentStrings.Add((string)e);
		}

		/// <summary>
		/// Moves the value to the front, removing its first earlier occurrence so it is not listed
		/// twice.
		/// </summary>
		private void SetMostRecent(string inValue)
		{
			this.mostRecentStrings.Remove(inValue);
			this.mostRecentStrings.Insert(0, inValue);
		}

		/// <summary>
		/// Removes the entry returned by GetLast from both the autocomplete source and
		/// mostRecentStrings until the source is within the limit.
		/// </summary>
		private void LimitRecentValues()
		{
			int index;
			int maxCount = MaximumItemsCount;

			if (maxCount > 0 && !this.AutoCompleteCustomSource.Contains(this.Text))
				--maxCount;

			while(this.AutoCompleteCustomSource.Count > maxCount)
			{
				string last = this.mostRecentStrings.GetLast();
				index = this.AutoCompleteCustomSource.IndexOf(last);
				this.AutoCompleteCustomSource.RemoveAt(index);
				this.mostRecentStrings.RemoveLast();
			}
		}

		#endregion

		#region IRecentValuesPresettableControl and IPresettableControl Members

		/// <summary>
		/// Stored only; this class does not read it elsewhere.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the value is automatically preset with the last edited value.")]
		[DefaultValue(false)]
		public virtual bool PresetsValue 
		{
			get 
			{ 
				return presetsValue; 
			} 
			
			set 
			{
				presetsValue = value; 
			} 
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type PresetValueType { get { return typeof(string); } }

		public object GetPresetValue()
		{
			return this.Text;
		}

		/// <summary>
		/// A value that is not a string becomes null and so an empty Text. The value is also moved
		/// to the front of the recent list, and the method always reports success.
		/// </summary>
		public bool SetPresetValue(object inValue)
		{
			this.Text = inValue as string;
			this.SetMostRecent(inValue as string);
			return true;
		}

		#endregion

		#region IRequirableControl Members

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsEdited property has changed.")]
		public event EventHandler IsEditedChanged;

		/// <summary>
		/// True while this box or a child, such as the clear button, has focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEdited { get { return this.ContainsFocus; } }

		/// <summary>
		/// PromptChanged is raised only when the value actually changes.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the prompt displayed when control gets focus.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public virtual string Prompt
		{
			get
			{
				return prompt;
			}
			set
			{
				if (prompt == value) return;

				prompt = value;
				OnPromptChanged(EventArgs.Empty);
			}
		}

		[Category("ZalsaNia")]
		[Description("This event is raised when the Prompt property has changed.")]
		public event EventHandler PromptChanged;

		/// <summary>
		/// A real change goes through OnRequiresValueChanged, which recomputes the error outside
		/// design mode.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether a value is required.")]
		[DefaultValue(true)]
		public virtual bool RequiresValue
		{
			get
			{
				return requiresValue;
			}
			set
			{
				if (requiresValue == value) return;
				requiresValue = value;
				OnRequiresValueChanged(EventArgs.Empty);
			}
		}

		[Category("ZalsaNia")]
		[Description("This event is raised when the RequiresValue property has changed.")]
		public event EventHandler RequiresValueChanged;

		#endregion

		#region IControllableControl Members

		/// <summary>
		/// Written only by IExplicitCurrentErrorControl.SetCurrentError.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError { get { return currentValueError; } }

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the management of the current error is activated.")]
		[DefaultValue(true)]
		public bool ManagesCurrentError { get { return managesCurrentError; } set { managesCurrentError = value; } }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsErrorIcon { get { return true; } }

		[Category("ZalsaNia")]
		[Description("This event is raised when the CurrentError property has changed.")]
		public event EventHandler CurrentErrorChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		#endregion

		#region IRequirableControl, IControllableControl and IExplicitCurrentErrorControl Members

		private string currentValueError;
		private string prompt;

		/// <summary>
		/// Delegates to the static CurrentErrorControl.UpdateCurrentError with this control; the
		/// explicit members below expose this box's error hook, setter and event raisers.
		/// </summary>
		public void UpdateCurrentError()
		{
			CurrentErrorControl.UpdateCurrentError(this);
		}

		/// <summary>
		/// Sets no message and returns true when Text is null or empty; overrides can supply a
		/// message and their own test.
		/// </summary>
		protected virtual bool UpdateCurrentError(out string outError)
		{
			outError = null;
			return string.IsNullOrEmpty(this.Text);
		}

		#endregion

		#region Virtual methods

		protected virtual void OnIsEditedChanged(EventArgs e)
		{
			if (IsEditedChanged != null)
			{
				IsEditedChanged(this, e);
			}
		}

		protected virtual void OnPromptChanged(EventArgs e)
		{
			if (PromptChanged != null)
			{
				PromptChanged(this, e);
			}
		}

		/// <summary>
		/// The error is recomputed before handlers run, so they see the updated state.
		/// </summary>
		protected virtual void OnRequiresValueChanged(EventArgs e)
		{
			if (!IsDesigned) UpdateCurrentError();

			if (RequiresValueChanged != null)
			{
				RequiresValueChanged(this, e);
			}
		}

		protected virtual void OnCurrentErrorChanged(EventArgs e)
		{
			if (CurrentErrorChanged != null)
			{
				CurrentErrorChanged(this, e);
			}
		}

		protected virtual void OnUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			if (UpdatingCurrentError != null)
			{
				UpdatingCurrentError(this, e);
			}
		}

		/// <summary>
		/// Stores the error without raising CurrentErrorChanged; that is raised separately through
		/// NotifyCurrentErrorChanged.
		/// </summary>
		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			this.currentValueError = inError;
		}

		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return UpdateCurrentError(out outError);
		}

		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			OnCurrentErrorChanged(e);
		}

		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			OnUpdatingCurrentError(e);
		}

		#endregion

		#region IControl Members

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event System.EventHandler IsShownChanged;

		/// <summary>
		/// In design mode the value is recorded, but base.Visible is left alone and no event is
		/// raised.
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
				if (isShown == value) return;

				isShown = value;

				if (IsDesigned) return;

				base.Visible = value;

				OnIsShownChanged(EventArgs.Empty);

			}
		}

		/// <summary>
		/// Searches the parent chain on every read; nothing is cached.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WX.Dialogs.Dialog Dialog { get { return WX.Dialogs.Tools.SearchParentDialog(this); } }
		/// <summary>
		/// True in DesignMode or when Tools.IsDesigned reports it; used to skip runtime-only work.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		public bool IsDesigned { get { return this.DesignMode ? true : WX.Controls.Tools.IsDesigned(this); } }
		
		private bool convertsDecimalKeyToSeparatorKey;
		private bool waterMarkTextEnabled;
		private SD.Font oldWaterMarkFont;
		private bool showClearTextButton;
		private bool showSearchBitmap;
		private bool presetsValue;
		private bool presetsRecentValues;
		private SWF.ToolTip toolTip;

		private bool managesCurrentError = true;
		private bool requiresValue = true;
		/// <summary>
		/// Both helpers are created with every instance but added to Controls only in
		/// OnCreateControl, when their flags are set.
		/// </summary>
		private Button clearTextButton = new Button();
		private PictureBox searchImagePictureBox = new PictureBox();
		/// <summary>
		/// Only stored and returned through PaneTitle; this class does not read it elsewhere.
		/// </summary>
		private PaneTitle paneTitle;

		// IVirtualKeyboardControl members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle { get { return paneTitle; } set { paneTitle = value; } }
		#endregion
	}
}
