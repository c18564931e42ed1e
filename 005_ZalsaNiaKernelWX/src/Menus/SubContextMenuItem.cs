namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A drop-down of the tool strip of a ribbon context, holding more items of the context.
	/// </summary>
	public sealed class SubContextMenuItem : SubMenuItem
	{
	}
}
