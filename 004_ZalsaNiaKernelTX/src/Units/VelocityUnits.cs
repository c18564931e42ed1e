/*
 * Defines the velocity units as shared static SimpleUnit instances. Each carries
 * UnitType.Velocity, its VelocityUnitsEnum value as an int id, a $-prefixed name key, a flag and a
 * factor, and Units gathers them into one array.
 */
namespace ZalsaNia.Kernel.TX.Units
{
	// Velocity
	public static class VelocityUnits
	{
		/// <summary>
		/// The last argument is the unit's size in meters per second, so this entry's 1.0 is the
		/// reference; each per-minute entry divides its per-second factor by 60.
		/// </summary>
		public static readonly SimpleUnit    MeterPerSecond        = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.MeterPerSecond     , "$MeterPerSecond"        , false, 1.0        );
		public static readonly SimpleUnit    MeterPerMinute        = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.MeterPerMinute     , "$MeterPerMinute"        , false, 1.0/60.0   );
		public static readonly SimpleUnit    MillimeterPerSecond   = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.MillimeterPerSecond, "$MillimeterPerSecond"   , false, 1e-3       );
		public static readonly SimpleUnit    MillimeterPerMinute   = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.MillimeterPerMinute, "$MillimeterPerMinute"   , false, 1e-3/60.0  );
		/// <summary>
		/// The boolean is true only for the foot and inch entries; 0.3048 m per foot gives this
		/// factor, and FootPerMinute is that value divided by 60.
		/// </summary>
		public static readonly SimpleUnit    FootPerSecond         = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.FootPerSecond      , "$FootPerSecond"         , true , 0.30479999999999996);
		public static readonly SimpleUnit    FootPerMinute         = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.FootPerMinute      , "$FootPerMinute"         , true , 0.0050799999999999994);
		public static readonly SimpleUnit    InchPerSecond         = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.InchPerSecond      , "$InchPerSecond"         , true , 0.0254     );
		public static readonly SimpleUnit    InchPerMinute         = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.InchPerMinute      , "$InchPerMinute"         , true , 0.00042333333333333334);
		/// <summary>
		/// Worked: 1000 m over 3600 s gives about 0.2778 m/s per km/h.
		/// </summary>
		public static readonly SimpleUnit    KilometerPerHour      = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.KilometerPerHour   , "$KilometerPerHour"      , false, 1000.0/3600.0);
		public static readonly SimpleUnit    MilePerHour           = new SimpleUnit(UnitType.Velocity, (int)VelocityUnitsEnum.MilePerHour        , "$MilePerHour"           , false, 0.44704);

		/// <summary>
		/// Static initializers run in textual order, so this array must stay below the fields it
		/// lists or it would hold nulls.
		/// </summary>
		public static readonly Unit[] Units = new Unit[]
		{
			MeterPerSecond        ,
			MeterPerMinute        ,
			MillimeterPerSecond   ,
			MillimeterPerMinute   ,
			FootPerSecond         ,
			FootPerMinute         ,
			InchPerSecond         ,
			InchPerMinute         ,
			KilometerPerHour      ,
			MilePerHour           ,
		};
	}
}
