/*
 * Defines the ampere and the milliampere, scaled to amperes, so 250 mA corresponds to 0.25 A
 * through the 0.001 scale.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricCurrentIntensityUnits
	{
		public readonly static SimpleUnit Ampere
			= new SimpleUnit(UnitType.ElectricCurrentIntensity, 0, "$Ampere", false, 1.0);
		public readonly static SimpleUnit Milliampere
			= new SimpleUnit(UnitType.ElectricCurrentIntensity, 1, "$Milliampere", false, 0.001);

		public readonly static Unit[] Units = {
			Ampere,
			Milliampere
		};
	}//ElectricCurrentIntensityUnits
}//ZalsaNia.Kernel.TX.Units
