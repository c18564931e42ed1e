/*
 * Declares the watt per square meter kelvin as the only thermal admittance unit, at index 0 with
 * scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalAdmittanceUnits
	{
		public readonly static SimpleUnit WattPerSquareMeterKelvin
			= new SimpleUnit(UnitType.ThermalAdmittance, 0, "$WattPerSquareMeterKelvin", false, 1.0);

		public readonly static Unit[] Units = {
			WattPerSquareMeterKelvin
		};
	}//ThermalAdmittanceUnits
}//ZalsaNia.Kernel.TX.Units
