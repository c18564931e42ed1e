/*
 * Lists the moment of inertia units, with scales in kilogram square meters.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class InertiaMomentUnits
	{
		public readonly static SimpleUnit KilogramSquareMeter
			= new SimpleUnit(UnitType.InertiaMoment, 0, "$KilogramSquareMeter", false, 1.0);
		/// <summary>
		/// One square millimeter is 1e-06 m², which gives this scale.
		/// </summary>
		public readonly static SimpleUnit KilogramSquareMillimeter
			= new SimpleUnit(UnitType.InertiaMoment, 1, "$KilogramSquareMillimeter", false, 1e-06);
		/// <summary>
		/// 0.45359237 kg times 0.3048² m² gives 0.042140; times 0.0254² m² it gives 0.00029264 for
		/// the pound square inch below.
		/// </summary>
		public readonly static SimpleUnit PoundSquareFoot
			= new SimpleUnit(UnitType.InertiaMoment, 2, "$PoundSquareFoot", true, 0.042140110093804806);
		public readonly static SimpleUnit PoundSquareInch
			= new SimpleUnit(UnitType.InertiaMoment, 3, "$PoundSquareInch", true, 0.0002926396534292);

		public readonly static Unit[] Units = {
			KilogramSquareMeter,
			KilogramSquareMillimeter,
			PoundSquareFoot,
			PoundSquareInch
		};
	}//InertiaMomentUnits
}//ZalsaNia.Kernel.TX.Units
