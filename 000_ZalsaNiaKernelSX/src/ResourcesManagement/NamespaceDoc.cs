namespace ZalsaNia.Kernel.SX.ResourcesManagement
{
	/// <summary>
	/// Management of the resources of the product. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
