/*
 * Acceleration units, indexed 0 to 3 in the order of the Units array. The last argument of each
 * matches its size in meters per square second.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AccelerationUnits
	{
		public readonly static SimpleUnit MeterPerSquareSecond
			= new SimpleUnit(UnitType.Acceleration, 0, "$MeterPerSquareSecond", false, 1.0);
		public readonly static SimpleUnit MillimeterPerSquareSecond
			= new SimpleUnit(UnitType.Acceleration, 1, "$MillimeterPerSquareSecond", false, 0.001);
		/// <summary>
		/// Flagged imperial: 1 ft is 0.3048 m, and the inch below is 0.0254 m.
		/// </summary>
		public readonly static SimpleUnit FootPerSquareSecond
			= new SimpleUnit(UnitType.Acceleration, 2, "$FootPerSquareSecond", true, 0.3048);
		public readonly static SimpleUnit InchPerSquareSecond
			= new SimpleUnit(UnitType.Acceleration, 3, "$InchPerSquareSecond", true, 0.0254);

		public readonly static Unit[] Units = {
			MeterPerSquareSecond,
			MillimeterPerSquareSecond,
			FootPerSquareSecond,
			InchPerSquareSecond
		};
	}//AccelerationUnits
}//ZalsaNia.Kernel.TX.Units
