/*
 * Lists the time units, with scales in seconds; Tools.GetRemainingTimeString takes the symbols of
 * Hour, Minute and Second from here.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class TimeUnits
	{
		public readonly static SimpleUnit Second
			= new SimpleUnit(UnitType.Time, 0, "$Second", false, 1.0);
		public readonly static SimpleUnit Millisecond
			= new SimpleUnit(UnitType.Time, 1, "$Millisecond", false, 0.001);
		public readonly static SimpleUnit Minute
			= new SimpleUnit(UnitType.Time, 2, "$Minute", false, 60.0);
		public readonly static SimpleUnit Hour
			= new SimpleUnit(UnitType.Time, 3, "$Hour", false, 3600.0);
		/// <summary>
		/// 24 hours of 3600 s each give 86400.
		/// </summary>
		public readonly static SimpleUnit Day
			= new SimpleUnit(UnitType.Time, 4, "$Day", false, 86400.0);

		public readonly static Unit[] Units = {
			Second,
			Millisecond,
			Minute,
			Hour,
			Day
		};
	}//TimeUnits
}//ZalsaNia.Kernel.TX.Units
