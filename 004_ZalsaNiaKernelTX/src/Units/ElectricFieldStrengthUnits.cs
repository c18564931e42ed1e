/*
 * Declares the volt per meter as the only electric field strength unit, at index 0 with scale 1.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class ElectricFieldStrengthUnits
	{
		public readonly static SimpleUnit VoltPerMeter
			= new SimpleUnit(UnitType.ElectricFieldStrength, 0, "$VoltPerMeter", false, 1.0);

		public readonly static Unit[] Units = {
			VoltPerMeter
		};
	}//ElectricFieldStrengthUnits
}//ZalsaNia.Kernel.TX.Units
