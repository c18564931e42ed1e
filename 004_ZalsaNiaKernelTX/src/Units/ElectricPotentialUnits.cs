/*
 * Lists the volt, millivolt and kilovolt, with scales in volts.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricPotentialUnits
	{
		public readonly static SimpleUnit Volt
			= new SimpleUnit(UnitType.ElectricPotential, 0, "$Volt", false, 1.0);
		public readonly static SimpleUnit Millivolt
			= new SimpleUnit(UnitType.ElectricPotential, 1, "$Millivolt", false, 0.001);
		/// <summary>
		/// Indexes follow declaration order rather than size, so the kilovolt is index 2 after the
		/// millivolt, and the Units array keeps that order.
		/// </summary>
		public readonly static SimpleUnit Kilovolt
			= new SimpleUnit(UnitType.ElectricPotential, 2, "$Kilovolt", false, 1000.0);

		public readonly static Unit[] Units = {
			Volt,
			Millivolt,
			Kilovolt
		};
	}//ElectricPotentialUnits
}//ZalsaNia.Kernel.TX.Units
