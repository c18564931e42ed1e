/*
 * Declares the watt per kelvin as the only thermal conductance unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalConductanceUnits
	{
		public readonly static SimpleUnit WattPerKelvin
			= new SimpleUnit(UnitType.ThermalConductance, 0, "$WattPerKelvin", false, 1.0);

		public readonly static Unit[] Units = {
			WattPerKelvin
		};
	}//ThermalConductanceUnits
}//ZalsaNia.Kernel.TX.Units
