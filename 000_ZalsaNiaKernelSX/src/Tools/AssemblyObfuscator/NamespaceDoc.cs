namespace ZalsaNia.Kernel.SX.Tools.AssemblyObfuscator
{
	/// <summary>
	/// The assembly obfuscation tool of the setups. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
