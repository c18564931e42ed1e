namespace ZalsaNia.Kernel.SX.NetStandard.Threading.Tasks
{
	/// <summary>
	/// Task helpers shared with the .NET Standard builds of the kernel. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
