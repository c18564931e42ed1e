namespace ZalsaNia.Kernel.SX.Xml.Serialization
{
	/// <summary>
	/// XML serialization helpers of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
