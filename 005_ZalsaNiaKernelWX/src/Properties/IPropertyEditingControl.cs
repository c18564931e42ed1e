using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// A control editing the value of a property, in a dialog or as the editing control of a grid cell.
	/// </summary>
	public interface IPropertyEditingControl : IDataGridViewGenericEditingControl
	{
		/// <summary>
		/// Gets or sets the property edited; a property of another type clears the control.
		/// </summary>
		Property Property { get; set; }

		/// <summary>
		/// Gets the type of the properties the control edits.
		/// </summary>
		PropertyType PropertyType { get; }

		/// <summary>
		/// Makes <see cref="Property"/> from what the control shows.
		/// </summary>
		void ValidateProperty();
	}
}
