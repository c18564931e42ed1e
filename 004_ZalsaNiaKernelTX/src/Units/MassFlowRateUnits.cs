/*
 * Lists the mass flow rate units in kilograms per second.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class MassFlowRateUnits
	{
		public readonly static SimpleUnit KilogramPerSecond
			= new SimpleUnit(UnitType.MassFlowRate, 0, "$KilogramPerSecond", false, 1.0);
		/// <summary>
		/// One hour is 3600 s, so this scale is 1/3600; 7200 kg/h gives 2 kg/s.
		/// </summary>
		public readonly static SimpleUnit KilogramPerHour
			= new SimpleUnit(UnitType.MassFlowRate, 1, "$KilogramPerHour", false, 0.0002777777777777778);
		public readonly static SimpleUnit PoundPerSecond
			= new SimpleUnit(UnitType.MassFlowRate, 2, "$PoundPerSecond", true, 0.45359237);

		public readonly static Unit[] Units = {
			KilogramPerSecond,
			KilogramPerHour,
			PoundPerSecond
		};
	}//MassFlowRateUnits
}//ZalsaNia.Kernel.TX.Units
