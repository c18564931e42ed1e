namespace ZalsaNia.Kernel.SX.Annotations
{
	/// <summary>
	/// Code annotations of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
