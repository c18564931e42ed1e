namespace ZalsaNia.Kernel.SX.Numerics
{
	/// <summary>
	/// Numeric helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
