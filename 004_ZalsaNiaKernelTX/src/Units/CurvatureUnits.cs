/*
 * Defines the curvature units, with scales given in per meter, and the Units table that lists them
 * in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class CurvatureUnits
	{
		public readonly static SimpleUnit PerMeter
			= new SimpleUnit(UnitType.Curvature, 0, "$PerMeter", false, 1.0);
		public readonly static SimpleUnit PerMillimeter
			= new SimpleUnit(UnitType.Curvature, 1, "$PerMillimeter", false, 1000.0);

		public readonly static Unit[] Units = {
			PerMeter,
			PerMillimeter
		};
	}//CurvatureUnits
}//ZalsaNia.Kernel.TX.Units
