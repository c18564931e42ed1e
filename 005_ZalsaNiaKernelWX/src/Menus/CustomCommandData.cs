namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// How a customized menu changes the place of a command in the context menu; null keeps the command's own choice.
	/// </summary>
	public class CustomCommandData
	{
		public CustomCommandData(bool? inIsInContextMenuStock, ContextMenuLevel? inContextMenuLevel)
		{
			IsInContextMenuStock = inIsInContextMenuStock;
			ContextMenuLevel = inContextMenuLevel;
		}

		/// <summary>
		/// Gets whether the command is in the stock of the context menu, or null.
		/// </summary>
		public bool? IsInContextMenuStock { get; }

		/// <summary>
		/// Gets the level of the command in the context menu, or null.
		/// </summary>
		public ContextMenuLevel? ContextMenuLevel { get; }
	}
}
