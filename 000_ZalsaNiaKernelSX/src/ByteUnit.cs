namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Unit a size in bytes is shown in (powers of 1024).
	/// </summary>
	public enum ByteUnit
	{
		Byte,
		KiloByte,
		MegaByte,
		GigaByte,
		TeraByte
	}
}
