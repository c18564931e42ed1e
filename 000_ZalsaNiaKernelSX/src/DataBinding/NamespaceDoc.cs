namespace ZalsaNia.Kernel.SX.DataBinding
{
	/// <summary>
	/// Data binding helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
