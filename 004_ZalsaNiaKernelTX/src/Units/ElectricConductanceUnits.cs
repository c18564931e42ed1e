/*
 * Declares the siemens as the only electric conductance unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricConductanceUnits
	{
		public readonly static SimpleUnit Siemens
			= new SimpleUnit(UnitType.ElectricConductance, 0, "$Siemens", false, 1.0);

		public readonly static Unit[] Units = {
			Siemens
		};
	}//ElectricConductanceUnits
}//ZalsaNia.Kernel.TX.Units
