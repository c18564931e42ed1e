namespace ZalsaNia.Kernel.SX.GraphicLinks
{
	/// <summary>
	/// Links between graphic objects. Callers import this namespace; this type makes it exist.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
