/*
 * Unit table for absorbed dose: only the gray, at index 0 with factor 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class AbsorbedDoseUnits
	{
		public readonly static SimpleUnit Gray
			= new SimpleUnit(UnitType.AbsorbedDose, 0, "$Gray", false, 1.0);

		public readonly static Unit[] Units = {
			Gray
		};
	}//AbsorbedDoseUnits
}//ZalsaNia.Kernel.TX.Units
