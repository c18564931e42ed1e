/*
 * Lists the feed per tooth units in meters per tooth.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ToothFeedRateUnits
	{
		public readonly static SimpleUnit MeterPerTooth
			= new SimpleUnit(UnitType.ToothFeedRate, 0, "$MeterPerTooth", false, 1.0);
		public readonly static SimpleUnit MillimeterPerTooth
			= new SimpleUnit(UnitType.ToothFeedRate, 1, "$MillimeterPerTooth", false, 0.001);
		/// <summary>
		/// One inch per tooth is 0.0254 m per tooth, so 0.004 in per tooth gives 0.0001016 m.
		/// </summary>
		public readonly static SimpleUnit InchPerTooth
			= new SimpleUnit(UnitType.ToothFeedRate, 2, "$InchPerTooth", true, 0.0254);

		public readonly static Unit[] Units = {
			MeterPerTooth,
			MillimeterPerTooth,
			InchPerTooth
		};
	}//ToothFeedRateUnits
}//ZalsaNia.Kernel.TX.Units
