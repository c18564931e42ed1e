using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// A property editor that a grid cell shows as a button: a click on the cell opens it.
	/// </summary>
	public interface IPropertyButtonEditingControl : IPropertyEditingControl
	{
		/// <summary>
		/// The text of the button whatever the value (none: the value is shown).
		/// </summary>
		string DefaultText { get; }

		/// <summary>
		/// Edits <see cref="IPropertyEditingControl.Property"/> after a click on the cell; OK when it was changed.
		/// </summary>
		DialogResult DoClick(DataGridViewCellMouseEventArgs inArgs);
	}
}
