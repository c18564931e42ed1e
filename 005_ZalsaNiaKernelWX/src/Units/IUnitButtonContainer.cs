using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.WX.Units
{
	/// <summary>
	/// A control whose unit button changes the unit format of its values.
	/// </summary>
	public interface IUnitButtonContainer : IUnitFormatContainer
	{
		/// <summary>
		/// Gets the unit format the control starts with.
		/// </summary>
		UnitFormat GetDefaultUnitFormat();

		/// <summary>
		/// Sets the unit format and shows the values in it.
		/// </summary>
		void SetUnitFormat(UnitFormat inUnitFormat);

		/// <summary>
		/// Shows the unit format chosen on the button.
		/// </summary>
		void UpdateControls();
	}
}
