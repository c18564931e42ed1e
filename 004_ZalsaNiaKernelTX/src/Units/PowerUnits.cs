/*
 * Lists the power units in watts.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class PowerUnits
	{
		public readonly static SimpleUnit Watt
			= new SimpleUnit(UnitType.Power, 0, "$Watt", false, 1.0);
		public readonly static SimpleUnit Kilowatt
			= new SimpleUnit(UnitType.Power, 1, "$Kilowatt", false, 1000.0);
		/// <summary>
		/// 550 foot pound-force per second times 1.3558179483314003 J gives 745.6999 W.
		/// </summary>
		public readonly static SimpleUnit Horsepower
			= new SimpleUnit(UnitType.Power, 2, "$Horsepower", true, 745.6998715822702);

		public readonly static Unit[] Units = {
			Watt,
			Kilowatt,
			Horsepower
		};
	}//PowerUnits
}//ZalsaNia.Kernel.TX.Units
