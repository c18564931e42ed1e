/*
 * Holds the density units and their Units table; each last argument is the number of kilograms per
 * cubic meter in one of that unit.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class DensityUnits
	{
		public readonly static SimpleUnit KilogramPerCubicMeter
			= new SimpleUnit(UnitType.Density, 0, "$KilogramPerCubicMeter", false, 1.0);
		public readonly static SimpleUnit GramPerCubicCentimeter
			= new SimpleUnit(UnitType.Density, 1, "$GramPerCubicCentimeter", false, 1000.0);
		/// <summary>
		/// 0.45359237 kg per pound over 0.3048³ m³ per cubic foot gives 16.0185; the same pound
		/// over 0.0254³ m³ gives 27679.9 for the cubic inch.
		/// </summary>
		public readonly static SimpleUnit PoundPerCubicFoot
			= new SimpleUnit(UnitType.Density, 2, "$PoundPerCubicFoot", true, 16.018463373960138);
		public readonly static SimpleUnit PoundPerCubicInch
			= new SimpleUnit(UnitType.Density, 3, "$PoundPerCubicInch", true, 27679.904710203125);

		public readonly static Unit[] Units = {
			KilogramPerCubicMeter,
			GramPerCubicCentimeter,
			PoundPerCubicFoot,
			PoundPerCubicInch
		};
	}//DensityUnits
}//ZalsaNia.Kernel.TX.Units
