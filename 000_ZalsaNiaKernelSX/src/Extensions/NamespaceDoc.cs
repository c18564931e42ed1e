namespace ZalsaNia.Kernel.SX.Extensions
{
	/// <summary>
	/// Extension methods of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
