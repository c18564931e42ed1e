using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Rich text box control.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.RichTextBox))]
	public class RichTextBox : System.Windows.Forms.RichTextBox, IDataGridViewGenericEditingControl, IDataGridViewEditingControl, ITemplatableControl, IControl, IValueProviderEditingControl, IRequirableControl, ICurrentErrorControl, IPresettableControl, IExplicitCurrentErrorControl, IPromptControl, IVirtualKeyboardControl
	{
		private bool isShown;
		/// <summary>
		/// When null, only the keys the base control accepts are treated as input.
		/// </summary>
		private Keys[] regularInputKeys;
		private System.Windows.Forms.DataGridView dataGridView;
		private int rowIndex;
		private bool valueChanged;
		private bool presetsValue;
		private PaneTitle paneTitle;
		protected Control templateControl;
		private string currentValueError;
		/// <summary>
		/// These defaults must match the DefaultValue(true) attributes, or the designer will
		/// serialize or reset them wrongly.
		/// </summary>
		private bool requiresValue = true;
		private bool managesCurrentError = true;

		/// <summary>
		/// Default control constructor.
		/// </summary>
		public RichTextBox()
		{
			// The isShown field starts false, so this assignment counts as a change. It sets
			// base.Visible to true and raises IsShownChanged, unless IsDesigned already reports
			// true. Without it, IsShown would read false while the control is visible.
			this.IsShown = true;
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		#region Designer Properties
		/// <summary>
		/// Gets or sets the border style for the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new BorderStyle BorderStyle
		{
			get
			{
				return System.Windows.Forms.BorderStyle.FixedSingle;
			}
			set
			{
				new Exception("BorderStyle property can't be changed: must be System.Windows.Forms.BorderStyle.FixedSingle.");
			}
		}

		/// <summary>
		/// Tells or sets keys considered as regular input keys.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Keys[] RegularInputKeys
		{
			get
			{
				return this.regularInputKeys;
			}
			set
			{
				this.regularInputKeys = value;
			}
		}
		/// <summary>
		/// Tells or sets the TabIndex.
		/// </summary>
		[Localizable(false)]
		public new int TabIndex
		{
			// This is redeclared only to carry Localizable(false), so the designer writes the
			// value into code instead of per-culture resources. Behaviour is the base's.
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		/// <summary>
		/// Tells or sets the margin.
		/// </summary>
		[Localizable(false)]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}
		/// <summary>
		/// Tells or sets the padding.
		/// </summary>
		[Localizable(false)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}
		/// <summary>
		/// Tells or sets the anchor.
		/// </summary>
		[Localizable(false)]
		public new AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}
		/// <summary>
		/// Tells or sets the dock.
		/// </summary>
		[Localizable(false)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}
		/// <summary>
		/// Tells or sets whether the control is enabled.
		/// </summary>
		[Localizable(false)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// Tells or sets whether keyboard cues are shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected sealed override bool ShowKeyboardCues
		{
			// Keyboard cues are never shown, and derived classes cannot change that.
			get { return false; }
		}
		/// <summary>
		/// Tells or sets the font.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		#endregion

		#region Not Supported Properties
		/// <summary>
		/// Tells or sets whether the control is visible.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Visible property cannot be used, use IsShown.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			// Obsolete with error set to true makes any compile-time use of Visible through this
			// type fail to build. Code holding the control as a base type still reaches
			// base.Visible.
			get { return base.Visible; }
			set { base.Visible = value; }
		}
		/// <summary>
		/// Event raised when property Visible has changed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("VisibleChanged event cannot be used, use IsShownChanged.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler VisibleChanged;
		/// <summary>
		/// Default On method for the event VisibleChanged.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// This throws whenever the base visibility changes while anything is subscribed to the
			// hidden VisibleChanged event. When nothing is subscribed, the base event still fires
			// for subscribers that see the control as a plain Control.
			if (this.VisibleChanged != null)
			{
				throw new NotSupportedException("VisibleChanged event cannot be used, use IsShownChanged.");
			}

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Tells or sets the description for accessibility apps.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleDescription
		{
			// This is redeclared only to hide it from the property grid and keep the designer from
			// serializing it. Behaviour is the base's.
			get { return base.AccessibleDescription; }
			set { base.AccessibleDescription = value; }
		}
		/// <summary>
		/// Tells or sets the name for accessibility apps.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string AccessibleName
		{
			get { return base.AccessibleName; }
			set { base.AccessibleName = value; }
		}
		/// <summary>
		/// Tells or sets the role for accessibility apps.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AccessibleRole AccessibleRole
		{
			get { return base.AccessibleRole; }
			set { base.AccessibleRole = value; }
		}
		/// <summary>
		/// Tells the control automatically adjusts its size.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}
		/// <summary>
		/// Tells or sets the back color.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		/// <summary>
		/// Tells or sets the back ground image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		/// <summary>
		/// Tells or sets the layout of the back ground image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}
		/// <summary>
		/// Tells or sets whether the control causes validation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}
		/// <summary>
		/// Tells or sets the context menu strip.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}
		/// <summary>
		/// Tells or sets the cursor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}
		/// <summary>
		/// Tells or sets the ime mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}
		/// <summary>
		/// Tells or sets the right to left.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { base.RightToLeft = value; }
		}
		/// <summary>
		/// Tells or sets the associated object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}
		/// <summary>
		/// Tells or sets whether the wait cursor is shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}
		#endregion
		

		#region Overrides
		/// <summary>
		/// Called when the control is destroyed.
		/// </summary>
		/// <param name="disposing">The control is being disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Whatever strip is assigned is disposed along with this control. A strip shared
				// by several controls would become unusable once the first of them is disposed.
				if (this.ContextMenuStrip != null)
				{
					this.ContextMenuStrip.Dispose();
					this.ContextMenuStrip = null;
				}

				// This check runs only on explicit disposal, not on the finalizer path.
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
				{
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
				}
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Raises the IsShownChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnIsShownChanged(EventArgs e)
		{
			if (this.IsShownChanged != null)
			{
				this.IsShownChanged(this, e);
			}
		}
		/// <summary>
		/// Determines whether the character is an input character that the control recognises.
		/// </summary>
		/// <param name="inKey">The key to check.</param>
		/// <returns>true if the control should process this key; otherwise, false.</returns>
		protected override bool IsInputKey(Keys inKey)
		{
			// A null array means no extra keys. Matching is exact, including modifiers, so
			// Keys.Tab does not match Keys.Shift | Keys.Tab.
			if (this.RegularInputKeys != null)
			{
				foreach (Keys key in this.RegularInputKeys)
				{
					if (inKey == key)
					{
						return true;
					}
				}
			}

			return base.IsInputKey(inKey);
		}

		/// <summary>
		/// Raises the CreateControl event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
		}
		/// <summary>
		/// Raises the Enter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			// There is no stored old value to compare with, so IsEditedChanged is raised on every
			// enter and leave. Handlers read IsEdited, which comes from ContainsFocus at that
			// moment.
			this.OnIsEditedChanged(EventArgs.Empty);
		}
		/// <summary>
		/// Raises the Leave event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			this.OnIsEditedChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the Text changed event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// Error tracking is skipped while designing, so text typed on the design surface never
			// sets an error.
			if (this.IsDesigned)
			{
				return;
			}

			this.UpdateCurrentError();
		}
		#endregion Overrides

		#region IDataGridViewGenericEditingControl Interface Implementation
		/// <summary>
		/// Gets the type of the editing value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type EditingValueType
		{
			get { return typeof(System.String); }
		}
		/// <summary>
		/// Gets or sets the editing control's value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingValue
		{
			get { return this.Text; }
			set
			{
				// Values that are not strings, including null, are ignored and Text keeps its old
				// value.
				if (!(value is System.String))
				{
					return;
				}
				this.Text = (System.String)value;
			}
		}
		/// <summary>
		/// Tells the type of the edited cell.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CellType
		{
			// The grid column and cell types this editor is paired with.
			get { return typeof(DataGridViewEditingTextBoxCell); }
		}
		/// <summary>
		/// Tells the type of the edited column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ColumnType
		{
			get { return typeof(DataGridViewEditingColumn); }
		}
		/// <summary>
		/// Executed when a data grid view tries to format the value.
		/// </summary>
		/// <param name="inValue">The value to format.</param>
		/// <returns>The formatted value.</returns>
		public virtual object FormatValue(object inValue)
		{
			// The cast throws InvalidCastException for a non-string value, while null passes
			// through as null.
			return (System.String)inValue;
		}
		/// <summary>
		/// Executed when a data grid view tries to parse the value.
		/// </summary>
		/// <param name="inValue">The value to parse.</param>
		/// <returns>The parsed value.</returns>
		public virtual object ParseValue(object inValue)
		{
			// The same cast rule as FormatValue applies: null is returned as is, and any other
			// non-string value throws.
			return (System.String)inValue;
		}

		/// <summary>
		/// Initializes common properties of the specified control,
		/// according to those of the control passed in parameter.
		/// </summary>
		/// <param name="inTemplateControl">The control from which copying initial properties.</param>
		public void InitializeFromTemplate(Control inTemplateControl)
		{
			// Only this namespace's RichTextBox, or a subclass of it, is accepted. A plain Windows
			// Forms RichTextBox or any other control throws.
			RichTextBox lTemplateControl = inTemplateControl as RichTextBox;

			if (lTemplateControl == null)
			{
				throw new Exception("Template control must inherit from RichTextBox.");
			}

			// Only the colours are copied. The template itself is kept by reference and exposed
			// through TemplateControl.
			this.BackColor = lTemplateControl.BackColor;
			this.ForeColor = lTemplateControl.ForeColor;
			this.templateControl = inTemplateControl;
		}
		/// <summary>
		/// Gets the base template control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TemplateControl
		{
			get { return this.templateControl; }
		}
		/// <summary>
		/// Gets the datagridview currently hosting the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.DataGridView EditingControlDataGridView
		{
			get { return this.dataGridView; }
			set { this.dataGridView = value; }
		}
		/// <summary>
		/// Gets or sets the editing control's formatted value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingControlFormattedValue
		{
			// This goes through EditingValue, so it returns Text, passed through FormatValue.
			get { return this.FormatValue(this.EditingValue); }
			set { this.EditingValue = this.ParseValue(value); }
		}
		/// <summary>
		/// Returns the edited value in the desired representation.
		/// </summary>
		/// <param name="inContext">An error context that can be used to retrieve a user-supplied representation.</param>
		/// <returns>The formatted edited value.</returns>
		public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return this.EditingControlFormattedValue;
		}
		/// <summary>
		/// Called when a data grid view deems that the editing control wants an updated navigation key.
		/// </summary>
		/// <param name="inKeyData">The navigation key.</param>
		/// <param name="inDataGridViewWantsInputKey">true when the data grid view wants to handle the specified navigation key; otherwise, false.</param>
		/// <returns>True when the editing control effectively wants to process the input key.</returns>
		public virtual bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			// The control claims a key only when the grid does not want it, so the two never both
			// handle the same key.
			return !inDataGridViewWantsInputKey;
		}
		/// <summary>
		/// Called by a data grid view when changes must be commited to the underlying cell.
		/// </summary>
		/// <param name="inSelectAll">A value indicating whether the editing control should select all its contente.</param>
		public virtual void PrepareEditingControlForEdit(bool inSelectAll)
		{
		}
		/// <summary>
		/// If the control needs to be repositioned when its value changes, the editing
		/// control signals that by returning true by this property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool RepositionEditingControlOnValueChange
		{
			get
			{
				// The grid never repositions this editor when its value changes.
				return false;
			}
		}
		/// <summary>
		/// Gets or sets the index of the cell being edited.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditingControlRowIndex
		{
			get { return this.rowIndex; }
			set { this.rowIndex = value; }
		}
		/// <summary>
		/// Gets the cursor used when the mouse pointer is over the Editing Panel.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Cursor EditingPanelCursor
		{
			// This is the same cursor as the control's own Cursor.
			get { return this.Cursor; }
		}
		/// <summary>
		/// Executed when a data grid view updates a cell style
		/// when cell export starts.
		/// </summary>
		/// <param name="inDataGridViewCellStyle">The updated cell style.</param>
		public virtual void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
		{
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			// The flag is only stored here. The grid reads and resets it through the interface.
			get { return this.valueChanged; }
			set { this.valueChanged = value; }
		}

		/// <summary>
		/// Tells or sets the presets value.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the value is automatically preset with the last edited value.")]
		[DefaultValue(false)]
		public bool PresetsValue
		{
			get { return this.presetsValue; }
			set { this.presetsValue = value; }
		}
		/// <summary>
		/// Gets the preset value type.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type PresetValueType
		{
			get { return this.EditingValueType; }
		}
		/// <summary>
		/// Gets the preset value.
		/// </summary>
		/// <returns>The preset value.</returns>
		public object GetPresetValue()
		{
			return this.EditingValue;
		}
		/// <summary>
		/// Sets the preset value.
		/// </summary>
		/// <param name="inValue">The given value.</param>
		/// <returns>Whether the method has been able to preset the control value.</returns>
		public bool SetPresetValue(object inValue)
		{
			// This always reports success. A non-string value is dropped by EditingValue, and the
			// text stays as it was.
			this.EditingValue = inValue;
			return true;
		}
		#endregion IDataGridViewGenericEditingControl Interface Implementation

		#region IRequirableControl Interface Implementation
		/// <summary>
		/// Event fired when RequiresValue property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the RequiresValue property has changed.")]
		public event EventHandler RequiresValueChanged;
		/// <summary>
		/// Event fired when CurrentError property has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the CurrentError property has changed.")]
		public event EventHandler CurrentErrorChanged;
		/// <summary>
		/// Event fired during UpdateCurrentError processing, if no error has been found.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		/// <summary>
		/// Tells or sets whether a value is required.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether a value is required.")]
		[DefaultValue(true)]
		public virtual bool RequiresValue
		{
			get { return this.requiresValue; }
			set
			{
				// Setting the current value again raises no event and does not recompute the
				// error.
				if (this.requiresValue == value)
					return;

				this.requiresValue = value;
				this.OnRequiresValueChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Gets the current error, null if there's no error.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get { return this.currentValueError; }
		}
		/// <summary>
		/// Tells or sets whether the management of the current error is activated.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether the management of the current error is activated.")]
		[DefaultValue(true)]
		public bool ManagesCurrentError
		{
			get { return this.managesCurrentError; }
			set { this.managesCurrentError = value; }
		}
		/// <summary>
		/// Tells whether control displays an error icon at its right when there's an error, null if there's no error.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowsErrorIcon
		{
			get { return true; }
		}

		/// <summary>
		/// Updates the current current error.
		/// </summary>
		public void UpdateCurrentError()
		{
			// The shared CurrentErrorControl helper does the work. The explicit
			// IExplicitCurrentErrorControl members below are what let code outside the class reach
			// the protected hooks and the private error field.
			CurrentErrorControl.UpdateCurrentError(this);
		}
		/// <summary>
		/// Updates the current current error.
		/// </summary>
		/// <param name="outError">The updated error.</param>
		/// <returns>false if no error has been found during the update process.</returns>
		protected virtual bool UpdateCurrentError(out string outError)
		{
			// This returns true for null or empty text and false otherwise. For example, "" gives
			// true and " " gives false, so whitespace counts as a value. outError is always left
			// null here.
			outError = null;

			return String.IsNullOrEmpty(this.Text);
		}

		/// <summary>
		/// Raises the RequiresValueChanged event and calls method UpdateCurrentError.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected virtual void OnRequiresValueChanged(EventArgs e)
		{
			// The error is recomputed before RequiresValueChanged handlers run, and this step is
			// skipped in the designer.
			if (!this.IsDesigned)
			{
				this.UpdateCurrentError();
			}

			if (this.RequiresValueChanged != null)
			{
				this.RequiresValueChanged(this, e);
			}
		}
		#endregion

		#region IExplicitCurrentErrorControl Members
		/// <summary>
		/// Raises the CurrentErrorChanged event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected virtual void OnCurrentErrorChanged(EventArgs e)
		{
			if (this.CurrentErrorChanged != null)
			{
				this.CurrentErrorChanged(this, e);
			}
		}
		/// <summary>
		/// Raises the UpdatingCurrentError event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			if (this.UpdatingCurrentError != null)
			{
				this.UpdatingCurrentError(this, e);
			}
		}

		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			// Only the field is set here. CurrentErrorChanged is raised separately, through
			// NotifyCurrentErrorChanged.
			this.currentValueError = inError;
		}

		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return this.UpdateCurrentError(out outError);
		}

		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			this.OnCurrentErrorChanged(e);
		}

		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			this.OnUpdatingCurrentError(e);
		}
		#endregion

		#region IPromptControl Interface Implementation
		/// <summary>
		/// Event fired when property IsEdited has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the IsEdited property has changed.")]
		public event EventHandler IsEditedChanged;
		/// <summary>
		/// Event fired when property Prompt has changed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the Prompt property has changed.")]
		public event EventHandler PromptChanged;

		/// <summary>
		/// Gets whether the control has the focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEdited
		{
			// This is true when this control or any of its children holds the focus.
			get { return this.ContainsFocus; }
		}
		private string prompt;
		/// <summary>
		/// Gets or sets the prompt.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the prompt displayed when control gets focus.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public string Prompt
		{
			get
			{
				return this.prompt;
			}
			set
			{
				// String equality compares by value, so setting the same text again, or null over
				// null, raises no event.
				if (this.prompt == value)
				{
					return;
				}

				this.prompt = value;
				this.OnPromptChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Raises the IsEditedChanged event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected virtual void OnIsEditedChanged(EventArgs e)
		{
			if (this.IsEditedChanged != null)
			{
				this.IsEditedChanged(this, e);
			}
		}
		/// <summary>
		/// Raises the PromptChanged event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected virtual void OnPromptChanged(EventArgs e)
		{
			if (this.PromptChanged != null)
			{
				this.PromptChanged(this, e);
			}
		}
		#endregion



		#region IVisibleControl Interface Implementation
		/// <summary>
		/// Event fired when property IsShown has changed.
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
			get { return this.isShown; }
			set
			{
				// Repeating the current value returns here, so the visibility write and
				// IsShownChanged happen only on a real change.
				if (this.isShown == value)
				{
					return;
				}

				this.isShown = value;

				// The field is updated even in the designer, but base.Visible is left alone and no
				// event is raised there, so the control stays visible on the design surface
				// whatever IsShown holds.
				if (this.IsDesigned)
				{
					return;
				}

				// The base property is used because this type's own Visible is marked obsolete as
				// an error.
				base.Visible = value;

				this.OnIsShownChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region IControl Interface Implementation
		/// <summary>
		/// Gets the dialog containing the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ZalsaNia.Kernel.WX.Dialogs.Dialog Dialog
		{
			// The parent dialog is searched on every read and is not cached, so the result follows
			// any reparenting.
			get { return Dialogs.Tools.SearchParentDialog(this); }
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
				// DesignMode is true only when this control itself is sited in a designer, so the
				// second check runs for every other case.
				if (this.DesignMode)
				{
					return true;
				}
				return Tools.IsDesigned(this);
			}
		}
		/// <summary>
		/// Tells or sets the pane title the control belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get { return this.paneTitle; }
			set { this.paneTitle = value; }
		}
		#endregion
	}
}
