namespace ZalsaNia.Kernel.SX.Linq
{
	/// <summary>
	/// Query helpers over the kernel's collections. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
