/*
 * Lists the heating value units in joules per kilogram; the kilojoule per kilogram scales by 1000,
 * so 42 kJ/kg is 42000 J/kg.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class HeatingValueUnits
	{
		public readonly static SimpleUnit JoulePerKilogram
			= new SimpleUnit(UnitType.HeatingValue, 0, "$JoulePerKilogram", false, 1.0);
		public readonly static SimpleUnit KilojoulePerKilogram
			= new SimpleUnit(UnitType.HeatingValue, 1, "$KilojoulePerKilogram", false, 1000.0);

		public readonly static Unit[] Units = {
			JoulePerKilogram,
			KilojoulePerKilogram
		};
	}//HeatingValueUnits
}//ZalsaNia.Kernel.TX.Units
