/*
 * Angular feed rate units in radians per second, indexed in array order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngularFeedRateUnits
	{
		public readonly static SimpleUnit RadianPerSecond
			= new SimpleUnit(UnitType.AngularFeedRate, 0, "$RadianPerSecond", false, 1.0);
		/// <summary>
		/// π/180 rad per 60 s: 0.0174533 / 60 ≈ 0.000290888.
		/// </summary>
		public readonly static SimpleUnit DegreePerMinute
			= new SimpleUnit(UnitType.AngularFeedRate, 1, "$DegreePerMinute", false, 0.0002908882086657216);

		public readonly static Unit[] Units = {
			RadianPerSecond,
			DegreePerMinute
		};
	}//AngularFeedRateUnits
}//ZalsaNia.Kernel.TX.Units
