namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Indexes of the units of VelocityUnits.
	/// </summary>
	public enum VelocityUnitsEnum
	{
		MeterPerSecond,
		MeterPerMinute,
		MillimeterPerSecond,
		MillimeterPerMinute,
		FootPerSecond,
		FootPerMinute,
		InchPerSecond,
		InchPerMinute,
		KilometerPerHour,
		MilePerHour
	}
}
