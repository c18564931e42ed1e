/*
 * Defines the kilogram and gram per mole, scaled to kg/mol; water at 18 g/mol corresponds to 0.018
 * kg/mol.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class MolecularWeightUnits
	{
		public readonly static SimpleUnit KilogramPerMole
			= new SimpleUnit(UnitType.MolecularWeight, 0, "$KilogramPerMole", false, 1.0);
		public readonly static SimpleUnit GramPerMole
			= new SimpleUnit(UnitType.MolecularWeight, 1, "$GramPerMole", false, 0.001);

		public readonly static Unit[] Units = {
			KilogramPerMole,
			GramPerMole
		};
	}//MolecularWeightUnits
}//ZalsaNia.Kernel.TX.Units
