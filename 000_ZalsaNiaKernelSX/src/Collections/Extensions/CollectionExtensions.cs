namespace ZalsaNia.Kernel.SX.Collections.Extensions
{
	/// <summary>
	/// Home of the extension methods on collections. No member is used yet; the namespace is imported by
	/// WX's DataGraphControl.
	/// </summary>
	public static class CollectionExtensions
	{
	}
}
