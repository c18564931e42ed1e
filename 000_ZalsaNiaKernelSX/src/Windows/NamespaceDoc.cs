namespace ZalsaNia.Kernel.SX.Windows
{
	/// <summary>
	/// Window helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
