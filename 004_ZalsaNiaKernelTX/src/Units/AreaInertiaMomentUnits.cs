/*
 * Units for the second moment of area, sized in meters to the fourth and indexed in array order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AreaInertiaMomentUnits
	{
		public readonly static SimpleUnit MeterToTheFourth
			= new SimpleUnit(UnitType.AreaInertiaMoment, 0, "$MeterToTheFourth", false, 1.0);
		/// <summary>
		/// (10⁻³ m)⁴ = 1e-12 m⁴; the centimeter below gives (10⁻²)⁴ = 1e-8.
		/// </summary>
		public readonly static SimpleUnit MillimeterToTheFourth
			= new SimpleUnit(UnitType.AreaInertiaMoment, 1, "$MillimeterToTheFourth", false, 1e-12);
		public readonly static SimpleUnit CentimeterToTheFourth
			= new SimpleUnit(UnitType.AreaInertiaMoment, 2, "$CentimeterToTheFourth", false, 1e-08);
		/// <summary>
		/// 0.0254⁴ ≈ 4.16231e-7 m⁴; this is the only imperial entry.
		/// </summary>
		public readonly static SimpleUnit InchToTheFourth
			= new SimpleUnit(UnitType.AreaInertiaMoment, 3, "$InchToTheFourth", true, 4.162314255999999e-07);

		public readonly static Unit[] Units = {
			MeterToTheFourth,
			MillimeterToTheFourth,
			CentimeterToTheFourth,
			InchToTheFourth
		};
	}//AreaInertiaMomentUnits
}//ZalsaNia.Kernel.TX.Units
