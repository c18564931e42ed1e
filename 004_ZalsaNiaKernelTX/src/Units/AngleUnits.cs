/*
 * Angle units indexed in array order; the last argument of each matches its size in radians.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngleUnits
	{
		public readonly static SimpleUnit Radian
			= new SimpleUnit(UnitType.Angle, 0, "$Radian", false, 1.0);
		/// <summary>
		/// π/180 ≈ 0.0174533 rad per degree.
		/// </summary>
		public readonly static SimpleUnit Degree
			= new SimpleUnit(UnitType.Angle, 1, "$Degree", false, 0.017453292519943295);
		/// <summary>
		/// A slope; SimpleUnit converts it with the arc tangent.
		/// </summary>
		public readonly static SimpleUnit Percent
			= new SimpleUnit(UnitType.Angle, 2, "$Percent", false, 0.0);
		/// <summary>
		/// π/200 rad per grade, since a right angle is 100 grades.
		/// </summary>
		public readonly static SimpleUnit Grade
			= new SimpleUnit(UnitType.Angle, 3, "$Grade", false, 0.015707963267948967);

		public readonly static Unit[] Units = {
			Radian,
			Degree,
			Percent,
			Grade
		};
	}//AngleUnits
}//ZalsaNia.Kernel.TX.Units
