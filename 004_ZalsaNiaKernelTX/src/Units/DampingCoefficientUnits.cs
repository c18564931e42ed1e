/*
 * Lists the damping coefficient units, with scales in newton seconds per meter.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class DampingCoefficientUnits
	{
		public readonly static SimpleUnit NewtonSecondPerMeter
			= new SimpleUnit(UnitType.DampingCoefficient, 0, "$NewtonSecondPerMeter", false, 1.0);
		/// <summary>
		/// 175.1268 is 4.4482216152605 N per pound-force divided by 0.0254 m per inch.
		/// </summary>
		public readonly static SimpleUnit PoundForceSecondPerInch
			= new SimpleUnit(UnitType.DampingCoefficient, 1, "$PoundForceSecondPerInch", true, 175.12683524647636);

		public readonly static Unit[] Units = {
			NewtonSecondPerMeter,
			PoundForceSecondPerInch
		};
	}//DampingCoefficientUnits
}//ZalsaNia.Kernel.TX.Units
