/*
 * Unit table for amount of substance: only the mole, at index 0 with factor 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AmountOfSubstanceUnits
	{
		public readonly static SimpleUnit Mole
			= new SimpleUnit(UnitType.AmountOfSubstance, 0, "$Mole", false, 1.0);

		public readonly static Unit[] Units = {
			Mole
		};
	}//AmountOfSubstanceUnits
}//ZalsaNia.Kernel.TX.Units
