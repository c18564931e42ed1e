/*
 * Angular acceleration units in radians per square second, indexed in array order; the degree
 * factor is π/180, as for angles.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngularAccelerationUnits
	{
		public readonly static SimpleUnit RadianPerSquareSecond
			= new SimpleUnit(UnitType.AngularAcceleration, 0, "$RadianPerSquareSecond", false, 1.0);
		public readonly static SimpleUnit DegreePerSquareSecond
			= new SimpleUnit(UnitType.AngularAcceleration, 1, "$DegreePerSquareSecond", false, 0.017453292519943295);

		public readonly static Unit[] Units = {
			RadianPerSquareSecond,
			DegreePerSquareSecond
		};
	}//AngularAccelerationUnits
}//ZalsaNia.Kernel.TX.Units
