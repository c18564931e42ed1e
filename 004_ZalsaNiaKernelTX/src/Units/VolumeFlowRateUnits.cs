/*
 * Defines the volume flow rate units as shared static SimpleUnit instances tagged
 * UnitType.VolumeFlowRate, using the same factors as VolumeUnits taken per second, and gathers
 * them into the Units array.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	// VolumeFlowRate
	public static class VolumeFlowRateUnits
	{
		/// <summary>
		/// Factors are sizes in cubic meters per second; each tenfold step in length is a
		/// thousandfold step in volume, so millimeter gives 1e-9.
		/// </summary>
		public static readonly SimpleUnit    CubicMeterPerSecond        = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicMeterPerSecond     , "$CubicMeterPerSecond"        , false, 1.0);
		public static readonly SimpleUnit    CubicMillimeterPerSecond   = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicMillimeterPerSecond, "$CubicMillimeterPerSecond"   , false, 1e-9);
		public static readonly SimpleUnit    CubicCentimeterPerSecond   = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicCentimeterPerSecond, "$CubicCentimeterPerSecond"   , false, 1e-6);
		public static readonly SimpleUnit    CubicDecimeterPerSecond    = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicDecimeterPerSecond , "$CubicDecimeterPerSecond"    , false, 1e-3);
		/// <summary>
		/// Shares the 1e-3 factor with CubicDecimeterPerSecond but keeps its own enum id and name
		/// key, so the two stay separate entries.
		/// </summary>
		public static readonly SimpleUnit    LiterPerSecond             = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.LiterPerSecond          , "$LiterPerSecond"             , false, 1e-3);
		/// <summary>
		/// 0.3048 cubed gives about 0.0283168; the inch entry below is 0.0254 cubed.
		/// </summary>
		public static readonly SimpleUnit    CubicFootPerSecond         = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicFootPerSecond      , "$CubicFootPerSecond"         , true , 0.02831684659199999);
		public static readonly SimpleUnit    CubicInchPerSecond         = new SimpleUnit(UnitType.VolumeFlowRate, (int)VolumeFlowRateUnitsEnum.CubicInchPerSecond       , "$CubicInchPerSecond"         , true , 1.6387064e-05);

		/// <summary>
		/// Must stay after the fields, since static initializers run in textual order.
		/// </summary>
		public static readonly Unit[] Units = new Unit[]
		{
			CubicMeterPerSecond       ,
			CubicMillimeterPerSecond  ,
			CubicCentimeterPerSecond  ,
			CubicDecimeterPerSecond   ,
			LiterPerSecond            ,
			CubicFootPerSecond        ,
			CubicInchPerSecond        ,
		};
	}
}
