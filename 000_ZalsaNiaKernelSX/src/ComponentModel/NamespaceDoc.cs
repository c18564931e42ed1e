namespace ZalsaNia.Kernel.SX.ComponentModel
{
	/// <summary>
	/// Component model helpers (notifications, designers) of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
