using ZalsaNia.Kernel.SX;

using Collections = System.Collections;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represents a radio-button cell in a DataGridViewRadioButtonCellList.
	/// </summary>
	public sealed class DataGridViewRadioButtonCell : DataGridViewCheckableCell
	{
		/// <summary>
		/// Initializes a DataGridViewRadioButtonCell.
		/// </summary>
		public DataGridViewRadioButtonCell()
		  : base(true)
		{
		}
	}
}
