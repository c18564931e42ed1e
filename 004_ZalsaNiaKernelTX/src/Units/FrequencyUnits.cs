/*
 * Lists the hertz, kilohertz and megahertz, with scales in hertz, so 2.4 MHz corresponds to
 * 2400000 Hz.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class FrequencyUnits
	{
		public readonly static SimpleUnit Hertz
			= new SimpleUnit(UnitType.Frequency, 0, "$Hertz", false, 1.0);
		public readonly static SimpleUnit Kilohertz
			= new SimpleUnit(UnitType.Frequency, 1, "$Kilohertz", false, 1000.0);
		public readonly static SimpleUnit Megahertz
			= new SimpleUnit(UnitType.Frequency, 2, "$Megahertz", false, 1000000.0);

		public readonly static Unit[] Units = {
			Hertz,
			Kilohertz,
			Megahertz
		};
	}//FrequencyUnits
}//ZalsaNia.Kernel.TX.Units
