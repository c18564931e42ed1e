using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;
using TX = ZalsaNia.Kernel.TX.Languages.LanguageManager;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Allows to edit multiline text.
	/// If you give a text with ";", the cell displays one line per subtext splited by ";".
	/// 
	/// It should be used in a DataGridView, instead of DataGridViewTextBoxCell.
	/// </summary>
	public sealed class DataGridViewEditingMultilineTextBoxCell : DataGridViewEditingTextBoxCell
	{
		public DataGridViewEditingMultilineTextBoxCell()
		{
		}

		/// <summary>
		/// LineSeparator.
		/// </summary>
		private char LineSeparator
		{
			get
			{
				return (';');
			}
		}

		/// <summary>
		/// Paint method.
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// No value or not multiline
			if (LineSeparator == '\0' || value == null)
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			else
			{
				string valueString = value.ToString();

				// Not multiline
				if (valueString.IndexOf(LineSeparator) == -1)
					base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
				else
				{
					// The background, borders and selection are drawn without a value, then each
					// line is drawn over them.
					base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, null, null, errorText, cellStyle, advancedBorderStyle, paintParts);

					// Multiline
					string[] lines = valueString.Split(LineSeparator);
					int top = 0;

					Region oldClipRegion = graphics.Clip;

					// Clipped to the cell so that lines beyond its height do not spill into
					// neighbouring cells.
					graphics.Clip = new Region(cellBounds);

					foreach (string line in lines)
					{
						graphics.DrawString(line, cellStyle.Font, Renderer.DialogTextBrush, cellBounds.Left, cellBounds.Top + top);
						// Each line sits its measured height plus 2 pixels below the previous one.
						// For "a;b;" an empty third line still takes its measured height.
						top += graphics.MeasureString(line, cellStyle.Font).ToSize().Height + 2;
					}

					// The caller's clip is restored so that later cells paint normally.
					graphics.Clip = oldClipRegion;
				}
			}
		}
	}
}
