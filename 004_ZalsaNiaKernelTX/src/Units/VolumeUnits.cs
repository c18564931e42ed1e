/*
 * Defines the volume units as shared static SimpleUnit instances tagged UnitType.Volume, each with
 * a factor equal to its size in cubic meters, and lists them in Units.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	// Volume
	public static class VolumeUnits
	{
		public static readonly SimpleUnit    CubicMeter      = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicMeter     , "$CubicMeter"      , false, 1.0                     );
		public static readonly SimpleUnit    CubicMillimeter = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicMillimeter, "$CubicMillimeter" , false, 1e-9);
		public static readonly SimpleUnit    CubicCentimeter = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicCentimeter, "$CubicCentimeter" , false, 1e-6);
		public static readonly SimpleUnit    CubicDecimeter  = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicDecimeter , "$CubicDecimeter"  , false, 1e-3);
		/// <summary>
		/// Liter and CubicDecimeter carry the same 1e-3 factor yet remain distinct units with their
		/// own enum values.
		/// </summary>
		public static readonly SimpleUnit    Liter           = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.Liter          , "$Liter"           , false, 1e-3);
		public static readonly SimpleUnit    CubicFoot       = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicFoot      , "$CubicFoot"       , true , 0.02831684659199999);
		public static readonly SimpleUnit    CubicInch       = new SimpleUnit(UnitType.Volume, (int)VolumeUnitsEnum.CubicInch      , "$CubicInch"       , true , 1.6387064e-05);

		/// <summary>
		/// Array order follows the field order; the fields must stay declared above this
		/// initializer or their slots would be null.
		/// </summary>
		public static readonly Unit[] Units = new Unit[]
		{
			CubicMeter      ,
			CubicMillimeter ,
			CubicCentimeter ,
			CubicDecimeter  ,
			Liter           ,
			CubicFoot       ,
			CubicInch       ,
		};
	}
}
