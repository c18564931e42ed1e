using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A combo box of the application, that also edits the cells of a grid: its value may be required
	/// (its current error then tells when nothing is chosen), it is preset with the last chosen item,
	/// it tells the tool tip of the item under the mouse in its drop-down list, and it proposes the
	/// completions its handlers give while the user types.
	/// </summary>
	public class ComboBox : System.Windows.Forms.ComboBox, IDataGridViewGenericEditingControl, IPresettableControl, IRequirableControl, IExplicitCurrentErrorControl, IPromptControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;
		private Control templateControl;
		private System.Windows.Forms.DataGridView dataGridView;
		private int rowIndex;
		private System.Windows.Forms.ToolTip toolTip;
		private bool valueChanged;
		private bool presetsValue = true;
		private bool requiresValue;
		private bool managesCurrentError = true;
		private string currentError;
		private bool isEdited;
		private string prompt;
		private int dropDownWidthExtra;
		private int toolTipIndex = -1;
		private ToolTip itemToolTip;
		private BitmapToolTipDisplayer bitmapToolTipDisplayer;
		private ComboBoxCompletionForm completionForm;
		private bool readOnly;
		private int lastSelectStart = -1;
		private int lastSelectLength;
		private static int defaultHeight;

		#endregion Fields

		#region Constructors

		public ComboBox()
		{
			Font = Application.Font;
			BackColor = Colors.ControlEditBackgroundColor;
			ForeColor = Colors.DialogTextColor;
			IsShown = true;
		}

		#endregion Constructors

		#region Events

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised when the RequiresValue property has changed.")]
		public event EventHandler RequiresValueChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised when the CurrentError property has changed.")]
		public event EventHandler CurrentErrorChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsEdited property has changed.")]
		public event EventHandler IsEditedChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised when the Prompt property has changed.")]
		public event EventHandler PromptChanged;

		/// <summary>
		/// Raised when the mouse comes over an item of the drop-down list: handlers give its tool tip.
		/// </summary>
		[Category("ZalsaNia")]
		public event IndexToolTipShowingEventHandler PrepareToolTipText;

		/// <summary>
		/// Raised when the mouse comes over an item of the drop-down list while <see cref="ShowsBitmapToolTip"/>:
		/// handlers give the bitmap shown beside it.
		/// </summary>
		[Category("ZalsaNia")]
		public event BitmapToolTipShowingEventHandler BitmapToolTipShowing;

		/// <summary>
		/// Raised while the user types: handlers give the completions to propose.
		/// </summary>
		[Category("ZalsaNia")]
		public event CompletionCheckingEventHandler CompletionChecking;

		#endregion Events

		#region IControl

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
				IsShownChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDesigned
		{
			get
			{
				return DesignMode || Tools.IsDesigned(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get
			{
				return Dialogs.Tools.SearchParentDialog(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get { return paneTitle; }
			set { paneTitle = value; }
		}

		#endregion IControl

		#region Properties

		/// <summary>
		/// Pixels added to the width of the control for its drop-down list.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(0)]
		public int DropDownWidthExtra
		{
			get { return dropDownWidthExtra; }
			set { dropDownWidthExtra = value; }
		}

		/// <summary>
		/// Tells whether a bitmap is shown beside the item under the mouse (see <see cref="BitmapToolTipShowing"/>).
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(false)]
		public bool ShowsBitmapToolTip
		{
			get
			{
				return bitmapToolTipDisplayer != null && bitmapToolTipDisplayer.ShowsBitmapToolTip;
			}
			set
			{
				if (bitmapToolTipDisplayer == null)
				{
					bitmapToolTipDisplayer = new BitmapToolTipDisplayer(this);
				}
				bitmapToolTipDisplayer.ShowsBitmapToolTip = value;
			}
		}

		/// <summary>
		/// Tells whether the decimal key of the numeric pad types the decimal separator of the culture.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(false)]
		public bool ConvertsDecimalKeyToSeparatorKey { get; set; }

		/// <summary>
		/// Tells or sets whether the text can only be read: it is not typed, and the list does not drop down.
		/// </summary>
		[Category("ZalsaNia")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>
		/// The height of a combo box in the font of the application.
		/// </summary>
		public static int DefaultHeight
		{
			get
			{
				if (defaultHeight == 0)
				{
					using (System.Windows.Forms.ComboBox lComboBox = new System.Windows.Forms.ComboBox { Font = Application.Font })
					{
						defaultHeight = lComboBox.PreferredHeight;
					}
				}
				return defaultHeight;
			}
		}

		/// <summary>
		/// Selects a part of the text, and selects it again when the control gets the focus (which selects the whole text).
		/// </summary>
		public void SetLastSelect(int inStart, int inLength)
		{
			lastSelectStart = inStart;
			lastSelectLength = inLength;
			if (DropDownStyle != ComboBoxStyle.DropDownList)
			{
				Select(inStart, inLength);
			}
		}

		#endregion Properties

		#region Value

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type EditingValueType
		{
			get { return typeof(object); }
		}

		/// <summary>
		/// The chosen item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object EditingValue
		{
			get { return SelectedItem; }
			set { SelectedItem = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type CellType
		{
			get { return typeof(DataGridViewComboBoxCell); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ColumnType
		{
			get { return typeof(DataGridViewEditingColumn); }
		}

		/// <summary>
		/// The text of an item (empty for none).
		/// </summary>
		public virtual object FormatValue(object inValue)
		{
			return inValue == null ? string.Empty : GetItemText(inValue);
		}

		/// <summary>
		/// The item of a text (null when none has it).
		/// </summary>
		public virtual object ParseValue(object inValue)
		{
			int lIndex = inValue == null ? -1 : FindStringExact(inValue.ToString());
			return lIndex == -1 ? null : Items[lIndex];
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TemplateControl
		{
			get { return templateControl; }
		}

		/// <summary>
		/// Takes the items, style and colors of a combo box.
		/// </summary>
		public virtual void InitializeFromTemplate(Control inTemplateControl)
		{
			System.Windows.Forms.ComboBox lTemplate = inTemplateControl as System.Windows.Forms.ComboBox;
			if (lTemplate == null)
			{
				throw new Exception("Template control must inherit from ComboBox.");
			}
			DropDownStyle = lTemplate.DropDownStyle;
			ForeColor = lTemplate.ForeColor;
			BackColor = lTemplate.BackColor;
			Items.Clear();
			foreach (object lItem in lTemplate.Items)
			{
				Items.Add(lItem);
			}
			SetTemplateControl(inTemplateControl);
		}

		protected void SetTemplateControl(Control inTemplateControl)
		{
			templateControl = inTemplateControl;
		}

		#endregion Value

		#region IDataGridViewEditingControl

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.DataGridView EditingControlDataGridView
		{
			get { return dataGridView; }
			set { dataGridView = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingControlFormattedValue
		{
			get { return FormatValue(EditingValue); }
			set { EditingValue = ParseValue(value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditingControlRowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			get { return valueChanged; }
			set { valueChanged = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Cursor EditingPanelCursor
		{
			get { return Cursor; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return EditingControlFormattedValue;
		}

		/// <summary>
		/// The arrow keys move in the list while it is dropped down; other keys go to the grid when it wants them.
		/// </summary>
		public virtual bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			Keys lKey = inKeyData & Keys.KeyCode;
			if (DroppedDown && (lKey == Keys.Up || lKey == Keys.Down || lKey == Keys.Enter || lKey == Keys.Escape))
			{
				return true;
			}
			return !inDataGridViewWantsInputKey;
		}

		public virtual void PrepareEditingControlForEdit(bool inSelectAll)
		{
			if (inSelectAll && DropDownStyle != ComboBoxStyle.DropDownList)
			{
				SelectAll();
			}
		}

		public virtual void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
		{
			Font = inDataGridViewCellStyle.Font;
		}

		#endregion IDataGridViewEditingControl

		/// <summary>
		/// The tool tip shown over the combo box.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				return toolTip == null ? null : toolTip.GetToolTip(this);
			}
			set
			{
				if (toolTip == null)
				{
					toolTip = new System.Windows.Forms.ToolTip();
				}
				toolTip.SetToolTip(this, value);
			}
		}

		#region IPresettableControl

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the value is automatically preset with the last value.")]
		[DefaultValue(true)]
		public virtual bool PresetsValue
		{
			get { return presetsValue; }
			set { presetsValue = value; }
		}

		/// <summary>
		/// The preset value is the index of the chosen item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type PresetValueType
		{
			get { return typeof(int); }
		}

		public virtual object GetPresetValue()
		{
			return SelectedIndex;
		}

		public virtual bool SetPresetValue(object inValue)
		{
			int lIndex = Convert.ToInt32(inValue);
			if (lIndex < -1 || lIndex >= Items.Count)
			{
				return false;
			}
			SelectedIndex = lIndex;
			return true;
		}

		#endregion IPresettableControl

		#region Current error

		[Category("ZalsaNia")]
		[Description("Tells or sets whether a value is required.")]
		[DefaultValue(false)]
		public virtual bool RequiresValue
		{
			get
			{
				return requiresValue;
			}
			set
			{
				if (requiresValue == value)
				{
					return;
				}
				requiresValue = value;
				if (!IsDesigned)
				{
					UpdateCurrentError();
				}
				RequiresValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get { return currentError; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowsErrorIcon
		{
			get { return true; }
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the management of the current error is activated.")]
		[DefaultValue(true)]
		public virtual bool ManagesCurrentError
		{
			get { return managesCurrentError; }
			set { managesCurrentError = value; }
		}

		public void UpdateCurrentError()
		{
			CurrentErrorControl.UpdateCurrentError(this);
		}

		/// <summary>
		/// Tells whether the value is in error: by default, when a value is required and none is given.
		/// </summary>
		protected virtual bool UpdateCurrentError(out string outError)
		{
			outError = null;
			return RequiresValue && SelectedIndex == -1 && string.IsNullOrEmpty(Text);
		}

		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			currentError = inError;
		}

		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return UpdateCurrentError(out outError);
		}

		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			CurrentErrorChanged?.Invoke(this, e);
		}

		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			UpdatingCurrentError?.Invoke(this, e);
		}

		#endregion Current error

		#region IPromptControl

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEdited
		{
			get
			{
				return isEdited;
			}
			private set
			{
				if (isEdited != value)
				{
					isEdited = value;
					IsEditedChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the prompt displayed when the control has the input focus.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public string Prompt
		{
			get
			{
				return prompt;
			}
			set
			{
				if (prompt != value)
				{
					prompt = value;
					PromptChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		#endregion IPromptControl

		#region Drop-down list

		/// <summary>
		/// Gets the bounds of the drop-down list in client coordinates; it opens upward (outIsInvert) when
		/// the screen has no room for it below the control.
		/// </summary>
		public Rectangle GetDropDownListBounds(out bool outIsInvert)
		{
			int lItemCount = Math.Max(1, Math.Min(Items.Count, MaxDropDownItems));
			int lHeight = IntegralHeight ? lItemCount * ItemHeight + 2 : DropDownHeight;
			Rectangle lScreen = Screen.FromControl(this).WorkingArea;
			outIsInvert = PointToScreen(new Point(0, Height)).Y + lHeight > lScreen.Bottom;
			return new Rectangle(0, outIsInvert ? -lHeight : Height, DropDownWidth, lHeight);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (readOnly)
			{
				e.Handled = true;
				return;
			}
			base.OnKeyPress(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			if (readOnly)
			{
				BeginInvoke((MethodInvoker)(() => DroppedDown = false));
				return;
			}
			if (dropDownWidthExtra != 0)
			{
				DropDownWidth = Width + dropDownWidthExtra;
			}
			base.OnDropDown(e);
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			toolTipIndex = -1;
			if (itemToolTip != null)
			{
				itemToolTip.Hide(this);
			}
			if (bitmapToolTipDisplayer != null)
			{
				bitmapToolTipDisplayer.RemoveBitmapToolTip();
			}
			base.OnDropDownClosed(e);
		}

		/// <summary>
		/// The item drawn highlighted in the dropped down list is the item under the mouse: its tool tip
		/// is asked for and shown.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			if (DroppedDown && e.Index >= 0 && (e.State & DrawItemState.Selected) != 0 && (e.State & DrawItemState.ComboBoxEdit) == 0 && e.Index != toolTipIndex)
			{
				toolTipIndex = e.Index;
				ShowItemToolTip(e.Index, e.Bounds);
			}
		}

		private void ShowItemToolTip(int inIndex, Rectangle inItemBounds)
		{
			bool lIsInvert;
			Rectangle lListBounds = GetDropDownListBounds(out lIsInvert);
			Rectangle lBounds = new Rectangle(lListBounds.X + inItemBounds.X, lListBounds.Y + inItemBounds.Y, inItemBounds.Width, inItemBounds.Height);
			if (ShowsBitmapToolTip && BitmapToolTipShowing != null)
			{
				BitmapToolTipShowingEventArgs lBitmapArgs = new BitmapToolTipShowingEventArgs { Index = inIndex };
				BitmapToolTipShowing(this, lBitmapArgs);
				if (lBitmapArgs.BitmapToShow != null)
				{
					bitmapToolTipDisplayer.ShowBitmapToolTip(lBitmapArgs.BitmapToShow, new Rectangle(inItemBounds.X, Height + inItemBounds.Y, inItemBounds.Width, inItemBounds.Height), new Point(lBounds.Right, lBounds.Top));
				}
			}
			IndexToolTipShowingEventArgs lArgs = new IndexToolTipShowingEventArgs { Index = inIndex };
			PrepareToolTipText?.Invoke(this, lArgs);
			string lText = string.IsNullOrEmpty(lArgs.TextBottom) ? lArgs.TextTop : lArgs.TextTop + Environment.NewLine + lArgs.TextBottom;
			if (string.IsNullOrEmpty(lText))
			{
				return;
			}
			if (itemToolTip == null)
			{
				itemToolTip = new ToolTip();
			}
			itemToolTip.Show(lText, this, lBounds.Right, lBounds.Top, 3000);
		}

		#endregion Drop-down list

		#region Typing

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (readOnly && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back || (e.Alt && e.KeyCode == Keys.Down) || e.KeyCode == Keys.F4))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			if (e.KeyCode == Keys.Decimal && ConvertsDecimalKeyToSeparatorKey && DropDownStyle != ComboBoxStyle.DropDownList)
			{
				e.SuppressKeyPress = true;
				SelectedText = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// While the user types, the completions the handlers give are proposed in a list below the control.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (completionForm == null && Focused && CompletionChecking != null)
			{
				CompletionCheckingEventArgs lArgs = new CompletionCheckingEventArgs(Text, SelectionStart);
				CompletionChecking(this, lArgs);
				if (lArgs.CompletionList != null)
				{
					completionForm = ComboBoxCompletionForm.CreateForm(this, lArgs);
					if (completionForm != null)
					{
						completionForm.FormClosed += (sender, args) => completionForm = null;
						completionForm.StartPosition = FormStartPosition.Manual;
						completionForm.Location = PointToScreen(new Point(0, Height));
						completionForm.Show(FindForm());
						Focus();
					}
				}
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (completionForm != null)
			{
				switch (keyData)
				{
					case Keys.Up:
					case Keys.Down:
						completionForm.MoveSelection(keyData == Keys.Up);
						return true;
					case Keys.Return:
					case Keys.Tab:
						completionForm.InsertSelectedText();
						return true;
					case Keys.Escape:
						completionForm.Close();
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion Typing

		#region Focus and value

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (lastSelectStart >= 0 && DropDownStyle != ComboBoxStyle.DropDownList)
			{
				Select(lastSelectStart, lastSelectLength);
			}
			if (!IsDesigned)
			{
				IsEdited = true;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (completionForm != null)
			{
				completionForm.Close();
			}
			if (!IsDesigned)
			{
				IsEdited = false;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			valueChanged = true;
			if (dataGridView != null)
			{
				dataGridView.NotifyCurrentCellDirty(true);
			}
			if (!IsDesigned)
			{
				UpdateCurrentError();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (itemToolTip != null)
				{
					itemToolTip.Dispose();
				}
				if (bitmapToolTipDisplayer != null)
				{
					bitmapToolTipDisplayer.Dispose();
				}
				if (completionForm != null)
				{
					completionForm.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion Focus and value
	}
}
