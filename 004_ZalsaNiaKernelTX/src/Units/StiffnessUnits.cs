/*
 * Declares three stiffness units that convert to newtons per meter by multiplying by their scale.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class StiffnessUnits
	{
		public readonly static SimpleUnit NewtonPerMeter
			= new SimpleUnit(UnitType.Stiffness, 0, "$NewtonPerMeter", false, 1);
		/// <summary>
		/// With scale 1e+3, 5 N/mm times 1000 gives 5000 N/m.
		/// </summary>
		public readonly static SimpleUnit NewtonPerMillimeter
			= new SimpleUnit(UnitType.Stiffness, 1, "$NewtonPerMillimeter", false, 1e+3);
		/// <summary>
		/// FromSI divides by this scale, so 100 N/m becomes 2.54 N/in.
		/// </summary>
		public readonly static SimpleUnit NewtonPerInch
			= new SimpleUnit(UnitType.Stiffness, 2, "$NewtonPerInch", false, 39.37007874015748);

		public readonly static Unit[] Units = {
			NewtonPerMeter,
			NewtonPerMillimeter,
			NewtonPerInch
		};
	}//StiffnessUnits
}//ZalsaNia.Kernel.TX.Units
