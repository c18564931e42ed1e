/*
 * Defines the per-second and per-minute rates; the per-minute scale is 1/60, so 120 per minute
 * gives 2 per second.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class FactorVelocityUnits
	{
		public readonly static SimpleUnit PerSecond
			= new SimpleUnit(UnitType.FactorVelocity, 0, "$PerSecond", false, 1.0);
		public readonly static SimpleUnit PerMinute
			= new SimpleUnit(UnitType.FactorVelocity, 1, "$PerMinute", false, 0.016666666666666666);

		public readonly static Unit[] Units = {
			PerSecond,
			PerMinute
		};
	}//FactorVelocityUnits
}//ZalsaNia.Kernel.TX.Units
