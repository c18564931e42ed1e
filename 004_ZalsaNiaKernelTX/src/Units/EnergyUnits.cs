/*
 * Holds the energy units, with scales in joules, and the Units table in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class EnergyUnits
	{
		public readonly static SimpleUnit Joule
			= new SimpleUnit(UnitType.Energy, 0, "$Joule", false, 1.0);
		public readonly static SimpleUnit Kilojoule
			= new SimpleUnit(UnitType.Energy, 1, "$Kilojoule", false, 1000.0);
		/// <summary>
		/// A watt hour is 1 J/s over 3600 s, which is 3600 J; the kilowatt hour multiplies that by
		/// 1000 to give 3600000.
		/// </summary>
		public readonly static SimpleUnit WattHour
			= new SimpleUnit(UnitType.Energy, 2, "$WattHour", false, 3600.0);
		public readonly static SimpleUnit KilowattHour
			= new SimpleUnit(UnitType.Energy, 3, "$KilowattHour", false, 3600000.0);
		public readonly static SimpleUnit Calorie
			= new SimpleUnit(UnitType.Energy, 4, "$Calorie", false, 4.184);
		public readonly static SimpleUnit BritishThermalUnit
			= new SimpleUnit(UnitType.Energy, 5, "$BritishThermalUnit", true, 1055.05585262);
		/// <summary>
		/// 1.35582 J is 0.3048 m times 4.4482216152605 N, that is, one foot times one pound-force.
		/// </summary>
		public readonly static SimpleUnit FootPoundForce
			= new SimpleUnit(UnitType.Energy, 6, "$FootPoundForce", true, 1.3558179483314003);

		public readonly static Unit[] Units = {
			Joule,
			Kilojoule,
			WattHour,
			KilowattHour,
			Calorie,
			BritishThermalUnit,
			FootPoundForce
		};
	}//EnergyUnits
}//ZalsaNia.Kernel.TX.Units
