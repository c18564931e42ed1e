/*
 * Declares the potential of hydrogen as the only acidity unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class IndexOfAcidityUnits
	{
		public readonly static SimpleUnit PotentialOfHydrogen
			= new SimpleUnit(UnitType.IndexOfAcidity, 0, "$PotentialOfHydrogen", false, 1.0);

		public readonly static Unit[] Units = {
			PotentialOfHydrogen
		};
	}//IndexOfAcidityUnits
}//ZalsaNia.Kernel.TX.Units
