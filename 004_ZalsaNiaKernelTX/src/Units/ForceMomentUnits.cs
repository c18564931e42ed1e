/*
 * Lists the force moment units in newton meters. The scales match TorqueUnits, but the identifiers
 * differ because these carry UnitType.ForceMoment.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ForceMomentUnits
	{
		public readonly static SimpleUnit NewtonMeter
			= new SimpleUnit(UnitType.ForceMoment, 0, "$NewtonMeter", false, 1.0);
		public readonly static SimpleUnit NewtonMillimeter
			= new SimpleUnit(UnitType.ForceMoment, 1, "$NewtonMillimeter", false, 0.001);
		public readonly static SimpleUnit PoundForceFoot
			= new SimpleUnit(UnitType.ForceMoment, 2, "$PoundForceFoot", true, 1.3558179483314003);
		/// <summary>
		/// One pound-force inch is 4.4482216152605 N times 0.0254 m, which gives 0.112985 N·m.
		/// </summary>
		public readonly static SimpleUnit PoundForceInch
			= new SimpleUnit(UnitType.ForceMoment, 3, "$PoundForceInch", true, 0.11298482902761668);

		public readonly static Unit[] Units = {
			NewtonMeter,
			NewtonMillimeter,
			PoundForceFoot,
			PoundForceInch
		};
	}//ForceMomentUnits
}//ZalsaNia.Kernel.TX.Units
