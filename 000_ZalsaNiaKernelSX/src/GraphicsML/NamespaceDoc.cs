namespace ZalsaNia.Kernel.SX.GraphicsML
{
	/// <summary>
	/// The graphics markup of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
