namespace ZalsaNia.Kernel.SX.Registry
{
	/// <summary>
	/// Access to the settings registry. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
