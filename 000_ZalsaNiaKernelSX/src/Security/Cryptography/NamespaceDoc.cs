namespace ZalsaNia.Kernel.SX.Security.Cryptography
{
	/// <summary>
	/// Cryptographic helpers of the security of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
