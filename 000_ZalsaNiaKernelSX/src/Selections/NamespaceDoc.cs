namespace ZalsaNia.Kernel.SX.Selections
{
	/// <summary>
	/// Selections of objects. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
