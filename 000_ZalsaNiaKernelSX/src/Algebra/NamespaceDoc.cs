namespace ZalsaNia.Kernel.SX.Algebra
{
	/// <summary>
	/// Linear algebra helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
