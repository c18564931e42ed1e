/*
 * Defines the only vapor permeability unit and the one-entry table that UnitStore.Units holds for
 * that type.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class VaporPermeabilityUnits
	{
		public readonly static SimpleUnit KilogramPerMeterSecondPascal
			= new SimpleUnit(UnitType.VaporPermeability, 0, "$KilogramPerMeterSecondPascal", false, 1.0);

		public readonly static Unit[] Units = {
			KilogramPerMeterSecondPascal
		};
	}//VaporPermeabilityUnits
}//ZalsaNia.Kernel.TX.Units
