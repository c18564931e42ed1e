/*
 * Angular stiffness units sized in newton meters per radian, indexed in array order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngularStiffnessUnits
	{
		public readonly static SimpleUnit NewtonMeterPerRadian
			= new SimpleUnit(UnitType.AngularStiffness, 0, "$NewtonMeterPerRadian", false, 1.0);
		/// <summary>
		/// 0.001 N·m over π/180 rad: 0.001 × 57.2958 ≈ 0.0572958.
		/// </summary>
		public readonly static SimpleUnit NewtonMillimeterPerDegree
			= new SimpleUnit(UnitType.AngularStiffness, 1, "$NewtonMillimeterPerDegree", false, 0.057295779513082325);
		/// <summary>
		/// 1 lbf·in ≈ 0.112985 N·m, times 57.2958 per radian ≈ 6.47355.
		/// </summary>
		public readonly static SimpleUnit PoundForceInchPerDegree
			= new SimpleUnit(UnitType.AngularStiffness, 2, "$PoundForceInchPerDegree", true, 6.473553852289629);

		public readonly static Unit[] Units = {
			NewtonMeterPerRadian,
			NewtonMillimeterPerDegree,
			PoundForceInchPerDegree
		};
	}//AngularStiffnessUnits
}//ZalsaNia.Kernel.TX.Units
