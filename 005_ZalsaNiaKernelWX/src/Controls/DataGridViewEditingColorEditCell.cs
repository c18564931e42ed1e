/*
 * Provides a DataGridView cell whose value is a ZalsaNia SX color, edited through a ColorEdit
 * control. Formatting and parsing go to the editing control that the library's DataGridView helper
 * finds for the cell, and fall back to the base behaviour when there is none. When editing starts,
 * the editing control is set up from a template control of the same type, the grid is notified,
 * and the cell's value is pushed in. Painting draws the color as a solid fill, or a hatch or a
 * centred label when the color is empty.
 */
using System;
using System.IO;
using WXW = System.Windows.Forms;
using SXDr = ZalsaNia.Kernel.SX.Drawing;
using WXDr = ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	public sealed class DataGridViewEditingColorEditCell : WXW.DataGridViewCell, IDataGridViewEditingCell
	{
      public DataGridViewEditingColorEditCell() : base()
		{
		}

      /// <summary>
      /// Returns null when the cell has no column (ColumnIndex -1), or when its column is not a
      /// DataGridViewEditingColumn.
      /// </summary>
      public DataGridViewEditingColumn Column
      {
         get
         {
            if (ColumnIndex == -1) return null;
            return DataGridView.Columns[ColumnIndex] as DataGridViewEditingColumn;
         }
      }

      public override Type ValueType
      {
         get { return typeof(SXDr.Color); }
         // The value type is fixed, so any attempt to assign one throws instead of being ignored.
         set { throw new ApplicationException("ValueType can only be SX.Drawing.Color."); }
      }

      public override Type EditType
      {
         get { return typeof(ColorEdit); }
      }

      private object defaultNewRowValue;
      public override object DefaultNewRowValue
      {
         get { return defaultNewRowValue; }
      }

      protected override object GetValue(int rowIndex)
      {
         // Row index -1 yields Color.Empty rather than reading a stored value through the base
         // class.
         if (rowIndex == -1) return SXDr.Color.Empty;
         return base.GetValue(rowIndex);
      }
      
      protected override object GetFormattedValue(object value,
												  int rowIndex,
												  ref WXW.DataGridViewCellStyle cellStyle,
												  System.ComponentModel.TypeConverter valueTypeConverter,
												  System.ComponentModel.TypeConverter formattedValueTypeConverter,
												  WXW.DataGridViewDataErrorContexts context)
		{
			// The editing control, when one exists for this cell, decides how a color is shown as
			// text; otherwise the grid's usual type converters are used.
			IDataGridViewGenericEditingControl editingCtrl = WX.Controls.DataGridView.GetEditingControlForCell(this);

			if (editingCtrl != null)
				return editingCtrl.FormatValue(value);

			return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}

		public override object ParseFormattedValue(object formattedValue,
												   WXW.DataGridViewCellStyle cellStyle,
												   System.ComponentModel.TypeConverter formattedValueTypeConverter,
												   System.ComponentModel.TypeConverter valueTypeConverter)
		{
			// Parsing mirrors GetFormattedValue, so the same editing control turns text back into
			// a value.
			IDataGridViewGenericEditingControl editingCtrl = WX.Controls.DataGridView.GetEditingControlForCell(this);

			if (editingCtrl != null)
				return editingCtrl.ParseValue(formattedValue);

			return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
		}

		private IDataGridViewGenericEditingControl editingControlTemplate;

		public IDataGridViewGenericEditingControl EditingControlTemplate
		{
			get { return editingControlTemplate; }
			set { editingControlTemplate = value; }
		}

		public override void InitializeEditingControl(int inRowIndex, object inInitialFormattedValue, WXW.DataGridViewCellStyle inDataGridViewCellStyle)
		{
			// The base initialisation runs first, so DataGridView.EditingControl is already in
			// place before it is read below.
			base.InitializeEditingControl(inRowIndex, inInitialFormattedValue, inDataGridViewCellStyle);

			IDataGridViewGenericEditingControl editingCtrl = DataGridView.EditingControl as IDataGridViewGenericEditingControl;
            IDataGridViewGenericEditingControl templateCtrl;
            DataGridViewEditingColumn editColumn = (DataGridViewEditingColumn)DataGridView.Columns[ColumnIndex];

            templateCtrl = WX.Controls.DataGridView.GetEditingControlTemplateForCell(this);

			if (templateCtrl != null)
			{
				// The template and the editing control must be exactly the same type; a subclass
				// on either side throws InvalidDataException.
				if (editingCtrl.GetType() != templateCtrl.GetType()) throw new InvalidDataException("Editing control type does not match editing control template type.");
				editingCtrl.InitializeFromTemplate(templateCtrl as WXW.Control);
			}

			DataGridView dataGridView = DataGridView as DataGridView;
			// The notification is raised only when the grid is the library's own DataGridView
			// subclass.
			if (dataGridView != null) dataGridView.OnEditingControlInitializedFromCellTemplate(new WXW.DataGridViewCellEventArgs(ColumnIndex, RowIndex));

			// The cell's value is applied after the template settings so that it is what the
			// control shows; a null value leaves the control as the template left it.
			if (Value != null) editingCtrl.EditingValue = Value;

            IPresettableControl presettableCtrl = editingCtrl as IPresettableControl;
            if (presettableCtrl != null) presettableCtrl.PresetsValue = false;
        }

		public override object Clone()
		{
			DataGridViewEditingColorEditCell dataGridViewCell;
			dataGridViewCell = base.Clone() as DataGridViewEditingColorEditCell;
			return dataGridViewCell;
		}

		protected override void Paint(System.Drawing.Graphics graphics,
									 System.Drawing.Rectangle clipBounds,
									 System.Drawing.Rectangle cellBounds,
									 int rowIndex,
									 WXW.DataGridViewElementStates cellState,
									 object value,
									 object formattedValue,
									 string errorText,
									 WXW.DataGridViewCellStyle cellStyle,
									 WXW.DataGridViewAdvancedBorderStyle advancedBorderStyle,
									 WXW.DataGridViewPaintParts paintParts)
		{
            // The dialog background is painted first, so a cell with a null value shows only this
            // background, its border and any error icon.
            graphics.FillRectangle(WXDr.Renderer.DialogBackBrush, cellBounds);

			if (Value != null)
			{
				SXDr.Color color = (SXDr.Color)Value;

                if (color != SXDr.Color.Empty)
				{
					System.Drawing.Color c = (System.Drawing.Color)color;

                    using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(c))
                        graphics.FillRectangle(brush, cellBounds);
                }
				else
				{
                    // An empty color in a cell under 80 px wide gets a diagonal hatch, and a wider
                    // one gets centred text; for example, 60 px shows the hatch and 120 px shows
                    // the label.
                    if (cellBounds.Width < 80)
                    {
						using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, (System.Drawing.Color)WXDr.Colors.DialogTextColor, System.Drawing.Color.Transparent))
                            graphics.FillRectangle(brush, cellBounds);
                    }
                    else
					{
						System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat();
						strFormat.Alignment = System.Drawing.StringAlignment.Center;
						strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                        graphics.DrawString(SX.ResourceDictionary.GetString(typeof(ColorEdit), "<unspecified>"), DataGridView.Font, WXDr.Renderer.DialogTextBrush, cellBounds, strFormat);
					}
				}
			}

			// The border and the error icon are drawn after the fill so the color does not cover
			// them.
			PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

			PaintErrorIcon(graphics, clipBounds, cellBounds, errorText);
		}

		protected override void OnMouseClick(WXW.DataGridViewCellMouseEventArgs e)
		{
			base.OnMouseClick(e);
			// A single click puts the cell into edit mode at once, with its contents selected.
			DataGridView.BeginEdit(true);
		}

		public void SetEditType(System.Type inEditType)
		{
		}

		public void SetValueType(System.Type inValueType)
		{
		}

		public void SetDefaultNewRowValue(object inDefaultNewRowValue)
		{
			// The stored object is what DefaultNewRowValue returns.
			defaultNewRowValue = inDefaultNewRowValue;
		}
	}
}
