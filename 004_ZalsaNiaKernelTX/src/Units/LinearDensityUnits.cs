/*
 * Lists the linear density units in kilograms per meter.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class LinearDensityUnits
	{
		public readonly static SimpleUnit KilogramPerMeter
			= new SimpleUnit(UnitType.LinearDensity, 0, "$KilogramPerMeter", false, 1.0);
		/// <summary>
		/// 0.45359237 kg over 0.3048 m gives 1.48816; over 0.0254 m it gives 17.858 for the pound
		/// per inch.
		/// </summary>
		public readonly static SimpleUnit PoundPerFoot
			= new SimpleUnit(UnitType.LinearDensity, 1, "$PoundPerFoot", true, 1.4881639435695537);
		public readonly static SimpleUnit PoundPerInch
			= new SimpleUnit(UnitType.LinearDensity, 2, "$PoundPerInch", true, 17.857967322834646);

		public readonly static Unit[] Units = {
			KilogramPerMeter,
			PoundPerFoot,
			PoundPerInch
		};
	}//LinearDensityUnits
}//ZalsaNia.Kernel.TX.Units
