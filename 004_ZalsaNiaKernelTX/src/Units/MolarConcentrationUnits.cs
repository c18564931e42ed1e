/*
 * Defines the mole per cubic meter and the mole per liter; a liter is 0.001 m³, so 1 mol/L equals
 * 1000 mol/m³.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class MolarConcentrationUnits
	{
		public readonly static SimpleUnit MolePerCubicMeter
			= new SimpleUnit(UnitType.MolarConcentration, 0, "$MolePerCubicMeter", false, 1.0);
		public readonly static SimpleUnit MolePerLiter
			= new SimpleUnit(UnitType.MolarConcentration, 1, "$MolePerLiter", false, 1000.0);

		public readonly static Unit[] Units = {
			MolePerCubicMeter,
			MolePerLiter
		};
	}//MolarConcentrationUnits
}//ZalsaNia.Kernel.TX.Units
