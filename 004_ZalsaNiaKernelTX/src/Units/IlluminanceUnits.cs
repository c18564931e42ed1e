/*
 * Defines the lux and the foot-candle; 10.7639 is 1 divided by 0.3048², the number of square
 * meters in a square foot.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class IlluminanceUnits
	{
		public readonly static SimpleUnit Lux
			= new SimpleUnit(UnitType.Illuminance, 0, "$Lux", false, 1.0);
		public readonly static SimpleUnit FootCandle
			= new SimpleUnit(UnitType.Illuminance, 1, "$FootCandle", true, 10.763910416709722);

		public readonly static Unit[] Units = {
			Lux,
			FootCandle
		};
	}//IlluminanceUnits
}//ZalsaNia.Kernel.TX.Units
