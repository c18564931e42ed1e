/*
 * Lists the surface density units in kilograms per square meter.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class SurfaceDensityUnits
	{
		public readonly static SimpleUnit KilogramPerSquareMeter
			= new SimpleUnit(UnitType.SurfaceDensity, 0, "$KilogramPerSquareMeter", false, 1.0);
		/// <summary>
		/// 0.45359237 kg over 0.3048² m² gives 4.8824 kg/m².
		/// </summary>
		public readonly static SimpleUnit PoundPerSquareFoot
			= new SimpleUnit(UnitType.SurfaceDensity, 1, "$PoundPerSquareFoot", true, 4.88242763638305);

		public readonly static Unit[] Units = {
			KilogramPerSquareMeter,
			PoundPerSquareFoot
		};
	}//SurfaceDensityUnits
}//ZalsaNia.Kernel.TX.Units
