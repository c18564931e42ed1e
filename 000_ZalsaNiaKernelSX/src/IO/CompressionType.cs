namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// How a <see cref="Compressor"/> stores the bytes of a block.
	/// </summary>
	public enum CompressionType : byte
	{
		/// <summary>
		/// Stored as written, so a reader can also read them in place (<see cref="Decompressor.CheckUncompressedBlock"/>).
		/// </summary>
		None = 0,

		/// <summary>
		/// Deflated (RFC 1951).
		/// </summary>
		Deflate = 1,
	}
}
