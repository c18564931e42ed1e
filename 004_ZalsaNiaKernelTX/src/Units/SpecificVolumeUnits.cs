/*
 * Declares the SI specific volume unit and one imperial one, listed in Units in index order.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	public static class SpecificVolumeUnits
	{
		public readonly static SimpleUnit CubicMeterPerKilogram
			= new SimpleUnit(UnitType.SpecificVolume, 0, "$CubicMeterPerKilogram", false, 1);
		/// <summary>
		/// ToSI multiplies by this scale, so 2 ft³/lb becomes about 0.1249 m³/kg; FromSI divides by
		/// it instead.
		/// </summary>
		public readonly static SimpleUnit CubicFootPerPound
			= new SimpleUnit(UnitType.SpecificVolume, 1, "$CubicFootPerPound", true, 0.06242796057614459);

		public readonly static Unit[] Units = {
			CubicMeterPerKilogram,
			CubicFootPerPound
		};
	}//SpecificVolumeUnits
}//ZalsaNia.Kernel.TX.Units
