/*
 * Angular velocity units in radians per second, indexed in array order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngularVelocityUnits
	{
		public readonly static SimpleUnit RadianPerSecond
			= new SimpleUnit(UnitType.AngularVelocity, 0, "$RadianPerSecond", false, 1.0);
		public readonly static SimpleUnit DegreePerSecond
			= new SimpleUnit(UnitType.AngularVelocity, 1, "$DegreePerSecond", false, 0.017453292519943295);
		/// <summary>
		/// One revolution (2π rad) per 60 s: 6.28319 / 60 ≈ 0.104720.
		/// </summary>
		public readonly static SimpleUnit RevolutionPerMinute
			= new SimpleUnit(UnitType.AngularVelocity, 2, "$RevolutionPerMinute", false, 0.10471975511965977);

		public readonly static Unit[] Units = {
			RadianPerSecond,
			DegreePerSecond,
			RevolutionPerMinute
		};
	}//AngularVelocityUnits
}//ZalsaNia.Kernel.TX.Units
