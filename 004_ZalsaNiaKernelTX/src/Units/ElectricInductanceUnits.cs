/*
 * Declares the henry as the only electric inductance unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricInductanceUnits
	{
		public readonly static SimpleUnit Henry
			= new SimpleUnit(UnitType.ElectricInductance, 0, "$Henry", false, 1.0);

		public readonly static Unit[] Units = {
			Henry
		};
	}//ElectricInductanceUnits
}//ZalsaNia.Kernel.TX.Units
