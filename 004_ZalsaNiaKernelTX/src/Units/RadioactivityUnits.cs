/*
 * Declares the becquerel as the only radioactivity unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class RadioactivityUnits
	{
		public readonly static SimpleUnit Becquerel
			= new SimpleUnit(UnitType.Radioactivity, 0, "$Becquerel", false, 1.0);

		public readonly static Unit[] Units = {
			Becquerel
		};
	}//RadioactivityUnits
}//ZalsaNia.Kernel.TX.Units
