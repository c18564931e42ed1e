/*
 * Lists the torque units, with scales in newton meters, and the Units table in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class TorqueUnits
	{
		public readonly static SimpleUnit NewtonMeter
			= new SimpleUnit(UnitType.Torque, 0, "$NewtonMeter", false, 1.0);
		public readonly static SimpleUnit NewtonMillimeter
			= new SimpleUnit(UnitType.Torque, 1, "$NewtonMillimeter", false, 0.001);
		/// <summary>
		/// One foot of 0.3048 m times one pound-force of 4.4482216152605 N gives 1.35582 N·m.
		/// </summary>
		public readonly static SimpleUnit PoundForceFoot
			= new SimpleUnit(UnitType.Torque, 2, "$PoundForceFoot", true, 1.3558179483314003);
		public readonly static SimpleUnit PoundForceInch
			= new SimpleUnit(UnitType.Torque, 3, "$PoundForceInch", true, 0.11298482902761668);

		public readonly static Unit[] Units = {
			NewtonMeter,
			NewtonMillimeter,
			PoundForceFoot,
			PoundForceInch
		};
	}//TorqueUnits
}//ZalsaNia.Kernel.TX.Units
