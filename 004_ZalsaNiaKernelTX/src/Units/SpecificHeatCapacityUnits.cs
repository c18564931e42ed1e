/*
 * Holds the single specific heat capacity unit, with scale 1 so conversions leave values
 * unchanged.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class SpecificHeatCapacityUnits
	{
		public readonly static SimpleUnit JoulePerKilogramKelvin
			= new SimpleUnit(UnitType.SpecificHeatCapacity, 0, "$JoulePerKilogramKelvin", false, 1);

		public readonly static Unit[] Units = {
			JoulePerKilogramKelvin
		};
	}//SpecificHeatCapacityUnits
}//ZalsaNia.Kernel.TX.Units
