/*
 * Defines the dimensionless factor units; Percent scales by 0.01, so 12 percent is a factor of
 * 0.12.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class FactorUnits
	{
		public readonly static SimpleUnit Unit
			= new SimpleUnit(UnitType.Factor, 0, "$Unit", false, 1.0);
		public readonly static SimpleUnit Percent
			= new SimpleUnit(UnitType.Factor, 1, "$Percent", false, 0.01);

		public readonly static Unit[] Units = {
			Unit,
			Percent
		};
	}//FactorUnits
}//ZalsaNia.Kernel.TX.Units
