/*
 * Declares the sievert as the only dose equivalent unit, at index 0 with scale 1, and its
 * one-entry Units table.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class DoseEquivalentUnits
	{
		public readonly static SimpleUnit Sievert
			= new SimpleUnit(UnitType.DoseEquivalent, 0, "$Sievert", false, 1.0);

		public readonly static Unit[] Units = {
			Sievert
		};
	}//DoseEquivalentUnits
}//ZalsaNia.Kernel.TX.Units
