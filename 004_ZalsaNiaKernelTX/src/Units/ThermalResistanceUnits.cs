/*
 * Declares the kelvin per watt as the only thermal resistance unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalResistanceUnits
	{
		public readonly static SimpleUnit KelvinPerWatt
			= new SimpleUnit(UnitType.ThermalResistance, 0, "$KelvinPerWatt", false, 1.0);

		public readonly static Unit[] Units = {
			KelvinPerWatt
		};
	}//ThermalResistanceUnits
}//ZalsaNia.Kernel.TX.Units
