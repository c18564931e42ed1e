/*
 * Lists the force units, with scales in newtons, and the Units table in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ForceUnits
	{
		public readonly static SimpleUnit Newton
			= new SimpleUnit(UnitType.Force, 0, "$Newton", false, 1.0);
		public readonly static SimpleUnit Kilonewton
			= new SimpleUnit(UnitType.Force, 1, "$Kilonewton", false, 1000.0);
		public readonly static SimpleUnit Decanewton
			= new SimpleUnit(UnitType.Force, 2, "$Decanewton", false, 10.0);
		/// <summary>
		/// 9.80665 is standard gravity, the force of one kilogram of mass expressed in newtons.
		/// </summary>
		public readonly static SimpleUnit KilogramForce
			= new SimpleUnit(UnitType.Force, 3, "$KilogramForce", false, 9.80665);
		/// <summary>
		/// Flagged as imperial; 10 lbf converts to about 44.48 N with this scale.
		/// </summary>
		public readonly static SimpleUnit PoundForce
			= new SimpleUnit(UnitType.Force, 4, "$PoundForce", true, 4.4482216152605);

		public readonly static Unit[] Units = {
			Newton,
			Kilonewton,
			Decanewton,
			KilogramForce,
			PoundForce
		};
	}//ForceUnits
}//ZalsaNia.Kernel.TX.Units
