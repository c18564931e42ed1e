namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Connection information that the projects manager names (through a using alias) but does not use yet.
	/// </summary>
	public sealed class SconnInfo
	{
	}
}
