namespace ZalsaNia.Kernel.SX.Reflection
{
	/// <summary>
	/// Group of assemblies obfuscated together; setup files that are not obfuscated have none.
	/// </summary>
	public enum ObfuscationGroup
	{
		None
	}
}
