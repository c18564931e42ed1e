/*
 * Lists the kinematic viscosity units in square meters per second.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class KinematicViscosityUnits
	{
		public readonly static SimpleUnit SquareMeterPerSecond
			= new SimpleUnit(UnitType.KinematicViscosity, 0, "$SquareMeterPerSecond", false, 1.0);
		/// <summary>
		/// A stokes is 1 cm², or 0.0001 m², per second; the centistokes is a hundredth of that,
		/// 1e-06.
		/// </summary>
		public readonly static SimpleUnit Stokes
			= new SimpleUnit(UnitType.KinematicViscosity, 1, "$Stokes", false, 0.0001);
		public readonly static SimpleUnit Centistokes
			= new SimpleUnit(UnitType.KinematicViscosity, 2, "$Centistokes", false, 1e-06);

		public readonly static Unit[] Units = {
			SquareMeterPerSecond,
			Stokes,
			Centistokes
		};
	}//KinematicViscosityUnits
}//ZalsaNia.Kernel.TX.Units
