namespace ZalsaNia.Kernel.SX.Extensibility
{
	/// <summary>
	/// Extensibility (add-ins) of the applications. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
