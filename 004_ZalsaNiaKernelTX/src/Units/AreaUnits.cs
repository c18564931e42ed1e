/*
 * Area units sized in square meters, indexed 0 to 4 in the order of the Units array.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AreaUnits
	{
		public readonly static SimpleUnit SquareMeter
			= new SimpleUnit(UnitType.Area, 0, "$SquareMeter", false, 1.0);
		public readonly static SimpleUnit SquareMillimeter
			= new SimpleUnit(UnitType.Area, 1, "$SquareMillimeter", false, 1e-06);
		public readonly static SimpleUnit SquareCentimeter
			= new SimpleUnit(UnitType.Area, 2, "$SquareCentimeter", false, 0.0001);
		/// <summary>
		/// 0.0254² = 0.00064516 m², and the square foot below is 0.3048² = 0.09290304; both are
		/// flagged imperial.
		/// </summary>
		public readonly static SimpleUnit SquareInch
			= new SimpleUnit(UnitType.Area, 3, "$SquareInch", true, 0.00064516);
		public readonly static SimpleUnit SquareFoot
			= new SimpleUnit(UnitType.Area, 4, "$SquareFoot", true, 0.09290304);

		public readonly static Unit[] Units = {
			SquareMeter,
			SquareMillimeter,
			SquareCentimeter,
			SquareInch,
			SquareFoot
		};
	}//AreaUnits
}//ZalsaNia.Kernel.TX.Units
