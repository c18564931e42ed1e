using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// A control editing a property value of a property type, in a dialog or in a grid cell (the grid formats, parses
	/// and hosts it as any of its editing controls).
	/// </summary>
	public interface IPropertyEditingControl : Controls.IDataGridViewGenericEditingControl
	{
		/// <summary>
		/// The edited property (null for none).
		/// </summary>
		Property Property { get; set; }

		/// <summary>
		/// The type of the edited properties.
		/// </summary>
		PropertyType PropertyType { get; }

		/// <summary>
		/// Makes <see cref="Property"/> from what the control shows.
		/// </summary>
		void ValidateProperty();
	}
}
