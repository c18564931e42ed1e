namespace ZalsaNia.Kernel.SX.Automation
{
	/// <summary>
	/// Automation of the applications. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
