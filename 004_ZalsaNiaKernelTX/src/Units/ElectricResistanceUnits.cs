/*
 * Declares the ohm as the only electric resistance unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricResistanceUnits
	{
		public readonly static SimpleUnit Ohm
			= new SimpleUnit(UnitType.ElectricResistance, 0, "$Ohm", false, 1.0);

		public readonly static Unit[] Units = {
			Ohm
		};
	}//ElectricResistanceUnits
}//ZalsaNia.Kernel.TX.Units
