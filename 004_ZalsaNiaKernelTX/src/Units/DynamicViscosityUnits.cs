/*
 * Lists the dynamic viscosity units, scaled to the pascal second, in the order of their indexes.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class DynamicViscosityUnits
	{
		public readonly static SimpleUnit PascalSecond
			= new SimpleUnit(UnitType.DynamicViscosity, 0, "$PascalSecond", false, 1.0);
		/// <summary>
		/// A poise is 0.1 Pa·s, so a centipoise is 0.001; 250 cP gives 0.25 Pa·s.
		/// </summary>
		public readonly static SimpleUnit Poise
			= new SimpleUnit(UnitType.DynamicViscosity, 1, "$Poise", false, 0.1);
		public readonly static SimpleUnit Centipoise
			= new SimpleUnit(UnitType.DynamicViscosity, 2, "$Centipoise", false, 0.001);

		public readonly static Unit[] Units = {
			PascalSecond,
			Poise,
			Centipoise
		};
	}//DynamicViscosityUnits
}//ZalsaNia.Kernel.TX.Units
