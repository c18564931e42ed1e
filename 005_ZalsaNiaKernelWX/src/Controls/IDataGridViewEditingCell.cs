using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a common abstraction for cells that can be edited in a ZalsaNia <c>DataGridView</c>.</summary>
	public interface IDataGridViewEditingCell : IDataGridViewCell
	{
		/// <summary>Gets or sets the control used to edit the cell's content.</summary>
		/// <value>A <c>System.Windows.Forms.IDataGridViewEditingControl</c> containing the control used to edit the cells content.</value>
		IDataGridViewGenericEditingControl EditingControlTemplate { get; set; }

		/// <summary>Sets the runtime type of the edited values.</summary>
		/// <param name="inEditType">The <c>Type</c> of the values being edited.</param>
		void SetEditType(Type inEditType);
	}
}
