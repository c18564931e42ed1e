namespace ZalsaNia.Kernel.MX.Subdivision
{
	/// <summary>
	/// The subdivision namespace of MX. No type of it is called in the tree, but WX's DebugImportWorkItemCommand
	/// imports it, and a namespace exists only with a type in it: this one carries the namespace's documentation.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
