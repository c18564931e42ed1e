/*
 * Unit table for angular damping coefficient: one metric unit, newton meter second per radian, at
 * index 0 with factor 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AngularDampingCoefficientUnits
	{
		public readonly static SimpleUnit NewtonMeterSecondPerRadian
			= new SimpleUnit(UnitType.AngularDampingCoefficient, 0, "$NewtonMeterSecondPerRadian", false, 1.0);

		public readonly static Unit[] Units = {
			NewtonMeterSecondPerRadian
		};
	}//AngularDampingCoefficientUnits
}//ZalsaNia.Kernel.TX.Units
