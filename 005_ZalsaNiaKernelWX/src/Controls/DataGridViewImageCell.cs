using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using static ZalsaNia.Kernel.WX.Controls.Tools;

namespace ZalsaNia.Kernel.WX.Controls {
	/// <summary>
	/// Class representing a <see cref="DataGridViewImageCell"/> that 
	/// contains a <see cref="DataGridViewEditingCell"/>
	/// </summary>
	public sealed class DataGridViewImageCell : System.Windows.Forms.DataGridViewImageCell, IDataGridViewEditingCell {

		/// <summary>Initializes a new instance of the <see cref="DataGridViewImageCell"/> class.</summary>
		public DataGridViewImageCell() { }
		
		/// <summary>
		/// Gets or sets a value that specifies how to display the image that is contained in the cell.
		/// </summary>
		/// <value>One of the <see cref="DataGridViewImageCellLayout"/> values.</value>
		[Obsolete("ImageLayout cannot be used. Image or Icon is displayed centered using its native resolution."), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public new System.Windows.Forms.DataGridViewImageCellLayout ImageLayout {
			// Marked obsolete because Paint ignores the layout and always centres the image at its
			// native size.
			get { return base.ImageLayout; }
			set { base.ImageLayout = value; }
		}

		/// <summary>
		/// Gets the <see cref="Type"/> object that represents the type of 
		/// the hosted cell editing control. 
		/// </summary>
		public override Type EditType { get { return editType; } }

		/// <summary>
		/// Gets a <see cref="DataGridViewEditingColumn"/> with which this cell is associated.
		/// </summary>
		public DataGridViewEditingColumn Column { get { return DataGridView.Columns[ColumnIndex] as DataGridViewEditingColumn; } }
		
		/// <summary>
		/// Gets the default value that is displayed in the corresponding cell in the row for new records.
		/// </summary>
		/// <returns>An <see cref="T:System.Object"/> that represents the default value.</returns>
		public override object DefaultNewRowValue { get { return defaultNewRowValue; } }

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (ContextMenuStrip != null) {
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// <see cref="DataGridViewImageCell"/> override.
		/// </summary>
		protected override void Paint(Graphics graphics, 
									 Rectangle clipBounds, 
									 Rectangle cellBounds, 
									 int rowIndex, 
									 DataGridViewElementStates elementState, 
									 object value, 
									 object formattedValue, 
									 string errorText, 
									 System.Windows.Forms.DataGridViewCellStyle cellStyle, 
									 DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
			Bitmap bitmap = null;

			try {
				// Fills the whole cell with the dialog background before drawing, which replaces
				// the selection and background colours of the base painting.
				graphics.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Renderer.DialogBackBrush, cellBounds);

				// Draw the cell borders.
				base.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

				// Draw the error or warning icon, if the cell contains an error or warning.
				base.PaintErrorIcon(graphics, clipBounds, cellBounds, errorText);

				// Check if the Add row is selected
				if (DataGridView != null && rowIndex < DataGridView.RowCount && DataGridView.Rows[rowIndex].IsNewRow)
					return;

				// Paint reads the cell's Value property rather than the value parameter it is
				// given.
				if (Value == null)
					return;

				// Gets the Image 
				if (Value is ComboBoxImageItem && (Value as ComboBoxImageItem).Image != null)
					bitmap = new Bitmap((Value as ComboBoxImageItem).Image);
				else if (ValueIsIcon)
					bitmap = (Value as Icon).ToBitmap();
				else
					bitmap = new Bitmap(Value as Image);

				// If the method illustrates an image cell.
				if (bitmap == null)
					return;

				// Works on a copy, so making a colour transparent never changes the source image.
				bitmap.MakeTransparent(ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor);
				// Centres the image at its native size. For example, a 16×16 image in a 40×20 cell
				// at (100,50) is drawn at (112,52); an image larger than the cell gets a negative
				// offset and is clipped.
				var bitmapRect = new Rectangle((cellBounds.Width - bitmap.Width ) / 2 + cellBounds.X, (cellBounds.Height - bitmap.Height) / 2 + cellBounds.Y, bitmap.Width, bitmap.Height);
				graphics.DrawImage(bitmap, bitmapRect);

			}
			finally {
				// A new bitmap is created on every paint and is always disposed here, even when
				// painting stops early.
				if (bitmap != null)
					bitmap.Dispose();
			}
		}

		/// <summary>
		/// Gets the value of the cell as formatted for display.
		/// </summary>
		protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, 
													TypeConverter valueTypeConverter, 
													TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context) {
			// Read-only cells skip the editing control and return the raw value, so the image
			// object itself is passed on to Paint.
			if (ReadOnly) 
				return value;
				
			IDataGridViewGenericEditingControl editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
			if (editingControl != null)
				return editingControl.FormatValue(value);
			else
				return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		/// <summary>
		/// Converts a value formatted for display to an actual cell value.
		/// </summary>
		public override object ParseFormattedValue(object formattedValue, 
												   System.Windows.Forms.DataGridViewCellStyle cellStyle, 
												   TypeConverter formattedValueTypeConverter,
												   TypeConverter valueTypeConverter) {

			IDataGridViewGenericEditingControl editingControl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlForCell(this);
			if (editingControl != null)
				return editingControl.ParseValue(formattedValue);
			else
				return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);

		}

		/// <summary>
		/// <see cref="DataGridViewImageCell"/> override.
		/// </summary>
		public override object Clone() {
			// base.Clone does not copy these custom fields, so they are set on the copy here;
			// ValueType is copied for safety.
			DataGridViewImageCell cell = (DataGridViewImageCell)base.Clone();
			cell.SetValueType(ValueType);
			cell.SetEditType(EditType);
			cell.SetDefaultNewRowValue(DefaultNewRowValue);
			return cell;
		}

		/// <summary>
		/// <see cref="DataGridViewImageCell"/> override.
		/// </summary>
		public override void InitializeEditingControl(int inRowIndex, object inInitialFormattedValue, System.Windows.Forms.DataGridViewCellStyle inDataGridViewCellStyle) {
			base.InitializeEditingControl(inRowIndex, inInitialFormattedValue, inDataGridViewCellStyle);

			IDataGridViewGenericEditingControl editor = this.DataGridView.EditingControl as IDataGridViewGenericEditingControl;	// Type that implements IDataGridViewGenericEditingControl (i.e DataGridViewComboBoxEditingControl)

			// Initializes the editor control for editing a cell.
			var column = (DataGridViewEditingColumn)this.DataGridView.Columns[this.ColumnIndex];
			IDataGridViewGenericEditingControl ctl = ZalsaNia.Kernel.WX.Controls.DataGridView.GetEditingControlTemplateForCell(this);
		
			// Unlike the text box cell, there is no null check on the template here, so a cell
			// without a template throws at this point.
			if (editor.GetType() != ctl.GetType())
				throw new InvalidDataException("Editing control type does not match editing control template type.");
			
			editor.InitializeFromTemplate(ctl as Control);

			// Launch customerInitialization
			var dataGridView = DataGridView as DataGridView;
			if (dataGridView != null)
				dataGridView.OnEditingControlInitializedFromCellTemplate(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));

			// Always assigned, even when Value is null, after the template and the handlers have
			// run.
			editor.EditingValue = Value;
		}

		/// <summary>
		/// Sets the data type of the values in the cell.
		/// </summary>
		public void SetValueType(Type inValueType) {
			ValueType = inValueType;
		}
		
		/// <summary>
		/// Sets the default value displayed in the row for new records.
		/// </summary>
		public void SetDefaultNewRowValue(object inDefaultNewRowValue) {
			defaultNewRowValue = inDefaultNewRowValue;
		}

		private object defaultNewRowValue = null;
		private Type editType = null;
		
		/// <summary>
		/// An <see cref="IDataGridViewGenericEditingControl"/> used as 
		/// the template to define the hosted cell editing control.
		/// </summary>
		public IDataGridViewGenericEditingControl EditingControlTemplate { get { return editingControlTemplate; } set { editingControlTemplate = value; } }

		/// <summary>
		/// Sets the type of the hosted cell editing control.
		/// </summary>
		public void SetEditType(Type inEditType) {
			editType = inEditType;
		}

		private IDataGridViewGenericEditingControl editingControlTemplate = null;
	}
}
