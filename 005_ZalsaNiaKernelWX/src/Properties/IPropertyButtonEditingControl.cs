using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// A property editor shown as a button in a grid cell: a click opens it on the property of the cell.
	/// </summary>
	public interface IPropertyButtonEditingControl : IPropertyEditingControl
	{
		/// <summary>
		/// Gets the text the button shows whatever the value, or null to show the value.
		/// </summary>
		string DefaultText { get; }

		/// <summary>
		/// Edits <see cref="IPropertyEditingControl.Property"/> after a click on the cell.
		/// </summary>
		/// <returns>OK when the property was changed.</returns>
		DialogResult DoClick(DataGridViewCellMouseEventArgs e);
	}
}
