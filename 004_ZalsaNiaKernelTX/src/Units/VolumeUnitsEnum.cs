namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Indexes of the units of VolumeUnits.
	/// </summary>
	public enum VolumeUnitsEnum
	{
		CubicMeter,
		CubicMillimeter,
		CubicCentimeter,
		CubicDecimeter,
		Liter,
		CubicFoot,
		CubicInch
	}
}
