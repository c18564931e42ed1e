namespace ZalsaNia.Kernel.SX.Forms
{
	/// <summary>
	/// Form helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
