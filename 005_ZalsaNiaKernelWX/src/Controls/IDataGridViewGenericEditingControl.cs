using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Provides the interface between a <c>DataGridView</c> and its editing control.</summary>
	public interface IDataGridViewGenericEditingControl : IDataGridViewEditingControl, ITemplatableControl, IControl, IValueProviderEditingControl
	{
		/// <summary>Gets the type of cell this editing control may edit.</summary>
		/// <value>A <c>System.Type</c> indicating the type of cell this editing control may edit.</value>
		Type CellType { get; }

		/// <summary>Gets the type of column this editing control may edit.</summary>
		/// <value>A <c>System.Type</c> indicating the type of column this editing control may edit.</value>
		Type ColumnType { get; }

		/// <summary>Formats the specified value for use by the editing control.</summary>
		/// <param name="inValue">The value to be formatted.</param>
		/// <returns>A formatted version of the specified value.</returns>
		object FormatValue(object inValue);

		/// <summary>Returns the value of the cell.</summary>
		/// <param name="inValue">The value of the editing control in its native format.</param>
		/// <returns>A <c>object</c> representing the value of the cell.</returns>
		/// <remarks>
		/// The value is the actual value of the cell. In contrast, the edited value (as returned by the <see cref="IValueProviderEditingControl.EditingValue"/> property) is not the actual value of the cell.
		/// Rather, the edited value is whatever value needs to be displayed in the Windows control used to edit the cell.
		/// The two are not exchangeable unless you want to hide exceptions that returning a <c>null</c> value might generate.
		/// </remarks>
		object ParseValue(object inValue);
	}
}
