namespace ZalsaNia.Kernel.SX.Serialization
{
	/// <summary>
	/// Serialization helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
