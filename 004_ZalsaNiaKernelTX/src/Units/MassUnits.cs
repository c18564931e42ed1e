/*
 * Lists the mass units, with scales in kilograms.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class MassUnits
	{
		public readonly static SimpleUnit Kilogram
			= new SimpleUnit(UnitType.Mass, 0, "$Kilogram", false, 1.0);
		public readonly static SimpleUnit Gram
			= new SimpleUnit(UnitType.Mass, 1, "$Gram", false, 0.001);
		public readonly static SimpleUnit Ton
			= new SimpleUnit(UnitType.Mass, 2, "$Ton", false, 1000.0);
		/// <summary>
		/// A pound is 0.45359237 kg; the ounce is a sixteenth of it, 0.028349523125 kg.
		/// </summary>
		public readonly static SimpleUnit Pound
			= new SimpleUnit(UnitType.Mass, 3, "$Pound", true, 0.45359237);
		public readonly static SimpleUnit Ounce
			= new SimpleUnit(UnitType.Mass, 4, "$Ounce", true, 0.028349523125);

		public readonly static Unit[] Units = {
			Kilogram,
			Gram,
			Ton,
			Pound,
			Ounce
		};
	}//MassUnits
}//ZalsaNia.Kernel.TX.Units
