namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Where a command appears in the context menu.
	/// </summary>
	public enum ContextMenuLevel : byte
	{
		/// <summary>In its section of the context menu.</summary>
		Standard = 0,

		/// <summary>The level of a command that declares none: Standard.</summary>
		Default = Standard,

		/// <summary>In the "Others" submenu.</summary>
		Others
	}
}
