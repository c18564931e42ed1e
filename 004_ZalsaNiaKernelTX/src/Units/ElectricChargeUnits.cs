/*
 * Declares the coulomb as the only electric charge unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricChargeUnits
	{
		public readonly static SimpleUnit Coulomb
			= new SimpleUnit(UnitType.ElectricCharge, 0, "$Coulomb", false, 1.0);

		public readonly static Unit[] Units = {
			Coulomb
		};
	}//ElectricChargeUnits
}//ZalsaNia.Kernel.TX.Units
