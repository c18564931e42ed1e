using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Dialogs;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Wrapper around <see cref="CheckBox"/>.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]
	[ToolboxItem(true)]
	public class CheckBox : System.Windows.Forms.CheckBox, IDataGridViewGenericEditingControl, IContextMenuControl, IPresettableControl, IKeyForHelpControl
	{
		/// <summary>
		/// Initializes the control.
		/// </summary>
		public CheckBox()
		{
			// Goes through the redeclared AutoEllipsis, whose DefaultValue(true) matches this
			// default, so only a false value gets serialized.
			AutoEllipsis = true;
			
			// Font and colours come from the application and dialog colour settings. The
			// redeclared properties are hidden from the designer and not serialized, so designer
			// code does not overwrite these values.
			Font = Application.Font;
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			FlatStyle = System.Windows.Forms.FlatStyle.Standard;

			// Ampersands in Text are drawn literally. OnPaint's NoPrefix flag and the sealed
			// ShowKeyboardCues keep the custom drawing consistent with this.
			UseMnemonic = false;
			
			// The backing field starts false, so this assignment passes the equality check and
			// runs the setter body. That sets base.Visible and raises IsShownChanged, unless the
			// control counts as designed.
			IsShown = true;
		}
		
		/// <summary>
		/// Gets or sets the minimum size of the control.
		/// </summary>
		/// <returns>The minimum size of the control.</returns>
		/// <filterpriority>1</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size MinimumSize
		{
			// The setter drops every value, so MinimumSize always reads what the base control
			// holds, and assignments have no effect.
			get { return base.MinimumSize; }
			set { }
		}
		
		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		/// <returns>
		/// The default <see cref="T:CheckBox"/>.
		/// </returns>
		protected override Size DefaultSize
		{
			get
			{
				// Only the width goes through DpiHelper scaling; the height stays 18 pixels at
				// every scale factor.
				return new Size(DpiHelper.MultiplyByScaleFactor(100), 18);
			}
		}

		string toolTipText = "";
		
		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		/// <returns>
		/// A string containing the new tool tip text.
		/// </returns>
		[Category("ZalsaNia")]
		[Description("Gets or sets the tool tip text.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTipText
		{
			get { return toolTipText; }
			set
			{
				// Equal values return early. Removing all associations stops a visible tooltip
				// from showing the old text; the new text is attached on the next mouse enter.
				if (toolTipText == value) return;
				toolTipText = value;
				if (toolTip != null) toolTip.RemoveAll();
			}
		}

		#region Not for public use

		string controlKeyForHelp = null;

		/// <summary>
		/// Gets or sets a string used to show contextual help.
		/// As its value is to be translated, its value is provided via key with alias @Titles.
		/// </summary>
		/// <returns>The key for help.</returns>
		/// <filterpriority>1</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		
		/// <summary>
		/// Null means no extra input keys, and IsInputKey then defers entirely to the base class.
		/// </summary>
		Keys[] regularInputKeys;
		
		/// <summary>
		/// Gets or sets the list of keys being treated as regular inputs, not like dialog shortcuts.
		/// </summary>
		/// <returns>The regular input keys.</returns>
		/// <filterpriority>1</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys[] RegularInputKeys
		{
			get
			{
				return regularInputKeys;
			}
			set
			{
				regularInputKeys = value;
			}
		}

		// DataGridView used when in cell edition mode.
		System.Windows.Forms.DataGridView dataGridView = null;

		// Index of the row in which in the DataGridView we are in cell edition mode.
		int rowIndex;

		// if true, then the cell value must be updated.
		bool valueChanged;
		
		/// <summary>
		/// Gets or sets the text presented while in cell edition mode and when the control is unchecked.
		/// </summary>
		/// <returns>
		/// The text presented while in cell edition mode and when the control is unchecked.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string DataGridViewUncheckedCellText
		{
			get
			{
				return dataGridViewUncheckedCellText;
			}
			
			set
			{
				dataGridViewUncheckedCellText = value;
			}
		}
		
		// text shown when not checked and in cell edition mode.
		string dataGridViewUncheckedCellText = null;

		PaneTitle paneTitle;
		
		/// <summary>
		/// The part of the title of the pane that corresponds to this control.
		/// </summary>
		/// <returns>
		/// The part of the title of the pane that corresponds to this control.
		/// </returns>
		/// <filterpriority>1</filterpriority> 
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
		/// Gets or sets a value indicating whether the control is truncated
		/// and whether an ellipsis (...) is shown to indicate the truncation.
		/// </summary>
		/// <returns>
		/// true to show an ellipsis; otherwise, false.
		/// </returns>
		[DefaultValue(true)]
		public new bool AutoEllipsis
		{
			get { return base.AutoEllipsis; }
			set { base.AutoEllipsis = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the button uses visual styles.
		/// </summary>
		/// <returns>
		/// true if the control won't be painted using the current visual style ; otherwise, false. 
		///    Default is false.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new bool UseVisualStyleBackColor
		{
			get { return base.UseVisualStyleBackColor; }
			set { base.UseVisualStyleBackColor = value; }
		}

		/// <summary>
		/// Gets or sets the flat style appearance of the check box.
		/// </summary>
		/// <returns>One of the <see cref="T:FlatStyle"/> values.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new FlatStyle FlatStyle
		{
			get { return base.FlatStyle; }
			set { base.FlatStyle = value; }
		}

		/// <summary>
		///    <para>[This API supports the .NET Framework infrastructure and is not intended to be used directly 
		///       from your code.]
		///          Gets or sets the image that is displayed on a button control.</para>
		/// </summary>
		/// <returns>
		///    <para>The
		///       <see cref='T:Image'/>
		///        to display on a button control.</para>
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new Image Image
		{
			get { return base.Image; }
			set { base.Image = value; }
		}

		/// <summary>
		///    <para>Gets or sets the alignment of the image that is displayed on the control's 
		///       surface.</para>
		/// </summary>
		/// <returns>
		///    <para>
		///       One of the
		///       <see cref='T:System.Drawing.ContentAlignment'/>
		///       values. The default is <see cref='F:System.Drawing.ContentAlignment.MiddleCenter'/>.
		///    </para>
		/// </returns>
		/// <exception cref='System.ComponentModel.InvalidEnumArgumentException'>
		///    The value assigned is not one of the <see cref='T:ContentAlignment'/> values.
		/// </exception>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new ContentAlignment ImageAlign
		{
			get { return base.ImageAlign; }
			set { base.ImageAlign = value; }
		}

		/// <summary>
		///    <para>Gets or sets the index value of the image that is displayed on the button.
		///    </para>
		/// </summary>
		/// <returns>
		///    <para>An
		///       <see cref='T:System.Int32'/>
		///       that specifies the index of the image displayed on the button control.
		///    </para>
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new int ImageIndex
		{
			get { return base.ImageIndex; }
			set { base.ImageIndex = value; }
		}

		/// <summary>
		///    <para>Gets or sets the key accessor for the image in the
		///     <see cref='P:CheckBox.ImageList'/></para>
		/// </summary>
		/// <returns>
		///    <para>The key accessor for the image in the <see cref='P:CheckBox.ImageList'/>.
		///    </para>
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new string ImageKey
		{
			get { return base.ImageKey; }
			set { base.ImageKey = value; }
		}

		/// <summary>
		///    <para>Gets or sets the <see cref='P:CheckBox.ImageList'/>
		///       that contains images associated with the <see cref='T:CheckBox'/>
		///       .</para>
		/// </summary>
		/// <returns>
		///    <para> An <see cref='T:ImageList'/> 
		///       that contains the images associated with the <see cref='T:CheckBox'/>.
		///    </para>
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public new ImageList ImageList
		{
			get { return base.ImageList; }
			set { base.ImageList = value; }
		}

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		/// <returns>The tab order of the control.</returns>
		[Localizable(false)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		
		/// <summary>
		/// Gets or sets the margin around a control.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Windows.Forms.Padding"/> representing the control's margin, in pixels.
		///    The default margin for controls is 3 pixels on all sides.
		/// </returns>
		[Localizable(false)]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		/// <summary>
		/// Gets or sets the amount of padding between a control and its contents.
		/// </summary>
		/// <returns>A <see cref="T:System.Windows.Forms.Padding"/> value representing the control's padding.
		///    The default value depends on the control.</returns>
		[Localizable(false)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		/// <summary>
		/// Gets or sets which edges of a control are anchored to the edges of its container.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.AnchorStyles"/> values.
		///    The default is Top and Left.
		/// </returns>
		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}

		/// <summary>
		/// Gets or sets which edge of the parent container a control is docked to.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.DockStyle"/> values.
		///    The default is <see cref="F:System.Windows.Forms.DockStyle.None"/>.
		/// </returns>
		[Localizable(false)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}
		
		// Enabled state requested while the parent was disabled.
		bool? localEnabled;

		/// <summary>
		/// Gets or sets a value indicating whether the control is enabled.
		/// </summary>
		/// <returns>
		/// true if the control is enabled; otherwise, false. The default is true.
		/// </returns>
		[Localizable(false)]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			
			set
			{
				// base.Enabled reads false while the parent is disabled, so after this assignment
				// a mismatch means the parent overruled the request.
				base.Enabled = value;
				
				// A pending true is kept so that OnParentEnabledChanged can apply it once the
				// parent is enabled again. A request that took effect clears any pending value.
				if(base.Enabled != value)
				{
					// Final value is the one from the parent.
					localEnabled = value;
				}
				else
				{
					localEnabled = null;
				}
					
				// Reads back the effective state, so a control held disabled by its parent gets
				// the disabled text colour even though true was requested.
				if(!Enabled)
				{
					// Visual feedback of enabled state. Needeed for non Button controls.
					ForeColor = Colors.DialogDisabledTextColor;
				}
				else
				{
					ForeColor = Colors.DialogTextColor;
				}
			}
		}

		bool isInContextMenu;

		/// <summary>
		/// Tells or sets whether the control will be shown in the current context menu.
		/// </summary>
		/// <returns>
		/// true if the control is a context menu item; otherwise, false.
		/// </returns>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the control will be shown in the current context menu.")]
		[DefaultValue(false)]
		public bool IsInContextMenu
		{
			get
			{
				return isInContextMenu;
			}
			
			set
			{
				isInContextMenu = value;
			}
		}
		
		bool isShownInContextMenu;

		bool IContextMenuControl.IsShownInContextMenu
		{
			get
			{
				return isShownInContextMenu;
			}
			
			set
			{
				isShownInContextMenu = value;
			}
		}
		
		/// <summary>
		/// Template control from which this control has been initialized.
		/// </summary>
		/// <filterpriority>1</filterpriority>
		public Control templateControl;
		
		/// <summary>Gets template control of the control.</summary>
		/// <returns>
		/// Template control or null.
		/// </returns>
		/// <filterpriority>1</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TemplateControl
		{
			get { return templateControl; }
		}
		
		bool presetsValue = true;
		
		/// <summary>
		/// Tells or sets whether the value is automatically preset with the last edited value.
		/// </summary>
		/// <returns>
		/// true if the value is automatically preset; false otherwise.
		/// </returns>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the value is automatically preset with the last edited value.")]
		[DefaultValue(true)]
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

		/// <summary>
		/// Gets the type of the preset value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type PresetValueType
		{
			get
			{
				// Three-state boxes are preset through the CheckState value as an Int32 (Unchecked
				// 0, Checked 1, Indeterminate 2), since a bool cannot hold the indeterminate
				// state.
				if(ThreeState) return typeof(Int32);
				
				return EditingValueType;
			}
		}
		
		/// <summary>
		/// Gets the preset value.
		/// </summary>
		/// <returns>
		/// The preset value, null if none.
		/// </returns>
		public object GetPresetValue()
		{
			if(ThreeState) return (Int32)CheckState;
				
			return EditingValue;
		}

		/// <summary>
		/// Sets the preset value.
		/// </summary>
		/// <param name="inValue">
		/// The preset value, null if none.
		/// </param>
		/// <returns>
		/// true if preset value has been set.
		/// </returns>
		public bool SetPresetValue(object inValue)
		{
			// Only a boxed Int32 restores a three-state box. The EditingValue assignment that
			// follows then ignores it, because it is not a bool.
			if(ThreeState && inValue is Int32)
			{
				CheckState = (CheckState)inValue;
			}
				
			// Non-bool values, including null, leave Checked unchanged, yet the method still
			// returns true.
			EditingValue = inValue;
				
			return true;
		}

		ToolTip toolTip = null;

		#endregion
		
		#region Event management

		#region IsShown property

		/// <summary>
		/// Public declared event.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;
		
		bool isShown;
		
		/// <summary>
		/// Tells or sets whether the control is displayed.
		/// </summary>
		/// <returns>
		/// true if the control is displayed, false otherwise.
		/// </returns>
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
				// Unchanged values return early, so IsShownChanged fires only on a real change.
				if(isShown == value) return;
				isShown = value;
				// At design time only the field changes: base.Visible is not touched and no event
				// is raised.
				if(IsDesigned) return;
				base.Visible = value;
				OnIsShownChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="E:IsShownChanged"/> event.
		/// </summary>
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if(IsShownChanged!=null) IsShownChanged(this, e);
		}
		
		#endregion

		#region Visible property (overriding)

		/// <summary>
		/// Gets or sets a value indicating whether the control and all its child controls
		/// are displayed.
		/// </summary>
		/// <returns>
		/// true if the control is displayed; otherwise, false. The default is true.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			// Hidden and marked obsolete as an error, so compiling code that uses Visible on this
			// type fails. Visibility goes through IsShown.
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Public declared event.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("VisibleChanged event cannot be used, use IsVisibleChanged.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler VisibleChanged;
		
		/// <summary>
		/// Overrides base method.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Throws as soon as a handler is attached to the event redeclared here. Handlers added
			// through a base-typed reference subscribe to the base event and are not affected.
			if(VisibleChanged != null) throw new NotSupportedException("VisibleChanged event cannot be used, use IsVisibleChanged.");
			base.OnVisibleChanged(e);
		}
		#endregion
		
		#endregion
		
		#region Properties (overriding)

		#region AccessibleDescription property (overriding)

		/// <summary>
		/// Gets or sets the accessible description of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription
		{
			get { return base.AccessibleDescription; }
			set { base.AccessibleDescription = value; }
		}
		
		#endregion
				
		#region AccessibleName property (overriding)

		/// <summary>
		/// Gets or sets the accessible name of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName
		{
			get { return base.AccessibleName; }
			set { base.AccessibleName = value; }
		}
		#endregion
		
		#region AccessibleRole property (overriding)

		/// <summary>
		/// Gets or sets the accessible role of the control, which specifies the type of user interface element of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole
		{
			get { return base.AccessibleRole; }
			set { base.AccessibleRole = value; }
		}
		
		#endregion
		
		#region BackColor property (overriding)

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		
		#endregion
				
		#region BackgroundImage property (overriding)

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion
		
		#region BackgroundImageLayout property (overriding)

		/// <summary>
		/// Gets or sets the background image layout as defined in the <see cref="T:System.Windows.Forms.ImageLayout"/> enumeration.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.ImageLayout"/> values.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}
		#endregion
				
		#region CausesValidation property (overriding)

		/// <summary>
		/// Gets or sets a value indicating whether entering the control causes validation to be performed on
		/// any controls that require validation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}
		#endregion
		
		#region ContextMenuStrip property (overriding)

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}
		#endregion
		
		#region Cursor property (overriding)

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}
		
		#endregion
		
		#region ForeColor property (overriding)

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		#endregion
				
		#region RightToLeft property (overriding)

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.RightToLeft"/> values.
		///    The default is Inherit.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { base.RightToLeft = value; }
		}
		#endregion
		
		#region Tag property (overriding)

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Object"/> containing data about the control. The default is null.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}
		#endregion
				
		#region UseWaitCursor property (overriding)

		/// <summary>
		/// Gets or sets a value indicating whether to use the wait cursor for the current control and all child controls.
		/// </summary>
		/// <returns>
		/// true to use the wait cursor for the current control and all child controls; otherwise, false. 
		///    The default is false.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}
		#endregion

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		/// <returns>
		/// The <see cref="T:System.Drawing.Font"/> to apply to the text displayed by the control.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		#endregion
		
		#region methods (overriding)

		#region OnLeave method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Leave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data. </param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			// Repaints so that the focus rectangle drawn at the end of OnPaint disappears when
			// focus leaves.
			Invalidate();
		}
		#endregion
		#region OnEnter method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Enter"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data. </param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Repaints so that the focus rectangle drawn at the end of OnPaint appears when focus
			// arrives.
			Invalidate();
		}
		#endregion

		#region OnCheckedChanged method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.CheckBox.CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data. </param>
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			
			// Runs after the base call, so CheckedChanged subscribers have already seen the new
			// value when the context-menu control is closed.
			Tools.CloseContextMenuControl(this);

			ZalsaNia.Kernel.SX.Diagnostics.Trace.WriteTimeAndLine(Tools.GetNameForTrace(this) + " CheckedChanged: " + Checked.ToString());
		}
		#endregion
		#region OnParentEnabledChanged method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.ParentEnabledChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data. </param>
		protected override void OnParentEnabledChanged(EventArgs e)
		{
			base.OnParentEnabledChanged(e);
			
			// The pending request is applied only once the parent is enabled again. Assigning
			// Enabled runs the setter, which also refreshes ForeColor.
			if(Parent.Enabled && localEnabled != null)
			{
				Enabled = (bool)localEnabled;
				localEnabled = null;
			}
		}
		
		#endregion
		
		#endregion
		
		#region IDataGridViewEditingControl Members

		/// <summary>
		/// Gets the data type of the value that the editing control represents.
		/// </summary>
		/// <returns>
		/// Always returns typeof(bool).
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type EditingValueType
		{
			get { return typeof(bool); }
		}

		/// <summary>
		/// Gets or sets the value of the editing control.
		/// </summary>
		/// <returns>
		/// The value of the editing control or null.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object EditingValue
		{
			get { return Checked; }
			set
			{
				// Null, Int32 and any other non-bool value are ignored, so an empty cell parsed to
				// null keeps the current Checked state.
				if (!(value is bool)) return;
				Checked = (bool)value;
			}
		}
		
		/// <summary>
		/// Gets the type of the cells in which can be displayed the editing control.
		/// Always returns <see cref="T:DataGridViewEditingTextBoxCell"/>.
		/// </summary>
		/// <returns>
		/// Always <see cref="T:DataGridViewEditingTextBoxCell"/>.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CellType
		{
			get { return typeof(DataGridViewEditingTextBoxCell); }
		}
		
		/// <summary>
		/// Gets the type of the columns in which can be displayed the editing control.
		/// Always returns <see cref="T:DataGridViewEditingColumn"/> columns.
		/// </summary>
		/// <returns>
		/// Always DataGridViewEditingColumn.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ColumnType
		{
			get { return typeof(DataGridViewEditingColumn); }
		}

		/// <summary>
		/// Gets the formatted value of the editing control.
		/// </summary>
		/// <returns>
		/// The current formatted value of the editing control.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		public virtual object FormatValue(object inValue)
		{
			// Null formats as an empty cell, true as the control Text, and false as
			// DataGridViewUncheckedCellText, which may be null. For example, Text "Locked" gives
			// "Locked" for true. A non-null, non-bool value throws InvalidCastException when
			// unboxed.
			if (inValue == null) return "";
			if ((bool)inValue) return Text;
			return DataGridViewUncheckedCellText;
		}

		/// <summary>
		/// Converts a formatted value into a real value.
		/// </summary>
		/// <param name="inValue">Formatted value.</param>
		/// <returns>Real value.</returns>
		public virtual object ParseValue(object inValue)
		{
			// A non-string argument throws InvalidCastException. An empty string parses to null.
			// Any other string, null included, is true only when it equals Text exactly, so the
			// unchecked text and unknown strings both parse to false.
			string stringValue = (string)inValue;
			if (stringValue == "") return null;
			return stringValue == Text;
		}

		/// <summary>
		/// Initializes attributes of editing control from a template control.
		/// </summary>
		public virtual void InitializeFromTemplate(Control inTemplateControl)
		{
			CheckBox checkBox = inTemplateControl as CheckBox;
			// Derived check boxes qualify as templates; any other control type throws before
			// anything is copied.
			if (checkBox == null) throw new Exception("Template control must inherit from CheckBox.");
			BackColor = checkBox.BackColor;
			ForeColor = checkBox.ForeColor;
			Text = checkBox.Text;
			DataGridViewUncheckedCellText = checkBox.DataGridViewUncheckedCellText;
			// Copied after the text properties. Setting Checked can raise CheckedChanged, and its
			// handlers then already see the template's texts.
			Checked = checkBox.Checked;
			// Stored last, so TemplateControl is set only once all properties have been copied.
			templateControl = checkBox;
		}

		/// <summary>
		/// Gets or sets the DataGridView that contains the editing control.
		/// </summary>
		/// <returns>
		/// The DataGridView that contains the editing control.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.DataGridView EditingControlDataGridView
		{
			get { return dataGridView; }
			set { dataGridView = value; }
		}

		/// <summary>
		/// Gets or sets the formatted value of the editing control, 
		/// i.e the value formatted like it appears in cell. Calls FormatValue and ParseValue.
		/// </summary>
		/// <returns>
		/// The current formatted value of the editing control.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingControlFormattedValue
		{
			// Goes through FormatValue and ParseValue. Writing an empty string leaves Checked
			// unchanged, because it parses to null.
			get { return FormatValue(EditingValue); }
			set { EditingValue = ParseValue(value); }
		}
		
		/// <summary>
		/// Calls FormatValue.
		/// </summary>
		/// <param name="inContext">Ignored.</param>
		/// <returns>
		/// Return EditingControlFormattedValue.
		/// </returns>
		public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return EditingControlFormattedValue;
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key that
		/// the editing control should process or a special key that the DataGridView
		/// should process.
		/// </summary>
		/// <param name="inKeyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values.
		///    </param>
		/// <param name="inDataGridViewWantsInputKey">DataGridView.EditingControlWantsInputKey.</param>
		/// <returns>
		/// True if inDataGridViewWantsInputKey is false.
		/// </returns>
		/// <filterpriority>1</filterpriority> 
		public bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			// Keys the grid claims are left to the grid; every other key goes to this control.
			return(!inDataGridViewWantsInputKey);
		}

		/// <summary>
		/// Prepares the currently selected cell for editing.
		/// Does nothing.
		/// </summary>
		/// <param name="inSelectAll">If true, all the text is to be selected. </param>
		/// <filterpriority>1</filterpriority> 
		public void PrepareEditingControlForEdit(bool inSelectAll)
		{
		}

		/// <summary>
		/// Gets a value that determines whether the value of the editing control causes
		/// the containing cell to reposition its editing control.
		/// Always returns false.
		/// </summary>
		/// <returns>
		/// Always returns false.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RepositionEditingControlOnValueChange
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets or sets the index of the row in which is contained the cell
		/// for which to run the cell edition.
		/// </summary>
		/// <returns>
		/// The index of the row in which is contained the cell for which to run the cell edition.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditingControlRowIndex
		{
			get
			{
				return rowIndex;
			}

			set
			{
				rowIndex = value;
			}
		}

		/// <summary>
		/// Gets mouse icon to show when the mouse is over the DataGridView but in another cell.
		/// </summary>
		/// <returns>
		/// The cursor by default.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public Cursor EditingPanelCursor
		{
			get { return Cursor; }
		}

		/// <summary>
		/// Applies the specified cell style to the editing control.
		/// Does nothing.
		/// </summary>
		/// <param name="inDataGridViewCellStyle">The cell style to apply.</param>
		/// <filterpriority>1</filterpriority> 
		public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
		{
		}
		
		/// <summary>
		/// Gets or sets a value tells that the value in the editing control
		/// has changed and that the cell must be updated.
		/// </summary>
		/// <returns>
		/// The value in the editing control has changed and that the cell must be updated.
		/// </returns>
		/// <filterpriority>2</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool System.Windows.Forms.IDataGridViewEditingControl.EditingControlValueChanged
		{
			get {return valueChanged;}
			set {valueChanged = value;}
		}
		
		#endregion
		
		/// <summary>
		/// Gets whether the control is being designed.
		/// </summary>
		/// <filterpriority>1</filterpriority> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				// DesignMode is false for controls that are not directly sited, so
				// Tools.IsDesigned is consulted whenever it is false.
				if(DesignMode) return true;

				return Tools.IsDesigned(this);
			}
		}
				
		/// <summary>
		/// Gets the dialog containing this control.
		/// </summary>
		/// <returns>
		/// The dialog containing this control.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		#region Dispose method (overriding)

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:CheckBox"/> and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only
		///    unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The strip is treated as owned by this control: a strip shared with other
				// controls is disposed here too, and the property is cleared afterwards.
				if (ContextMenuStrip != null)
				{
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
				
				if(toolTip != null)
				{
					// Associations are removed before the tooltip created in OnMouseEnter is
					// disposed and the field reset.
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}
				
				// Check for availability of a GC session.
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
				{
					// Check if this object is collected or forgotten.
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
				}
			}
			// Base disposal runs last, after the strip and tooltip have been released.
			base.Dispose(disposing);
		}

		#endregion
		
		/// <summary>
		/// Returns the distance between the upper-left and lower-right corners
		/// of the rectangular region that is equal to the requested size
		/// for this <see cref="CheckBox"/>.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>
		/// An ordered pair of type <see cref="T:Size"/> representing the width
		/// and height of a rectangle.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// With Button appearance and AutoEllipsis, the preferred size is the current size.
			// Auto-sizing layouts therefore do not grow the control to fit long text, and the
			// ellipsis stays.
			if (AutoEllipsis && Appearance == System.Windows.Forms.Appearance.Button)
			{
				return Size;
			}
			
			return base.GetPreferredSize(proposedSize);
		}

		#region ProcessCmdKey method (overriding)

		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference,
		///    that represents the window message to process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values
		///    that represents the key to process.</param>
		/// <returns>
		/// true if the keystroke was processed and consumed by the control; otherwise, false
		///    to allow further processing.
		/// </returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// A key consumed by the help handling never reaches the base command-key processing.
			if (Tools.ProcessCmdKeyForHelp(this, ref msg, keyData)) return true;
			
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion
		
		/// <summary>
		/// Raises the <see cref="E:MouseEnter"/> event.
		/// </summary>
		/// <param name="eventargs">An <see cref="T:EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs eventargs)
		{
			// base.OnMouseEnter can show its own tooltip for clipped text when AutoEllipsis is on.
			// AutoEllipsis is switched off around that call when a tooltip text is set, or, before
			// Vista, when the text fits with a 10-pixel margin. For example, text 80 pixels wide
			// in a 100-pixel client gives 90 < 100, so it is switched off.
			bool currentAutoEllipsis = false;
			if (!string.IsNullOrEmpty(ToolTipText) || (!ZalsaNia.Kernel.SX.Environment.OSVersion.IsAtLeastVista && TextRenderer.MeasureText(Text, Font).Width + 10 < ClientSize.Width))
			{
				currentAutoEllipsis = AutoEllipsis;
				AutoEllipsis = false;
			}

			base.OnMouseEnter(eventargs);

			if (!string.IsNullOrEmpty(ToolTipText))
			{
				// The tooltip is created on the first hover with text and reused afterwards;
				// Dispose releases it.
				if (toolTip == null) toolTip = new ToolTip();
				// Set again on every enter, because OnMouseLeave and the ToolTipText setter clear
				// all associations.
				toolTip.SetToolTip(this, ToolTipText);
			}
			
			if (!string.IsNullOrEmpty(ToolTipText) || !ZalsaNia.Kernel.SX.Environment.OSVersion.IsAtLeastVista)
			{
				AutoEllipsis = currentAutoEllipsis;
			}
		}

		#region OnMouseLeave method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="eventargs">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs eventargs)
		{
			base.OnMouseLeave(eventargs);

			// Clearing on leave means the next enter attaches the current ToolTipText. An emptied
			// text attaches nothing.
			if (toolTip != null) toolTip.RemoveAll();
		}

		#endregion

		#region ShowKeyboardCues property (overriding)

		/// <summary>
		/// Gets whether to show the keyboard shortcuts.
		/// Always false.
		/// </summary>
		/// <returns>
		/// Always false.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			get
			{
				// Sealed so derived controls cannot bring back keyboard cue underlines, in line
				// with UseMnemonic being false.
				return false;
			}
		}

		#endregion

		#region IsInputKey method (overriding)

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="inKey">One of the <see cref="T:Keys"/> values.</param>
		/// <returns>True if inKey is in RegularInputKeys.</returns>
		protected override bool IsInputKey(Keys inKey)
		{
			if (RegularInputKeys != null)
			{
				foreach (Keys regularInputKey in RegularInputKeys)
				{
					// The comparison is on the whole Keys value, modifiers included: listing
					// Keys.Enter does not cover Shift+Enter.
					if (inKey == regularInputKey) return true;
				}
			}
			return base.IsInputKey(inKey);
		}
		
		#endregion

		#region OnCreateControl method (overriding)

		/// <summary>
		/// Performs the creation of the control.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// The result is discarded; the line only evaluates the IsDesigned getter once the
			// control has been created.
			_ = IsDesigned;
		}

		#endregion		
		
		#region OnPaint method (overriding)

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Custom text drawing applies only to this exact type, when it is not auto-sized and
			// sits inside a Dialog or an EnhancedContainer. Derived types and other hosts use base
			// painting alone.
			if((Dialog == null && !(Parent is EnhancedContainers.EnhancedContainer)) || AutoSize || GetType() != typeof(CheckBox))
			{
				base.OnPaint(e);
			}
			else
			{
				// The base draws the box and its own text first. The text area is then covered
				// with BackColor and the text redrawn on top.
				base.OnPaint(e);

				Rectangle backRectangle = ClientRectangle;

				// Prepare the text zone.
				if(Image != null)
				{
					// The text zone starts after the image, or after a 16-pixel box glyph when
					// there is none, both scaled, plus Padding.Left.
					backRectangle.X += DpiHelper.MultiplyByScaleFactor(Image.Width) + Padding.Left;
					backRectangle.Width -= DpiHelper.MultiplyByScaleFactor(Image.Width);
				}
				else
				{
					backRectangle.X += DpiHelper.MultiplyByScaleFactor(16) + Padding.Left;
					backRectangle.Width -= DpiHelper.MultiplyByScaleFactor(16);
				}

				Size textSize = e.Graphics.MeasureString(Text, Font, ClientRectangle.Width).ToSize();

				int halfShiftTextY = (backRectangle.Height - (textSize.Height + Padding.Top - Padding.Bottom)) / 2;
				if(halfShiftTextY < 0) halfShiftTextY = 0;
				
				using(SolidBrush backgroundBrush = new SolidBrush(BackColor))
				{
					// Filling erases the text drawn by the base, so only the redrawn text shows.
					e.Graphics.FillRectangle(backgroundBrush, backRectangle);
				}
				
				Color textColor = ForeColor;
				if(!Enabled)
				{
					// The disabled state always uses the dialog disabled colour, whatever
					// ForeColor holds.
					textColor = Colors.DialogDisabledTextColor;
				}
				
				// NoPrefix keeps ampersands literal, as UseMnemonic is false. WordBreak lets the
				// text wrap unless AutoEllipsis forces a single line below.
				TextFormatFlags formatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding;
				
				if(AutoEllipsis)
				{
					// SingleLine overrides WordBreak, so the ellipsis appears at the end of one
					// line.
					formatFlags |= TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
				}

				switch(TextAlign)
				{
					case ContentAlignment.TopLeft :
						// Default is zero, so top-left adds no flag; left alignment is likewise
						// just the absence of Right.
						formatFlags |= TextFormatFlags.Default;
						break;
					case ContentAlignment.MiddleLeft :
						formatFlags |= TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.BottomLeft :
						formatFlags |= TextFormatFlags.Bottom;
						break;
					case ContentAlignment.TopCenter :
						formatFlags |= TextFormatFlags.HorizontalCenter;
						break;
					case ContentAlignment.MiddleCenter :
						formatFlags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.BottomCenter :
						formatFlags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
						break;
					case ContentAlignment.TopRight :
						formatFlags |= TextFormatFlags.Right;
						break;
					case ContentAlignment.MiddleRight :
						formatFlags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
						break;
					case ContentAlignment.BottomRight :
						formatFlags |= TextFormatFlags.Bottom | TextFormatFlags.Right;
						break;
				}
				
				// The width runs from the text zone start to the client's right edge, and the
				// height is the whole client, so vertical alignment is relative to the full
				// control. For example, a 100-pixel client with the zone at 16 gives an 84-pixel
				// text rectangle.
				TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(backRectangle.X, ClientRectangle.Y, ClientRectangle.Width - backRectangle.X, ClientRectangle.Height), textColor, formatFlags);
			}
			
			// Drawn in both branches and after the text, so the focus rectangle stays on top.
			if(Focused)
			{
				Tools.DrawFocusRectangle(e.Graphics, Text, Font, ClientRectangle);
			}
		}
		#endregion
	}
}
