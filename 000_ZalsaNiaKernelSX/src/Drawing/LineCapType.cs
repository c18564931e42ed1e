namespace ZalsaNia.Kernel.SX.Drawing
{
	/// <summary>
	/// How the ends of the dashes of a line are drawn; stored in the configuration as a byte.
	/// </summary>
	public enum LineCapType : byte
	{
		Round = 0
	}
}
