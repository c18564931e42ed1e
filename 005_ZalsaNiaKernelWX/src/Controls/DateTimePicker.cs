/*
 * Wraps the Windows Forms date picker so it serves both as a form control and as the editing
 * control of a grid cell. Dates written through Value are clamped into the MinDate to MaxDate
 * range, and the grid's text side goes through FormatValue and ParseValue, which
 * EditingControlFormattedValue chains over EditingValue. When hosted, the grid sets
 * EditingControlDataGridView, InitializeFromTemplate copies format and range from a template
 * picker, and each value change flags the control and marks the grid's current cell dirty. IsShown
 * drives Visible outside design mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A date picker of the application, that also edits the cells of a grid; a date out of its range
	/// shows as the nearest date of the range.
	/// </summary>
	public class DateTimePicker : System.Windows.Forms.DateTimePicker, IDataGridViewGenericEditingControl
	{
		#region Fields

		private bool isShown;
		private PaneTitle paneTitle;
		private Control templateControl;
		private System.Windows.Forms.DataGridView dataGridView;
		private int rowIndex;
		/// <summary>
		/// Set by OnValueChanged; the grid reads and clears it through the explicit
		/// IDataGridViewEditingControl.EditingControlValueChanged property.
		/// </summary>
		private bool valueChanged;

		#endregion Fields

		#region Constructors

		public DateTimePicker()
		{
			Font = Application.Font;
			// The field starts false, so this assignment runs the setter in full: outside design
			// it sets Visible and raises IsShownChanged.
			IsShown = true;
		}

		#endregion Constructors

		#region IControl

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsShown property has changed.")]
		public event EventHandler IsShownChanged;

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
				// Assigning the current value returns early, so IsShownChanged is raised only on a
				// real change.
				if (isShown == value)
				{
					return;
				}
				isShown = value;
				// In design the flag is stored but Visible is left alone and no event is raised,
				// so the designer keeps showing a control marked hidden.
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
			get { return DesignMode || Tools.IsDesigned(this); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dialog Dialog
		{
			get { return Dialogs.Tools.SearchParentDialog(this); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaneTitle PaneTitle
		{
			get { return paneTitle; }
			set { paneTitle = value; }
		}

		#endregion IControl

		#region Value

		/// <summary>
		/// The picked date; a date before <see cref="System.Windows.Forms.DateTimePicker.MinDate"/> or after
		/// <see cref="System.Windows.Forms.DateTimePicker.MaxDate"/> picks that bound.
		/// </summary>
		[Category("ZalsaNia")]
		public new DateTime Value
		{
			get { return base.Value; }
			// A date below MinDate becomes MinDate and one above MaxDate becomes MaxDate, so the
			// base setter only ever sees a date in range; for example, with MinDate at the start
			// of a year, any earlier date reads back as that start.
			set { base.Value = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value; }
		}

		/// <summary>
		/// Tells or sets whether the value is preset with the last value.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool PresetsValue { get; set; } = true;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type EditingValueType
		{
			get { return typeof(DateTime); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object EditingValue
		{
			get { return Value; }
			// Anything other than a DateTime, including null from a failed ParseValue, sets
			// today's date, which is then clamped like any other value.
			set { Value = value is DateTime ? (DateTime)value : DateTime.Today; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type CellType
		{
			get { return typeof(DataGridViewEditingTextBoxCell); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ColumnType
		{
			get { return typeof(DataGridViewEditingColumn); }
		}

		/// <summary>
		/// The text of a date in the format of the picker.
		/// </summary>
		public virtual object FormatValue(object inValue)
		{
			if (!(inValue is DateTime))
			{
				return string.Empty;
			}
			DateTime lDate = (DateTime)inValue;
			// The text follows the picker's Format in the current culture; Long and any unlisted
			// format fall to the long date text, and Custom uses CustomFormat as the format
			// string.
			switch (Format)
			{
				case DateTimePickerFormat.Short: return lDate.ToShortDateString();
				case DateTimePickerFormat.Time: return lDate.ToLongTimeString();
				case DateTimePickerFormat.Custom: return lDate.ToString(CustomFormat);
				default: return lDate.ToLongDateString();
			}
		}

		/// <summary>
		/// The date of a text, or null when it is none.
		/// </summary>
		public virtual object ParseValue(object inValue)
		{
			DateTime lDate;
			// TryParse uses the current culture; non-string input or unparsable text yields null.
			return inValue is string && DateTime.TryParse((string)inValue, out lDate) ? (object)lDate : null;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TemplateControl
		{
			get { return templateControl; }
		}

		/// <summary>
		/// Takes the format and range of a date picker.
		/// </summary>
		public virtual void InitializeFromTemplate(Control inTemplateControl)
		{
			System.Windows.Forms.DateTimePicker lTemplate = inTemplateControl as System.Windows.Forms.DateTimePicker;
			if (lTemplate == null)
			{
				throw new Exception("Template control must inherit from DateTimePicker.");
			}
			Format = lTemplate.Format;
			CustomFormat = lTemplate.CustomFormat;
			MinDate = lTemplate.MinDate;
			MaxDate = lTemplate.MaxDate;
			// Stored only once every property has been copied, so TemplateControl stays unchanged
			// when the template is rejected or an assignment throws.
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
			// The grid's text is parsed and assigned, and reading formats the current value, so
			// unparsable text reads back as today's date.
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
		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
		{
			return EditingControlFormattedValue;
		}

		/// <summary>
		/// The keys moving in the date go to the picker; others go to the grid when it wants them.
		/// </summary>
		public bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
		{
			// Modifier bits are masked off, so Shift or Ctrl with these keys also stay in the
			// picker.
			switch (inKeyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
					return true;
				default:
					// Every other key goes to the grid whenever the grid asks for it.
					return !inDataGridViewWantsInputKey;
			}
		}

		public void PrepareEditingControlForEdit(bool inSelectAll)
		{
		}

		public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle)
		{
			// Only the font and the calendar colours follow the cell style.
			Font = inDataGridViewCellStyle.Font;
			CalendarForeColor = inDataGridViewCellStyle.ForeColor;
			CalendarMonthBackground = inDataGridViewCellStyle.BackColor;
		}

		protected override void OnValueChanged(EventArgs e)
		{
			valueChanged = true;
			// Only a hosted picker notifies its grid; the dirty mark comes before the base event,
			// so ValueChanged handlers find the cell already dirty.
			if (dataGridView != null)
			{
				dataGridView.NotifyCurrentCellDirty(true);
			}
			base.OnValueChanged(e);
		}

		#endregion IDataGridViewEditingControl
	}
}
