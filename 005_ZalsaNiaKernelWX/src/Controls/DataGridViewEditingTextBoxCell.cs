using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls {
	/// <summary>
	/// Class representing a <see cref="DataGridViewTextBoxCell"/> that 
	/// contains a <see cref="DataGridViewEditingCell"/>
	/// </summary>
	public class DataGridViewEditingTextBoxCell : DataGridViewTextBoxCell, IDataGridViewEditingCell {

		/// <summary>Initializes a new instance of the <see cref="DataGridViewEditingTextBoxCell"/> class.</summary>
		public DataGridViewEditingTextBoxCell() { }

		/// <summary>
		/// Gets the <see cref="Type"/> object that represents the type of 
		/// the hosted cell editing control. 
		/// </summary>
		public override Type EditType {
			get { return editType; }
		}

		/// <summary>
		/// Gets a <see cref="DataGridViewEditingColumn"/> with which this cell is associated.
		/// </summary>
		public DataGridViewEditingColumn Column {
			get { return base.Column as DataGridViewEditingColumn; }
		}

		/// <summary>
		/// <see cref="DataGridViewTextBoxCell"/> override.
		/// </summary>
		protected override object GetFormattedValue(object value, int rowIndex, 
													ref System.Windows.Forms.DataGridViewCellStyle cellStyle, 
													TypeConverter valueTypeConverter, 
													TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context) {
			// When an editing control is registered for this cell, it decides the display text;
			// otherwise the standard text box formatting is used.
			IDataGridViewGenericEditingControl editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
			if (editingControl != null)
				return editingControl.FormatValue(value);
			else
				return base.GetFormattedValue(value, rowIndex, ref cellStyle, 
												valueTypeConverter, formattedValueTypeConverter, context);
		}

		/// <summary>
		/// <see cref="DataGridViewTextBoxCell"/> override.
		/// </summary>
		public override object ParseFormattedValue(object formattedValue, 
												   System.Windows.Forms.DataGridViewCellStyle cellStyle, 
												   TypeConverter formattedValueTypeConverter,
												   TypeConverter valueTypeConverter) {
			// Parsing uses the same editing control as formatting, so the two conversions stay
			// consistent with each other.
			IDataGridViewGenericEditingControl editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
			if (editingControl != null)
				return editingControl.ParseValue(formattedValue);
			else
				return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
		}

		/// <summary>
		/// Sets the value of the hosted <see cref="DataGridViewEditingControlTemplate"/>
		/// with the value contained in this cell.
		/// </summary>
		public override void InitializeEditingControl(	int inRowIndex, 
														object inInitialFormattedValue, 
														System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle) {
			// Set the value of the editing control to the current cell value.
			base.InitializeEditingControl(inRowIndex, inInitialFormattedValue, inDataGridViewCellStyle);

			// The hosted editor is assumed to implement IDataGridViewGenericEditingControl; if it
			// does not, editor is null and the lines below that use it throw.
			IDataGridViewGenericEditingControl editor = this.DataGridView.EditingControl as IDataGridViewGenericEditingControl;		// Type that implements IDataGridViewGenericEditingControl (i.e DataGridViewComboBoxEditingControl)

			// Initializes the editor control for editing a cell.
			var column = (DataGridViewEditingColumn)this.DataGridView.Columns[this.ColumnIndex];
			IDataGridViewGenericEditingControl ctl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlTemplateForCell(this);
		
			// Create editing control
			if (ctl != null) {
				// The template is only applied to an editor of exactly the same runtime type; a
				// mismatch is treated as a configuration error and throws.
				if (editor.GetType() != ctl.GetType())
					throw new InvalidDataException("Editing control type does not match editing control template type.");

				editor.InitializeFromTemplate(ctl as Control);
			}

			// Launch customerInitialization
			var dataGridView = DataGridView as DataGridView;
			// Raised after the template has been applied, so handlers can adjust the editor
			// further; the cell value is set only after they have run.
			if (dataGridView != null)
				dataGridView.OnEditingControlInitializedFromCellTemplate(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));

			// A null Value leaves whatever value the template or the handlers put in the editor.
			if (Value != null)
				editor.EditingValue = Value;

			// PresetsValue is cleared once the real value is in place, presumably so the editor
			// does not overwrite it with a preset.
			var presettableControl = editor as IPresettableControl;
			if (presettableControl != null)
				presettableControl.PresetsValue = false;
		}

		/// <summary>
		/// Clone override.
		/// </summary>
		public override object Clone() {
			// base.Clone does not copy editType, so it is copied here; the EditingControlTemplate
			// is not carried over to the clone.
			DataGridViewEditingTextBoxCell cell = base.Clone() as DataGridViewEditingTextBoxCell;
			cell.SetEditType(editType);
			return cell;
		}

		/// <summary>
		/// Paint override
		/// </summary>
		protected override void Paint(	Graphics graphics, 
										Rectangle clipBounds, 
										Rectangle cellBounds, 
										int rowIndex, 
										DataGridViewElementStates cellState, 
										object value, 
										object formattedValue, 
										string errorText, 
										System.Windows.Forms.DataGridViewCellStyle cellStyle, 
										DataGridViewAdvancedBorderStyle advancedBorderStyle, 
										DataGridViewPaintParts paintParts) {
			string valueToDisplay = String.Empty;		// Value to be displayed, it can be different from formattedValue
			
			// Retrieve the last formattedValue from the EditingControl, if available
			IDataGridViewGenericEditingControl editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
			// A combo-style editor that draws a passive combo box supplies its own text from the
			// raw value, and formattedValue is ignored in that case. Otherwise a null formatted
			// value paints as an empty string.
			if (editingControl as IComboBoxOwner != null && (editingControl as IComboBoxOwner).DrawsPassiveComboBox) {
				var cb = editingControl as IComboBoxOwner;
				valueToDisplay = cb.FormatPassiveText(value);
			}
			else if (formattedValue != null)	// Use formatted value if not null
				valueToDisplay = formattedValue.ToString();		// Format the result

			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, valueToDisplay, errorText, cellStyle, advancedBorderStyle, paintParts);
		}

		/// <summary>
		/// An <see cref="IDataGridViewGenericEditingControl"/> used as 
		/// the template to define the hosted cell editing control.
		/// </summary>
		public IDataGridViewGenericEditingControl EditingControlTemplate {
			get { return editingControlTemplate; }
			set { editingControlTemplate = value; }
		}

		/// <summary>
		/// Sets the type of the hosted cell editing control.
		/// </summary>
		public void SetEditType(Type inEditType) {
			editType = inEditType;
		}

		private IDataGridViewGenericEditingControl editingControlTemplate = null;
		private Type editType = null;
	}
}
