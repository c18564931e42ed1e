using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.WX.Units
{
	/// <summary>
	/// A control showing values in a unit format.
	/// </summary>
	public interface IUnitFormatContainer
	{
		/// <summary>
		/// Gets or sets the unit format of the values.
		/// </summary>
		UnitFormat UnitFormat { get; set; }
	}
}
