namespace ZalsaNia.Kernel.SX.WinForms
{
	/// <summary>
	/// Windows Forms helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
