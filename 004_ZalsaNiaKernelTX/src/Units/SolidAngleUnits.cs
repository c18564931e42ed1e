/*
 * Defines the steradian as the only solid-angle unit; its scale of 1 makes SI conversions return
 * values unchanged.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class SolidAngleUnits
	{
		public readonly static SimpleUnit Steradian
			= new SimpleUnit(UnitType.SolidAngle, 0, "$Steradian", false, 1);

		public readonly static Unit[] Units = {
			Steradian
		};
	}//SolidAngleUnits
}//ZalsaNia.Kernel.TX.Units
