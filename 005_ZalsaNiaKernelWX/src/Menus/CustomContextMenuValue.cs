namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// A change of the context menu kept by a customized menu for one command.
	/// </summary>
	public sealed class CustomContextMenuValue : CustomCommandData
	{
		public CustomContextMenuValue(bool? inIsInContextMenuStock, ContextMenuLevel? inContextMenuLevel)
			: base(inIsInContextMenuStock, inContextMenuLevel)
		{
		}
	}
}
