namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Characters of a <see cref="CString"/>, as its bytes.
	/// </summary>
	public static class CSChar
	{
		public const byte Comma = (byte)',';

		public const byte CurvyLeftBracket = (byte)'{';

		public const byte CurvyRightBracket = (byte)'}';
	}
}
