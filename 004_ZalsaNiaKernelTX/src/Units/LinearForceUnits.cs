/*
 * Lists the linear force units, with scales in newtons per meter.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class LinearForceUnits
	{
		public readonly static SimpleUnit NewtonPerMeter
			= new SimpleUnit(UnitType.LinearForce, 0, "$NewtonPerMeter", false, 1.0);
		public readonly static SimpleUnit NewtonPerMillimeter
			= new SimpleUnit(UnitType.LinearForce, 1, "$NewtonPerMillimeter", false, 1000.0);
		/// <summary>
		/// 4.4482216152605 N over 0.0254 m gives 175.1268, the same scale as
		/// PoundForceSecondPerInch for damping but under a different unit type.
		/// </summary>
		public readonly static SimpleUnit PoundForcePerInch
			= new SimpleUnit(UnitType.LinearForce, 2, "$PoundForcePerInch", true, 175.12683524647636);

		public readonly static Unit[] Units = {
			NewtonPerMeter,
			NewtonPerMillimeter,
			PoundForcePerInch
		};
	}//LinearForceUnits
}//ZalsaNia.Kernel.TX.Units
