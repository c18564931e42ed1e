/*
 * Declares the watt per square meter as the only heat flux density unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class HeatFluxDensityUnits
	{
		public readonly static SimpleUnit WattPerSquareMeter
			= new SimpleUnit(UnitType.HeatFluxDensity, 0, "$WattPerSquareMeter", false, 1.0);

		public readonly static Unit[] Units = {
			WattPerSquareMeter
		};
	}//HeatFluxDensityUnits
}//ZalsaNia.Kernel.TX.Units
