namespace ZalsaNia.Kernel.SX.Properties
{
	/// <summary>
	/// Property helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
