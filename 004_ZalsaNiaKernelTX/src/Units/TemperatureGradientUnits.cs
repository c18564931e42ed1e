/*
 * Declares the kelvin per meter as the only temperature gradient unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class TemperatureGradientUnits
	{
		public readonly static SimpleUnit KelvinPerMeter
			= new SimpleUnit(UnitType.TemperatureGradient, 0, "$KelvinPerMeter", false, 1.0);

		public readonly static Unit[] Units = {
			KelvinPerMeter
		};
	}//TemperatureGradientUnits
}//ZalsaNia.Kernel.TX.Units
