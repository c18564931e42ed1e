namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Indexes of the units of VolumeFlowRateUnits.
	/// </summary>
	public enum VolumeFlowRateUnitsEnum
	{
		CubicMeterPerSecond,
		CubicMillimeterPerSecond,
		CubicCentimeterPerSecond,
		CubicDecimeterPerSecond,
		LiterPerSecond,
		CubicFootPerSecond,
		CubicInchPerSecond
	}
}
