/*
 * Lists the pressure units, with scales in pascals, and the Units table in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class PressureUnits
	{
		public readonly static SimpleUnit Pascal
			= new SimpleUnit(UnitType.Pressure, 0, "$Pascal", false, 1.0);
		public readonly static SimpleUnit Kilopascal
			= new SimpleUnit(UnitType.Pressure, 1, "$Kilopascal", false, 1000.0);
		public readonly static SimpleUnit Megapascal
			= new SimpleUnit(UnitType.Pressure, 2, "$Megapascal", false, 1000000.0);
		public readonly static SimpleUnit Bar
			= new SimpleUnit(UnitType.Pressure, 3, "$Bar", false, 100000.0);
		/// <summary>
		/// A newton per square millimeter is 1 N over 1e-06 m², so it shares the megapascal's scale
		/// while keeping its own index.
		/// </summary>
		public readonly static SimpleUnit NewtonPerSquareMillimeter
			= new SimpleUnit(UnitType.Pressure, 4, "$NewtonPerSquareMillimeter", false, 1000000.0);
		/// <summary>
		/// 4.4482216152605 N over 0.0254² m² gives 6894.757 Pa; the kilopound version below is 1000
		/// times that.
		/// </summary>
		public readonly static SimpleUnit PoundPerSquareInch
			= new SimpleUnit(UnitType.Pressure, 5, "$PoundPerSquareInch", true, 6894.757293168361);
		public readonly static SimpleUnit KilopoundPerSquareInch
			= new SimpleUnit(UnitType.Pressure, 6, "$KilopoundPerSquareInch", true, 6894757.293168361);

		public readonly static Unit[] Units = {
			Pascal,
			Kilopascal,
			Megapascal,
			Bar,
			NewtonPerSquareMillimeter,
			PoundPerSquareInch,
			KilopoundPerSquareInch
		};
	}//PressureUnits
}//ZalsaNia.Kernel.TX.Units
