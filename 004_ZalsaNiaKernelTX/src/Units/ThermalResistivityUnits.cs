/*
 * Declares the meter kelvin per watt as the only thermal resistivity unit, at index 0 with scale
 * 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalResistivityUnits
	{
		public readonly static SimpleUnit MeterKelvinPerWatt
			= new SimpleUnit(UnitType.ThermalResistivity, 0, "$MeterKelvinPerWatt", false, 1.0);

		public readonly static Unit[] Units = {
			MeterKelvinPerWatt
		};
	}//ThermalResistivityUnits
}//ZalsaNia.Kernel.TX.Units
