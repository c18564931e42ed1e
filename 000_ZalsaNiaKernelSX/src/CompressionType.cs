namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// How the content of a block written by a <see cref="Compressor"/> is stored.
	/// </summary>
	public enum CompressionType : byte
	{
		None,
		Deflate
	}
}
