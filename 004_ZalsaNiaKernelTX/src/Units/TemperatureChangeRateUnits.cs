/*
 * Declares the kelvin per second as the only temperature change rate unit, at index 0 with scale
 * 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class TemperatureChangeRateUnits
	{
		public readonly static SimpleUnit KelvinPerSecond
			= new SimpleUnit(UnitType.TemperatureChangeRate, 0, "$KelvinPerSecond", false, 1.0);

		public readonly static Unit[] Units = {
			KelvinPerSecond
		};
	}//TemperatureChangeRateUnits
}//ZalsaNia.Kernel.TX.Units
