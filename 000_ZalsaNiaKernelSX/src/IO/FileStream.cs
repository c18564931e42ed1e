namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// File stream helpers.
	/// </summary>
	public static class FileStream
	{
		/// <summary>
		/// The path of the file <paramref name="inReader"/> reads, or null when it does not read a file.
		/// </summary>
		public static string GetReaderFilePath(IReader inReader)
		{
			System.IO.FileStream lFileStream = inReader.Stream as System.IO.FileStream;
			return lFileStream != null ? lFileStream.Name : null;
		}
	}
}
