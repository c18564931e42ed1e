/*
 * Declares the watt per meter kelvin as the only thermal conductivity unit, at index 0 with scale
 * 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalConductivityUnits
	{
		public readonly static SimpleUnit WattPerMeterKelvin
			= new SimpleUnit(UnitType.ThermalConductivity, 0, "$WattPerMeterKelvin", false, 1.0);

		public readonly static Unit[] Units = {
			WattPerMeterKelvin
		};
	}//ThermalConductivityUnits
}//ZalsaNia.Kernel.TX.Units
