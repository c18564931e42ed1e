namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible layout styles of an icons bar.</summary>
	public enum IconsBarLayoutStyle : byte
	{
		/// <summary>Indicates that the icons are laid out horizontally.</summary>
		Horizontal = 0,

		/// <summary>Indicates that the icons are laid out vertically.</summary>
		Vertical = 1,

		/// <summary>Indicates that the icons are laid out in a table.</summary>
		Table = 2,

		/// <summary>Indicates that the icons are laid out in a table of fixed width.</summary>
		TableFixedWidth = 3,

		/// <summary>Indicates that the icons are laid out in a dynamic table.</summary>
		TableDynamic = 4
	}
}
