namespace ZalsaNia.Kernel.SX.Graph
{
	/// <summary>
	/// Graphs of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
