using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a common abstraction for cells in a ZalsaNia <c>DataGridView</c>.</summary>
	public interface IDataGridViewCell
	{
		/// <summary>Sets the runtime type of the values allowed for this cell.</summary>
		/// <param name="inValueType">The <c>Type</c> of the values which can be assigned to this cell.</param>
		void SetValueType(Type inValueType);

		/// <summary>Sets the default value displayed for new rows.</summary>
		/// <param name="inDefaultNewRowValue">The value to be used when displaying this cell in a new row.</param>
		void SetDefaultNewRowValue(object inDefaultNewRowValue);
	}
}
