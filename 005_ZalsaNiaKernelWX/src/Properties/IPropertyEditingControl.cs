using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// A control editing a property value of a property type, in a dialog or in a grid cell.
	/// </summary>
	public interface IPropertyEditingControl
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
