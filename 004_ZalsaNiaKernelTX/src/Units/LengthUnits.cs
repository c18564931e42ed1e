/*
 * Defines the length units: simple units scaled to meters, plus a feet-and-inches composite built
 * from Foot and Inch. Static initializers run in text order, so Foot and Inch are set before
 * FootInch, and every field is set before Units, which would otherwise hold nulls.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class LengthUnits
	{
		/// <summary>
		/// The Unit constructor packs this index with the type into the UnitId that UnitId.Write
		/// stores, so the index of an existing unit must not change.
		/// </summary>
		public readonly static SimpleUnit Meter
			= new SimpleUnit(UnitType.Length, 0, "$Meter", false, 1.0);
		public readonly static SimpleUnit Millimeter
			= new SimpleUnit(UnitType.Length, 1, "$Millimeter", false, 0.001);
		public readonly static SimpleUnit Centimeter
			= new SimpleUnit(UnitType.Length, 2, "$Centimeter", false, 0.01);
		public readonly static SimpleUnit Decimeter
			= new SimpleUnit(UnitType.Length, 3, "$Decimeter", false, 0.1);
		public readonly static SimpleUnit Kilometer
			= new SimpleUnit(UnitType.Length, 4, "$Kilometer", false, 1000.0);
		public readonly static SimpleUnit Micrometer
			= new SimpleUnit(UnitType.Length, 5, "$Micrometer", false, 1e-06);
		public readonly static SimpleUnit Inch
			= new SimpleUnit(UnitType.Length, 6, "$Inch", true, 0.0254);
		public readonly static SimpleUnit Foot
			= new SimpleUnit(UnitType.Length, 7, "$Foot", true, 0.3048);
		public readonly static SimpleUnit Yard
			= new SimpleUnit(UnitType.Length, 8, "$Yard", true, 0.9144);
		/// <summary>
		/// A mile is 5280 feet of 0.3048 m each, which gives 1609.344 m.
		/// </summary>
		public readonly static SimpleUnit Mile
			= new SimpleUnit(UnitType.Length, 9, "$Mile", true, 1609.344);
		/// <summary>
		/// Feet and inches, as in 5 ft 3 1/2 in; decimals and fractions go to the inches.
		/// </summary>
		public readonly static CompositeUnit FootInch
			= new CompositeUnit(UnitType.Length, 10, "$FootInch", true, Foot, Inch);

		public readonly static Unit[] Units = {
			Meter,
			Millimeter,
			Centimeter,
			Decimeter,
			Kilometer,
			Micrometer,
			Inch,
			Foot,
			Yard,
			Mile,
			FootInch
		};
	}//LengthUnits
}//ZalsaNia.Kernel.TX.Units
