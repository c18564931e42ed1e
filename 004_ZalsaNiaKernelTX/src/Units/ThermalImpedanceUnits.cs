/*
 * Declares the square meter kelvin per watt as the only thermal impedance unit, at index 0 with
 * scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalImpedanceUnits
	{
		public readonly static SimpleUnit SquareMeterKelvinPerWatt
			= new SimpleUnit(UnitType.ThermalImpedance, 0, "$SquareMeterKelvinPerWatt", false, 1.0);

		public readonly static Unit[] Units = {
			SquareMeterKelvinPerWatt
		};
	}//ThermalImpedanceUnits
}//ZalsaNia.Kernel.TX.Units
