/*
 * Defines the farad and the microfarad; the microfarad's 1e-06 scale turns 47 µF into 0.000047 F.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricCapacitanceUnits
	{
		public readonly static SimpleUnit Farad
			= new SimpleUnit(UnitType.ElectricCapacitance, 0, "$Farad", false, 1.0);
		public readonly static SimpleUnit Microfarad
			= new SimpleUnit(UnitType.ElectricCapacitance, 1, "$Microfarad", false, 1e-06);

		public readonly static Unit[] Units = {
			Farad,
			Microfarad
		};
	}//ElectricCapacitanceUnits
}//ZalsaNia.Kernel.TX.Units
