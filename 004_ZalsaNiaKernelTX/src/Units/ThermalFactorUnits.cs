/*
 * Declares the per kelvin as the only thermal factor unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ThermalFactorUnits
	{
		public readonly static SimpleUnit PerKelvin
			= new SimpleUnit(UnitType.ThermalFactor, 0, "$PerKelvin", false, 1.0);

		public readonly static Unit[] Units = {
			PerKelvin
		};
	}//ThermalFactorUnits
}//ZalsaNia.Kernel.TX.Units
